/*
 * Offers three ways to worship another guild member: free, gold and crystal. Each is checked
 * locally before the request goes to GuildMgr. OpenWorshipPlayer stores the target id and calls
 * RefreshView before DoOpen, so costs, prices and click handlers are set before the window is
 * shown. RefreshView also reruns on a VIP info change while the window is open. The server's
 * worship reply shows a message for its result and closes the window on success.
 */
using UnityEngine;
using CrystalNetClient;
using core.ProtoEnum;
using c2g;

public class GuildWorshipWindow : BaseWindowWrapper<GuildWorshipWindow>
{
	private UIButton buttonClose;

	/// <summary>
	/// Each group wraps one Container_Worship child. The matching RefWorshipCost fields hold the
	/// config row read in RefreshView and used by the click checks.
	/// </summary>
	private WorshipGroup normalWorship=new WorshipGroup();
	private WorshipGroup goldWorship=new WorshipGroup();
	private WorshipGroup crystalWorship=new WorshipGroup();

	private RefWorshipCost normalWorshipInfo;
	private RefWorshipCost goldWorshipInfo;
	private RefWorshipCost crystalWorshipInfo;

	/// <summary>
	/// Id of the player being worshipped. It is set by OpenWorshipPlayer and sent with every
	/// worship request.
	/// </summary>
	private long currentWorship;


	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonClose=uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(buttonClose.onClick,new EventDelegate.Callback(DoClose));

		normalWorship.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Worship1").gameObject);
		goldWorship.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Worship2").gameObject);
		crystalWorship.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Worship3").gameObject);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_WORSHIP_PLEYAER,OnWorshipPlayer);

		WinMsg.RegisterMsg(WinMsgType.WIN_GPE_VIP_INFO_CHANGE,RefreshView);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_WORSHIP_PLEYAER,OnWorshipPlayer);
		WinMsg.UnregisterMsg(WinMsgType.WIN_GPE_VIP_INFO_CHANGE,RefreshView);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	private void NormalWorship()
	{
		// The free option checks only the daily count and VIP level; gold and crystal also check
		// the currency amount.
		if(CheckWorshipTimes()&&PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLevel(normalWorshipInfo.MinVipLevel))
		{
			// The worship type is sent as its WORSHIP_TYPE integer, the same index used into
			// RefWorshipCost.worshipCost.
			PluginSingleton<GuildMgr>.Instance.Send_WorshipPlayer(currentWorship,(int)WORSHIP_TYPE.WT_Normal);
		}
	}

	private void GoldWorship()
	{
		if(CheckWorshipTimes()&&PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLevel(goldWorshipInfo.MinVipLevel)
			&&ItemMgr.CheckItemCount(PrizeType.PRIZE_MONEY,goldWorshipInfo.Money))
		{
			PluginSingleton<GuildMgr>.Instance.Send_WorshipPlayer(currentWorship,(int)WORSHIP_TYPE.WT_Gold);
		}
	}

	private void CrystalWorship()
	{
		if(CheckWorshipTimes()&&PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLevel(crystalWorshipInfo.MinVipLevel)
			&&ItemMgr.CheckItemCount(PrizeType.Crystal,crystalWorshipInfo.Crystal))
		{
			PluginSingleton<GuildMgr>.Instance.Send_WorshipPlayer(currentWorship,(int)WORSHIP_TYPE.WT_Crystal);
		}
	}

	private bool CheckWorshipTimes()
	{
		// Allowed while today's used count is below the VIP allowance. For example, with an
		// allowance of 3, 2 used passes and 3 used shows WorshipLimit.
		if(PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRVT_WORSHIP_TIMES)<PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().WorshipTimes)
		{
			return true;
		}
		else
		{
			GameMessage.ShowMessage("WorshipLimit");
			return false;
		}
	}

	private void RefreshView(object[] _objs)
	{
		// The config rows are reread on each refresh, so the click checks use the same values the
		// labels display.
		normalWorshipInfo=RefWorshipCost.worshipCost[(int)WORSHIP_TYPE.WT_Normal];
		string introduce=GameMessage.GetLang("WorshipTis",GameMessage.GetLang("Normal"),normalWorshipInfo.RewardActivity);
		normalWorship.SetGroupValue(introduce,GameMessage.GetLang("Free"));
		normalWorship.SetOnClickCall(new EventDelegate.Callback(NormalWorship),false);

		goldWorshipInfo=RefWorshipCost.worshipCost[(int)WORSHIP_TYPE.WT_Gold];
		introduce=GameMessage.GetLang("WorshipTis",GameMessage.GetLang("MoneyName_Gold"),goldWorshipInfo.RewardActivity);
		goldWorship.SetGroupValue(introduce,goldWorshipInfo.Money.ToString());
		// The price turns red when the player holds less than the cost, for example 400 money
		// against a cost of 500.
		goldWorship.price.color=PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money>=goldWorshipInfo.Money?Color.white:Color.red;
		goldWorship.SetOnClickCall(new EventDelegate.Callback(GoldWorship),false);

		crystalWorshipInfo=RefWorshipCost.worshipCost[(int)WORSHIP_TYPE.WT_Crystal];
		introduce=GameMessage.GetLang("WorshipTis",GameMessage.GetLang("MoneyName_Crystal"),crystalWorshipInfo.RewardActivity);
		crystalWorship.SetGroupValue(introduce,crystalWorshipInfo.Crystal.ToString());
		crystalWorship.price.color=PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal>=crystalWorshipInfo.Crystal?Color.white:Color.red;
		crystalWorship.SetOnClickCall(new EventDelegate.Callback(CrystalWorship),false);
	}

	private void OnWorshipPlayer(NetworkPacket _msg)
	{
		var msg=_msg.GetPacketData<S_GuildWorship.data>();
		// Every result, success included, is shown below using its enum name as the message key;
		// the switch only adds closing on success.
		switch(msg.reason)
		{
			case GuildWorshipResult.GWR_Succ:
				DoClose();
				break;
			case GuildWorshipResult.GWR_TimesEmpty:
				break;
			case GuildWorshipResult.GWR_WorshipOverflow:
				break;
			case GuildWorshipResult.GWR_VipLvLock:
				break;
			case GuildWorshipResult.GWR_NoMember:
				break;
			case GuildWorshipResult.GWR_PlayerAlreadyWorship:
				break;
			case GuildWorshipResult.GWR_NoMoney:
				break;
			case GuildWorshipResult.GWR_NoGold:
				break;
			case GuildWorshipResult.GWR_NoWorshipTimes:
				break;
		}
		GameMessage.ShowMessage(msg.reason.ToString());
	}

	public void OpenWorshipPlayer(long _cid)
	{
		currentWorship=_cid;
		// RefreshView runs before DoOpen so the groups have text, colours and click handlers when
		// the window appears.
		RefreshView(null);
		DoOpen();
	}

	public class WorshipGroup:UIGroup
	{
		public UILabelEx introduce;
		public UILabelEx price;
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);

			// Clicks come through a UIEventTrigger, which is added to the container if it has
			// none.
			groupButton=parent.AddMissingComponent<UIEventTrigger>();
			introduce=parent.GetChildControl<UILabelEx>("Lbl_Content");
			price=parent.GetChildControl<UILabelEx>("Lbl_Price");
		}

		public void SetGroupValue(string _intro,string _price)
		{
			introduce.text=_intro;
			price.text=_price;
		}
	}
}
