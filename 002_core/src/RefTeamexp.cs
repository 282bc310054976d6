/*
 * Reads Teamexp rows and answers level questions. The dictionary key, which is the ID, is treated
 * as the team level. GetUpgradeExp gives the experience needed for one level. GetTotalExp and
 * GetLevelByExp sum or peel those amounts, starting from level 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Teamexp table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTeamexp : RefBase
{
    public int ID;
    public int Level;
    public int UpExp;
    public string MaxEnergy;

    public static Dictionary<int, RefTeamexp> teamexp = new Dictionary<int, RefTeamexp>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Level = GetInt("Level");
        UpExp = GetInt("UpExp");
        MaxEnergy = GetString("MaxEnergy");
    }

    public static RefTeamexp GetRefTeamexp(int _level)
    {
        RefTeamexp _ref = null;
        teamexp.TryGetValue(_level, out _ref);
        return _ref;
    }

    //升到下一级需要的经验; 表外的等级为int.MaxValue
    public static int GetUpgradeExp(int _level)
    {
        RefTeamexp _ref = GetRefTeamexp(_level);
        // A level with no row needs int.MaxValue, which stops GetLevelByExp from climbing past it.
        if (_ref == null)
            return int.MaxValue;
        return _ref.UpExp;
    }

    //从1级升到_level需要的总经验
    public static int GetTotalExp(int _level)
    {
        int total = 0;
        // Levels 1 through _level-1 are summed, so _level 1 or below gives 0.
        for (int i = 1; i < _level; i++)
            total += GetUpgradeExp(i);
        return total;
    }

    public static int GetLevelByExp(int _totalExp)
    {
        int level = 1;
        // Climbs only while the next level has a row. For example, with UpExp 100 at level 1, 200
        // at level 2 and a row for level 3, a total of 250 gives level 2 with 150 left over.
        while (teamexp.ContainsKey(level + 1) && _totalExp >= GetUpgradeExp(level))
        {
            _totalExp -= GetUpgradeExp(level);
            level++;
        }
        return level;
    }

    //第_index个上阵位开放的战队等级
    public static int GetOpenBattleLevel(int _index)
    {
        // For example, index 2 reads the general key "OpenBattleLevel2".
        return GetOpenLevel("OpenBattleLevel" + _index);
    }

    //第_index个小伙伴位开放的战队等级
    public static int GetOpenLittleFriendLevel(int _index)
    {
        return GetOpenLevel("OpenLittleFriendLevel" + _index);
    }

    static int GetOpenLevel(string _key)
    {
        // Passes 1 along with the key to RefGeneral.GetIntValue.
        return RefGeneral.GetIntValue(_key, 1);
    }
}
