/*
 * Shows the guild's current and next level with the donation total and member caps, and sends the
 * upgrade request when the donation total allows it. The labels are filled in OnPreOpen from
 * GuildMgr's guild info, so they reflect the data at each open. The upgrade result handler is
 * registered for the same span.
 */
using UnityEngine;
using CrystalNetClient;
using core.ProtoEnum;
using c2g;

public class GuildUpgradeWindow : BaseWindowWrapper<GuildUpgradeWindow>
{
	private UIButton upgrade;
	private UILabelEx curLevel;
	private UILabelEx nextLevel;
	private UILabelEx curDonate;
	private UILabelEx curMember;
	private UILabelEx nextMember;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		upgrade=uiPrefab.GetChildControl<UIButton>("Btn_Upgrade");
		EventDelegate.Add(upgrade.onClick,ConfirmUpgrade);
		curLevel=uiPrefab.GetChildControl<UILabelEx>("Lbl_Level");
		nextLevel=uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelNext");
		curDonate=uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate");
		curMember=uiPrefab.GetChildControl<UILabelEx>("Lbl_MaxNum");
		nextMember=uiPrefab.GetChildControl<UILabelEx>("Lbl_MaxNumNext");
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_UPGRADE,OnGuildLvUp);
		EventDelegate.Add(Launch.OnClickReturn,DoClose);

		var curLvInfo=PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel;
		// The next level's row is looked up by current level plus one; for example, level 3 reads
		// row 4 for the next member cap.
		var nextLevelInfo=RefGuildLevel.GetGuildLevelInfo(curLvInfo.Level+1);
		curLevel.text=curLvInfo.Level.ToString();
		nextLevel.text=nextLevelInfo.Level.ToString();

		// The donation total is wrapped in an NGUI colour tag: red when below the upgrade cost,
		// white otherwise, with [-] ending the colour before the slash. For example, 800 of 1000
		// shows a red 800 followed by /1000.
		string _attention=PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate<curLvInfo.UpgradeValue?"[FF0000]":"[FFFFFF]";
		curDonate.text=string.Format("{0}{1}[-]/{2}",_attention,PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate,curLvInfo.UpgradeValue);
		curMember.text=curLvInfo.MaxMemberAmount.ToString();
		nextMember.text=nextLevelInfo.MaxMemberAmount.ToString();
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((uint)PlatformMessageType.PMT_S_PLATFORM_GUILD,(ushort)core.ProtoEnum.GuildMessageType.PLATFORM_GUILD_UPGRADE,OnGuildLvUp);
		EventDelegate.Remove(Launch.OnClickReturn,DoClose);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	private void ConfirmUpgrade()
	{
		// Repeats the label's donation test so that no request is sent when the total is short; in
		// that case LowDonate is shown instead.
		var curLvInfo=PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel;
		var nextDonate=curLvInfo.UpgradeValue;
		if(PluginSingleton<GuildMgr>.Instance.guildInfo.historyDonate>=nextDonate)
		{
			PluginSingleton<GuildMgr>.Instance.Send_UpgradeGuild();
		}
		else
		{
			GameMessage.ShowMessage("LowDonate");
		}
	}

	private void OnGuildLvUp(NetworkPacket _msg)
	{
		S_GuildLvUp.data msg=_msg.GetPacketData<S_GuildLvUp.data>();
		// The result's enum name is used as the message key, so every result shows a message, but
		// only success closes the window.
		GameMessage.ShowMessage(msg.result.ToString());
		switch(msg.result)
		{
			case GuildUpgradeResult.GUR_Succ:
				DoClose();
				break;
			case GuildUpgradeResult.GUR_Invalid:
				break;
			case GuildUpgradeResult.GUR_NonLeaderUpgradeAndDestroy:
				break;
			case GuildUpgradeResult.GUR_HighestLevel:
				break;
			case GuildUpgradeResult.GUR_NonDonate:
				break;
		}
	}
}
