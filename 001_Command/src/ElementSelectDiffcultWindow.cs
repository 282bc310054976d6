/*
 * Lists the difficulty levels of one chosen element as clickable rows, and shows today's remaining
 * attempts and the activity cost. OpenWindow stores the element and opens the window; OnOpen then
 * rebuilds the rows from ElementLevelMgr. While open, the window listens for level info replies,
 * daily count updates and activity icon updates, and either refreshes the attempt counter or
 * closes itself. An unlocked row opens ElementWindow for its level, while a locked row only shows
 * a tip.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

public class ElementSelectDiffcultWindow : BaseWindowWrapper<ElementSelectDiffcultWindow>
{
	UIButton btnClose;
	UILabelEx lblLeftTime;
	UILabelEx lblCost;

	GameObject template;
	UIPanel uipanel;
	UITable uiTable;
	ElementType element;
	/// <summary>
	/// Pooled row groups cloned from the template; rows are reused by index and hidden rather than
	/// destroyed.
	/// </summary>
	List<UILevelDiffGroup> levelDiffUIList = new List<UILevelDiffGroup>();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		this.levelDiffUIList.Clear();
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
		EventDelegate.Set(btnClose.onClick,Close);

		lblLeftTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_TodayTimeValue");
		lblCost = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost");

		template = uiPrefab.GetChildControl<Transform>("Level_Diff_Group_Template").gameObject;
		uipanel = uiPrefab.GetChildControl<UIPanel>("UISv_Diffcult/Panel");
		uiTable = uipanel.gameObject.GetComponentInChildrenFast<UITable>();
		if(uiTable !=null){
			uiTable.sorting = UITable.Sorting.Alphabetic;
		}
		this.subUIPanels.Add(this.uipanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 96, this.S0560_QueryElemLevelInfo);


		WinMsg.RegisterMsg (WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 17, OnUpdateActivityIcon);
		EventDelegate.Add(Launch.OnClickReturn,DoClose);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 96, this.S0560_QueryElemLevelInfo);
		WinMsg.UnregisterMsg (WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 17, OnUpdateActivityIcon);
		EventDelegate.Remove(Launch.OnClickReturn,DoClose);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		this.RefreshWnd();
		WinMsg.SendMsg (WinMsgType.GuideTrigger, new object[]{"ElementSelect"});
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Hides every row so that no stale rows are visible until the next refresh fills them
		// again.
		foreach (var item in this.levelDiffUIList) {
			item.parent.SetActive(false);
		}
	}

	public void OpenWindow(ElementType _type)
	{
		this.element = _type;
		DoOpen();
	}

	void RefreshWnd()
	{
		this.RefreshLeftTimes();
		this.lblCost.text = Singleton<ElementLevelMgr>.Instance.ActivityCost.ToString();
		this.RefreshDiffList();
	}

	void RefreshLeftTimes()
	{
		// Shows remaining attempts over the daily limit for the current element, e.g. 2/3.
		this.lblLeftTime.text = string.Format("[b]{0}/{1}", Singleton<ElementLevelMgr>.Instance.GetLeftCount(this.element), Singleton<ElementLevelMgr>.Instance.DailyChallengeTimes);
	}

	void RefreshDiffList()
	{
		List<RefElementLevel> elementLevelList = Singleton<ElementLevelMgr>.Instance.GetElementLevelList(this.element);//难度等级table列表

		// With no levels the method returns without touching the rows or the table layout.
		if(elementLevelList.Count==0){
			return;
		}
		elementLevelList.Sort(RefElementLevel.ComparerLevel);
		for (int i = 0; i < elementLevelList.Count; ++i) {
			if (i >= this.levelDiffUIList.Count) {
				UILevelDiffGroup itemGroup = new UILevelDiffGroup();
				var child = NGUITools.AddChild(this.uiTable.gameObject, template);
				itemGroup.InitGroup(child);
				this.levelDiffUIList.Add(itemGroup);
			}
			this.levelDiffUIList[i].SetGroupValue(elementLevelList[i]);
			// Zero-padded names make alphabetic order match index order: row 3 becomes 00000003
			// and sorts before row 10 (00000010), whereas plain 3 and 10 would sort the other way.
			this.levelDiffUIList[i].parent.name = i.ToString("D8");
		}
	
		for (int i = elementLevelList.Count; i < this.levelDiffUIList.Count; ++i) {
			// Surplus rows left over from a longer earlier list are cleared and hidden by passing
			// null.
			this.levelDiffUIList[i].SetGroupValue(null);
		}
		this.uiTable.repositionNow = true;
	}

	void S0560_QueryElemLevelInfo(NetworkPacket _packet)
	{
		S_QueryElemLevelInfo.data packetData = _packet.GetPacketData<S_QueryElemLevelInfo.data>();
		// Closes when a level info reply carries a group different from the one ElementLevelMgr
		// holds.
		if(Singleton<ElementLevelMgr>.Instance.groupID != packetData.group)
			Close();
	}
	void OnDailyChalengeCountUpdate(params object[] _objs)
	{
		// The first argument is cast to int and then to the refresh value type; only values that
		// CheckElementChallengeValue accepts update the counter.
		var type = (DailyRefresh_ValueType)(int)_objs[0];
		if(PluginSingleton<DailyRefreshValueMgr>.Instance.CheckElementChallengeValue(type))
		{
			RefreshLeftTimes();
		}
	}

	void OnUpdateActivityIcon(NetworkPacket _msg)
	{
		S_UpdateActivityIcon.data packetData = _msg.GetPacketData<S_UpdateActivityIcon.data>();
		var refActivity = RefActivity.GetRef (packetData.activity);
		if(refActivity == null)
			return;
		// Unknown activity ids are ignored; only element activities refresh the attempt counter.
		if(refActivity.Type == ActivityType.Element)
		{
			RefreshLeftTimes();
		}
	}

	public class UILevelDiffGroup : UIGroup
	{
		UISprite sptDiffTag;
		UIButton btn;
		UILabelEx lblDiff;
		UISprite sptLock;
		RefElementLevel refElementLevel;
		public bool unlock;
		public override void InitGroup (GameObject _parent)
		{
			base.InitGroup (_parent);
			// The row's own object gets a UIEventTrigger if it lacks one, and that trigger is used
			// as the group button.
			this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
			this.sptDiffTag = _parent.GetComponent<UISprite>();
			this.btn = _parent.GetComponent<UIButton>();
			this.lblDiff = _parent.GetChildControl<UILabelEx>("Lbl_Content");
			this.sptLock = _parent.GetChildControl<UISprite>("Spt_No");
		}

		protected override void ClearGroup ()
		{
			base.ClearGroup ();
			this.lblDiff.text = string.Empty;
			RefIcon.SetSprite(this.sptDiffTag,string.Empty);
			this.btn.normalSprite = string.Empty;
			this.SetLockState(false);
		}
		public void SetGroupValue(RefElementLevel _refElementLevel)
		{
			if(_refElementLevel == null){
				this.ClearGroup();
				this.parent.SetActive(false);
				return;
			}
			this.parent.SetActive(true);
			this.refElementLevel = _refElementLevel;
			// A level is unlocked when the team level reaches its LvLimit, e.g. team level 30 with
			// limit 30 is unlocked.
			this.unlock = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= _refElementLevel.LvLimit;
			this.SetLockState(this.unlock);

			RefElementDiff refElementDiff = RefElementDiff.GetRef(_refElementLevel.Diff);
			if(refElementDiff != null){
				this.lblDiff.text = string.Format("[{0}]{1}[-]", refElementDiff.Color, refElementDiff.GetName());
				RefIcon.SetSprite(this.sptDiffTag,refElementDiff.Icon);

				RefIcon icon = null;
				// The button's normal sprite is set only when the difficulty icon is found in
				// RefIcon.icon; otherwise it keeps whatever sprite it had before.
				if (RefIcon.icon.TryGetValue(refElementDiff.Icon,out icon)) {
					this.btn.normalSprite = icon.SpriteName;
				}
			}
		
			this.SetOnClickCall(()=>{
				// unlock is read at click time, so it reflects the last SetGroupValue call for
				// this row.
				if (this.unlock) {
					BaseWindowWrapper<ElementSelectDiffcultWindow>.Close();
					BaseWindowWrapper<ElementWindow>.instance.OpenWindow(_refElementLevel);
					// The level rank query is sent only when jpElementRank is set, after
					// ElementWindow has been opened.
					if(PluginSingleton<VersionMgr>.Instance.jpElementRank){
						Singleton<ElementLevelMgr>.Instance.Send_C0567_QueryElemLevelRank(_refElementLevel.ID);
					}
				} else {
					BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, string.Format(GameMessage.GetLang("OpenWhileTeamLevelReach"),_refElementLevel.LvLimit));
				}
			});
		}

		void SetLockState(bool _unlock)
		{
			this.sptLock.gameObject.SetActive(!_unlock);
		}
	}
}
