/*
 * Drives card inheritance: the player picks a source card (fromCard) and then a target card
 * (toCard). The window previews the merged attributes, lists the extra cards and equipment the
 * target must consume, and sends the inherit request. Picking a source resets the target. Picking
 * a target rebuilds spendDatas through RefreshItemList, and ConfirmInherit later rereads that list
 * to collect item server ids. The receive slot stays hidden until a source is chosen, so a target
 * can only be picked after a source. Server replies for inherit and free-time updates are handled
 * only between OnPreOpen and OnPreClose. On success, the selection is reset once the effect ends.
 */
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeInheritWindow : BaseWindowWrapper<UpgradeInheritWindow>
{
    //SubPanel
    UIButton btnRule;

    //Panel
    TweenPosition containerCard;
    TweenAlpha containerInfo;
    UISprite receiveCard;
    GameObject noneSelectReceive;
    UIEventTrigger receiveEvent;
    UISprite selectCard;
    GameObject noneSelectUse;
    UIEventTrigger selectEvent;
    UIButton viewSelect;
    GameObject effectGo;

    UILabelEx costCrystal;
    UILabelEx freeGo;
    UIButton inherit;
    /// <summary>
    /// RefreshItemList fills at most these four slots, but ConfirmInherit walks every entry of
    /// spendDatas.
    /// </summary>
    SpendItemGroup[] spendItems = new SpendItemGroup[4];

    UIPanel breakPanel;
    UIScrollView breakSv;
    UITable breakTable;
    GameObject breakAttrTmp;
    GameObject noneBreak;

    DescrGroup starLevel = new DescrGroup();
    DescrGroup cardLevel = new DescrGroup();
    DescrGroup cardQulity = new DescrGroup();
    DescrGroup activeSkill = new DescrGroup();
    DescrGroup leaderSkill = new DescrGroup();
    DescrGroup skillOne = new DescrGroup();
    DescrGroup skillTwo = new DescrGroup();
    DescrGroup skillThree = new DescrGroup();
    DescrGroup skillFour = new DescrGroup();
    DescrGroup cardName = new DescrGroup();
    /// <summary>
    /// Break attribute rows are created lazily in RefreshInheritAttr and reused across selections.
    /// Surplus rows are blanked, not destroyed.
    /// </summary>
    List<UIBreakAttrGroup> breakAttrGroupList = new List<UIBreakAttrGroup>();

    //Datas
    CardInfo fromCard;
    /// <summary>
    /// toCard is meaningful only while fromCard is set. Choosing or clearing the source clears it
    /// through NoneReceiveCard.
    /// </summary>
    CardInfo toCard;

    /// <summary>
    /// Each required item merged by UniformID, with its total count. It is rebuilt in
    /// RefreshItemList and read by ConfirmInherit.
    /// </summary>
    List<RewardStruct> spendDatas = new List<RewardStruct>();

    protected override void OnInitUIControlLogic() 
    {
        base.OnInitUIControlLogic();

        //SubPanel
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Add(btnRule.onClick, delegate()
            {
                BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.CardInherit);
            });

        //Panel
        containerCard = uiPrefab.GetChildControl<TweenPosition>("Container_Card");
        containerInfo = uiPrefab.GetChildControl<TweenAlpha>("Complete");
        effectGo = uiPrefab.GetChildControl<Transform>("Contain_Bg/Texture_Bg").gameObject;

        // The card containers get a UIEventTrigger so that clicking the slot itself opens the hero
        // picker.
        receiveEvent = uiPrefab.GetChildControl<Transform>("Container_Card/Container_Card2").AddMissingComponent<UIEventTrigger>();
        receiveCard = uiPrefab.GetChildControl<UISprite>("Container_Card/Container_Card2/Spt_Icon");
        noneSelectReceive = uiPrefab.GetChildControl<UISprite>("Container_Card/Container_Card2/Spt_Plus").gameObject;

        selectEvent = uiPrefab.GetChildControl<Transform>("Container_Card/Container_Card1").AddMissingComponent<UIEventTrigger>();
        selectCard = uiPrefab.GetChildControl<UISprite>("Container_Card/Container_Card1/Spt_Icon");
        noneSelectUse = uiPrefab.GetChildControl<UISprite>("Container_Card/Container_Card1/Spt_Plus").gameObject;
        EventDelegate.Add(selectEvent.onClick, OpenSelectUse);
        EventDelegate.Add(receiveEvent.onClick, OpenSelectReceive);

        viewSelect = uiPrefab.GetChildControl<UIButton>("Container_Card/Btn_Look");
        EventDelegate.Add(viewSelect.onClick, ViewSelectChange);

        for (int i = 0; i < spendItems.Length; i++)
        {
            // Slot paths are numbered from 1: Prefab_Reward1 to Prefab_Reward4.
            string path = string.Format("Container_Card/Spt_Reward/Prefab_Reward{0}", i + 1);
            spendItems[i] = new SpendItemGroup();
            spendItems[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }

        costCrystal = uiPrefab.GetChildControl<UILabelEx>("Container_Card/Btn_Sure/Lbl_Num");
        freeGo = uiPrefab.GetChildControl<UILabelEx>("Container_Card/Btn_Sure/Lbl_Free");
        inherit = uiPrefab.GetChildControl<UIButton>("Container_Card/Btn_Sure");
        EventDelegate.Add(inherit.onClick, ConfirmInherit);

        starLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Star").gameObject);
        cardLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Lv").gameObject);
        cardQulity.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Quality").gameObject);
        activeSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_KillSkill").gameObject);
        leaderSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_CaptainSkill").gameObject);
        skillOne.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Skill1").gameObject);
        skillTwo.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Skill2").gameObject);
        skillThree.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Skill3").gameObject);
        skillFour.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Skill4").gameObject);
        cardName.InitGroup(uiPrefab.GetChildControl<Transform>("Complete/Attribute/Lbl_Name").gameObject);

        breakPanel = uiPrefab.GetChildControl<UIPanel>("Complete/UISv_Breakthrough/Panel");
        breakSv = uiPrefab.GetChildControl<UIScrollView>("Complete/UISv_Breakthrough/Panel");
        breakTable = uiPrefab.GetChildControl<UITable>("Complete/UISv_Breakthrough/Panel/UIGrid");
        breakAttrGroupList.Clear();
        breakAttrTmp = uiPrefab.GetChildControl<Transform>("Complete/UISv_Breakthrough/Prefab_Ability").gameObject;
        noneBreak = uiPrefab.GetChildControl<Transform>("Complete/UISv_Breakthrough/Texture_Not").gameObject;

        subUIPanels.Add(breakPanel);
    }

    protected override void OnPreOpen() 
    {
        base.OnPreOpen();

        // These are the handlers for messages (3,36) and (3,37). OnPreClose unregisters the same
        // pairs, so replies arriving after close are not routed here.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 36, S0324_CardInherit, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 37, S0325_InheritFreeTimes, false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Every open starts from an empty selection, with the guide circle on the source slot.
        SelectUseCard(null);

        WinMsg.SendMsg(WinMsgType.CheckUnlockValue, new object[]{ UnlockType.UpgradeInherit.ToString() });
    }

    protected override void OnPreClose() 
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 36, S0324_CardInherit);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 37, S0325_InheritFreeTimes);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void OpenSelectUse()
    {
        BaseWindowWrapper<InheritSelectHeroWindow>.instance.OpenSelectUse();
    }

    private void OpenSelectReceive()
    {
        BaseWindowWrapper<InheritSelectHeroWindow>.instance.OpenSelectReceive();
    }

    private void ViewSelectChange()
    {
        // The look button is shown only after a source is picked, so fromCard is set here.
        BaseWindowWrapper<UpgradeInheritTalentWindow>.instance.ViewInheritChange(fromCard);
    }

    /// <summary>
    /// Turns spendDatas into lists of server ids. Each card entry takes same-reference cards other
    /// than toCard and other than those matched by CardInfo.PredicateCard. Universal items of the
    /// card's base star level also count toward the requirement. For example, needing 3 with 1
    /// eligible card and 5 universals passes the check, but only 1 card id is collected, so the
    /// shortage prompt asks for 2 universals.
    /// </summary>
    private void ConfirmInherit()
    {
        List<long> cardSidList = new List<long>();
        List<long> equipSidList = new List<long>();
        int totalConsume = 0;

        for(int i = 0; i < spendDatas.Count; i++)
        {
            RewardStruct data = spendDatas[i];

            switch (data.ItemType)
            {
                case PrizeType.Card:

                    int cardRefID = data.ItemID;
                    List<CardInfo> cardList = PluginSingleton<CardListMgr>.Instance.GetRefIDList(cardRefID);
                    cardList.Remove(toCard);
                    cardList.RemoveAll(CardInfo.PredicateCard);
                    int universalCardNum = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(RefCard.GetCardData(cardRefID).StarLevel[0]);
                    // The request is refused only if owned cards plus universal items still fall
                    // short.
                    if (cardList.Count + universalCardNum < data.count)
                    {
                        WinMsg.SendMsg(WinMsgType.CardNotEnough, new object[]{ data.ItemType, data.ItemID });
                        return;
                    }

                    totalConsume = data.count;

                    for (int j = 0; j < data.count; j++)
                    {
                        // Only existing cards are added; any rest is left for universal items to
                        // cover.
                        if (cardList.Count > j)
                        {
                            cardSidList.Add(cardList[j].sId);
                        }
                    }
                    break;

                case PrizeType.Equip:

                    int equipRefID = data.ItemID;
                    List<EquipInfo> equipList = PluginSingleton<ItemMgr>.Instance.GetEquipList(equipRefID);
                    // Only untouched equipment counts: not worn by a card, not enhanced, not
                    // washed and not refined. Equipment has no universal substitute, so any
                    // shortage aborts.
                    equipList.RemoveAll((EquipInfo x) => { return x.equipCardId != 0 || x.enhanceLevel > 0 || x.HasWashed() || x.refineLevel > 0; });
                    if (equipList.Count < data.count)
                    {
                        GameMessage.ShowMessage("Inherit_EquipNotEnough", data.itemName);
                        return;
                    }

                    for (int j = 0; j < data.count; j++)
                    {
                        if (equipList.Count > j)
                        {
                            equipSidList.Add(equipList[j].sId);
                        }
                    }
                    break;
            }
        }

        // Free inherit times are used first. The crystal check runs only when none remain, and a
        // failed check aborts the request.
        if (PluginSingleton<CardListMgr>.Instance.inheritFreeTimes <= 0)
        {
            if( !PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(PluginSingleton<GeneralDefine>.Instance.InheritCostCrystal, true) )
                return;
        }

        // When the real cards cover the requirement, the request is sent at once. Otherwise the
        // player must confirm spending universal items of toCard's base star level; Cancel does
        // nothing.
        if (cardSidList.Count >= totalConsume)
        {
            PluginSingleton<CardListMgr>.Instance.Send_CardInherit(fromCard.sId, toCard.sId, cardSidList, equipSidList);
        }
        else
        {
            int shortageNum = totalConsume - cardSidList.Count;
            string universalName = PluginSingleton<ItemMgr>.Instance.GetUniversalName(toCard.cardData.StarLevel[0]);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConsumeUniversal", shortageNum, universalName), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, delegate()
            {
                PluginSingleton<CardListMgr>.Instance.Send_CardInherit(fromCard.sId, toCard.sId, cardSidList, equipSidList);
            }, false);
        }
    }

    /// <summary>
    /// True for cards of quality 1 or lower.
    /// </summary>
    public bool PredicateUseCard(CardInfo _card)
    {
        return _card.quality <= 1;
    }

    /// <summary>
    /// True when the candidate differs from a fresh copy in fromCard's StarLevel[1] group: another
    /// group value, quality above 1, level above 1, or stars above its base star level. It reads
    /// fromCard, so a source must be set first.
    /// </summary>
    public bool PredicateReceiveCard(CardInfo _card)
    {
        return _card.cardData.StarLevel[1] != fromCard.cardData.StarLevel[1] ||
               _card.quality > 1 ||
               _card.level > 1 ||
               _card.starLevel > _card.cardData.StarLevel[0];
    }

    /// <summary>
    /// Hiding receiveEvent here keeps a target from being chosen without a source.
    /// </summary>
    private void NoneSelectCard()
    {
        viewSelect.gameObject.SetActive(false);
        receiveEvent.gameObject.SetActive(false);
        fromCard = null;
        RefIcon.SetSprite(selectCard, string.Empty);
        cardName.fromValue.text = string.Empty;
        noneSelectUse.SetActive(true);
    }

    /// <summary>
    /// Reverses the slide and fade tweens that SelectReceiveCard plays forward. It also disables
    /// the inherit button and hides every spend slot.
    /// </summary>
    private void NoneReceiveCard()
    {
        containerCard.PlayReverse();
        containerInfo.PlayReverse();
        toCard = null;
        RefIcon.SetSprite(receiveCard, string.Empty);
        costCrystal.text = "0";
        inherit.isEnabled = false;
        for (int i = 0; i < spendItems.Length; ++i)
        {
            spendItems[i].parent.SetActive(false);
        }

        cardName.toValue.text = string.Empty;
        noneSelectReceive.SetActive(true);
    }

    /// <summary>
    /// A new source always clears the target, because costs and the preview depend on both cards.
    /// Reselecting the current source does nothing, which keeps the chosen target.
    /// </summary>
    public void SelectUseCard(CardInfo _card)
    {
        if (_card == null)
        {
            NoneSelectCard();
            NoneReceiveCard();
            RefershPrice();
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", noneSelectUse, true);
            return;
        }

        if (_card == fromCard)
        {
            return;
        }

        fromCard = _card;
        NoneReceiveCard();
        RefIcon.SetSprite(selectCard, _card.cardData.ID);
        viewSelect.gameObject.SetActive(true);
        receiveEvent.gameObject.SetActive(true);
        UIWidgetEffect.StopEffect(noneSelectUse);
        UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", noneSelectReceive, true);

        cardName.fromValue.text = _card.cardData.GetName();
        noneSelectUse.SetActive(false);
        RefershPrice();
    }

    /// <summary>
    /// Null clears only the target and keeps the source. toCard is assigned before the refresh
    /// calls because they all read it.
    /// </summary>
    public void SelectReceiveCard(CardInfo _card)
    {
        if (_card == null)
        {
            NoneReceiveCard();
            return;
        }

        if (_card == toCard)
        {
            return;
        }

        toCard = _card;
        UIWidgetEffect.StopEffect(noneSelectReceive);
        containerCard.PlayForward();
        containerInfo.PlayForward();
        cardName.toValue.text = _card.cardData.GetName();
        RefIcon.SetSprite(receiveCard, _card.cardData.ID);

        inherit.isEnabled = true;

        noneSelectReceive.SetActive(false);

        RefreshItemList();
        RefreshInheritAttr();
        RefershPrice();
    }

    /// <summary>
    /// Builds the consumption list keyed by UniformID so the same item from several sources merges
    /// into one entry. For star levels, each step from the target's star up to the source's adds
    /// that step's CardExpense in copies of the target card. For example, target 2 and source 4 sum
    /// steps 2 and 3.
    /// </summary>
    private void RefreshItemList()
    {
        int fromStarLevel = fromCard.starLevel;
        int toStarLevel = toCard.starLevel;
        Dictionary<int, RewardStruct> itemRewardDicts = new Dictionary<int, RewardStruct>();
        if ( fromStarLevel > toStarLevel )
        {
            for (int i = toStarLevel; i < fromStarLevel; i++)
            {
                RefStarLvlUpInfo starInfo = RefStarLvlUpInfo.GetUpgradeInfo(toCard.cardData.StarLevel[0], i);
                RefUniformItem cardItem = RefUniformItem.GetRef(PrizeType.Card, toCard.cardData.ID, true);
                if( !itemRewardDicts.ContainsKey(cardItem.UniformID) )
                {
                    itemRewardDicts[cardItem.UniformID] = new RewardStruct(cardItem, starInfo.CardExpense);
                }
                else
                {
                    // RewardStruct is updated in place through the dictionary, so it is a
                    // reference type here.
                    itemRewardDicts[cardItem.UniformID].count += starInfo.CardExpense;
                }
            }
        }
        
        // Runs only if the source card is awakened. For each break the target lacks, from
        // toCount+1 to fromCount, the condition id is the base id times 100 plus the break index.
        // For example, base 1203 with target 1 and source 3 gives 120302 and 120303. The base id
        // is ConnectionID for an awakened target and ID otherwise.
        if(fromCard.cardData.IsAwaken)
        {
            int fromAwakenMaxTimes = fromCard.cardBreakInfos.Count;
            int toAwakenMaxTimes = toCard.cardBreakInfos.Count;
            for (int i = toAwakenMaxTimes + 1; i <= fromAwakenMaxTimes; i++)
            {
                int breakID = toCard.cardData.IsAwaken ? toCard.cardData.ConnectionID * 100 + i : toCard.cardData.ID * 100 + i;
                RefCardBreakCondition condition = RefCardBreakCondition.GetRef( breakID );
                if ( condition == null ) continue;
                List<RewardStruct> itemRequests = condition.GetBreakCostItems();
                for (int j = 0; j < itemRequests.Count; ++j)
                {
                    // Only card and equipment costs are shown and consumed here; other break costs
                    // are dropped.
                    if (itemRequests[j].ItemType != PrizeType.Equip && itemRequests[j].ItemType != PrizeType.Card)
                        continue;

                    if (!itemRewardDicts.ContainsKey(itemRequests[j].UniformID))
                    {
                        itemRewardDicts[itemRequests[j].UniformID] = itemRequests[j];
                    }
                    else
                    {
                        itemRewardDicts[itemRequests[j].UniformID].count += itemRequests[j].count;
                    }
                }
            }
        }

        // Display order follows the dictionary's enumeration of its values.
        spendDatas = new List<RewardStruct>(itemRewardDicts.Values);

        int dataNum = Mathf.Min(spendDatas.Count, spendItems.Length);

        for (int i = 0; i < dataNum; i++)
        {
            RewardStruct data = spendDatas[i];
            switch (data.ItemType)
            {
                case PrizeType.Card:

                    int cardRefID = data.ItemID;
                    List<CardInfo> cardList = PluginSingleton<CardListMgr>.Instance.GetRefIDList(cardRefID);
                    cardList.Remove(toCard);
                    // Same filtering as ConfirmInherit, so the shown owned count matches what the
                    // confirm check uses.
                    cardList.RemoveAll(CardInfo.PredicateCard);
                    int universalNum = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(RefCard.GetCardData(cardRefID).StarLevel[0]);
                    spendItems[i].SetSpendGroupValue(data.ItemType, cardRefID, cardList.Count, data.count, universalNum, true);
                    break;
                case PrizeType.Equip:

                    int equipRefID = data.ItemID;
                    List<EquipInfo> equipList = PluginSingleton<ItemMgr>.Instance.GetEquipList(equipRefID);
                    equipList.RemoveAll((EquipInfo x) => { return x.equipCardId != 0 || x.enhanceLevel > 0 || x.HasWashed() || x.refineLevel > 0; });
                    // Equipment passes 0 universal items and false, unlike cards.
                    spendItems[i].SetSpendGroupValue(data.ItemType, equipRefID, equipList.Count, data.count, 0, false);
                    break;
            }

            spendItems[i].UseItemTips(UIWidget.Pivot.Top);
        }

        // Slots beyond the number of entries are hidden.
        for (int i = dataNum; i < spendItems.Length; i++)
        {
            spendItems[i].Show(false);
        }
    }

    private void RefershPrice()
    {
        // The cost turns red when crystals fall below InheritCostCrystal, even while free times
        // hide it.
        bool isEnough = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.InheritCostCrystal;
        int freeTimes = PluginSingleton<CardListMgr>.Instance.inheritFreeTimes;

        costCrystal.color = isEnough ? Color.white : Color.red;

        costCrystal.text = PluginSingleton<GeneralDefine>.Instance.InheritCostCrystal.ToString();
        // With free times left, the free label (e.g. "Free(2)") replaces the crystal cost.
        freeGo.gameObject.SetActive(freeTimes > 0);
        freeGo.text = string.Format("{0}({1})", GameMessage.GetLang("Free"), freeTimes);
        costCrystal.gameObject.SetActive(freeTimes <= 0);
    }

    /// <summary>
    /// Each row shows the target's current value next to the higher of the two cards' values. The
    /// exception is quality, whose right side is always the source's quality. For example, source
    /// level 40 and target level 1 show "1" and "40".
    /// </summary>
    private void RefreshInheritAttr()
    {
        int maxValue = Mathf.Max(fromCard.starLevel, toCard.starLevel);
        starLevel.SetGroupValue(GameMessage.GetLang("Recyle_Star", toCard.starLevel), GameMessage.GetLang("Recyle_Star", maxValue));

        maxValue = Mathf.Max(fromCard.level, toCard.level);
        cardLevel.SetGroupValue(toCard.level.ToString(), maxValue.ToString());

        cardQulity.SetGroupValue(GeneralDefine.GetQualityString(toCard.quality), GeneralDefine.GetQualityString(fromCard.quality));

        maxValue = Mathf.Max(fromCard.activeSkillLv, toCard.activeSkillLv);
        activeSkill.SetGroupValue(toCard.activeSkillLv.ToString(), maxValue.ToString());

        maxValue = Mathf.Max(fromCard.leaderSkillLv, toCard.leaderSkillLv);
        leaderSkill.SetGroupValue(toCard.leaderSkillLv.ToString(), maxValue.ToString());

        int toSkillCount = toCard.GetPassiveSkillCount();
        int fromSkillCount = fromCard.GetPassiveSkillCount();

        maxValue = Mathf.Max(fromCard.GetSkillRealLevel(0), toCard.GetSkillRealLevel(0));
        // The right side shows the max only if the source has that passive slot; otherwise it
        // shows locked, even if the target has it.
        skillOne.SetGroupValue(toSkillCount > 0 ? toCard.GetSkillRealLevel(0).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, fromSkillCount > 0 ? maxValue.ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked);

        maxValue = Mathf.Max(fromCard.GetSkillRealLevel(1), toCard.GetSkillRealLevel(1));
        skillTwo.SetGroupValue(toSkillCount > 1 ? toCard.GetSkillRealLevel(1).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, fromSkillCount > 1 ? maxValue.ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked);

        maxValue = Mathf.Max(fromCard.GetSkillRealLevel(2), toCard.GetSkillRealLevel(2));
        skillThree.SetGroupValue(toSkillCount > 2 ? toCard.GetSkillRealLevel(2).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, fromSkillCount > 2 ? maxValue.ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked);

        maxValue = Mathf.Max(fromCard.GetSkillRealLevel(3), toCard.GetSkillRealLevel(3));
        skillFour.SetGroupValue(toSkillCount > 3 ? toCard.GetSkillRealLevel(3).ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked, fromSkillCount > 3 ? maxValue.ToString() : PluginSingleton<GeneralDefine>.Instance.SkillLocked);

        // Both break lists are sorted with CardBreakInfo.Sort before being paired by index.
        List<CardBreakInfo> from = new List<CardBreakInfo>(fromCard.cardBreakInfos.Values);
        List<CardBreakInfo> to = new List<CardBreakInfo>(toCard.cardBreakInfos.Values);
        from.Sort(CardBreakInfo.Sort);
        to.Sort(CardBreakInfo.Sort);

        int maxBreakInfoCount = Mathf.Max(from.Count, to.Count);
        // The first from.Count rows show the source's breaks. If the target has more, the
        // remaining rows show the target's entries from that index on. For example, source 2 and
        // target 3 give rows 0 and 1 from the source and row 2 from the target.
        for (int i = 0; i < from.Count; i++)
        {
            if (i >= breakAttrGroupList.Count)
            {
                UIBreakAttrGroup newAttr = new UIBreakAttrGroup();
                newAttr.InitGroup(NGUITools.AddChild(breakTable.gameObject, breakAttrTmp));
                breakAttrGroupList.Add(newAttr);
            }

            breakAttrGroupList[i].SetGroup(from[i]);
            // The zero-padded name makes name order match index order; row 2 is named "00000002".
            breakAttrGroupList[i].parent.name = i.ToString("D8");
        }

        for (int i = from.Count; i < to.Count; i++)
        {
            if (i >= breakAttrGroupList.Count)
            {
                UIBreakAttrGroup newAttr = new UIBreakAttrGroup();
                newAttr.InitGroup(NGUITools.AddChild(breakTable.gameObject, breakAttrTmp));
                breakAttrGroupList.Add(newAttr);
            }

            breakAttrGroupList[i].SetGroup(to[i]);
            breakAttrGroupList[i].parent.name = i.ToString("D8");
        }

        // Rows left from earlier, longer selections are cleared with null.
        for (int i = maxBreakInfoCount; i < breakAttrGroupList.Count; i++)
        {
            breakAttrGroupList[i].SetGroup(null);
        }

        // The table is laid out before the scroll view resets, so the reset sees the new content
        // size.
        breakTable.Reposition();
        breakSv.ResetPosition();
        noneBreak.SetActive(maxBreakInfoCount <= 0);
    }

    /// <summary>
    /// On success, the result window opens and the selection resets only after the effect finishes,
    /// with the NGUI shade on in between. On failure, the result code's name is shown as the
    /// message key.
    /// </summary>
    private void S0324_CardInherit(NetworkPacket _msg)
    {
        S_CardInherit.data data = _msg.GetPacketData<S_CardInherit.data>();

        if (data.res == GeneralErrorResult._eGenErrorResSucceed)
        {
            UINormalEffect effectControl = UINormalEffect.BeginEffect(this, "UI_UpgradeInherit", effectGo, 0f, 4.5f, true);
            UIEffectControl.Instance.ShadeNGUI(true);
            EventDelegate.Add(effectControl.OnFinished, delegate()
            {
                BaseWindowWrapper<UpgradeInheritEndWindow>.instance.OpenInheritResult(data);
                SelectUseCard(null);
                UIEffectControl.Instance.ShadeNGUI(false);
            });

            // The source card is also removed from its mine search team using the sid from the
            // reply.
            PluginSingleton<GuildTDMgr>.Instance.LeaveTDMineSearchTeam(data.fronCardSid);
        }
        else
        {
            GameMessage.ShowMessage(data.res.ToString());
        }
    }

    /// <summary>
    /// The packet is not read; it only triggers a refresh of the price and free-times display.
    /// </summary>
    private void S0325_InheritFreeTimes(NetworkPacket _msg)
    {
        RefershPrice();
    }
}
