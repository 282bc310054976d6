/*
 * Looks up each widget of the team window by its path under uiPrefab, stores it in the window's
 * fields and attaches click or change handlers, all within one initialisation override. Node names
 * are 1-based while the arrays are 0-based, so index i binds node i+1. How many slots each group
 * binds comes from BattleSitCount, MaxNum - 1, MaxCheerCount and the lengths of the toggle and
 * enemy arrays, so each array must be at least that long and the prefab must hold a node for every
 * index. EventDelegate.Set replaces any delegate already on that event instead of adding one.
 */
using UnityEngine;

public partial class CardTeamWindow : BaseWindowWrapper<CardTeamWindow>
{
    /// <summary>
    /// Binds the team window's widgets: the battle, reserve and cheer slots with their fate lights
    /// and lock labels, the captain skill and power, the card list on the right with its camp
    /// toggles, the view toggles (team, cheer, formation view, friend leader), the formation
    /// avatars, the enemy team of the honor mode and the hire lists.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        // Runs the base window setup before any widget here is looked up.
        base.OnInitUIControlLogic();

        buttonBack = uiPrefab.GetChildControl<UIButton>("Btn_Back");
        EventDelegate.Set(buttonBack.onClick, CloseHandle);
        buttonRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(buttonRule.onClick, () => { BaseWindowWrapper<CardTeamRuleWindow>.Open(); });
        saveTeam = uiPrefab.GetChildControl<UIButton>("Btn_Save");
        // The save button closes through CloseEvent, while the back button uses CloseHandle.
        EventDelegate.Set(saveTeam.onClick, CloseEvent);
        captainSkill = uiPrefab.GetChildControl<UILabelEx>("Team/Lbl_CaptainSkill");
        powerValue = uiPrefab.GetChildControl<UILabelEx>("Team/Lbl_Power");
        teamTitle1 = uiPrefab.GetChildControl<UILabelEx>("Team/Lbl_Title1");
        teamTitle2 = uiPrefab.GetChildControl<UILabelEx>("Team/Lbl_Title2");

