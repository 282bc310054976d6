/*
 * Shows the worship reward waiting for the player, with its currency icon and the remaining
 * worship count, and lets the player claim it. Opening registers two packet handlers and sends a
 * reward query. OnGetWorshipInfo fills in the amount, and Confirm sends a claim only when the
 * shown amount is above zero. The amount label therefore doubles as the window's state, and
 * OnReceiveWorship resets it to 0 after a successful claim.
 */
using UnityEngine;
using CrystalNetClient;
using c2g;

public class GuildWorshipInfoWindow : BaseWindowWrapper<GuildWorshipInfoWindow>
{
	private UIButton buttonClose;
	private UIButton buttonConfirm;
	private UISprite sptMoney;
	private UILabelEx reward;
	private UILabelEx worshipTimes;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonClose=uiPrefab.GetChildControl<UIButton>("Btn_Return");
		EventDelegate.Add(buttonClose.onClick,DoClose);
		buttonConfirm=uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
		EventDelegate.Add(buttonConfirm.onClick,Confirm);

		sptMoney=uiPrefab.GetChildControl<UISprite>("Lbl_Reward/Spt_Title");
		reward=uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");
		worshipTimes=uiPrefab.GetChildControl<UILabelEx>("Lbl_Times");

		// Until the server answers, the icon comes from the normal worship config. RewardList
		// entries are split on ';' and fields on ':', and the first field of the first entry must
		// be a PrizeType name (case ignored), or Enum.Parse throws.
		var worshipInfo=RefWorshipCost.worshipCost[(int)WORSHIP_TYPE.WT_Normal];
		var rewardList=worshipInfo.RewardList.Trim().Split(";"[0]);
		if(rewardList.Length>0)
		{
			var rewardOne=rewardList[0].Split(":"[0]);
			if(rewardOne.Length>=2)
			{
				var type=(PrizeType)System.Enum.Parse(typeof(PrizeType),rewardOne[0],true);
				reward.text="0";
				RefIcon.SetSprite(sptMoney,PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(type));
			}
		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_WORSHIP_REWARD_INFO,OnGetWorshipInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_RECEIVE_WORSHIP_REWARD,OnReceiveWorship);
		EventDelegate.Add(Launch.OnClickReturn,DoClose);
		PluginSingleton<GuildMgr>.Instance.Send_RequireWorshipReward();
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		// The remaining count is the VIP allowance minus today's used count; for example, an
		// allowance of 5 with 2 used shows 3/5.
		var times=PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRVT_WORSHIP_TIMES);
		var total=PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().WorshipTimes;
		var current=total-times;
		worshipTimes.text=string.Format("{0}/{1}",current,total);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_WORSHIP_REWARD_INFO,OnGetWorshipInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_RECEIVE_WORSHIP_REWARD,OnReceiveWorship);
		EventDelegate.Remove(Launch.OnClickReturn,DoClose);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	private void Confirm()
	{
		// reward.text is only ever set from an integer in this class, so the parse holds. A zero
		// amount blocks the claim locally.
		if(int.Parse(reward.text)<=0)
		{
			GameMessage.ShowMessage("NoRewardExist");
		}
		else
		{
			PluginSingleton<GuildMgr>.Instance.Send_ReceiveWorshipReward();
		}
	}

	private void OnGetWorshipInfo(NetworkPacket _msg)
	{
		var msg=_msg.GetPacketData<S_GuildWorshipRewardInfo.data>();
		var rewardList=RefReward.GetRewardList(msg.items);
		// Only the first reward entry is shown. An empty list leaves the label as it was.
		if(rewardList.Count>0)
		{
			reward.text=rewardList[0].count.ToString();
			RefIcon.SetSprite(sptMoney,PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(rewardList[0].ItemType));
		}
	}

	private void OnReceiveWorship(NetworkPacket _msg)
	{
		var msg=_msg.GetPacketData<S_ReceiveGuildWorshipReward.data>();
		if(msg.succ)
		{
			GameMessage.ShowMessage("ReceiveSuccess");
			// Resetting to 0 makes a repeated Confirm stop locally instead of sending another
			// claim.
			reward.text="0";
		}
		else
		{
			GameMessage.ShowMessage("NoRewardExist");
		}
	}
}
