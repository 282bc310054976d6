using System.Collections.Generic;

/// <summary>
/// One gem slot of a card's signet: its index and the gem set in it (sid 0 when empty).
/// </summary>
public class GemSlotInfo
{
    public int index;
    public long gemSid;
    public int gemRefId;
}

/// <summary>
/// A card's signet (封印) and the gems set into its slots, from core.CardGemInfo.data. The gems'
/// own attributes and the signet's activation attributes (met by counts of gems of each element)
/// are added to the card.
/// </summary>
public class CardSignetInfo
{
    public long cid;
    public int useSignetRefId;
    public List<GemSlotInfo> slotInfoList = new List<GemSlotInfo>();

    public void SetData(long _cid, core.CardGemInfo.data _data)
    {
        cid = _cid;
        slotInfoList.Clear();
        useSignetRefId = 0;
        if (_data == null)
        {
            return;
        }
        useSignetRefId = _data.useSignetRefId;
        for (int i = 0; i < _data.gemSids.Count; i++)
        {
            GemSlotInfo slot = new GemSlotInfo();
            slot.index = i + 1;
            slot.gemSid = _data.gemSids[i];
            slot.gemRefId = i < _data.gemRefIds.Count ? _data.gemRefIds[i] : 0;
            slotInfoList.Add(slot);
        }
    }

    /// <summary>
    /// Number of slots holding a gem.
    /// </summary>
    public int GetSetSlotNum()
    {
        int count = 0;
        foreach (GemSlotInfo slot in slotInfoList)
        {
            if (slot.gemSid != 0) count++;
        }
        return count;
    }

    /// <summary>
    /// Number of set gems of the element (a mixed gem counts for each of its elements).
    /// </summary>
    public int GetElementGemCount(ElementType _element)
    {
        int count = 0;
        foreach (GemSlotInfo slot in slotInfoList)
        {
            if (slot.gemSid == 0)
            {
                continue;
            }
            RefGem refGem = RefGem.GetRef(slot.gemRefId, false);
            if (refGem != null && refGem.Type != null && refGem.Type.Contains(_element))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Attributes of the set gems and of the signet's activation conditions that are met.
    /// </summary>
    public List<AttrInfo> GetAllGemAttrs()
    {
        List<AttrInfo> attrs = new List<AttrInfo>();
        foreach (GemSlotInfo slot in slotInfoList)
        {
            if (slot.gemSid == 0)
            {
                continue;
            }
            GemInfo gem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(slot.gemSid);
            if (gem != null)
            {
                attrs.AddRange(gem.GetSelfAttrs());
            }
        }
        RefSignet signet = useSignetRefId != 0 ? RefSignet.GetRef(useSignetRefId, false) : null;
        if (signet != null)
        {
            attrs.AddRange(signet.GetActivationAttrs(this));
        }
        return attrs;
    }

    public int GetAddition(BuffType _type)
    {
        int value = 0;
        foreach (AttrInfo attr in GetAllGemAttrs())
        {
            if (attr.buffType == _type)
            {
                value += attr.AttrValue;
            }
        }
        return value;
    }

    /// <summary>
    /// The signet in use first, then unlocked ones, then by table id.
    /// </summary>
    public int SortSignet(SignetInfo _a, SignetInfo _b)
    {
        bool usedA = _a.refId == useSignetRefId;
        bool usedB = _b.refId == useSignetRefId;
        if (usedA != usedB)
        {
            return usedA ? -1 : 1;
        }
        if (_a.isUnlock != _b.isUnlock)
        {
            return _a.isUnlock ? -1 : 1;
        }
        return _a.refId.CompareTo(_b.refId);
    }
}
