using System;
using System.Collections.Generic;

/// <summary>
/// An owned gem (filled from core.GemInfo.data by ItemMgr): its table row, experience and the
/// card slot it is set into (equipedCardSid 0 = not set).
/// </summary>
public class GemInfo
{
    public long gemSid;
    public int gemRefId;
    public int exp;
    public long equipedCardSid;
    public int equipCardId;
    public int equipedIdx;
    public RefGem refData;

    public int Level
    {
        get { return refData != null ? refData.Level : 0; }
    }

    public int quality
    {
        get { return Level; }
    }

    public void SetData(core.GemInfo.data _data)
    {
        gemSid = _data.gemSid;
        gemRefId = _data.gemRefId;
        exp = _data.exp;
        equipedCardSid = _data.equipedCardSid;
        equipedIdx = _data.equipedIdx;
        refData = RefGem.GetRef(gemRefId, false);
    }

    public GemInfo Clone()
    {
        return (GemInfo)MemberwiseClone();
    }

    public bool IsEquiped()
    {
        return equipedCardSid != 0;
    }

    /// <summary>
    /// Name of the card the gem is set into, empty when it is not set.
    /// </summary>
    public string GetGemUserName()
    {
        if (!IsEquiped())
            return string.Empty;
        CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(equipedCardSid);
        return card != null && card.cardData != null ? card.cardData.GetName() : string.Empty;
    }

    /// <summary>
    /// A mixed gem carries more than one type.
    /// </summary>
    public bool IsMixGem()
    {
        return refData != null && refData.Type != null && refData.Type.Count > 1;
    }

    /// <summary>
    /// The row the gem reaches with this much total experience: follows NextID (-1 = top level)
    /// while the next row's base experience is reached.
    /// </summary>
    public RefGem GetUpgradeGem(int _totalExp)
    {
        RefGem cur = refData;
        while (cur != null && cur.NextID != -1)
        {
            RefGem next = RefGem.GetRef(cur.NextID, false);
            if (next == null || next.BeseExp > _totalExp)
                break;
            cur = next;
        }
        return cur;
    }

    /// <summary>
    /// Base experience of the top level of this gem's line.
    /// </summary>
    public int GetMaxLevelGemBaseExp()
    {
        return GetUpgradeGem(int.MaxValue) != null ? GetUpgradeGem(int.MaxValue).BeseExp : 0;
    }

    public bool CheckUpgradeMax(int _addExp)
    {
        return exp + _addExp >= GetMaxLevelGemBaseExp();
    }

    /// <summary>
    /// A copy one level up, or null at the top level.
    /// </summary>
    public GemInfo GetNextLevel()
    {
        if (refData == null || refData.NextID == -1)
            return null;
        GemInfo next = Clone();
        next.refData = RefGem.GetRef(refData.NextID, false);
        next.gemRefId = refData.NextID;
        return next;
    }

    /// <summary>
    /// The attributes the gem gives in the slot it is set into (by that slot's type).
    /// </summary>
    public List<AttrInfo> GetSelfAttrs()
    {
        if (refData == null)
            return new List<AttrInfo>();
        return refData.GetArenaAttrs(RefGem.SlotIndexArena(equipedIdx));
    }

    /// <summary>
    /// Experience this gem gives when spent on _target: its total experience, nothing when it
    /// shares no element with the target.
    /// </summary>
    public int GetSpendExp(GemInfo _target)
    {
        if (refData == null)
            return 0;
        if (_target != null && _target.refData != null && refData.Type != null && _target.refData.Type != null)
        {
            bool shared = false;
            foreach (ElementType t in refData.Type)
            {
                if (_target.refData.Type.Contains(t))
                {
                    shared = true;
                    break;
                }
            }
            if (!shared)
                return 0;
        }
        return Math.Max(exp, refData.BeseExp);
    }

    /// <summary>
    /// Used as a remove-predicate: gems already set into a card are left out.
    /// </summary>
    public static bool CheckElement(GemInfo _gem)
    {
        return _gem.IsEquiped();
    }

    /// <summary>
    /// Higher level first, then more experience first.
    /// </summary>
    public static int Sort(GemInfo _lhs, GemInfo _rhs)
    {
        if (_lhs.Level != _rhs.Level)
            return _rhs.Level - _lhs.Level;
        return _rhs.exp - _lhs.exp;
    }

    /// <summary>
    /// Materials to spend: lower level first, then less experience first.
    /// </summary>
    public static int CompareSpendGem(GemInfo _lhs, GemInfo _rhs)
    {
        return -Sort(_lhs, _rhs);
    }
}
