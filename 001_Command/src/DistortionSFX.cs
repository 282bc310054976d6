/*
 * Binds the assigned distorter object through MechDistortionManager whenever DistortionStart runs.
 */
using UnityEngine;

public class DistortionSFX : MonoBehaviour {

    public GameObject distorter;

    private void DistortionStart()
    {
        if (distorter != null)
        {             
            MechDistortionManager.BindTexture(distorter);
        }

    }
}
