/*
 * Drives a horizontally scrolling strip of five reusable card slots in the equip window. OnOpen
 * collects and sorts the cards to show. ToggleCustomWrap then uses a plain UIGrid when there are
 * fewer than five cards, or the looping UICustomWrapContent otherwise, and registers its
 * callbacks. On each clip move, OnClippingMoved rescales every slot by its distance from the mask
 * centre, treats the largest slot as selected and pushes its card to EquipWindow.CurrentCard. In
 * loop mode, startCardIdx tracks the list entry that is first of the five in view, and
 * OnUpdateItem shifts it and refills the slot that wrapped around. Init must run before any other
 * call, since it builds the slots and finds the components.
 */
using System.Collections.Generic;
using UnityEngine;

public class Equip_CardListViewer
{
    /// <summary>
    /// Number of slot objects Init builds; the grid needs at least this many children, and looping
    /// only engages once the card list reaches this size.
    /// </summary>
    public const int Card_Group_Max_Count = 5;
    public UIPanel cardListPanel;
    private UIScrollBar scrollBar;
    private UIGrid uiGrid;
    private UICustomWrapContent wrapContent;
    private BaseWindow window;
    private GameObject parentPanel;
    public float leftOffset;//遮罩左坐标到ui左侧的偏移
    public float centerX;//遮罩中心点

    /// <summary>
    /// One slot per grid child, in child order; OnUpdateItem indexes this list with the wrap
    /// content's item index to pick the slot to refill.
    /// </summary>
    public List<Equip_UICardGroup> equip_CardGroupList = new List<Equip_UICardGroup>();
    /// <summary>
    /// Filtered and sorted cards rebuilt by PrepareCardData; the slots show a window of five
    /// consecutive entries from it.
    /// </summary>
    public List<CardInfo> cardInfoList = new List<CardInfo>();

    public delegate void SelectCardChange(Equip_UICardGroup _selectUICardGroup);

    /// <summary>
    /// First card after sorting, taken before any reordering; RefreshCardList centres on it.
    /// </summary>
    public CardInfo firstCard;

    #region custom wrapContent
    /// <summary>
    /// Index in cardInfoList of the first of the five cards in view; each wrapped slot moves it by
    /// one, wrapping within the list.
    /// </summary>
    public int startCardIdx = 0;
    /// <summary>
    /// Direction and slot of the last move OnUpdateItem applied; lstIdx of -1 means none yet, so
    /// the first move is never skipped.
    /// </summary>
    UICustomWrapContent.MoveDirection lstDir;
    int lstIdx = -1;
    #endregion

    #region 中间缩放卡牌
    SelectCardChange onSelectUICardChange;
    public Equip_UICardGroup lastSelectUICardGroup = null;
    #endregion

    //选中的卡牌变化
    public CardInfo curSelectedCard = null;
    public Equip_UICardGroup curCardGroup = null;

    /// <summary>
    /// Needs the clipped panel whose child UIGrid holds at least five slot objects and whose parent
    /// holds prefab_ScrollBar; a null panel only logs and leaves the viewer uninitialised.
    /// </summary>
    public void Init(GameObject _panel, BaseWindow _window)
    {
        if (_panel == null)
        {
            Debug.LogError("卡牌列表不存在或查找层级错误");
            return;
        }

        window = _window;
        parentPanel = _panel;
        cardListPanel = parentPanel.GetComponent<UIPanel>();

        // Half the visible width, used by every slot as the x of the mask centre where its scale
        // peaks.
        centerX = cardListPanel.GetViewSize().x / 2;

        scrollBar = parentPanel.transform.parent.gameObject.GetChildControl<UIScrollBar>("prefab_ScrollBar");
        scrollBar.gameObject.SetActive(false);

        uiGrid = parentPanel.GetComponentInChildrenFast<UIGrid>();
        // No sorting, so grid children keep the order the slots were built in.
        uiGrid.sorting = UIGrid.Sorting.None;

        var grid = parentPanel.transform.FindChild("UIGrid");
        equip_CardGroupList.Clear();
        for (int i = 0; i < Card_Group_Max_Count; i++)
        {
            var cardGroup = new Equip_UICardGroup();
            cardGroup.equip_CardListViewer = this;
            cardGroup.idx = i;
            // Each slot binds the i-th grid child and starts hidden until a refresh gives it a
            // card.
            cardGroup.InitGroup(grid.GetChild(i).gameObject);
            cardGroup.topCardView.SetActive(false);
            equip_CardGroupList.Add(cardGroup);
        }
        onSelectUICardChange = OnCardGroupChanged;

        // wrapContent
        wrapContent = parentPanel.GetComponentInChildrenFast<UICustomWrapContent>();
        wrapContent.enabled = true;
        startCardIdx = 0;
    }

