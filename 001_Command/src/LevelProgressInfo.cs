/// <summary>
/// The player's progress on one story level: best star rating (evaluate, 0 to 3), today's fight
/// attempts and how often the attempts were bought back today. LevelMgr keeps one per level played.
/// </summary>
public class LevelProgressInfo
{
    public int levelId;
    public int evaluate;
    public int attempts;
    public int resetCount;

    public void SetData(core.LevelProgress.data _data)
    {
        levelId = _data.levelId;
        evaluate = _data.evaluate;
        attempts = _data.attempts;
        resetCount = _data.resetCount;
    }

    /// <summary>The level's table row.</summary>
    public RefLevel refData
    {
        get { return RefLevel.GetRefLevel(levelId); }
    }
}
