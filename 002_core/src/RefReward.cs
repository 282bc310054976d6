/*
 * Reads Reward rows, each a pair of parallel lists of uniform item ids and counts, into the static
 * reward dictionary by ID. Most static helpers start from GetReward and expand a row through
 * GetRewardList(RefReward, int) into RewardStruct lines, resolving each item with
 * RefUniformItem.GetRef. Other helpers filter, count or concatenate those lines. Some overloads
 * build lines from server prize or item data instead of a table row. The split between currency
 * and items is decided by GeneralDefine through IsCurrency.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Reward table, keyed by ID: the uniform items (ItemList) and their counts
/// (ItemCountList) that the reward gives. The static helpers turn a reward into RewardStruct lists.
/// </summary>
public class RefReward : RefBase
{
    public int ID;
    /// <summary>
    /// Parallel to ItemCountList: entry i of one pairs with entry i of the other.
    /// </summary>
    public List<int> ItemList;
    public List<int> ItemCountList;

    public static Dictionary<int, RefReward> reward = new Dictionary<int, RefReward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        ItemList = GetList<int>("ItemList", typeof(int));
        ItemCountList = GetList<int>("ItemCountList", typeof(int));
    }

    /// <summary>
    /// Null for an unknown id; every helper here that takes a reward id resolves it through this
    /// lookup.
    /// </summary>
    public static RefReward GetReward(int _id)
    {
        RefReward _ref = null;
        reward.TryGetValue(_id, out _ref);
        return _ref;
    }

    //奖励列表(数量乘以_multiple)
    public static List<RewardStruct> GetRewardList(int _id, int _multiple = 1)
    {
        return GetRewardList(GetReward(_id), _multiple);
    }

    /// <summary>
    /// A null reward yields an empty list, so an unknown id gives no lines rather than an error.
    /// </summary>
    public static List<RewardStruct> GetRewardList(RefReward _reward, int _multiple = 1)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        if (_reward == null)
            return result;
        for (int i = 0; i < _reward.ItemList.Count; i++)
        {
            // Ids missing from the uniform item table are skipped, so the result can be shorter
            // than ItemList.
            RefUniformItem item = RefUniformItem.GetRef(_reward.ItemList[i]);
            if (item == null)
                continue;
            // A missing count reads as 0. For example, ItemList [5,7], ItemCountList [3] and
            // _multiple 2 give item 5 with count 6 and item 7 with count 0.
            int count = i < _reward.ItemCountList.Count ? _reward.ItemCountList[i] : 0;
            result.Add(new RewardStruct(item, count * _multiple));
        }
        return result;
    }

    /// <summary>
    /// The reward lines that _match keeps (all of them when _match is null).
    /// </summary>
    public static List<RewardStruct> GetRewardList(int _id, System.Predicate<RewardStruct> _match)
    {
        List<RewardStruct> result = GetRewardList(_id);
        // FindAll builds a new list; a null predicate returns the unfiltered list.
        if (_match != null)
            result = result.FindAll(_match);
        return result;
    }

    /// <summary>
    /// Reward lines of the prizes a fight gave (type, id and amount each).
    /// </summary>
    public static List<RewardStruct> GetRewardList(List<core.FightPrize.data> _prizes)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        // Built straight from the prize fields with no table lookup, so no line is dropped.
        for (int i = 0; i < _prizes.Count; i++)
            result.Add(new RewardStruct((PrizeType)_prizes[i].prizeType, _prizes[i].prizeID, _prizes[i].amount));
        return result;
    }

    public static List<RewardStruct> GetRewardList(List<int> _ids)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < _ids.Count; i++)
            result.AddRange(GetRewardList(_ids[i]));
        return result;
    }

    /// <summary>
    /// Reward lines of items the server sent (RefUniformItem id and count each); unknown ids are skipped.
    /// </summary>
    public static List<RewardStruct> GetRewardList(List<core.UniformItem.data> _items)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < _items.Count; i++)
        {
            RefUniformItem item = RefUniformItem.GetRef(_items[i].itemID);
            if (item == null)
                continue;
            result.Add(new RewardStruct(item, _items[i].count));
        }
        return result;
    }

    public static List<RewardStruct> GetCombineRewardList(int _id)
    {
        // Delegates to GetRewardList(_id) and returns the same lines.
        return GetRewardList(_id);
    }

    //奖励里是否有碎片
    public static bool HasChip(int _id)
    {
        // Builds the full list, then returns true at the first card chip line.
        foreach (RewardStruct r in GetRewardList(_id))
        {
            if (r.ItemType == PrizeType.Cardchip)
                return true;
        }
        return false;
    }

    //道具奖励(不含货币)
    public static List<RewardStruct> GetItemRewardList(int _id)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        foreach (RewardStruct r in GetRewardList(_id))
        {
            // Keeps only the lines that IsCurrency rejects.
            if (!IsCurrency(r.ItemType))
                result.Add(r);
        }
        return result;
    }

    //道具奖励(不含货币)
    public static List<RewardStruct> GetItemRewardList(List<RewardStruct> _list)
    {
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < _list.Count; i++)
        {
            if (!IsCurrency(_list[i].ItemType))
                result.Add(_list[i]);
        }
        return result;
    }

    public static int GetTotalItemNum(int _id, PrizeType _type)
    {
        // Gives the same result as GetValue(_id, _type).
        return GetValue(GetReward(_id), _type);
    }

    /// <summary>
    /// Total of one kind over several rewards.
    /// </summary>
    public static int GetTotalItemNum(List<int> _ids, PrizeType _type)
    {
        int total = 0;
        for (int i = 0; i < _ids.Count; i++)
            total += GetValue(GetReward(_ids[i]), _type);
        return total;
    }

    public static int GetValue(int _id, PrizeType _type)
    {
        return GetValue(GetReward(_id), _type);
    }

    //某类奖励的总数
    public static int GetValue(RefReward _reward, PrizeType _type)
    {
        int total = 0;
        // Uses multiplier 1. For example, lines gold 100, gold 50 and card 1 give 150 when _type
        // is gold.
        foreach (RewardStruct r in GetRewardList(_reward))
        {
            if (r.ItemType == _type)
                total += r.count;
        }
        return total;
    }

    public static List<RewardStruct> GetSuperpositionRewardList(int _id)
    {
        return GetRewardList(_id);
    }

    public static List<RewardStruct> GetNoStackRewardList(int _id)
    {
        return GetRewardList(_id);
    }

    //货币奖励
    public static List<RewardStruct> GetCurrencyRewardList(List<RewardStruct> _list)
    {
        // The complement of GetItemRewardList(List): each line lands in exactly one of the two
        // results.
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < _list.Count; i++)
        {
            if (IsCurrency(_list[i].ItemType))
                result.Add(_list[i]);
        }
        return result;
    }

    static bool IsCurrency(PrizeType _type)
    {
        // The currency set is defined by GeneralDefine, not by this table.
        return PluginSingleton<GeneralDefine>.Instance.IsCurrency(_type);
    }
}
