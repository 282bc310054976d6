/*
 * Shows the main ladder arena screen: the player's grade or legend standing, the three saved
 * teams, and the challenge button for leisure or ranked matchmaking. Opening registers six
 * module-11 protocol handlers and then sends the arena info query. Each handler ignores the packet
 * and redraws parts of the screen from LadderArenaMgr's state; closing unregisters them. The
 * challenge button is enabled only when each of the first three teams has a battle-slot-0 card and
 * sort view is off. Ranked mode also needs season state 1, and season state 0 brings up a prompt
 * that leaves the screen.
 */
using System;
using CrystalNetClient;
using UnityEngine;

public class TeamArenaWindow : BaseWindowWrapper<TeamArenaWindow>
{
    private UIButton rewardRule;
    private UIButton btnRank;
    private UIButton btnRecord;
    private UIButton btnShop;
    private UIButton changeTeam;
    private UIToggle sorting;
    private UIToggle relaxedMode;

    private UILabelEx totalWin;
    private UIToggle arenaMode;
    private GameObject gradeContainer;
    private UILabelEx grade;
    private UISprite gradeIcon;
    private UITexture gradeTex;
    private UIBasicSprite progress;
    private UILabelEx proValue;
    private UILabelEx gradeScore;
    private GameObject legendContainer;
    private UILabelEx legendScore;
    private UILabelEx legendRank;
    private UIButton challenge;

    /// <summary>
    /// One group per prefab child, Prafab_Temp1 to Prafab_Temp3. RefreshTeamList binds each to
    /// ladderTeamList by the same index.
    /// </summary>
    private LadderTeamGroup[] teamList = new LadderTeamGroup[3];

    #region 重载

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        rewardRule = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
        EventDelegate.Add(rewardRule.onClick, TeamArenaRewardRuleWindow.Open);

        btnRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        EventDelegate.Add(btnRank.onClick, TeamArenaRankWindow.Open);

        btnRecord = uiPrefab.GetChildControl<UIButton>("Btn_Log");
        EventDelegate.Add(btnRecord.onClick, TeamArenaLogWindow.Open);

