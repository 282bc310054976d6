/*
 * Shows the player's own guild: its header (icon, name with level, id, rank, notice, donation
 * progress and member count), a sorted list of member rows, and buttons for managing, mercenaries,
 * worship, leaving and the rank list. All data is read from the GuildMgr singleton; this window
 * only renders it. OnPreOpen registers network handlers and then asks the server for request info
 * and the member list. The replies (new guild info, a member changed or removed, the full list,
 * rank results, tag changes) each update part of the view. OnPreClose removes exactly the handlers
 * and listeners that OnPreOpen added. Member rows are kept in memberList, keyed by member cid, so
 * repeated refreshes reuse rows instead of rebuilding them.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

public class GuildInfoWindow : BaseWindowWrapper<GuildInfoWindow>
{
	private UILabelEx donate;
	private UIEventTrigger donateEvent;
	private UISprite guildIcon;
	private UILabelEx guildName;
	private UILabelEx guildID;
	private UILabelEx memberCount;
	private UILabelEx guildRank;
	private UILabelEx guildNotice;
	private UIProgressBar donateProgress;
	private UILabelEx donateValue;
	private UIPanel buttonPanel;
	private UIScrollView guildScroll;
	private UIButton buttonManage;
	private UILabelEx requestTag;
	private UIButton buttonFriend;
	private UILabelEx lblFriendTag;
	private UIButton buttonWorship;
	private UIButton buttonLeave;
	private UIButton buttonRank;
	private UIPanel memberPanel;
	private UIScrollView memberScroll;
	private UITable memberTable;
	private GameObject memberPrefab;
	/// <summary>
	/// Member cid to its row widget; this is how single-member packets find the row to update or
	/// destroy.
	/// </summary>
	private Dictionary<long, GuildMemberGroup> memberList = new Dictionary<long, GuildMemberGroup>();
	
	/// <summary>
	/// One member row in the list, filled from a GuildMemberInfo; its sid holds the member's cid,
	/// or 0 once it is cleared.
	/// </summary>
	public class GuildMemberGroup : UIGroup
	{
        public UIPlayerGroup playerGroup = new UIPlayerGroup();
		public UILabelEx state;
		public UILabelEx job;
		public UIButton worship;

        private UILabelEx lblVip;
        private UILabelEx lblPower;
        private UILabelEx lblTodayDonate;
        private UILabelEx lblWarFightTimes;

        private GuildMemberInfo memberInfo;
        private Color defaultColor;

        public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
			state = _parent.GetChildControl<UILabelEx>("Lbl_State");
			job = _parent.GetChildControl<UILabelEx>("Lbl_Job");
			worship = _parent.GetChildControl<UIButton>("Btn_Worship");
            lblVip = _parent.GetChildControl<UILabelEx>("Spt_Vip");
            lblPower = _parent.GetChildControl<UILabelEx>("Lbl_Power");
            lblTodayDonate = _parent.GetChildControl<UILabelEx>("Lbl_Produce");
            lblWarFightTimes = _parent.GetChildControl<UILabelEx>("Lbl_WarFightTime");

			// Keeps the prefab's label colour so online members can be shown in it again after an
			// offline gray.
			defaultColor = state.color;
		}

        /// <summary>
        /// A null member clears the row and returns before any field is read.
        /// </summary>
        public void SetGroupValue(GuildMemberInfo _data)
		{
			sid = _data != null ? _data.cid : 0;
			memberInfo = _data;

			if (_data == null)
			{
				ClearGroup();
				return;
			}

            playerGroup.SetGroupValue(_data);
            playerGroup.groupButton.onClick.Clear();
            // Row names are the sort key, because memberTable sorts children alphabetically: first
            // the job id padded to five digits, then int.MaxValue minus team level, so higher
            // levels give smaller numbers and sort first. Example: job 2 at level 50 gives "00002"
            // followed by "2147483597".
            parent.name = _data.jobInfo.GuildJobID.ToString("D5") + (int.MaxValue - _data.teamLevel).ToString("D5");
			state.text = _data.isOnline ? RefLanguage.GetLang("$Win_GuildInfo_StateOnline") : string.Format(RefLanguage.GetLang("GuildOffLine"), TimeUtil.TimeStampToMaxDesc(_data.lastOnlineTime, PluginSingleton<VersionMgr>.Instance.Now));
			state.color = _data.isOnline ? defaultColor : Color.gray;
			job.text = _data.jobInfo.ShowName ? GameMessage.GetLang(_data.jobInfo.JobName) : "    ";
			// The worship button shows only on other players' rows whose team level is at least
			// the local player's.
			worship.gameObject.SetActive(_data.cid != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id && _data.teamLevel >= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);
			EventDelegate.Add(worship.onClick, WorshipPlayer);
			EventDelegate.Add(groupButton.onClick, OpenGuildMemberInfo);

            lblVip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(_data.vipLevel);
            lblPower.text = RefLanguage.GetLang("$Win_TeamInfo_Power") + _data.fightPower;
            lblTodayDonate.text = RefLanguage.GetLang("GuildTodayDonate") + memberInfo.todayDonate;
            lblWarFightTimes.text = string.Format(RefLanguage.GetLang("GuildWarTimes"), memberInfo.todayJoinWarCount);
		}

		protected override void ClearGroup()
		{
			base.ClearGroup();
		}

		/// <summary>
		/// Uses sid, which SetGroupValue set to this member's cid.
		/// </summary>
		private void WorshipPlayer()
		{
			BaseWindowWrapper<GuildWorshipWindow>.instance.OpenWorshipPlayer(sid);
		}

		/// <summary>
		/// A click on your own row shows a message instead of the chat/info window.
		/// </summary>
		private void OpenGuildMemberInfo()
		{
			if (memberInfo.cid != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
			{
				BaseWindowWrapper<ChatInfoWindow>.instance.Open(memberInfo);
			}
			else
			{
				GameMessage.ShowMessage("DontClickSelf");
            } 
		}
	}
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		donate = uiPrefab.GetChildControl<UILabelEx>("Group_Donate/Lbl_Value");
		donateEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Group_Donate").gameObject);
		// Holding the donate area shows a tooltip with the recent donation; letting go hides it
		// again by passing null.
		EventDelegate.Add(donateEvent.onPress, () =>
		{
			Singleton<FontToolTips>.Instance.ShowTips(donateEvent.gameObject, GameMessage.GetLang("DonateToolTip", PluginSingleton<GuildMgr>.Instance.memberInfo.recentDonate), UIWidget.Pivot.BottomLeft);
		});
		EventDelegate.Add(donateEvent.onRelease, () =>
		{
			Singleton<FontToolTips>.Instance.ShowTips(null, null, UIWidget.Pivot.Top);
		});

		guildIcon = uiPrefab.GetChildControl<UISprite>("GuildInfor/Spt_GuildIcon");
		guildName = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildName");
		guildID = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildID");
		memberCount = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildMemNum");
		guildRank = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_Rank");
		guildNotice = uiPrefab.GetChildControl<UILabelEx>("GuildNotice/Lbl_NoticeContain");
		donateProgress = uiPrefab.GetChildControl<UIProgressBar>("GuildNotice/UIPrg_Level");
		donateValue = uiPrefab.GetChildControl<UILabelEx>("GuildNotice/UIPrg_Level/Lbl_Content");

		buttonPanel = uiPrefab.GetChildControl<UIPanel>("GuildNotice/Panel");
		guildScroll = uiPrefab.GetChildControl<UIScrollView>("GuildNotice/Panel");
		buttonManage = uiPrefab.GetChildControl<UIButton>("GuildNotice/Panel/UIGrid/Btn_Manage");
		requestTag = uiPrefab.GetChildControl<UILabelEx>("GuildNotice/Panel/UIGrid/Btn_Manage/Lbl_Tag");
		buttonFriend = uiPrefab.GetChildControl<UIButton>("GuildNotice/Panel/UIGrid/Btn_Friend");
		lblFriendTag = uiPrefab.GetChildControl<UILabelEx>("GuildNotice/Panel/UIGrid/Btn_Friend/Lbl_Tag");
		buttonWorship = uiPrefab.GetChildControl<UIButton>("GuildNotice/Panel/UIGrid/Btn_Worship");
		buttonLeave = uiPrefab.GetChildControl<UIButton>("GuildNotice/Panel/UIGrid/Btn_Out");
		buttonRank = uiPrefab.GetChildControl<UIButton>("GuildInfor/Btn_Check");
		EventDelegate.Add(buttonManage.onClick, ManageGuild);
		EventDelegate.Add(buttonFriend.onClick, GuildMercenary);
		// Opens the worship info window directly; unlike the rank button, no server query is sent
		// first.
		EventDelegate.Add(buttonWorship.onClick, BaseWindowWrapper<GuildWorshipInfoWindow>.Open);
		EventDelegate.Add(buttonLeave.onClick, LeaveGuild);
		EventDelegate.Add(buttonRank.onClick, ViewGuildRank);

		memberPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Member/Panel");
		memberScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Member/Panel");
		memberTable = uiPrefab.GetChildControl<UITable>("UISv_Member/Panel/UIGrid");
		// Alphabetic sorting, together with the row names built in GuildMemberGroup.SetGroupValue,
		// fixes the order: job first, then level.
		memberTable.sorting = UITable.Sorting.Alphabetic;
		memberPrefab = uiPrefab.GetChildControl<Transform>("UISv_Member/GuildMemberTemp").gameObject;
		// The template stays hidden; RefreshMember clones it and turns each clone on.
		memberPrefab.SetActive(false);

		subUIPanels.Add(buttonPanel);
		subUIPanels.Add(memberPanel);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		// Handlers are registered before the requests are sent at the end of this method, so the
		// replies cannot arrive unhandled. Every registration here has a matching
		// UnregisterHandler in OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 19, OnGetGuildInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 21, OnRefreshMember);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 23, OnDelMember);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 24, OnGetMemberList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 59, OnQueryGuildRankList);
		// Several message ids only change the request and mercenary hint tags, so they all go to
		// RefreshTag.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 22, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 33, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 58, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 51, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 52, RefreshTag);

		WinMsg.RegisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);

		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.GuildInfo);

		PluginSingleton<GuildMgr>.Instance.Send_ReuireRequestInfo();
		PluginSingleton<GuildMgr>.Instance.Send_ReuireMemberList();

		EventDelegate.Add(Launch.OnClickReturn, OnReturn);
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		// Draws at once from whatever GuildMgr already holds; the member list request sent in
		// OnPreOpen fills the rows when its reply arrives.
		RefreshGuildView();
		memberScroll.ResetPosition();
		guildScroll.ResetPosition();

		// Called without a packet; RefreshTag reads only GuildMgr state.
		RefreshTag();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 19, OnGetGuildInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 21, OnRefreshMember);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 23, OnDelMember);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 24, OnGetMemberList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 59, OnQueryGuildRankList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 22, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 33, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 58, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 51, RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 52, RefreshTag);

		WinMsg.UnregisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);

		EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	public override void OnReturn()
	{
		base.OnReturn();

		GuildStage.guildControl.CameraTween(false);
	}

	/// <summary>
	/// Rebuilds the whole header from GuildMgr.guildInfo and the local player's memberInfo.
	/// </summary>
	private void RefreshGuildView()
	{
		donate.text = PluginSingleton<GuildMgr>.Instance.memberInfo.leftDonate.ToString();

		RefIcon.SetGuildIcon(guildIcon, PluginSingleton<GuildMgr>.Instance.guildInfo.icon);
		guildName.text = PluginSingleton<GuildMgr>.Instance.guildInfo.name + string.Format(GameMessage.GetLang("GUILD_LEVEL"), PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.Level);
		guildID.text = PluginSingleton<GuildMgr>.Instance.guildInfo.sid.ToString();
		guildNotice.text = PluginSingleton<GuildMgr>.Instance.guildInfo.desc;
		guildRank.text = PluginSingleton<GuildMgr>.Instance.guildInfo.rank.ToString();
		// The leader gets no leave button, and the manage button shows only when the job's
		// ViewGuildManage is not 0.
		buttonLeave.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.GuildJob != GuildJob.leader);
		buttonManage.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.ViewGuildManage != 0);

		var level = PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel;
		if (level.Level < RefGuildLevel.MaxLevel)
		{
			// The cast to float keeps the division from being done in integers. Example: 300
			// donated toward 1000 gives 0.3, and the label reads "300/1000".
			donateProgress.value = (float)PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate/level.UpgradeValue;
			donateValue.text = string.Format("{0}/{1}", PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate, level.UpgradeValue);
		}
		else
		{
			// At max level there is no next threshold, so the bar is full and the label shows the
			// raw donation total.
			donateProgress.value = 1;
			donateValue.text = PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate.ToString();
		}

		RefreshGuildCount(PluginSingleton<GuildMgr>.Instance.memberList.Count, level.MaxMemberAmount);
	}

	/// <summary>
	/// Brings the rows in line with GuildMgr.memberList: rows for members who are gone are
	/// destroyed, then each current member is updated or added.
	/// </summary>
	private void RefreshMemberListView()
	{
		// The keys are copied first, because DelMember removes entries from memberList, and a
		// dictionary cannot change while it is being enumerated.
		var removeList = new List<long>(memberList.Keys);

		foreach(var member in removeList)
		{
			if (!PluginSingleton<GuildMgr>.Instance.memberList.ContainsKey(member))
			{
				DelMember(member);
			}
        }

		foreach (var member in PluginSingleton<GuildMgr>.Instance.memberList.Values)
		{
			RefreshMember(member);
        }

		// Lays out the rows right away, after the deferred repositionNow flags that the adds and
		// deletes set.
		memberTable.Reposition();

		RefreshGuildCount(PluginSingleton<GuildMgr>.Instance.memberList.Count, PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.MaxMemberAmount);
    }

	/// <summary>
	/// Reuses the member's row if one exists; otherwise clones the hidden template under the table
	/// and registers the clone by cid. A null member does nothing.
	/// </summary>
	private void RefreshMember(GuildMemberInfo _data)
	{	
		if(_data == null)	return;

		GuildMemberGroup group = null;

		if(!memberList.TryGetValue(_data.cid, out group))
		{
			group = new GuildMemberGroup();

			GameObject obj = NGUITools.AddChild(memberTable.gameObject, memberPrefab);
			obj.SetActive(true);

			group.InitGroup(obj);
			memberList.Add(_data.cid, group);
			
		}

		group.SetGroupValue(_data);

		// Asks the table to relayout on its next update, so many single-row changes cost one
		// relayout.
		memberTable.repositionNow = true;

		// Checked again here because a member refresh may change the local player's own job.
		buttonLeave.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.GuildJob != GuildJob.leader);
	}

	/// <summary>
	/// Destroys the row's GameObject and forgets it; an unknown cid is ignored.
	/// </summary>
	private void DelMember(long _cid)
	{
		if(memberList.ContainsKey(_cid))
		{
			memberList[_cid].parent.Destroy();
			memberList.Remove(_cid);

			memberTable.repositionNow = true;
		}
	}

	private void ManageGuild()
	{
		// Checks the permission again on click, the same test RefreshGuildView uses for the
		// button's visibility.
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.ViewGuildManage != 0)
		{
			BaseWindowWrapper<GuildManageWindow>.Open(); 
		}
		else
		{
			GameMessage.ShowMessage("LowGuildJob");
		}
	}

	private void GuildMercenary()
	{
		// The mercenary list is requested and the window opened together; the window shows its
		// data when the reply arrives.
		PluginSingleton<GuildMercenaryMgr>.Instance.Send_QueryGuildMercenaryList();
		BaseWindowWrapper<GuildMercenaryWindow>.Open();
	}

	private void LeaveGuild()
	{
		//强制签到的成员不能随便退出
		if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.signup && PluginSingleton<GuildWarMgr>.Instance.IsSignupPointDefend(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id))
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$GuildWarquit"), UnityEngineExtends.DoNothing, null, false);
			return;
		}
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.fight && PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(PluginSingleton<GuildMgr>.Instance.longGuildId) != null)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$GuildFinalquit"), UnityEngineExtends.DoNothing, null, false);
            return;
        }
        // Otherwise a confirmation is shown, and only confirming sends the leave request.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("LeaveGuildWaring"), PluginSingleton<GuildMgr>.Instance.Send_LeaveGuild, UnityEngineExtends.DoNothing, false);
	}

	/// <summary>
	/// Only sends the query; the rank window is opened by OnQueryGuildRankList when the reply
	/// arrives.
	/// </summary>
	private void ViewGuildRank()
	{
		PluginSingleton<GuildMgr>.Instance.Send_QueryGuildRankList();
	}

	/// <summary>
	/// Takes params objects because it is also a WinMsg listener. It expects current and maximum
	/// member counts, in that order, as its first two arguments.
	/// </summary>
	private void RefreshGuildCount(params object[] _objs)
	{
		memberCount.text = string.Format("{0}/{1}", _objs[0], _objs[1]);
	}

	private void OnGetGuildInfo(NetworkPacket _msg)
	{
		RefreshGuildView();
	}

	/// <summary>
	/// Reads the member from GuildMgr by the packet's cid, and also updates the donate label when
	/// the changed member is the local player.
	/// </summary>
	private void OnRefreshMember(NetworkPacket _msg)
	{
		S_RefreshMemberInfo.data data = _msg.GetPacketData<S_RefreshMemberInfo.data>();

		RefreshMember(PluginSingleton<GuildMgr>.Instance.memberList[data.member.cid]);		

		if(data.member.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
		{
			donate.text = PluginSingleton<GuildMgr>.Instance.memberInfo.leftDonate.ToString();
		}
	}

	private void OnDelMember(NetworkPacket _msg)
	{
		S_DelMember.data data = _msg.GetPacketData<S_DelMember.data>();

		DelMember(data.cid);
	}

	private void OnGetMemberList(NetworkPacket _msg)
	{
		RefreshMemberListView();
	}

	private void OnQueryGuildRankList(NetworkPacket _msg)
	{
		BaseWindowWrapper<GuildRankWindow>.Open();
	}

	/// <summary>
	/// The optional packet lets this serve as both a network handler and a plain call from OnOpen;
	/// it only shows or hides the two red-tag labels.
	/// </summary>
	private void RefreshTag(NetworkPacket _msg = null)
	{
		requestTag.SetActive(PluginSingleton<GuildMgr>.Instance.ShowRequestTip());
		lblFriendTag.SetActive(PluginSingleton<GuildMgr>.Instance.ShowSelfMercenaryTip());
	}
}
