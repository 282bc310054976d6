using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildStrongHoldQuality table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildStrongHoldQuality : RefBase
{
    public int ID;
    public StrongHoldQuality Quality;
    public int RewardID;
    public string Icon;
    public string Score;
    public int DefenderCount;
    public int SignupCount;
    public int SignupCostDonate;

    public static Dictionary<int, RefGuildStrongHoldQuality> strongHoldQuality = new Dictionary<int, RefGuildStrongHoldQuality>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Quality = (StrongHoldQuality)(int)GetEnum("Quality", typeof(StrongHoldQuality));
        RewardID = GetInt("RewardID");
        Icon = GetString("Icon");
        Score = GetString("Score");
        DefenderCount = GetInt("DefenderCount");
        SignupCount = GetInt("SignupCount");
        SignupCostDonate = GetInt("SignupCostDonate");
    }
}
