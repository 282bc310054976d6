/*
 * Describes one item row: LoadByLine copies its columns into typed fields, GetRefItem finds a row
 * by id in the static dictionary, and GetName and GetDescription turn the stored language ids into
 * text in the current language.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Item table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefItem : RefBase
{
    public int LimitLevel;
    public ItemUseType ItemUseType;
    public int ID;
    public bool CanUse;
    public List<int> RewardList;
    public int Quality;
    public string IconID;
    public string Name;
    public string Description;

    public static Dictionary<int, RefItem> item = new Dictionary<int, RefItem>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Name = GetString("Name");
        LimitLevel = GetInt("LimitLevel");
        ItemUseType = (ItemUseType)(int)GetEnum("ItemUseType", typeof(ItemUseType));
        ID = GetInt("ID");
        CanUse = GetBool("CanUse");
        RewardList = GetList<int>("RewardList", typeof(int));
        Quality = GetInt("Quality");
        IconID = GetString("IconID");
    }

    /// <summary>
    /// Returns null rather than throwing when the id has no row, so callers must check the result
    /// before using it.
    /// </summary>
    public static RefItem GetRefItem(int _arg0)
    {
        RefItem _ref = null;
        item.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Name holds a language id, not display text; it is resolved on each call, so the text follows
    /// a change of language.
    /// </summary>
    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }
}
