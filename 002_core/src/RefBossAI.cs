/*
 * Holds one boss AI command row: its group, the delay before the next command, a command type with
 * two parameters, a duration, and the effect, alert and audio names. GetBossAIList gathers every
 * row of one group and orders them by ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BossAI table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBossAI : RefBase
{
    public int ID;
    public int AIGroup;
    public int nextCommandDelay;
    public CommmandType commandType;
    public int paramOne;
    public string paramTwo;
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
        AIGroup = GetInt("AIGroup");
        // The (int) cast unboxes the enum that GetEnum returns, which needs the enum's underlying
        // type to be int. An empty cell gives member 0.
        commandType = (CommmandType)(int)GetEnum("commandType", typeof(CommmandType));
        paramOne = GetInt("paramOne");
        paramTwo = GetString("paramTwo");
        Duration = GetInt("Duration");
        EffectName = GetString("EffectName");
        AlertEffectName = GetString("AlertEffectName");
        AlertEffectPos = (AlertEffectPos)(int)GetEnum("AlertEffectPos", typeof(AlertEffectPos));
        AlertEffectScale = GetInt("AlertEffectScale");
        SkillAudio = GetString("SkillAudio");
    }

    /// <summary>
    /// The commands of boss AI group _group, in ID order.
    /// </summary>
    public static List<RefBossAI> GetBossAIList(int _group)
    {
        List<RefBossAI> result = new List<RefBossAI>();
        // Every loaded row is scanned on each call, and a group with no rows yields an empty list.
        foreach (RefBossAI r in bossAI.Values)
        {
            if (r.AIGroup == _group)
                result.Add(r);
        }
        // Dictionary order is not guaranteed, so sorting by ID fixes the command sequence; for
        // example, IDs 12, 10, 11 become 10, 11, 12.
        result.Sort((a, b) => a.ID.CompareTo(b.ID));
        return result;
    }
}
