using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EndlessLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEndlessLevel : RefBase
{
    public int LevelID;
    public int ID;
    public int Group;
    public EndlessType EndlessType;
    public List<int> ConditionIDList;
    public bool IsBoss;
    public string GroupName;

    public static Dictionary<int, RefEndlessLevel> endlessLevels = new Dictionary<int, RefEndlessLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        LevelID = GetInt("LevelID");
        ID = GetInt("ID");
        Group = GetInt("Group");
        EndlessType = (EndlessType)(int)GetEnum("EndlessType", typeof(EndlessType));
        ConditionIDList = GetList<int>("ConditionIDList", typeof(int));
        IsBoss = GetBool("IsBoss");
        GroupName = GetString("GroupName");
    }

    public static RefEndlessLevel GetRef(int _arg0)
    {
        RefEndlessLevel _ref = null;
        endlessLevels.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Whether level _id is the top layer of the tower (no level has a higher id).
    /// </summary>
    public static bool IsLastLayer(int _id)
    {
        foreach (RefEndlessLevel r in endlessLevels.Values)
        {
            if (r.ID > _id)
                return false;
        }
        return true;
    }

    public static RefEndlessLevel Get(int _arg0)
    {
        return GetRef(_arg0);
    }

    /// <summary>
    /// Kind of the level _id (of group _group); an id with no row takes the kind of the first
    /// row of its group.
    /// </summary>
    public static EndlessType GetEndlessType(int _id, int _group)
    {
        RefEndlessLevel _ref = null;
        if (endlessLevels.TryGetValue(_id, out _ref))
        {
            return _ref.EndlessType;
        }
        foreach (RefEndlessLevel row in endlessLevels.Values)
        {
            if (row.Group == _group)
            {
                return row.EndlessType;
            }
        }
        return (EndlessType)0;
    }

    /// <summary>
    /// Whether level _id is an odd layer (1st, 3rd, ...) of its group _group, counting the
    /// group's levels in id order.
    /// </summary>
    public static bool GetIsSingular(int _id, int _group)
    {
        int index = 0;
        foreach (RefEndlessLevel r in endlessLevels.Values)
        {
            if (r.Group == _group && r.ID <= _id)
                index++;
        }
        return index % 2 == 1;
    }

    /// <summary>
    /// The star buffs offered after clearing this level with _star stars (column BuffList1,
    /// BuffList2, ... of RefEndlessStarSkill ids).
    /// </summary>
    public List<RefEndlessStarSkill> GetBuffList(int _star)
    {
        List<RefEndlessStarSkill> result = new List<RefEndlessStarSkill>();
        foreach (int id in GetList<int>("BuffList" + _star, typeof(int)))
        {
            RefEndlessStarSkill skill = RefEndlessStarSkill.GetRef(id);
            if (skill != null)
                result.Add(skill);
        }
        return result;
    }
}