        for (int i = 0; i < BattleSitCount; i++)
        {
            battlePosition[i] = uiPrefab.GetChildControl<Transform>(string.Format("Team/Battle{0}", i + 1));
            battleFateList[i] = new UIFateLightGroup();
            battleFateList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("Team/Battle{0}/Fate", i + 1)).gameObject);
            unlockBattle[i] = uiPrefab.GetChildControl<UILabelEx>(string.Format("Team/Battle{0}/Lbl_OpenLevel", i + 1));
            // The lock label shows the level at which the 1-based battle position opens, taken
            // from RefTeamexp.
            unlockBattle[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }
        // One loop binds reserve slots, fate lights, lock labels, buff labels and formation-view
        // reserve avatars together, so all those arrays need MaxNum - 1 entries.
        for (int i = 0; i < MaxNum - 1; i++)
        {
            reservePosition[i] = uiPrefab.GetChildControl<Transform>(string.Format("Team/Reserve{0}", i + 1));
            reserveFateList[i] = new UIFateLightGroup();
            reserveFateList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("Team/Reserve{0}/Fate", i + 1)).gameObject);
            unlockReserve[i] = uiPrefab.GetChildControl<UILabelEx>(string.Format("Team/Reserve{0}/Lbl_OpenLevel", i + 1));
            buffListView[i] = uiPrefab.GetChildControl<UILabelEx>(string.Format("Team/Lbl_Buff{0}", i + 1));
            reserveAvatarList[i] = uiPrefab.GetChildControl<UISprite>(string.Format("BattleView/Reserve/Spt_Avatar{0}", i + 1));
        }

        cheerGroup = uiPrefab.GetChildControl<TweenPosition>("Cheer");
        for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.MaxCheerCount; i++)
        {
            cheerPosition[i] = uiPrefab.GetChildControl<Transform>(string.Format("Cheer/Cheer{0}", i + 1));
            unlockCheer[i] = new UnlockCheerGroup();
            unlockCheer[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("Cheer/Cheer{0}/Lock", i + 1)).gameObject);
            // The unlock condition is looked up with the 0-based index, while the node path uses
            // i+1: index 0 binds Cheer1 with condition 0.
            unlockCheer[i].SetGroupValue(RefCheerCondition.GetCheerCondition(i));
        }
        cheerStarNum = uiPrefab.GetChildControl<UILabelEx>("Cheer/Lbl_StarNum");
        cheerStarProgress = uiPrefab.GetChildControl<UIProgressBar>("Cheer/Pgb_Star");
        cheerBuffDesc = uiPrefab.GetChildControl<UILabelEx>("Cheer/Lbl_StarBuff");
        starBuffRule = uiPrefab.GetChildControl<UIButton>("Cheer/Btn_StarRule");
        // The method group Open is passed directly as the click callback.
        EventDelegate.Set(starBuffRule.onClick, BaseWindowWrapper<StarBuffViewWindow>.Open);
        cheerLocked = uiPrefab.GetChildControl<Transform>("Cheer/Locked").gameObject;
        cheerUnlockLevel = uiPrefab.GetChildControl<UILabelEx>("Cheer/Locked/Lbl_UnlockLevel");

        tgeTable = uiPrefab.GetChildControl<UITable>("Tge_Table");
        toggleTeam = uiPrefab.GetChildControl<UIToggle>("Tge_Table/Tge_Team");
        EventDelegate.Set(toggleTeam.onChange, ChangeToTeam);
        toggleCheer = uiPrefab.GetChildControl<UIToggle>("Tge_Table/Tge_Cheer");
        EventDelegate.Set(toggleCheer.onChange, ChangeToCheer);
        tgeTeamView = uiPrefab.GetChildControl<UIToggle>("Tge_Table/Tge_TeamView");
        EventDelegate.Set(tgeTeamView.onChange, ChangeToBattlView);
        tgeFriendLeader = uiPrefab.GetChildControl<UIToggle>("Tge_Table/Tge_FriendLeader");
        EventDelegate.Set(tgeFriendLeader.onChange, ChangeToMercenary);

        // Builds one avatar array of BattleSitCount per stand row; string.Format writes the enum's
        // name, so Before with i = 0 gives "BattleView/Before/Spt_Avatar1".
        StandType[] stands = { StandType.Before, StandType.Middle, StandType.After };
        foreach (StandType stand in stands)
        {
            UISprite[] avatars = new UISprite[BattleSitCount];
            for (int i = 0; i < BattleSitCount; i++)
                avatars[i] = uiPrefab.GetChildControl<UISprite>(string.Format("BattleView/{0}/Spt_Avatar{1}", stand, i + 1));
            battleAvatarMap[stand] = avatars;
        }
        sptguardian = uiPrefab.GetChildControl<UISprite>("BattleView/Spt_Guardian");
        // Assigning onClick replaces any earlier listener; the clicked GameObject is ignored.
        UIEventListener.Get(sptguardian.gameObject).onClick = go => OnSpGuardianClick();
        sptGuardianLock = uiPrefab.GetChildControl<UISprite>("BattleView/Spt_Guardian/Spt_Lock");

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        // Clicking an item in the card list calls AddCardToTeam; the wrap enter and leave
        // callbacks and the sort order are set before any item is shown.
        cardListView.ItemClickEvent = AddCardToTeam;
        cardListView.ItemWrapEnterEvent = EnterListView;
        cardListView.ItemWrapOutEvent = OutListView;
        cardListView.Sort = CardInfo.CompareCard;
        // The list's panel is registered in subUIPanels together with the window's other
        // sub-panels.
        subUIPanels.Add(cardListView.cardListPanel);
        sptListBg = uiPrefab.GetChildControl<UISprite>("UISv_CardList/Spt_Bg");

        // The order of this array fixes which handler each toggle gets: Tge_Camp0 gets
        // ToggleTeamHandle, Tge_Camp1 ToggleSeaHandle, and so on, so it must match the toggle
        // order in the prefab.
        EventDelegate.Callback[] campHandles = { ToggleTeamHandle, ToggleSeaHandle, ToggleForestHandle, ToggleFlameHandle, ToggleGroundHandle };
        for (int i = 0; i < toggleViewList.Length; i++)
        {
            toggleViewList[i] = uiPrefab.GetChildControl<UIToggle>(string.Format("Tge_Camp/Tge_Camp{0}", i));
            EventDelegate.Set(toggleViewList[i].onChange, campHandles[i]);
        }

        enemyGo = uiPrefab.GetChildControl<Transform>("Enemy").gameObject;
        enemyPlayerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Enemy/Group_Player").gameObject);
        // The counts come from the enemy arrays' lengths; node names are again 1-based.
        for (int i = 0; i < enemyBattlePosition.Length; i++)
            enemyBattlePosition[i] = uiPrefab.GetChildControl<Transform>(string.Format("Enemy/Battle{0}", i + 1));
        for (int i = 0; i < enemyReservePosition.Length; i++)
            enemyReservePosition[i] = uiPrefab.GetChildControl<Transform>(string.Format("Enemy/Reserve{0}", i + 1));
        lblEnemyBattlePower = uiPrefab.GetChildControl<UILabel>("Enemy/Lbl_Power");
        btnFightHonor = uiPrefab.GetChildControl<UIButton>("Enemy/Btn_Fight");
        EventDelegate.Set(btnFightHonor.onClick, OnFightHonorClick);

        // The friend-leader widgets are set up last, after every other widget has been bound.
        InitFriendLeader();
    }
}
