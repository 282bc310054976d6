/*
 * Builds the championship result window: up to three reward slots, a scrolling list of
 * fight-record blocks for each room, and one of two buttons. OnInitUIControlLogic finds the
 * controls and hides the row templates. OnPreOpen registers four server-response handlers and a
 * window message, and OnPreClose removes the same five. Most of those responses call Refresh,
 * which reads everything from the ChampionshipMgr singleton; the fetch-reward response closes the
 * window instead. Rows are cloned from templates once, reused on later refreshes, and named with
 * zero-padded numbers so that alphabetic table sorting keeps them in order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Description: 金标赛结算奖励界面.
/// </summary>

public class ChampionshipRewardWindow : BaseWindowWrapper<ChampionshipRewardWindow>
{
	/// <summary>
	/// These are static so the nested UIRecord can clone recordResultTmp without a window
	/// reference; each OnInitUIControlLogic call overwrites them.
	/// </summary>
	private static GameObject recordTmp;
	private static GameObject endTmp;
	private static GameObject recordResultTmp;

	private UIPanel panel;
	private UITable table;
	private UIScrollView scroll;
	private UIScrollBar scrollbar;
	private UIButtonEx btnSure;
	private UIButtonEx btnReceiveAll;
	private GameObject endTip;

	private List<ItemGroup> rewardGroupList = new List<ItemGroup>();
	private List<UIRecord> uiRecords = new List<UIRecord>();
	/// <summary>
	/// Holds the next block number; after RefreshRecords it is one past the last shown block, and
	/// the end tip takes that name.
	/// </summary>
	private int num;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		rewardGroupList.Clear();

		string path = "UISv_Record/Panel";
		panel = uiPrefab.GetChildControl<UIPanel>(path);
		table = uiPrefab.GetChildControl<UITable>(path + "/UIGrid");
		scroll = uiPrefab.GetChildControl<UIScrollView>(path);
		scrollbar = uiPrefab.GetChildControl<UIScrollBar>("UISv_Record/Prefab_ScrollBar");
		scroll.verticalScrollBar = scrollbar;
		if (table != null)
		{
			// Alphabetic sorting works only because RefreshRecords and UIRecord name rows with D8
			// numbers, and every reposition scrolls the list to its end.
			table.sorting = UITable.Sorting.Alphabetic;
			table.onReposition = ScrollToEnd;
		}
		subUIPanels.Add(panel);

		btnSure = uiPrefab.GetChildControl<UIButtonEx>("Btn_Sure");
		btnReceiveAll = uiPrefab.GetChildControl<UIButtonEx>("Btn_AllReceive");
		btnSure.gameObject.SetActive(true);
		btnReceiveAll.gameObject.SetActive(false);
		EventDelegate.Set(btnSure.onClick, Close);
		EventDelegate.Set(btnReceiveAll.onClick, OnClickReceiveAllBtn);

		// Fixed to three slots, Prefab_Reward1 to Prefab_Reward3; RefreshRewards shows at most
		// this many rewards.
		for (int i = 0; i < 3; i++)
		{
			ItemGroup group = new ItemGroup();
			path = string.Format("Container_Sweep/Reward/Prefab_Reward{0}", i + 1);
			group.InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
			rewardGroupList.Add(group);
		}

		recordTmp = uiPrefab.GetChildControl<Transform>("Record").gameObject;
		recordResultTmp = uiPrefab.GetChildControl<Transform>("Result_Record").gameObject;
		endTmp = uiPrefab.GetChildControl<Transform>("End_Record").gameObject;
		// The templates stay hidden and serve only as sources for NGUITools.AddChild clones, which
		// RefreshRecords and UIRecord activate one by one.
		recordTmp.gameObject.SetActive(false);
		recordResultTmp.gameObject.SetActive(false);
		endTmp.gameObject.SetActive(false);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Each registration here must have a matching UnregisterHandler in OnPreClose, or
		// responses would still reach a closed window.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1506_JinBiaoSaiEnterRoom, S1506_JinBiaoSaiEnterRoom, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1514_JinBiaoSaiFetchReward, S1514_JinBiaoSaiFetchReward, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1516_JinBiaoSaiQuitRoom, S1516_JinBiaoSaiQuitRoom, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1524_JinBiaoSaiAutoFightDetail, S1524_JinBiaoSaiAutoFightDetail, false);

		WinMsg.RegisterMsg(WinMsgType.UpdateChampionshipEntry, OnUpdateChampionshipEntry);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		Refresh();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1506_JinBiaoSaiEnterRoom, S1506_JinBiaoSaiEnterRoom);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1514_JinBiaoSaiFetchReward, S1514_JinBiaoSaiFetchReward);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1516_JinBiaoSaiQuitRoom, S1516_JinBiaoSaiQuitRoom);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtoclType.ChampionshipModule, (int)ProtocolMessageType.S1524_JinBiaoSaiAutoFightDetail, S1524_JinBiaoSaiAutoFightDetail);

		WinMsg.UnregisterMsg(WinMsgType.UpdateChampionshipEntry, OnUpdateChampionshipEntry);
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Record rows are hidden but kept in uiRecords, so the next RefreshRecords reuses them
		// rather than cloning again.
		btnReceiveAll.gameObject.SetActive(false);
		for (int i = 0; i < uiRecords.Count; i++)
		{
			uiRecords[i].parent.SetActive(false);
		}
	}

	private void Refresh()
	{
		RefreshRewards();
		RefreshRecords();
		RefreshButtons();
	}

	/// <summary>
	/// 刷新奖励和确定按钮.
	/// </summary>
	private void RefreshButtons()
	{
		// Exactly one button is visible: receive-all while a reward can be claimed, otherwise the
		// close button.
		bool canGetReward = Singleton<ChampionshipMgr>.Instance.playerInfo.rewardStatus;
		btnReceiveAll.gameObject.SetActive(canGetReward);
		btnSure.gameObject.SetActive(!canGetReward);
	}

	/// <summary>
	/// 刷新战报列表.
	/// </summary>
	private void RefreshRecords()
	{
		if (endTip == null)
		{
			// The end tip is cloned once and only toggled afterwards.
			endTip = NGUITools.AddChild(table.gameObject, endTmp);
		}

		// Copies the manager's records, so the placeholder added below never changes the manager's
		// dictionary.
		Dictionary<int, List<AutoFightRecordInfo>> dic = new Dictionary<int, List<AutoFightRecordInfo>>();
		foreach (int roomNo in Singleton<ChampionshipMgr>.Instance.records.Keys)
		{
			dic[roomNo] = new List<AutoFightRecordInfo>(Singleton<ChampionshipMgr>.Instance.records[roomNo]);
		}
		List<int> keys = new List<int>(dic.Keys);

		bool isEnd = Singleton<ChampionshipMgr>.Instance.activtyInfo.IsEnd();
		int myRoomNo = (int)Singleton<ChampionshipMgr>.Instance.roomInfo.roomNo;
		if (!isEnd)
		{
			// While the event runs and the player's room has no records (no records at all, room
			// number 0, or a room not among the keys), an empty block keyed -1 is added, showing
			// one more round title with no results.
			if (keys.Count == 0 || myRoomNo == 0 || !keys.Contains(myRoomNo))
			{
				dic.Add(-1, new List<AutoFightRecordInfo>());
				keys = new List<int>(dic.Keys);
			}
		}

		// Example: three keys give blocks named 00000001 to 00000003 and leave num at 4, so the
		// end tip is named 00000004 and sorts after them.
		num = 1;
		for (int i = 0; i < keys.Count; i++)
		{
			// The pool only grows; a shorter key list just hides the surplus rows in the loop
			// below.
			if (i >= uiRecords.Count)
			{
				UIRecord uiRecord = new UIRecord();
				uiRecord.InitGroup(NGUITools.AddChild(table.gameObject, recordTmp));
				uiRecords.Add(uiRecord);
			}

			uiRecords[i].parent.SetActive(true);
			int key = keys[i];
			List<AutoFightRecordInfo> value = dic[key];
			uiRecords[i].SetGroupValue(num, value);
			uiRecords[i].parent.name = num.ToString("D8");
			num++;
		}

		for (int i = keys.Count; i < uiRecords.Count; i++)
		{
			uiRecords[i].parent.SetActive(false);
		}

		endTip.gameObject.SetActive(isEnd);
		endTip.name = num.ToString("D8");
		// Setting repositionNow triggers the table's onReposition, which calls ScrollToEnd.
		table.repositionNow = true;
	}

	/// <summary>
	/// 刷新奖励.
	/// </summary>
	private void RefreshRewards()
	{
		List<RewardStruct> rewards = Singleton<ChampionshipMgr>.Instance.rewardItems;
		for (int i = 0; i < rewards.Count; i++)
		{
			// Rewards beyond the three slots are dropped; if there are more rewards than slots,
			// the hiding loop below does not run.
			if (i >= rewardGroupList.Count)
			{
				break;
			}
			rewardGroupList[i].parent.SetActive(true);
			rewardGroupList[i].SetGroupValue(rewards[i], false);
			rewardGroupList[i].UseItemTips(UIWidget.Pivot.Right);
		}

		for (int i = rewards.Count; i < rewardGroupList.Count; i++)
		{
			rewardGroupList[i].parent.SetActive(false);
		}
	}

	private void OnClickReceiveAllBtn()
	{
		// A fetch request is sent only when the manager reports a reward; the S1514 response then
		// closes the window.
		if (Singleton<ChampionshipMgr>.Instance.IsExistReward())
		{
			Singleton<ChampionshipMgr>.Instance.Send_C1514_JinBiaoSaiFetchReward();
		}
		else
		{
			Debug.LogError("出错了..playerInfo.rewardStatus: " + Singleton<ChampionshipMgr>.Instance.playerInfo.rewardStatus);
		}
	}

	private void ScrollToEnd()
	{
		// A scrollbar value of 1 moves the view to the far end, so the newest block or the end tip
		// is shown.
		scrollbar.value = 1;
		scroll.UpdatePosition();
	}

	#region 后端协议响应
	private void S1506_JinBiaoSaiEnterRoom(CrystalNetClient.NetworkPacket _msg)
	{
		Refresh();
	}

	private void S1514_JinBiaoSaiFetchReward(CrystalNetClient.NetworkPacket _msg)
	{
		Close();
	}

	private void S1516_JinBiaoSaiQuitRoom(CrystalNetClient.NetworkPacket _msg)
	{
		Refresh();
	}

	private void S1524_JinBiaoSaiAutoFightDetail(CrystalNetClient.NetworkPacket _msg)
	{
		Refresh();
	}

	private void OnUpdateChampionshipEntry(params object[] _objs)
	{
		Refresh();
	}
	#endregion

	#region UIGroup
	/// <summary>
	/// Shows one round block: a title with its number and a nested table of result rows, pooled the
	/// same way as the outer list.
	/// </summary>
	public class UIRecord : UIGroup
	{
		public UILabelEx lblTitle;
		public UITable table;
		public List<ResultGroup> recordGroupList = new List<ResultGroup>();

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			lblTitle = _parent.GetChildControl<UILabelEx>("Round_Record/Lbl_Title");
			table = _parent.GetChildControl<UITable>("RecordList");
			if (table != null)
			{
				table.sorting = UITable.Sorting.Alphabetic;
			}
		}

		public void SetGroupValue(int num, List<AutoFightRecordInfo> list)
		{
			// The title text comes from the "AutoFightNum" language entry, formatted with the
			// block number.
			lblTitle.text = GameMessage.GetLang("AutoFightNum", num);
			for (int i = 0; i < list.Count; i++)
			{
				if (i >= recordGroupList.Count)
				{
					ResultGroup resultGroup = new ResultGroup();
					resultGroup.InitGroup(NGUITools.AddChild(table.gameObject, recordResultTmp));
					recordGroupList.Add(resultGroup);
				}

				recordGroupList[i].parent.SetActive(true);
				recordGroupList[i].SetGroupValue(list[i]);
				// Index-based D8 names make alphabetic sorting match list order; with an empty
				// list, every row is hidden.
				recordGroupList[i].parent.name = i.ToString("D8");
			}

			for (int i = list.Count; i < recordGroupList.Count; i++)
			{
				recordGroupList[i].parent.SetActive(false);
			}

			table.repositionNow = true;
		}
	}

	public class ResultGroup : UIGroup
	{
		public PlayerGroup attacker;
		public PlayerGroup defender;
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			attacker = new PlayerGroup();
			attacker.InitGroup(_parent.GetChildControl<Transform>("Container_Attacker").gameObject);
			defender = new PlayerGroup();
			defender.InitGroup(_parent.GetChildControl<Transform>("Container_Defender").gameObject);
		}

		public void SetGroupValue(AutoFightRecordInfo info)
		{
			// A null entry hides the row that was just activated, so gaps in the list show
			// nothing.
			parent.SetActive(info != null);
			if (info == null)
			{
				return;
			}
			// The winner's name and power go into Container_Attacker and the loser's into
			// Container_Defender, with power shown as the score.
			attacker.SetPlayerName(info.record.winName);
			attacker.SetScore(info.record.winPower.ToString());
			defender.SetPlayerName(info.record.loserName);
			defender.SetScore(info.record.loserPower.ToString());
		}
	}

	public class PlayerGroup : UIGroup
	{
		public UILabelEx playerName;
		public UILabelEx score;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			playerName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
			score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
		}

		public void SetPlayerName(string _name)
		{
			// Setters do nothing when the label was not found in InitGroup.
			if (playerName != null)
			{
				playerName.text = _name;
			}
		}

		public void SetScore(string _content)
		{
			if (score != null)
			{
				score.text = _content;
			}
		}
	}
	#endregion
}
