// Stand-in for the screen-distortion image effect (MechDistortionManager): nothing is drawn, it only holds which distorter objects are bound to the screen texture.
using System.Collections.Generic;
using UnityEngine;

public static class MechDistortionManager
{
    static readonly List<GameObject> boundDistorters = new List<GameObject>();

    /// <summary> Binds the grabbed screen texture to a distorter (a distortion particle or mesh); once per object. </summary>
    public static void BindTexture(GameObject _distorter)
    {
        boundDistorters.RemoveAll(go => go == null);
        if (_distorter != null && !boundDistorters.Contains(_distorter))
            boundDistorters.Add(_distorter);
    }
}
