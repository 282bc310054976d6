/*
 * Lets the player pick one card, either as the card to use or as the card to receive, and hands
 * the choice back to the UpgradeInheritWindow instance. OpenSelectUse or OpenSelectReceive resets
 * the selection, sets the mode and tip text, then calls DoOpen. OnOpen reads that mode to take a
 * filter from UpgradeInheritWindow, pick a sort order, and refresh the list. Clicking a card
 * stores it in selectCard, enables the confirm button and moves one shared highlight transform
 * onto that cell. ConfirmSelect passes selectCard to the matching UpgradeInheritWindow method and
 * closes the window.
 */
using UnityEngine;

public class InheritSelectHeroWindow : BaseWindowWrapper<InheritSelectHeroWindow>
{
    public enum SelectType
    {
        ToUse = 0,
        ToReceive = 1
    }

    private UIButton btnClose;

    private UILabelEx tip;
    private Transform cardSelect;
    private UIButton confirm;

    /// <summary>
    /// Null after each Open call until a card is clicked; the confirm button stays disabled while
    /// it is null.
    /// </summary>
    private CardInfo selectCard;

    private WrapCardListViewer<UICardGroup> cardListView = new WrapCardListViewer<UICardGroup>();
    /// <summary>
    /// Written by the two Open methods before DoOpen, because OnOpen, CardEnterListView and
    /// ClickCardGroup all branch on it.
    /// </summary>
    private SelectType selectType;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, new EventDelegate.Callback(this.OnReturn));

        tip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tips");
        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        cardListView.ItemClickEvent = ClickCardGroup;
        cardListView.ItemWrapEnterEvent = CardEnterListView;
        cardListView.ItemWrapOutEvent = CardOutListView;
        // A single highlight shared by all cells: it is reparented onto whichever cell shows
        // selectCard, and hidden otherwise.
        cardSelect = uiPrefab.GetChildControl<Transform>("UISv_CardList/Spt_Select");
        confirm = uiPrefab.GetChildControl<UIButton>("Btn_Go");
        EventDelegate.Add(this.confirm.onClick, new EventDelegate.Callback(this.ConfirmSelect));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Filter and sort are reassigned on every open, so reopening in the other mode never keeps
        // the previous mode's settings.
        switch (this.selectType)
        {
            case SelectType.ToUse:
                this.cardListView.Predicate = BaseWindowWrapper<UpgradeInheritWindow>.instance.PredicateUseCard;
                this.cardListView.Sort = SortUseCard;
                break;
            case SelectType.ToReceive:
                this.cardListView.Predicate = BaseWindowWrapper<UpgradeInheritWindow>.instance.PredicateReceiveCard;
                this.cardListView.Sort = SortReceiveCard;
                break;
        }
        this.cardListView.RefreshListView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    //-------------内部回调-----------------
    private void ConfirmSelect()
    {
        switch (this.selectType)
        {
            case SelectType.ToUse:
                BaseWindowWrapper<UpgradeInheritWindow>.instance.SelectUseCard(selectCard);
                break;
            case SelectType.ToReceive:
                BaseWindowWrapper<UpgradeInheritWindow>.instance.SelectReceiveCard(selectCard);
                break;
        }
        DoClose();
    }

    private static int SortUseCard(CardInfo c1, CardInfo c2)
    {
        // Every key here compares c2 to c1, so the order is descending. Example: team index 3
        // against 1 gives 1.CompareTo(3) = -1, so the index-3 card sorts first. Ties fall through
        // to quality, awakened, star level, level, StarLevel[1], then ID.
        int result = CardTeamMgr.GetCardIndex(c2.sId).CompareTo(CardTeamMgr.GetCardIndex(c1.sId));
        if (result == 0)
        {
            result = c2.quality.CompareTo(c1.quality);
        }
        if (result == 0)
        {
            result = c2.cardData.IsAwaken.CompareTo(c1.cardData.IsAwaken);
        }
        if (result == 0)
        {
            result = c2.starLevel.CompareTo(c1.starLevel);
        }
        if (result == 0)
        {
            result = c2.level.CompareTo(c1.level);
        }
        if (result == 0)
        {
            result = c2.cardData.StarLevel[1].CompareTo(c1.cardData.StarLevel[1]);
        }
        if (result == 0)
        {
            result = c2.cardData.ID.CompareTo(c1.cardData.ID);
        }
        return result;
    }

    private static int SortReceiveCard(CardInfo c1, CardInfo c2)
    {
        // Quality, awakened and level ascend (lowest quality first, non-awakened first); ties then
        // fall to star level and ID, which descend.
        int result = c1.quality.CompareTo(c2.quality);
        if (result == 0)
        {
            result = c1.cardData.IsAwaken.CompareTo(c2.cardData.IsAwaken);
        }
        if (result == 0)
        {
            result = c1.level.CompareTo(c2.level);
        }
        if (result == 0)
        {
            result = c2.starLevel.CompareTo(c1.starLevel);
        }
        if (result == 0)
        {
            result = c2.cardData.ID.CompareTo(c1.cardData.ID);
        }
        return result;
    }

    void CardOutListView(UICardGroup _group, CardInfo _card, int _index)
    {
        // The cell leaving view will be reused for another card, so the highlight must not stay on
        // it.
        if (_card == this.selectCard)
        {
            this.cardSelect.gameObject.SetActive(false);
        }
    }

    void CardEnterListView(UICardGroup _group, CardInfo _card, int _index)
    {
        switch (this.selectType)
        {
            case SelectType.ToUse:
                // In ToUse mode, a card whose team name is non-empty shows the checked mark and
                // returns early, so the highlight is left untouched.
                string existTeamName = RecyleRecastGroup.GetExistTeamName(_card.sId);
                if (!string.IsNullOrEmpty(existTeamName))
                {
                    _group.checkedSprite.gameObject.SetActive(true);
                    return;
                }
                break;
        }
        // Recycled cells may still show the mark from a previous card, so it is cleared here.
        _group.checkedSprite.gameObject.SetActive(false);
        if (_card == this.selectCard)
        {
            this.cardSelect.parent = _group.parent.transform;
            this.cardSelect.localPosition = Vector3.zero;
            this.cardSelect.gameObject.SetActive(true);
        }
        else if (this.cardSelect.parent == _group.parent.transform)
        {
            this.cardSelect.gameObject.SetActive(false);
        }
    }

    void ClickCardGroup(UICardGroup _group, CardInfo _card, int _index)
    {
        switch (this.selectType)
        {
            case SelectType.ToUse:
                // Cards with a team name cannot be picked; the name is shown as a notice and the
                // current selection is kept.
                string existTeamName = RecyleRecastGroup.GetExistTeamName(_card.sId);
                if (!string.IsNullOrEmpty(existTeamName))
                {
                    GameMessage.ShowSystemNotice(existTeamName);
                    return;
                }
                break;
        }
        this.selectCard = _card;
        this.confirm.isEnabled = true;
        // LastItemIndex is exclusive. A selected index outside the visible range has no cell, so
        // the highlight is hidden until CardEnterListView shows it again.
        if (_index >= this.cardListView.wrapGrid.FirstItemIndex && _index < this.cardListView.wrapGrid.LastItemIndex)
        {
            this.cardSelect.gameObject.SetActive(true);
            this.cardSelect.parent = _group.parent.transform;
            this.cardSelect.localPosition = Vector3.zero;
        }
        else
        {
            this.cardSelect.gameObject.SetActive(false);
        }
    }

    public void OpenSelectUse()
    {
        this.selectCard = null;
        this.selectType = SelectType.ToUse;
        this.cardSelect.gameObject.SetActive(false);
        this.confirm.isEnabled = false;
        this.tip.text = GameMessage.GetLang("$UPgradeInheritSelectHero_UseCard");
        DoOpen();
    }

    public void OpenSelectReceive()
    {
        this.selectCard = null;
        this.selectType = SelectType.ToReceive;
        this.cardSelect.gameObject.SetActive(false);
        this.confirm.isEnabled = false;
        this.tip.text = GameMessage.GetLang("$UPgradeInheritSelectHero_Tip");
        DoOpen();
    }
}
