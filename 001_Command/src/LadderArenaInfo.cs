/// <summary>
/// A player of the ladder arena (team arena): the player's own ladder state, a searched opponent,
/// a ranking row or a side of a fight record.
/// </summary>
public class LadderArenaInfo : ArenaOpponentInfo
{
    /// <summary>Win rate in ten-thousandths (5000 is 50 %).</summary>
    public int winRate;
    public int totalWin;
    /// <summary>10000 points per grade: 23500 is grade 3 at 35 %.</summary>
    public int gradeProgress;

    public void SetData(core.LadderPlayerInfo.data _data)
    {
        if (_data == null)
        {
            return;
        }
        cid = _data.cid;
        serverId = _data.serverId;
        name = _data.name;
        guildName = _data.guildName;
        icon = _data.icon;
        borderId = _data.borderId;
        teamLevel = _data.teamLevel;
        vipLevel = _data.vipLevel;
        fightPower = _data.fightPower;
        ranking = _data.ranking;
        score = _data.score;
        winRate = _data.winRate;
        totalWin = _data.totalWin;
        gradeProgress = _data.gradeProgress;
        isSelf = IsSelf();
    }
}
