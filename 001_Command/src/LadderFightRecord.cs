using System.Collections.Generic;

/// <summary>
/// One ladder arena fight in the fight log: both sides and the result of each round
/// (values of core.ProtoEnum.LadderFightResult).
/// </summary>
public class LadderFightRecord
{
    public long fightId;
    public LadderArenaInfo attacker = new LadderArenaInfo();
    public LadderArenaInfo defender = new LadderArenaInfo();
    public List<int> roundResult = new List<int>();
    public int roundAmount;
    public int saveTime;

    public void SetData(core.LadderFightRecordInfo.data _data)
    {
        fightId = _data.fightId;
        attacker.SetData(_data.attacker);
        defender.SetData(_data.defender);
        roundResult.Clear();
        roundResult.AddRange(_data.roundResult);
        roundAmount = _data.roundAmount;
        saveTime = _data.saveTime;
    }

    /// <summary>
    /// Newest record first.
    /// </summary>
    public static int CompareRecord(LadderFightRecord _a, LadderFightRecord _b)
    {
        return _b.saveTime.CompareTo(_a.saveTime);
    }
}
