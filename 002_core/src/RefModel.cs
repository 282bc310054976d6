/*
 * Describes one character model row: LoadByLine copies its columns, which include sound and effect
 * names and preview sizes, into fields, and GetModel finds a row by id, returning null when none
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Model table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefModel : RefBase
{
    public string Name;
    public bool NeedRunDust;
    /// <summary>
    /// ModelPreviewSize is read as a float while MainPreviewSize is an int, so the two size columns
    /// differ in precision.
    /// </summary>
    public float ModelPreviewSize;
    public string SkillSound;
    public int MainPreviewSize;
    public int ID;
    public string AttackSound;
    public string CritSound;
    public string VictorySound;
    public string IconID;
    public string FrontEffect;
    public string BehindEffect;
    public string ModelBackGround;

    public static Dictionary<int, RefModel> model = new Dictionary<int, RefModel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        NeedRunDust = GetBool("NeedRunDust");
        ModelPreviewSize = GetFloat("ModelPreviewSize");
        SkillSound = GetString("SkillSound");
        MainPreviewSize = GetInt("MainPreviewSize");
        ID = GetInt("ID");
        AttackSound = GetString("AttackSound");
        CritSound = GetString("CritSound");
        VictorySound = GetString("VictorySound");
        IconID = GetString("IconID");
        FrontEffect = GetString("FrontEffect");
        BehindEffect = GetString("BehindEffect");
        ModelBackGround = GetString("ModelBackGround");
    }

    public static RefModel GetModel(int _arg0)
    {
        RefModel _ref = null;
        model.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Returns IconID as stored, with no language lookup; Name has no getter in this class that
    /// resolves it.
    /// </summary>
    public string GetIconID()
    {
        return IconID;
    }
}
