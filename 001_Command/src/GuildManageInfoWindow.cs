/*
 * Shows one guild member's card with role buttons, and sends job changes for that member through
 * GuildMgr. The window opens only through OpenManageMemberInfo, which stores the member in
 * viewMember for every button handler and picks which buttons show from the viewer's and the
 * member's jobs. A handler for the job-change reply is registered in OnPreOpen and removed in
 * OnPreClose, and a successful reply closes the window.
 */
using UnityEngine;

public class GuildManageInfoWindow : BaseWindowWrapper<GuildManageInfoWindow>
{
	private UIButton buttonClose;
	private UIPlayerGroup playerGroup = new UIPlayerGroup();
	
	//成员管理
	private UIGrid buttonGrid;
	private UIButton changeToElder;
	private UIButton changeToMember;
	private UIButton changeToPresident;
	private UIButton fireMember;
	
	//被操作的成员
	private GuildMemberInfo viewMember;
	
	public GuildManageInfoWindow()
	{
		
	}
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(buttonClose.onClick, DoClose);
		
		playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
		
		//控制按钮
		buttonGrid = uiPrefab.GetChildControl<UIGrid>("Grid");
		changeToElder = uiPrefab.GetChildControl<UIButton>("Grid/Btn_Manage1");
		changeToMember = uiPrefab.GetChildControl<UIButton>("Grid/Btn_Manage2");
		changeToPresident = uiPrefab.GetChildControl<UIButton>("Grid/Btn_Manage3");
		fireMember = uiPrefab.GetChildControl<UIButton>("Grid/Btn_Manage4");
		// The fire button is made visible once here, and OpenManageMemberInfo never hides it, so
		// it shows for every viewer.
		fireMember.gameObject.SetActive(true);
		
		EventDelegate.Add(changeToElder.onClick, ChangeToElder);
		EventDelegate.Add(changeToMember.onClick, ChangeToMember);
		EventDelegate.Add(changeToPresident.onClick, ChangeToPresident);
		EventDelegate.Add(fireMember.onClick, FireMember);
		
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16,34, OnChangeMenberJob);
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16,34, OnChangeMenberJob);
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	private void ChangeToElder()
	{
		RefGuildJobInfo jobInfo = RefGuildJobInfo.GetGuildJobInfo(GuildMgr.jobListId[GuildJob.Elder]);
		
		// Promotion is refused when the elder job has no slots or all of them are taken. For
		// example, with JobAmount 3 and ElderCount 3 the limit message with the job name is shown
		// instead.
		if(PluginSingleton<GuildMgr>.Instance.ElderCount < jobInfo.JobAmount && jobInfo.JobAmount > 0)
		{
			PluginSingleton<GuildMgr>.Instance.Send_ChangeJob(viewMember.cid,GuildMgr.jobListId[GuildJob.Elder]);
		}
		else
		{
			GameMessage.ShowMessage("GuildJobLimit", jobInfo.JobName);
		}
	}
	
	private void ChangeToMember()
	{
		PluginSingleton<GuildMgr>.Instance.Send_ChangeJob(viewMember.cid,GuildMgr.jobListId[GuildJob.Member]);
	}
	
	private void ChangeToPresident()
	{
		// The leadership change is sent only from the prompt's confirm callback; the second
		// delegate does nothing on cancel.
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ChangeToPresident",viewMember.name),
			()=>PluginSingleton<GuildMgr>.Instance.Send_ChangeJob(viewMember.cid,GuildMgr.jobListId[GuildJob.GuildMaster]),
			delegate{});
	}
	
	private void FireMember()
	{
		//战中限制
		if(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Fight
			&& PluginSingleton<GuildWarMgr>.Instance.IsSignupPointDefend(viewMember.cid))
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$GuildWarkickedOut"), delegate{});
			return;
		}
		
		// Confirming sends a job change with id 0 rather than an entry from jobListId.
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("FireMember",viewMember.name),
			()=>PluginSingleton<GuildMgr>.Instance.Send_ChangeJob(viewMember.cid,0),
			delegate{});
	}
	
	private void OnChangeMenberJob(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_ChgMemberJob.data sData = _msg.GetPacketData<c2g.S_ChgMemberJob.data>();
		if(sData.success)
			DoClose();
	}
	
	public void OpenManageMemberInfo(GuildMemberInfo _member)
	{
		// A member not found in the current member list is ignored, so viewMember keeps its
		// previous value and the window is not opened.
		if(!PluginSingleton<GuildMgr>.Instance.memberList.ContainsValue(_member))
			return;
		
		viewMember = _member;
		
		GuildJob myGuildJob = PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.GuildJob;
		GuildJob viewGuildJob = viewMember.jobInfo.GuildJob;
		
		// Only a guild master sees the leader button. The elder button shows only for a plain
		// member and the member button only for an elder, so at most one of the two appears.
		changeToPresident.gameObject.SetActive(myGuildJob == GuildJob.GuildMaster);
		changeToElder.gameObject.SetActive(myGuildJob == GuildJob.GuildMaster && viewGuildJob == GuildJob.Member);
		changeToMember.gameObject.SetActive(myGuildJob == GuildJob.GuildMaster && viewGuildJob == GuildJob.Elder);
		// The grid is re-laid out after the toggles so the visible buttons close up.
		buttonGrid.repositionNow = true;
		
		playerGroup.SetGroupValue(_member);
		// Clearing the card's click handlers leaves the player card inert in this window.
		playerGroup.groupButton.onClick.Clear();
		
	    DoOpen();
	}
}
