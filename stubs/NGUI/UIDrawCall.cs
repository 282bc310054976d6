// Stand-in for the NGUI toolkit: UIDrawCall (NGUI's batch of geometry); the stand-in draws nothing
// and keeps only the clipping modes that panels name.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}
