/*
 * Honor arena vote window for one opponent. It shows the opponent's rank and battle power, and its
 * two slider rows let the player invest gold or crystal in that opponent. OpenWindow stores the
 * opponent and opens the window, and OnOpen fills the view through Refresh from that opponent and
 * the manager's gold and crystal vote data. The invest-result handler is registered only from
 * OnPreOpen to OnPreClose. A successful result shows a message and closes the window.
 */
using core;
using UnityEngine;

/// <summary>
///  荣誉竞技场投票窗口
/// </summary>
public class HonorVoteWindow : BaseWindowWrapper<HonorVoteWindow>
{
	private UILabel lblRank;

	private UILabel lblBattleScore;

	private UIButton btnClose;

	private UIButton btnHelp;

	private HonorVoteSliderProxy goldProxy;

	private HonorVoteSliderProxy crystalProxy;

	/// <summary>
	/// Created with the window and bound to its prefab in OnInitUIControlLogic.
	/// </summary>
	private UIPlayerGroup playerGroup = new UIPlayerGroup();

	private ArenaOpponentInfo info;

	protected override void OnInitUIControlLogic()
	{
		playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Vote/Prefab_PlayerGroup").gameObject);
		lblRank = uiPrefab.GetChildControl<UILabel>("Vote/Lbl_Ranking");
		lblBattleScore = uiPrefab.GetChildControl<UILabel>("Vote/Lbl_BattleForce");
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		btnHelp = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		// Both rows are built from the same proxy type and differ only by container and the vote
		// info passed in Refresh.
		goldProxy = new HonorVoteSliderProxy(uiPrefab.GetChildControl<Transform>("Container_Gold").gameObject);
		crystalProxy = new HonorVoteSliderProxy(uiPrefab.GetChildControl<Transform>("Container_Crystal").gameObject);
		EventDelegate.Set(btnClose.onClick, DoClose);
		EventDelegate.Set(btnHelp.onClick, OnHelpClick);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 5, GloryArenaInvest);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 5, GloryArenaInvest);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		Refresh();
	}

	public void OpenWindow(ArenaOpponentInfo _info)
	{
		// Stored before DoOpen because Refresh in OnOpen reads it.
		info = _info;
		DoOpen();
	}

	private void Refresh()
	{
		lblRank.text = RefLanguage.GetLang("$Win_Activity_FristLevel_Rank2") + info.ranking;
		playerGroup.SetGroupValue(info);
		// Listeners are cleared so that only OnPlayerClick opens the team view from the player
		// group.
		playerGroup.groupButton.onClick.Clear();
		EventDelegate.Set(playerGroup.groupButton.onClick, OnPlayerClick);
		lblBattleScore.text = RefLanguage.GetLang("$Win_TeamInfo_Power") + info.fightPower;
		goldProxy.SetData(Singleton<HonorArenaMgr>.Instance.GoldVoteInfo, info);
		crystalProxy.SetData(Singleton<HonorArenaMgr>.Instance.CrystalVoteInfo, info);
	}

	private void OnHelpClick()
	{
		BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Glory_Invest_Rule);
	}

	private void OnPlayerClick()
	{
		BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenAssignTeam(info, TeamType.Glory_Team);
	}

	private void GloryArenaInvest(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GloryArenaInvest.data packetData = _msg.GetPacketData<c2g.S_GloryArenaInvest.data>();
		// Only a success result is handled here. Any other result leaves the window open with
		// nothing shown.
		if (packetData.result == core.ProtoEnum.WorldServerResult.WSR_SUCCESS)
		{
			GameMessage.ShowMessage("HonorVoteSuccess");
			DoClose();
		}
	}
}
