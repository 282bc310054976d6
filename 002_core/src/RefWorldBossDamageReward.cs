using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WorldBossDamageReward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWorldBossDamageReward : RefBase
{
    public int ID;
    public int RewardId;

    public static Dictionary<int, RefWorldBossDamageReward> worldBossDamageReward = new Dictionary<int, RefWorldBossDamageReward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        RewardId = GetInt("RewardId");
    }

    public static RefWorldBossDamageReward GetRef(int _arg0)
    {
        RefWorldBossDamageReward _ref = null;
        worldBossDamageReward.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