        btnShop = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        EventDelegate.Add(btnShop.onClick, delegate
        {
            BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.Team);
        });

        changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Change");
        EventDelegate.Add(changeTeam.onClick, TeamArenaTeamWindow.Open);

        sorting = uiPrefab.GetChildControl<UIToggle>("Btn_Sort");
        // The sort toggle switches the team views. Through SortPointTeam it also reruns
        // RefreshSeasonState, which disables challenge while sorting.
        EventDelegate.Add(sorting.onChange, SortPointTeam);

        for (int i = 0; i < teamList.Length; i++)
        {
            teamList[i] = new LadderTeamGroup();
            teamList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Prafab_Temp" + (i + 1)).gameObject);
        }

        relaxedMode = uiPrefab.GetChildControl<UIToggle>("Tge_Leisure");
        // Both mode toggles share RefreshSeasonState, and its enabling rule depends on which one
        // is on.
        EventDelegate.Add(relaxedMode.onChange, RefreshSeasonState);
        totalWin = uiPrefab.GetChildControl<UILabelEx>("Spt_Leisure/Lbl_Content");

        arenaMode = uiPrefab.GetChildControl<UIToggle>("Tge_Qualifying");
        EventDelegate.Add(arenaMode.onChange, RefreshSeasonState);
        gradeContainer = uiPrefab.GetChildControl<Transform>("Spt_Qualifying/Spt_Phase").gameObject;
        grade = uiPrefab.GetChildControl<UILabelEx>("Spt_Qualifying/Spt_Phase/Lbl_Level");
        gradeIcon = uiPrefab.GetChildControl<UISprite>("Spt_Qualifying/Spt_Phase/Spt_Icon");
        gradeTex = uiPrefab.GetChildControl<UITexture>("Spt_Qualifying/Spt_Phase/Texture_Level");
        progress = uiPrefab.GetChildControl<UIBasicSprite>("Spt_Qualifying/Spt_Phase/Spt_Progress");
        proValue = uiPrefab.GetChildControl<UILabelEx>("Spt_Qualifying/Spt_Phase/Lbl_Progress");
        gradeScore = uiPrefab.GetChildControl<UILabelEx>("Spt_Qualifying/Spt_Phase/Lbl_Integral");

        legendContainer = uiPrefab.GetChildControl<Transform>("Spt_Qualifying/Spt_Legend").gameObject;
        legendScore = uiPrefab.GetChildControl<UILabelEx>("Spt_Qualifying/Spt_Legend/Lbl_Integral");
        legendRank = uiPrefab.GetChildControl<UILabelEx>("Spt_Qualifying/Spt_Legend/Lbl_Rank");

        challenge = uiPrefab.GetChildControl<UIButton>("Btn_Open");
        EventDelegate.Add(challenge.onClick, CheckFight);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // The handlers are registered before the query is sent, so its reply reaches
        // S0ba0_LadderArenaInfo. Each registration has a matching Unregister with the same
        // delegate in OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 160, S0ba0_LadderArenaInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 161, S0ba1_UpdatePlayerLadderInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 162, S0ba2_UpdateLadderSeasonInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 167, S0ba7_UpdateSelectFreeCard);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 176, S0bb0_GetLadderTeamList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 177, S0bb1_SaveLadderTeamList);

        PluginSingleton<LadderArenaMgr>.Instance.Send_QueryLadderArenaInfo();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.arena_team);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // This draws from whatever LadderArenaMgr holds now; the server replies redraw it later.
        RefreshGradeInfo();
        CheckFreeCardCount();
        RefreshTeamList();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        // Clearing the sort toggle makes the window reopen in battle view.
        sorting.value = false;
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 160, S0ba0_LadderArenaInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 161, S0ba1_UpdatePlayerLadderInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 162, S0ba2_UpdateLadderSeasonInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 167, S0ba7_UpdateSelectFreeCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 176, S0bb0_GetLadderTeamList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 177, S0bb1_SaveLadderTeamList);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    /// <summary>
    /// If neither mode toggle is on, challenge.isEnabled keeps its previous value.
    /// </summary>
    private void RefreshSeasonState()
    {
        if (relaxedMode.value)
        {
            challenge.isEnabled = null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0].recordBattle[0] &&
                                  null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1].recordBattle[0] &&
                                  null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2].recordBattle[0] &&
                                  false == sorting.value;
        }
        else if (arenaMode.value)
        {
            challenge.isEnabled = PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.state == 1 &&
                                  null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0].recordBattle[0] &&
                                  null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1].recordBattle[0] &&
                                  null != PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2].recordBattle[0] &&
                                  false == sorting.value;
        }

        // 天梯赛结束
        if (PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.state == 0)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$Win_WorldBoss_FightcEndTip"), OnReturn);
        }
    }

    private void RefreshGradeInfo()
    {
        totalWin.text = PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.totalWin.ToString();
        // gradeProgress packs grade and progress together: grade = value / 10000 + 1, and the
        // remainder over 10000 is the fill. Example: 23500 gives grade 3 and fill 0.35, shown as
        // "35%". A grade at or past the count of ladderGrade entries switches to the legend view
        // instead.
        var curGrade = PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.gradeProgress / 10000 + 1;
        if (curGrade >= RefLadderGrade.ladderGrade.Count)
        {
            gradeContainer.SetActive(false);
            legendContainer.SetActive(true);
            legendScore.text = GameMessage.GetLang("$Win_TeamArena_Record") +  PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.score.ToString();
            var ranking = PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.ranking;
            // A ranking of zero or less shows the out-of-rank text instead of a number.
            legendRank.text = ranking <= 0 ? GameMessage.GetLang("Rank_OutRan") : GameMessage.GetLang("$Win_ArenaPrepare_Ranking") + ranking.ToString();
        }
        else
        {
            gradeContainer.SetActive(true);
            legendContainer.SetActive(false);
            var refGrade = RefLadderGrade.GetLadderGrade(curGrade);
            grade.text = refGrade.GetName();
            RefIcon.SetSprite(gradeIcon, refGrade.Icon);
            // The material is loaded by name plus ".mat". When the load returns null, the texture
            // keeps its previous image.
            var mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(refGrade.Material + ".mat");
            if (mat != null)
            {
                gradeTex.mainTexture = mat.mainTexture;
            }
            var curGradeProgress = PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.gradeProgress - (curGrade - 1) * 10000;
            progress.fillAmount = curGradeProgress / 10000f;
            proValue.text = GameMessage.GetLang("$Win_Guild_LevelT") + ":" + string.Format("{0:P0}", progress.fillAmount);
            gradeScore.text = GameMessage.GetLang("$Win_TeamArena_Record") + PluginSingleton<LadderArenaMgr>.Instance.ladderInfo.score.ToString();
        }
    }

    /// <summary>
    /// The free-card picker opens while fewer cards are picked than LadderArenaFreeCount and
    /// nextFreeCard still has options. This runs on open, on the arena info reply and on each
    /// free-card update, so the picker keeps reopening until the count is reached.
    /// </summary>
    private void CheckFreeCardCount()
    {
        int hasFreeCardCount = PluginSingleton<LadderArenaMgr>.Instance.selectFreeCard.Count;
        if (hasFreeCardCount < PluginSingleton<GeneralDefine>.Instance.LadderArenaFreeCount
            && PluginSingleton<LadderArenaMgr>.Instance.nextFreeCard.Count > 0)
        {
            TeamArenaChooseWindow.Open();
        }
    }

    /// <summary>
    /// This needs ladderTeamList to hold at least as many teams as teamList. SortPointTeam already
    /// calls RefreshSeasonState, so the call after it runs the check a second time.
    /// </summary>
    private void RefreshTeamList()
    {
        for (int i = 0; i < teamList.Length; i++)
        {
            teamList[i].SetGroupValue(PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[i]);
        }

        SortPointTeam();
        RefreshSeasonState();
    }

    private void SortPointTeam()
    {
        if (sorting.value)
        {
            for (int i = 0; i < teamList.Length; i++)
            {
                teamList[i].ChangeViewMode(ViewMode.Sort);
            }
        }
        else
        {
            for (int i = 0; i < teamList.Length; i++)
            {
                teamList[i].ChangeViewMode(ViewMode.Battle);
            }
        }

        RefreshSeasonState();
    }

    /// <summary>
    /// The rotate tween plays on every group, and only while sort view is active.
    /// </summary>
    public void RotateSort()
    {
        if (sorting.value)
        {
            for (int i = 0; i < teamList.Length; i++)
            {
                teamList[i].rotateSort.PlayForward();
            }
        }
    }

    /// <summary>
    /// If any of the three teams reports not full, a prompt appears: Cancel does nothing and Accept
    /// starts the fight. Full teams start the fight directly.
    /// </summary>
    private void CheckFight()
    {
        if (PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0].CheckTeamNotFull() ||
            PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1].CheckTeamNotFull() ||
            PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2].CheckTeamNotFull())
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringNotFull"), GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, BeginFight);
        }
        else
        {
            BeginFight();
        }
    }

    /// <summary>
    /// The round counter, damage log and give-up flag are reset before searching. The search sends
    /// 1 for leisure and 2 for ranked. Ranked is refused with LadderArena_Calculate when less than
    /// 10 minutes remain before endTime, compared against local DateTime.Now. If neither toggle is
    /// on, nothing is sent.
    /// </summary>
    private void BeginFight()
    {
        Singleton<ArenaCombatMgr>.Instance.fightRound = 1;
        PluginSingleton<LadderArenaMgr>.Instance.damageRecordList.Clear();
        PluginSingleton<LadderArenaMgr>.Instance.giveUp = false;
        if (relaxedMode.value)
        {
            Singleton<ArenaCombatMgr>.Instance.Send_BeginSearchLadderOpponent(1);
        }
        else if (arenaMode.value)
        {
            if ((PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.endTime - DateTime.Now).TotalMinutes < 10)
            {
                GameMessage.ShowMessage("LadderArena_Calculate");
                return;
            }

            Singleton<ArenaCombatMgr>.Instance.Send_BeginSearchLadderOpponent(2);
        }
    }

    #region Listener

    /// <summary>
    /// The arena info reply redraws the season state and grade, and rechecks free cards.
    /// </summary>
    private void S0ba0_LadderArenaInfo(NetworkPacket _msg)
    {
        RefreshSeasonState();
        RefreshGradeInfo();
        CheckFreeCardCount();
    }

    private void S0ba1_UpdatePlayerLadderInfo(NetworkPacket _msg)
    {
        RefreshGradeInfo();
    }

    private void S0ba2_UpdateLadderSeasonInfo(NetworkPacket _msg)
    {
        RefreshSeasonState();
    }

    private void S0ba7_UpdateSelectFreeCard(NetworkPacket _msg)
    {
        CheckFreeCardCount();
    }

    private void S0bb0_GetLadderTeamList(NetworkPacket _msg)
    {
        RefreshTeamList();
    }

    /// <summary>
    /// Both the get and the save replies redraw the team list, so a save sent from
    /// TeamArenaTeamWindow updates this screen.
    /// </summary>
    private void S0bb1_SaveLadderTeamList(NetworkPacket _msg)
    {
        RefreshTeamList();
    }

    #endregion
}
