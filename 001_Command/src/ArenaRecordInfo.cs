using core.ProtoEnum;

/// <summary>
/// One arena fight record (ranked arena, honor arena, guild war, tower defence): the other side,
/// our side, the result, who attacked and the score change.
/// </summary>
public class ArenaRecordInfo
{
    public long fightId;
    public long saveTime;
    public FightResult result;
    public FightType fightType;
    public int scoreDelta;
    public ArenaInfo sideInfo = new ArenaInfo();
    public ArenaInfo ourInfo = new ArenaInfo();

    public void SetData(core.SimpleFightReview.data _data)
    {
        fightId = _data.fightId;
        saveTime = _data.saveTime;
        result = _data.result;
        fightType = _data.fightType;
        scoreDelta = _data.scoreDelta;
        sideInfo = ToArenaInfo(_data.sideInfo);
        ourInfo = ToArenaInfo(_data.ourInfo);
    }

    static ArenaInfo ToArenaInfo(core.ArenaPlayerInfo.data _data)
    {
        ArenaInfo info = new ArenaInfo();
        if (_data != null)
        {
            info.SetData(_data.cid, _data.name, _data.guildName, _data.teamLevel, _data.vipLevel, _data.icon);
            info.serverId = _data.serverId;
            info.borderId = _data.borderId;
            info.fightPower = _data.fightPower;
            info.score = _data.score;
        }
        return info;
    }

    /// <summary>
    /// Newest record first.
    /// </summary>
    public static int CompareRecord(ArenaRecordInfo _a, ArenaRecordInfo _b)
    {
        return _b.saveTime.CompareTo(_a.saveTime);
    }
}
