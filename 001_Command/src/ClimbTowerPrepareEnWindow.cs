/*
 * Drives the tower preparation window. On open it reads the player's tower progress from
 * ActivityTowerMgr, looks up the next level's tower and level records, and fills in the title,
 * element icon, introduction, entry cost, monster and boss groups, up to four buffs, the revive
 * and blood-item controls, and the four battle slots. The team lives in
 * CardTeamMgr.towerTeam.recordBattle, and SetBattleView keeps it in step with battleList, the
 * on-screen slot groups. Clicking a list card or a slot card adds or removes that card. While the
 * window is open, a tower info reply refreshes the buffs, the blood items and the card list, and
 * starting a fight saves the team with Send_EnterTowerlevel as the follow-up call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClimbTowerPrepareEnWindow : BaseWindowWrapper<ClimbTowerPrepareEnWindow>
{
    /// <summary>
    /// Sets the number of buff icons and also the number of battle slots: bufGroupList,
    /// battlePosList and battleList are all sized by it, while the loops over slots use the literal
    /// 4.
    /// </summary>
    private const int Max_Buff_Count = 4;

    public UILabelEx lblLevelName;                     // 关卡名title
    private UILabelEx levelIntroduce;                   // 关卡介绍introduce
    public UISprite useElement;                   // 属性图标icon

    public UIBufGroup[] bufGroupList = new UIBufGroup[Max_Buff_Count];               // buff小组 the buff group list
	public EndlessMobGroup[] mobList = new EndlessMobGroup[3];                       // 3个怪物小组 the mob list
    public EndlessMobGroup bossGroup;						         // boss小组 the boss group

    /// <summary>
    /// Entry i is null while slot i is empty, and AddCardToTeam treats null as a free slot.
    /// </summary>
    private UITeamCardGroup[] battleList;                            // 战斗位战牌小组 the battle list
    private Transform[] battlePosList = new Transform[Max_Buff_Count];				// 战斗位 the battle pos

    private UIButton beginFight;                          // 开始游戏按钮 the begin fight btn
    private UIButton btnClose;                         // 返回按钮 the close btn
    

    private RefLevel currentLevel;                         // 关卡数据 the current level data

    /// <summary>
    /// The scrolling list of the player's cards; its click, enter, filter and sort callbacks are
    /// wired in OnInitUIControlLogic and it is redrawn through RefreshListView.
    /// </summary>
    private WrapCardListViewer<UITeamCardGroup> cardListView = new WrapCardListViewer<UITeamCardGroup>();

    private UILabelEx powerNum;                         // 战力 the power num
    private UILabelEx[] lblPassRules = new UILabelEx[3];              // 通关条件 the pass rule

    private RefEndlessLevel refEndlessLevel;
    private RefLevelTower refLevelTower;

    /// <summary> 道具用于复活 */
    private UILabel lblBloodAddCount;
    
    /// <summary> 使用复活药水按钮 the cumsume battle btn */
    private UIButton btnUseBloodAdd;

    /// <summary> 装备搭配按钮 the equip magic btn */
    private UIButton btnEquip;

    /// <summary> 复活 */
    private UIButton btnReback;

    private UILabel lblRebackCost;

    private GameObject lblRebackFree;

    /// <summary>
    /// Holds the revive price parsed in RefreshInfo, which OnOpenTowerRebackListWindow checks
    /// again. It is only reassigned while a paid revive is shown, so otherwise it keeps its last
    /// value (0 before any).
    /// </summary>
    private int cost = 0;

    /// <summary>
    /// A public field handed to RefreshEndlessLevelBuf each time the level info is refreshed.
    /// </summary>
    public TowerEntranceType entranceType = TowerEntranceType.ET_Endless;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

		// Slots start empty; SetBattleView creates a card group only when a card is placed.
		battleList = new UITeamCardGroup[Max_Buff_Count];

        lblLevelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_TitleLevel");
		lblLevelName.text = string.Empty;
        levelIntroduce = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");
        levelIntroduce.text = string.Empty;
        useElement = uiPrefab.GetChildControl<UISprite>("Spt_Element");

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, OnReturn);


        lblBloodAddCount = uiPrefab.GetChildControl<UILabel>("Lbl_ItemNum");
        btnUseBloodAdd = uiPrefab.GetChildControl<UIButton>("Btn_Use");
        // The Use button opens the revive list window in its BloodAdd mode, and Btn_Reback opens
        // the same window in Reback mode after a price check.
        EventDelegate.Set(btnUseBloodAdd.onClick, () => { BaseWindowWrapper<TowerRebackListWindow>.instance.OpenType("BloodAdd"); });
        
        btnEquip = uiPrefab.GetChildControl<UIButton>("Btn_Equip");
        EventDelegate.Set(btnEquip.onClick, DefaultOpen.OpenEquipWindow);


        btnReback = uiPrefab.GetChildControl<UIButton>("Btn_Reback");
        EventDelegate.Set(btnReback.onClick, OnOpenTowerRebackListWindow);

        lblRebackCost = uiPrefab.GetChildControl<UILabel>("Btn_Reback/Lbl_Cost");
        // The free label and the cost label share the revive button; RefreshInfo shows exactly one
        // of them.
        lblRebackFree = uiPrefab.GetChildControl<Transform>("Btn_Reback/Lbl_FreeTime").gameObject;



		for (int i = 0; i < Max_Buff_Count; ++i)
        {
			bufGroupList[i] = new UIBufGroup();
            var name = string.Format("Buff/Spt_Buff_{0}", i);
            var buff = uiPrefab.GetChildControl<Transform>(name);
			bufGroupList[i].InitGroup(buff.gameObject);
	    }

		for (int i = 0; i < mobList.Length; ++i)
		{
            // Caps filling at three groups (children 0 to 2) even if mobList were longer.
            if (i > 2)
            {
                break;
            }

            mobList[i] = new EndlessMobGroup();
			var name = string.Format("Monster/UISpr_Role_{0}", i);
			var mob = uiPrefab.GetChildControl<Transform>(name);
			mobList[i].InitGroup(mob.gameObject);
		}

        bossGroup = new EndlessMobGroup();
        var boss = uiPrefab.GetChildControl<Transform>("Monster/UISpr_Role_Boss");
        bossGroup.InitGroup(boss.gameObject);
		
		// Each of the four battle positions gets a label with the level needed to open it.
		// RefTeamexp takes 1-based slot numbers, hence i + 1, and RefreshTeam later shows these
		// labels only on locked slots.
		for (int i = 0; i < 4; i++)
		{
			var name = string.Format("RoleList/UISpr_Role_{0}", i);
			var pos = uiPrefab.GetChildControl<Transform>(name);
			battlePosList[i] = pos;

            var lblOpenLevel = uiPrefab.GetChildControl<UILabelEx>(name + "/Lbl_OpenLevel");
            lblOpenLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
		}

        beginFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        EventDelegate.Set(beginFight.onClick, EnterTheFight);

        var listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel");
        cardListView.Init(listPanel);
        cardListView.viewCardType = OwnCardType.JuQingCard;
        // A click toggles the card in or out of the team, and items that scroll in get their mark
        // and tint reset. PredicateCard (true only below level 15) is the list predicate and
        // CardInfo.CompareCard the sort.
        cardListView.ItemClickEvent = AddCardToTeam;
        cardListView.ItemWrapEnterEvent = EnterListView;
        cardListView.Predicate = PredicateCard;
        cardListView.Sort = CardInfo.CompareCard;

        subUIPanels.Add(cardListView.cardListPanel);

        for (int idx = 0; idx < 3; idx++)
        {
            lblPassRules[idx] = uiPrefab.GetChildControl<UILabelEx>(string.Format("Lbl_LeveInfor/Lbl_PassRule{0}", idx + 1));
        }

        powerNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_PowerNum");

		// Hides every monster and the boss until a level is shown; it needs mobList and bossGroup
		// built above.
		OnResetEvent();
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

        // The tower info reply refreshes the buffs, the blood items and the card list; it is
        // registered while the window is open and removed on close.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, (byte)128, OnS0580_QueryTowerInfo, false);

        // Routes the global return click to OnReturn, the same handler as Btn_Close; OnPreClose
        // removes it again.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
	}

	protected override void OnPreClose()
	{
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, (byte)128, OnS0580_QueryTowerInfo);

		EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		RefreshInfo();

		WinMsg.SendMsg(WinMsgType.WMT_Tutorial_Open, new object[] { "EndlessPrepare" });
	}

    public void RefreshInfo()
    {
        var progress = Singleton<ActivityTowerMgr>.Instance.progressInfo;
        // For example, data.currentLevel 0 looks up tower level 1. If there is no tower record,
        // currentLevel becomes null.
        refLevelTower = RefLevelTower.GetRef(progress.data.currentLevel + 1); //level 从1开始
        currentLevel = refLevelTower != null ? RefLevel.GetRefLevel(refLevelTower.LevelID) : null;
    
        RefreshBloodAdd();

        int usedCount = progress.data.usedRevive;

        // usedCount 0 shows the free label, 1 to 3 show a price, and 4 or more shows the free
        // label reworded to the used-up text while the button is disabled.
        bool showFree = (usedCount == 0 || usedCount >= 4);
        lblRebackFree.gameObject.SetActive(showFree);

        bool showCost = (usedCount >= 1 && usedCount < 4);
        lblRebackCost.gameObject.SetActive(showCost);

        btnReback.isEnabled = (usedCount < 4);
        if (showCost)
        {
            // TowerReviveCost is a ';'-separated list indexed by revives used: with usedCount 2
            // the third entry is parsed into cost. A failed parse leaves cost at 0.
            string[] cosArr = RefGeneral.GetStringValue("TowerReviveCost", string.Empty).Split(';');
            int.TryParse(cosArr[usedCount], out cost);
            lblRebackCost.text = cost.ToString();

            // The price turns red when the player holds too little PT_HuYuan. This check passes
            // false as the fourth argument, while OnOpenTowerRebackListWindow passes true.
            bool enough = ItemMgr.CheckItemCount(PrizeType.PT_HuYuan, cost, 0, false, 0);
            lblRebackCost.color = enough ? Color.white : Color.red;
        }
        else if (usedCount >= 4)
        {
            lblRebackFree.GetComponent<UILabel>().text = GameMessage.GetLang("en_UseReviveEnd");
        }

        // Without a level record only the revive and blood-item parts are refreshed; the list,
        // level, monsters and team keep what they showed.
        if (currentLevel == null)
        {
            return;
        }

        cardListView.RefreshListView();


        RefreshLevelInfoWindow();
    }

    private void RefreshBloodAdd()
    {
        // The item count drives both the label and the Use button, which is disabled at zero.
        int bloodCount = PluginSingleton<ItemMgr>.Instance.GetItemCount(800019);
        lblBloodAddCount.text = bloodCount.ToString();
        btnUseBloodAdd.isEnabled = (bloodCount != 0);
    }

    private void OnOpenTowerRebackListWindow()
    {
        // Rechecks the stored cost, this time with true as the fourth argument, and stops if the
        // player cannot pay.
        if (!ItemMgr.CheckItemCount(PrizeType.PT_HuYuan, cost, 0, true, 0))
        {
            return;
        }                    

        BaseWindowWrapper<TowerRebackListWindow>.instance.OpenType("Reback");
    }

	protected override void OnClose()
	{
		base.OnClose();
	}

	protected override void OnResetEvent()
	{
		base.OnResetEvent();

		for (int i = 0; i != mobList.Length; i++)
		{
			mobList[i].Show(false);
		}
        
        bossGroup.Show(false);
    }

    protected void RefreshLevelInfoWindow()
    {
		// Hiding all monsters first means a level with fewer monsters than the previous one
		// doesn't keep the extra groups shown.
		OnResetEvent();

        RefreshLevelInfo();
		RefreshMobList();
        RefreshTeam();
    }

    /// <summary> 刷新关卡信息 */
    private void RefreshLevelInfo()
    {
        this.lblLevelName.text = GameMessage.GetLang("climbTowerLevel", Singleton<ActivityTowerMgr>.Instance.progressInfo.data.currentLevel + 1) + " " + currentLevel.GetName();
        RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(currentLevel.ElementType));

        this.levelIntroduce.text = currentLevel.GetIntro();
        this.powerNum.gameObject.SetActive(true);
        // ActivityCount is shown as the power number and is also the PT_LiLiang amount that
        // EnterTheFight requires.
        this.powerNum.text = refLevelTower.ActivityCount.ToString();

        RefreshEndlessLevelBuf(entranceType);
    }

    private void RefreshEndlessLevelBuf(TowerEntranceType _entrance)
    {
        // Each of the four slots maps to one buff id. Slot i is shown and filled when buff i
        // exists and has a RefEndlessStarSkill record, and slots beyond the buff count are hidden.
        for (int i = 0; i < 4; i++)
        {
            if (i < Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds.Count)
            {
                var id = Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds[i];
                var star = RefEndlessStarSkill.GetRef(id);

                if (star != null)
                {
                    this.bufGroupList[i].Show(true);
                    this.bufGroupList[i].SetGroupValue(star);
                }
            }
            else
            {
                this.bufGroupList[i].Show(false);
            }
        }
    }

    /// <summary> 刷新怪物列表 */
    private void RefreshMobList()
    {
        TowerLevelInfo endlessInfo = Singleton<ActivityTowerMgr>.Instance.progressInfo;

        // Boss levels show the boss group too. The boss and every monster get the tower level as
        // their card level, e.g. 5 when data.currentLevel is 4.
        if (refLevelTower.IsBoss)
        {
            this.bossGroup.Show(true);

            RefCard bossCard = RefCard.GetCardData(currentLevel.BossID);
            bossCard.CardLevel = endlessInfo.data.currentLevel + 1;
            this.bossGroup.SetGroupValue(bossCard, true);
        }

        // Stops at the shorter of the level's monster list and the three groups.
        for (int i = 0; i < currentLevel.Monsters.Count && i < this.mobList.Length; i++)
        {
            var cardId = currentLevel.Monsters[i];
            this.mobList[i].Show(true);

            RefCard mobCard = RefCard.GetCardData(cardId);
            mobCard.CardLevel = endlessInfo.data.currentLevel + 1;
            this.mobList[i].SetGroupValue(RefCard.GetCardData(cardId), false);
        }
    }

    /// <summary> 刷新已有阵型 */
    private void RefreshTeam()
    {
        // recordBattle is read from towerTeam, the same team SetBattleView writes to.
        var sourceData = PluginSingleton<CardTeamMgr>.Instance.towerTeam;

        // num is the count of unlocked slots. The first num slots are refilled from recordBattle
        // and their open-level labels hidden, and the remaining slots up to four are emptied and
        // show the level needed.
        int num = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int i = 0; i != num; ++i)
        {
            CardInfo _data = sourceData.recordBattle[i];
            SetBattleView(i, _data);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        for (int i = num; i < 4; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }



    /// <summary> 进入战斗 */
    protected void EnterTheFight()
    {
        // Checks the equipment limit first, then the currency. Only if both pass is the team
        // saved, with Send_EnterTowerlevel handed to SaveTeamMembers.
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return; //满了不处理
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PT_LiLiang, refLevelTower.ActivityCount, true))
        {
            return;
        }

        PluginSingleton<CardTeamMgr>.Instance.towerTeam.SaveTeamMembers(Singleton<CombatMgr>.Instance.Send_EnterTowerlevel, false);
    }

    /// <summary> 设置战斗位英雄 */
    private void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        // The team record is written before the view is updated; a null card clears the slot in
        // both.
        PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordBattle[_index] = _card;
        UITeamCardGroup group = battleList[_index];

        if (_index == 0)
        {
            // Slot 0 gates the fight button, which is enabled only while that slot holds a card
            // with nonzero hp. For example, clearing slot 0 disables it even if the other slots
            // are full.
            beginFight.isEnabled = (_card != null && _card.cardHp != 0);
        }

        if (_card != null)
        {
            if (group == null)
            {
                group = new UITeamCardGroup();
                // A new slot group takes a pooled card object under the slot's position. Clicking
                // it later calls SetBattleView with null, which removes the card.
                group.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosList[_index].gameObject, true));
            }

            group.SetCardGroupValue(_card);
            group.SetOnClickCall(delegate()
            {
                SetBattleView(_index, null);
            }, false);
        }
        else if (group != null)
        {
            // On removal the list item's check mark is cleared and the pooled object is given back
            // before the group is dropped.
            cardListView.SetCheckSprite(group.card, string.Empty);
            Singleton<CardPoolManager>.Instance.Recycle(group.parent);
            group.SetCardGroupValue(null);
            group = null;
        }

        battleList[_index] = group;

        // Every placement or removal recomputes the grey tint of the visible list items.
        CheckTeamMembers();
    }

	/// <summary> 检测是否存在相同Item */
	private void CheckTeamMembers()
	{
		// Walks list items from FirstItemIndex up to, but not including, LastItemIndex, and greys
		// each card for which towerTeam.CheckSameMembers is true.
		for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; i++)
		{
            UITeamCardGroup group = cardListView.wrapCardList[i];
            group.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.towerTeam.CheckSameMembers(group.card) ? Color.gray : Color.white;
        }
    }

    /// <summary> 添加战牌 */
    private void AddCardToTeam(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        if (_card.cardHp == 0)
        {
            return;
        }

        // Clicking a card that already sits in a slot (same sid) removes it instead of adding it,
        // so the list works as a toggle.
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
        {
            if (battleList[i] != null && battleList[i].sid == _card.sId)
            {
                SetBattleView(i, null);
                return;
            }
        }

        // A different card with the same ref ID as a team member is refused with a warning.
        if (PluginSingleton<CardTeamMgr>.Instance.towerTeam.IsExistTeamByRefID(_card.cardData.ID))
        {
            GameMessage.ShowMessage("WaringSameCard");
            return;
        }

        // Otherwise the card goes into the first empty unlocked slot and gets the check mark; with
        // no empty slot the full warning shows.
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
        {
            if (battleList[i] == null)
            {
                SetBattleView(i, _card, cardListView.GetCardGroup(_card));
                _cardGroup.SetCheckSprite("SelectIcon");
                return;
            }
        }

        GameMessage.ShowMessage("WaringFull");
    }

    /// <summary> 进入进入列表中 */
    private void EnterListView(UITeamCardGroup _group, CardInfo _card, int _index)
    {
        // Wrapped items are reused for other cards, so the check mark is cleared and the grey tint
        // recomputed whenever one scrolls in.
        _group.SetCheckSprite(string.Empty);
        _group.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.towerTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
    }

    public static bool PredicateCard(CardInfo _card)
    {
        // Returns true only for cards below level 15; for example, 14 passes and 15 does not.
        return _card.level < 15;
    }

    /// <summary> 爬塔信息: the buffs, the blood items left and the cards' lives (a blood item used) */
    private void OnS0580_QueryTowerInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // _msg is not read; each refresh pulls its own data from the managers.
        RefreshEndlessLevelBuf(TowerEntranceType.ET_EndlessActivity);
        RefreshBloodAdd();
        cardListView.RefreshListView();
    }

    /// <summary>
    /// A monster slot that adds a level label to UIMobGroup; the label shows only when the card's
    /// CardLevel is above zero.
    /// </summary>
    public class EndlessMobGroup : UIMobGroup
    {
        private UILabelEx lblCardlevel;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            this.lblCardlevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");

            // Starts with the label hidden, so lblCardlevel must be fetched first because
            // ClearGroup uses it.
            this.ClearGroup();
        }

        public void SetGroupValue(RefCard _card, bool _boss)
        {
            base.SetGroupValue(_card, _boss);

            if (_card == null)
            {
                return;
            }

            if (_card.CardLevel > 0)
            {
                this.lblCardlevel.SetActive(true);
                this.lblCardlevel.text = _card.CardLevel.ToString();
            }
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();

            this.lblCardlevel.SetActive(false);
        }

        private void PressMob()
        {
            // The tooltip shows the model icon, the name with the TopLeader text added for a boss,
            // the level and the description, followed by the element.
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, UIWidget.Pivot.Right, RefModel.GetModel(card.ModelID).GetIconID(), card.GetName() + (isBoss ? GameMessage.GetLang("TopLeader") : string.Empty), GameMessage.GetLang("Level") + card.CardLevel, card.GetDescription());
            Singleton<ItemToolTips>.Instance.SetElement(card.ElementID);
        }

        public void Show(bool _show)
        {
            this.parent.gameObject.SetActive(_show);
        }
    }

    /// <summary>
    /// A buff icon slot: pressing it shows a tooltip for its RefEndlessStarSkill, and releasing
    /// hides the tooltip.
    /// </summary>
    public class UIBufGroup : UIGroup
    {
        private UISprite sptPortrait;
        private UISprite sptBg;

        private RefEndlessStarSkill bufData = null;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // The trigger is added to the icon object so that SetGroupValue can hook press and
            // release.
            this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

            this.sptPortrait = _parent.GetComponent<UISprite>();
            this.sptBg = _parent.GetChildControl<UISprite>("Spt_Edge");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();

            RefIcon.SetSprite(this.sptBg, string.Empty);
            RefIcon.SetSprite(this.sptPortrait, string.Empty);
        }

        public void SetGroupValue(RefEndlessStarSkill _bufData)
        {
            if (_bufData == null)
            {
                ClearGroup();
                return;   
            }

            bufData = _bufData;
            
            RefIcon.SetSprite(this.sptBg, _bufData.GetBgIconId());
            RefIcon.SetSprite(this.sptPortrait, _bufData.GetIconId());

            // The handlers use Set rather than Add, so calling SetGroupValue again replaces them
            // instead of stacking them.
            EventDelegate.Set(this.groupButton.onPress, PressLeaderSkill);
            EventDelegate.Set(this.groupButton.onRelease, ReleaseLeaderSkill);
        }

        private void PressLeaderSkill()
        {
            if (bufData == null)
            {
                return;
            }

            Singleton<ItemToolTips>.Instance.ShowItemTips(this.groupButton.gameObject, UIWidget.Pivot.Left, bufData.GetIconId(), bufData.GetName(), string.Empty, bufData.GetDesc());
        }

        private void ReleaseLeaderSkill()
        {
            Singleton<ItemToolTips>.Instance.HideToolTips();
        }

        public void Show(bool _show)
        {
            this.parent.SetActive(_show);
        }
    }
}
