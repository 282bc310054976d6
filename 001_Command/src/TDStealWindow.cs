/*
 * Builds the team for a guild mine steal fight: four battle slots and three reserve slots, filled
 * from the player's own cards and a list of mercenaries. A click on a list card goes to
 * AddCardToTeam, which removes the card if it is already placed and otherwise puts it in the first
 * free unlocked slot. SetBattleView and SetReserveView record each choice in the card team
 * manager's guild team and show a pooled card object in the slot. CheckTeamMembers then greys the
 * used cards among the visible list rows. BeginFight asks for confirmation when a mercenary must
 * be paid for or the team is incomplete, then sends the plunder fight request.
 */
using c2g;
using UnityEngine;
using System.Collections.Generic;
using core;

public class TDStealWindow : BaseWindowWrapper<TDStealWindow>
{

    //关闭
    private UIButton buttonClose;
    //开打
    private UIButton beginFight;
    //上方提示
    private UILabelEx explain;

    //队伍布阵
    private Transform[] battlePosList = new Transform[4];
    /// <summary>
    /// Null marks an empty slot; AddCardToTeam fills the first null slot it finds.
    /// </summary>
    private UITeamCardGroup[] battleList = new UITeamCardGroup[4];
    //候补队列布阵
    private Transform[] reservePosList = new Transform[3];
    private UITeamCardGroup[] reserveList = new UITeamCardGroup[3];

    //卡牌列表
    private WrapCardListViewer<UITeamCardGroup> selfCardList = new WrapCardListViewer<UITeamCardGroup>();
    private WrapCardListViewer<UIMercenaryCardGroup> otherCardList = new WrapCardListViewer<UIMercenaryCardGroup>();

