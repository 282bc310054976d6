/*
 * Drives the guild stage screen. Buttons and tip sprites are bound once, then kept in step with
 * server packets and window messages while the window is open. OnPreOpen registers every packet
 * handler and message listener, and OnPreClose removes the same set, so the two lists must stay
 * paired. OnOpen calls the same refresh methods directly, passing a null packet where one is
 * expected, so the screen is correct before any packet arrives. While the window is open,
 * UpdateNameTransform runs on every WindowManager update to pin building name labels over their
 * buildings.
 */
using UnityEngine;
using CrystalNetClient;
using core.ProtoEnum;

public class GuildStageWindow : BaseWindowWrapper<GuildStageWindow>
{
	private UIButton buttonChat;
	private UIButton rewardBox;
	private UIButton btnGuildGift;

	private UISprite sptShopTag;
	private UISprite sptMainCityTag;
	private UISprite sptArenaDonateTag;
	private UISprite sptGiftDonateTag;
	private UISprite sptDungeonDonateTag;
	private UISprite sptDungeonTag;
	private UISprite sptGuildWarTag;

	/// <summary>
	/// Three rank labels, Lbl_Rank0 to Lbl_Rank2 under BD_02. The array length sets how many guild
	/// war places are shown.
	/// </summary>
	private UILabelEx[] guildWarRank = new UILabelEx[3];


	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonChat=uiPrefab.GetChildControl<UIButton>("Btn_Chat");
		EventDelegate.Add(buttonChat.onClick,new EventDelegate.Callback(GuildChat));
		// The chat button's tag label is hidden once here, and nothing in this window shows it
		// again.
		buttonChat.gameObject.GetChildControl<UILabel>("Lbl_Tag").gameObject.SetActive(false);

		rewardBox = uiPrefab.GetChildControl<UIButton>("BD_03/Btn_Get");
		// Claiming the welfare box goes straight to GuildDonateMgr. Whether the box is visible is
		// decided separately by OnDailyRefresh.
		EventDelegate.Add(rewardBox.onClick,PluginSingleton<GuildDonateMgr>.Instance.Send_ReceiveWelfare);

		btnGuildGift=uiPrefab.GetChildControl<UIButton>("BD_04/Btn_Get");
		EventDelegate.Add(btnGuildGift.onClick,GuildGiftWindow.Open);

		for(int i=0;i!=guildWarRank.Length;++i)
		{
			guildWarRank[i]=uiPrefab.GetChildControl<UILabelEx>("BD_02/Lbl_Rank"+i);
		}

		// Each building panel, BD_00 to BD_06, has its own tip sprite, and RefreshTag decides
		// which of them are shown.
		sptDungeonTag=uiPrefab.GetChildControl<UISprite>("BD_00/Spt_Tag");
		sptDungeonDonateTag=uiPrefab.GetChildControl<UISprite>("BD_01/Spt_Tag");
		sptGuildWarTag=uiPrefab.GetChildControl<UISprite>("BD_02/Spt_Tag");
		sptGiftDonateTag=uiPrefab.GetChildControl<UISprite>("BD_03/Spt_Tag");
		sptMainCityTag=uiPrefab.GetChildControl<UISprite>("BD_04/Spt_Tag");
		sptShopTag=uiPrefab.GetChildControl<UISprite>("BD_05/Spt_Tag");
		sptArenaDonateTag=uiPrefab.GetChildControl<UISprite>("BD_06/Spt_Tag");
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		// The rank list handler ignores its packet and redraws from GuildWarMgr.weekRank.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_GAME_CONTAINER,(ushort)GameRoutedMessageType.GRMT_S_GUILDWAR_RANKLIST_INFO,S0a41_QueryGuildWarRankList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18,0,RefreshTag);
		// Salary, welfare and individuality point packets all end in RefreshTag, which recomputes
		// every tip sprite at once, so the order these packets arrive in does not matter.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_GAME_GUILD,(ushort)GuildMessageType.GAME_GUILD_SALARY,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_GAME_GUILD,(ushort)GuildMessageType.GAME_GUILD_WELFARE,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_INDIVIDUALITY_INFO,(ushort)IndividualityMessageType.INDIVIDUALITY_CAPABILILTY_ADD_POINT,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_INDIVIDUALITY_INFO,(ushort)IndividualityMessageType.INIDIVIDUALITY_ALLOC_POINT,RefreshTag);

