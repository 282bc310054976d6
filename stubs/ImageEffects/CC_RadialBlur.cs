// Stand-in for the CC_RadialBlur camera image effect: no rendering, it only holds whether the blur is on.
using UnityEngine;

public class CC_RadialBlur : MonoBehaviour
{
    public Shader shader;

    /// <summary> Turns the blur on or off at once. </summary>
    public void IsOpen(bool open)
    {
        enabled = open;
    }

    /// <summary> Fades the blur out; with nothing drawn it ends off at once. </summary>
    public void Fadeout()
    {
        enabled = false;
    }
}
