/*
 * Runs a card-upgrade window in which the player picks one card and levels it either by feeding
 * other cards or by spending exp dust. One shared list view changes roles. RefreshWindow sets it
 * up for picking the target, and SelectUpgradeCard switches it to picking materials through
 * swapped sort, filter and click callbacks. State shared across methods is selectCard, the
 * spendCardList queue and the addExp/currentAddExp pair, which drives a per-frame level preview in
 * card mode. Confirming sends Send_CardRankUp, and the server reply in OnCardLevelUp starts an
 * effect chain that ends in ShowSuccessTips and RefreshSelectCardInfo. Handlers registered in
 * OnPreOpen are removed again in OnPreClose.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using c2g;
using CrystalNetClient;

/// <summary>
/// Every UI field below is looked up by child path once in OnInitUIControlLogic, so the other
/// methods assume those lookups succeeded.
/// </summary>
public class UpgradeCardWindow : BaseWindowWrapper<UpgradeCardWindow>
{
    private GameObject containerUpgrade;

    private UIEventTrigger triggerSelect;
    private UISprite sptPortraitSelect;
    private UISprite sptQualitySelect;

    private CardExpGroup cardLevel;
    private CardExpGroup nextCardLevel;
    private CardExpGroup moveCardLevel;

    /// <summary>
    /// Start and end local positions for the level panel that slides across in ShowSuccessTips
    /// after a level up; ResetMoveCardInfoPos puts it back at moveFrom.
    /// </summary>
    private Vector3 moveFrom = new Vector3(84f, -194f, 0f);
    private Vector3 moveTo = new Vector3(-187f, -194f, 0f);

    /// <summary>
    /// OnOpen passes this to RefreshWindow, so setting it before the window opens preselects a
    /// card; null means no target is chosen yet.
    /// </summary>
    public CardInfo selectCard;
    private CardInfo nextCard;

    /// <summary>
    /// addExp is the target extra exp: the sum of queued cards' spend exp in card mode, or the exp
    /// missing to the next level in dust mode. currentAddExp eases toward it each frame for the
    /// preview.
    /// </summary>
    private float addExp = 0;
    private float currentAddExp = 0;

    private UIProgressBarEx cardExp;

    /// <summary>
    /// Queued material cards keyed by card sId, each mapped to the SpendCard view cloned from
    /// spendTemplate; ToggleUseUpgrade caps it at 10 entries.
    /// </summary>
    private Dictionary<long, SpendCard> spendCardList = new Dictionary<long, SpendCard>();
    private UIEventTrigger buttonSpend;
    private UIGrid spendGrid;
    private GameObject spendTemplate;

    private UILabelEx lblSpendCount;
    private UILabelEx lblSpendGold;
    private UIButton  btnQuickPutin;

    private UIButton useCardUpgrade;

    private UILabelEx allDustCount;
    private UILabelEx costDustCount;

    private UIButton useDustUpgrade;
    private UIButton useDustMultiUpgrade;

    private UIToggle toggleCard;
    private UIToggle toggleDust;

    private UILabelEx cardAmount;

    /// <summary>
    /// Serves both phases: choosing the target card and choosing material cards, with its callbacks
    /// reassigned on each switch.
    /// </summary>
    private WrapCardListViewer<UITeamCardGroup> cardListView = new WrapCardListViewer<UITeamCardGroup>();

    #region UI Init & Control
    /// <summary>
    /// Binds every control by path and wires click handlers; ResetState runs last because it needs
    /// containerUpgrade and both selection sprites to be bound already.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        containerUpgrade = uiPrefab.GetChildControl<Transform>("Content_UpGrade").gameObject;

        sptPortraitSelect = uiPrefab.GetChildControl<UISprite>("Content_UpGrade/Container_Role/Spt_Portrait");
        sptQualitySelect = uiPrefab.GetChildControl<UISprite>("Content_UpGrade/Container_Role/Spt_Quality");
        triggerSelect = uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Role").AddMissingComponent<UIEventTrigger>();
        // Clicking the chosen card's portrait rebuilds the list in target-picking mode without a
        // preselected card.
        EventDelegate.Set(triggerSelect.onClick, () => { RefreshWindow(); });

        cardLevel = new CardExpGroup();
        cardLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/BeforCardInfo").gameObject);
        nextCardLevel = new CardExpGroup();
        nextCardLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/AfterCardInfo").gameObject);
        moveCardLevel = new CardExpGroup();
        moveCardLevel.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/MoveCardInfo").gameObject);
        // The sliding panel starts empty and is only filled during the post-upgrade animation.
        moveCardLevel.SetCardGroupValue(null);

        cardExp = uiPrefab.GetChildControl<UIProgressBarEx>("Content_UpGrade/Container_Select/UIPrg_Exp");

        spendTemplate = uiPrefab.GetChildControl<Transform>("Content_UpGrade/Template/SpendCard").gameObject;
        spendTemplate.SetActive(false);
        spendGrid = uiPrefab.GetChildControl<UIGrid>("Content_UpGrade/Container_Select/Container_UseCard/SelectCard/UIGrid");
        spendGrid.animateSmoothly = false;

        buttonSpend = uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/Container_UseCard/SelectCard").AddMissingComponent<UIEventTrigger>();
        // Clicking the queued-materials area removes one queued card through CancelUseCard.
        EventDelegate.Set(buttonSpend.onClick, CancelUseCard);

        btnQuickPutin = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_UseCard/Btn_QuickPutIn");
        EventDelegate.Set(btnQuickPutin.onClick, QuickPutIn);

        useCardUpgrade = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_UseCard/Btn_Upgrade");
        EventDelegate.Set(useCardUpgrade.onClick, ConfirmUpgrade);

        allDustCount = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Container_ExpDust/Lbl_ExpDustCount");
        costDustCount = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Container_ExpDust/Lbl_CostExpDust");

        useDustUpgrade = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_ExpDust/Btn_Upgrade");
        EventDelegate.Set(useDustUpgrade.onClick, ConfirmDustUpgrade);

        useDustMultiUpgrade = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_ExpDust/Btn_MultiUpgrade");
        EventDelegate.Set(useDustMultiUpgrade.onClick, ConfirmDustMultiUpgrade);

        lblSpendCount = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Container_UseCard/Lbl_CardNumber");
        lblSpendCount.SetActive(true);
        lblSpendGold = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Lbl_SpendGold");

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));

        toggleCard = uiPrefab.GetChildControl<UIToggle>("Tge_EatHero");
        toggleDust = uiPrefab.GetChildControl<UIToggle>("Tge_Exp");
        cardAmount = uiPrefab.GetChildControl<UILabelEx>("Lbl_CardAmount");

        subUIPanels.Add(cardListView.cardListPanel);

        ResetState();
    }

    protected override void OnPreOpen()
    {
        // Both currency handlers go to OnPlayerCurrencyChange so cost labels recolor when money or
        // dust changes; every registration here has a matching unregister in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 17, OnCardLevelUp, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, OnPlayerCurrencyChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 14, OnPlayerCurrencyChange, false);
        WinMsg.RegisterMsg(WinMsgType.CardListCountChanged, RefreshCardCount);

        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWindow(selectCard);
        RefreshCardCount();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 17, OnCardLevelUp);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, OnPlayerCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 14, OnPlayerCurrencyChange);
        WinMsg.UnregisterMsg(WinMsgType.CardListCountChanged, RefreshCardCount);

        base.OnPreClose();
        ResetState();
        // UpdateUseCardExp may have been added to the global update list by SelectUpgradeCard or
        // ChangeForUseCard; removing it here stops it running after the window closes.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateUseCardExp);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Destroys queued material views and zeroes the exp counters so the next opening starts
        // with an empty queue.
        ClearAllSpend();
    }
    #endregion

    #region Logical Control
    /// <summary>
    /// Returns the slide panel to its start position and clears it, ready for the next level-up
    /// slide.
    /// </summary>
    private void ResetMoveCardInfoPos()
    {
        moveCardLevel.parent.transform.localPosition = moveFrom;
        moveCardLevel.SetCardGroupValue(null);
    }

    /// <summary>
    /// Puts the list into target-picking mode: default card sort, no filter, and OnSelectEvent on
    /// click, then re-clicks _selectCard to restore a selection.
    /// </summary>
    public void RefreshWindow(CardInfo _selectCard = null)
    {
        cardListView.Sort = CardInfo.CompareCard;
        cardListView.Predicate = null;
        cardListView.ItemClickEvent = OnSelectEvent;
        cardListView.ItemWrapEnterEvent = OnCardEnterEvent;
        cardListView.ItemWrapOutEvent = OnCardOutEvent;
        cardListView.RefreshListView();
        cardListView.ClickItem(_selectCard);

        CardInfo playerCard = PluginSingleton<CardListMgr>.Instance.GetInitCard();
        // With no preselection, sends the list slot of the player's initial card to the guide
        // system when that card has a view in the list.
        if (_selectCard == null && playerCard != null)
        {
            UITeamCardGroup cardGroup = cardListView.GetCardGroup(playerCard);
            if (cardGroup != null)
            {
                GameObject cardSlot = cardListView.GetCardGroup(playerCard).parent;
                WinMsg.SendMsg(WinMsgType.guideInitCardSlot, cardSlot);
            }
        }
    }

    /// <summary>
    /// Cards already at their upgrade limit are refused with a notice; any other card, or null,
    /// becomes the target and the window switches to material mode.
    /// </summary>
    private void OnSelectEvent(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        if (_card != null && _card.CheckUpgradeMax())
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("ExpReachMax2"), MessageWindowType.System);
            return;
        }

        selectCard = _card;
        SelectUpgradeCard();
    }

    private void OnCardEnterEvent(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        // In picking mode, cards at their upgrade limit show the max icon and all others show no
        // mark.
        _cardGroup.SetCheckSprite(_card.CheckUpgradeMax() ? "MaxIcon" : string.Empty);
    }

    private void OnCardOutEvent(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {

    }

    /// <summary>
    /// Clears the chosen-card portrait and quality sprites and restarts the upgrade container tween
    /// from its start.
    /// </summary>
    public void ResetState()
    {
        RefIcon.SetSprite(sptQualitySelect, string.Empty);
        RefIcon.SetSprite(sptPortraitSelect, string.Empty);
        containerUpgrade.BeginTween(true, true);
        containerUpgrade.ResetTween(true);
    }

    /// <summary>
    /// Material-mode click handler that toggles a card in or out of the queue; it does nothing
    /// while dust mode is on. Removal subtracts the card's spend exp. Adding is refused at 10
    /// queued cards or once the projected exp reaches the cap. Each refusal also disables quick
    /// put-in, which stops QuickPutIn's loop.
    /// </summary>
    private void ToggleUseUpgrade(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        if (toggleDust.value)
            return;

        CardInfo spendCard = _card;
        if (spendCardList.ContainsKey(_card.sId))
        {
            // Only items inside the wrap grid's visible range [FirstItemIndex, LastItemIndex) have
            // a live view to update; other items get their mark from OnUseCardEnterEvent when
            // scrolled in.
            if (_index >= cardListView.wrapGrid.FirstItemIndex && _index < cardListView.wrapGrid.LastItemIndex)
                _cardGroup.SetCheckSprite(string.Empty);

            spendCardList[_card.sId].parent.Destroy();
            spendCardList.Remove(_card.sId);
            addExp -= spendCard.GetSpendExp();
        }
        else
        {
            if (spendCardList.Count >= 10)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("MoreThanMax"), MessageWindowType.System);
                btnQuickPutin.isEnabled = false;
                return;
            }
                
            // The cap is one below RefCardExp.GetTotalExp(teamLevel + 1). For example, with a cap
            // of 4999, a card at 4200 total and 700 queued (4900) still accepts one more card. The
            // check runs before the new card's exp is added, so that last card can carry the total
            // past 4999.
            if (addExp + selectCard.GetTotalExp() >= RefCardExp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel + 1) - 1f)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("ExpReachMax"), MessageWindowType.System);
                btnQuickPutin.isEnabled = false;
                return;
            }

            if (_index >= cardListView.wrapGrid.FirstItemIndex && _index < cardListView.wrapGrid.LastItemIndex)
                _cardGroup.SetCheckSprite("SelectIcon");

            addExp += spendCard.GetSpendExp();
            GameObject spendItem = spendGrid.gameObject.AddChild(spendTemplate);
            SpendCard spendGroup = new SpendCard();
            spendGroup.InitGroup(spendItem);
            spendGroup.SetCardGroupValue(spendCard);
            // Takes the next free depth under the grid's parent so the new item's three sprites,
            // set at depth+1..+3 by SetDepth, draw above earlier items.
            int depth = NGUITools.CalculateNextDepth(spendGrid.transform.parent.gameObject);
            spendGroup.SetDepth(depth);
            spendCardList.Add(_card.sId, spendGroup);
        }

        RefreshSpendCountColor();

        useCardUpgrade.gameObject.SetActive(spendCardList.Count > 0);
        // The counter reads "queued/10" and turns red when the queue is full.
        lblSpendCount.text = string.Format("{0}/{1}", spendCardList.Count, 10);
        lblSpendCount.color = (spendCardList.Count == 10) ? Color.red : Color.white;
        spendGrid.Reposition();

        // Re-evaluates whether quick put-in still has anything to add after this change.
        CheckQuickPutIn();
    }

    /// <summary>
    /// When a card scrolls into view in material mode, it is grayed in dust mode and shows the
    /// select icon if queued.
    /// </summary>
    private void OnUseCardEnterEvent(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        _cardGroup.portraitSprite.color = toggleDust.value ? Color.gray : Color.white;
        _cardGroup.SetCheckSprite(spendCardList.ContainsKey(_card.sId) ? "SelectIcon" : string.Empty);
    }

    private void OnUseCardOutEvent(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {

    }

    /// <summary>
    /// Dust labels update only in dust mode, comparing owned dust with addExp. Gold cost is addExp
    /// × GoldExpendFactor cut to an int; for example, 1500 exp at a factor of 2.5 costs 3750 and
    /// shows red if the player has less money.
    /// </summary>
    private void RefreshSpendCountColor()
    {
        if (selectCard == null)
            return;

        if (toggleDust.value)
        {
            int playerDust = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.expDust;
            allDustCount.text = playerDust.ToString();
            costDustCount.text = addExp.ToString("F0");
            costDustCount.color = (playerDust >= addExp) ? Color.green : Color.red;
        }

        int goldCost = (int)(addExp * PluginSingleton<GeneralDefine>.Instance.GoldExpendFactor);
        lblSpendGold.text = goldCost.ToString("F0");
        lblSpendGold.color = (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money >= goldCost) ? Color.white : Color.red;
    }

    /// <summary>
    /// Per-frame preview in card mode. It springs currentAddExp toward addExp, adds the rounded
    /// value to the chosen card's total exp, and derives the clone's level and in-level exp. For
    /// example, a total of 1000 plus 250.4 gives 1250, and the level is whatever GetLevelByExp
    /// returns for 1250. Runs only while hooked by SelectUpgradeCard or ChangeForUseCard, both of
    /// which need selectCard set.
    /// </summary>
    private void UpdateUseCardExp()
    {
        currentAddExp = NGUIMath.SpringLerp(currentAddExp, addExp, 3f, RealTime.deltaTime);

        int nextExp = selectCard.GetTotalExp() + Mathf.RoundToInt(currentAddExp);
        nextCard = selectCard.Clone();
        nextCard.level = RefCardExp.GetLevelByExp(nextExp);
        nextCard.exp = nextExp - RefCardExp.GetTotalExp(nextCard.level);

        int upgradeExp = RefCardExp.GetUpgradeExp(nextCard.level);
        cardExp.value = (float)nextCard.exp / upgradeExp;
        cardExp.content.text = string.Format("{0}/{1}", nextCard.exp, upgradeExp);

        // Once the preview reaches the cap, the bar shows full with the Max text and the previewed
        // level is pinned to the team level.
        if (nextExp >= RefCardExp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel + 1) - 1)
        {
            cardExp.value = 1;
            cardExp.content.text = GameMessage.GetLang("Max");
            nextCard.level = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel;
        }

        nextCardLevel.SetCardGroupValue(nextCard);
        // The after-upgrade panel shows only when its level label differs from the current one,
        // and ShowSuccessTips later reads that visibility to decide whether to play the slide.
        nextCardLevel.parent.SetActive(nextCardLevel.cardLevel.text != cardLevel.cardLevel.text);

        lblSpendGold.SetActive(nextExp > 0);
        useCardUpgrade.gameObject.SetActive(spendCardList.Count > 0);
    }

    /// <summary>
    /// Dust mode always previews exactly one level: addExp becomes the exp still missing to the
    /// next level, and currentAddExp jumps there without easing. The bar shows current progress
    /// rather than the preview.
    /// </summary>
    private void UpdateUseDustExp()
    {
        int upgradeExp = RefCardExp.GetUpgradeExp(selectCard.level);
        currentAddExp = addExp = upgradeExp - selectCard.exp;

        int nextExp = selectCard.GetTotalExp() + Mathf.RoundToInt(currentAddExp);
        nextCard = selectCard.Clone();
        nextCard.level = RefCardExp.GetLevelByExp(nextExp);
        nextCard.exp = nextExp - RefCardExp.GetTotalExp(nextCard.level);

        cardExp.value = (float)selectCard.exp / upgradeExp;
        cardExp.content.text = string.Format("{0}/{1}", selectCard.exp, upgradeExp);
        nextCardLevel.SetCardGroupValue(nextCard);
        nextCardLevel.parent.SetActive(true);
        lblSpendGold.SetActive(true);

        int cost = 0;
        // The five-level button is enabled only when CheckDustUpgrade(5) passes without notices;
        // the computed cost is discarded.
        useDustMultiUpgrade.isEnabled = CheckDustUpgrade(5, false, out cost);
        RefreshSpendCountColor();
    }

    private void ClearAllSpend()
    {
        foreach (SpendCard spendCard in spendCardList.Values)
        {
            spendCard.parent.Destroy();
        }
        spendCardList.Clear();

        lblSpendCount.text = string.Format("{0}/{1}", 0, 10);
        addExp = 0;
        currentAddExp = 0;
        lblSpendGold.text = "0";
        lblSpendCount.color = Color.white;
    }

    /// <summary>
    /// Central switch after a target is chosen or cleared. It refuses maxed cards, empties the
    /// queue, and shows the mode toggles only when a card is chosen. With a card, it hooks the
    /// preview and toggle handlers, forces card mode, and rebuilds the list as material selection.
    /// Without one, it unhooks them all.
    /// </summary>
    private void SelectUpgradeCard()
    {
        if (selectCard != null && selectCard.CheckUpgradeMax())
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("ExpReachMax2"), MessageWindowType.System);
            return;
        }

        ClearAllSpend();

        bool isNotNull = selectCard != null;
        toggleCard.gameObject.SetActive(isNotNull);
        toggleDust.gameObject.SetActive(isNotNull);
        lblSpendCount.SetActive(isNotNull);
        btnQuickPutin.gameObject.SetActive(isNotNull);

        if (selectCard == null)
        {
            containerUpgrade.BeginTween(false, true);
            RefIcon.SetSprite(sptQualitySelect, string.Empty);
            RefIcon.SetSprite(sptPortraitSelect, string.Empty);
            useCardUpgrade.gameObject.SetActive(false);

            EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateUseCardExp);
            EventDelegate.Remove(toggleCard.onChange, ChangeForUseCard);
            EventDelegate.Remove(toggleDust.onChange, ChangeForUseDust);
        }
        else
        {
            EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateUseCardExp);
            containerUpgrade.BeginTween(true, true);
            lblSpendCount.SetActive(true);

            RefIcon.SetSprite(sptPortraitSelect, selectCard.cardData.ID);
            RefIcon.SetSprite(sptQualitySelect, selectCard.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(selectCard.quality));

            EventDelegate.Add(toggleCard.onChange, ChangeForUseCard);
            EventDelegate.Add(toggleDust.onChange, ChangeForUseDust);
            // Setting toggleCard.value after the onChange handlers are added lets ChangeForUseCard
            // react to the mode change.
            toggleCard.value = true;

            cardListView.Predicate = PredicateTeamCard;
            cardListView.Sort = CardInfo.CompareSpendCard;
            cardListView.ItemClickEvent = ToggleUseUpgrade;
            cardListView.ItemWrapEnterEvent = OnUseCardEnterEvent;
            cardListView.ItemWrapOutEvent = OnUseCardOutEvent;
            cardListView.RefreshListView();

            // When no listed card is eligible for quick put-in, the window opens in dust mode
            // instead.
            if (!CheckQuickPutIn())
                toggleDust.value = true;
        }

        RefreshSelectCardInfo();
    }

    /// <summary>
    /// After a refresh, a card that has reached its limit sends the window back to target picking;
    /// otherwise the current mode's preview and buttons are recalculated. The current-level panel
    /// always shows the chosen card.
    /// </summary>
    private void RefreshSelectCardInfo()
    {
        if (selectCard == null)
        {
            cardLevel.SetCardGroupValue(null);
            nextCardLevel.SetCardGroupValue(null);
            return;
        }

        if (selectCard.CheckUpgradeMax())
        {
            RefreshWindow();
        }
        else
        {
            if(toggleDust.value)
                UpdateUseDustExp();
            if (toggleCard.value)
                CheckQuickPutIn();
        }

        cardLevel.SetCardGroupValue(selectCard);
    }

    /// <summary>
    /// Material-list filter; returns true for any card in a team, a guild TD defence team, the
    /// mercenary list, guild war or ladder arena, and for the chosen card itself or the player's
    /// initial card.
    /// </summary>
    private bool PredicateTeamCard(CardInfo _card)
    {
        return PluginSingleton<CardTeamMgr>.Instance.IsExistTeamBySid(_card.sId)
            || PluginSingleton<GuildTDMgr>.Instance.IsExistTDDefenceTeamBySid(_card.sId)
            || PluginSingleton<GuildMercenaryMgr>.Instance.GetMercenaryCardInfo(_card.sId) != null
            || _card.sId == selectCard.sId
            || _card.sId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.initCardSid
            || PluginSingleton<GuildWarMgr>.Instance.IsExistCardInGuildWar(_card.sId)
            || PluginSingleton<LadderArenaMgr>.Instance.IsExistTeamBySid(_card.sId);
    }

    /// <summary>
    /// Acts only when card mode turns on. It rehooks the per-frame preview, redraws every listed
    /// card so dust-mode graying is removed, and zeroes the exp counters.
    /// </summary>
    private void ChangeForUseCard()
    {
        if (toggleCard.value)
        {
            EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateUseCardExp);
            for (int i = 0; i < cardListView.wrapData.Count; i++)
            {
                cardListView.RefreshCardView(cardListView.wrapData[i]);
            }
            currentAddExp = addExp = 0;
            RefreshSpendCountColor();
            CheckQuickPutIn();
        }
    }

    /// <summary>
    /// Acts only when dust mode turns on. It stops the per-frame preview because dust mode sets its
    /// preview directly, drops every queued card, computes the one-level dust preview, and redraws
    /// the list grayed.
    /// </summary>
    private void ChangeForUseDust()
    {
        if (toggleDust.value)
        {
            EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateUseCardExp);
            ClearAllSpend();
            UpdateUseDustExp();
            for (int i = 0; i < cardListView.wrapData.Count; i++)
            {
                cardListView.RefreshCardView(cardListView.wrapData[i]);
            }
        }
    }

    /// <summary>
    /// Takes the last key in the dictionary's enumeration order and clicks that card in the list,
    /// so removal runs through ToggleUseUpgrade.
    /// </summary>
    private void CancelUseCard()
    {
        if (spendCardList.Count <= 0)
            return;

        List<long> keyList = new List<long>(spendCardList.Keys);
        CardInfo deleteCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(keyList[keyList.Count - 1]);
        cardListView.ClickItem(deleteCard);
    }

    /// <summary>
    /// Returns false and disables quick put-in when 10 cards are queued, when the queue holds as
    /// many cards as the list (including 0 of 0), or when the exp cap is reached. Otherwise it
    /// returns true only if some unqueued listed card passes CheckConsumeCard. Needs selectCard
    /// set.
    /// </summary>
    private bool CheckQuickPutIn()
    {
        bool result = true;

        if (spendCardList.Count >= 10)
        {
            result = false;
        }
        else if (spendCardList.Count >= cardListView.wrapData.Count)
        {
            result = false;
        }
        else if (selectCard.GetTotalExp() + addExp >= RefCardExp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel + 1) - 1f)
        {
            result = false;
        }
        else
        {
            for (int i = 0, imax = cardListView.wrapData.Count; i != imax; i++)
            {
                CardInfo card = cardListView.wrapData[i];
                if (spendCardList.ContainsKey(card.sId))
                    continue;
                if (CheckConsumeCard(card))
                {
                    result = true;
                    break;
                }
                result = false;
            }
        }

        btnQuickPutin.isEnabled = result;

        return result;
    }

    /// <summary>
    /// Clicks every unqueued eligible card in list order. Each click runs ToggleUseUpgrade, which
    /// can disable the button on the count or exp cap, and that ends the loop.
    /// </summary>
    private void QuickPutIn()
    {
        for (int i = 0, imax = cardListView.wrapData.Count; i != imax; i++)
        {
            if (!btnQuickPutin.isEnabled)
                break;

            CardInfo card = cardListView.wrapData[i];
            if (spendCardList.ContainsKey(card.sId))
                continue;
            if (!CheckConsumeCard(card))
                continue;
            cardListView.ClickItem(card);
        }

        // If the button is still enabled after the loop, a tip is shown.
        if (btnQuickPutin.isEnabled)
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("ManualAddCard"));
    }

    /// <summary>
    /// Reads the gold cost back from its label, so that label must hold a plain integer. If any
    /// queued card outranks the target in star, quality or level, or is flagged by StarLevel[1]
    /// &gt;= 6, the request is sent only after the player confirms the prompt. No dust is spent in
    /// this path.
    /// </summary>
    private void ConfirmUpgrade()
    {
        int cost = int.Parse(lblSpendGold.text);
        if (!ItemMgr.CheckItemCount(PrizeType.prizeIsMoney, cost))
            return;

        List<long> cards = new List<long>(spendCardList.Keys);
        for (int i = 0; i < cards.Count; i++)
        {
            CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(cards[i]);
            if (card.starLevel > selectCard.starLevel
                || card.quality > selectCard.quality
                || card.level > selectCard.level || (card.cardData.StarLevel.Count >= 2 && card.cardData.StarLevel[1] >= 6)) // 升星
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("DevourSeniorCard"), () =>
                {
                    PluginSingleton<CardListMgr>.Instance.Send_CardRankUp(selectCard.sId, cards, 0);
                }, UnityEngineExtends.DoNothing, false);
                return;
            }
        }
        PluginSingleton<CardListMgr>.Instance.Send_CardRankUp(selectCard.sId, cards, 0);
    }

    /// <summary>
    /// Dust upgrade by one level; an empty card list plus the dust amount from CheckDustUpgrade
    /// forms the request.
    /// </summary>
    private void ConfirmDustUpgrade()
    {
        int cost = 0;
        if (CheckDustUpgrade(1, true, out cost))
            PluginSingleton<CardListMgr>.Instance.Send_CardRankUp(selectCard.sId, new List<long>(), cost);
    }

    /// <summary>
    /// Same as the single dust upgrade but for five levels at once.
    /// </summary>
    private void ConfirmDustMultiUpgrade()
    {
        int cost = 0;
        if (CheckDustUpgrade(5, true, out cost))
            PluginSingleton<CardListMgr>.Instance.Send_CardRankUp(selectCard.sId, new List<long>(), cost);
    }

    /// <summary>
    /// Fails if the card would pass the team level. Dust cost is the rest of the current level plus
    /// each following level in full; for example, level 10 at 300/1000 with _upLevel 5 costs 700 +
    /// GetUpgradeExp(11) through GetUpgradeExp(14). Gold is that × GoldExpendFactor. _pop controls
    /// whether notices appear, and _cost stays 0 on failure.
    /// </summary>
    private bool CheckDustUpgrade(int _upLevel, bool _pop, out int _cost)
    {
        _cost = 0;

        if (selectCard.level + _upLevel > PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
        {
            if (_pop)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("ExpReachMax2"), MessageWindowType.System);
            }
            return false;
        }

        int cost = RefCardExp.GetUpgradeExp(selectCard.level) - selectCard.exp;
        for (int i = 1; i < _upLevel; i++)
        {
            cost += RefCardExp.GetUpgradeExp(selectCard.level + i);
        }

        int dayCost = cost;
        if (!ItemMgr.CheckItemCount(PrizeType.prizeIsExpDust, dayCost, 0, _pop))
        {
            return false;
        }

        int goldCost = (int)(cost * PluginSingleton<GeneralDefine>.Instance.GoldExpendFactor);
        if (!ItemMgr.CheckItemCount(PrizeType.prizeIsMoney, goldCost, 0, _pop))
        {
            return false;
        }

        _cost = dayCost;
        return true;
    }

    /// <summary>
    /// Quick put-in eligibility: quality no higher than the target and at most 2, star level no
    /// higher than the target and at most 3, not flagged by StarLevel[1] &gt;= 6, and level 1 or
    /// below.
    /// </summary>
    private bool CheckConsumeCard(CardInfo _card)
    {
        if (_card.quality > selectCard.quality || _card.quality > 2)
            return false;
        if (_card.starLevel > selectCard.starLevel || _card.starLevel > 3)
            return false;
        if (_card.cardData.StarLevel.Count >= 2 && _card.cardData.StarLevel[1] >= 6) // 升星
            return false;

        if (_card.level > 1)
            return false;

        return true;
    }

    #endregion

    #region Protocol Method

    /// <summary>
    /// Starts the success animation after the server confirms. Card mode fades queued items (after
    /// a 1s delay, over 0.5s), plays a burst on the materials area, then chains into FlyEffect.
    /// Dust mode plays a path effect straight into PlayerEffect. Both chains end in
    /// ShowSuccessTips.
    /// </summary>
    private void CardLevelUpSuccess() 
    {
        addExp = 0f;
        currentAddExp = 0f;
        UIEffectControl.Instance.ShadeNGUI(true);

        if (toggleCard.value)
        {
            foreach (SpendCard spendCard in spendCardList.Values)
            {
                spendCard.FadeOut(1, 0.5f);
            }

            UINormalEffect capsuleShock = UINormalEffect.BeginEffect(this, "UI_Card_LevelUp_S", this.buttonSpend.gameObject, 0f, 0.9f, true);
            EventDelegate.Add(capsuleShock.OnFinished, FlyEffect);
        }
        else if (toggleDust.value)
        {
            UIPathEffect effect = UIPathEffect.BeginEffect(this, "UI_Card_EXP_Dust_1", buttonSpend.gameObject, iTween.Hash("path", iTweenPath.GetPath("CardLevelUpPath"), "time", 1f), true);
            EventDelegate.Add(effect.OnFinished, PlayerEffect);
        }
    }

    /// <summary>
    /// When the flying effect finishes, it starts PlayerEffect and destroys the queued views at
    /// once, then rebuilds the list without the consumed cards.
    /// </summary>
    private void FlyEffect()
    {
        UIPathEffect effect = UIPathEffect.BeginEffect(this, "UI_Card_LevelUp_M", buttonSpend.gameObject, iTween.Hash("path", iTweenPath.GetPath("CardLevelUpPath"), "time", 1f), true);
        EventDelegate.Add(effect.OnFinished, PlayerEffect);
        EventDelegate.Add(effect.OnFinished, () =>
            {
                foreach (SpendCard spendCard in spendCardList.Values)
                {
                    spendCard.parent.DestroyImmediate();
                }
                spendCardList.Clear();
                cardListView.RefreshListView();
            });
    }

    /// <summary>
    /// Plays the mode's closing effect on the chosen portrait and keeps the UI shaded until
    /// ShowSuccessTips.
    /// </summary>
    public void PlayerEffect()
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        string effect = toggleDust.value ? "UI_Card_EXP_Dust_2" : "UI_Card_LevelUp_F";
        UINormalEffect normalEffect = UINormalEffect.BeginEffect(this, effect, triggerSelect.gameObject, 0f, 1f, true);
        EventDelegate.Add(normalEffect.OnFinished, ShowSuccessTips);
    }

    /// <summary>
    /// Removes the shade. If the level changed, it slides the new-stats panel from moveFrom to
    /// moveTo, then clears it and refreshes. Otherwise it refreshes immediately. Either way the
    /// queue counter and gold label are reset.
    /// </summary>
    public void ShowSuccessTips()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        if (nextCardLevel.parent.activeSelf)
        {
            ResetMoveCardInfoPos();
            useCardUpgrade.gameObject.SetActive(false);
            cardLevel.SetCardGroupValue(null);
            nextCardLevel.parent.SetActive(false);
            moveCardLevel.SetCardGroupValue(selectCard);
            UITweener moveNextCard = TweenPosition.Begin(moveCardLevel.parent, 0.3f, moveTo);
            EventDelegate.Add(moveNextCard.onFinished, delegate
            {
                moveCardLevel.SetCardGroupValue(null);
                RefreshSelectCardInfo();
            }, true);
        }
        else
        {
            RefreshSelectCardInfo();
        }

        WinMsg.SendMsg(WinMsgType.cardLevelUp, uiPrefab);

        lblSpendCount.text = string.Format("{0}/{1}", spendCardList.Count, 10);
        lblSpendCount.color = (spendCardList.Count == 10) ? Color.red : Color.white;
        lblSpendGold.text = "0";

    }

    /// <summary>
    /// The params signature matches the WinMsg callback; the arguments are ignored.
    /// </summary>
    private void RefreshCardCount(params object[] _objs)
    {
        cardAmount.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
    }

    /// <summary>
    /// A success reply animates only when its sId matches the chosen card; any other result is
    /// shown to the player by its enum name.
    /// </summary>
    private void OnCardLevelUp(NetworkPacket _msg)
    {
        S_CardRankUp.data result = _msg.GetPacketData<S_CardRankUp.data>();
        switch (result.result)
        {
            case core.ProtoEnum.RankUpResult.RankUpResult_Success:
                if (result.sId == selectCard.sId)
                {
                    CardLevelUpSuccess();
                }      
                break;
            default:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(result.result.ToString(), (EventDelegate.Callback)null, null);
                break;
        }
    }

    private void OnPlayerCurrencyChange(NetworkPacket _packet)
    {
        RefreshSpendCountColor();
    }
    #endregion

    #region Children Class

    /// <summary>
    /// Four labels showing a card's level, HP, attack and defence as player-team values; the window
    /// uses three instances, for current, preview and sliding stats.
    /// </summary>
    public class CardExpGroup : UIGroup, CardGroupInterface
    {
        public UILabelEx cardLevel;
        public UILabelEx cardHp;
        public UILabelEx cardAtk;
        public UILabelEx cardDef;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            cardLevel = _parent.GetChildControl<UILabelEx>("Lbl_RoleLevel");
            cardHp = _parent.GetChildControl<UILabelEx>("Lbl_HPValve");
            cardAtk = _parent.GetChildControl<UILabelEx>("Lbl_ATKValve");
            cardDef = _parent.GetChildControl<UILabelEx>("Lbl_DEFValve");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            cardLevel.text = string.Empty;
            cardHp.text = string.Empty;
            cardAtk.text = string.Empty;
            cardDef.text = string.Empty;
        }

        public void SetCardGroupValue(CardInfo _card)
        {
            // sid becomes 0 for null, and the labels are cleared instead of filled.
            sid = _card == null ? 0 : _card.sId;

            if (_card == null)
            {
                ClearGroup();
                return;
            }

            cardLevel.text = "" + _card.level;
            cardHp.text = _card.GetCardHp(TeamType.PlayerTeam).ToString("F0");
            cardAtk.text = _card.GetCardAtk(TeamType.PlayerTeam).ToString("F0");
            cardDef.text = _card.GetCardDef(TeamType.PlayerTeam).ToString("F0");
        }
    }

    /// <summary>
    /// View for one queued material card, created from the template in ToggleUseUpgrade and
    /// destroyed when the card is removed or consumed.
    /// </summary>
    public class SpendCard : UIGroup, CardGroupInterface
    {
        public UISprite portrait;
        public UISprite quality;
        public UISprite sptBg;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = _parent.AddMissingComponent<UIEventTrigger>();

            portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
            quality = _parent.GetChildControl<UISprite>("Spt_Quality");
            sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        }

        public void SetCardGroupValue(CardInfo _card)
        {
            sid = _card == null ? 0 : _card.sId;

            if (_card == null)
            {
                ClearGroup();
                return;
            }

            parent.SetActive(true);
            RefIcon.SetSprite(portrait, _card.cardData.ID);
            RefIcon.SetSprite(quality, _card.cardData.IsAwaken ? 
                "FightAwakeIcon" :
                PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(_card.quality));
            sptBg.gameObject.SetActive(true);
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            RefIcon.SetSprite(portrait, string.Empty);
            RefIcon.SetSprite(quality, string.Empty);
            sptBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stacks background, portrait and quality on the three depths above _depth, so the quality
        /// frame draws on top.
        /// </summary>
        public void SetDepth(int _depth)
        {
            sptBg.depth = _depth + 1;
            portrait.depth = _depth + 2;
            quality.depth = _depth + 3;
        }

        /// <summary>
        /// Tweens the whole item's alpha to 0 after _delay seconds; the item is not destroyed here.
        /// </summary>
        public void FadeOut(float _delay, float _duration)
        {
            TweenAlpha fadeout = TweenAlpha.Begin(parent, _duration, 0);
            fadeout.delay = _delay;
        }
    }
    #endregion
}
