// Stand-in for the NGUI toolkit: RealTime, time that does not follow Time.timeScale.
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }

    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