		WinMsg.RegisterMsg(WinMsgType.DailyRefresh,OnDailyRefreshEvent);

		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.GuildStage);
		// This is added per open so that the per-frame label tracking stops when OnPreClose
		// removes it.
		EventDelegate.Add(WindowManager.Instance.onUpdate,UpdateNameTransform);
		WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount,OnUpdateActivityCount);

		EventDelegate.Add(Launch.OnClickReturn,OnReturn);
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		// Seeds the reward box from the stored salary count, so its state is right before any
		// DailyRefresh message arrives.
		OnDailyRefresh(DailyRefresh_ValueType.DRVT_GUILD_SALARY_TIMES,PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRVT_GUILD_SALARY_TIMES));
		OnUpdateActivityCount();
		// Null packets work here because neither handler reads its argument.
		S0a41_QueryGuildWarRankList(null);
		RefreshTag(null);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_GAME_CONTAINER,(ushort)GameRoutedMessageType.GRMT_S_GUILDWAR_RANKLIST_INFO,S0a41_QueryGuildWarRankList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18,0,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_GAME_GUILD,(ushort)GuildMessageType.GAME_GUILD_SALARY,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_GAME_GUILD,(ushort)GuildMessageType.GAME_GUILD_WELFARE,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_INDIVIDUALITY_INFO,(ushort)IndividualityMessageType.INDIVIDUALITY_CAPABILILTY_ADD_POINT,RefreshTag);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_INDIVIDUALITY_INFO,(ushort)IndividualityMessageType.INIDIVIDUALITY_ALLOC_POINT,RefreshTag);

		WinMsg.UnregisterMsg(WinMsgType.DailyRefresh,OnDailyRefreshEvent);
		WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount,OnUpdateActivityCount);
		EventDelegate.Remove(WindowManager.Instance.onUpdate,UpdateNameTransform);

		EventDelegate.Remove(Launch.OnClickReturn,OnReturn);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	public override void OnReturn()
	{
		// Sends the return-to-city message and passes opening the main window as the action to run
		// with it.
		Send.SendMsg(SendType.ReturnCity,new System.Action(DefaultOpen.OpenMainWindow));
	}

	private void GuildChat()
	{
		DefaultOpen.OpenChatWindow(ChatType.CHAT_TYPE_GUILD,string.Empty);
	}

	private void UpdateNameTransform()
	{
		foreach(var building in GuildStage.buildingList)
		{
			// Each building's tag is looked up by the building's name, and buildings with no
			// matching child are skipped.
			var tagTransform = uiPrefab.GetChildControl<Transform>(building.name);
			if(tagTransform==null)
				continue;
			// The name anchor is projected into main camera viewport space. z is the depth along
			// the view direction, so z <= 0 means the anchor is behind the camera and the tag is
			// hidden.
			var viewportPosition=Camera.main.WorldToViewportPoint(building.nameTrans.position);
			tagTransform.gameObject.SetActive(viewportPosition.z>0);
			// Zeroing z drops the depth, so only the screen fraction carries over to the UI
			// camera. For example, viewport (0.5, 0.5, 12) places the tag at the centre of the UI.
			viewportPosition.z=0;
			Vector3 screenPos = UICamera.eventHandler.cachedCamera.ViewportToWorldPoint(viewportPosition);  
			tagTransform.position= screenPos;  
		}
	}

	private void OnUpdateActivityCount(params object[] _objs)
	{
		// The gift button shows whenever the jockey club activity's icon type is anything other
		// than IST_FRAME, and its effect starts or stops to match.
		var activeIconShow=PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.AT_GUILD_JOCKEY_CLUB)!=IconShowType.IST_FRAME;
		btnGuildGift.gameObject.SetActive(activeIconShow);

		if(activeIconShow)
		{
			UIWidgetEffect.BeginEffect(this,"UI_GuildGift",btnGuildGift.gameObject);
		}
		else
		{
			UIWidgetEffect.StopEffect(btnGuildGift.gameObject);
		}
	}

	private void S0a41_QueryGuildWarRankList(NetworkPacket _msg)
	{
		// Filled places are capped by both the rank list size and the label count. For example,
		// with one ranked guild, label 0 gets place 1 with its name and server number, and labels
		// 1 and 2 get places 2 and 3 marked as waiting.
		var count=Mathf.Min(PluginSingleton<GuildWarMgr>.Instance.weekRank.Count,guildWarRank.Length);
		for(var i=0;i<count;++i)
		{
			var rankInfo=PluginSingleton<GuildWarMgr>.Instance.weekRank[i];
			guildWarRank[i].text=GameMessage.GetLang("guildStagerankIn",i+1,rankInfo.name,Singleton<LoginMgr>.Instance.GetServerNumber(rankInfo.serverId));
		}

		for(int i=count;i<guildWarRank.Length;++i)
		{
			guildWarRank[i].text=GameMessage.GetLang("guildStagerankOut",i+1,GameMessage.GetLang("WaitingRanking"));
		}
	}

	private void OnDailyRefreshEvent(params object[] _objs)
	{
		// Expects _objs[0] to be a DailyRefresh_ValueType and _objs[1] to be an int; any other
		// shape makes the casts throw.
		var arg1=(DailyRefresh_ValueType)_objs[0];
		var arg2=(int)_objs[1];
		OnDailyRefresh(arg1,arg2);
	}

	private void OnDailyRefresh(DailyRefresh_ValueType arg1,int arg2)
	{
		if(arg1==DailyRefresh_ValueType.DRVT_GUILD_SALARY_TIMES)
		{
			// The box stays visible, with its effect, while the claim count is below
			// WelfarePrizeRecieveTimes. For example, with a limit of 1, count 0 shows it and count
			// 1 hides it. Other value types are ignored.
			rewardBox.gameObject.SetActive(arg2<PluginSingleton<GeneralDefine>.Instance.WelfarePrizeRecieveTimes);
			if(arg2<PluginSingleton<GeneralDefine>.Instance.WelfarePrizeRecieveTimes)
			{
				UIWidgetEffect.BeginEffect(this,"UI_ghxiangzi",rewardBox.gameObject);
			}
			else
			{
				UIWidgetEffect.StopEffect(rewardBox.gameObject);
			}
		}
	}

	private void RefreshTag(NetworkPacket _msg)
	{
		// Each sprite mirrors one GuildMgr tip query. The three donate tags pass their building
		// type: Tower, Statue and Sanctuary.
		sptShopTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowShopTip());
		sptDungeonTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowDungeonTip());
		sptDungeonDonateTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowDonateTip(GuildBuildingType.GBT_Tower));
		sptGuildWarTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowGuildWarTip());
		sptGiftDonateTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowDonateTip(GuildBuildingType.GBT_Statue));
		sptMainCityTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowMainTip());
		sptArenaDonateTag.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.ShowDonateTip(GuildBuildingType.GBT_Sanctuary));
	}
}
