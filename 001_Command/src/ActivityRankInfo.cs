/// <summary>
/// One row of an activity ranking (the flame gold damage ranking).
/// </summary>
public class ActivityRankInfo
{
    public long cid;
    public int rank;
    public string name = string.Empty;
    public int icon;
    public long score;
    public int teamLv;

    public ActivityRankInfo(core.ActivityRankPlayer.data _data)
    {
        cid = _data.cid;
        rank = _data.rank;
        name = _data.name;
        icon = _data.icon;
        score = _data.score;
        teamLv = _data.teamLv;
    }
}
