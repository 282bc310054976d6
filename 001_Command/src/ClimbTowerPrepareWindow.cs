/*
 * Shows the next endless or tower level before a fight and lets the player build the team for it.
 * entranceType picks whether level, buff and team data come from the endless or the tower
 * managers. OnOpen loads the level after the saved progress, and RefreshLevelInfoWindow fills the
 * title, buffs, monsters and team slots. A click in the card list runs AddCardToTeam, which fills
 * or empties slots through SetBattleView or SetReserveView. These write the shared CardTeamMgr
 * team record and keep pooled slot views and list marks in step. Closing saves the team, and the
 * fight button saves it and then sends the enter request.
 */
using System;
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

public class ClimbTowerPrepareWindow : BaseWindowWrapper<ClimbTowerPrepareWindow>
{
    /// <summary>
    /// Number of buff icon slots; RefreshEndlessLevelBuf shows at most this many buff ids and hides
    /// the rest.
    /// </summary>
    private const int Max_Buff_Count = 4;
    public UIBufGroup[] bufGroupList = new UIBufGroup[Max_Buff_Count];
    public UILabelEx lblLevelName;
    private UILabelEx levelIntroduce;
    public UISprite useElement;
    public EndlessMobGroup bossGroup;
    /// <summary>
    /// Three ordinary monster slots; RefreshMobList shows no more than this many of a level's
    /// monsters, while the boss has its own bossGroup.
    /// </summary>
    public EndlessMobGroup[] mobList = new EndlessMobGroup[3];
    /// <summary>
    /// Anchors for the four battle and three reserve slots, found by path in OnInitUIControlLogic;
    /// pooled card views are parented under them.
    /// </summary>
    private Transform[] battlePosList = new Transform[4];
    private Transform[] reservePosList = new Transform[3];
    /// <summary>
    /// Slot index to the card view shown there, or null for an empty slot; SetBattleView and
    /// SetReserveView keep these arrays matching the team record, and AddCardToTeam reads them to
    /// find free or occupied slots.
    /// </summary>
    private UITeamCardGroup[] battleList;
    private UITeamCardGroup[] reserveList;
    private UIButton beginFight;
    private UIButton btnClose;
    /// <summary>
    /// Scrolling list of the player's cards, wired in OnInitUIControlLogic to add or remove cards
    /// on click and to mark rows as they scroll into view.
    /// </summary>
    private WrapCardListViewer<UITeamCardGroup> cardListView = new WrapCardListViewer<UITeamCardGroup>();
    private UILabelEx[] lblPassRules = new UILabelEx[3];
    /// <summary>
    /// Chooses endless or tower data for every step after opening, so it has to be set before the
    /// window opens.
    /// </summary>
    public TowerEntranceType entranceType = TowerEntranceType.Endless;
    /// <summary>
    /// Level record resolved in OnOpen from the endless or tower entry; the refresh methods read it
    /// without a null check, which OnOpen's early returns make possible.
    /// </summary>
    private RefLevel currentLevel;
    private RefEndlessLevel refEndlessLevel;
    private RefLevelTower refLevelTower;
    /// <summary>
    /// Set in OnOpen to the endless team and read only by onCheckLeader.
    /// </summary>
    private CardTeamData endlessCard;

    /// <summary>
    /// Monster slot that adds a level label and a press tooltip to UIMobGroup.
    /// </summary>
    public class EndlessMobGroup : UIMobGroup
    {
        private UILabelEx lblCardlevel;
        private int showLevel;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblCardlevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
            // Hides the level label until a card with a positive CardLevel is set.
            ClearGroup();
        }

        public void SetGroupValue(RefCard _card, bool _boss, int _showLevel)
        {
            // The base overload fills the slot first; the level kept here is the one shown on the
            // label and in the tooltip, which need not equal the card's own CardLevel.
            SetGroupValue(_card, _boss);
            showLevel = _showLevel;
            if (_card == null)
            {
                return;
            }

            // CardLevel only decides whether the label appears; its text is showLevel, so a tower
            // monster with CardLevel 10 and ShowLevel 25 reads 25.
            if (_card.CardLevel > 0)
            {
                lblCardlevel.SetActive(true);
                lblCardlevel.text = showLevel.ToString();
            }

            // The tooltip handler is attached only once a card is present, since PressMob reads
            // that card.
            EventDelegate.Set(groupButton.onPress, PressMob);
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            lblCardlevel.SetActive(false);
        }

