using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BossAI table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBossAI : RefBase
{
    public int ID;
    public int nextCommandDelay;
    public string commandType;
    public int paramOne;
    public int paramTwo;
    public int Duration;
    public string EffectName;
    public string AlertEffectName;
    public AlertEffectPos AlertEffectPos;
    public int AlertEffectScale;
    public string SkillAudio;

    public static Dictionary<int, RefBossAI> bossAI = new Dictionary<int, RefBossAI>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        nextCommandDelay = GetInt("nextCommandDelay");
        commandType = GetString("commandType");
        paramOne = GetInt("paramOne");
        paramTwo = GetInt("paramTwo");
        Duration = GetInt("Duration");
        EffectName = GetString("EffectName");
        AlertEffectName = GetString("AlertEffectName");
        // AlertEffectPos (AlertEffectPos) is not a column.
        AlertEffectScale = GetInt("AlertEffectScale");
        SkillAudio = GetString("SkillAudio");
    }

    public static List<RefBossAI> GetBossAIList(int _arg0)
    {
        return new List<RefBossAI>(bossAI.Values);
    }
}
