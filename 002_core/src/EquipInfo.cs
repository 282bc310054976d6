/*
 * Client model of one equipment item, built from server data or from a config entry. It holds
 * enhancement, refine and card-binding state plus wash and enchant attribute lists. GetAttrsList
 * merges per-slot base and growth values from the equip or refine config with the wash and enchant
 * bonuses, and GetPower sums the result, which feeds the bag comparer. Static comparers and
 * predicates order items and test them for sell, melt, recast or merge. The refine cost helpers
 * walk the item's refine id list from its start through the current id.
 */
using System;
using System.Collections.Generic;
using c2g;
using core;
using UnityEngine;

public class EquipInfo
{
    public long sId;
    public int cellIndex;
    public int enhanceLevel;
    /// <summary>
    /// A value of 0 means the item is not on a card; the comparers and predicates test it with != 0
    /// or &gt; 0.
    /// </summary>
    public long equipCardId;
    public RefEquipInfo refEquip;
    public int enhanceCost;
    public int criticalTimes;
    public int rebirthTimes;
    /// <summary>
    /// 0 means not refined. GetBaseValue and GetUpValue treat -1 as having no values.
    /// </summary>
    public int curRefineId;
    public int refineLevel;

    /// <summary>
    /// Server wash entries; GetAttrsList merges them into matching slots, and only positive values
    /// count as washed.
    /// </summary>
    public List<EquipAttr> washAttrList = new List<EquipAttr>();

    /// <summary>
    /// 附魔
    /// </summary>
    public List<EquipAttr> chantingList = new List<EquipAttr>();

    public EquipInfo()
    {
    }

    public EquipInfo Clone()
    {
        // MemberwiseClone is shallow, so the clone shares washAttrList, chantingList and refEquip
        // with the original, and changing those lists affects both.
        return MemberwiseClone() as EquipInfo;
    }