        private void PressMob()
        {
            // The tooltip title is the card name plus the leader suffix for the boss; the second
            // line is the localized level word followed by showLevel.
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, UIWidget.Pivot.Right, RefModel.GetModel(card.ModelID).GetIconID(), card.GetName() + (isBoss ? GameMessage.GetLang("TopLeader") : string.Empty), GameMessage.GetLang("Level") + showLevel, card.GetDescription());
            Singleton<ItemToolTips>.Instance.SetElement(card.ElementID);
        }

        public void Show(bool _show)
        {
            parent.gameObject.SetActive(_show);
        }
    }

    /// <summary>
    /// Buff icon slot that shows a tooltip while pressed and hides it on release.
    /// </summary>
    public class UIBufGroup : UIGroup
    {
        private UISprite sptPortrait;
        private UISprite sptBg;
        private RefEndlessStarSkill bufData;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // The UIEventTrigger supplies the press and release events used for the tooltip.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            sptPortrait = _parent.GetComponent<UISprite>();
            sptBg = _parent.GetChildControl<UISprite>("Spt_Edge");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            RefIcon.SetSprite(sptBg, string.Empty);
            RefIcon.SetSprite(sptPortrait, string.Empty);
        }

        public void SetGroupValue(RefEndlessStarSkill _bufData)
        {
            // A null record blanks both sprites instead of showing a buff.
            if (_bufData == null)
            {
                ClearGroup();
                return;
            }

            bufData = _bufData;
            RefIcon.SetSprite(sptBg, _bufData.GetBgIconId());
            RefIcon.SetSprite(sptPortrait, _bufData.GetIconId());

            // Set replaces earlier handlers, so refilling the slot does not stack tooltip calls.
            EventDelegate.Set(groupButton.onPress, PressLeaderSkill);
            EventDelegate.Set(groupButton.onRelease, ReleaseLeaderSkill);
        }

        private void PressLeaderSkill()
        {
            // Guards presses on a slot that has never received a buff.
            if (bufData == null)
            {
                return;
            }

            Singleton<ItemToolTips>.Instance.ShowItemTips(groupButton.gameObject, UIWidget.Pivot.Left, bufData.GetIconId(), bufData.GetName(), string.Empty, bufData.GetDesc());
        }

        private void ReleaseLeaderSkill()
        {
            Singleton<ItemToolTips>.Instance.HideToolTips();
        }

        public void Show(bool _show)
        {
            parent.SetActive(_show);
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        battleList = new UITeamCardGroup[4];
        reserveList = new UITeamCardGroup[3];

        // Labels start blank so nothing stale shows before OnOpen fills them.
        lblLevelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_TitleLevel");
        lblLevelName.text = string.Empty;
        levelIntroduce = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");
        levelIntroduce.text = string.Empty;
        useElement = uiPrefab.GetChildControl<UISprite>("Spt_Element");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        // Closing goes through onCheckLeader, which refuses to leave while the team has members
        // but no leader in slot 0.
        EventDelegate.Set(btnClose.onClick, new EventDelegate.Callback(onCheckLeader));

        for (int i = 0; i < Max_Buff_Count; i++)
        {
            // Slot i is bound to Buff/Spt_Buff_i, so the prefab needs Max_Buff_Count such
            // children.
            bufGroupList[i] = new UIBufGroup();
            string strBuffPath = string.Format("Buff/Spt_Buff_{0}", i);
            Transform transBuff = uiPrefab.GetChildControl<Transform>(strBuffPath);
            bufGroupList[i].InitGroup(transBuff.gameObject);
        }

        for (int i = 0; i < mobList.Length; i++)
        {
            if (i > 2)
            {
                break;
            }

            mobList[i] = new EndlessMobGroup();
            string path;
            path = string.Format("Monster/UISpr_Role_{0}", i);
            Transform transMobGroup = uiPrefab.GetChildControl<Transform>(path);
            mobList[i].InitGroup(transMobGroup.gameObject);
        }

        bossGroup = new EndlessMobGroup();
        bossGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Monster/UISpr_Role_Boss").gameObject);

        for (int i = 0; i < 4; i++)
        {
            string strBattlePath = string.Format("RoleList/UISpr_Role_{0}", i);
            Transform transBattle = uiPrefab.GetChildControl<Transform>(strBattlePath);
            battlePosList[i] = transBattle;
            UILabelEx lblOpenLevel = uiPrefab.GetChildControl<UILabelEx>(strBattlePath + "/Lbl_OpenLevel");
            // Each battle slot's lock label shows the level at which that 1-based position opens;
            // RefreshTeam later hides it on unlocked slots.
            lblOpenLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        for (int i = 0; i < 3; i++)
        {
            string strReservePath = string.Format("FriendList/UISpr_Role_{0}", i);
            Transform transReserve = uiPrefab.GetChildControl<Transform>(strReservePath);
            reservePosList[i] = transReserve;
            UILabelEx lblOpenLevel = uiPrefab.GetChildControl<UILabelEx>(strReservePath + "/Lbl_OpenLevel");
            // Same lock text for the reserve slots, using the little-friend opening levels.
            lblOpenLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }

        beginFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        EventDelegate.Set(beginFight.onClick, EnterTheFight);

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        // Clicks toggle a card in or out of the team, rows entering the view get their marks
        // refreshed, and PredicateCard filters which cards are listed.
        cardListView.ItemClickEvent = AddCardToTeam;
        cardListView.ItemWrapEnterEvent = EnterListView;
        cardListView.Predicate = PredicateCard;
        cardListView.Sort = CardInfo.CompareCard;
        subUIPanels.Add(cardListView.cardListPanel);
        for (int i = 0; i < 3; i++)
        {
            // Pass-rule labels are 1-based in the prefab paths: Lbl_PassRule1 to Lbl_PassRule3.
            this.lblPassRules[i] = this.uiPrefab.GetChildControl<UILabelEx>(string.Format("Lbl_LeveInfor/Lbl_PassRule{0}", i + 1));
        }

        // Hides every monster slot until a level is loaded.
        OnResetEvent();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Packet handlers and the return-key hook are added on each open and removed in
        // OnPreClose, so they act only while the window is up.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0540_QUERY_ENDLESS_INFO, OnS0540_QueryEndlessInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0580_QUERY_TOWER_INFO, OnS0580_QueryTowerInfo, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0540_QUERY_ENDLESS_INFO, OnS0540_QueryEndlessInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0580_QUERY_TOWER_INFO, OnS0580_QueryTowerInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        endlessCard = PluginSingleton<CardTeamMgr>.Instance.endlessTeam;
        if (entranceType == TowerEntranceType.Endless)
        {
            EndlessLevelInfo endlessInfo = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;
            // The level shown is the one after the saved progress, so currentLevel 7 loads entry
            // 8; if that entry does not exist the window stays unfilled.
            refEndlessLevel = RefEndlessLevel.GetRef(endlessInfo.data.currentLevel + 1);
            if (refEndlessLevel == null)
            {
                return;
            }

            currentLevel = RefLevel.GetRefLevel(refEndlessLevel.LevelID);
        }
        else
        {
            TowerLevelInfo towerInfo = Singleton<ActivityTowerMgr>.Instance.progressInfo;
            refLevelTower = RefLevelTower.GetRef(towerInfo.data.currentLevel + 1);
            // As in the endless branch, a missing tower level leaves the screen unfilled.
            if (refLevelTower == null)
            {
                return;
            }

            currentLevel = RefLevel.GetRefLevel(refLevelTower.LevelID);
        }

        // Both modes end in a RefLevel lookup; without it nothing is refreshed, so the refresh
        // methods can assume currentLevel is set.
        if (currentLevel == null)
        {
            return;
        }

        // The list is refreshed first, then the level screen, whose team refresh greys list rows
        // through CheckTeamMembers.
        cardListView.RefreshListView();
        RefreshLevelInfoWindow();

        // Tells the guide system that the prepare screen is open.
        WinMsg.SendMsg(WinMsgType.GUIDESCENARIO, new object[]
        {
           "EndlessPrepare"
        });
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Closing saves the active team with a no-op callback, so slot changes persist even when
        // no fight is started.
        if (entranceType == TowerEntranceType.Endless)
        {
            PluginSingleton<CardTeamMgr>.Instance.endlessTeam.SaveTeamMembers(UnityEngineExtends.DoNothing, false);
        }
        else
        {
            PluginSingleton<CardTeamMgr>.Instance.towerTeam.SaveTeamMembers(UnityEngineExtends.DoNothing, false);
        }
    }

    protected override void OnResetEvent()
    {
        base.OnResetEvent();
        // Hides every monster and the boss so a level with fewer monsters does not keep slots from
        // the previous one; RefreshMobList shows the ones needed.
        for (int i = 0; i != mobList.Length; ++i)
        {
            mobList[i].Show(false);
        }

        bossGroup.Show(false);
    }

    protected void RefreshLevelInfoWindow()
    {
        // Slots must be hidden before RefreshMobList shows the current ones, so this reset comes
        // first.
        OnResetEvent();
        RefreshLevelInfo();
        RefreshMobList();
        RefreshTeam();
    }

    private void RefreshLevelInfo()
    {
        // Returns early when the active mode has no level record; currentLevel itself is not
        // checked here.
        if (entranceType == TowerEntranceType.Endless)
        {
            if (refEndlessLevel == null)
            {
                return;
            }
        }
        else if (refLevelTower == null)
        {
            return;
        }

        lblLevelName.text = currentLevel.GetName();
        RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(currentLevel.ElementType));
        levelIntroduce.text = currentLevel.GetIntro();
        RefreshEndlessLevelBuf(entranceType);
    }

    private void onCheckLeader()
    {
        bool hasMembers = false;
        // Scans every battle record for any member.
        for (int i = 0; i < endlessCard.recordBattle.Count; i++)
        {
            if (endlessCard.recordBattle[i] != null)
            {
                hasMembers = true;
            }
        }

        // Leaving is blocked only when some member exists and slot 0 is empty; an empty team can
        // leave. The check reads endlessCard in both modes.
        if (hasMembers && endlessCard.recordBattle[0] == null)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("MustHaveTeamLeader"), MessageWindowType.Warning);
            return;
        }

        OnReturn();
    }

    private void RefreshEndlessLevelBuf(TowerEntranceType _entrance)
    {
        // Both branches fill slot i from buff id i of the mode's progress: with two ids, slots 0
        // and 1 are shown and slots 2 and 3 hidden. An id without a RefEndlessStarSkill record
        // leaves its slot as it was.
        if (_entrance == TowerEntranceType.Endless)
        {
            for (int i = 0; i < Max_Buff_Count; ++i)
            {
                if (i < PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds.Count)
                {
                    int buffID = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds[i];
                    RefEndlessStarSkill refBuffData = RefEndlessStarSkill.GetRef(buffID);
                    if (refBuffData != null)
                    {
                        bufGroupList[i].Show(true);
                        bufGroupList[i].SetGroupValue(refBuffData);
                    }
                }
                else
                {
                    bufGroupList[i].Show(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < Max_Buff_Count; ++i)
            {
                if (i < Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds.Count)
                {
                    int buffID = Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds[i];
                    RefEndlessStarSkill refBuffData = RefEndlessStarSkill.GetRef(buffID);
                    if (refBuffData != null)
                    {
                        bufGroupList[i].Show(true);
                        bufGroupList[i].SetGroupValue(refBuffData);
                    }
                }
                else
                {
                    bufGroupList[i].Show(false);
                }
            }
        }
    }

    private void RefreshMobList()
    {
        if (entranceType == TowerEntranceType.Endless)
        {
            // The endless boss shows its card's own level; the tower boss shows the tower entry's
            // ShowLevel.
            if (refEndlessLevel.IsBoss)
            {
                bossGroup.Show(true);
                RefCard refCardData = RefCard.GetCardData(currentLevel.BossID);
                bossGroup.SetGroupValue(refCardData, true, refCardData.CardLevel);
            }
        }
        else if (refLevelTower.IsBoss)
        {
            bossGroup.Show(true);
            RefCard refCardData = RefCard.GetCardData(currentLevel.BossID);
            // The tower entry is looked up again from current progress plus one, the same key
            // OnOpen used for refLevelTower.
            RefLevelTower towerLevel = RefLevelTower.GetRef(Singleton<ActivityTowerMgr>.Instance.progressInfo.data.currentLevel + 1);
            bossGroup.SetGroupValue(refCardData, true, towerLevel.ShowLevel);
        }

        // Bounded by both the level's monster list and the three slots, so any monsters past the
        // third are not shown.
        for (int i = 0; i < currentLevel.Monsters.Count && i < mobList.Length; ++i)
        {
            int mosnterCarddID = currentLevel.Monsters[i];
            mobList[i].Show(true);
            // The two-argument call fills the slot; the following call repeats it and also sets
            // the displayed level for the mode.
            mobList[i].SetGroupValue(RefCard.GetCardData(mosnterCarddID), false);
            if (entranceType == TowerEntranceType.Endless)
            {
                mobList[i].SetGroupValue(RefCard.GetCardData(mosnterCarddID), false, RefCard.GetCardData(mosnterCarddID).CardLevel);
            }
            else
            {
                RefLevelTower towerLevel = RefLevelTower.GetRef(Singleton<ActivityTowerMgr>.Instance.progressInfo.data.currentLevel + 1);
                mobList[i].SetGroupValue(RefCard.GetCardData(mosnterCarddID), false, towerLevel.ShowLevel);
            }

        }
    }

    private void RefreshTeam()
    {
        CardTeamData teamData;
        if (entranceType == TowerEntranceType.Endless)
        {
            teamData = PluginSingleton<CardTeamMgr>.Instance.endlessTeam;
        }
        else
        {
            teamData = PluginSingleton<CardTeamMgr>.Instance.towerTeam;
        }

        // Unlocked battle slots take their saved member and hide the lock label; the loop uses !=
        // so the count must lie between 0 and 4. With 2 unlocked, slots 0 and 1 show records 0 and
        // 1.
        int battleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int i = 0; i != battleNumber; ++i)
        {
            CardInfo memberCard = teamData.recordBattle[i];
            SetBattleView(i, memberCard);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        // Locked slots are cleared through SetBattleView, which also writes null into the team
        // record at those indexes, and they show their lock label.
        for (int i = battleNumber; i < 4; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }

        // Reserve slots follow the same rule with the little-friend count, up to 3.
        int littleFriendNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int i = 0; i != littleFriendNumber; ++i)
        {
            CardInfo memberCard = teamData.recordReserve[i];
            SetReserveView(i, memberCard);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        for (int i = littleFriendNumber; i < 3; ++i)
        {
            SetReserveView(i, null);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }

    protected void EnterTheFight()
    {
        // When CheckEquipLimit returns true the fight is not started.
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit())
        {
            return;
        }

        if (entranceType == TowerEntranceType.Endless)
        {
            // The enter request is passed as the save callback, so it is sent once saving
            // finishes.
            PluginSingleton<CardTeamMgr>.Instance.endlessTeam.SaveTeamMembers(Singleton<CombatMgr>.Instance.Send_EnterEndlesslevel, false);
        }
        else
        {
            // Tower fights first need the level's ActivityCount of the Activity_Endless currency.
            if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Activity_Endless, refLevelTower.ActivityCount, true))
            {
                return;
            }

            PluginSingleton<CardTeamMgr>.Instance.towerTeam.SaveTeamMembers(Singleton<CombatMgr>.Instance.Send_EnterTowerlevel, false);
        }
    }

    private void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        // The team record is written first, so the manager's team matches what the slot shows.
        if (entranceType == TowerEntranceType.Endless)
        {
            PluginSingleton<CardTeamMgr>.Instance.endlessTeam.recordBattle[_index] = _card;
        }
        else
        {
            PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordBattle[_index] = _card;
        }

        UITeamCardGroup card = battleList[_index];
        // Slot 0 is the leader: the fight button is enabled only while it holds a card.
        if (_index == 0)
        {
            beginFight.isEnabled = _card != null;
        }

        if (_card != null)
        {
            // A view is taken from the card pool under the slot's anchor only when the slot was
            // empty; an occupied slot reuses its view.
            if (card == null)
            {
                card = new UITeamCardGroup();
                card.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosList[_index].gameObject, true));
            }

            if (_group != null)
            {
                // Marks the list row the card came from as selected.
                _group.SetCheckSprite(@"SelectIcon");
            }

            card.SetCardGroupValue(_card);
            // Clicking the slot view removes the card; the lambda keeps the slot index.
            card.SetOnClickCall(() => { SetBattleView(_index, null); }, false);
        }
        else if (card != null)
        {
            // Emptying a slot unmarks the card's list row and returns the view to the pool before
            // clearing it.
            cardListView.SetCheckSprite(card.card, string.Empty);
            Singleton<CardPoolManager>.Instance.Recycle(card.parent);
            card.SetCardGroupValue(null);
            card = null;
        }

        battleList[_index] = card;
        // Regreys the visible list after any change.
        CheckTeamMembers();
    }

    /// <summary>
    /// Same steps as SetBattleView for the three reserve slots, without the leader rule for the
    /// fight button.
    /// </summary>
    private void SetReserveView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        if (entranceType == TowerEntranceType.Endless)
        {
            PluginSingleton<CardTeamMgr>.Instance.endlessTeam.recordReserve[_index] = _card;
        }
        else
        {
            PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordReserve[_index] = _card;
        }

        UITeamCardGroup card = reserveList[_index];
        if (_card != null)
        {
            if (card == null)
            {
                card = new UITeamCardGroup();
                card.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePosList[_index].gameObject, true));
            }

            if (_group != null)
            {
                _group.SetCheckSprite(@"SelectIcon");
            }

            card.SetCardGroupValue(_card);
            card.SetOnClickCall(() => { SetReserveView(_index, null); }, false);
        }
        else if (card != null)
        {
            cardListView.SetCheckSprite(card.card, string.Empty);
            Singleton<CardPoolManager>.Instance.Recycle(card.parent);
            card.SetCardGroupValue(null);
            card = null;
        }

        reserveList[_index] = card;
        CheckTeamMembers();
    }

    private void CheckTeamMembers()
    {
        // Only rows currently held by the wrap grid are updated; rows that scroll in later get the
        // same colouring from EnterListView. Cards for which CheckSameMembers is true are drawn
        // grey.
        for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; ++i)
        {
            UITeamCardGroup cardGroup = cardListView.wrapCardList[i];
            if (entranceType == TowerEntranceType.Endless)
            {
                cardGroup.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.endlessTeam.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
            }
            else
            {
                cardGroup.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.towerTeam.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
            }
        }
    }

    /// <summary>
    /// Toggles a clicked card. A card already in a battle or reserve slot, matched by sid, is
    /// removed. Otherwise it is refused if the team holds a card with the same refID, then placed
    /// in the first free battle slot, then the first free reserve slot, else WaringFull is shown.
    /// With three battle slots full and reserve slot 0 taken, it lands in reserve slot 1.
    /// </summary>
    private void AddCardToTeam(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        // 检测是否已经出战
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
        {
            // Null entries are empty slots, so only filled slots are compared.
            if (battleList[i] != null && battleList[i].sid == _card.sId)
            {
                SetBattleView(i, null);
                return;
            }
        }

        // 检测是否已经助阵
        int battleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int i = 0; i != battleNumber; ++i)
        {
            if (reserveList[i] != null && reserveList[i].sid == _card.sId)
            {
                SetReserveView(i, null);
                return;
            }
        }

        // 检测卡牌refID是否重复
        if (entranceType == TowerEntranceType.Endless)
        {
            if (PluginSingleton<CardTeamMgr>.Instance.endlessTeam.IsExistTeamByRefID(_card.cardData.ID))
            {
                GameMessage.ShowMessage("WaringSameCard");
                return;
            }
        }
        else
        {
            if (PluginSingleton<CardTeamMgr>.Instance.towerTeam.IsExistTeamByRefID(_card.cardData.ID))
            {
                GameMessage.ShowMessage("WaringSameCard");
                return;
            }
        }
        // 加入出战队列
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
        {
            if (battleList[i] == null)
            {
                // The list row is passed so the slot can mark it selected.
                SetBattleView(i, _card, cardListView.GetCardGroup(_card));
                return;
            }
        }

        // 加入助阵队列
        battleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int i = 0; i != battleNumber; ++i)
        {
            if (reserveList[i] == null)
            {
                SetReserveView(i, _card, cardListView.GetCardGroup(_card));
                return;
            }
        }

        GameMessage.ShowMessage("WaringFull");
    }

    /// <summary>
    /// Runs when a wrapped row is bound to a card: the check mark follows team membership by sid
    /// and the grey tint follows CheckSameMembers.
    /// </summary>
    private void EnterListView(UITeamCardGroup _group, CardInfo _card, int _index)
    {
        if (entranceType == TowerEntranceType.Endless)
        {
            _group.SetCheckSprite(PluginSingleton<CardTeamMgr>.Instance.endlessTeam.IsExistTeamBySid(_card.sId) ? @"SelectIcon" : string.Empty);
            _group.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.endlessTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
        }
        else
        {
            _group.SetCheckSprite(PluginSingleton<CardTeamMgr>.Instance.towerTeam.IsExistTeamBySid(_card.sId) ? @"SelectIcon" : string.Empty);
            _group.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.towerTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// Filter for the card list: a level 14 card is listed, a level 15 card is not.
    /// </summary>
    public static bool PredicateCard(CardInfo _card)
    {
        return _card.level < 15;
    }

    private void OnS0540_QueryEndlessInfo(NetworkPacket _msg)
    {
        // Each reply refreshes only the buff slots, using the mode named by the packet type rather
        // than entranceType.
        RefreshEndlessLevelBuf(TowerEntranceType.Endless);
    }

    private void OnS0580_QueryTowerInfo(NetworkPacket _msg)
    {
        RefreshEndlessLevelBuf(TowerEntranceType.Tower);
    }
}