    //切换卡片列表类型按钮
    private UIToggle toggleCardList;
    //空的提示
    private UILabelEx noneTips;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, OnReturn);

        beginFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        EventDelegate.Add(beginFight.onClick, BeginFight);

        explain = uiPrefab.GetChildControl<UILabelEx>("Container_Bg/Lbl_Explain");
        // The tip shows the minimum card level from GeneralDefine, the same bound
        // PredicateUsedCard checks.
        explain.text = GameMessage.GetLang("$Win_TDSteal_Tip", PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv);

        //自己卡牌
        for (var i = 0; i < 4; i++)
        {
            battleList[i] = null;
            
            string spritePath = string.Format("RoleList/UISpr_Role_{0}", i);
            Transform placeTrans = uiPrefab.GetChildControl<Transform>(spritePath);
            battlePosList[i] = placeTrans;
            UILabelEx label = uiPrefab.GetChildControl<UILabelEx>(spritePath + "/Lbl_OpenLevel");
            // Slot i's lock label shows the team level that opens position i + 1.
            label.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }
        for (var i = 0; i < 3; i++)
        {
            reserveList[i] = null;

            string spritePath = string.Format("FriendList/UISpr_Role_{0}", i);
            Transform placeTrans = uiPrefab.GetChildControl<Transform>(spritePath);
            reservePosList[i] = placeTrans;
            UILabelEx label = uiPrefab.GetChildControl<UILabelEx>(spritePath + "/Lbl_OpenLevel");
            label.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }

        //卡牌列表
        toggleCardList = uiPrefab.GetChildControl<UIToggle>("Tge_CallFriend");
        // With the toggle off the own-card list is shown; with it on, the mercenary list.
        EventDelegate.Add(toggleCardList.onChange, ChangeCardList);
        noneTips = uiPrefab.GetChildControl<UILabelEx>("UISv_CardList/Lbl_NoneTip");

        selfCardList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/PanelSelf"));
        otherCardList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/PanelOther"));

        selfCardList.viewCardType = OwnCardType.SelfCard;
        otherCardList.viewCardType = OwnCardType.OtherCard;

		//加入队伍
		selfCardList.ItemClickEvent = AddCardToTeam;
		otherCardList.ItemClickEvent = AddCardToTeam;

		//列表设置队伍数据标识
		selfCardList.ItemWrapEnterEvent = SelfEnterListView;
		otherCardList.ItemWrapEnterEvent = MercenaryEnterListView;

        // Both lists share one predicate, which for own cards reads the challenged mine's used
        // cards.
        selfCardList.Predicate = PredicateUsedCard;
		otherCardList.Predicate = PredicateUsedCard;

		selfCardList.Sort = CardInfo.CompareCard;
		otherCardList.Sort = CardInfo.ComparePower;

		// Added so the base window handles these panels along with its own.
		subUIPanels.Add(selfCardList.cardListPanel);
		subUIPanels.Add(otherCardList.cardListPanel);
    }

    /// <summary>
    /// Returns true for a mercenary that is already hired or above the player's team level, for an
    /// own card already in the challenged mine's useCards, and for any card below the garrison
    /// level; with a garrison level of 30, an unused level-25 own card still gives true.
    /// </summary>
    bool PredicateUsedCard(CardInfo obj)
    {
        bool isShow;
        if (obj is MercenaryCard)
        {
            isShow = ((MercenaryCard) obj).hired > 0 || obj.level > PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel ;
        }
        else
        {
            // The mine being challenged from the search-enemy view supplies the useCards list.
            TDMineInfo tdInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.SearchEnemy);
            isShow = tdInfo.useCards.Contains(obj.sId);
        }
        return isShow || obj.level < PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv ;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
     

    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The lists refresh before ChangeCardList so that its empty checks see current data
        // counts.
        selfCardList.RefreshListView();
        otherCardList.RefreshListView();
        toggleCardList.value = false;
        ChangeCardList();
        // Every slot is cleared on open, so the team record starts empty each time.
        RefreshTeam();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn,OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();

    }

    //刷新界面
    private void RefreshTeam()
    {
        // Unlocked slots hide their lock label and the rest show it; with 2 unlocked, slots 0 and
        // 1 hide it while 2 and 3 show it.
        int num = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (var i = 0; i != num; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        for (int i = num; i < 4; ++i)
        {
            SetBattleView(i, null);
            battlePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
        int num1 = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (var i = 0; i != num1; ++i)
        {
            SetReserveView(i, null);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        for (int i = num1; i < 3; ++i)
        {
            SetReserveView(i, null);
            reservePosList[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }


    //切换列表样式
    void ChangeCardList()
    {
        // With the toggle off, own cards fade to alpha 1 and mercenaries to 0 over 0.35 seconds;
        // with it on, the two swap.
        var selfcardScale = toggleCardList.value ? 0 : 1;
        var otherscardScale = 1 - selfcardScale;

        TweenAlpha.Begin(selfCardList.cardListPanel.gameObject, 0.35f, selfcardScale);
        TweenAlpha.Begin(otherCardList.cardListPanel.gameObject, 0.35f, otherscardScale);

        // The tip appears only when the list being shown has no data.
        if (toggleCardList.value && otherCardList.wrapData.Count <= 0)
        {
            // The `$` ids are set as text; the label shows their text.
            noneTips.text = "$Win_GuildLevelPrepare_IfNo2";
        }
        else if (toggleCardList.value == false && selfCardList.wrapData.Count <= 0)
        {
            noneTips.text = "$Win_GuildLevelPrepare_IfNo1";
        }
        else
            noneTips.text = string.Empty;
    }



	//改变队伍站位
	void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
	{
		//更新记录
		PluginSingleton<CardTeamMgr>.Instance.guildTeam.recordBattle[_index] = _card;
		// The record is written before the view changes, so CheckTeamMembers at the end sees the
		// new team.
		var groupObject = battleList[_index];

		// Slot 0 controls the fight button, so a team with no first card cannot start.
		if (_index == 0)
			beginFight.isEnabled = !(_card == null);

		if (_card != null)
		{
			// A slot reuses its card object and takes one from the pool only when it has none.
			if (groupObject == null)
			{
				groupObject = new UITeamCardGroup();
				groupObject.InitGroup(CardPoolManager.Instance.RequireCard(battlePosList[_index].gameObject, true));
			}

			// _group is the list entry that was clicked, and it gets the selected mark.
			if (null != _group)
				_group.SetCheckSprite("SelectIcon");

			groupObject.SetCardGroupValue(_card);

            // Clicking a placed card empties its slot; the closure captures _index for that.
            groupObject.SetOnClickCall(()=>{SetBattleView(_index, null); },false);

		}
		else if (null != groupObject)
		{
			// Clearing removes the mark from whichever list holds the card, returns the object to
			// the pool and drops the slot's reference.
			selfCardList.SetCheckSprite(groupObject.card, string.Empty);
			otherCardList.SetCheckSprite(groupObject.card, string.Empty);

			CardPoolManager.Instance.Recycle(groupObject.parent);

            groupObject.SetCardGroupValue(null);

		    groupObject = null;
		}
			
		battleList[_index] = groupObject;
		CheckTeamMembers();
   	}


    /// <summary>
    /// Works like SetBattleView for reserve slots, but writes recordReserve and leaves the fight
    /// button alone.
    /// </summary>
    void SetReserveView(int _index, CardInfo _card, UITeamCardGroup _group = null)
	{
		//更新记录
		PluginSingleton<CardTeamMgr>.Instance.guildTeam.recordReserve[_index] = _card;
		var groupObject = reserveList[_index];

		if (_card != null)
		{
			if (groupObject == null)
			{
				groupObject = new UITeamCardGroup();
				groupObject.InitGroup(CardPoolManager.Instance.RequireCard(reservePosList[_index].gameObject, true));
			}

			if (null != _group)
				_group.SetCheckSprite("SelectIcon");

			groupObject.SetCardGroupValue(_card);

            groupObject.SetOnClickCall(()=>{SetReserveView(_index, null); },false);

		}
		else if (null != groupObject)
		{
			selfCardList.SetCheckSprite(groupObject.card, string.Empty);
			otherCardList.SetCheckSprite(groupObject.card, string.Empty);

			CardPoolManager.Instance.Recycle(groupObject.parent);

            groupObject.SetCardGroupValue(null);

		    groupObject = null;
		}

		reserveList[_index] = groupObject;
		CheckTeamMembers();
	}

	//检测队伍卡牌状态
	private void CheckTeamMembers()
	{
		// Only rows the wrap grid shows are recoloured, from FirstItemIndex up to but not
		// including LastItemIndex; the enter handlers colour other rows when they scroll in.
		for (var i = selfCardList.wrapGrid.FirstItemIndex; i < selfCardList.wrapGrid.LastItemIndex; ++i)
		{
			var cardGroup = selfCardList.wrapCardList[i];
	     	cardGroup.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.guildTeam.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
		}

		// Once the team holds a mercenary, every visible mercenary row turns grey.
		var cardinfo = PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard();

		//已存在佣兵时   置灰其余佣兵
		for (var i = otherCardList.wrapGrid.FirstItemIndex; i < otherCardList.wrapGrid.LastItemIndex; ++i)
		{
			var cardGroup = otherCardList.wrapCardList[i];
            cardGroup.portraitSprite.color = (cardinfo != null) || PluginSingleton<CardTeamMgr>.Instance.guildTeam.CheckSameMembers(cardGroup.card)  ? Color.gray : Color.white;
		}
	}

	//加入队伍——自动检测站位
	void AddCardToTeam(UITeamCardGroup _cardGroup, CardInfo _card , int _index)
	{
		//战术队列检测
		for (var i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
		{
			// A card already in a slot is removed instead of added, so clicking it again toggles
			// it off.
			if (battleList[i] != null && battleList[i].sid == _card.sId)
			{
				SetBattleView(i, null);
				return;
			}
		}
		//后备队列检测
		for (int i = 0, count = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); i != count; ++i)
		{
			if (reserveList[i] != null && reserveList[i].sid == _card.sId)
			{
				SetReserveView(i, null);
				return;
			}
		}
		//其余情况添加新	检测卡牌是否拥有
		if (PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistTeamByRefID(_card.cardData.ID))
		{
			// Another copy with the same card ref ID is refused.
			GameMessage.ShowMessage("WaringSameCard");
			return;
		}
		//检测佣兵卡是否能添加
		if (_card is MercenaryCard)
		{
			var mercenaryCard = _card as MercenaryCard;
            // Only one mercenary may join, and a mercenary with one hire already recorded is
            // refused.
            if (PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard() != null)
			{
				GameMessage.ShowMessage("WaringMercenaryFull");
				return;
			}
			//检测该卡当日可借用次数
			if (mercenaryCard.hired >= 1)
			{
				GameMessage.ShowMessage("WaringMercenaryHired");
				return;
			}
		}

		// Battle slots fill before reserves, each in index order; if every unlocked slot is taken,
		// the team-full message shows.
		for (var i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
		{
			if (battleList[i] == null)
			{
				SetBattleView(i, _card, _cardGroup);
				return;
			}
		}
		//后备队列检测
		for (int i = 0, count = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); i != count; ++i)
		{
			if (reserveList[i] == null)
			{
				SetReserveView(i, _card, _cardGroup);
				return;
			}
		}

		GameMessage.ShowMessage("WaringFull");
	}

	//检测自己的队伍——设置队伍状态
	void SelfEnterListView(UITeamCardGroup _group, CardInfo _card , int _index)
	{
	    // Runs when a row scrolls into view: it marks the row selected by sId and greys cards that
	    // match team members.
	    _group.SetCheckSprite(PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistTeamBySid(_card.sId) ? "SelectIcon" : string.Empty);
       _group.portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.guildTeam.CheckSameMembers(_card) ? Color.gray : Color.white;
	}
	//检测借用队伍——设置队伍状态
	void MercenaryEnterListView(UIMercenaryCardGroup _group, CardInfo _card, int _index)
	{
		var card = _card as MercenaryCard;
        _group.SetCheckSprite(PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistTeamBySid(_card.sId) ? "SelectIcon" : string.Empty);

        bool checkmerce = PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard() != null;
        // Mercenary rows also turn grey when already hired or once the team has any mercenary.
        _group.portraitSprite.color = (card.hired >= 1) || (checkmerce) || PluginSingleton<CardTeamMgr>.Instance.guildTeam.CheckSameMembers(_card)  ? Color.gray : Color.white;
	}



	//出战
	void BeginFight()
	{
	    //检测是否有雇佣兵
        MercenaryCard mercenaryCard = PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard();

	    if (mercenaryCard != null)
	    {
            // The prompt shows the mercenary's price, owner and card name; on accept, the fight is
            // sent with its sId only if the player has that much gold.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("MercenaryGold",
                mercenaryCard.price, mercenaryCard.playerName, mercenaryCard.cardData.GetName()), GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, () =>
                   {
                       if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, mercenaryCard.price))
                       {
                           Singleton<ArenaCombatMgr>.Instance.Send_BeginTDPlunderFight(mercenaryCard.sId);
                       }
                   });
	    }
        else if (PluginSingleton<CardTeamMgr>.Instance.guildTeam.CheckBattleNotFull())
        {
            // A team with empty battle slots needs confirmation before the fight starts.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringNotFull"), GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, () =>
                   {
                       // 0 as the argument means no mercenary is used.
                       Singleton<ArenaCombatMgr>.Instance.Send_BeginTDPlunderFight(0L);
                   });
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Send_BeginTDPlunderFight(0L);
        }
	}
}
