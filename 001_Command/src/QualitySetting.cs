using UnityEngine;

/// <summary>
/// Render quality levels, lowest first. The other spellings name the same levels.
/// </summary>
public enum GameQualityLevel
{
    Fast = 1,
    Simple = 2,
    Good = 3,
    beautiful = 4,
    GQL_ULTRA = 5,

    fast = Fast,
    simple = Simple,
    GQL_MID = Simple,
    GQL_HIGH = Good,
    GQL_PERFECT = beautiful,
    QUALITY_LOW = Fast,
    QUALITY_MEDIUM = Simple,
    QUALITY_HIGH = Good,
}

/// <summary>
/// Frame rate and render quality of the client. The chosen level is kept in LocalSave; with none
/// saved, high-end hardware starts at Good and other hardware at Fast.
/// </summary>
public class QualitySetting : PluginSingleton<QualitySetting>
{
    /// <summary>
    /// The frame rate the client runs at.
    /// </summary>
    public const int Fix_Frame = 30;

    private const string QualityKey = "GameQualityLevel";

    private GameQualityLevel qualityLevel = GameQualityLevel.Good;

    /// <summary>
    /// Scale of render textures at the current level: half size at Fast, full size above.
    /// </summary>
    public float qualityRatio = 1f;

    public static void SetFrameRate(int _frame)
    {
        Application.targetFrameRate = _frame;
    }

    public void Init()
    {
        if (LocalSave.HasKey(QualityKey))
            SetQualityLevel((GameQualityLevel)LocalSave.GetInt(QualityKey));
        else
            SetQualityLevel(IsHighHardware() ? GameQualityLevel.Good : GameQualityLevel.Fast);
    }

    public void Clear()
    {
        qualityLevel = GameQualityLevel.Good;
        qualityRatio = 1f;
    }

    /// <summary>
    /// DebugWindow.Force_HD and Force_ND (set from the CQuality config) decide first; otherwise
    /// the hardware counts as high-end.
    /// </summary>
    public bool IsHighHardware()
    {
        if (DebugWindow.Force_HD)
            return true;
        if (DebugWindow.Force_ND)
            return false;
        return true;
    }

    public GameQualityLevel GetQualityLevel()
    {
        return qualityLevel;
    }

    /// <summary>
    /// Applies and saves the level; windows showing level-dependent objects are told through
    /// their own checks (QualityLevelMgr reads GetQualityLevel).
    /// </summary>
    public void SetQualityLevel(GameQualityLevel _level)
    {
        qualityLevel = _level;
        qualityRatio = _level <= GameQualityLevel.Fast ? 0.5f : 1f;
        LocalSave.SetInt(QualityKey, (int)_level);
    }
}
