/*
 * Runs the merge tab of the recycle window, where the player fills five material slots with items
 * of one quality, pays gold and sends a composite request to the server. Clicks, quick fill and
 * reduce buttons write into mergeDataList. SetSelectedItemDetail then redraws the slots, tips,
 * success rate and cost from that array. The first item placed locks curMergeQuality through the
 * MergeQuality setter, which masks mismatching list cells; emptying every slot resets it to
 * Q_White. SetActive(true) must run before use, because it registers the server handlers and list
 * callbacks, and SetActive(false) removes the handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using core;

/// <summary>
/// 回收,物品合成页面容器
/// </summary>
public class RecyleMergeGroup : RecyleBaseGroup
{
    /// <summary>
    /// 所需材料的数量
    /// </summary>
    private const int Merge_Need_Count = 5;

    /// <summary>
    /// 双重确认的key值
    /// </summary>
    public static string Merge_DoubleCheck_Key = "Recyle_Merge_DoubleCheck_";

    //播放特效的位置GameObject
    private GameObject effectPlaceGo;
    //播放合成特效的名称
    private static string melt_effect_name = "UI_Article synthesis_1";

    private UIButton btnMerge = null;
    private UIButton btnOneKeySelect = null;
    private UILabelEx lblTip1 = null;
    private UILabelEx lblTip2 = null;
    private UILabelEx lblTip3 = null;
    private UILabelEx lblSuccessRate = null;
    private UIToggle tgeNoMoreTip = null;

    private UILabelEx lblMergeCost = null;
    /// <summary>
    /// Captured from the prefab so RefreshGoldCostColor can restore it after the cost has turned
    /// red.
    /// </summary>
    private Color origColor;

    private UISprite sptIfNoEquip = null;
    private UISprite sptNextQuality = null;

    /// <summary>
    /// Gold price of the current merge. It is taken from RefCompositeitem in SetSelectedItemDetail,
    /// checked in OnExcuseMerge and reset to 0 by Clear.
    /// </summary>
    private int goldCost;

    /// <summary>
    /// Q_White doubles as "no quality chosen". Any other value is the quality that every placed
    /// item must share.
    /// </summary>
    private CardQuality_Type curMergeQuality = CardQuality_Type.Q_White;
    public CardQuality_Type MergeQuality
    {
        set
        {
            // Refreshes only on a real change, so assigning the current value redraws nothing.
            if (curMergeQuality != value)
            {
                curMergeQuality = value;
                OnRefreshListView();
                SetSelectedItemDetail();
            }
        }
    }

    //菜单列表
    private WrapRecyleItemListViewer<MergeItemGroup> itemListView = new WrapRecyleItemListViewer<MergeItemGroup>();

    public override void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        base.OnInitUI(_window, _parent);

        lblTip1 = _parent.GetChildControl<UILabelEx>("Lbl_Tips");
        lblTip2 = _parent.GetChildControl<UILabelEx>("Lbl_Tips2");
        lblTip3 = _parent.GetChildControl<UILabelEx>("Lbl_Tips3");
        lblSuccessRate = _parent.GetChildControl<UILabelEx>("Lbl_SuccessTip");
        sptIfNoEquip = _parent.GetChildControl<UISprite>("UISv_CardList/Spt_IfNoEquip");
        sptNextQuality = _parent.GetChildControl<UISprite>("Container_MergeDetail/Container_IfNo/Spt_Quality");
        sptNextQuality.gameObject.SetActive(false);

        tgeNoMoreTip = _parent.GetChildControl<UIToggle>("Tge_TipNoMore");
        lblMergeCost = _parent.GetChildControl<UILabelEx>("Lbl_Cost");
        origColor = lblMergeCost.color;
        // The toggle writes straight to PlayerPrefs and Refresh reads it back, so the
        // skip-confirmation choice persists between sessions.
        EventDelegate.Set(tgeNoMoreTip.onChange, () =>
        {
            PlayerPrefs.SetInt(Merge_DoubleCheck_Key, tgeNoMoreTip.value ? 1 : 0);
        });

        // The merge effect is played at the next-quality icon.
        effectPlaceGo = sptNextQuality.gameObject;

        itemListView.Init(_parent.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        _window.subUIPanels.Add(itemListView.itemListPanel);

        btnOneKeySelect = _parent.GetChildControl<UIButton>("Btn_OneKeySelect");
        EventDelegate.Set(btnOneKeySelect.onClick, OnQuickPutOn);

        btnMerge = _parent.GetChildControl<UIButton>("Btn_Merge");
        EventDelegate.Set(btnMerge.onClick, OnExcuseMerge);

        //初始化物品详情栏的5个格子 
        for (int i = 0; i < Merge_Need_Count; ++i)
        {
            // Slot containers are numbered from 1 in the prefab, hence i + 1.
            string groupStr = string.Format("Container_MergeDetail/Spt_Bg{0}/Prefab_Item", i + 1);
            // mergeParts[i] is the view of mergeDataList[i]; both arrays hold Merge_Need_Count
            // entries.
            mergeParts[i] = new StuffItemGroup();
            mergeParts[i].InitGroup(_parent.GetChildControl<Transform>(groupStr).gameObject);
        }
        //调整名称显示的位置
        UILabelEx itemNameLabel = _parent.GetChildControl<UILabelEx>("Lbl_CardAmount");
        itemNameLabel.SetActive(false);
    }


    public override void Clear()
    {
        base.Clear();

        // Resets the panel to its empty state with both buttons disabled. Callers re-enable the
        // buttons from the current selection.
        lblTip1.SetActive(true);
        lblTip2.SetActive(false);
        lblTip3.SetActive(false);
        btnOneKeySelect.isEnabled = false;
        btnMerge.isEnabled = false;
        lblSuccessRate.SetActive(false);
        lblMergeCost.SetActive(false);
        goldCost = 0;

    }

    public override void Refresh()
    {
        Clear();
        // If curMergeQuality is already Q_White, this assignment triggers nothing. The calls below
        // redraw the slots and buttons in every case.
        MergeQuality = CardQuality_Type.Q_White;

        RefreshNextQuality();
        RefreshMergePartsList();

        //重新设置一下选中的状态
        int putCount = CalcuTotalPutonCount();
        // mergeDataList is not touched here, so any existing selection is redrawn as it was.
        btnMerge.isEnabled = putCount == Merge_Need_Count;
        btnOneKeySelect.isEnabled = CheckQuickPuton();

        //refresh toggle
        tgeNoMoreTip.value = PlayerPrefs.GetInt(Merge_DoubleCheck_Key, 0) == 1;
    }

    //请避免SetActive() 在awake中调用,不然虚拟列表中引用UIGroup type的对象会导致因为Awake的生命周期没调用,就调用了SetGroupValue 引起null reference...
    public override void SetActive(bool _active)
    {
        base.SetActive(_active);
        if (_active)
        {
            // The composite-result and money handlers exist only while the tab is visible, and the
            // else branch removes both.
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 27, S031b_CompositeItem, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, OnPlayerMoneyChange, false);

            itemListView.recyleType = Recyle_Type.R_Merge;
            //默认是装备
            itemListView.ViewType = Recyle_ViewType.V_Equip;

            itemListView.ItemClickEvent = OnClickItem;
            itemListView.ItemWrapEnterEvent = OnCardEnterEvent;
            itemListView.ItemWrapOutEvent = OnCardOutEvent;

            EventDelegate.Add(itemListView.RefreshCallback, OnRefreshListView);
            itemListView.RefreshListView();

            // Selections are dropped every time the tab is shown, before Refresh redraws from the
            // now empty array.
            ClearMergeStuff();
            Refresh();

            // This is a static event, so the matching -= on hide is what stops a hidden page from
            // still reacting to view-type changes.
            WrapRecyleItemListViewer<MergeItemGroup>.onViewTypeChanged += this.OnViewTypeChanged;
        }
        else
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 27, S031b_CompositeItem);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, OnPlayerMoneyChange);
            WrapRecyleItemListViewer<MergeItemGroup>.onViewTypeChanged -= this.OnViewTypeChanged;
        }
    }

    private void OnViewTypeChanged()
    {
        // Writes the field rather than the property to skip the setter's refresh. The calls below
        // then clear and redraw everything once.
        curMergeQuality = CardQuality_Type.Q_White;
        ClearMergeStuff();
        SetSelectedItemDetail();
        OnRefreshListView();
    }

    /// <summary>
    /// Rebuilds the whole detail panel from mergeDataList and curMergeQuality. Most state changes
    /// on this page end with a call here.
    /// </summary>
    private void SetSelectedItemDetail()
    {
        Clear();

        RefreshNextQuality();
        RefreshMergePartsList();

        btnOneKeySelect.isEnabled = CheckQuickPuton();
        int putCount = CalcuTotalPutonCount();
        bool isFull = putCount == Merge_Need_Count;
        btnMerge.isEnabled = isFull;

        // Exactly one tip is visible: tip1 for 0 items placed, tip2 for 1 to 4, and tip3 for all
        // five.
        lblTip1.SetActive(putCount == 0);
        lblTip2.SetActive(putCount > 0 && putCount < Merge_Need_Count);
        lblTip3.SetActive(isFull);

        // Q_Orange is the top quality that RefreshNextQuality does not step past, so it gets its
        // own full-slot tip text.
        lblTip3.text = curMergeQuality == CardQuality_Type.Q_Orange ? "$Win_Recyle_MergeTip4" : "$Win_Recyle_MergeTip3";

        lblMergeCost.SetActive(isFull);
        bool hasSelect = curMergeQuality != CardQuality_Type.Q_White;
        lblSuccessRate.SetActive(hasSelect);

        PrizeType consumerType = PrizeType.P_Equipment1;

        // Rune merges use the material price row and every other view type uses the equipment row.
        if (itemListView.ViewType == Recyle_ViewType.V_Rune)
            consumerType = PrizeType.P_Material;
        else
        {
            consumerType = PrizeType.P_Equipment1;
        }

        //刷新成功率
        if (hasSelect)
        {
            // If no row exists for this type and quality, goldCost stays 0 from Clear and the rate
            // and cost labels keep their earlier text.
            RefCompositeitem refCompost = RefCompositeitem.GetRef(consumerType, curMergeQuality);
            if (refCompost != null)
            {
                goldCost = refCompost.CostMoney;
                lblSuccessRate.text = string.Format("{0}%", refCompost.SuccRate);
                lblMergeCost.text = refCompost.CostMoney.ToString();
                RefreshGoldCostColor();
            }
        }


    }

    //清空物品详情
    private void ClearMergeStuff()
    {
        // Only the data is cleared. Slot views and list cells change on the next
        // SetSelectedItemDetail or list redraw.
        for (int i = 0; i < mergeDataList.Length; ++i)
            mergeDataList[i] = null;
    }

    //和StuffList联系起来的
    private RecyleItemData[] mergeDataList = new RecyleItemData[Merge_Need_Count];
    private StuffItemGroup[] mergeParts = new StuffItemGroup[Merge_Need_Count];

    /// <summary>
    /// Pushes each slot's data into its view. For filled slots, it also wires a click that removes
    /// that slot and redraws the panel.
    /// </summary>
    private void RefreshMergePartsList()
    {
        for (int i = 0; i < mergeDataList.Length; ++i)
        {
            RecyleItemData recyleItem = mergeDataList[i];
            StuffItemGroup itemDetail = mergeParts[i];
            //刷新列表 
            itemDetail.SetGroupValue(i, recyleItem);

            if (recyleItem != null)
            {
                // The closure reads itemDetail.idx at click time; SetGroupValue has just set it to
                // i.
                itemDetail.SetOnClickCall(() =>
                {
                    DelMergeStuff(itemDetail.idx);
                    SetSelectedItemDetail();
                }, true);
            }
        }
    }

    //刷新下一个品阶背景图
    private void RefreshNextQuality()
    {
        sptNextQuality.gameObject.SetActive(curMergeQuality != CardQuality_Type.Q_White);

        if (curMergeQuality != CardQuality_Type.Q_White)
        {
            // The next quality is the enum value plus one. Q_Orange is not advanced, so an Orange
            // merge shows the Orange icon.
            int nextQuality = (int)curMergeQuality;
            if (curMergeQuality != CardQuality_Type.Q_Orange)
                nextQuality = (int)(curMergeQuality + 1);
            RefIcon.SetSprite(sptNextQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(nextQuality));
        }
    }

    /// <summary>
    /// Returns -1 when all five slots are filled, so callers must check before indexing.
    /// </summary>
    private int GetFirstEmptyIdx()
    {
        for (int i = 0; i < mergeDataList.Length; ++i)
        {
            if (mergeDataList[i] == null) return i;
        }

        return -1;
    }

    /// <summary>
    /// Counts slots that hold this exact object, not merely equal items. A rune placed three times
    /// fills three slots with the same RecyleItemData and returns 3.
    /// </summary>
    private int CalcuPutonCount(RecyleItemData _itemData)
    {
        int count = 0;
        if (_itemData == null)
            return count;

        foreach (RecyleItemData item in mergeDataList)
        {
            if (object.ReferenceEquals(item, _itemData))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Total material in the list: stack counts are summed for runes, and each entry counts as one
    /// for equipment.
    /// </summary>
    private int CalcuTotalStuff(Recyle_ViewType _type)
    {
        //默认还是卡牌
        int count = 0;
        if (_type == Recyle_ViewType.V_Rune)
        {
            for (int i = 0; i < itemListView.wrapData.Count; ++i)
            {
                count += itemListView.wrapData[i].item.count;
            }
        }
        else
        {
            count = itemListView.wrapData.Count;
        }
        return count;
    }

    //计算特定品质的装备或者卡牌的数量
    public int CalcuStuffCount(CardQuality_Type _quality)
    {
        // Q_White means any quality, so it falls back to the overall total. View types other than
        // rune and equipment count 0.
        if (_quality == CardQuality_Type.Q_White)
            return CalcuTotalStuff(itemListView.ViewType);

        int count = 0;

        //计算卡牌
        if (itemListView.ViewType == Recyle_ViewType.V_Rune)
        {
            for (int i = 0; i < itemListView.wrapData.Count; ++i)
            {
                if (itemListView.wrapData[i].item.quality == (int)_quality)
                    count += itemListView.wrapData[i].item.count;
            }
        }
        else if (itemListView.ViewType == Recyle_ViewType.V_Equip)
        {
            for (int i = 0; i < itemListView.wrapData.Count; ++i)
            {
                if (itemListView.wrapData[i].item.quality == (int)_quality)
                    count++;
            }
        }

        return count;
    }

    //查找品质相同且达到需求材料数量的卡牌
    private CardQuality_Type FindMatchCountRune()
    {
        int count = 0;
        CardQuality_Type quality = CardQuality_Type.Q_White;



        // Walks the list in order and sums owned rune counts over consecutive entries of one
        // quality; a change of quality restarts the sum at that entry. Returns the quality of the
        // first run to reach five, or Q_White. Example: counts A3, A1, B2, B4 give A a total of 4,
        // then B restarts at 2 and reaches 6, so B is returned.
        for (int i = 0; i < itemListView.wrapData.Count; ++i)
        {
            RewardStruct item = itemListView.wrapData[i].item;

            CardQuality_Type tmpQuality = (CardQuality_Type)(item.quality);

            if (quality == CardQuality_Type.Q_White)
            {
                quality = tmpQuality;
                count += PluginSingleton<ItemMgr>.Instance.GetRuneCount(item.ItemID);
            }
            else if (quality == tmpQuality)
            {
                count += PluginSingleton<ItemMgr>.Instance.GetRuneCount(item.ItemID);
            }
            else
            {
                count = PluginSingleton<ItemMgr>.Instance.GetRuneCount(item.ItemID);
                quality = tmpQuality;
            }

            // Breaking here skips the reset below, so a run that completes on the last entry is
            // still returned.
            if (count >= Merge_Need_Count)
            {
                break;
            }

            if (i == itemListView.wrapData.Count - 1)
            {
                //还没找到,重置为白,下次进入这个函数的时候重试
                quality = CardQuality_Type.Q_White;
            }
        }

        return quality;
    }

    //装备相关, 一件装备占一个名额, 数量算1
    private CardQuality_Type FindMatchCountEquip()
    {
        int count = 0;
        CardQuality_Type quality = CardQuality_Type.Q_White;

        // Same run search as FindMatchCountRune, but each equipment entry counts as one, so five
        // consecutive same-quality entries are needed.
        for (int i = 0; i < itemListView.wrapData.Count; ++i)
        {
            RewardStruct item = itemListView.wrapData[i].item;

            CardQuality_Type tmpQuality = (CardQuality_Type)(item.quality);

            if (quality == CardQuality_Type.Q_White)
            {
                quality = tmpQuality;
                count++;
            }
            else if (quality == tmpQuality)
            {
                count++;
            }
            else
            {
                count = 1;
                quality = tmpQuality;
            }


            if (count >= Merge_Need_Count)
            {
                break;
            }

            if (i == itemListView.wrapData.Count - 1)
            {
                //还没找到,重置为白,下次进入这个函数的时候重试
                quality = CardQuality_Type.Q_White;
            }
        }

        return quality;
    }

    /// <summary>
    /// 获得已经放入合成的位置的数量
    /// </summary>
    /// <returns></returns>
    private int CalcuTotalPutonCount()
    {
        int count = 0;
        foreach (RecyleItemData item in mergeDataList)
        {
            if (item != null)
            {
                count++;
            }
        }

        return count;
    }

    private bool CheckQuickPuton()
    {
        //五个位置都满了
        int putCount = CalcuTotalPutonCount();
        if (putCount == Merge_Need_Count)
        {
            return false;
        }

        //没东西
        if (itemListView.wrapData.Count == 0)
        {
            return false;
        }

        //根据类型来找
        //无任何符合要求的, 或者 品质符合要求,但是数量不符合需求
        if (itemListView.ViewType == Recyle_ViewType.V_Rune)
        {
            if (FindMatchCountRune() == CardQuality_Type.Q_White)
            {
                return false;
            }
        }
        else
        {
            if (FindMatchCountEquip() == CardQuality_Type.Q_White)
                return false;
        }


        // Example: 3 items placed while the list holds only 3 equipment entries leaves nothing to
        // add.
        if (putCount >= CalcuTotalStuff(itemListView.ViewType))
        {
            return false;
        }


        //如果获得了青铜器,选择了青铜器的背景,并且一键选中之后不足五个, 喊提示
        if (curMergeQuality != CardQuality_Type.Q_White)
        {
            int tmpCount = CalcuStuffCount(curMergeQuality);
            // Example: a locked quality with only 4 matching items gives tmpCount 4 < 5, so quick
            // fill stays off even though slots are free.
            if (putCount >= tmpCount || tmpCount < Merge_Need_Count)
            {
                return false;
            }
        }


        return true;
    }




    private void AddMergeStuff_Order(RecyleItemData _itemData)
    {
        int emptyIdx = GetFirstEmptyIdx();
        mergeDataList[emptyIdx] = _itemData;
    }

    private void AddMergeStuff(int _idx, RecyleItemData _itemData)
    {
        // Out-of-range indexes are ignored, which also covers the -1 from GetFirstEmptyIdx.
        if (_idx < 0 || _idx >= mergeDataList.Length)
        {
            return;
        }

        //本次算总数之前就是0,可以是一个新的材料或者替换之前的材料
        mergeDataList[_idx] = _itemData;

        // Counted after the write, so 1 means this item has just gone into an otherwise empty set
        // and now locks the quality, which masks the list and redraws the panel.
        int totalCount = CalcuTotalPutonCount();
        if (totalCount == 1)
        {
            //表示选的
            MergeQuality = (CardQuality_Type)_itemData.item.quality;
        }

    }

    //删除指定位置的材料
    private void DelMergeStuff(int _idx)
    {
        // Used by slot clicks. Clears the slot, unlocks the quality when nothing is left, and
        // updates the list cell if it is currently bound.
        if (_idx < 0 || _idx >= mergeDataList.Length)
        {
            return;
        }

        RecyleItemData itemData = mergeDataList[_idx];
        mergeDataList[_idx] = null;
        int totalCount = CalcuTotalPutonCount();
        if (totalCount == 0)
        {
            MergeQuality = CardQuality_Type.Q_White;
        }

        //刷新单个格子
        mergeParts[_idx].SetGroupValue(_idx, null);

        if (itemData == null)
            return;

        //如果还在放入的行列里,就取消选中状态
        MergeItemGroup group = itemListView.GetItemGroup(itemData);
        if (group == null)
            return;

        // Any other slots still holding the same object decide whether the cell stays selected and
        // what count it shows.
        int count = CalcuPutonCount(itemData);
        group.SetSelectedStatus(count > 0, count);

    }

    private void DelMergeStuff(RecyleItemData _itemdata)
    {
        if (_itemdata == null)
            return;

        // Used by reduce buttons. Only the first slot holding this object is cleared, so each
        // click takes away one copy of a rune.
        for (int i = 0; i < mergeDataList.Length; ++i)
        {
            if (object.ReferenceEquals(mergeDataList[i], _itemdata))
            {
                mergeDataList[i] = null;
                break;
            }
        }

        int totalCount = CalcuTotalPutonCount();
        if (totalCount == 0)
        {
            MergeQuality = CardQuality_Type.Q_White;
        }

        SetSelectedItemDetail();
    }


    //一件放入可用的卡牌或者装备
    private void QuickPutonRune()
    {
        // Reuses the locked quality when there is one. Otherwise it takes the first quality with a
        // run of five available runes.
        CardQuality_Type suitQuality = CardQuality_Type.Q_White;
        if (curMergeQuality == CardQuality_Type.Q_White)
        {
            suitQuality = FindMatchCountRune();
        }
        else
        {
            //如果之前已经有合适的物品, 就按照之前的来找
            suitQuality = curMergeQuality;
        }

        for (int i = 0; i < itemListView.wrapData.Count; ++i)
        {
            int emptyIdx = GetFirstEmptyIdx();
            if (emptyIdx == -1)
            {
                break;
            }

            // SetSelectedItemDetail recomputes btnOneKeySelect.isEnabled after every placement, so
            // the outer loop stops once quick fill is no longer allowed.
            if (!btnOneKeySelect.isEnabled)
                break;

            RecyleItemData recyleItem = itemListView.wrapData[i];

            //如果已经有确定品质了
            if (suitQuality != CardQuality_Type.Q_White)
            {
                if ((int)suitQuality != recyleItem.item.quality)
                    continue;
            }


            int curCount = CalcuPutonCount(itemListView.wrapData[i]);
            int totalCount = PluginSingleton<ItemMgr>.Instance.GetRuneCount(recyleItem.item.ItemID);

            // The owned count from ItemMgr caps how many copies of one rune can be placed.
            if (curCount >= totalCount)
                continue;

            // Example: 4 owned with 1 already placed allows up to 3 more copies, limited by the
            // free slots.
            int needPutonCount = totalCount - curCount;

            for (int j = 0; j < needPutonCount; ++j)
            {
                emptyIdx = GetFirstEmptyIdx();
                if (emptyIdx == -1)
                {
                    break;
                }

                AddMergeStuff(emptyIdx, recyleItem);
                int count = CalcuPutonCount(recyleItem);
                MergeItemGroup group = itemListView.GetItemGroup(recyleItem);
                if (group != null)
                {
                    group.SetSelectedStatus(true, count);
                    // Replaces any earlier reduce handler on this cell, so one click removes
                    // exactly one copy.
                    EventDelegate.Set(group.btnReduce.onClick, () =>
                    {
                        DelMergeStuff(recyleItem);
                        // curUseCount still holds the count before removal, so minus one is the
                        // new count; reaching 0 deselects the cell.
                        group.SetSelectedStatus(group.curUseCount - 1 > 0, group.curUseCount - 1);
                    });
                }
                SetSelectedItemDetail();
            }



        }
    }

    //同时获得了品阶以及符合要求的装备 else 自动识别一个符合要求的装备
    private void QuickPutonEquip()
    {
        CardQuality_Type suitQuality = CardQuality_Type.Q_White;

        if (curMergeQuality == CardQuality_Type.Q_White)
        {
            suitQuality = FindMatchCountEquip();
        }
        else
        {
            suitQuality = curMergeQuality;
        }


        for (int i = 0; i < itemListView.wrapData.Count; ++i)
        {
            int emptyIdx = GetFirstEmptyIdx();
            if (emptyIdx == -1)
            {
                break;
            }
            if (!btnOneKeySelect.isEnabled)
                break;

            RecyleItemData recyleItem = itemListView.wrapData[i];

            if (suitQuality != CardQuality_Type.Q_White)
            {
                if ((int)suitQuality != recyleItem.item.quality)
                    continue;
            }

            // Each equipment entry is a single item, so it never fills more than one slot.
            if (CalcuPutonCount(recyleItem) > 0)
                continue;

            AddMergeStuff(emptyIdx, recyleItem);

            MergeItemGroup group = itemListView.GetItemGroup(recyleItem);
            if (group != null)
            {
                group.SetSelectedStatus(true, 0);
            }

            SetSelectedItemDetail();
        }

    }

    private void PlayerMeltEffect(c2g.S_CompositeItem.data _res)
    {
        // When the effect ends, it clears selections and quality, reloads the list and opens the
        // result window with the server reply.
        UINormalEffect uiMeltEffect = UINormalEffect.BeginEffect(baseWindow, melt_effect_name, effectPlaceGo, 0f, 1f, true);
        EventDelegate.Add(uiMeltEffect.OnFinished, () =>
        {
            OnViewTypeChanged();
            itemListView.RefreshListView();

            BaseWindowWrapper<RecyleSuccessWindow>.instance.OpenMergeResultWindow(_res);
        }, true);
    }


    private void SendCompositeItemMsg()
    {
        List<int> articleList = new List<int>();
        List<long> equipList = new List<long>();
        // Runes send their ItemID once per occupied slot, so a rune in three slots is listed three
        // times. Equipment sends its sid.
        for (int i = 0; i < this.mergeDataList.Length; ++i)
        {
            RecyleItemData recyleItem = this.mergeDataList[i];
            if (recyleItem == null)
                continue;

            if (itemListView.ViewType == Recyle_ViewType.V_Rune)
            {
                articleList.Add(recyleItem.item.ItemID);
            }
            else
            {
                equipList.Add(recyleItem.sid);
            }
        }

        Singleton<RecyleMgr>.Instance.Send_C031b_CompositeItem(articleList, equipList);
    }
    #region event

    /// <summary>
    /// 打开合成规则说明
    /// </summary>
    protected override void OnOpenRuleWnd()
    {
        base.OnOpenRuleWnd();
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.R_Merge);
    }

    /// <summary>
    /// 表示服务器刷新之后重新调一次,表示可能状态改变
    /// </summary>
    private void OnRefreshListView()
    {
        // Only cells that currently have a bound group are remasked here. Cells scrolled in later
        // get their mask in OnCardEnterEvent.
        sptIfNoEquip.gameObject.SetActive(itemListView.wrapData.Count == 0);


        foreach (RecyleItemData recyleData in itemListView.wrapData)
        {
            MergeItemGroup itemGroup = this.itemListView.GetItemGroup(recyleData);
            if (itemGroup == null)
                continue;

            itemGroup.ShowBlackMask(curMergeQuality);
        }
    }

    //特殊处理,突然搞品质需求,导致背景需要弄黑色,是因为本身已经选中,但是要取消
    private void OnClickItem(MergeItemGroup _group, RecyleItemData _recyleItem, int _index)
    {
        // A rune click adds one copy, while an equipment click toggles between placed and removed.
        // Items whose quality differs from a locked quality are ignored.
        int emptyIdx = GetFirstEmptyIdx();
        int usedCount = CalcuPutonCount(_recyleItem);

        switch (_recyleItem.itemType)
        {
            case Recyle_ItemType.Rune:
                {
                    //是否品质一致,否则无法放入
                    CardQuality_Type cardQuality = (CardQuality_Type)_recyleItem.item.quality;
                    if (curMergeQuality != CardQuality_Type.Q_White &&
                        curMergeQuality != cardQuality)
                    {
                        return; //禁用
                    }

                    //满人的情况
                    if (emptyIdx == -1)
                    {
                        BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("Recyle_MergeTip_AlreadyHas5Item"));
                        return;
                    }
                    else if (usedCount >= _recyleItem.item.count)
                    {
                        BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("Recyle_MergeTip_UseUp"));
                        return;
                    }
                    else
                    {
                        AddMergeStuff(emptyIdx, _recyleItem);
                        int count = usedCount + 1;
                        _group.SetSelectedStatus(count > 0, count);
                        //之前的group是可以变的,现在是放入了具体位置,就加载那个位置触发函数
                        EventDelegate.Set(_group.btnReduce.onClick, () =>
                        {
                            DelMergeStuff(_recyleItem);
                            _group.SetSelectedStatus(_group.curUseCount - 1 > 0, _group.curUseCount - 1);
                        });
                    }
                }

                break;
            case Recyle_ItemType.Equip:
                {
                    CardQuality_Type cardQuality = (CardQuality_Type)_recyleItem.item.quality;
                    if (curMergeQuality != CardQuality_Type.Q_White &&
                        curMergeQuality != cardQuality)
                    {
                        return; //禁用
                    }

                    //允许取消放入,但是不允许满人的情况下放入
                    if (usedCount == 0 && emptyIdx == -1)
                    {
                        //满人在这
                        BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("Recyle_MergeTip_AlreadyHas5Item"));
                        return;
                    }
                    else
                    {
                        // Set before adding or removing so the cell flips at once; usedCount 0
                        // means the item is being placed.
                        _group.SetSelectedStatus(usedCount == 0);

                        if (usedCount > 0)
                        {
                            DelMergeStuff(_recyleItem);
                        }
                        else
                        {
                            AddMergeStuff(emptyIdx, _recyleItem);
                        }
                    }

                }
                break;
        }

        SetSelectedItemDetail();
    }

    //计算背后的状态
    private void OnCardEnterEvent(MergeItemGroup _group, RecyleItemData _itemData, int _index)
    {
        // Recycled cells are rebound when they scroll into view. Their selection state, reduce
        // handler and mask are rebuilt from mergeDataList because the cell may have shown another
        // item before.
        int count = CalcuPutonCount(_itemData);
        switch (_itemData.itemType)
        {
            case Recyle_ItemType.Rune:
                _group.SetSelectedStatus(count > 0, count);
                EventDelegate.Set(_group.btnReduce.onClick, () =>
                {
                    DelMergeStuff(_itemData);
                    _group.SetSelectedStatus(_group.curUseCount - 1 > 0, _group.curUseCount - 1);
                });
                break;
            case Recyle_ItemType.Equip:
                _group.SetSelectedStatus(count > 0, 0);
                break;
        }
        _group.ShowBlackMask(curMergeQuality);
    }

    private void OnCardOutEvent(MergeItemGroup _group, RecyleItemData _itemData, int _index)
    {
        //鼠标离开可以不处理一些东西,但是点选了之后应该确保选中不理会mouse over 状态
    }

    #endregion

    #region protol

    private void S031b_CompositeItem(CrystalNetClient.NetworkPacket _msg)
    {

        c2g.S_CompositeItem.data data = _msg.GetPacketData<c2g.S_CompositeItem.data>();
        // Only a success result plays the effect and resets the page; other results are not
        // handled here.
        if (data.result == core.ProtoEnum.ItemCompositeResult.Success)
        {
            PlayerMeltEffect(data);
        }
    }

    private void OnPlayerMoneyChange(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshGoldCostColor();
    }

    private void RefreshGoldCostColor()
    {
        // Skipped while the cost label is hidden, which happens whenever fewer than five items are
        // placed.
        if (!lblMergeCost.gameObject.activeSelf)
            return;

        if (string.IsNullOrEmpty(lblMergeCost.text))
            return;

        int needCost = 0;
        try
        {
            // The price is parsed back from the label text rather than taken from goldCost. A
            // parse failure is logged and leaves the color unchanged.
            needCost = int.Parse(lblMergeCost.text);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
            return;
        }

        // Turns the cost red when the player's gold cannot cover it, and restores the original
        // color otherwise.
        bool ret = ItemMgr.CheckItemCount(PrizeType.P_Money, needCost, 0, false, 0);

        if (!ret)
        {
            lblMergeCost.color = Color.red;
        }
        else
        {
            lblMergeCost.color = origColor;
        }
    }

    #endregion

    #region 取出合成材料
    private void OnQuickPutOn()
    {
        if (itemListView.ViewType == Recyle_ViewType.V_Rune)
        {
            QuickPutonRune();
        }
        else
        {
            QuickPutonEquip();
        }
    }

    //合成界面
    private void OnExcuseMerge()
    {
        // btnMerge is enabled only with five items placed; this is a second check at click time.
        int totalNum = CalcuTotalPutonCount();
        if (totalNum != Merge_Need_Count)
        {
            UnityEngine.Debug.LogError("回收系统,合成按钮点击出错了,放入的材料小于5个.....");
            return;
        }

        // Nothing further happens unless CheckCurrency accepts goldCost.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.P_Money, goldCost, true))
        {
            // A checked toggle skips the confirmation dialog.
            if (tgeNoMoreTip.value)
            {
                SendCompositeItemMsg();
                // Disabled after sending to block repeat requests. It is re-enabled only when the
                // page state is recomputed.
                btnMerge.isEnabled = false;
            }
            else
            {
                string consumerName = string.Empty;
                if (this.itemListView.ViewType == Recyle_ViewType.V_Rune)
                {
                    consumerName = GameMessage.GetLang("ItemType_Rune");
                }
                else
                {
                    consumerName = GameMessage.GetLang("ItemType_Equip");
                }

                string content = string.Format(GameMessage.GetLang("Recyle_MergeTip_Merge"), consumerName);

                //询问用户
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(content, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
                 UnityEngineExtends.DoNothing,
                 () =>
                 {
                     SendCompositeItemMsg();
                     btnMerge.isEnabled = false;
                 }, false);
            }
        }
    }

    #endregion
}
