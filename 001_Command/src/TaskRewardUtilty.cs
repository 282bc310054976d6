/*
 * Fills a UI table with up to three reward item widgets for a prize. It reuses one ItemGroup per
 * reward UniformID, held in a dictionary the caller owns. The prize-ID overload looks up the
 * reward list and forwards it. The list overload hides every cached group, then creates, fills and
 * shows one group for each listed reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskRewardUtilty
{
	#region For anyone
	public static void SetTaskRewardData(UITable rewardContainer, int prizeID, ref Dictionary<int, ItemGroup> rewards
	, bool _useTips = false)
	{
		List<RewardStruct> rwdList = RefReward.GetRewardList(prizeID);
		TaskRewardUtilty.SetTaskRewardData(rewardContainer, rwdList, ref rewards, _useTips);
	}

	public static void SetTaskRewardData(UITable rewardContainer, List<RewardStruct> rwdList, ref Dictionary<int, ItemGroup> rewards
	, bool _useTips = false)
	{
		// Hiding every cached group first means groups whose rewards are absent from this list
		// stay hidden.
		foreach (var curGroup in rewards.Values)
		{
			curGroup.Show(false);
		}

		//Assertion
		if (rwdList.Count > 3)
		{
			Debug.LogWarning("SetTaskRewardData, reward cnt > 2!!!! cull");
			rwdList = rwdList.GetRange(0, 3);
		}

		for (int i = 0; i < rwdList.Count; i++)
		{
			RewardStruct prize = rwdList[i];

			ItemGroup groupObj = null;
			if (!rewards.TryGetValue(prize.UniformID, out groupObj))
			{
				GameObject goGroup = NGUITools.AddChild(rewardContainer.gameObject, Singleton<CommonControlMgr>.Instance.PrefabTaskReward);
				groupObj = new ItemGroup();
				groupObj.InitGroup(goGroup);
				rewards.Add(prize.UniformID, groupObj);

				if (_useTips)
				{
					groupObj.parent.GetComponent<BoxCollider>().enabled = true;
					groupObj.UseItemTips(UIWidget.Pivot.Top);
				}
			}

			if (prize.ItemType == PrizeType.RandomItem5)
			{
				// Scales the count as a percentage: a count of 50 at rate 120 gives 50 * 120 / 100
				// = 60.
				prize.count = prize.count * PluginSingleton<PlayerInforMgr>.Instance.GetEnergyToExpRate() / 100;
			}

			groupObj.SetGroupValue(prize);
			groupObj.QuestHandle();
			groupObj.Show(true);

			rewardContainer.repositionNow = true;
		}
	}
	#endregion
};
