using System.Collections.Generic;

/// <summary>
/// One level of the search maze as MazeMgr keeps it: its place in the maze (order), whether it was
/// searched and cleared, the boss's HP left, and its monsters by wave (mobList) and all together
/// (allMoblist, what the search dungeon is built from).
/// </summary>
public class MazeLevelInfo
{
    public int refId;
    public int order;
    public bool isSearched;
    public bool isCleared;
    public int curHp;
    public int totalHp;
    public Dictionary<int, List<GuildLevelMobInfo>> mobList = new Dictionary<int, List<GuildLevelMobInfo>>();
    public List<GuildLevelMobInfo> allMoblist = new List<GuildLevelMobInfo>();

    /// <summary>The level's table row.</summary>
    public RefLevel levelData
    {
        get { return RefLevel.GetRefLevel(refId); }
    }
}
