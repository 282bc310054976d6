/*
 * Guild management screen that shows the guild's icon, name with level, id, donation, member count
 * and a join-request marker. It offers permission-gated buttons that open other guild windows or
 * send requests, and lists the last seven days of guild log grouped by day. OnPreOpen registers
 * network and window-message handlers, hooks the return action to closing, then requests the log
 * list, and OnPreClose removes the same handlers. Header data comes from GuildMgr in OnOpen and
 * again when guild info arrives, while the log view is rebuilt from GuildMgr.logList whenever a
 * log list or a new entry arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildManageWindow : BaseWindowWrapper<GuildManageWindow>
{
	private UIButton buttonClose;
	private UIButton upgradeGuild;
	private UIButton changeDesc;
	private UIButton manageMember;
	private UIButton checkRequest;
	private UILabelEx requestTag;
	private UIButton changeIcon;
	private UIButton changeName;
	private UIButton fireGuild; //解散公會
	
	//群信息界面的东西
	private UISprite guildIcon;
	private UILabelEx guildName;
	private UILabelEx guildID;
	private UILabelEx memberCount;
	private UILabelEx lblDonate;
	
	private UIPanel logPanel;
	private UITable logTable;
	/// <summary>
	/// One view per day offset: index 0 holds today's entries and index 6 those from six days ago.
	/// </summary>
	private GuildDailyLog[] logListView = new GuildDailyLog[7];
	
	public GuildManageWindow()
	{
		
	}
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(buttonClose.onClick, DoClose);
		
		upgradeGuild = uiPrefab.GetChildControl<UIButton>("Btn_GuildUpdate");
		EventDelegate.Add(upgradeGuild.onClick,UpgradeGuild);
		
		changeDesc = uiPrefab.GetChildControl<UIButton>("Btn_ModifyNotice");
		EventDelegate.Add(changeDesc.onClick,ChangeGuildDesc);
		
		manageMember = uiPrefab.GetChildControl<UIButton>("Btn_ManageMember");
		EventDelegate.Add(manageMember.onClick,BaseWindowWrapper<GuildMembersWindow>.Open);
		
		checkRequest = uiPrefab.GetChildControl<UIButton>("Btn_JoinAudit");
		EventDelegate.Add(checkRequest.onClick,CheckRequest);
		requestTag = uiPrefab.GetChildControl<UILabelEx>("Btn_JoinAudit/Lbl_Tag");
		
		changeIcon = uiPrefab.GetChildControl<UIButton>("Btn_ModifyBadge");
		EventDelegate.Add(changeIcon.onClick,ChangeGuildIcon);
		
		changeName = uiPrefab.GetChildControl<UIButton>("Btn_ModifyName");
		EventDelegate.Add(changeName.onClick,ChangeGuildName);
		
		fireGuild = uiPrefab.GetChildControl<UIButton>("Btn_DismissGuild");
		EventDelegate.Add(fireGuild.onClick,FireGuild);
		
		//GuildInfor
		guildIcon = uiPrefab.GetChildControl<UISprite>("GuildInfor/Spt_GuildIcon");
		guildName = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildName");
		guildID = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildID");
		memberCount = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_GuildMemNum");
		lblDonate = uiPrefab.GetChildControl<UILabelEx>("GuildInfor/Lbl_Donate");
		
		logPanel = uiPrefab.GetChildControl<UIPanel>("UISv_GuildLog/Panel");
		logTable = uiPrefab.GetChildControl<UITable>("UISv_GuildLog/Panel/UIGrid");
		for(int i=0;i<logListView.Length;++i)
		{
			logListView[i] = new GuildDailyLog();
			// View i binds to child LogTemp(i+1), so today's bucket goes to LogTemp1.
			logListView[i].InitGroup(uiPrefab.GetChildControl<Transform>("UISv_GuildLog/Panel/UIGrid/LogTemp"+(i+1)).gameObject);
		}
		
		subUIPanels.Add(logPanel);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
		// Handlers are registered before the log request at the end of this method so that its
		// reply is caught. Each one is removed again in OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,19,OnGetGuildInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,20,OnAddGuildLog);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,25, OnGetLogList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,22, RefreshRequestTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,33, RefreshRequestTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,58, RefreshRequestTag);
		
		// Member-count updates arrive as a window message, and its first two arguments are shown
		// as the current and maximum counts.
		WinMsg.RegisterMsg(WinMsgType.UpdateGuildMemberCount,RefreshGuildCount);
		
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
		
		PluginSingleton<GuildMgr>.Instance.Send_ReuireLogList();
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
		
		// The header is drawn from cached GuildMgr data, but the log list is filled only when its
		// reply arrives.
		RefreshGuildView();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,19,OnGetGuildInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,20,OnAddGuildLog);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,25, OnGetLogList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,22, RefreshRequestTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,33, RefreshRequestTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,58, RefreshRequestTag);
		
		WinMsg.UnregisterMsg(WinMsgType.UpdateGuildMemberCount,RefreshGuildCount);
		
		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	private void RefreshGuildView()
	{
		RefIcon.SetGuildIcon(guildIcon,PluginSingleton<GuildMgr>.Instance.guildInfo.icon);
		// The level is appended to the name through the localized GUILD_LEVEL format string.
		guildName.text = PluginSingleton<GuildMgr>.Instance.guildInfo.name + string.Format(GameMessage.GetLang("GUILD_LEVEL"),PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.Level);
		guildID.text = PluginSingleton<GuildMgr>.Instance.guildInfo.sid.ToString();
		lblDonate.text = PluginSingleton<GuildMgr>.Instance.guildInfo.donate.ToString();
		RefreshGuildCount(PluginSingleton<GuildMgr>.Instance.memberList.Count,PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.MaxMemberAmount);
		// RefreshRequestTag ignores its packet argument, so null is passed in order to reuse it.
		RefreshRequestTag(null);
	}
	
	private void RefreshLogListView()
	{
		// Every bucket from 0 to 6 is created up front, so a day without logs still gets an empty
		// list, and that empty list hides the day's view.
		Dictionary<int,List<GuildLogInfo>> logDictionary = new Dictionary<int, List<GuildLogInfo>>();
		for(int i=0;i<logListView.Length;++i)
			logDictionary[i] = new List<GuildLogInfo>();
		
		for(int j=0,jMax=PluginSingleton<GuildMgr>.Instance.logList.Count;j<jMax;j++)
		{
			GuildLogInfo logInfo = PluginSingleton<GuildMgr>.Instance.logList[j];
			// The day offset is the number of calendar days between the two dates, and entries outside 0 to 6 are
			// dropped. For example, today 100 and a log on day 97 go into bucket 3.
			int difference = (System.DateTime.Now.Date - logInfo.dateTime.Date).Days;
			if(difference >= 0 && difference < 7)
			{
				logDictionary[difference].Add(logInfo);
			}
		}
		
		for(int i=0;i<logListView.Length;++i)
		{
			logListView[i].SetGroupValue(logDictionary[i]);
		}
		// The outer table is repositioned after each day view has changed its height or
		// visibility.
		logTable.Reposition();
	}
	
	private void UpgradeGuild()
	{
		// Each action checks a permission field on the viewer's job info, and a zero value blocks
		// the action with the LowGuildJob message.
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.UpgradeGuild == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		
		RefGuildLevel guildLevelRef = PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel;
		// Upgrading is also refused once the level has reached RefGuildLevel.MaxLevel.
		if(guildLevelRef.Level >= RefGuildLevel.MaxLevel)
		{
			GameMessage.ShowMessage("GuildLevelLimit");
			return;
		}
		
		BaseWindowWrapper<GuildUpgradeWindow>.Open();
	}
	
	private void ChangeGuildDesc()
	{
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.ChangeNotice == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		BaseWindowWrapper<GuildChangeDescWindow>.Open();
	}
	
	private void CheckRequest()
	{
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.DealRequest == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		BaseWindowWrapper<GuildRequestWindow>.Open();
	}
	
	private void ChangeGuildIcon()
	{
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.ChangeIcon == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		
		BaseWindowWrapper<SelectGuildIconWindow>.instance.OpenSelectIconWindow(PluginSingleton<GuildMgr>.Instance.guildInfo.icon);
		// The selector opens with the current icon, and then its confirmSelect callback is set to
		// Send_ChangeGuildIcon.
		BaseWindowWrapper<SelectGuildIconWindow>.instance.confirmSelect = PluginSingleton<GuildMgr>.Instance.Send_ChangeGuildIcon;
	}
	
	private void ChangeGuildName()
	{
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.ChangeGuildName == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		BaseWindowWrapper<GuildChangeNameWindow>.Open();
	}
	
	private void FireGuild()
	{
		//战争中无法解散
		if(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Fight
			|| (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Over 
				&& PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(PluginSingleton<GuildMgr>.Instance.longGuildId)!=null)
		  )
		{
			// Dissolving is blocked during a fight. It is also blocked after a war is over while
			// this guild is still found in the final match info.
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CannotDissolved"), delegate{});
			return;
		}
		
		// The checks run in order of war state, then job permission, then member count, so the war
		// message wins even for a viewer without dissolve rights.
		if(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.DissoveGuild == 0)
		{
			GameMessage.ShowMessage("LowGuildJob");
			return;
		}
		
		//人数不为1
		if(PluginSingleton<GuildMgr>.Instance.memberList.Count>1)
		{
			GameMessage.ShowMessage("CannotDissoveGuild");
		}
		else
		{
				// With one member or fewer, a warning prompt is shown, and Send_DissoveGuild runs
				// only on confirm.
				BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringDissoveGuild"), PluginSingleton<GuildMgr>.Instance.Send_DissoveGuild,delegate{});
		}
	}
	
	private void RefreshGuildCount(params object[] _objs)
	{
		// At least two arguments are required. For example, 12 and 30 display as 12/30.
		memberCount.text = string.Format("{0}/{1}",_objs[0],_objs[1]);
	}
	
	private void OnGetGuildInfo(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshGuildView();
	}
	
	private void OnAddGuildLog(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshLogListView();
	}
	
	private void RefreshRequestTag(CrystalNetClient.NetworkPacket _msg)
	{
		// The marker shows whenever GuildMgr holds at least one join request, and it is rechecked
		// on each of the three registered replies.
		requestTag.SetActive(PluginSingleton<GuildMgr>.Instance.requestList.Count>0);
	}
	
	private void OnGetLogList(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshLogListView();
	}
}

/// <summary>
/// Shows one day of guild log as a date label followed by one pooled label per entry, inside a
/// UITable that orders its children by GameObject name.
/// </summary>
public class GuildDailyLog : UIGroup
{
	private UITable logTable;
	private UILabelEx date;
	private GameObject logPrefab;
	
	private List<UILabelEx> logList = new List<UILabelEx>();
	
	public GuildDailyLog():base()
	{
		
	}
	
	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		logTable = _parent.GetComponent<UITable>();
		logTable.sorting = UITable.Sorting.Alphabetic;
		date = _parent.GetChildControl<UILabelEx>("Lbl_Time");
		logPrefab = _parent.GetChildControl<Transform>("Lbl_Log").gameObject;
		// The template label stays hidden and is used only as the source for cloning entry labels.
		logPrefab.SetActive(false);
		
		logList.Clear();
	}
	
	protected override void ClearGroup()
	{
		base.ClearGroup();
		for(int i=0;i<logList.Count;++i)
		{
			// Pooled labels are destroyed only when a day becomes empty; otherwise they are reused
			// or hidden.
			logList[i].gameObject.DestroyImmediate();
		}
		logList.Clear();
	}
	
	public void SetGroupValue(List<GuildLogInfo> _logList)
	{
		parent.SetActive(_logList.Count!=0);
		
		if(_logList.Count<=0)
		{
			ClearGroup();
			return;
		}
		
		// A name of ten zeros sorts at or before any ten-digit entry name, keeping the date label
		// at the head of the table.
		date.gameObject.name = "0000000000";
		date.text = GameMessage.GetLang("$Win_Act_Time2",_logList[0].dateTime.Month,_logList[0].dateTime.Day,
				_logList[0].dateTime.Month,_logList[0].dateTime.Day).Split('-')[0];
		if(PluginSingleton<VersionMgr>.Instance.dateMonthChange)
		{
			// With dateMonthChange, the month number becomes a localized MonthType name looked up
			// at Month-1, so January reads entry 0.
			date.text = GameMessage.GetLang("$Win_Act_Time2",
				GameMessage.GetLang(System.Enum.GetName(typeof(MonthType),_logList[0].dateTime.Month-1)),_logList[0].dateTime.Day,
				GameMessage.GetLang(System.Enum.GetName(typeof(MonthType),_logList[0].dateTime.Month-1)),_logList[0].dateTime.Day)
			.Split('-')[0];
		}
		
		for(int i=0;i<_logList.Count;++i)
		{
			if(i>=logList.Count)
			{
				// Labels are created only when the list has more entries than the pool, so the
				// pool grows to the largest day seen.
				UILabelEx lbl = NGUITools.AddChild(logTable.gameObject, logPrefab).GetComponent<UILabelEx>();
				logList.Add(lbl);
			}
			
			logList[i].gameObject.SetActive(true);
			// Hours and minutes are padded to two digits, so 9:05 shows as 09:05 before the log
			// text. ruSpaceReplace adds a space between the two.
			logList[i].text = _logList[i].dateTime.Hour.ToString("D2")+":"+_logList[i].dateTime.Minute.ToString("D2")+_logList[i].log;
			if(PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
			{
				logList[i].text = _logList[i].dateTime.Hour.ToString("D2")+":"+_logList[i].dateTime.Minute.ToString("D2")+" "+_logList[i].log;
			}
			// Names count down from int.MaxValue so larger time values sort first. Time 200 gives
			// 2147483447, which sorts before 2147483547 from time 100, and D10 padding keeps
			// string order equal to numeric order.
			logList[i].gameObject.name = (int.MaxValue - _logList[i].time).ToString("D10");
		}
		
		for(int i=_logList.Count;i<logList.Count; ++i)
		{
			// Pooled labels left over from a longer earlier day are hidden rather than destroyed.
			logList[i].gameObject.SetActive(false);
		}
		
		logTable.Reposition();
	}
}
