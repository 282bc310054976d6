/*
 * Fills one opponent row in the honor arena final list from an ArenaOpponentInfo. It shows rank,
 * power, record, score and today's fight result, and renames the row so the parent table sorts it.
 * Pressing the portrait shows the opponent's defense team as a tooltip, and releasing hides it.
 * The challenge button opens the team window to attack that opponent. Both actions read cached
 * data from OtherPlayerMgr; if it is missing they send a query and re-run themselves once, through
 * a one-shot callback, when the reply arrives.
 */
using UnityEngine;

public class HonorFinalRankProxy : UIGroup
{
    private UILabel     lblRank;
    private UISprite    sptRank;
    private UILabel     lblBattleScore;
    private UILabel     lblScore;
    private UILabel     lblWinNum;
    private UILabel     lblLoseNum;
    private UILabel     lblDrawNum;
    private UIButtonEx  btnChallenge;
    private GameObject  winBgGo;
    private GameObject  loseBgGo;
    private GameObject  drawBgGo;

    private ArenaOpponentInfo info;
    private UIPlayerGroup playerGroup = new UIPlayerGroup();

    public HonorFinalRankProxy(GameObject _go)
    {
        parent      = _go;
        lblRank         = parent.GetChildControl<UILabel>("Lbl_Ranking");
        sptRank         = parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        lblBattleScore  = parent.GetChildControl<UILabel>("Spt_Info/Lbl_Power");
        lblScore        = parent.GetChildControl<UILabel>("Spt_Info/Lbl_Score");
        lblWinNum       = parent.GetChildControl<UILabel>("Spt_Info/Lbl_WinNum");
        lblLoseNum      = parent.GetChildControl<UILabel>("Spt_Info/Lbl_LoseNum");
        lblDrawNum      = parent.GetChildControl<UILabel>("Spt_Info/Lbl_DrawNum");
        btnChallenge    = parent.GetChildControl<UIButtonEx>("Btn_Challenge");
        playerGroup.InitGroup(parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        winBgGo         = parent.GetChildControl<Transform>("Spt_EndWin").gameObject;
        loseBgGo        = parent.GetChildControl<Transform>("Spt_EndLose").gameObject;
        drawBgGo        = parent.GetChildControl<Transform>("Spt_EndDraw").gameObject;

        EventDelegate.Set(btnChallenge.onClick, OnChallengeClick);
        // Added once per row in the constructor, so reusing the row through SetData does not stack
        // these handlers.
        EventDelegate.Add(playerGroup.groupButton.onPress, ViewOpponentTeam);
        EventDelegate.Add(playerGroup.groupButton.onRelease, HideTeamTips);
    }

    public void SetData(ArenaOpponentInfo _info)
    {
        Show(true);
        info    = _info;
        // Ranks up to 3 hide the text and use ArenaRankIcon indexed by the ranking itself. Higher
        // ranks show formatted text and hide the sprite.
        lblRank.text = info.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(info.ranking);
        RefIcon.SetSprite(sptRank, info.ranking <= 3 ? ArenaMgr.ArenaRankIcon[info.ranking] : "ArenaRankBg");
        sptRank.gameObject.SetActive(info.ranking <= 3);

        int fightPower = info.fightPower;
        lblBattleScore.text = RefLanguage.GetLang("$Win_TeamInfo_Power") + fightPower.ToString();

        playerGroup.SetGroupValue(info);
        // Drops any click handler on the portrait button, leaving only the press and release
        // tooltip handlers from the constructor.
        playerGroup.groupButton.onClick.Clear();

        lblWinNum.text  = _info.winTime.ToString();
        lblLoseNum.text = _info.loseTime.ToString();
        lblDrawNum.text = _info.drawTime.ToString();
        // Same formula as the player's own score: each count times its per-result score from
        // GeneralDefine, summed.
        lblScore.text   = string.Format(RefLanguage.GetLang("HonorArenaScore"), 
                                _info.winTime * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalWinScore + 
                                _info.drawTime * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalDrawScore +
                                _info.loseTime * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalLoseScore);
        // All three result backgrounds are reset first because rows are reused for different
        // opponents.
        winBgGo.SetActive(false);
        loseBgGo.SetActive(false);
        drawBgGo.SetActive(false);

        if(!_info.isFightToday)
        {
            // The name is a sort key: 100000 + ranking if not fought today, 200000 + ranking
            // otherwise. Rank 7 unfought gives "100007" and fought gives "200007".
            parent.name = (100000 + info.ranking).ToString();
            return;
        }

        // 0 shows the win background, 1 the loss and 2 the draw. Any other value leaves all three
        // hidden but still uses the fought-today key.
        switch(_info.lastFightResult)
        {
        case 0:
            winBgGo.SetActive(true);
            break;
        case 1:
            loseBgGo.SetActive(true);
            break;
        case 2:
            drawBgGo.SetActive(true);
            break;
        }
        parent.name = (200000 + info.ranking).ToString();
    }

    private void ViewOpponentTeam()
    {
        // The tooltip needs both the team and the arena info. If either is missing, a query is
        // sent and this method is queued one-shot to run again when the reply arrives.
        CardTeamData teamData   = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(info.serverId, info.cid, TeamType.HonorDefTeam);
        ArenaInfo userInfo      = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(info.serverId, info.cid);
        if(teamData != null && userInfo != null)
        {
            Singleton<TeamToolTips>.Instance.ShowTeamTips(playerGroup.parent, UIWidget.Pivot.Top, teamData, userInfo);
        }
        else
        {
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(info.serverId, info.cid, TeamType.HonorDefTeam);
            EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam, true);
        }
    }

    private void HideTeamTips()
    {
        Singleton<TeamToolTips>.Instance.HideToolTips();
        // Removing the queued retry on release keeps a late reply from popping up a tooltip after
        // the press has ended.
        EventDelegate.Remove(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam);
    }

    public void Show(bool isShow)
    {
        parent.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 点击挑战按钮
    /// </summary>
    private void OnChallengeClick()
    {
        TryOpenTeamWindow();
    }

    /// <summary>
    /// 尝试打开队伍信息窗口
    /// </summary>
    private void TryOpenTeamWindow()
    {
        // Only the defense team is required here. If it is missing, the retry is queued one-shot,
        // and since nothing removes it, a later reply still opens the team window.
        CardTeamData teamData   = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(info.serverId, info.cid, TeamType.HonorDefTeam);
        if(teamData != null)
        {
            BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.HonorAtkTeam, teamData, info);
        }
        else
        {
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(info.serverId, info.cid, TeamType.HonorDefTeam);
            EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, TryOpenTeamWindow, true);
        }
    }
}
