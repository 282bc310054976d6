/*
 * Holds a named list of quality values, kept by name in cardRebirthFactor. GetRef scans the rows
 * for a matching Name. When none matches, it logs an error and returns a fresh instance never
 * loaded from a row, so callers get no null.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCardrebirthfactor : RefBase
{
    //分解效果名称
    public string Name;
    //卡牌某项属性品质值	
    public List<int> ValueList;

    public override string GetFirstKeyName()
    {
        return "Name";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ValueList = GetList<int>("ValueList", typeof (int));
    }

    public static RefCardrebirthfactor GetRef(string _name)
    {
        foreach (var item in cardRebirthFactor.Values)
        {
            if (item.Name == _name)
            {
                return item;
            }
        }
        Debug.LogError("RefCardrebirthfactor doesn't exist ID: " + _name);
        return new RefCardrebirthfactor();
    }

    /// <summary>
    /// key { name }
    /// </summary>
    public static Dictionary<string, RefCardrebirthfactor> cardRebirthFactor = new Dictionary<string, RefCardrebirthfactor>();
}