    /// <summary>
    /// auto focus card in detail
    /// </summary>
    /// <param name="_card"></param>
    public void AutoFocusCard(CardInfo _card)
    {
        // A null card, or one no slot currently shows, leaves the scroll position unchanged;
        // otherwise the first slot with a matching sid springs to the centre.
        if (_card == null)
        {
            return;
        }
        for (int i = 0; i < equip_CardGroupList.Count; i++)
        {
            if (equip_CardGroupList[i].sid == _card.sId)
            {
                equip_CardGroupList[i].ScrollToCenter();
                break;
            }
        }
    }

    /// <summary>
    /// Fills slots straight from the head of cardInfoList with no looping: with three cards, slots
    /// 0-2 show them and slots 3-4 are emptied and hidden; with five or more, only the first five
    /// show. Then it centres on firstCard.
    /// </summary>
    public void RefreshCardList()
    {
        var len = cardInfoList.Count;
        if (len < Card_Group_Max_Count)//没有达到最大组数，则关闭检测
        {
            for (int i = 0; i < len; i++)
            {
                var card = cardInfoList[i];
                equip_CardGroupList[i].SetCardGroup(card, window);
                equip_CardGroupList[i].topCardView.SetActive(true);

            }
            for (int i = len; i < Card_Group_Max_Count; i++)
            {
                equip_CardGroupList[i].topCardView.SetActive(false);
                equip_CardGroupList[i].SetCardGroup(null, window);
            }
        }
        else
        {
            for (int i = 0; i < Card_Group_Max_Count; i++)
            {
                var card = cardInfoList[i];
                equip_CardGroupList[i].SetCardGroup(card, window);
                equip_CardGroupList[i].topCardView.SetActive(true);
            }
        }

        //查找选中的card, 刷新选中card组
        AutoFocusCard(firstCard);
    }

    /// <summary>
    /// 刷新卡牌列表，并设置第一个card为参数card，让他位于大图的card位置
    /// </summary>
    /// <param name="_card"></param>
    public void RefreshCardList_Loop(CardInfo _card)
    {
        // Forget the last applied move so the next wrap callback always applies to the new layout.
        lstDir = default(UICustomWrapContent.MoveDirection);
        lstIdx = -1;

        var len = cardInfoList.Count;
        if (len < Card_Group_Max_Count)//没有达到最大组数，则关闭检测
        {
            for (int i = 0; i < len; i++)
            {
                var card = cardInfoList[i];
                equip_CardGroupList[i].SetCardGroup(card, window);
                equip_CardGroupList[i].topCardView.SetActive(true);

            }
            for (int i = len; i < Card_Group_Max_Count; i++)
            {
                equip_CardGroupList[i].topCardView.SetActive(false);
                equip_CardGroupList[i].SetCardGroup(null, window);
            }
        }
        else
        {
            /*找到_card的元素，让他的左侧前两个元素为父物体给的_card,再依次往前排序*/
            var curIndex = cardInfoList.IndexOf(_card);//找到当前需要聚焦的卡牌

            // Step back twice with wrap-around so _card lands in slot 2, the middle of five.
            // Example: with 7 cards and _card at 1, 1 becomes 0, then -1 wraps to 6, so the slots
            // show 6,0,1,2,3. If _card is absent, IndexOf gives -1 and the start ends at Count-2.
            curIndex -= 1;
            if (curIndex < 0)
                curIndex = cardInfoList.Count - 1;

            curIndex -= 1;
            if (curIndex < 0)
                curIndex = cardInfoList.Count - 1;

            startCardIdx = curIndex;

            for (int i = 0; i < Card_Group_Max_Count; i++)
            {
                var index = i + startCardIdx;
                // One subtraction suffices: startCardIdx is below Count, i is below five, and this
                // branch only runs with at least five cards, so index stays under twice Count.
                if (index > cardInfoList.Count - 1)
                {
                    index = index - cardInfoList.Count;
                }
                var card = cardInfoList[index];
                equip_CardGroupList[i].SetCardGroup(card, window);
                equip_CardGroupList[i].topCardView.SetActive(true);
            }
        }

        //查找选中的card, 刷新选中card组
        AutoFocusCard(_card);
    }

