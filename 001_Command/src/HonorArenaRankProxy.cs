/*
 * Each instance binds one ArenaOpponentInfo to a row of the honor arena ranking list, filling in
 * the rank label or icon, the player group, the battle power and the praise and vote buttons.
 * InitGroup must run before SetData, because SetData writes into the controls it looks up. The
 * two-argument SetData is for voting rows and stores the flag that RefreshButtonState uses to
 * enable the buttons. The one-argument overload hides both buttons. Player clicks open the team
 * view. Praise clicks send a like request, and vote clicks open HonorVoteWindow.
 */
using System;
using UnityEngine;
using c2g;
using core.ProtoEnum;

public class HonorArenaRankProxy : UIGroup
{
    #region variable

    UILabel lblRank;
    UISprite sptRank;
    UILabel lblBattleScore;
    UIButton btnPraise;
    UIButton btnVote;
    UISprite sptPraiseMask;
    UISprite sptVoteMask;
    UIPlayerGroup playerGroup = new UIPlayerGroup();

    /// <summary>
    /// Last entry passed to SetData, read later by the click handlers.
    /// </summary>
    ArenaOpponentInfo info;

    /// <summary>
    /// Stored only by the two-argument SetData; both buttons stay disabled unless it is true.
    /// </summary>
    bool isCur;

    #endregion

    #region init

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        parent = _parent;

        lblRank = parent.GetChildControl<UILabel>("Lbl_Ranking");
        sptRank = parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        lblBattleScore = parent.GetChildControl<UILabel>("Lbl_BattleForce");
        btnPraise = parent.GetChildControl<UIButton>("Btn_Praise");
        btnVote = parent.GetChildControl<UIButton>("Btn_Vote");
        sptPraiseMask = parent.GetChildControl<UISprite>("Btn_Praise/Spt_Mask");
        sptVoteMask = parent.GetChildControl<UISprite>("Btn_Vote/Spt_Mask");
        playerGroup.InitGroup(parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);

        // EventDelegate.Set replaces earlier delegates, so the repeated InitGroup calls made by
        // HonorRankList on scroll do not stack handlers.
        EventDelegate.Set(btnPraise.onClick, OnPraiseClick);
        EventDelegate.Set(btnVote.onClick, OnVoteClick);

        Show(true);
    }

    #endregion

    #region method

    public void Show(bool isShow)
    {
        parent.SetActive(isShow);
    }

    public void SetData(ArenaOpponentInfo _info, bool _isCur)
    {
        info = _info;

        // Rankings of 3 or below show an icon and no text; for example, ranking 2 gives empty text
        // and ArenaRankIcon[2], while ranking 7 gives GetRankString(7) over "ArenaRankBg".
        lblRank.text = info.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(info.ranking);

        RefIcon.SetSprite(sptRank, info.ranking <= 3 ? ArenaMgr.ArenaRankIcon[info.ranking] : "ArenaRankBg");

        playerGroup.SetGroupValue(_info);
        playerGroup.SetOnClickCall(ClickHandle, false);

        // Both server id and cid must match the invested player, so an equal cid from another
        // server does not show the self mark.
        playerGroup.signSelf.gameObject.SetActive(
            _info.serverId == Singleton<HonorArenaMgr>.Instance.investPlayerInfo.serverId
            && _info.cid == Singleton<HonorArenaMgr>.Instance.investPlayerInfo.cid);

        lblBattleScore.text = RefLanguage.GetLang("$Win_TeamInfo_Power") + this.info.fightPower;

        isCur = _isCur;

        // Runs after isCur is stored, because RefreshButtonState reads it.
        RefreshButtonState();

        Show(true);
    }

    /// <summary>
    /// Display-only overload: it leaves the rank icon, the self mark and visibility untouched, and
    /// it hides both buttons if they were found.
    /// </summary>
    public void SetData(ArenaOpponentInfo _info)
    {
        info = _info;

        lblRank.text = GeneralDefine.GetRankString(info.ranking);

        playerGroup.SetGroupValue(_info);
        playerGroup.SetOnClickCall(ClickHandle, false);

        lblBattleScore.text = RefLanguage.GetLang("$Win_TeamInfo_Power") + this.info.fightPower;

        if (btnVote != null)
            btnVote.gameObject.SetActive(false);
        if (btnPraise != null)
            btnPraise.gameObject.SetActive(false);
    }

    void ClickHandle()
    {
        if (Singleton<HonorArenaMgr>.Instance.arenaInfo == null)
            return;

        if (Singleton<HonorArenaMgr>.Instance.arenaInfo.status == GloryArenaStatus.END)
            return;

        // Static flag set by HonorArenaRankWindow.RefreshList; it is true only while the
        // current-ranking tab is shown.
        if (!HonorArenaRankWindow.isCurInfo)
            return;

        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenAssignTeam(info, TeamType.TEAM_TYPE_CHAMPIONSLEAGUE);
    }
    
    public void RefreshButtonState()
    {
        // Whole seconds left until investTime, truncated, and negative once it has passed.
        int s = (int)Singleton<HonorArenaMgr>.Instance.investTime.Subtract(DateTime.Now).TotalSeconds;

        // Voting needs a current row, no invested player yet (cid 0) and time left; for example,
        // 90 seconds before the deadline with no vote it is enabled, and after a vote sets the cid
        // it is disabled.
        btnVote.isEnabled = isCur
            && Singleton<HonorArenaMgr>.Instance.investPlayerInfo.cid == 0
            && s > 0;

        btnPraise.isEnabled = isCur && Singleton<HonorArenaMgr>.Instance.todayPariseTime > 0;

        // Masks cover exactly the disabled buttons.
        sptVoteMask.gameObject.SetActive(!btnVote.isEnabled);
        sptPraiseMask.gameObject.SetActive(!btnPraise.isEnabled);
    }

    void OnPraiseClick()
    {
        // The list is redrawn by the window's handler for the matching response.
        Singleton<HonorArenaMgr>.Instance.SendGloryArenaLike(this.info.serverId, this.info.cid);
    }

    void OnVoteClick()
    {
        BaseWindowWrapper<HonorVoteWindow>.instance.OpenWindow(info);
    }

    #endregion
}
