/*
 * Shows a guild member's card, job, recent donation and last-online time, with buttons to worship
 * that member or chat privately with them. OpenGuildMemberInfo fills the view and opens it, and
 * the button handlers read the viewMember it stores.
 */
using UnityEngine;

public class GuildMemberInfoWindow : BaseWindowWrapper<GuildMemberInfoWindow>
{
	private UIButton buttonClose;
	private UIPlayerGroup playerGroup = new UIPlayerGroup();
	
	private UILabelEx job;
	private UILabelEx donate;
	private UILabelEx onlineTime;
	
	//底部按鈕
	private UIButton worship;
	private UIButton chat;
	
	//被操作的成员
	private GuildMemberInfo viewMember;
	
	public GuildMemberInfoWindow()
	{
		
	}
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(buttonClose.onClick, DoClose);
		
		playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
		
		job = uiPrefab.GetChildControl<UILabelEx>("Lbl_Job");
		donate = uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate");
		onlineTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		worship = uiPrefab.GetChildControl<UIButton>("Btn_Worship");
		chat = uiPrefab.GetChildControl<UIButton>("Btn_Chat");
		
		EventDelegate.Add(worship.onClick, WorshipPlayer);
		EventDelegate.Add(chat.onClick, ChatWithPlayer);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	private void WorshipPlayer()
	{
		// Worship is only sent when the viewed member's team level is at least the
		// player's own.
		if(viewMember.teamLevel >= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
			BaseWindowWrapper<GuildWorshipWindow>.instance.OpenWorshipPlayer(viewMember.cid);
		else
			GameMessage.ShowMessage("WorshipLowLevel");
	}
	
	private void ChatWithPlayer()
	{
		// Private chat is switched to the member's name before the chat window is opened.
		BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(viewMember.name);
		DefaultOpen.OpenChatWindow();
	}
	
	public void OpenGuildMemberInfo(GuildMemberInfo _member)
	{
		if(!PluginSingleton<GuildMgr>.Instance.memberList.ContainsValue(_member))
			return;
		
		viewMember = _member;
		
		
		playerGroup.SetGroupValue(_member);
		playerGroup.groupButton.onClick.Clear();
		
		job.text = viewMember.jobInfo.JobName;
		// JobName is used as a language key and then replaced by its localized text.
		job.text = GameMessage.GetLang(job.text);
		
		int dailyWorshipTimes = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.Guild_Worship);
		int totalWorshipTimes = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().WorshipTimes;
		
		// Remaining worships are the VIP allowance minus today's count. With 5 allowed and 2 used,
		// 3 remain and the button can be enabled.
		int worshipTimes = totalWorshipTimes - dailyWorshipTimes;
		
		// The button is enabled only when the level condition that WorshipPlayer also checks holds
		// and at least one worship remains.
		worship.isEnabled = _member.teamLevel >= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel
			&& worshipTimes > 0;
		donate.text = viewMember.recentDonate.ToString();
		
		// Last online time is described relative to VersionMgr.Now.
		onlineTime.text = TimeUtil.TimeStampToMaxDesc(viewMember.lastOnlineTime,PluginSingleton<VersionMgr>.Instance.Now);
		
	    DoOpen();
	}
}
