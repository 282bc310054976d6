/*
 * Holds one boss-level row. LoadByLine copies each named column into a field, and RefDataMgr
 * stores the row in the shared bossLevel dictionary under its ID. GetRefBossLevel fetches a row by
 * that ID. BossLevelName turns a row into display text through RefLanguage or, failing that,
 * through the RefCard row whose id is BOSSID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BossLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBossLevel : RefBase
{
    public int BOSSID;
    public string RecommendFightPower;
    public int Energy;
    public int ElementType;
    public int SingleReward;
    public string BossBirthPos;
    public int GrowDodge;
    public int GrowPercision;
    public int GrowParry;
    public int GrowBreakParry;
    public int GrowCritResistRate;
    public int GrowCritRate;
    public int ID;
    public string StaticPos;
    public string BirthPos;
    public string SceneName;
    public string Name;

    /// <summary>
    /// RefDataMgr.Load clears and refills this dictionary; row objects taken out before a reload
    /// are not updated by it.
    /// </summary>
    public static Dictionary<int, RefBossLevel> bossLevel = new Dictionary<int, RefBossLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        BOSSID = GetInt("BOSSID");
        Name = GetString("Name");
        RecommendFightPower = GetString("RecommendFightPower");
        Energy = GetInt("Energy");
        ElementType = GetInt("ElementType");
        SingleReward = GetInt("SingleReward");
        BossBirthPos = GetString("BossBirthPos");
        GrowDodge = GetInt("GrowDodge");
        GrowPercision = GetInt("GrowPercision");
        GrowParry = GetInt("GrowParry");
        GrowBreakParry = GetInt("GrowBreakParry");
        GrowCritResistRate = GetInt("GrowCritResistRate");
        GrowCritRate = GetInt("GrowCritRate");
        ID = GetInt("ID");
        StaticPos = GetString("StaticPos");
        BirthPos = GetString("BirthPos");
        SceneName = GetString("SceneName");
    }

    public static RefBossLevel GetRefBossLevel(int _arg0)
    {
        RefBossLevel _ref = null;
        // On a miss TryGetValue sets _ref to null, so an unknown id returns null rather than
        // throwing.
        bossLevel.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// The boss level's name: its Name text, else the name of its boss card.
    /// </summary>
    public string BossLevelName()
    {
        if (!string.IsNullOrEmpty(Name))
            return RefLanguage.GetLang(Name);
        // This is only reached when Name is null or empty. The card lookup happens at call time,
        // so RefCard must be loaded before this call, but not before this table.
        RefCard card = RefCard.GetCardData(BOSSID);
        // The fallback yields an empty string, not null, when no card row exists for BOSSID.
        return card != null ? card.GetName() : string.Empty;
    }
}
