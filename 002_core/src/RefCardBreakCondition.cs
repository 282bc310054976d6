/*
 * Holds a card awakening and break condition row: the needed quality, the break types it applies
 * to, and pairs of item and count lists for awakening and for each rebreak kind. GetBreakCostItems
 * and GetReBreakCostItems turn one pair into RewardStruct entries by resolving each item through
 * RefUniformItem. Rows are found by CardBreakID through GetRef.
 */
using System.Collections.Generic;
using UnityEngine;

//卡牌觉醒条件表
public class RefCardBreakCondition : RefBase
{
	//卡牌觉醒条件ID
	public int CardBreakID;
	//突破的类型
	public List<int> BreakTypeID;
	//突破需要的条件
	public CardQuality_NewType NeedCardQuality;
    /// <summary>
    /// Each item list is parallel to the count list beside it: count i belongs to item i. So each
    /// count list must be at least as long as its item list.
    /// </summary>
    public List<int> CostItemList;           //觉醒消耗道具[Type,ID][Type,ID]
    public List<int> CostCountList;          //道具数量
    public List<int> ReBreakCostItemList;    //再突破消耗道具[Type,ID][Type,ID]
    public List<int> ReBreakCostCountList;   //再突破道具数量
    public List<int> HighReBreakCostItemList;//推荐突破消耗道具[Type,ID][Type,ID]
	public List<int> HighCostCountList;     //高级突破道具数量
	public List<int> ExtremeReBreakCostItemList;//传说突破消耗道具
	public List<int> ExtremeCostCountList;      //传说突破消耗道具数量
	public List<int> ScrollReBreakCostItemList; //卷轴突破消耗道具[Type,ID][Type,ID]
	public List<int> ScrollReBreakCostCountList;//卷轴突破消耗道具数量
	public List<int> ExtremeScrollCostItemList;//终卷轴突破消耗道具
	public List<int> ExtremeScrollCostCountList; //终卷轴突破消耗道具数量

	public override string GetFirstKeyName()
	{
		return "CardBreakID";
	}

	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		CardBreakID = GetInt("CardBreakID");
		// BreakTypeID is a list here, so one condition row can name several break type IDs.
		BreakTypeID = GetList<int>("BreakTypeID", typeof(int));
		NeedCardQuality = (CardQuality_NewType)(int)GetEnum("NeedCardQuality", typeof(CardQuality_NewType));
        CostItemList = GetList<int>("CostItemList", typeof(int));
        CostCountList = GetList<int>("CostCountList", typeof(int));
        ReBreakCostItemList = GetList<int>("ReBreakCostItemList", typeof(int));//		再突破道具_v1009
        ReBreakCostCountList = GetList<int>("ReBreakCostCountList", typeof(int));     // 再突破道具数量_v1009
        HighReBreakCostItemList = GetList<int>("HighReBreakCostItemList", typeof(int));//		推荐突破道具_v1009
		HighCostCountList = GetList<int>("HighCostCountList", typeof(int));           //	推荐突破道具数量_v1009
		ExtremeReBreakCostItemList = GetList<int>("ExtremeReBreakCostItemList", typeof(int));//      传说突破道具_v1009
		ExtremeCostCountList = GetList<int>("ExtremeCostCountList", typeof(int));    // 传说突破道具数量_v1009
		ScrollReBreakCostItemList = GetList<int>("ScrollReBreakCostItemList", typeof(int));//      卷轴突破道具_v1009
		ScrollReBreakCostCountList = GetList<int>("ScrollReBreakCostCountList", typeof(int));//   卷轴突破道具数量_v1009
		ExtremeScrollCostItemList = GetList<int>("ExtremeScrollCostItemList", typeof(int));//     终卷轴突破道具_v1009
		ExtremeScrollCostCountList = GetList<int>("ExtremeScrollCostCountList", typeof(int));//   终卷轴突破道具数量_v1009
	}

	public static Dictionary<int, RefCardBreakCondition> cardBreakConditions = new Dictionary<int, RefCardBreakCondition>();

	/// <summary>
	/// A missing ID logs an error and returns null.
	/// </summary>
	public static RefCardBreakCondition GetRef(int _id)
	{
		RefCardBreakCondition cardBreakCondition = null;
		if (!cardBreakConditions.TryGetValue(_id, out cardBreakCondition))
		{
			Debug.LogError("卡牌觉醒突破条件表不存在这个ID : " + _id);
		}
		return cardBreakCondition;
	}
    
    //觉醒道具
    public List<RewardStruct> GetBreakCostItems()
    {
        List<RewardStruct> lists = new List<RewardStruct>();
        // A missing item is skipped without breaking the pairing, because the count is read with
        // the same index i. For items [a, b, c] with counts [1, 5, 2] where b is missing, the
        // result holds a with 1 and c with 2.
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem item = RefUniformItem.GetRef(CostItemList[i]);
            if (item == null) continue;
            lists.Add(new RewardStruct(item, CostCountList[i]));
        }
        return lists;
    }

    //突破道具
    public List<RewardStruct> GetReBreakCostItems(CardRebreakType _type)
    {
        List<RewardStruct> lists = new List<RewardStruct>();
        // Each rebreak kind reads its own item and count lists under the same skip-and-pair rule.
        // A kind not listed here returns an empty list.
        switch (_type)
	        {
		        //Normal  普通
		        case CardRebreakType.Normal:
		            for (int i = 0; i < ReBreakCostItemList.Count; i++)
		            {
			            RefUniformItem item = RefUniformItem.GetRef(ReBreakCostItemList[i]);
			            if (item == null) continue;
			            lists.Add(new RewardStruct(item, ReBreakCostCountList[i]));
		            }
			        break;
		        //Advance     进阶
		        case CardRebreakType.Advance:
			        for (int i = 0; i < HighReBreakCostItemList.Count; i++)
			        {
                        RefUniformItem item = RefUniformItem.GetRef(HighReBreakCostItemList[i]);
				        if (item == null) continue;
				        lists.Add(new RewardStruct(item, HighCostCountList[i]));
			        }
			        break;
		        //Extreme   传说
		        case CardRebreakType.Extreme:
			        for (int i = 0; i < ExtremeReBreakCostItemList.Count; i++)
			        {
                        RefUniformItem item = RefUniformItem.GetRef(ExtremeReBreakCostItemList[i]);
				        if (item == null) continue;
				        lists.Add(new RewardStruct(item, ExtremeCostCountList[i]));
			        }
			        break;
		        //Scroll   卷轴
		        case CardRebreakType.Scroll:
			        for (int i = 0; i < ScrollReBreakCostItemList.Count; i++)
			        {
                        RefUniformItem item = RefUniformItem.GetRef(ScrollReBreakCostItemList[i]);
				        if (item == null) continue;
				        lists.Add(new RewardStruct(item, ScrollReBreakCostCountList[i]));
			        }
			        break;
		        //ExtremeScroll   终卷轴
		        case CardRebreakType.ExtremeScroll:
			        for (int i = 0; i < ExtremeScrollCostItemList.Count; i++)
			        {
                        RefUniformItem item = RefUniformItem.GetRef(ExtremeScrollCostItemList[i]);
				        if (item == null) continue;
				        lists.Add(new RewardStruct(item, ExtremeScrollCostCountList[i]));
			        }
			        break;
	        }

        return lists;
    }
}