    /// <summary>
    /// 分离的原因：cardList.Clear会把原来的UI删除
    /// </summary>
    public void OnOpen()
    {
        // Rebuilds cardInfoList first, so the mode choice below uses the fresh total.
        PrepareCardData();

        var _end = cardInfoList.Count;

        //不足最大卡牌组数下wrapContent组件必须关闭, 防止异常错误
        ToggleCustomWrap(_end >= Card_Group_Max_Count);
    }

    public void OnPreClose()
    {
        // Springs the panel back to its origin with strength 30 so the next open starts
        // unscrolled, and resets the loop start to match.
        SpringPanel.Begin(parentPanel.gameObject, Vector3.zero, 30);
        startCardIdx = 0;
    }

    public void OnClose()
    {
        // Wrap callbacks are detached before the slots are emptied and hidden; ToggleCustomWrap
        // attaches them again on the next open.
        UnRegisterEvent();
        for (int i = 0; i < equip_CardGroupList.Count; i++)
        {
            equip_CardGroupList[i].SetCardGroup(null, window);
            equip_CardGroupList[i].topCardView.SetActive(false);
        }
        startCardIdx = 0;
    }

    /// <summary>
    /// Matches by sId, not by reference, and skips empty slots; returns null for a null card or
    /// when no slot shows it.
    /// </summary>
    public Equip_UICardGroup GetCardGroup(CardInfo _card)
    {
        if (_card == null)
        {
            return null;
        }
        foreach (var cardGroup in equip_CardGroupList)
        {
            if (cardGroup.card != null && cardGroup.card.sId == _card.sId)
                return cardGroup;
        }
        return null;
    }

    public void RegisterEvent()
    {
        // The handler fields are assigned rather than added, so repeated registration leaves one
        // handler each.
        wrapContent.onPanelClipMove = OnClippingMoved;
        wrapContent.onUpdateItem = OnUpdateItem;
        wrapContent.AddClipMoveEvent();
    }

    public void UnRegisterEvent()
    {
        wrapContent.onPanelClipMove = null;
        wrapContent.onUpdateItem = null;
        wrapContent.RemoveClipMoveEvent();
    }

    /// <summary>
    /// 将uigrid 与 uiwrapcontent 机制切换
    /// </summary>
    /// <param name="_endless">是否无限滚动循环</param>
    public void ToggleCustomWrap(bool _endless)
    {
        wrapContent.NeedLoop = _endless;
        // Exactly one of the grid and the looping wrap is active at a time.
        uiGrid.enabled = !_endless;

        RegisterEvent();//先注册事件
        wrapContent.SortAlphabetically();//再刷新，这样依赖事件的逻辑才会正确

        if (_endless)
        {
            // Entering loop mode restarts from the list head and forgets the last move, matching a
            // freshly laid-out strip.
            startCardIdx = 0;
            lstDir = default(UICustomWrapContent.MoveDirection);
            lstIdx = -1;
        }
    }

    /// <summary>
    /// 每次wrapcontent 的cell实际的修改时 重设card数据
    /// </summary> 
    private void OnUpdateItem(UICustomWrapContent.ItemMoveUpdateData _moveData)
    {
        if (lstDir == _moveData.dir && lstIdx == _moveData.idx)
        { //滑动方向不变，就不需要设置显示，不然会出现卡牌切换时画面闪烁的问题
            return;
        }

        CardInfo card = null;
        switch (_moveData.dir)
        {
            case UICustomWrapContent.MoveDirection.Right: //向右滑动
                // Scrolling right advances the start by one, and the wrapped slot becomes the last
                // of the five, so it gets the entry four past the new start. Example: with 8
                // cards, start 6 becomes 7, and the slot gets index (7+4+8)%8 = 3.
                startCardIdx++;
                if (startCardIdx > cardInfoList.Count - 1)
                    startCardIdx = 0;
                var _dir = (startCardIdx + Card_Group_Max_Count - 1 + cardInfoList.Count) % cardInfoList.Count; //当前显示卡牌组最后一张
                card = cardInfoList[_dir];
                break;
            case UICustomWrapContent.MoveDirection.Left: //向左滑动
                // Scrolling left moves the start back by one, wrapping to the list end, and the
                // wrapped slot becomes the first of the five, so it shows the entry at the new
                // start.
                startCardIdx--;
                if (startCardIdx < 0)
                    startCardIdx = cardInfoList.Count - 1;
                card = cardInfoList[startCardIdx];
                break;
        }

        // Any direction other than Left or Right leaves card null, which empties the slot.
        equip_CardGroupList[_moveData.idx].SetCardGroup(card, window);

        lstDir = _moveData.dir;
        lstIdx = _moveData.idx;
    }

