/*
 * Shows one reward row per login day for the returning-player activity and lets the player claim
 * the day's rewards. Opening the window registers two reply handlers and sends a request for the
 * activity info. Both the info reply and the claim reply call Refresh, which rebuilds the rows
 * from ActivityMgr's day dictionary. Each ActRwdGroup row picks at most one of four button states
 * from its own status and, for a locked day, from the status of the day before.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using CrystalNetClient;

public class  ActivityPlayerReturn : ActivitySubWindow
{
	/// <summary>
	/// One day row with a title, four mutually exclusive button or marker states, and up to three
	/// reward slots.
	/// </summary>
	public class ActRwdGroup : UIGroup
	{
		private const int MAX_ITEM_COUNT = 3;

		public UILabelEx lblTitle;
		public UIButton btnReceive;
		public UISprite sptGetDone;
		public UIButton btnTomorrowGet;
		public UIButton btnLoginAgain;

		public PlayerReturnRwdInfo rwdInfo;

		public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
		public UISprite[] getDone = new UISprite[MAX_ITEM_COUNT];

		/// <summary>
		/// Looks up the child controls and the slot widgets by index. It must run before
		/// SetGroupValue.
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			lblTitle = _parent.GetChildControl<UILabelEx>("Lbl_Text");
			btnReceive = _parent.GetChildControl<UIButton>("Btn_Get");
			EventDelegate.Set(btnReceive.onClick, ReceiveLevelReward);
			sptGetDone = _parent.GetChildControl<UISprite>("Btn_GetDone");
			btnTomorrowGet = _parent.GetChildControl<UIButton>("Btn_TomorrowGet");
			btnLoginAgain = _parent.GetChildControl<UIButton>("Btn_GetAgain");
			for(int i = 0; i < itemGroupList.Length; ++i)
			{
				itemGroupList[i] = new BagItemGroup();
				string fromatStr = string.Format("RewardList/Reward{0}", i + 1);
				itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(fromatStr).gameObject);
				getDone[i] = _parent.GetChildControl<UISprite>(fromatStr+"/Spt_GetDone");
			}
		}

		public void SetGroupValue(PlayerReturnRwdInfo _rwdInfo)
		{
			if (_rwdInfo == null) return;
			rwdInfo = _rwdInfo;
			lblTitle.text = string.Format(GameMessage.GetLang("$Win_ReturnPlayerRwd_Title"), _rwdInfo.dayIdx);
			eLoginBtnType loginBtnType = eLoginBtnType.NONE;
			// A day index below 1 is logged and the method returns before any button or item is
			// updated.
			if(_rwdInfo.dayIdx < 1)
			{
				Debug.LogError("配置错误～_rwdInfo.dayIdx：  "+_rwdInfo.dayIdx);
				return;
			}
			else if(_rwdInfo.dayIdx == 1)
			{
				// On day 1, a status that is not yet receivable leaves the type as NONE, so all
				// four buttons are hidden.
				switch(_rwdInfo.status)
				{
				case FetchStatus.RECEIVEABLE:
					loginBtnType = eLoginBtnType.RECEIVE;
					break;
				case FetchStatus.RECEIVED:
					loginBtnType = eLoginBtnType.DONE;
					break;
				}
			}
			else if(_rwdInfo.dayIdx > 1)
			{
				switch(_rwdInfo.status)
				{
				case FetchStatus.RECEIVEABLE:
					loginBtnType = eLoginBtnType.RECEIVE;
					break;
				case FetchStatus.RECEIVED:
					loginBtnType = eLoginBtnType.DONE;
					break;
				case FetchStatus.UNRECEIVEABLE:
					// A locked later day looks at the day before. For example, day 3 is locked and
					// day 2 is received, so day 3 shows "tomorrow". If day 2 were also locked it
					// would show "login again". If the day before is not in the dictionary, the
					// type stays NONE.
					int preDay = _rwdInfo.dayIdx - 1;
					PlayerReturnRwdInfo rwd = null;
					if(PluginSingleton<ActivityMgr>.Instance.playerReturnRwdInfoList.TryGetValue(preDay, out rwd))
					{
						if(rwd.status == FetchStatus.RECEIVEABLE || rwd.status == FetchStatus.RECEIVED)
						{
							loginBtnType = eLoginBtnType.TOMORROW_GET;
						}
						else
						{
							loginBtnType = eLoginBtnType.LOGIN_AGAIN;
						}
					}
					break;
				}
			}
			btnReceive.gameObject.SetActive(loginBtnType == eLoginBtnType.RECEIVE);
			sptGetDone.gameObject.SetActive(loginBtnType == eLoginBtnType.DONE);
			btnTomorrowGet.gameObject.SetActive(loginBtnType == eLoginBtnType.TOMORROW_GET);
			btnLoginAgain.gameObject.SetActive(loginBtnType == eLoginBtnType.LOGIN_AGAIN);
			// The prefix letter orders rows as receivable (a), then locked (b), then received (c),
			// each by zero-padded day number.
			switch(rwdInfo.status)
			{
			case FetchStatus.UNRECEIVEABLE:
				parent.name = "b" + rwdInfo.dayIdx.ToString("D10") ;
				break;
			case FetchStatus.RECEIVEABLE:
				parent.name  =  "a" +rwdInfo.dayIdx.ToString("D10");
				break;
			case FetchStatus.RECEIVED:
				parent.name  =  "c" +rwdInfo.dayIdx.ToString("D10");
				break;
			}
			List<RewardStruct> itemList = _rwdInfo.rwdItemList;
			int maxCount = Mathf.Min(itemGroupList.Length, itemList.Count);
			for(int i = 0 ; i < maxCount; ++i)
			{
				itemGroupList[i].parent.SetActive(true);
				itemGroupList[i].SetData(itemList[i]);
				itemGroupList[i].SetCount(itemList[i].count.ToString(), false);
				itemGroupList[i].itemNumber.fontSize = itemList[i].count > 99999 ? 32 : 40;
				itemGroupList[i].UseItemTips(UIWidget.Pivot.Left);
				// Every slot gets the done mark once the day is received. Chip items use a Filled
				// sprite type and all other items use Sliced.
				getDone[i].gameObject.SetActive(rwdInfo.status == FetchStatus.RECEIVED);
				getDone[i].type = itemList[i].IsChip() ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Sliced;
			}
			for(int i = maxCount; i < itemGroupList.Length; ++i)
			{
				itemGroupList[i].parent.SetActive(false);
			}
		}

		public void ReceiveLevelReward()
		{
			// Sends the claim for this day without checking the status. The receive button is only
			// visible when the day is receivable.
			PluginSingleton<ActivityMgr>.Instance.Send_C1082_ReturnPlayerActivityAcceptPrize(rwdInfo.dayIdx);
		}
	}

	GameObject rwdGroupTemplate;
	/// <summary>
	/// Row pool that grows on demand. Spare rows are hidden, not destroyed.
	/// </summary>
	List<ActRwdGroup> rwdGroupList = new List<ActRwdGroup>();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		rwdGroupList.Clear();
		string rwdPrefab = "UISv_Reward/Panel";
		rewardPanel = uiPrefab.GetChildControl<UIPanel>(rwdPrefab);
		rewardTable = uiPrefab.GetChildControl<UITable>(rwdPrefab + "/UIGrid");
		rewardScroll = uiPrefab.GetChildControl<UIScrollView>(rwdPrefab);
		subUIPanels.Add(rewardPanel);
		rwdGroupTemplate = uiPrefab.GetChildControl<Transform>("UISv_Reward/Prefab_Reward").gameObject;
		rwdGroupTemplate.SetActive(false);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 129, S1081_ReturnPlayerActivityInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 130, S1082_ReturnPlayerActivityAcceptPrize);
		// The panel is filled when the info reply arrives and triggers Refresh. It is not filled
		// during opening.
		PluginSingleton<ActivityMgr>.Instance.Send_C1081_ReturnPlayerActivityInfo();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 129, S1081_ReturnPlayerActivityInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 130, S1082_ReturnPlayerActivityAcceptPrize);
	}

	protected override void Refresh()
	{
		base.Refresh();
		RefreshRwardList();
	}

	void RefreshRwardList()
	{
		// Copies the dictionary values, so rows follow the dictionary's enumeration order, and the
		// row names carry the sort key.
		List<PlayerReturnRwdInfo> list = new List<PlayerReturnRwdInfo>(PluginSingleton<ActivityMgr>.Instance.playerReturnRwdInfoList.Values);
		for(int i = 0; i < list.Count; ++i)
		{
			if( i >= rwdGroupList.Count)
			{
				ActRwdGroup group = new ActRwdGroup();
				GameObject grp = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
				group.InitGroup(grp);
				rwdGroupList.Add(group);
			}
			rwdGroupList[i].parent.SetActive(true);
			rwdGroupList[i].SetGroupValue(list[i]);
		}
		for(int i = list.Count; i < rwdGroupList.Count; ++i)
		{
			rwdGroupList[i].parent.SetActive(false);
		}
		rewardTable.repositionNow = true;
	}

	void S1081_ReturnPlayerActivityInfo(NetworkPacket _msg)
	{
		Refresh();
	}

	void S1082_ReturnPlayerActivityAcceptPrize(NetworkPacket _msg)
	{
		// A claim reply only redraws the rows. No reward popup is opened here.
		Refresh();
	}
}
