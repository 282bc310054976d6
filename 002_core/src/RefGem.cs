using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attributes a gem gives in one slot type (arena): GetAllViewAttr lists one per slot type,
/// in the order of the slot types.
/// </summary>
public class GemViewAttr
{
    public int arena;
    public List<AttrInfo> attrs = new List<AttrInfo>();
}

/// <summary>
/// One row of the Gem table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// Type lists the gem's elements (more than one for a mixed gem); NextID is the row one level up
/// (-1 at the top level) and BeseExp the total experience at which this level starts. The
/// attributes the gem gives depend on the slot type it is set into: columns AttrType0/AttrValue0,
/// AttrType1/AttrValue1, ... hold them for slot type 0, 1, ...
/// </summary>
public class RefGem : RefBase
{
    public int ID;
    public int Level;
    public string Icon;
    public string Name;
    public string Description;
    public List<ElementType> Type;
    public int NextID;
    public int BeseExp;
    public List<GemViewAttr> viewAttrs = new List<GemViewAttr>();

    public static Dictionary<int, RefGem> gem = new Dictionary<int, RefGem>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Name = GetString("Name");
        ID = GetInt("ID");
        Level = GetInt("Level");
        Icon = GetString("Icon");
        Type = GetList<ElementType>("Type", typeof(ElementType));
        NextID = GetString("NextID").Trim().Length == 0 ? -1 : GetInt("NextID");
        BeseExp = GetInt("BeseExp");
        viewAttrs.Clear();
        for (int arena = 0; _value.ContainsKey("AttrType" + arena); arena++)
        {
            List<BuffType> types = GetList<BuffType>("AttrType" + arena, typeof(BuffType));
            List<int> nums = GetList<int>("AttrValue" + arena, typeof(int));
            GemViewAttr view = new GemViewAttr();
            view.arena = arena;
            for (int i = 0; i < types.Count; i++)
            {
                AttrInfo attr = new AttrInfo();
                attr.SetValue(types[i], i < nums.Count ? nums[i] : 0);
                view.attrs.Add(attr);
            }
            viewAttrs.Add(view);
        }
    }

    /// <summary>
    /// The slot type of a card's gem slot: the general setting GemSlotArena lists it per slot
    /// index ("0,0,1,1,2,2"); a slot it does not list is its own type.
    /// </summary>
    public static int SlotIndexArena(int _slotIdx)
    {
        List<int> arenas = new RefGem().GetList<int>(RefGeneral.GetStringValue("GemSlotArena", string.Empty), typeof(int), ',');
        if (_slotIdx >= 0 && _slotIdx < arenas.Count)
            return arenas[_slotIdx];
        return _slotIdx;
    }

    public static RefGem GetRef(int _id, bool _log)
    {
        RefGem _ref = null;
        if (!gem.TryGetValue(_id, out _ref) && _log)
            Debug.LogError("RefGem: no row " + _id);
        return _ref;
    }

    /// <summary>
    /// The level text shown on a gem icon.
    /// </summary>
    public string QualityLevelIconString()
    {
        return Level.ToString();
    }

    /// <summary>
    /// The colour tag the gem's name is written in: a gem's quality is its level.
    /// </summary>
    public string GetNameColor()
    {
        return PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(Level);
    }

    /// <summary>
    /// Experience from this level's start to the next level's start (0 at the top level).
    /// </summary>
    public int GetUpgradeNeedExp()
    {
        RefGem next = NextID == -1 ? null : GetRef(NextID, false);
        return next != null ? next.BeseExp - BeseExp : 0;
    }

    /// <summary>
    /// Copies of the attributes per slot type, so callers may add into them.
    /// </summary>
    public List<GemViewAttr> GetAllViewAttr()
    {
        List<GemViewAttr> result = new List<GemViewAttr>();
        for (int i = 0; i < viewAttrs.Count; i++)
        {
            GemViewAttr view = new GemViewAttr();
            view.arena = viewAttrs[i].arena;
            view.attrs = GetArenaAttrs(view.arena);
            result.Add(view);
        }
        return result;
    }

    /// <summary>
    /// Copies of the attributes the gem gives in slot type _arena (empty for a type it has no row for).
    /// </summary>
    public List<AttrInfo> GetArenaAttrs(int _arena)
    {
        List<AttrInfo> result = new List<AttrInfo>();
        if (_arena < 0 || _arena >= viewAttrs.Count)
            return result;
        foreach (AttrInfo attr in viewAttrs[_arena].attrs)
        {
            AttrInfo copy = new AttrInfo();
            copy.SetValue(attr.buffType, attr.AttrValueFloat);
            result.Add(copy);
        }
        return result;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDesc()
    {
        return RefLanguage.GetLang(Description);
    }
}
