using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the AnimationEventStats table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAnimationEventStats : RefBase
{
    public int ID;

    public static Dictionary<int, RefAnimationEventStats> animationEventStats = new Dictionary<int, RefAnimationEventStats>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static void GetCastTime(int _arg0)
    {
    }

    public static void GetSkillIcon(int _arg0)
    {
    }
}
