using UnityEngine;

/// <summary>
/// Developer switches for the hardware tier, set from the CQuality config: Force_HD treats the
/// device as high-end, Force_ND as low-end.
/// </summary>
public class DebugWindow : MonoBehaviour
{
    public static bool Force_ND = false;
    public static bool Force_HD = false;
}
