using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuardianLevel table, keyed by ID (the level); the loader fills it and the static dictionary holds every row.
/// UpgradeExp is the experience from this level to the next; UnlockSkillCount how many passive skills are open at this level.
/// </summary>
public class RefGuardianLevel : RefBase
{
    public int ID;
    public int Level;
    public int Grade;
    public int StarLevel;
    public int UpgradeExp;
    public int UnlockSkillCount;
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
        UnlockSkillCount = GetInt("UnlockSkillCount");
    }

    /// <summary>
    /// The lowest level at which the _index-th passive skill (from 1) is open; 0 when no level opens it.
    /// </summary>
    public static int GetSkillUnlockLevel(int _index)
    {
        int level = 0;
        foreach (RefGuardianLevel r in guardianLevelMap.Values)
        {
            if (r.UnlockSkillCount >= _index && (level == 0 || r.Level < level))
                level = r.Level;
        }
        return level;
    }

    public static RefGuardianLevel GetGuardianLevel(int _level)
    {
        RefGuardianLevel _ref = null;
        if (guardianLevelMap.TryGetValue(_level, out _ref) && _ref.Level == _level)
            return _ref;
        foreach (RefGuardianLevel r in guardianLevelMap.Values)
        {
            if (r.Level == _level)
                return r;
        }
        return null;
    }

    /// <summary>
    /// Total experience from level 1 to the start of _level.
    /// </summary>
    public static int GetTotalExp(int _level)
    {
        int total = 0;
        foreach (RefGuardianLevel r in guardianLevelMap.Values)
        {
            if (r.Level < _level)
                total += r.UpgradeExp;
        }
        return total;
    }

    /// <summary>
    /// The level reached with _totalExp experience counted from level 1.
    /// </summary>
    public static int GetLevelByExp(int _totalExp)
    {
        List<RefGuardianLevel> levels = new List<RefGuardianLevel>(guardianLevelMap.Values);
        levels.Sort((a, b) => a.Level.CompareTo(b.Level));
        int level = levels.Count > 0 ? levels[0].Level : 1;
        int total = 0;
        for (int i = 0; i < levels.Count - 1; i++)
        {
            total += levels[i].UpgradeExp;
            if (_totalExp < total)
                break;
            level = levels[i + 1].Level;
        }
        return level;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
