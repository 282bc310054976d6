using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the AnimationEventStats table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAnimationEventStats : RefBase
{
    public int ID;
    public float CastTime;
    public string SkillIcon;

    public static Dictionary<int, RefAnimationEventStats> animationEventStats = new Dictionary<int, RefAnimationEventStats>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        CastTime = GetFloat("CastTime");
        SkillIcon = GetString("SkillIcon");
    }

    /// <summary>
    /// Seconds the active skill of card _cardId takes to cast (0 when the card has no row).
    /// </summary>
    public static float GetCastTime(int _cardId)
    {
        RefAnimationEventStats r = null;
        return animationEventStats.TryGetValue(_cardId, out r) ? r.CastTime : 0f;
    }

    /// <summary>
    /// Icon of the active skill of card _cardId shown on its cast bar.
    /// </summary>
    public static string GetSkillIcon(int _cardId)
    {
        RefAnimationEventStats r = null;
        return animationEventStats.TryGetValue(_cardId, out r) ? r.SkillIcon : string.Empty;
    }
}
