/*
 * Holds one element-level row. LoadByLine fills it, GetRef finds a row by ID in the shared
 * elementLevels dictionary, and ComparerLevel orders rows by ID for sorting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ElementLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefElementLevel : RefBase
{
    public int Group;
    public ElementType Element;
    public int Diff;
    public List<int> RewardIDList;
    public int LvLimit;
    public int ID;
    public int LevelID;

    public static Dictionary<int, RefElementLevel> elementLevels = new Dictionary<int, RefElementLevel>();

    /// <summary>
    /// Fits the Comparison&lt;RefElementLevel&gt; shape used by List.Sort. A row with ID 3 compared
    /// against ID 5 returns a negative number, so 3 comes first.
    /// </summary>
    public static int ComparerLevel(RefElementLevel a, RefElementLevel b)
    {
        return a.ID.CompareTo(b.ID);
    }

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Group = GetInt("Group");
        Element = (ElementType)(int)GetEnum("Element", typeof(ElementType));
        Diff = GetInt("Diff");
        RewardIDList = GetList<int>("RewardIDList", typeof(int));
        LvLimit = GetInt("LvLimit");
        ID = GetInt("ID");
        LevelID = GetInt("LevelID");
    }

    public static RefElementLevel GetRef(int _id)
    {
        RefElementLevel _ref = null;
        elementLevels.TryGetValue(_id, out _ref);
        // Null when the id has no row.
        return _ref;
    }
}
