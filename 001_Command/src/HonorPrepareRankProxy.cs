/*
 * One opponent row in the honor arena list. HonorArenaWindow builds it from a cloned prefab and
 * calls SetData on each refresh, SetChallengeState when the cooldown changes, and
 * RefreshBattlePower when card teams arrive. Pressing the player group shows the opponent's
 * defence-team tooltip, and releasing hides it; the challenge button either offers to buy fights
 * or opens the attack-team window. When the opponent's team is not cached, both paths query the
 * server and run again through OtherPlayerMgr.GetPlayerInfoCall.
 */
using UnityEngine;
using c2g;

public class HonorPrepareRankProxy : UIGroup
{
	private UILabel lblRank;
	private UISprite sptRank;
	private UILabel lblBattleScore;

	private UIButtonEx btnChallenge;
	private UIButton btnExchange;

	/// <summary>
	/// Set by SetData and read by every other method, so SetData must run before any button or
	/// refresh call.
	/// </summary>
	private ArenaOpponentInfo info;

	UIPlayerGroup playerGroup = new UIPlayerGroup();

	public HonorPrepareRankProxy(GameObject _go)
	{
		parent = _go;

		lblRank = parent.GetChildControl<UILabel>("Lbl_Ranking");
		sptRank = parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
		lblBattleScore = parent.GetChildControl<UILabel>("Lbl_Power");
		btnChallenge = parent.GetChildControl<UIButtonEx>("Btn_Challenge");
		btnExchange = parent.GetChildControl<UIButton>("Btn_Exchange");

		playerGroup.InitGroup(parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);

		EventDelegate.Set(btnChallenge.onClick, OnChallengeClick);
		EventDelegate.Set(btnExchange.onClick, OnExchangeClick);

		// Add, not Set, so these join any press and release handlers the player group already has.
		EventDelegate.Add(playerGroup.groupButton.onPress, ViewOpponentTeam);
		EventDelegate.Add(playerGroup.groupButton.onRelease, HideTeamTips);
	}

	public void SetData(ArenaOpponentInfo _info, bool _enableChallenge)
	{
		Show(true);
		this.info = _info;
		// The top three ranks show only an icon from ArenaRankIcon, indexed by ranking, with blank
		// text; other ranks get text on a generic background.
		lblRank.text = info.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(info.ranking);
		RefIcon.SetSprite(sptRank, info.ranking <= 3 ? ArenaMgr.ArenaRankIcon[info.ranking] : "ArenaRankBg");

		RefreshBattlePower();

		bool challengeButtonShow = true;
		// Opponents ranked within GloryArena_FightLimitStart can be challenged only when their
		// ranking is above own rank minus GloryArena_FightRankLimit. With own rank 20 and limit
		// 10, rank 11 gets a button and rank 10 does not.
		if (info.ranking <= PluginSingleton<GeneralDefine>.Instance.GloryArena_FightLimitStart)
		{
			challengeButtonShow = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.rank - PluginSingleton<GeneralDefine>.Instance.GloryArena_FightRankLimit < info.ranking;
		}
		else
		{
			challengeButtonShow = true;
		}

		// The player's own row never gets a challenge button and is the only row with the exchange
		// button.
		btnChallenge.gameObject.SetActive(challengeButtonShow && !info.isSelf);
		btnExchange.gameObject.SetActive(info.isSelf);
		playerGroup.SetGroupValue(info);
		// Click handlers on the player group are cleared after SetGroupValue, so clicking does
		// nothing while press and release still work.
		playerGroup.groupButton.onClick.Clear();
		// This name drives the table's alphabetic sort in HonorArenaWindow.
		parent.name = (100000 + info.ranking).ToString();

		SetChallengeState(_enableChallenge);
	}

	/// <summary>
	/// 在获取自己卡组的时候刷新，首次显示自己的队伍战力之前，先刷新成自己的
	/// </summary>
	public void RefreshBattlePower()
	{
		// The own row shows the current defence team power instead of the server's fightPower, so
		// team changes show up without a new opponent list.
		int bp = info.isSelf ? PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.GetTeamPower() : info.fightPower;
		lblBattleScore.text = bp.ToString();
	}

	public void SetChallengeState(bool enable)
	{
		btnChallenge.isEnabled = enable;
	}

	void ViewOpponentTeam()
	{
		CardTeamData _cardTeam = Singleton<OtherPlayerMgr>.Instance.
			GetCardTeamData(info.serverId, info.cid, TeamType.HonorDefendTeam, true);
		ArenaInfo _arenaInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(info.serverId, info.cid);
		// The tooltip is shown only when both the team and the arena info are cached; otherwise
		// the data is queried and this method is queued as a one-shot callback to run again when
		// it arrives.
		if (_cardTeam != null && _arenaInfo != null)
		{
			Singleton<TeamToolTips>.Instance.ShowTeamTips(playerGroup.parent,
					UIWidget.Pivot.Top, _cardTeam, _arenaInfo, false);
		}
		else
		{
			Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(info.serverId, info.cid, TeamType.HonorDefendTeam);
			EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam, true);
		}
	}

	void HideTeamTips()
	{
		Singleton<TeamToolTips>.Instance.HideToolTips();
		// Removes the queued retry so that a reply arriving after release does not open the
		// tooltip.
		EventDelegate.Remove(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam);
	}

	public void Show(bool isShow)
	{
		parent.gameObject.SetActive(isShow);
	}


	void OnChallengeClick()
	{

		// With no fights left, the row shows either the intense-period message or a prompt to buy
		// more fights.
		if (Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.fightTimes == 0)
		{
			bool isSwitchTime = Singleton<HonorArenaMgr>.Instance.arenaInfo.switchtime - PluginSingleton<GeneralDefine>.Instance.GloryArenaIntenseTime < 0;
			if (isSwitchTime)
			{
				GameMessage.ShowMessage("World_FightInIntense");
			}
			else
			{
				int buyCount = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.buyFightTimes;
				// The number of fights already bought selects the price row.
				int buycost = RefCrystalPrice.GetRefCrystalPrice(buyCount).BuyGloryArenaFight;
				Session.ShowTooltip1(string.Format(RefLanguage.GetLang("HonorFightTimeBuyTip"), buycost, PluginSingleton<GeneralDefine>.Instance.GloryArena_BuyFightTimes), () =>
				{
					if (ItemMgr.CheckItemCount(PrizeType.T_Yuanbao, buycost))
					{
						// Sent only with enough Yuanbao; HonorArenaWindow.BuyGloryArenaFightTimes
						// redraws the count when the reply comes.
						Singleton<HonorArenaMgr>.Instance.SendBuyGloryArenaFightTimes();
					}
				}, () => { }, false);
			}
		}
		else
		{
			TryOpenTeamWindow();
		}

	}

	void TryOpenTeamWindow()
	{
		CardTeamData _cardTeam = Singleton<OtherPlayerMgr>.Instance.
			GetCardTeamData(info.serverId, info.cid, TeamType.HonorDefendTeam, true);
		if (_cardTeam != null)
		{
			// The attack-team window receives the opponent's defence team and row info.
			BaseWindowWrapper<CardTeamWindow>.instance.
				OpenTeamWindow(TeamType.HonorAttackTeam, _cardTeam, info);
		}
		else
		{
			Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(info.serverId, info.cid,
				TeamType.HonorDefendTeam);
			// One-shot retry: once the queried player info arrives, this method runs again and
			// opens the window.
			EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, TryOpenTeamWindow, true);
		}
	}

	void OnExchangeClick()
	{
		// The exchange button, shown only on the own row, opens the defence team for editing.
		BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.HonorDefendTeam);
	}

}