    private void OnClippingMoved(UIPanel _panel)
    {
        // Ignored while the equip window is closed; scales are recomputed before the selection is
        // chosen, because the selection reads those scales.
        if (!BaseWindowWrapper<EquipWindow>.instance.hasOpen) { return; }
        CaculateItemScale();

        SetSelectedCardGroup();
    }

    /// <summary>
    /// Returns the slot whose scaleGO has the largest x scale, keeping the earlier slot on ties;
    /// returns null only when there are no slots.
    /// </summary>
    private Equip_UICardGroup GetMaxScaleUIGroup()
    {
        Equip_UICardGroup selectCardGroup = null;
        for (int i = 0; i < equip_CardGroupList.Count; i++)
        {
            if (selectCardGroup == null)
            {
                selectCardGroup = equip_CardGroupList[i];
            }
            else
            {
                if (selectCardGroup.scaleGO.transform.localScale.x < equip_CardGroupList[i].scaleGO.transform.localScale.x)
                {
                    selectCardGroup = equip_CardGroupList[i];
                }
            }
        }
        return selectCardGroup;
    }
    /// <summary>
    /// The largest slot gets its click handler again on every clip move. Only when it differs from
    /// the previous one does the old slot lose its handler and the change callback fire.
    /// </summary>
    private void SetSelectedCardGroup()
    {
        Equip_UICardGroup selectCardGroup = GetMaxScaleUIGroup();
        if (selectCardGroup == null) return;

        selectCardGroup.AddOnClickEvent();
        if (!object.ReferenceEquals(lastSelectUICardGroup, selectCardGroup))
        {
            if (lastSelectUICardGroup != null)
            {
                lastSelectUICardGroup.RemoveOnClickEvent();
            }
            lastSelectUICardGroup = selectCardGroup;

            if (onSelectUICardChange != null)
            {
                onSelectUICardChange(selectCardGroup);
            }
        }
    }

    private void CaculateItemScale()
    {
        // Computed before the ticks because every slot reads it to place itself relative to the
        // mask centre.
        leftOffset = cardListPanel.transform.localPosition.x + uiGrid.gameObject.transform.localPosition.x - 100;//卡牌遮罩左侧坐标

        for (int i = 0; i < equip_CardGroupList.Count; i++)
        {
            var cardGroup = equip_CardGroupList[i];
            cardGroup.Tick();
        }
    }

    //卡牌组切换处理
    private void OnCardGroupChanged(Equip_UICardGroup _cardGroup)
    {
        // Empty slots never become current, so the previous selection stays.
        if (_cardGroup == null) return;
        if (_cardGroup.card == null) return;

        curCardGroup = _cardGroup;
        curSelectedCard = _cardGroup.card;
        BaseWindowWrapper<EquipWindow>.instance.CurrentCard = _cardGroup.card;
    }

    private void PrepareCardData()
    {
        // Keeps only cards whose IsShowInEquipWnd is true, then orders them with
        // CardInfo.CompareCard.
        cardInfoList.Clear();
        foreach (var card in PluginSingleton<CardListMgr>.Instance.cardList)
            if (card.IsShowInEquipWnd()) // 历练卡牌未开启 || 未收集到的卡牌 不显示
                cardInfoList.Add(card);

        cardInfoList.Sort(CardInfo.CompareCard);

        // With no cards, firstCard keeps its previous value.
        if (cardInfoList.Count == 0)
        {
            return;
        }

        firstCard = cardInfoList[0];
        // With exactly four cards, the last one moves to the front: [A,B,C,D] becomes [D,A,B,C],
        // so firstCard A ends up in slot 1.
        if (cardInfoList.Count == Card_Group_Max_Count - 1)
        {
            var last = cardInfoList[Card_Group_Max_Count - 2];
            cardInfoList.RemoveAt(Card_Group_Max_Count - 2);
            cardInfoList.Insert(0, last);
        }

    }
}
