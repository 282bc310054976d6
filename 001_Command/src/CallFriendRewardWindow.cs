/*
 * Shows the invite-friend reward tiers from CallFriendMgr.rewardList as CallFriendRewardProxy rows
 * cloned from Prefab_Reward into a table sorted by object name. RefreshReward reuses the existing
 * rows in order, adds rows or destroys leftovers, and keys the rows by refId. Claiming a tier
 * sends the accept request and opens GetRewardWindow. Closing that window and the (2, 45) reply
 * both call RefreshReward again. While the window is open, the return action closes it.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;

public class CallFriendRewardWindow : BaseWindowWrapper<CallFriendRewardWindow>
{
	private UIButton			btnClose;
	private GameObject			prefab;

	UITable						tabReward;
	
	private Dictionary<int, CallFriendRewardProxy> friendInfoProxyList = new Dictionary<int, CallFriendRewardProxy>();

	private UIPanel thisPanel;

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		// Added here and removed in OnPreClose, so the return action closes this window only while
		// it is open.
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
	}

	protected override void  OnOpen()
	{
		base.OnOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 45, OnAcceptEntertainPrize, false);
		RefreshReward();
	}

	protected override void  OnClose()
	{
		base.OnClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 45, OnAcceptEntertainPrize);
		// On close, the manager's playerId is set to the current player's id.
		PluginSingleton<CallFriendMgr>.Instance.playerId = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
	}
	
	protected override void OnInitUIControlLogic()
	{
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		prefab = uiPrefab.GetChildControl<Transform>("Prefab_Reward").gameObject;
		tabReward = uiPrefab.GetChildControl<UITable>("UISv_Content/Panel/UIGrid");
		tabReward.sorting = UITable.Sorting.Alphabetic;
		thisPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Content/Panel");
		EventDelegate.Set(btnClose.onClick, DoClose);

		subUIPanels.Add(thisPanel);
	}
	
	private void OnAcceptEntertainPrize(NetworkPacket _msg)
	{
		RefreshReward();
	}

	public void RefreshReward()
	{
		// Refreshing is skipped while the reward popup is open; that popup's close callback
		// refreshes afterwards.
		if(GetRewardWindow.instance.hasOpen)
		{
			return;
		}
		thisPanel.GetComponent<UIScrollViewEx>().ResetPosition();

		// The current rows are copied out before the dictionary is cleared, so they can be reused
		// by position. With 3 rows and 5 entries, 3 rows are reused and 2 are added. With 3 rows
		// and 2 entries, 2 are reused and 1 is destroyed.
		List<CallFriendRewardProxy> rewardList = new List<CallFriendRewardProxy> (friendInfoProxyList.Values);
		friendInfoProxyList.Clear();

		int i = 0;
		int rewardCount = rewardList.Count;
		foreach (core.EntertainInfo.data info in PluginSingleton<CallFriendMgr>.Instance.rewardList)
		{
			if (rewardCount > i)
			{
				CallFriendRewardProxy proxy = rewardList [i];
				proxy.SetData(info);
				// Dictionary.Add throws on a duplicate refId, so each entry in rewardList must
				// have a distinct refId.
				friendInfoProxyList.Add(info.refId, proxy);
			}
			else
			{
				AddFriendInfo(info);
			}
			i++;
		}

		for (int j = i; j < rewardCount; j++)
		{
			CallFriendRewardProxy proxy = rewardList[j];
			UnityEngineExtends.Destroy(proxy.parent);
		}

		// Asks the table to re-sort and lay out the rows by their names on its next update.
		tabReward.repositionNow = true;
	}
	
	
	public void AddFriendInfo(core.EntertainInfo.data info)
	{
		GameObject go = NGUITools.AddChild(tabReward.gameObject, prefab);
		CallFriendRewardProxy proxy = new CallFriendRewardProxy();
		proxy.InitGroup(go);
		proxy.parent.SetActive(true);
		proxy.SetData(info);

		
		friendInfoProxyList.Add(info.refId, proxy);
	}
}

/// <summary>
/// One reward tier row. It remembers whether its own claim button was clicked, so the row can be
/// hidden after that tier is claimed.
/// </summary>
public class CallFriendRewardProxy : UIGroup
{
	int				refId;
	UIButton		btnGet;
	UILabelEx		lblName;
	UILabelEx		lblDesc;
	UISprite		sptIcon;
	UITable			tabReward;

	bool bGetRwdButtonClicked = false;
	int getRwdAchieveId = 0;

	private Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();

	public uint playerId;

	public CallFriendRewardProxy()
	{}

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		btnGet = parent.GetChildControl<UIButton>("Btn_Get");
		lblName = parent.GetChildControl<UILabelEx>("Lbl_Name");
		lblDesc = parent.GetChildControl<UILabelEx>("Lbl_Content");
		sptIcon = parent.GetChildControl<UISprite>("Spt_Icon");
		tabReward = parent.GetChildControl<UITable>("Reward");
		EventDelegate.Set(btnGet.onClick, OnGetClick);
	}

	public void SetActive(bool isActive)
	{
		// After this row's claim, a request to hide it is ignored; showing it still works.
		if (getRwdAchieveId != 0 && bGetRwdButtonClicked && !isActive)
		{
			return;
		}
		parent.SetActive(isActive);
	}
	
	public void SetData(core.EntertainInfo.data info)
	{
		refId = info.refId;

		// Without reference data the row keeps its earlier labels and rewards.
		RefEntertainCodePrize data = RefEntertainCodePrize.GetRef(refId);
		if (data == null)
			return;

		lblDesc.text = data.GetDesc();
		lblName.text = data.GetName();

		RefIcon.SetSprite(sptIcon, data.IconId);
		btnGet.isEnabled = info.available;

		// Claimable rows get prefix 0 and the others prefix 1, for example "0_0000000007", so
		// claimable tiers sort to the top.
		int sortIndex = 1;

		if(btnGet.isEnabled) {
			sortIndex = 0;
		}
		else {
			sortIndex = 1;
		}
		
		// A tier already in ClearList is shown again, and its click flag is reset, while the
		// manager's callFriendClear flag is set.
		if(PluginSingleton<CallFriendMgr>.Instance.ClearList.Contains(refId) && PluginSingleton<CallFriendMgr>.Instance.callFriendClear)
		{
			parent.gameObject.SetActive(true);
			bGetRwdButtonClicked = false;
		}

		// The tier this row just claimed is hidden and its refId is recorded in ClearList.
		if (bGetRwdButtonClicked && getRwdAchieveId == refId)
		{
			parent.gameObject.SetActive(false);
			PluginSingleton<CallFriendMgr>.Instance.ClearList.Add(getRwdAchieveId);
		}

		parent.name = string.Format("{0}_{1:D10}", sortIndex , refId);

		// The rewards dictionary is passed by ref, so item widgets are kept between calls.
		TaskRewardUtilty.SetTaskRewardData(tabReward, data.PrizeId, ref rewards, false);
	}

	void OnGetClick()
	{
		RefEntertainCodePrize data = RefEntertainCodePrize.GetRef(refId);
		// The click flag and refId are recorded before sending, so the refresh after the popup
		// closes can hide this row.
		bGetRwdButtonClicked = true;
		getRwdAchieveId = refId;
		PluginSingleton<CallFriendMgr>.Instance.Send_AcceptEntertainPrize(refId);
		GetRewardWindow.Open();
		GetRewardWindow.instance.SetData(RefReward.GetRewardList(data.PrizeId));
		// Closing the reward popup refreshes the list, which was skipped while the popup was open.
		EventDelegate.Set(GetRewardWindow.instance.OnCloseCallBack, () => {
			CallFriendRewardWindow.instance.RefreshReward();
		});
	}
}