    public void SetData(core.EquipInfo.data _data)
    {
        sId = _data.sId;
        cellIndex = _data.cellIndex;
        enhanceLevel = _data.enhanceLevel;
        equipCardId = _data.equipCardId;
        refEquip = RefEquipInfo.GetRefEquip(_data.refId);
        enhanceCost = _data.enhanceCost;
        criticalTimes = _data.criticalTimes;
        rebirthTimes = _data.rebirthTimes;
        curRefineId = _data.refineId;
        refineLevel = _data.refineLevel;

        // The wash list is rebuilt from the packet each time, so entries from earlier data are
        // dropped.
        washAttrList.Clear();
        for (int i = 0; i < _data.washAttrs.Count; i++)
        {
            EquipAttr attr = new EquipAttr();
            attr.SetValue(_data.washAttrs[i]);
            washAttrList.Add(attr);
        }

        // When chanting is off, chantingList is not cleared and keeps whatever it held before.
        if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            chantingList.Clear();
            for (int i = 0; i < _data.enchantedAttrs.Count; i++)
            {
                EquipAttr attr = new EquipAttr();
                attr.SetValue(_data.enchantedAttrs[i]);
                chantingList.Add(attr);
            }
        }
    }

    /// <summary>
    /// Builds a preview from config alone. washAttrList is cleared, but chantingList, curRefineId
    /// and the other fields keep their values.
    /// </summary>
    public void SetData(RefEquipInfo _refEquip, int _enhanceLevel, int _cellIndex)
    {
        refEquip = _refEquip;
        enhanceLevel = _enhanceLevel;
        cellIndex = _cellIndex;

        washAttrList.Clear();
    }

    /// <summary>
    /// 当前属性
    /// </summary>
    public List<EquipAttr> GetCurAttrsList()
    {
        return GetAttrsList(curRefineId);
    }
    /// <summary>
    /// Builds one entry per configured attribute slot, then appends the wash and enchant bonuses
    /// left over. Working copies of both lists let matched entries be removed so they are not added
    /// twice.
    /// </summary>
    public List<EquipAttr> GetAttrsList(int refineId)
    {
        List<EquipAttr> attrList = new List<EquipAttr>();
        List<EquipAttr> tempWashList = new List<EquipAttr>(washAttrList);
        List<EquipAttr> tempChantList = new List<EquipAttr>(chantingList);

        List<float> tempBase = GetBaseValue(refineId);
        List<float> tempUp = GetUpValue(refineId);
        for (int i = 0; i < refEquip.AttributeType.Count; i++)
        {
            BuffType type = refEquip.AttributeType[i];
            // Value is enhanceLevel * growth + base, and a missing index counts as 0: level 5,
            // growth 2.5 and base 10 give 22.5.
            float value = (i < tempUp.Count ? enhanceLevel * tempUp[i] : 0f) + (i < tempBase.Count ? tempBase[i] : 0f);

            EquipAttr attr = new EquipAttr();
            attr.SetValue(type, value);
            attrList.Add(attr);
            // Only the first wash entry of this type is merged. Any later entry of the same type
            // stays in tempWashList and is appended on its own.
            EquipAttr _attr = GetWashAttr(type);
            if (_attr != null)
            {
                // AttrValue truncates, so a wash value of 3.7 adds 3.
                attr.SetValue(type, value + _attr.AttrValue);
                attr.washed = _attr.AttrValue > 0;
                tempWashList.Remove(_attr);
            }

            if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
            {
                EquipAttr _attr2 = GetChantAttr(type);
                if (_attr2 != null)
                {
                    if (_attr != null)
                    {
                        // When a wash entry also matched, both bonuses stack on the slot value.
                        attr.SetValue(type, value + _attr.AttrValue+_attr2.AttrValue);
                    }
                    else
                    {
                        attr.SetValue(type, value + _attr2.AttrValue);
                    }

                    // The washed flag now follows the enchant value and replaces the one set from
                    // the wash entry.
                    attr.washed = _attr2.AttrValue > 0;
                    tempChantList.Remove(_attr2);
                }
            }
        }

        // Wash entries whose type has no slot are appended only if positive. They are the same
        // objects held in washAttrList, so setting washed here changes the stored entries.
        foreach (var attr in tempWashList)
        {
            if (attr.AttrValue > 0)
            {
                attr.washed = true;
                attrList.Add(attr);
            }
        }

        if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            // Enchant bonuses left unmatched are summed per buff type, so two entries of 4 and 6
            // become one entry of 10.
            Dictionary<BuffType, EquipAttr> tempDict = new Dictionary<BuffType, EquipAttr>();
            foreach (var attr in tempChantList)
            {
                if (tempDict.ContainsKey(attr.buffType))
                {
                    tempDict[attr.buffType].AttrValue += attr.AttrValue;
                }
                else
                {
                    EquipAttr a = new EquipAttr();
                    a.SetValue(attr.buffType, attr.AttrValue);
                    tempDict.Add(a.buffType, a);
                }
            }

            // Each entry whose type has a summed enchant is replaced by a new EquipAttr with the
            // sum added; its washed flag is false. The type is then removed from the dictionary,
            // so AddRange gets only types not yet in the list.
            for (int i = 0; i < attrList.Count; i++)
            {
                if (tempDict.ContainsKey(attrList[i].buffType))
                {
                    EquipAttr val = new EquipAttr();
                    val.SetValue(attrList[i].buffType, attrList[i].AttrValue + tempDict[attrList[i].buffType].AttrValue);
                    attrList[i] = val;
                    tempDict.Remove(attrList[i].buffType);
                    continue;
                }
            }

            // These trailing entries come in the dictionary's enumeration order.
            attrList.AddRange(tempDict.Values);
        }
        return attrList;
    }
    /// <summary>
    /// 通过精炼属性Id获取装备属性
    /// </summary>
    public List<EquipAttr> GetAttrsListByRefresh(int refineId)
    {
        // Uses the same slot and wash merge as GetAttrsList but adds no enchant bonuses, and gives
        // an empty list for refineId -1.
        List<EquipAttr> attrList = new List<EquipAttr>();
        List<EquipAttr> tempWashList = new List<EquipAttr>(washAttrList);
        List<EquipAttr> tempChantList = new List<EquipAttr>(chantingList);

        if (refineId == -1) return attrList;
        List<float> tempBase = GetBaseValue(refineId);
        List<float> tempUp = GetUpValue(refineId);
        
        for (int i = 0; i < refEquip.AttributeType.Count; i++)
        {
            BuffType type = refEquip.AttributeType[i];
            float value = (i < tempUp.Count ? enhanceLevel * tempUp[i] : 0f) + (i < tempBase.Count ? tempBase[i] : 0f);

            EquipAttr attr = new EquipAttr();
            attr.SetValue(type, value);
            attrList.Add(attr);
            EquipAttr _attr = GetWashAttr(type);
            if (_attr != null)
            {
                attr.SetValue(type, value + _attr.AttrValue);
                attr.washed = _attr.AttrValue > 0;
                tempWashList.Remove(_attr);
            }
        }

        foreach (var attr in tempWashList)
        {
            if (attr.AttrValue > 0)
            {
                attr.washed = true;
                attrList.Add(attr);
            }
        }
        
        return attrList;
    }


    /// <summary>
    /// 背包排序规则：按有无卡牌排序，相同时根据部位排序，相同时根据战力排序。
    /// </summary>
    public static int EquipBagComparer(EquipInfo _eq1, EquipInfo _eq2)
    {
        // Comparing eq2 to eq1 on a bool puts items on a card first, because true sorts after
        // false. Ties go by ascending Index, then by descending power.
        int result = (_eq2.equipCardId != 0).CompareTo(_eq1.equipCardId != 0);
        if (result == 0)
        {
            result = _eq1.refEquip.Index.CompareTo(_eq2.refEquip.Index);
            if (result == 0)
            {
                result = _eq2.GetPower().CompareTo(_eq1.GetPower());
            }
        }

        return result;
    }

    /// <summary>
    /// 分解（出售）排序 按照品质、战力、ID
    /// </summary>
    public static int Sort_Recyle_Sell(EquipInfo _eq1, EquipInfo _eq2)
    {
        // Orders by ascending quality, then ascending power, then EquipId.
        int result = _eq1.refEquip.Quality.CompareTo(_eq2.refEquip.Quality);
        if (result == 0)
        {
            result = _eq1.GetPower().CompareTo(_eq2.GetPower());
            if (result == 0)
            {
                result = _eq1.refEquip.EquipId.CompareTo(_eq2.refEquip.EquipId);
            }
        }

        return result;
    }

    /// <summary>
    /// 分解（熔炼）排序 按照品质、ID
    /// </summary>
    public static int Sort_Recyle_Melt(EquipInfo _eq1, EquipInfo _eq2)
    {
        int result = _eq1.refEquip.Quality.CompareTo(_eq2.refEquip.Quality);
        if (result == 0)
        {
            result = _eq1.refEquip.EquipId.CompareTo(_eq2.refEquip.EquipId);
        }

        return result;
    }

    /// <summary>
    /// Groups server equipment by equipCardId, so all unequipped items share key 0; each item is
    /// rebuilt through SetData.
    /// </summary>
    public static Dictionary<long, List<EquipInfo>> GetCardEquipMap(List<core.EquipInfo.data> _equipList)
    {
        Dictionary<long, List<EquipInfo>> equipMap = new Dictionary<long, List<EquipInfo>>();
        for (int i = 0; i < _equipList.Count; i++)
        {
            core.EquipInfo.data tempData = _equipList[i];
            List<EquipInfo> cardEquip;
            if (!equipMap.TryGetValue(tempData.equipCardId, out cardEquip))
            {
                cardEquip = new List<EquipInfo>();
                equipMap.Add(tempData.equipCardId, cardEquip);
            }

            EquipInfo eqInfo = new EquipInfo();
            eqInfo.SetData(tempData);
            cardEquip.Add(eqInfo);
        }

        return equipMap;
    }

    public bool CheckWashQualityRequire(EquipWashType _washType)
    {
        RefEquipWashConditions refCondition = RefEquipWashConditions.GetEquipWashConditions(_washType);
        return CheckWashQualityRequire(refCondition);
    }

    public bool CheckWashQualityRequire(RefEquipWashConditions _condition)
    {
        // A null condition, meaning no config for the wash type, counts as not meeting the
        // requirement.
        if (_condition != null)
        {
            return _condition.Qualities.Contains(refEquip.Quality);
        }

        return false;
    }

    /// <summary>
    /// 是否洗练过
    /// </summary>
    public bool HasWashed()
    {
        // An item counts as washed only if some entry has a positive truncated value; zero or
        // negative entries do not count.
        for (int i = 0; i < washAttrList.Count; i++)
        {
            if (washAttrList[i].AttrValue > 0)
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckCanRefine(bool log = false)
    {
        bool canRefine = true;
        // Refining is refused for qualities whose enum value is at most 4 and for red. The log
        // flag only controls the error message.
        if ((int) refEquip.Quality <= 4
            || refEquip.Quality == CardQuality_Type.Quality_Red)
        {
            canRefine = false;
            if (log)
            {
                Debug.LogError("品质无法满足精炼条件！ refEquip.Quality：   " + refEquip.Quality);
            }

            return canRefine;
        }

        return canRefine;
    }

    public int GetRefineMaxLevel()
    {
        int maxRefineLevel = 0;
        int length = refEquip.RefineID.Count;
        if (length == 0)
        {
            return maxRefineLevel;
        }

        // The level is the last refine id modulo 100, so id 50210 gives 10; an empty list gives 0.
        maxRefineLevel = refEquip.RefineID[length - 1] % 100;
        return maxRefineLevel;
    }

    public int GetRefineWashStoneCost()
    {
        int stoneCost = 0;
        // An unrefined item has spent nothing, so 0 is returned.
        if (curRefineId == 0)
        {
            return stoneCost;
        }

        List<int> refineIdList = refEquip.RefineID;
        // Sums every step from the first id through the current one. If curRefineId is not in the
        // list, IndexOf gives -1, the loop does not run and the result is 0.
        int cur = refineIdList.IndexOf(curRefineId);
        for (int i = 0; i <= cur; i++)
        {
            int refId = refineIdList[i];
            RefEquipRefine refEquipRefine = RefEquipRefine.GetRef(refId);
            if (refEquipRefine == null)
            {
                continue;
            }

            stoneCost += refEquipRefine.GetCostCount(item => item.ItemID != 93);
        }

        return stoneCost;
    }

    public int GetRefineGoldCost()
    {
        int cost = 0;
        if (curRefineId == 0)
        {
            return cost;
        }

        List<int> refineIdList = refEquip.RefineID;
        int cur = refineIdList.IndexOf(curRefineId);
        for (int i = 0; i <= cur; i++)
        {
            int refId = refineIdList[i];
            RefEquipRefine refEquipRefine = RefEquipRefine.GetRef(refId);
            if (refEquipRefine == null)
            {
                continue;
            }

            // Same walk as GetRefineWashStoneCost, with the lambda testing ItemType against Gold.
            cost += refEquipRefine.GetCostCount(item => item.ItemType != PrizeType.Gold);
        }

        return cost;
    }

    /// <summary>
    /// 返回装备的总的消耗水晶
    /// </summary>
    public int GetReturnEquipCostCrystal()
    {
        int cost = 0;
        if (curRefineId == 0)
        {
            return cost;
        }
        // Index 0 is used for consumed equipment without a suit and index 1 for suited equipment,
        // so ValueList needs at least two entries.
        List<int> equipCost = RefCardrebirthfactor.GetRef("EquipRefineCost").ValueList;
        List<int> refineIdList = refEquip.RefineID;
        int cur = refineIdList.IndexOf(curRefineId);
        // 遍历加上当前精炼等级的消耗
        for (int i = 0; i <= cur; i++)
        {
            int refId = refineIdList[i];
            RefEquipRefine refEquipRefine = RefEquipRefine.GetRef(refId);
            if (refEquipRefine == null)
            {
                continue;
            }

            // 获取精炼所消耗的装备
            List<RewardStruct> list = refEquipRefine.GetCostItems();
            // Only Equip-type cost entries remain, and each adds one fixed amount chosen by suit.
            list.RemoveAll(item => item.ItemType != PrizeType.Equip);
            foreach (RewardStruct item in list)
            {
                // This local refEquip hides the field; it holds the consumed item's config, not
                // this item's.
                RefEquipInfo refEquip = RefEquipInfo.GetRefEquip(item.ItemID);
                if (refEquip == null)
                {
                    continue;
                }

                cost += refEquip.SuitID == 0 ? equipCost[0] : equipCost[1];
            }
        }

        return cost;
    }

    public int GetEquipSell()
    {
        int sell = 0;
        // The sell value is the config item price plus the gold recorded as spent on enhancing.
        sell += RefUniformItem.GetItemSell(PrizeType.Equip, this.refEquip.EquipId);
        sell += this.enhanceCost;
        return sell;
    }

    public RefEquipUp GetRefEquipUp()
    {
        // The id combines the slot and the next level: Index 3 at level 9 gives 3*1000 + 10 =
        // 3010.
        int tempId = (int) refEquip.Index * 1000 + enhanceLevel + 1;
        return RefEquipUp.GetRefEquipUp(tempId);
    }

    public EquipAttr GetWashAttr(BuffType _buffType)
    {
        foreach (var attr in washAttrList)
        {
            if (attr.buffType == _buffType)
            {
                return attr;
            }
        }

        return null;
    }

    public EquipAttr GetChantAttr(BuffType _buffType)
    {
        foreach (var attr in chantingList)
        {
            if (attr.buffType == _buffType)
            {
                return attr;
            }
        }

        return null;
    }

    public int GetWashAttrAddValue(BuffType _buffType)
    {
        EquipAttr attr = GetWashAttr(_buffType);
        return attr == null ? 0 : attr.AttrValue;
    }

    /// <summary>
    /// 升级所需要的金币
    /// </summary>
    public static int GetEquipUpgradeGoldCost(EquipInfo _eqInfo)
    {
        return GetEquipUpgradeGoldCost(_eqInfo.refEquip.Index, _eqInfo.enhanceLevel, _eqInfo.refEquip.Quality);
    }

    /// <summary>
    /// 升级所需要的金币
    /// </summary>
    public static int GetEquipUpgradeGoldCost(EquipType _Index, int _enhanceLevel, CardQuality_Type _quality)
    {
        int tempId = (int) _Index * 1000 + _enhanceLevel + 1;
        RefEquipUp refEquipUp = RefEquipUp.GetRefEquipUp(tempId);
        // A missing row for that id gives a cost of 0.
        if (refEquipUp == null)
        {
            return 0;
        }

        float factor = PluginSingleton<GeneralDefine>.Instance.GetEquipUpgradeFactor(_quality);
        // The factor depends on quality and the product is truncated: 1000 * 1.5 gives 1500, and
        // 333 * 1.5 gives 499.
        return (int) (refEquipUp.CostGold * factor);
    }

    /// <summary>
    /// 装备战力计算
    /// </summary>
    public int GetPower()
    {
        int result = 0;
        // The current attribute list is rebuilt on every call, including each comparison made
        // while sorting with EquipBagComparer.
        List<EquipAttr> attrList = GetCurAttrsList();
        for (int i = 0; i < attrList.Count; i++)
        {
            int modulus = 1;
            // Each truncated attribute value has a weight of 1, so flat and percent attributes add
            // alike.
            result += modulus * attrList[i].AttrValue;
        }

        return result;
    }

    public string GetName()
    {
        if (refineLevel == 0)
        {
            return refEquip.GetName();
        }

        // A refined item gets a localized suffix keyed by its refine level, such as
        // EquipRefineLevel_3.
        string langKey = string.Format("EquipRefineLevel_{0}", this.refineLevel);
        return refEquip.GetName() + RefLanguage.GetLang(langKey);
    }

    /// <summary>
    /// 基础属性
    /// </summary>
    public List<float> GetBaseValue(int _refineId)
    {
        List<float> tempList = new List<float>();
        // Red quality always uses the equip config values, whatever the refine id.
        if (refEquip.Quality == CardQuality_Type.Quality_Red)
        {
            tempList.AddRange(refEquip.BaseValue);
            return tempList;
        }

        if (_refineId == 0)
        {
            tempList.AddRange(refEquip.BaseValue);
        }
        else
        {
            if (_refineId == -1) return tempList;
            RefEquipRefine base_refEquip = RefEquipRefine.GetRef(_refineId);
            if (base_refEquip != null)
            {
                for (int i = 0; i < base_refEquip.BaseValue.Count; i++)
                {
                    // Divides by 100 and passes the result through a one-decimal string, which
                    // rounds it: 1234 gives 12.34, then 12.3. ToString and Parse both use the
                    // current culture.
                    var value = float.Parse((base_refEquip.BaseValue[i]/100.0f).ToString("0.0"));
                    tempList.Add(value);
                }
            }
        }

        return tempList;
    }

    /// <summary>
    /// 成长属性
    /// </summary>
    public List<float> GetUpValue(int _refineId)
    {
        List<float> tempList = new List<float>();
        if (refEquip.Quality == CardQuality_Type.Quality_Red)
        {
            tempList.AddRange(refEquip.UpValue);
            return tempList;
        }

        if (_refineId == 0)
        {
            tempList.AddRange(refEquip.UpValue);
        }
        else
        {
            if (_refineId == -1) return tempList;
            RefEquipRefine base_refEquip = RefEquipRefine.GetRef(_refineId);
            if (base_refEquip != null)
            {
                for (int i = 0; i < base_refEquip.UpValue.Count; i++)
                {
                    // Rounded to one decimal the same way as the base values: 255 gives 2.55, then
                    // "2.6" or "2.5" depending on float rounding.
                    var value = float.Parse((base_refEquip.UpValue[i]/100.0f).ToString("0.0"));
                    tempList.Add(value);
                }
            }
        }

        return tempList;
    }

    /// <summary>
    /// 获取下一级精炼ID
    /// </summary>
    public int GetNextRefineId()
    {
        int nextRefineId = 0;
        if (curRefineId == 0)
        {
            // An unrefined item starts from the equip config's first refine id. Otherwise the next
            // id comes from the current refine config, and a missing config logs an error and
            // returns 0.
            nextRefineId = refEquip.GetFirstRefineId();
        }
        else
        {
            RefEquipRefine curRefine = RefEquipRefine.GetRef(curRefineId);
            if (curRefine == null)
            {
                Debug.LogError("curRefine == null,  eq.curRefineId:  " + curRefineId);
                return nextRefineId;
            }

            nextRefineId = curRefine.NextId;
        }

        return nextRefineId;
    }

    public int GetFixedAddition(BuffType _type)
    {
        int result = 0;
        List<EquipAttr> attrsList = GetCurAttrsList();
        // Gives the truncated value of the first current attribute of this type, or 0 when none
        // matches.
        int index = attrsList.FindIndex(item => item.buffType == _type);
        if (index == -1)
        {
            return result;
        }

        result = attrsList[index].AttrValue;
        return result;
    }

    public int GetPercentAddition(BuffType _type)
    {
        // Returns 0 for every type.
        return 0;
    }

    public static bool PredicateConsume(EquipInfo equip)
    {
        // True when the item is enhanced, washed, on a card or refined.
        return equip.enhanceLevel > 0 || equip.HasWashed() || equip.equipCardId > 0 || equip.curRefineId > 0;
    }

    public static bool PredicateMelt(EquipInfo equip)
    {
        // Also true when the quality's enum value is 3 or less.
        return PredicateConsume(equip) || (int) equip.refEquip.Quality <= 3;
    }

    public static bool PredicateSell(EquipInfo equip)
    {
        // True when the item is on a card or its quality's enum value is above 3.
        return equip.equipCardId > 0 || (int) equip.refEquip.Quality > 3;
    }

    public static bool PredicateRecast(EquipInfo equip)
    {
        // True when the item is on a card, or when it has no enhancement, no positive wash and no
        // refine.
        return equip.equipCardId > 0 ||
               (equip.enhanceLevel == 0 && !equip.HasWashed() && equip.curRefineId <= 0);
    }

    public static bool PredicateMerge(EquipInfo equip)
    {
        // Also true when the quality's enum value is below 3, or when the quality is red.
        return PredicateConsume(equip) || (int) equip.refEquip.Quality < 3 ||
               equip.refEquip.Quality == CardQuality_Type.Quality_Red;
    }

    public string GetUserName()
    {
        string playerName = string.Empty;
        CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(this.equipCardId);
        // An empty string comes back when the card lookup returns null.
        if (card != null)
        {
            playerName = card.cardData.GetName();
        }

        return playerName;
    }
}
