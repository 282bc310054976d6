/*
 * Shows a detail popup for one card: its stats, its leader, active, combo and passive skills, its
 * equipped items, and three tabbed panels for fates, breakthroughs and signet gems. OpenCardTips
 * stores the card and team type, asks the mercenary manager for equipment data when the card is a
 * mercenary, and calls DoOpen. OnOpen then selects the fate tab and fills everything through
 * RefreshCardInfo and RefreshEquipSlots. While the window is open, a protocol handler for message
 * 17/53 repeats those two refreshes. Each tab refresh returns unless its toggle is on, and the
 * fate, break and gem rows are pooled: new rows are created only when more are needed, and surplus
 * rows are cleared or hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardTipsWindow : BaseWindowWrapper<CardTipsWindow>
{
	UIButton buttonClose;
	UICardGroup cardView = new UICardGroup();
	/// <summary>
	/// Six slots, one per equipment position; index i shows the item whose cellIndex is i + 1.
	/// </summary>
	EquipSlotGroup[] equipView = new EquipSlotGroup[6];

	UILabelEx cardName;
	UILabelEx cardType;
	UILabelEx cardLevel;

	UILabelEx labelHp;
	UILabelEx labelAtk;
	UILabelEx labelDef;
	UILabelEx labelPercision;
	UILabelEx labelDodge;
	UILabelEx labelCritRate;
	UILabelEx labelCritResist;
	UILabelEx labelBreakParry;
	UILabelEx labelParry;
	UILabelEx cardPower;

	UILabelEx leaderSkillDesc;
	UILabelEx leaderSkillLv;

	UILabelEx activeSkillDesc;
	UILabelEx activeSkillLv;

    UILabelEx comblexSkillDesc;
    UILabelEx comblexSkillLv;

    UISkillGroup activeSkill = new UISkillGroup();
    UISkillGroup comblexSkill = new UISkillGroup();
    /// <summary>
    /// The array starts with null entries, one per CardInfo.passiveCount, and the groups are
    /// created in OnInitUIControlLogic.
    /// </summary>
    UISkillGroup[] passiveSkill = new UISkillGroup[CardInfo.passiveCount];

	UIGrid tgeGrid;

	UIToggle toggleFate;
	UIToggle toggleBreak;
	UIToggle toggleGem;
	// 卡牌因缘
	public CardInfo card;
	/// <summary>
	/// Pooled fate rows, created from FateTemp.prefab on demand and reused on later refreshes.
	/// </summary>
	System.Collections.Generic.List<UIFateGroup> fateList = new System.Collections.Generic.List<UIFateGroup>();
	TeamType teamType;

	UITable fateTable;
	UIPanel fatePanel;
	UIScrollView fateSv;
	// 卡牌突破
	UITable breakTable;
	UIPanel breakPanel;
	UIScrollView breakSv;
	GameObject breakAttrTmp;
	// 宝石属性加成
	UIPanel attrPanel;
	UITable attrTable;
	UIScrollView attrScroll;
	GameObject gemAttrGroupTmp;

	UILabelEx lblSignetName; //宝石名称；
	UIButton closeButton; //关闭按钮；
	// 预加载卡牌突破控件
	System.Collections.Generic.List<UIBreakAttrGroup> breakAttrGroupList = new System.Collections.Generic.List<UIBreakAttrGroup>();

	// 属性加成gam列表
	System.Collections.Generic.List<GemAttrBase> attrGroupList = new System.Collections.Generic.List<GemAttrBase>();
	// 共鸣列表
	System.Collections.Generic.List<SignetCnndGroupEx> cnndGroupList = new System.Collections.Generic.List<SignetCnndGroupEx>();
	GemCountGroup equipedGemNum = new GemCountGroup();

	/// <summary>
	/// 初始化界面控件及其部件逻辑处理方式；
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, OnReturn);

        cardView.InitGroup(uiPrefab.GetChildControl<Transform>("RoleHead").gameObject);
		cardName = uiPrefab.GetChildControl<UILabelEx>("Lbl_RoleName");
		cardType = uiPrefab.GetChildControl<UILabelEx>("Lbl_RoleType");
		cardLevel = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Level");

		labelHp = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_HP");
		labelAtk = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_ATK");
		labelDef = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_DEF");
		labelPercision = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_HitValue");
		labelDodge = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Dodge");
		labelCritRate = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Crit");
		labelCritResist = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Tenacity");
		labelBreakParry = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Penetrate");
		labelParry = uiPrefab.GetChildControl<UILabelEx>("RoleDetail/Lbl_Parry");
		cardPower = uiPrefab.GetChildControl<UILabelEx>("Lbl_Combat");

        leaderSkillDesc = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/Spt_Captain/Lbl_Name");
		leaderSkillLv = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/Spt_Captain/Lbl_CaptainLv");

		activeSkill.InitGroup(uiPrefab.GetChildControl<Transform>("SkillDetail/Spt_ActiveSkill").gameObject);
        activeSkillDesc = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/Spt_ActiveSkill/Lbl_Name");
		activeSkillLv = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/Spt_ActiveSkill/Lbl_ActiveSkillLv");

		comblexSkill.InitGroup(uiPrefab.GetChildControl<Transform>("SkillDetail/ComboSkill").gameObject);
        comblexSkillDesc = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/ComboSkill/Lbl_SkillName");
        comblexSkillLv = uiPrefab.GetChildControl<UILabelEx>("SkillDetail/ComboSkill/Lbl_SkillLv");

		for(int i = 0; i < passiveSkill.Length; i++){
			if(passiveSkill[i] == null) passiveSkill[i] = new UISkillGroup();
            passiveSkill[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("SkillDetail/Spt_PassiveSkill_{0}", i + 1)).gameObject);
		}

        // Each toggle's onChange fills its tab. Each refresh returns unless its toggle is on, so
        // the call made when a tab is deselected does nothing.
        tgeGrid = uiPrefab.GetChildControl<UIGrid>("Grid");
        toggleFate = uiPrefab.GetChildControl<UIToggle>("Grid/Tge_Fate");
		EventDelegate.Add(toggleFate.onChange, RefreshFateList);

        toggleBreak = uiPrefab.GetChildControl<UIToggle>("Grid/Tge_Breakthrough");
		EventDelegate.Add(toggleBreak.onChange, RefreshBreakInfo);

        toggleGem = uiPrefab.GetChildControl<UIToggle>("Grid/Tge_Signet");
		EventDelegate.Add(toggleGem.onChange, RefreshGemList);

        // 卡牌因缘
        fateList.Clear();
		fateTable = uiPrefab.GetChildControl<UITable>("Container_Fate/UISv_Fate/Panel/UIGrid");
		fateSv = uiPrefab.GetChildControl<UIScrollViewEx>("Container_Fate/UISv_Fate/Panel");
		fatePanel = uiPrefab.GetChildControl<UIPanel>("Container_Fate/UISv_Fate/Panel");
		subUIPanels.Add(fatePanel);

		//卡面突破
		breakAttrGroupList.Clear();
        breakSv = uiPrefab.GetChildControl<UIScrollViewEx>("Container_Breakthrough/UISv_Fate/Panel");
		breakPanel = uiPrefab.GetChildControl<UIPanel>("Container_Breakthrough/UISv_Fate/Panel");
		breakTable = uiPrefab.GetChildControl<UITable>("Container_Breakthrough/UISv_Fate/Panel/UIGrid");
		subUIPanels.Add(breakPanel);
		if(breakTable != null)
		{
			// Rows are later named i.ToString("D8"), so alphabetic sorting keeps numeric order:
			// "00000002" sorts before "00000010", whereas "10" would sort before "2".
			breakTable.sorting = UITable.Sorting.Alphabetic;
			// Each reposition snaps the scroll view back to its start, so the list begins at its
			// top after rows change.
			breakTable.onReposition = breakSv.ResetPosition;
		}
		breakAttrTmp = uiPrefab.GetChildControl<Transform>("Container_Breakthrough/Template_Skill").gameObject;
		// The template itself is never shown; breakthrough rows are cloned from it under
		// breakTable.
		breakAttrTmp.gameObject.SetActive(false);
		// 宝石属性加成
		string attrStr = "Container_Signet/UISv_ElementStoneEffect/Panel";
		attrPanel = uiPrefab.GetChildControl<UIPanel>(attrStr);
		attrTable = uiPrefab.GetChildControl<UITable>(attrStr + "/UIGrid");
		attrScroll = uiPrefab.GetChildControl<UIScrollView>(attrStr);
		subUIPanels.Add(attrPanel);
		if(attrTable != null)
		{
			attrTable.sorting = UITable.Sorting.Alphabetic;
			attrTable.onReposition = attrScroll.ResetPosition;
		}
		gemAttrGroupTmp = uiPrefab.GetChildControl<Transform>("Container_Signet/UISv_ElementStoneEffect/Prefab_Effect").gameObject;
		gemAttrGroupTmp.gameObject.SetActive(false);

		// 宝石共鸣共鸣
		for(int i = 0; i < 4; i++){
			attrStr = string.Format("Container_Signet/SignetEffect/Prefab_Effect_{0}", i + 1);
			SignetCnndGroupEx signetCnndGroup = new SignetCnndGroupEx();
			signetCnndGroup.InitGroup(uiPrefab.GetChildControl<Transform>(attrStr).gameObject);
			cnndGroupList.Add(signetCnndGroup);
		}
		equipedGemNum.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Signet/ElementStoneNum").gameObject);

		lblSignetName = uiPrefab.GetChildControl<UILabelEx>("Container_Signet/SignetEffect/Lbl_Name");
		closeButton = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Set(closeButton.onClick, Close);
		
		// 装备列表
		for(int i = 0; i < equipView.Length; i++)
		{
			int pos = 0;
			string path = string.Empty;
			switch(i)
			{
				case 0:
					path = "EquipList/Tge_Arm";
					pos = 1;
					break;
				case 1:
					path = "EquipList/Tge_Cloth";
					pos = 2;
					break;
				case 2:
					path = "EquipList/Tge_Head";
					pos = 3;
					break;
				case 3:
					path = "EquipList/Tge_Leg";
					pos = 4;
					break;
				case 4:
					path = "EquipList/Tge_Special1";
					pos = 5;
					break;
				case 5:
					path = "EquipList/Tge_Special2";
					pos = 6;
					break;
			}
			equipView[i] = new EquipSlotGroup();
            equipView[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
			equipView[i].cellIndex = pos;
			// Every slot starts empty until a card is shown.
			equipView[i].SetGroupValue(null, null);
		}
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // While the handler is registered, each 17/53 message redraws the card and its slots.
        // OnPreClose removes it, so a closed window no longer reacts.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 53, S1135_QueryGuildMercenaryCardEquipInfo, false);
    }

	protected override void OnOpen()
	{
		base.OnOpen();
		// Selecting the fate tab here makes it the panel shown first on every opening.
		toggleFate.value = true;
		RefreshCardInfo();
		RefreshEquipSlots();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		// Resetting to the fate tab before closing keeps the break or gem panel from staying
		// selected for the next card, whose toggles for those tabs may be hidden.
		toggleFate.value = true;
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 53, S1135_QueryGuildMercenaryCardEquipInfo);
    }

	protected override void OnClose()
	{
		base.OnClose();
    }
    private void RefreshCardInfo()
    {
        // The break tab appears only when the card has breakthrough entries, and the gem tab only
        // when a signet is in use. repositionNow re-lays the grid so the visible toggles close up.
        toggleBreak.gameObject.SetActive(card.cardBreakInfos.Count > 0);
        toggleGem.gameObject.SetActive(card.cardSignet.useSignetRefId > 0);
        tgeGrid.repositionNow = true;

        // Only the selected tab actually refreshes; the others return at once.
        RefreshFateList();
        RefreshBreakInfo();
        RefreshGemList();

        // Skills come from the card's own data when it is awakened or has no positive
        // ConnectionID; otherwise they come from the connected card's data.
        RefCard refCard = (card.cardData.IsAwaken || card.cardData.ConnectionID <= 0) ? card.cardData : RefCard.GetCardData(card.cardData.ConnectionID);
        RefSkillInfo leaderSkill = RefSkillInfo.GetRefSkillInfo(refCard.LeaderSkillID);

        leaderSkillDesc.text = leaderSkill == null ? string.Empty : leaderSkill.GetSkillDesc(card.leaderSkillLv);

        int maxLeaderSkillLv = 1;
        List<string> leaderBreakSkillDesc = new List<string>();
        // Counts the leader skill's breakthrough levels by probing 1, 2, 3… until a lookup fails.
        // With levels 1 to 4 defined and leader level 3, the label ends in "3/4". The break
        // entries are only counted here, not shown.
        for (int breakLv = 1; true; breakLv++)
        {
            RefBreakSkill breakSkill = RefBreakSkill.GetBreakSkill(refCard.LeaderSkillID, breakLv);
            if (breakSkill == null)
            {
                break;
            }
            else
            {
                maxLeaderSkillLv = breakLv;
            }
        }

        leaderSkillLv.text = GameMessage.GetLang("$Win_CardTips_LevelTitle") + string.Format("{0}/{1}", card.leaderSkillLv, maxLeaderSkillLv);

        RefSkillInfo actSkill = RefSkillInfo.GetRefSkillInfo(refCard.ActiveSkillID);
        activeSkill.SetSkillGroupValue(actSkill, card.activeSkillLv);
        // The click opens CardSkillWindow with the active skill's stage list. If actSkill is null,
        // that window returns without opening.
        activeSkill.SetOnClickCall(() => {
            BaseWindowWrapper<CardSkillWindow>.instance.OpenBreakSkillDetail(actSkill, card.activeSkillLv);
        }, false);


        activeSkillDesc.text = actSkill != null ? actSkill.GetSkillName() : string.Empty;

        int comblexSkillID = 0;
        RefCard refCb = null;
        int skillLv = 1;
        // The combo skill comes from this card at its active skill level when the card is major,
        // and otherwise from the first convergence hero at level 1. If neither applies, the ID
        // stays 0 and the combo group is hidden.
        if (card.cardData.major)
        {
            refCb = refCard;
            skillLv = card.activeSkillLv;
        }
        else if (refCard.ConvergenceHeroID.Count > 0)
        {
            refCb = RefCard.GetCardData(refCard.ConvergenceHeroID[0]);
            skillLv = 1;
        }

        if(refCb != null)
            comblexSkillID = refCb.GetConvergenceSkillID();

        comblexSkill.parent.SetActive(comblexSkillID != 0);

        if (comblexSkillID!= 0)
        {
            RefSkillInfo convergenceSkill = RefSkillInfo.GetRefSkillInfo(comblexSkillID);
            if (convergenceSkill != null)
            {
                comblexSkill.SetSkillGroupValue(convergenceSkill, skillLv);
                comblexSkill.SetOnClickCall(() =>
                {
                    BaseWindowWrapper<CardSkillWindow>.instance.OpenConvergenceSkillDetail(convergenceSkill, skillLv, card.cardData.GetConvergenceSkillDesc(), actSkill, card.cardData.major);
                }, false);

                comblexSkillDesc.text = convergenceSkill != null ? convergenceSkill.GetSkillName() : string.Empty;
            }
        }
        // maxSkillLv is the active skill's breakthrough count, and it is reused below as the combo
        // skill's maximum.
        int maxSkillLv = 1;
        for (int breakLv = 1; true; breakLv++)
        {
            RefBreakSkill breakSkill = RefBreakSkill.GetBreakSkill(refCard.ActiveSkillID, breakLv);
            if (breakSkill == null)
            {
                break;
            }
            else
            {
                maxSkillLv = breakLv;
            }
        }

        activeSkillLv.text = GameMessage.GetLang("$Win_CardTips_LevelTitle") + string.Format("{0}/{1}", card.activeSkillLv, maxSkillLv);
        if (card.CheckOpenStarLanguage())
        {
            comblexSkillLv.gameObject.SetActive(true);
            // Shown only when CheckOpenStarLanguage holds; the current level follows the same
            // major rule as skillLv above.
            comblexSkillLv.text = string.Format("{0}/{1}", card.cardData.major ? card.activeSkillLv : 1, maxSkillLv);
        }
        else
        {
            comblexSkillLv.gameObject.SetActive(false);
        }
        

        // The loop stops at the shorter of the slot array and the card's passive ID list.
        for (int i = 0; i < passiveSkill.Length && i < card.cardData.PassiveSkillID.Count; i++)
        {
            RefSkillInfo pSkill = RefSkillInfo.GetRefSkillInfo(card.cardData.PassiveSkillID[i]);
            int skillLvl = card.GetSkillRealLevel(i);
            // idx, pSkill and skillLvl are declared inside the loop so each click lambda captures
            // its own copies. Capturing i directly would give every lambda the shared loop
            // variable's final value.
            int idx = i;
            passiveSkill[i].SetSkillGroupValue(pSkill, skillLvl);
            passiveSkill[i].SetOnClickCall(() =>
            {
                BaseWindowWrapper<CardSkillWindow>.instance.OpenNormalSkillDetail(pSkill, skillLvl, idx);
            }, false);
        }

        cardLevel.text = card.level.ToString();
        // Stats depend on teamType and are rounded to whole numbers by F0; for example, 1234.6
        // shows as 1235.
        labelHp.text = card.GetCardHp(teamType).ToString("F0");
        labelAtk.text = card.GetCardAtk(teamType).ToString("F0"); ;
        labelDef.text = card.GetCardDef(teamType).ToString("F0"); ;
        labelPercision.text = card.GetCardHitLevel(teamType).ToString("F0"); ;
        labelDodge.text = card.GetCardDodgeLevel(teamType).ToString("F0"); ;
        labelCritRate.text = card.GetCardCritLevel(teamType).ToString("F0"); ;
        labelCritResist.text = card.GetCardTenacityLevel(teamType).ToString("F0"); ;
        labelBreakParry.text = card.GetCardPenetrateLevel(teamType).ToString("F0"); ;
        labelParry.text = card.GetCardParryLevel(teamType).ToString("F0"); ;
        cardPower.text = card.GetCardPower(teamType).ToString();
        cardType.text = GameMessage.GetLang(card.cardData.CombatTypeID.ToString());
        cardName.text = card.cardData.GetName();
        cardView.SetCardGroupValue(card);
    }
    private void RefreshFateList()
    {
        if (!toggleFate.value)
            return;

        // Each fate is evaluated against the card's team for teamType and its equipped items. Rows
        // beyond fateCount are given null.
        CardTeamData team = card.GetTeam(teamType);
        List<EquipInfo> euipList = card.GetEquipedList();
        int fateCount = card.cardData.FateID.Count;
        for (int i = 0; i < fateCount; i++)
        {
            FateData fateData = new FateData(card.cardData.FateID[i],card.sId , euipList, team);
            if (i >= fateList.Count)
            {
                UIFateGroup fate = new UIFateGroup();
                // New rows are instantiated under the table only when the pool is short. For
                // example, going from a card with 5 fates to one with 3 reuses rows 0 to 2 and
                // nulls rows 3 and 4.
                fate.InitGroup(NGUITools.AddChild(fateTable.gameObject, PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("FateTemp.prefab")));
                fateList.Add(fate);
            }
            fateList[i].SetGroupValue(fateData);
        }
        for (int i = fateCount; i < fateList.Count; i++)
        {
            fateList[i].SetGroupValue(null);
        }
        // Reposition runs immediately here, and then the scroll view is reset to its start.
        fateTable.Reposition();
        fateSv.ResetPosition();
    }

    private void RefreshBreakInfo()
    {
		if(!toggleBreak.value) return;
        // The break infos are copied out of the collection and ordered by CardBreakInfo.Sort
        // before being shown row by row.
        List<CardBreakInfo> broks = new List<CardBreakInfo>(card.cardBreakInfos.Values);
        broks.Sort(CardBreakInfo.Sort);
		for(int i = 0; i < broks.Count; i++)
		{
			if(i >= breakAttrGroupList.Count)
			{
				UIBreakAttrGroup breakAttrGroup = new UIBreakAttrGroup();
				breakAttrGroup.InitGroup(NGUITools.AddChild(breakTable.gameObject, breakAttrTmp));
				breakAttrGroupList.Add(breakAttrGroup);
			}
			breakAttrGroupList[i].SetGroup(broks[i]);
			// Zero-padded names make the table's alphabetic order match the sorted order.
			breakAttrGroupList[i].parent.name = i.ToString("D8");
		}
		for(int i = broks.Count; i < breakAttrGroupList.Count; i++)
		{
			breakAttrGroupList[i].SetGroup(null);
		}
		// repositionNow defers the layout, and the table's onReposition then resets the scroll
		// view.
		breakTable.repositionNow = true;
    }
    private void RefreshGemList()
    {
		if(!toggleGem.value) return;
		SignetInfo signetInfo = PluginSingleton<ItemMgr>.Instance.GetSignetInfo(card.cardSignet.useSignetRefId);
		// Without signet data, the tab keeps its previous contents.
		if(signetInfo == null){
			return;
		}
		lblSignetName.text = GameMessage.GetLang("Signet_Attr_Title", signetInfo.refData.GetName());

		// One gem row is shown for each attribute, and rows beyond that count are hidden rather
		// than destroyed so they can be reused.
		List<AttrInfo> attrInfos = card.cardSignet.GetAllGemAttrs();

		for(int i = 0; i < attrInfos.Count; i++)
		{
			if(i >= attrGroupList.Count)
			{
				GemAttrBase attrAdd = new GemAttrBase();
				attrAdd.InitGroup(NGUITools.AddChild(attrTable.gameObject, gemAttrGroupTmp));
				attrGroupList.Add(attrAdd);
			}
			attrGroupList[i].parent.SetActive(true);
			attrGroupList[i].SetGroup(attrInfos[i], false);
			attrGroupList[i].parent.name = i.ToString("D8");
		}

		for(int i = attrInfos.Count; i < attrGroupList.Count; i++)
		{
			attrGroupList[i].parent.SetActive(false);
		}
		attrTable.Reposition();
		// 当前宝石槽位
		equipedGemNum.SetGroup(card.cardSignet);
		// 宝石共鸣
		List<SignetCondition> conditions = signetInfo.refData.conditions;
		// Each signet condition fills one of the four resonance slots in order, and the rest are
		// hidden.
		for(int i = 0; i < conditions.Count; i++)
		{
			cnndGroupList[i].parent.SetActive(true);
			cnndGroupList[i].parent.name = i.ToString("D8");
			cnndGroupList[i].SetGroup(conditions[i] , card.cardSignet);
		}
		for(int i = conditions.Count; i < cnndGroupList.Count; i++)
		{
			cnndGroupList[i].parent.SetActive(false);
		}
    }
	private void RefreshEquipSlots()
	{
		// 武将装备槽位
		List<EquipInfo> equips = card.GetEquipedList();
		// Every slot is emptied and its click list cleared first. A position the new card leaves
		// empty therefore shows nothing and keeps no handler from an earlier card.
		for(int i = 0; i < equipView.Length; i++)
		{
			equipView[i].SetGroupValue(null, null);
			equipView[i].groupButton.onClick.Clear();
		}
		for(int i = 0; i < equips.Count; i++)
		{
			EquipInfo equip = equips[i];
			// cellIndex is one-based; values outside 1 to 6 are skipped.
			int index = equip.cellIndex - 1;
			if(index < 0 || index >= equipView.Length)
			{
				continue;
			}
			equipView[index].SetGroupValue(equip, card);
			// 设置卡牌装备显示界面
			equipView[index].SetOnClickCall(() => { 
                    BaseWindowWrapper<CardEquipWindow>.instance.OpenEquipTip(equip);
                }, false);
		}
	}

    /// <summary>
    /// The packet itself is not read here; the card and slot views are redrawn from card.
    /// </summary>
    private void S1135_QueryGuildMercenaryCardEquipInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshCardInfo();
        RefreshEquipSlots();
    }

    /// <summary>
    /// A null card returns without opening. For mercenary and friend mercenary cards, an equipment
    /// query is sent by sId and cid before DoOpen.
    /// </summary>
    public void OpenCardTips(CardInfo _card, TeamType _teamType){
		if(_card == null){
			return;
		}
		card = _card;
		teamType = _teamType;
		if (_card is MercenaryCard || _card is FriendMercenaryCard)
            PluginSingleton<GuildMercenaryMgr>.Instance.Send_QueryGuildMercenaryCardEquipInfo(_card.sId, _card.cid);
        DoOpen();
	}
}
