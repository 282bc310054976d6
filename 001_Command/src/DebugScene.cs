using UnityEngine;

/// <summary>
/// Developer switches for scenes: isTestEnter makes the next stage load use UseSceneName instead
/// of its own scene (once); StopEffect turns skill effects off and ShowSkillRange draws skill
/// ranges.
/// </summary>
public class DebugScene : MonoBehaviour
{
    public static bool isTestEnter = false;
    public static string UseSceneName = string.Empty;
    public static bool StopEffect = false;
    public static bool ShowSkillRange = false;
}
