/*
 * Drives the equipment-breaking tab of the recycle window, where the player picks up to 10 items
 * from a scrolling list and sends the equipment among them to the server to be broken. Each pick
 * or cancel updates selectedItemsList, then ShowSelectedList redraws the row of picked items and
 * RefreshDetail recomputes the gold cost and the equips id list. Clicking break sends that cached
 * equips list, either at once or after a confirm prompt. The server reply plays an effect and,
 * when the effect finishes, clears the selection and shows the rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;

public class RecyleBreakGroup : RecyleBaseGroup
{
    private GameObject effectPlaceGo;//播放特效父节点
    private UIButton btnBreak;//碎装备按钮
    private UILabelEx lblTip1;//选择界面提示
    private UILabelEx lblTip2;// 熔炸界面提示
    private UIGrid itemsGrid;
    private UISprite listBg;
    private GameObject ItemGroupTemplate;
    private UIEventTrigger buttonSpend;
    private UILabelEx lblSelectedNum;
    private Color origColor;

    private UILabelEx ownAmountLabel;
    /// <summary>
    /// Name of the UI effect played over effectPlaceGo when a break succeeds.
    /// </summary>
    private static string Break_effect_name = "UI_ronghun_2";
    /// <summary>
    /// PlayerPrefs key for the "don't ask again" toggle; 1 means skip the confirm prompt.
    /// </summary>
    public static string Break_DoubleCheck_Key = "Recyle_Break_DoubleCheck_";

    /// <summary>
    /// Scrolling list of the player's items, set to equipment mode and wired to this group's
    /// callbacks in SetActive.
    /// </summary>
    private WrapRecyleItemListViewer<RecyleItemGroup> itemListView = new WrapRecyleItemListViewer<RecyleItemGroup>();
    private List<RecyleItemData> selectedItemsList = new List<RecyleItemData>();// 判断是否选中
    /// <summary>
    /// Pool of row entries for picked items; it only grows, and surplus entries are hidden rather
    /// than destroyed.
    /// </summary>
    private List<OnSellItemGroup> selectedGroupList = new List<OnSellItemGroup>();
    UIToggle tgeNoMoreTip;

    UISprite sptIfNoEquip;
    UILabelEx lbldc;
    UILabelEx lblBreakCost;
    /// <summary>
    /// Server ids of the picked items that are equipment, rebuilt by GetAllCostDc and sent as is by
    /// OnExcuseBreak.
    /// </summary>
    List<long> equips = new List<long>();
    int curCost = 0;

    public override void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        base.OnInitUI(_window, _parent);
        itemListView.Init(_parent.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        _window.subUIPanels.Add(itemListView.itemListPanel);
        itemsGrid = _parent.GetChildControl<UIGrid>("SelectCard/UIGrid");
        itemsGrid.animateSmoothly = false;
        ItemGroupTemplate = _parent.GetChildControl<Transform>("SelectCard/Prefab_SpendCard").gameObject;
        ItemGroupTemplate.SetActive(false);
        buttonSpend = _parent.GetChildControl<Transform>("SelectCard").AddMissingComponent<UIEventTrigger>();
        // Clicking the row of picked items removes the most recently picked item.
        EventDelegate.Set(buttonSpend.onClick, CancelBraakItem);
        listBg = _parent.GetChildControl<UISprite>("SelectCard/Spt_Bg");
        lblSelectedNum = _parent.GetChildControl<UILabelEx>("Lbl_SelectedNum");
        origColor = lblSelectedNum.color;
        sptIfNoEquip = _parent.GetChildControl<UISprite>("UISv_CardList/Spt_IfNoEquip");
        btnBreak = _parent.GetChildControl<UIButton>("Btn_Soul");
        EventDelegate.Set(btnBreak.onClick, OnExcuseBreak);
        effectPlaceGo = listBg.gameObject;

        ownAmountLabel = _parent.GetChildControl<UILabelEx>("Lbl_CardAmount");

        tgeNoMoreTip = _parent.GetChildControl<UIToggle>("Tge_ChipAll");
        // The toggle's state is saved right away, so it persists across sessions and is read back
        // in Refresh.
        EventDelegate.Set(tgeNoMoreTip.onChange, () => { PlayerPrefs.SetInt(Break_DoubleCheck_Key, tgeNoMoreTip.value ? 1 : 0); });

        lblTip1 = _parent.GetChildControl<UILabelEx>("Lbl_Tips");
        lblTip2 = _parent.GetChildControl<UILabelEx>("Lbl_Tips2");

        lbldc = _parent.GetChildControl<UILabelEx>("Lbl_CoinValue");
        lblBreakCost = _parent.GetChildControl<UILabelEx>("Btn_Soul/Lbl_Spend");
    }
    public override void Refresh()
    {
        base.Refresh();
        RefreshAmount(null);
        Clear();
        RefreshDetail();
        // Clear has just reset the selection, so RefreshDetail sees an empty list before the saved
        // toggle state is restored.
        tgeNoMoreTip.value = PlayerPrefs.GetInt(Break_DoubleCheck_Key, 0) == 1;
        RefreshDc(null);
    }

    public override void Clear()
    {
        base.Clear();
        lblTip1.SetActive(false);
        lblTip2.SetActive(false);
        sptIfNoEquip.gameObject.SetActive(false);
        btnBreak.isEnabled = false; 
        SetSelectedCount(0);
    }
    public override void SetActive(bool _active)
    {
        base.SetActive(_active);
        if (_active)
        {
            // The reply handler is registered before the list refreshes and removed when the tab
            // hides, so break replies are handled only while this tab is showing.
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProductType.product_type_alien, (int)AlienMessage.AlienMessage_S_EquipBreak, S031f_EquipBreak, false);
            itemListView.recyleType = Recyle_Type.Recyle_Equips;
            itemListView.ViewType = Recyle_ViewType.EquipView;
            itemListView.ItemClickEvent = OnClickItem;
            itemListView.ItemWrapEnterEvent = OnItemEnterEvent;
            itemListView.ItemWrapOutEvent = OnItemOutEvent;
            EventDelegate.Add(itemListView.RefreshCallback, OnRefreshListView);
            Refresh();
            itemListView.RefreshListView();
        }
        else
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProductType.product_type_alien, (int)AlienMessage.AlienMessage_S_EquipBreak, S031f_EquipBreak);
            // Hiding the tab drops the selection and hides the picked rows; the list rows
            // themselves are not reset here.
            selectedItemsList.Clear();
            for (int i = 0; i < selectedGroupList.Count; i++)
            {
                selectedGroupList[i].Active(false);
            }
        }
    }
    protected override void OnOpenRuleWnd()
    {
        base.OnOpenRuleWnd();
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Rule_Break);
    }

    public void RefreshAmount(object[] _objs)
    {
        switch (itemListView.ViewType)
        {
            case Recyle_ViewType.CardView:
                ownAmountLabel.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
                break;
            case Recyle_ViewType.EquipView:
                int cur = PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount();
                // The count is green up to and including the limit and red above it; for 45 items
                // with a limit of 50 the label reads "[00FF00]45[-]/50".
                string colorFlag = cur <= PluginSingleton<ItemMgr>.Instance.limitEquipNum ? "[00FF00]" : "[FF0000]";
                ownAmountLabel.text = colorFlag + cur.ToString() + "[-]/" + PluginSingleton<ItemMgr>.Instance.limitEquipNum;
                break;
            default:
                break;
        }
    }

    private void SetSelectedCount(int _count)
    {
        // 10 is the selection cap, the same number CheckUnRecahMaxCount enforces; at 10 the label
        // turns red.
        lblSelectedNum.text = string.Format("[b]{0}/{1}", _count, 10);
        lblSelectedNum.color = _count >= 10 ? Color.red : origColor;
    }
    public void ToggleOnSelected(RecyleItemGroup _itemGroup, RecyleItemData _itemData)
    {
        if (selectedItemsList.Contains(_itemData))
        {
            _itemGroup.SetSelectedFlag(false);
            _itemGroup.SetCount(ItemMgr.GetItemCount(_itemData.item.ItemType, _itemData.item.ItemID),0);
            selectedItemsList.Remove(_itemData);
            ShowSelectedList();
        }
        else
        {
            RewardStruct reward = _itemData.item;
            // A stackable chip with more than one copy opens a quantity picker instead of being
            // selected here, unless the no-more-tips toggle is on; in that case the whole stack is
            // taken.
            if (!tgeNoMoreTip.value && reward.IsChip() && ItemMgr.GetItemCount(reward.ItemType, reward.ItemID) > 1)
            {
                BaseWindowWrapper<SelectNumWindow>.instance.OpenWindow(_itemGroup);
                return;
            }
            if (!CheckUnRecahMaxCount())
            {              
                return;
            }

            _itemGroup.SetSelectedFlag(true);
            var count = ItemMgr.GetItemCount(_itemData.item.ItemType, _itemData.item.ItemID);
            // The item shows its full count as selected, since the whole stack is picked.
            _itemGroup.SetCount(count, count);
            selectedItemsList.Add(_itemData);
            ShowSelectedList();
        }
    }
    private void CancelSelectedItem()
    {
        if (selectedItemsList.Count <= 0) return;
        // Removes the most recently picked item, the same as CancelBraakItem.
        var target = selectedItemsList[selectedItemsList.Count - 1];
        selectedItemsList.Remove(target);
        ShowSelectedList();
        OnRecyleItemSelected(target, false);
    }
    private void ShowSelectedList()
    {
        for (int i = 0; i < selectedItemsList.Count; i++)
        {
            OnSellItemGroup sGroup = null;
            // A new entry is built from the template only when the pool has fewer entries than
            // picks.
            if (i >= selectedGroupList.Count)
            {
                sGroup = new OnSellItemGroup();
                sGroup.InitGroup(NGUITools.AddChild(itemsGrid.gameObject, ItemGroupTemplate));
                selectedGroupList.Add(sGroup);
            }
            sGroup = selectedGroupList[i];
            sGroup.Active(true);
            sGroup.SetGroupValue(selectedItemsList[i]);
            // The name is the index padded to eight digits, e.g. 3 becomes "00000003", so names
            // compared as text keep the pick order.
            sGroup.parent.name = i.ToString("D8");
            sGroup.SetDepth(NGUITools.CalculateNextDepth(itemsGrid.transform.parent.gameObject));
        }
        for (int i = selectedItemsList.Count; i < selectedGroupList.Count; i++)
        {
            selectedGroupList[i].Active(false);
        }
        itemsGrid.Reposition();
        // Every change to the selection passes through here, which keeps the cost and the equips
        // list in step with the picks.
        RefreshDetail();
    }

    private void RefreshDetail()
    {
        int count = selectedItemsList.Count;
        SetSelectedCount(count);
        // GetAllCostDc also rebuilds the equips list, so this call must run after each selection
        // change and before breaking.
        curCost = GetAllCostDc();
        // The button needs at least one pick and enough gold for curCost.
        btnBreak.isEnabled = count > 0 && CheckCost(curCost);

        lblTip1.SetActive(selectedItemsList.Count == 0);
        lblTip2.SetActive(selectedItemsList.Count>0);
        lblBreakCost.text = curCost.ToString();
        // Reads back the cost text set just above, so it must follow that assignment.
        RefreshBreakCost();
    }
    private void OnRecyleItemSelected(RecyleItemData itemData, bool _selected)
    {
        // The list row may be null when the item is scrolled out of view; then only the data is
        // deselected.
        RecyleItemGroup itemGroup = itemListView.GetItemGroup(itemData);
        if (itemGroup != null)
        {
            itemGroup.SetSelectedFlag(_selected);
            itemGroup.SetCount(ItemMgr.GetItemCount(itemData.item.ItemType, itemData.item.ItemID),0);
        }
    }
    private bool CheckUnRecahMaxCount()
    {
        if (selectedItemsList.Count >= 10)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("MoreThanMax"));
            return false;
        }
        return true;
    }
    private void PlayerBreakEffect(SellResultData _sellRes)
    {
        UINormalEffect effect = UINormalEffect.BeginEffect(baseWindow, Break_effect_name, effectPlaceGo, 0);
        // The selection stays in place while the effect plays and is cleared only after it
        // finishes, followed by a list refresh and the reward window.
        EventDelegate.Add(effect.OnFinished, () => {
            selectedItemsList.Clear();
            ShowSelectedList();
            itemListView.RefreshListView();
            BaseWindowWrapper<GetRewardMoreWindow>.Open();
            BaseWindowWrapper<GetRewardMoreWindow>.instance.SetData(_sellRes.itemList);
        });
    }

    void DoSendBreakMsg(List<long> equips)
    {
        Singleton<RecyleMgr>.Instance.Send_C031f_EquipBreak(equips);
        // The button stays disabled until the next RefreshDetail, even if the server reports a
        // failure.
        btnBreak.isEnabled = false;
    }

    public void RefreshDc(object[] _objs)
    {
        lbldc.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.dreamCoins.ToString();
    }
    public void RefreshBreakCost()
    {
        int cost = 0;
        // Parses the cost from the label text; text that does not parse counts as 0.
        int.TryParse(lblBreakCost.text, out cost);
        bool isOk = ItemMgr.CheckItemCount(PrizeType.Gold, cost, 0, false, 0);
        lblBreakCost.color = isOk ? Color.white : Color.red;
    }

    int GetAllCostDc()
    {
        // A fresh list is assigned rather than cleared.
        equips = new List<long>();

        for (int i = 0; i < selectedItemsList.Count; i++)
        {
            RecyleItemData itemData = selectedItemsList[i];
            // Picks that are not equipment, such as chips, are left out of both the sent list and
            // the cost.
            if (itemData.item.ItemType != PrizeType.Equip) continue;
            equips.Add(itemData.sid);
        }

        int cost = 0;
        for (int i = 0; i < equips.Count; i++)
        {
            EquipInfo info = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(equips[i]);
            // Equipment with no decomposition entry adds nothing; for two entries costing 50 and
            // 30 the total is 80.
            if (info == null || info.refEquip.DecompositionID == 0) continue;
            RefDecomposition refDe = RefDecomposition.GetRef(info.refEquip.DecompositionID);
            if (refDe == null) continue;
            cost += refDe.GetDcCost();
        }
        
        return cost;
    }

    bool CheckCost(int _cost)
    {
        // With nothing picked the cost check passes, but RefreshDetail still disables the button
        // because the count is 0.
        if (selectedItemsList.Count <= 0) return true;
        return ItemMgr.CheckItemCount(PrizeType.Gold, _cost, 0, false, 0);
    }

    void CancelBraakItem()
    {
        if (selectedItemsList.Count == 0) return;
        RecyleItemData item = selectedItemsList[selectedItemsList.Count - 1];
        selectedItemsList.Remove(item);
        ShowSelectedList();
        OnRecyleItemSelected(item, false);
    }

    void OnExcuseBreak()
    {
        if (selectedItemsList.Count == 0) return;

        if (tgeNoMoreTip.value)
        {
            // Sends the equips list cached by the last RefreshDetail, not one recomputed here.
            DoSendBreakMsg(equips);
        }
        else
        {
            // The cancel callback does nothing, so the selection is kept; only OK sends the
            // request.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SureBreakTip"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
                ()=> { }, ()=> { DoSendBreakMsg(equips); });
        }
    }

    void OnClickItem(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
    {
        ToggleOnSelected(_group, _itemData);
    }
    void OnItemEnterEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
    {
        // List rows are reused as the list scrolls, so a row entering view is marked again if its
        // data is picked.
        if (selectedItemsList.Contains(_itemData))
        {
            _group.SetSelectedFlag(true);
        }
    }
    void OnItemOutEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index) { }

    private void OnRefreshListView()
    {
        // Shows the empty-list hint when the list has no items to show.
        sptIfNoEquip.gameObject.SetActive(itemListView.wrapData.Count == 0);
    }
    #region Net handler

    void S031f_EquipBreak(NetworkPacket _msg)
    {
        c2g.S_EquipBreak.data data = _msg.GetPacketData<c2g.S_EquipBreak.data>();
        // Any result other than success is ignored, with no effect and no change to the selection.
        if (data.result != core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
            return;
        PlayerBreakEffect(new SellResultData(data.recycleItem, Recyle_ViewType.EquipView, Recyle_Type.Recyle_Equips));
    }

    #endregion
}
