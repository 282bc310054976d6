/// <summary>
/// One member of the player's guild (GuildMgr.memberList, keyed by cid).
/// </summary>
public class GuildMemberInfo
{
    public long cid;
    public string name = string.Empty;
    public int teamLevel;
    public int vipLevel;
    public int fightPower;
    public bool isOnline;
    public int lastOnlineTime;
    public long todayDonate;
    public long recentDonate;
    public int todayJoinWarCount;
    public RefGuildJobInfo jobInfo;
}
