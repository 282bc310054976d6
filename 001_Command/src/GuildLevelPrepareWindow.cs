/*
 * Prepares a guild dungeon level: the player picks a team and reviews the enemy waves against a
 * countdown. OpenGuildLevelPrepare stores the level, skips the waves whose mobs are all at zero
 * HP, sets a deadline from the level's prepare time and opens the window. OnOpen draws the level
 * text, the wave and empty seats and hooks CutDownTime to the per-frame update, which calls
 * OnReturn once the deadline passes. A click on a card in either list goes through AddCardToTeam,
 * and SetBattleView and SetReserveView keep the shared guild team record, the seat views, the
 * check marks and the greyed portraits in step. BeginFight checks energy and asks for confirmation
 * when a mercenary is hired or the team is not full, then sends the fight request.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;
using System;
using System.Linq;

public class GuildLevelPrepareWindow : BaseWindowWrapper<GuildLevelPrepareWindow>
{
    UIButton buttonClose;

    UIButton beginFight;
    UILabelEx prepareTime;
    UILabelEx costEnergy;

    UILabelEx levelName;
    UILabelEx levelIntroduce;

    /// <summary>
    /// Four enemy slots for the shown wave; RefreshMobList fills them from the right end.
    /// </summary>
    GuildMobGroup[] mobListView = new GuildMobGroup[4];
    UIButton changeLeft;
    UIButton changeRight;

    /// <summary>
    /// Seat anchors and the card groups placed on them; a null entry in battleList or reserveList
    /// means that seat is empty.
    /// </summary>
    Transform[] battlePosList = new Transform[4];
    UITeamCardGroup[] battleList = new UITeamCardGroup[4];
    Transform[] reservePosList = new Transform[3];
    UITeamCardGroup[] reserveList = new UITeamCardGroup[3];

    UIToggle toggleCardList;
    UILabelEx noneTips;
    WrapCardListViewer<UITeamCardGroup> selfCardList = new WrapCardListViewer<UITeamCardGroup>();
    WrapCardListViewer<UIMercenaryCardGroup> otherCardList = new WrapCardListViewer<UIMercenaryCardGroup>();

    /// <summary>
    /// Set only by OpenGuildLevelPrepare, and most methods here read it without a null check, so
    /// the window must be opened through that method.
    /// </summary>
    GuildLevelInfo levelInfo;
    /// <summary>
    /// Position in the enumeration order of levelInfo.mobList.Values, not a key of that collection.
    /// </summary>
    int waveIndex = 0;
    DateTime dueTime;



    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, OnReturn);

        beginFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        EventDelegate.Add(beginFight.onClick, BeginFight);

        prepareTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        costEnergy = uiPrefab.GetChildControl<UILabelEx>("Btn_Fight/Lbl_Cost");

        levelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelName");
        levelIntroduce = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");

        #region 波数敌人相关控件
        for (int i = 0; i < mobListView.Length; ++i)
        {
            mobListView[i] = new GuildMobGroup();
            mobListView[i].InitGroup(uiPrefab.GetChildControl<Transform>("Monster/UISpr_Role_" + i).gameObject);
        }

        changeLeft = uiPrefab.GetChildControl<UIButton>("Monster/Btn_Left");
        EventDelegate.Add(changeLeft.onClick, ChangeLeft);
        changeRight = uiPrefab.GetChildControl<UIButton>("Monster/Btn_Right");
        EventDelegate.Add(changeRight.onClick, ChangeRight);
        #endregion

        #region 编队相关
        // Each seat label names the team level at which seat i+1 opens; ResetTeamData decides
        // whether it is visible.
        for (int i = 0; i < 4; ++i)
        {
            battleList[i] = null;
            string rolePath = string.Format("RoleList/UISpr_Role_{0}", i);
            Transform seatTransform = uiPrefab.GetChildControl<Transform>(rolePath);
            battlePosList[i] = seatTransform;
            UILabelEx openLevel = uiPrefab.GetChildControl<UILabelEx>(rolePath + "/Lbl_OpenLevel");
            openLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        for (int i = 0; i < 3; ++i)
        {
            reserveList[i] = null;
            string rolePath = string.Format("FriendList/UISpr_Role_{0}", i);
            Transform seatTransform = uiPrefab.GetChildControl<Transform>(rolePath);
            reservePosList[i] = seatTransform;
            UILabelEx openLevel = uiPrefab.GetChildControl<UILabelEx>(rolePath + "/Lbl_OpenLevel");
            openLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }
        #endregion

        #region 卡牌列表
        toggleCardList = uiPrefab.GetChildControl<UIToggle>("Tge_CallFriend");
        EventDelegate.Add(toggleCardList.onChange, ChangeCardList);
        noneTips = uiPrefab.GetChildControl<UILabelEx>("UISv_CardList/Lbl_NoneTip");

        selfCardList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/PanelSelf"));
        otherCardList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/PanelOther"));
        selfCardList.viewCardType = OwnCardType.OwnSelf;
        otherCardList.viewCardType = OwnCardType.OwnOther;

        // Both lists share one click handler, so clicking a seated card removes it and clicking
        // any other card tries to add it.
        selfCardList.ItemClickEvent = AddCardToTeam;
        otherCardList.ItemClickEvent = AddCardToTeam;
        selfCardList.ItemWrapEnterEvent = SelfEnterListView;
        otherCardList.ItemWrapEnterEvent = MercenaryEnterListView;

        // PredicateCampCard is the filter both lists apply to their cards.
        selfCardList.Predicate = PredicateCampCard;
        otherCardList.Predicate = PredicateCampCard;
        // Own cards use CompareCard and mercenaries use ComparePower, so the two lists are ordered
        // differently.
        selfCardList.Sort = CardInfo.CompareCard;
        otherCardList.Sort = CardInfo.ComparePower;

        subUIPanels.Add(selfCardList.cardListPanel);
        subUIPanels.Add(otherCardList.cardListPanel);
        #endregion
    }


    /// <summary>
    /// Returns true for a mercenary that is already hired or whose level is above the player's team
    /// level. It also returns true for any card whose camp differs from the level's UseCampType,
    /// unless that type is None. Because &amp;&amp; binds tighter than ||, the camp check is one
    /// whole term. Example: UseCampType None and an own card gives false.
    /// </summary>
    bool PredicateCampCard(CardInfo obj)
    {
        var result = false;
        if (obj is MercenaryCard)
        {
            result = (obj as MercenaryCard).hired > 0 || obj.level > PlayerInforMgr.Instance.playerInfo.teamLevel;
        }

        return result || levelInfo.levelData.UseCampType != CampType.None && obj.cardData.CampType != levelInfo.levelData.UseCampType;
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // A server INIT_GUILD packet redraws the level info; OnPreClose unregisters the same
        // handler.
        ProtolHandler.Instance.RegisterHandler((short)ServiceType.GuildLevelService, (short)GuildLevelService_oc.INIT_GUILD, RefreshLevelInfo);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        selfCardList.RefreshListView();
        otherCardList.RefreshListView();

        #region 编队相关
        toggleCardList.value = false;
        ChangeCardList();

        // RefreshLevelInfo never reads its packet, so a default one is enough here; the call also
        // starts the countdown.
        RefreshLevelInfo(default(NetworkPacket));
        RefreshMobList();
        ResetTeamData();
        #endregion

        // Routes the global return action to this window while it is open.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        ProtolHandler.Instance.UnregisterHandler((short)ServiceType.GuildLevelService, (short)GuildLevelService_oc.INIT_GUILD, RefreshLevelInfo);

        // Stops the countdown however the window closes, not only through OnReturn.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void OnReturn()
    {
        base.OnReturn();

        // Unhooked before the exit request so that an expired countdown does not call OnReturn
        // again on later frames.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        GuildDungeonMgr.Instance.Send_ExitGuildLevel(levelInfo.dungeonLevelData.ID);
    }

    void CutDownTime()
    {
        // Negative once the deadline has passed; the label is still drawn before the window
        // returns.
        double totalSeconds = dueTime.Subtract(DateTime.Now).TotalSeconds;
        prepareTime.text = TimeUtil.SecondsToTime_One(totalSeconds);
        if (totalSeconds <= 0)
        {
            OnReturn();
        }
    }

    /// <summary>
    /// Hides the left arrow on the first wave and the right arrow on the last. It then walks the
    /// waves up to waveIndex and right-aligns that wave's mobs. Example: a wave of 2 mobs puts
    /// cur[1] in slot 3 and cur[0] in slot 2, and clears slots 1 and 0. A wave of more than four
    /// shows only its last four. If waveIndex is past the last wave, no wave matches and the slots
    /// keep their current contents.
    /// </summary>
    void RefreshMobList()
    {
        changeLeft.gameObject.SetActive(waveIndex > 0);
        changeRight.gameObject.SetActive(waveIndex < levelInfo.mobList.Count - 1);

        int i = 0;
        foreach (var cur in levelInfo.mobList.Values)
        {
            if (i == waveIndex)
            {
                int num = Mathf.Min(cur.Count, mobListView.Length);
                for (int j = 0; j < num; ++j)
                {
                    int index = mobListView.Length - 1 - j;
                    int u = cur.Count - 1 - j;
                    // The second argument marks the boss, the mob whose ID equals the level's
                    // BossID.
                    mobListView[index].SetGroupValue(cur[u], cur[u].mobData.ID == levelInfo.levelData.BossID);
                }
                for (int k = num; k < mobListView.Length; ++k)
                {
                    int index = mobListView.Length - 1 - k;
                    mobListView[index].SetGroupValue(null, false);
                }
                break;
            }
            i++;
        }
    }

    /// <summary>
    /// Empties every seat, which writes null into the guild team record for each one. It shows the
    /// open-level label only on seats the player has not unlocked. The loops use !=, so the
    /// unlocked counts must lie from 0 to 4 battle seats and from 0 to 3 reserve seats.
    /// </summary>
    void ResetTeamData()
    {
        int curNumber = PlayerInforMgr.Instance.GetTotalBattleNumber();
        for (int i = 0; i != curNumber; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        for (int i = curNumber; i < 4; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }

        int curReserve = PlayerInforMgr.Instance.GetTotalLittleFriend();
        for (int i = 0; i != curReserve; ++i)
        {
            SetReserveView(i, null);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        for (int i = curReserve; i < 3; ++i)
        {
            SetReserveView(i, null);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// No bounds check here; RefreshMobList hides each arrow at its end of the wave list.
    /// </summary>
    void ChangeLeft()
    {
        waveIndex--;
        RefreshMobList();
    }

    void ChangeRight()
    {
        waveIndex++;
        RefreshMobList();
    }

    /// <summary>
    /// When the toggle is on, the mercenary list fades in and the own list fades out over 0.35
    /// seconds; when it is off, the reverse. The tip appears only when the visible list has no
    /// items.
    /// </summary>
    void ChangeCardList()
    {
        float viewSide = toggleCardList.value ? 0 : 1;
        float viewOther = 1 - viewSide;
        TweenAlpha.Begin(selfCardList.cardListPanel.gameObject, 0.35f, viewSide);
        TweenAlpha.Begin(otherCardList.cardListPanel.gameObject, 0.35f, viewOther);

        if (toggleCardList.value && otherCardList.wrapData.Count <= 0)
        {
            noneTips.text = "$Win_GuildLevelPrepare_IfNo2";
        }
        else if (!toggleCardList.value && selfCardList.wrapData.Count <= 0)
        {
            noneTips.text = "$Win_GuildLevelPrepare_IfNo1";
        }
        else
        {
            noneTips.text = string.Empty;
        }
    }

    /// <summary>
    /// Writes the record first, so the team data changes even when the view is unchanged. When the
    /// seat is empty it takes a pooled card, and when the seat is filled it reuses the existing
    /// group. Clearing the seat removes the check mark in both lists and returns the pooled object.
    /// Every call ends by re-greying the list portraits.
    /// </summary>
    void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        CardTeamMgr.Instance.guildTeam.recordBattle[_index] = _card;
        UITeamCardGroup teamMember = battleList[_index];

        if (_index == 0)
        {
            // Seat 0 alone decides whether the fight button is enabled.
            beginFight.isEnabled = _card != null;
        }

        if (_card != null)
        {
            if (teamMember == null)
            {
                teamMember = new UITeamCardGroup();
                teamMember.InitGroup(CardPoolManager.Instance.RequireCard(battlePosList[_index].gameObject, true));
            }

            // _group is the clicked list item; it is marked as selected.
            if (_group != null)
                _group.SetCheckSprite("SelectIcon");

            teamMember.SetCardGroupValue(_card);
            // Clicking the seated card clears this seat.
            teamMember.SetOnClickCall(delegate() { SetBattleView(_index, null); });
        }
        else
        {
            if (teamMember != null)
            {
                selfCardList.SetCheckSprite(teamMember.card, string.Empty);
                otherCardList.SetCheckSprite(teamMember.card, string.Empty);
                CardPoolManager.Instance.Recycle(teamMember.parent);
                teamMember.SetCardGroupValue(null);
                teamMember = null;
            }
        }


        battleList[_index] = teamMember;

        CheckTeamMembers();
    }

    /// <summary>
    /// Works the same way as SetBattleView for the reserve seats, but never touches the fight
    /// button.
    /// </summary>
    void SetReserveView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        CardTeamMgr.Instance.guildTeam.recordReserve[_index] = _card;
        UITeamCardGroup teamMember = reserveList[_index];

        if (_card != null)
        {
            if (teamMember == null)
            {
                teamMember = new UITeamCardGroup();
                teamMember.InitGroup(CardPoolManager.Instance.RequireCard(reservePosList[_index].gameObject, true));
            }

            if (_group != null)
                _group.SetCheckSprite("SelectIcon");

            teamMember.SetCardGroupValue(_card);
            teamMember.SetOnClickCall(delegate() { SetReserveView(_index, null); });
        }
        else
        {
            if (teamMember != null)
            {
                selfCardList.SetCheckSprite(teamMember.card, string.Empty);
                otherCardList.SetCheckSprite(teamMember.card, string.Empty);
                CardPoolManager.Instance.Recycle(teamMember.parent);
                teamMember.SetCardGroupValue(null);
                teamMember = null;
            }
        }


        reserveList[_index] = teamMember;

        CheckTeamMembers();
    }

    /// <summary>
    /// Greys the items in the visible range (FirstItemIndex up to LastItemIndex, exclusive) whose
    /// card matches a team member. Every mercenary item is greyed once any mercenary is in the
    /// team.
    /// </summary>
    void CheckTeamMembers()
    {
        for (int i = selfCardList.wrapGrid.FirstItemIndex; i < selfCardList.wrapGrid.LastItemIndex; ++i)
        {
            UITeamCardGroup cardGroup = selfCardList.wrapCardList[i];
            cardGroup.portraitSprite.color = CardTeamMgr.Instance.guildTeam.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
        }

        var mercenary = CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard();
        for (int i = otherCardList.wrapGrid.FirstItemIndex; i < otherCardList.wrapGrid.LastItemIndex; ++i)
        {
            UITeamCardGroup cardGroup = otherCardList.wrapCardList[i];
            cardGroup.portraitSprite.color = mercenary != null || CardTeamMgr.Instance.guildTeam.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// Checks in a fixed order. If a card with the same sId is seated, it is removed and nothing
    /// else happens. Next the card is rejected if a card with the same data ID is already in the
    /// team. A mercenary is then rejected if one is already in the team or if it is already hired.
    /// The card takes the first free unlocked battle seat, then the first free reserve seat.
    /// Example: three unlocked battle seats with seats 0 and 1 filled place the card in seat 2.
    /// </summary>
    void AddCardToTeam(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        for (int j = 0; j != PlayerInforMgr.Instance.GetTotalBattleNumber(); ++j)
        {
            if ((battleList[j] != null) && (battleList[j].sid == _card.sId))
            {
                SetBattleView(j, null);
                return;
            }
        }
        for (int j = 0, max = PlayerInforMgr.Instance.GetTotalLittleFriend(); j != max; ++j)
        {
            if (reserveList[j] != null && reserveList[j].sid == _card.sId)
            {
                SetReserveView(j, null);
                return;
            }
        }

        if (CardTeamMgr.Instance.guildTeam.IsExistTeamByRefID(_card.cardData.ID))
        {
            GameMessage.ShowMessage("WaringSameCard");
            return;
        }

        if (_card is MercenaryCard)
        {
            MercenaryCard mercenaryCard = _card as MercenaryCard;
            if (CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard() != null)
            {
                GameMessage.ShowMessage("WaringMercenaryFull");
                return;
            }
            else if (mercenaryCard.hired >= 1)
            {
                GameMessage.ShowMessage("WaringMercenaryHired");
                return;
            }
        }

        for (int j = 0; j != PlayerInforMgr.Instance.GetTotalBattleNumber(); ++j)
        {
            if (battleList[j] == null)
            {
                SetBattleView(j, _card, _cardGroup);
                return;
            }
        }

        for (int j = 0, max = PlayerInforMgr.Instance.GetTotalLittleFriend(); j != max; ++j)
        {
            if (reserveList[j] == null)
            {
                SetReserveView(j, _card, _cardGroup);
                return;
            }
        }

        GameMessage.ShowMessage("WaringFull");
    }

    /// <summary>
    /// Runs when a recycled item scrolls into view, so the check mark and the grey are applied
    /// again for its new card.
    /// </summary>
    void SelfEnterListView(UITeamCardGroup _group, CardInfo _card, int _index)
    {
        _group.SetCheckSprite(CardTeamMgr.Instance.guildTeam.IsExistTeamBySid(_card.sId) ? "SelectIcon" : string.Empty);
        _group.portraitSprite.color = CardTeamMgr.Instance.guildTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
    }

    void MercenaryEnterListView(UIMercenaryCardGroup _group, CardInfo _card, int _index)
    {
        MercenaryCard mercenaryCard = _card as MercenaryCard;
        _group.SetCheckSprite(CardTeamMgr.Instance.guildTeam.IsExistTeamBySid(_card.sId) ? "SelectIcon" : string.Empty);
        var mercenary = CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard();
        // Mercenaries are also greyed when already hired, which matches the rejection rules in
        // AddCardToTeam.
        _group.portraitSprite.color = mercenaryCard.hired >= 1 || mercenary != null || CardTeamMgr.Instance.guildTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
    }

    /// <summary>
    /// Stops early when energy is short. With a mercenary in the team, it asks the player to
    /// confirm the gold price, and the gold is checked only when they accept. Without one, a team
    /// that is not full needs confirmation. Only a full team with no mercenary sends the request
    /// directly; each branch returns so the request is never sent twice.
    /// </summary>
    void BeginFight()
    {
        if (!PlayerInforMgr.Instance.CheckCurrency(PrizeType.Activity, levelInfo.levelData.Energy, true))
        {
            return;
        }

        MercenaryCard mercenaryCard = CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard();
        if (mercenaryCard != null)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(

                GameMessage.GetLang("MercenaryGold", mercenaryCard.price, mercenaryCard.playerName, mercenaryCard.cardData.GetName()),
                GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("Accept"),
                delegate() { },
                delegate()
                {
                    if (PlayerInforMgr.Instance.CheckCurrency(PrizeType.Gold, mercenaryCard.price, true))
                    {
                        CombatMgr.Instance.Send_BeginFightGuildLevel(levelInfo.dungeonLevelData.ID, mercenaryCard);
                    }
                }
                );
            return;
        }
        else
        {
            if (CardTeamMgr.Instance.guildTeam.CheckTeamNotFull())
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                     GameMessage.GetLang("WaringNotFull"),
                     GameMessage.GetLang("Cancel"),
                     GameMessage.GetLang("Accept"),
                     delegate() { },
                     delegate()
                     {
                         // Looks up the mercenary again when the player accepts rather than when
                         // the prompt opens.
                         CombatMgr.Instance.Send_BeginFightGuildLevel(levelInfo.dungeonLevelData.ID, CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard());
                     }
                );
                return;
            }
        }

        CombatMgr.Instance.Send_BeginFightGuildLevel(levelInfo.dungeonLevelData.ID, CardTeamMgr.Instance.guildTeam.IsExistMercenaryCard());
    }



    /// <summary>
    /// Turns the energy cost red when the player's activity is below the level's Energy.
    /// </summary>
    void RefreshLevelInfo(NetworkPacket _msg)
    {
        levelName.text = levelInfo.levelData.GetName();
        levelIntroduce.text = levelInfo.levelData.GetIntro();

        prepareTime.text = TimeUtil.SecondsToTime_One(dueTime.Subtract(DateTime.Now).TotalSeconds);
        costEnergy.color = PlayerInforMgr.Instance.playerInfo.activity < levelInfo.levelData.Energy ? Color.red : Color.white;
        costEnergy.text = levelInfo.levelData.Energy.ToString();

        // Starts the per-frame countdown that OnPreClose and OnReturn remove.
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
    }

    /// <summary>
    /// A null level is ignored and the window stays closed. Waves are skipped while every mob in
    /// them has zero HP. Example: the first wave is all dead and the second has a mob with 5 HP, so
    /// waveIndex is 1. If every wave is dead, waveIndex equals the wave count.
    /// </summary>
    public void OpenGuildLevelPrepare(GuildLevelInfo _guildLevel)
    {
        if (_guildLevel == null)
        {
            return;
        }

        levelInfo = _guildLevel;

        waveIndex = 0;
        foreach (var curMob in _guildLevel.mobList.Values)
        {
            var isDead = true;
            for (int i = 0; i < curMob.Count; ++i)
            {
                if (curMob[i].curHp > 0)
                {
                    isDead = false;
                    break;
                }
            }
            if (isDead)
            {
                waveIndex++;
            }
            else
            {
                break;
            }
        }

        // The deadline is fixed now, so the countdown covers the time since the call, not since
        // the window became visible.
        dueTime = DateTime.Now.AddSeconds(_guildLevel.dungeonLevelData.PrepareTime);

        // levelInfo, waveIndex and dueTime are set before this call because OnOpen and
        // RefreshLevelInfo read them.
        WindowManager.Instance.OpenAndRecordAllOpen<GuildLevelPrepareWindow>(instance);
    }
}
