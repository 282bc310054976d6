/// <summary>
/// One member of the player's guild (GuildMgr.memberList, keyed by cid).
/// </summary>
public class GuildMemberInfo : ArenaInfo
{
    public bool isOnline;
    public int lastOnlineTime;
    public long todayDonate;
    public long recentDonate;
    public int leftDonate;
    public int todayJoinWarCount;
    public System.DateTime joinTime;
    public RefGuildJobInfo jobInfo;

    /// <summary>
    /// Overwrites this entry in place rather than building a new one, which lets
    /// GuildMgr.UpdateMember keep one shared object per member and keep the player's entry
    /// identical to GuildMgr.memberInfo.
    /// </summary>
    public void SetData(core.GuildMemberInfo.data _data)
    {
        cid = _data.cid;
        name = _data.name;
        icon = _data.icon;
        borderId = _data.borderId;
        teamLevel = _data.teamLevel;
        vipLevel = _data.vipLevel;
        fightPower = _data.fightPower;
        isOnline = _data.isOnline;
        lastOnlineTime = _data.lastOnlineTime;
        todayDonate = _data.todayDonate;
        recentDonate = _data.recentDonate;
        leftDonate = _data.leftDonate;
        todayJoinWarCount = _data.todayJoinWarCount;
        // joinTime arrives as seconds since 1970 and is converted to a DateTime here, while
        // lastOnlineTime is kept as the raw number.
        joinTime = TimeUtil.JavaTimeToDateTime(_data.joinTime);
        jobInfo = RefGuildJobInfo.GetGuildJobInfo(_data.job);
        isSelf = IsSelf();
    }
}
