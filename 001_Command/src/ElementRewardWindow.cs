/*
 * Shows element level rewards in three fixed slots plus a scrollable list of extra rewards, and
 * lets the player pick one slot. Each OpenWindow overload fills the slots, from reward ids or from
 * uniform item data, and then opens the window. Clicking a slot sends a selection request through
 * ElementLevelMgr. The matching server reply is registered only while the window is open, and it
 * closes the window on success.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using c2g;
using CrystalNetClient;

public class ElementRewardWindow : BaseWindowWrapper<ElementRewardWindow>
{
	/// <summary>
	/// Number of fixed reward slots; the prefab must contain children named Reward1 to Reward3.
	/// </summary>
	private const int MAX_REWARD_COUNT = 3;
	GameObject REWARDUI_TEMPLATE;
	UIPanel rewardsPanel;
	UIGrid rewardsGrid;
	BagItemGroup[] rewardGroupList = new BagItemGroup[MAX_REWARD_COUNT];
	List<RewardItemGroup> rewardUIList = new List<RewardItemGroup>();
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		for (int i = 0; i < MAX_REWARD_COUNT; ++i) {
			var child = string.Format("Reward{0}", i+1);
			var trans = this.uiPrefab.GetChildControl<Transform>(child).gameObject;
			this.rewardGroupList[i] = new BagItemGroup();
			this.rewardGroupList[i].InitGroup(trans);
		}
		this.REWARDUI_TEMPLATE = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward");
		this.rewardsPanel = uiPrefab.GetChildControl<UIPanel>("Reward/UISv_RewardList/Panel");
		this.rewardsGrid = this.rewardsPanel.gameObject.GetComponentInChildrenFast<UIGrid>();
		this.subUIPanels.Add(this.rewardsPanel);
	}

	protected override void OnPreOpen()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 99, this.S0563_SelectElemLevelReward);
		// The 5/100 reply is listened for only when jpElement is set, which matches the unregister
		// condition in OnPreClose.
		if(PluginSingleton<VersionMgr>.Instance.jpElement){
			PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 100, this.S0564_SelectElemLevelRewardEx);
		}
		base.OnPreOpen();
	}

	protected override void OnPreClose()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 99, this.S0563_SelectElemLevelReward);
		if(PluginSingleton<VersionMgr>.Instance.jpElement){
			PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 100, this.S0564_SelectElemLevelRewardEx);
		}
		base.OnPreClose();
	}

	public void OpenWindow(List<int> rewardList,List<int> extraRewardId,List<int> rewardCount)
	{
		for (int i = 0; i < rewardGroupList.Length; i++) {
			if(i < rewardList.Count){
				int rewardId = rewardList[i];
				// Each reward id maps to a list, but only its first entry is shown; an empty list
				// hides the slot.
				List<RewardStruct> rewardStructList = RefReward.GetRewardList(rewardId);
				if(rewardStructList.Count>0){
					RewardStruct data = rewardStructList[0];
					// During a double drop event that covers element levels the shown count is
					// doubled, e.g. 5 becomes 10.
					data.count = PluginSingleton<ActivityMgr>.Instance.doubleDropData.elementLvOpen == 1
						&& PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen ? data.count*2 : data.count;
					BagItemGroup bagItemGroup = rewardGroupList[i];
					bagItemGroup.SetData(data);
					bagItemGroup.sid = rewardId;
					
					// bagItemGroup is declared inside each iteration, so each click handler sees
					// its own slot; the request is sent only from the confirm callback of the tip
					// window.
					bagItemGroup.SetOnClickCall(()=>{
						string message = string.Format(GameMessage.GetLang("SelectItem_Tip"),bagItemGroup.itemData.itemName);
						BaseWindowWrapper<SelectedItemTipWindow>.instance.SetItemReward(bagItemGroup.itemData);
						BaseWindowWrapper<SelectedItemTipWindow>.instance.OpenAndShowTooltip(message,()=>{},()=>{
							Singleton<ElementLevelMgr>.Instance.Send_C0563_SelectElemLevelReward((int)bagItemGroup.sid);
						});
					});
				}else{
					rewardGroupList[i].Show(false);
				}

			}else{
				rewardGroupList[i].Show(false);
			}
		}

		// Rows are reused by index. New ones are cloned from the prefab only when there are more
		// entries than rows, and leftover rows are hidden below.
		List<RewardStruct> extraRewardList = Singleton<ElementLevelMgr>.Instance.GetExtraRewardList(extraRewardId,rewardCount);
		for (int i = 0; i < extraRewardList.Count; i++) {
			RewardItemGroup itemGroup = new RewardItemGroup();
			if(i >= rewardUIList.Count){
				itemGroup = new RewardItemGroup();
				itemGroup.InitGroup(NGUITools.AddChild(rewardsGrid.gameObject,this.REWARDUI_TEMPLATE));
				this.rewardUIList.Add(itemGroup);
			}
			rewardUIList[i].parent.SetActive(true);
			rewardUIList[i].SetData(extraRewardList[i]);
			rewardUIList[i].UseItemTips(UIWidget.Pivot.Right);
		}
		for (int i = extraRewardList.Count; i < rewardUIList.Count; i++) {
			rewardUIList[i].parent.SetActive(false);
		}
		rewardsGrid.repositionNow = true;
		rewardsPanel.gameObject.transform.localPosition =Vector3.zero;
		DoOpen();
	}
	/// <summary>
	/// Reply to the reward selection; the window stays open when success is false.
	/// </summary>
	void S0563_SelectElemLevelReward(NetworkPacket _packet)
	{
		S_SelectElemLevelReward.data packetData = _packet.GetPacketData<S_SelectElemLevelReward.data>();
		if(packetData.success){
			DoClose();
		}
	}





	public void OpenWindow(List<UniformItem.data> uniformIdList)
	{
		// Slots are filled in list order. A list with fewer than three entries hides the remaining
		// slots, and entries beyond the third are not shown.
		var uniformsEnter = uniformIdList.GetEnumerator();
		for (int i = 0; i < rewardGroupList.Length; i++) {
			if(uniformsEnter.MoveNext()){
				RewardStruct data = new RewardStruct(RefUniformItem.GetRef(uniformIdList[i].itemID),uniformIdList[i].count);
				BagItemGroup bagItemGroup = rewardGroupList[i];
				bagItemGroup.SetData(data);
				bagItemGroup.sid = uniformIdList[i].itemID;
				bagItemGroup.SetOnClickCall(()=>{
					// Unlike the other overload, a click sends the item id and count at once and
					// opens GetRewardWindow with that single item, without a confirmation tip.
					Singleton<ElementLevelMgr>.Instance.Send_C0564_SelectElemLevelRewardEx((int)bagItemGroup.sid,bagItemGroup.itemData.count);
					RewardStruct[] data2 = new RewardStruct[]{bagItemGroup.itemData};
					BaseWindowWrapper<GetRewardWindow>.Open();
					BaseWindowWrapper<GetRewardWindow>.instance.SetData(data2);
				});
			}else{
				rewardGroupList[i].Show(false);
			}
		
		}
		DoOpen();
	}

	void S0564_SelectElemLevelRewardEx(NetworkPacket _packet)
	{
		S_SelectElemLevelRewardEx.data packetData = _packet.GetPacketData<S_SelectElemLevelRewardEx.data>();
		if(packetData.success){
			DoClose();
		}
	}
}
