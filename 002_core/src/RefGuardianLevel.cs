using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuardianLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardianLevel : RefBase
{
    public int ID;
    public int Level;
    public int Grade;
    public int StarLevel;
    public int UpgradeExp;
    public string Name;

    public static Dictionary<int, RefGuardianLevel> guardianLevelMap = new Dictionary<int, RefGuardianLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
        Level = GetInt("Level");
        Grade = GetInt("Grade");
        StarLevel = GetInt("StarLevel");
        UpgradeExp = GetInt("UpgradeExp");
    }

    public static int GetSkillUnlockLevel(int _arg0)
    {
        return 0;
    }

    public static RefGuardianLevel GetGuardianLevel(int _arg0)
    {
        RefGuardianLevel _ref = null;
        guardianLevelMap.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static int GetTotalExp(int _arg0)
    {
        return 0;
    }

    public static void GetLevelByExp(int _arg0)
    {
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
