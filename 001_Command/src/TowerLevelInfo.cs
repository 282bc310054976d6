using System.Collections.Generic;

/// <summary>
/// Client view of the player's progress in the tower activity, built from one server snapshot.
/// </summary>
public class TowerLevelInfo
{
    public core.LevelTowerInfo.data data;
    /// <summary>True when the tower table has no floor after the current one.</summary>
    public bool IsReachLastLevel;
    /// <summary>The star skills (buffs) picked on this run.</summary>
    public List<int> buffIds = new List<int>();
    /// <summary>HP (and rage) each card kept from the last fight of the run.</summary>
    public List<core.EndlessCardInfo.data> card = new List<core.EndlessCardInfo.data>();
    /// <summary>HP the next boss starts with when the last fight left it alive; 0 for full HP.</summary>
    public int nextBossHp;

    public TowerLevelInfo(core.LevelTowerInfo.data _data)
    {
        data = _data;
        IsReachLastLevel = RefLevelTower.GetRef(data.currentLevel + 1) == null;
        buffIds.AddRange(data.buffIds);
        card.AddRange(data.card);
        nextBossHp = data.nextBossHp;
    }
}
