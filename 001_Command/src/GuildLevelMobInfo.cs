/// <summary>
/// A monster of a guild dungeon level (or a search level): its refresh row, its card and the
/// health it has left from earlier fights (0 is dead).
/// </summary>
public class GuildLevelMobInfo
{
    public RefRefreshMob refreshData;
    public RefCard mobData;
    public int curHp;
    public int maxHp;

    public void SetData(core.GuildLevelInfo.mobInfo _data)
    {
        RefRefreshMob.refreshMob.TryGetValue(_data.refreshId, out refreshData);
        // The refresh row names the monster it brings; the first one is the monster shown.
        mobData = refreshData != null && refreshData.MobID != null && refreshData.MobID.Count > 0 ? RefCard.GetCardData(refreshData.MobID[0]) : null;
        curHp = _data.curHp;
        maxHp = _data.maxHp;
    }
}
