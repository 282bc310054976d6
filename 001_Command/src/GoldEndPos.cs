using UnityEngine;

/// <summary>
/// The world point that dropped gold coins fly to (GoldCoinCtrl): each coin moves it onto the
/// combat window's gold icon when it starts and homes in on it while it flies. A scene holds one;
/// where the scene placed none, one is made on first use.
/// </summary>
public class GoldEndPos : MonoBehaviour
{
    static GoldEndPos inst;

    public static GoldEndPos instance
    {
        get
        {
            if (inst == null)
            {
                new GameObject("GoldEndPos").AddComponent<GoldEndPos>();
            }
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }
}
