/*
 * Runs the melt page of the recycle window, where the player picks up to 10 cards, equipment
 * pieces or chips from a wrapped list, sees the rewards they would yield, and confirms a single
 * batch request. SetActive(true) registers the network handlers and the chip-picker message,
 * switches the list to the Card view and calls Refresh; SetActive(false) unregisters the same
 * handlers and drops the selection. List clicks go through ToggleOnMelt, or through the number
 * picker into OnSelectChipToMelt. Both append to meltDataList and call ShowOnMeltList, which
 * redraws the selected grid and recomputes totals in RefreshDetail. On a successful reply,
 * PlayerMeltEffect plays an effect and, once it finishes, clears the selection and opens the
 * reward window.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;

/// <summary>
/// 回收分解
/// </summary>
public class RecyleMeltGroup : RecyleBaseGroup
{
    #region Private UI Control
    /// <summary>
    /// Buttons for the Card, Item and EquipChip views, at indices 0 to 2; each one's click handler
    /// sets itemListView.ViewType and calls RefreshAmount.
    /// </summary>
    UIButton[] btnRecyleType = new UIButton[3];
    UIToggle[] tgeItemType = new UIToggle[3];

    /// <summary>
    /// Click trigger added to the whole SelectCard container, so a click anywhere on the selected
    /// grid calls CancelMeltItem and removes the most recently added entry.
    /// </summary>
    UIEventTrigger buttonSpend;

    UILabelEx lblSoulStone;
    UILabelEx lblGuardianSoul;

    UISprite sptIfNoEquip;
    UILabelEx ownAmountLabel;           //当前拥有的碎片数或装备数

    UILabelEx lblTotalSoulStone;        //拥有的魂玉
    UISprite sptSoulIcon;

    UIToggle tgeNoMoreTip;              //不要再提示

    UILabelEx lblTip1;                  //选中的装备类型
    UILabelEx lblTip2;                  //选中的卡碎片类型
    UILabelEx lblTip4;                  //选中的卡魂晶片类型

    GameObject effectPlaceGo;

    UIGrid meltItemsGrid;

    UISprite meltListBg;

    UILabelEx lblMeltNum;
    /// <summary>
    /// Taken from lblTip1 in OnInitUI, not from lblMeltNum; SetMeltCount restores lblMeltNum to
    /// this color while the count is below 10.
    /// </summary>
    Color origColor;

    GameObject meltItemTemplate;

    UIButton btnMelt;
    #endregion

    #region Private Property
    /// <summary>
    /// Wrapped list of melt candidates; its ViewType decides which counts and currency
    /// RefreshAmount, RefreshDetail and OnPlayerSoulStoneChange show.
    /// </summary>
    WrapRecyleItemListViewer<RecyleItemGroup> itemListView = new WrapRecyleItemListViewer<RecyleItemGroup>();
    #endregion

    #region Public Property
    /// <summary>
    /// PlayerPrefs key holding 1 or 0 for tgeNoMoreTip; at 1, ToggleOnMelt skips the number picker
    /// and selects a chip's whole bag count.
    /// </summary>
    public static string Melt_DoubleCheck_Key = "Recyle_Melt_DoubleCheck_";
    #endregion

    #region InitGroup
    /// <summary>
    /// Resolves every control by child path and wires the click handlers; it must run before
    /// SetActive or Refresh, which use these fields.
    /// </summary>
    public override void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        base.OnInitUI(_window, _parent);

        lblTip1 = _parent.GetChildControl<UILabelEx>("Lbl_Tips");
        origColor = lblTip1.color;
        lblTip2 = _parent.GetChildControl<UILabelEx>("Lbl_Tips2");
        lblTip4 = _parent.GetChildControl<UILabelEx>("Lbl_Tips4");

        lblSoulStone = _parent.GetChildControl<UILabelEx>("Container_Reward/Lbl_SoulStone");
        lblGuardianSoul = _parent.GetChildControl<UILabelEx>("Container_Reward/Lbl_SoulGuardian");

        itemListView.Init(_parent.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        _window.subUIPanels.Add(itemListView.itemListPanel);

        meltItemsGrid = _parent.GetChildControl<UIGrid>("SelectCard/UIGrid");
        // With smooth animation off, the Reposition call in ShowOnMeltList places the slots at
        // once instead of springing them into place.
        meltItemsGrid.animateSmoothly = false;
        meltItemTemplate = _parent.GetChildControl<Transform>("SelectCard/Prefab_SpendCard").gameObject;
        // The template stays hidden; ShowOnMeltList clones it under the grid when a new slot is
        // needed.
        meltItemTemplate.SetActive(false);

        buttonSpend = _parent.GetChildControl<Transform>("SelectCard")
                                            .AddMissingComponent<UIEventTrigger>();
		EventDelegate.Set(buttonSpend.onClick, CancelMeltItem);

        meltListBg = _parent.GetChildControl<UISprite>("SelectCard/Spt_Bg");

        lblMeltNum = _parent.GetChildControl<UILabelEx>("Lbl_SelectedNum");

        btnRecyleType[0] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Hero");
        // Switching the view only refreshes the owned count and currency display; meltDataList is
        // kept, so a selection can mix entries from different views.
        EventDelegate.Set(btnRecyleType[0].onClick, delegate()
        {
            itemListView.ViewType = Recyle_ViewType.Card;
            RefreshAmount(null);
        });

        btnRecyleType[1] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Equip");
        EventDelegate.Set(btnRecyleType[1].onClick, delegate()
        {
            itemListView.ViewType = Recyle_ViewType.Item;
            RefreshAmount(null);
        });

        btnRecyleType[2] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Guardian");
        EventDelegate.Set(btnRecyleType[2].onClick, delegate()
        {
            itemListView.ViewType = Recyle_ViewType.EquipChip;
            RefreshAmount(null);
        });

        // These resolve the same child objects as the buttons above; SetActive uses index 0 to
        // mark the Card tab as checked.
        tgeItemType[0] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Hero");
        tgeItemType[1] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Equip");
        tgeItemType[2] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Guardian");

        sptIfNoEquip = _parent.GetChildControl<UISprite>("UISv_CardList/Spt_IfNoEquip");

        btnMelt = _parent.GetChildControl<UIButton>("Btn_Soul");
        EventDelegate.Set(btnMelt.onClick, delegate()
        {
            OnExcuseMelt();
        });

        effectPlaceGo = meltListBg.gameObject;
        ownAmountLabel = _parent.GetChildControl<UILabelEx>("Lbl_CardAmount");

        lblTotalSoulStone = _parent.GetChildControl<UILabelEx>("Lbl_CoinValue");
        lblTotalSoulStone.text = "0";
        sptSoulIcon = _parent.GetChildControl<UISprite>("Lbl_CoinValue/Spt_Icon");

        tgeNoMoreTip = _parent.GetChildControl<UIToggle>("Tge_ChipAll");
        // Persists the toggle each time it changes; Refresh reads the value back, so the choice
        // survives between openings.
        EventDelegate.Set(tgeNoMoreTip.onChange, delegate()
        {
            PlayerPrefs.SetInt(Melt_DoubleCheck_Key, tgeNoMoreTip.value ? 1 : 0);
        });
    }

    /// <summary>
    /// Clear hides the tips and disables the melt button with a count of 0. RefreshDetail then
    /// rebuilds them from meltDataList, which Clear leaves untouched, so an existing selection is
    /// shown again.
    /// </summary>
    public override void Refresh()
    {
        RefreshAmount(null);
        Clear();
        RefreshDetail();
        tgeNoMoreTip.value = PlayerPrefs.GetInt(Melt_DoubleCheck_Key, 0) == 1;
    }

    /// <summary>
    /// The argument is not read. The owned count uses NGUI color markup, green while the count is
    /// at or under the limit and red above it; for example, 120 unequipped items with a limit of
    /// 100 produce "[FF0000]120[-]/100". The EquipChip view is also compared against ItemMgr's
    /// limitEquipNum.
    /// </summary>
    public void RefreshAmount(object[] _objs)
    {
        switch (itemListView.ViewType)
        {
            case Recyle_ViewType.Card:
                ownAmountLabel.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
                break;
            case Recyle_ViewType.Item:
                int itemCount = PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount();
                string countStr1 = (itemCount <= PluginSingleton<ItemMgr>.Instance.limitEquipNum) ? "[00FF00]" : "[FF0000]";
                ownAmountLabel.text = countStr1 + itemCount + "[-]/" + PluginSingleton<ItemMgr>.Instance.limitEquipNum;
                break;
            case Recyle_ViewType.EquipChip:
                int equipChipCount = PluginSingleton<GuardianMgr>.Instance.GetGuardianChipCount();
                string countStr2 = (equipChipCount <= PluginSingleton<ItemMgr>.Instance.limitEquipNum) ? "[00FF00]" : "[FF0000]";
				ownAmountLabel.text = countStr2 + equipChipCount + "[-]/" + PluginSingleton<ItemMgr>.Instance.limitEquipNum;
                break;
        }

		//魂玉显示
		string iconName = (itemListView.ViewType == Recyle_ViewType.EquipChip) ? PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.PRIZE_COIN_PETSOUL) :
																PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.PRIZE_COIN_SOULSTONE);
		// The EquipChip view shows the petSoul currency and its icon; every other view shows
		// soulStone.
		RefIcon.SetSprite(sptSoulIcon,iconName);
		lblTotalSoulStone.text = (itemListView.ViewType == Recyle_ViewType.EquipChip) ?
									PluginSingleton<PlayerInforMgr>.Instance.playerInfo.petSoul.ToString() :
									PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone.ToString();
    }

    /// <summary>
    /// Resets only the display; the selection data in meltDataList is not cleared here.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        lblTip1.SetActive(false);
        lblTip2.SetActive(false);
        lblTip4.SetActive(false);
        lblSoulStone.SetActive(false);
        lblGuardianSoul.SetActive(false);
        sptIfNoEquip.gameObject.SetActive(false);

        btnMelt.isEnabled = false;
        SetMeltCount(0);
    }
    #endregion

    /// <summary>
    /// Each RegisterHandler pair on activation is matched by an UnregisterHandler with the same
    /// numbers and method on deactivation, so any handler added in one branch needs its partner in
    /// the other.
    /// </summary>
    public override void SetActive(bool _active)
    {
        base.SetActive(_active);

        if (_active == true)
        {
            // 操作响应
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 23, S0317_CardSolve, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 24, S0318_EquipSolve, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 28, S031c_CardChipSolve, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 29, S031d_EquipChipSolve, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 35, S0323_CardBatchSolve, false);

            // 碎片的添加
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 50, OnAddCardchip, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 51, OnDelCardchip, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 18, OnAddEquipchip, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 19, OnDelEquipchip, false);
            // 播放金钱同步
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 11, OnPlayerSoulStoneChange, false);

            WinMsg.RegisterMsg(WinMsgType.SelectChipToMelt, OnSelectChipToMelt);

            // Every activation restarts in Melt mode on the Card view with the first tab checked,
            // before the list callbacks are attached.
            itemListView.recyleType = Recyle_Type.Melt;
            itemListView.ViewType = Recyle_ViewType.Card;
            tgeItemType[0].value = true;

            itemListView.ItemClickEvent = OnClickItem;
            itemListView.ItemWrapEnterEvent = OnCardEnterEvent;
            itemListView.ItemWrapOutEvent = OnCardOutEvent;

            EventDelegate.Add(itemListView.RefreshCallback, OnRefreshListView);

            // Refresh runs first so the labels match the reset view type before the list is
            // rebuilt.
            Refresh();
            itemListView.RefreshListView();
        }
        else
        {
            // 操作响应
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 23, S0317_CardSolve);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 24, S0318_EquipSolve);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 28, S031c_CardChipSolve);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 29, S031d_EquipChipSolve);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 35, S0323_CardBatchSolve);

            // 碎片的添加
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 50, OnAddCardchip);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 51, OnDelCardchip);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 18, OnAddEquipchip);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 19, OnDelEquipchip);

            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 11, OnPlayerSoulStoneChange);

            WinMsg.UnregisterMsg(WinMsgType.SelectChipToMelt, OnSelectChipToMelt);

            // Drops the pending selection and hides the pooled slots; the slot objects are kept
            // for reuse.
            meltDataList.Clear();
            for (int i = 0; i < meltItemList.Count; i++)
            {
                meltItemList[i].Active(false);
            }
        }
    }

    protected override void OnOpenRuleWnd()
    {
        base.OnOpenRuleWnd();
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.SoulButton);
    }

    #region Private methods
    /// <summary>
    /// Shows the two projected reward totals computed by RefreshDetail, one for normal items and
    /// one for EquipChip entries.
    /// </summary>
    void ShowRewardItemList(int _soulStone, int _guardianSoulStone)
    {
        lblSoulStone.text = _soulStone.ToString();
        lblSoulStone.SetActive(true);

        lblGuardianSoul.text = _guardianSoulStone.ToString();
        lblGuardianSoul.SetActive(true);
    }

    /// <summary>
    /// Wraps a value in NGUI magenta markup; for example, WrapColor(5) gives "[FF00FF]5[-]".
    /// </summary>
    string WrapColor(object _obj)
    {
        return string.Format("[FF00FF]{0}[-]", _obj);
    }
    #endregion

    #region Service protol
    /// <summary>
    /// Does nothing with an empty selection. Otherwise it asks for confirmation, and only the OK
    /// branch builds and sends the request.
    /// </summary>
    void OnExcuseMelt()
    {
        if (meltDataList.Count == 0) return;

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
            GameMessage.GetLang("$SureSoulTip")                            // 弹出框文本
            , GameMessage.GetLang("Cancel")
            , GameMessage.GetLang("OK")
            , UnityEngineExtends.DoNothing
            , delegate()
            {
                #region 卡牌回收
                // Cards and equipment are sent by instance sid. Chips are sent as index-aligned id
                // and count lists. For example, two cards plus three of chip 7 give cardMelt
                // [sid1, sid2], cardChipMelt [7] and cardChipCount [3]. Item types not in the
                // switch are left out of the request.
                List<long> cardMelt = new List<long>();
                List<long> equipMelt = new List<long>();
                List<int> cardChipMelt = new List<int>();
                List<int> cardChipCount = new List<int>();
                List<int> equipChipMelt = new List<int>();
                List<int> equipChipCount = new List<int>();
                List<int> equipChipMeltEquip = new List<int>();
                List<int> equipChipCountEquip = new List<int>();
                for (int i = 0; i < meltDataList.Count; i++)
                {
                    RecyleItemData itemData = meltDataList[i];
                    switch (itemData.item.ItemType)
                    {
                        case PrizeType.Card:
                            cardMelt.Add(itemData.sid);
                            break;
                        case PrizeType.PRIZE_TYPE_CHIP:
                            cardChipMelt.Add(itemData.item.ItemID);
                            cardChipCount.Add(itemData.item.count);
                            break;
                        case PrizeType.Equip:
                            equipMelt.Add(itemData.sid);
                            break;
                        case PrizeType.Equipchip:
                            equipChipMelt.Add(itemData.item.ItemID);
                            equipChipCount.Add(itemData.item.count);
                            break;
                        case PrizeType.PRIZE_TYPE_EQUIPMENT_CHIP:
                            equipChipMeltEquip.Add(itemData.item.ItemID);
                            equipChipCountEquip.Add(itemData.item.count);
                            break;
                    }
                }
                Singleton<RecyleMgr>.Instance.Send_C0323_CardBatchSolve(cardMelt, equipMelt, cardChipMelt, cardChipCount, equipChipMelt, equipChipCount, equipChipMeltEquip, equipChipCountEquip);
                // The button stays disabled while the reply is pending. After success it stays off
                // because the selection is cleared. After a non-success reply, the handlers return
                // early and only a later ShowOnMeltList or Refresh re-evaluates it.
                btnMelt.isEnabled = false;
                #endregion
            }
            )
            ;
    }

    /// <summary>
    /// The selection remains on screen until the effect finishes. The finish callback then empties
    /// it, redraws the grid and list, and passes the reply's itemList to the reward window.
    /// </summary>
    void PlayerMeltEffect(SellResultData _sellRes)
    {
        UINormalEffect effect = UINormalEffect.BeginEffect(baseWindow, melt_effect_name, effectPlaceGo);
        EventDelegate.Add(effect.OnFinished, delegate()
        {
            meltDataList.Clear();
            ShowOnMeltList();
            itemListView.RefreshListView();

            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(_sellRes.itemList);
        });
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Ordered selection. CancelMeltItem removes its last entry, and RefreshDetail picks the tip
    /// from its first entry.
    /// </summary>
    List<RecyleItemData> meltDataList = new List<RecyleItemData>();
    /// <summary>
    /// Pool of grid slots, indexed like meltDataList. It only grows; slots beyond the selection are
    /// hidden, not destroyed.
    /// </summary>
    List<OnSellItemGroup> meltItemList = new List<OnSellItemGroup>();

    #region Melt effect
    static string melt_effect_name = "UI_ronghun_2";
    #endregion

    #region ToggleSellCard
    /// <summary>
    /// An entry that is already selected is removed and its row gets its plain bag count back. An
    /// unselected entry is added only while fewer than 10 are selected. When it is added directly,
    /// a chip's item.count is overwritten with the full bag count; for example, 5 in the bag melts
    /// all 5.
    /// </summary>
    public void ToggleOnMelt(RecyleItemGroup _cardGroup, RecyleItemData _itemData)
    {
        if (meltDataList.Contains(_itemData))
        {
            _cardGroup.SetSelectedFlag(false);
            _cardGroup.SetCount(ItemMgr.GetItemCount(_itemData.item.ItemType, _itemData.item.ItemID));
            meltDataList.Remove(_itemData);
            ShowOnMeltList();
        }
        else
        {
            RewardStruct rewardStruct = _itemData.item;
            // Picking a chip with more than one in the bag, while the no-more-tip toggle is off,
            // opens the number picker instead of selecting. The selection then finishes in
            // OnSelectChipToMelt, through SelectChipToMelt (SELECT_NUM, as the picker sends it).
            if (!tgeNoMoreTip.value && rewardStruct.IsChip() && ItemMgr.GetItemCount(rewardStruct.ItemType, rewardStruct.ItemID) > 1)
            {
                BaseWindowWrapper<SelectNumWindow>.instance.OpenWindow(_cardGroup);
                return;
            }
            else
            {
                if (!CheckUnRecahMaxCount()) return;

                _cardGroup.SetSelectedFlag(true);
                int bagCount = ItemMgr.GetItemCount(_itemData.item.ItemType, _itemData.item.ItemID);
                _cardGroup.SetCount(bagCount, bagCount);
                // Non-chip entries keep their count; RefreshDetail values each of them as one
                // unit.
                if (_itemData.item.IsChip()) _itemData.item.count = bagCount;
                meltDataList.Add(_itemData);
                ShowOnMeltList();
            }
        }
    }
    #endregion

    #region 显示选中的待回收列表

    /// <summary>
    /// 取消回收列表最后一张卡牌
    /// </summary>
    void CancelMeltItem()
    {
        // Ignored when nothing is selected. After removal, the matching list row is unflagged only
        // if the list currently has a group for it.
        if (meltDataList.Count <= 0) return;
        RecyleItemData itemData = meltDataList[meltDataList.Count - 1];
        meltDataList.Remove(itemData);
        ShowOnMeltList();
        OnRecyleItemSelected(itemData, false);
    }

    /// <summary>
    /// Slots are created lazily for indices beyond the pool, then every slot up to the selection
    /// size is refilled from meltDataList, so removing from the middle shifts later entries down
    /// one slot.
    /// </summary>
    void ShowOnMeltList()
    {
        for (int i = 0; i < meltDataList.Count; i++)
        {
            OnSellItemGroup group = null;
            if (i >= meltItemList.Count)
            {
                group = new OnSellItemGroup();
                group.InitGroup(NGUITools.AddChild(meltItemsGrid.gameObject, meltItemTemplate));
                meltItemList.Add(group);
            }

            group = meltItemList[i];
            group.Active(true);
            group.SetGroupValue(meltDataList[i]);
            // Zero-padded names (index 3 becomes "00000003") keep alphabetical order equal to
            // selection order.
            group.parent.name = i.ToString("D8");
            group.SetDepth(NGUITools.CalculateNextDepth(meltItemsGrid.transform.parent.gameObject));
        }

        // Hides pooled slots left over after the selection shrank.
        for (int i = meltDataList.Count; i < meltItemList.Count; i++)
        {
            meltItemList[i].Active(false);
        }

        meltItemsGrid.Reposition();
        RefreshDetail();
    }
    #endregion
    #region 响应选中待回收灵魂晶片
    /// <summary>
    /// Completes a chip selection from the number picker. _objs[0] must be the RecyleItemGroup and
    /// _objs[1] a boxed int count. The 10-entry cap is checked first, and an entry already selected
    /// is ignored.
    /// </summary>
    void OnSelectChipToMelt(object[] _objs)
    {
        if (!CheckUnRecahMaxCount()) return;

        RecyleItemGroup cardSoulGroup = _objs[0] as RecyleItemGroup;
        RecyleItemData cardData = cardSoulGroup.recyleItem;
        if (meltDataList.Contains(cardData)) return;

        int chipNum = (int)_objs[1];

        RewardStruct rewardStruct = cardData.item;
        // The row shows the bag count with the chosen amount. item.count becomes the chosen
        // amount, so a pick of 2 from 5 melts and prices only 2.
        cardSoulGroup.SetCount(ItemMgr.GetItemCount(rewardStruct.ItemType, rewardStruct.ItemID), chipNum);
        cardSoulGroup.SetSelectedFlag(true);
        cardSoulGroup.recyleItem.item.count = chipNum;

        meltDataList.Add(cardSoulGroup.recyleItem);
        ShowOnMeltList();
    }
    #endregion

    #region 碎片回收列表
    /// <summary>
    /// Recomputes everything that depends on the selection: the n/10 label, whether the melt button
    /// is enabled, the currency total, which tip is shown, and the projected rewards.
    /// </summary>
    void RefreshDetail()
    {
        int tmpCount = meltDataList.Count;

        SetMeltCount(tmpCount);
        btnMelt.isEnabled = tmpCount > 0;

        //魂玉最新数量
        lblTotalSoulStone.text = (itemListView.ViewType == Recyle_ViewType.EquipChip) ?
                                    PluginSingleton<PlayerInforMgr>.Instance.playerInfo.petSoul.ToString() :
                                    PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone.ToString();

        lblTip1.SetActive(meltDataList.Count == 0);
        // The tip is chosen from the first selected entry alone, even when later entries are of
        // another type.
        lblTip2.SetActive(meltDataList.Count > 0 && (meltDataList[0].itemType != Recyle_ItemType.EquipChip));
        lblTip4.SetActive(meltDataList.Count > 0 && (meltDataList[0].itemType == Recyle_ItemType.EquipChip));

        int totalSoulStone = 0;
        int GuardianSoulStone = 0;
        // Each chip contributes count × GetSoulStone, and EquipChip entries go into the guardian
        // total; for example, 3 chips worth 4 each add 12. A non-chip adds its GetSoulStone once.
        foreach (var temp in meltDataList)
        {
            if (temp.item.IsChip())
            {
                if ((temp.itemType == Recyle_ItemType.EquipChip))
                    GuardianSoulStone += temp.item.count * temp.GetSoulStone();
                else
                    totalSoulStone += temp.item.count * temp.GetSoulStone();
            }
            else
                totalSoulStone += 1 * temp.GetSoulStone();
        }

        ShowRewardItemList(totalSoulStone, GuardianSoulStone);
    }

    /// <summary>
    /// The list may have no group for the entry; in that case nothing is updated here, and
    /// OnCardEnterEvent reapplies the selected flag when a selected row is shown again.
    /// </summary>
    void OnRecyleItemSelected(RecyleItemData itemData, bool _selected)
    {
        RecyleItemGroup itemGroup = itemListView.GetItemGroup(itemData);
        if (itemGroup != null)
        {
            itemGroup.SetSelectedFlag(_selected);
            itemGroup.SetCount(ItemMgr.GetItemCount(itemData.item.ItemType, itemData.item.ItemID));
        }
    }

    /// <summary>
    /// Returns false, and shows the "MoreThanMax" tip, once 10 entries are selected; callers check
    /// it before adding.
    /// </summary>
    bool CheckUnRecahMaxCount()
    {
        if (meltDataList.Count >= 10)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("MoreThanMax"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// For example, 3 shows "3/10" in origColor and 10 shows "10/10" in red.
    /// </summary>
    void SetMeltCount(int _count)
    {
        lblMeltNum.text = string.Format("{0}/{1}", _count, 10);
        lblMeltNum.color = _count >= 10 ? Color.red : origColor;
    }
    #endregion
    #endregion

    #region 协议接收回包

    /// <summary>
    /// A non-success result returns silently and the selection stays as it was. The Card reply tags
    /// its result with the Card view; the other replies use Item.
    /// </summary>
    void S0317_CardSolve(CrystalNetClient.NetworkPacket _msg)
    {
        var p = _msg.GetPacketData<S_CardSolve.data>();
        if (p.result != core.ProtoEnum.ItemRecycleResult.RECYCLE_SUCCESS)
            return;
        //出售流程
        PlayerMeltEffect(new SellResultData(p.recycleItem, Recyle_ViewType.Card, Recyle_Type.Melt));
    }

    void S0318_EquipSolve(CrystalNetClient.NetworkPacket _msg)
    {
        var p = _msg.GetPacketData<S_EquipSolve.data>();
        if (p.result != core.ProtoEnum.ItemRecycleResult.RECYCLE_SUCCESS)
            return;

        // Of the solve replies, only this one also refreshes the owned count right away.
        PlayerMeltEffect(new SellResultData(p.recycleItem, Recyle_ViewType.Item, Recyle_Type.Melt));
        RefreshAmount(null);
    }

    void S031c_CardChipSolve(CrystalNetClient.NetworkPacket _msg)
    {
        var p = _msg.GetPacketData<S_CardChipSolve.data>();
        if (p.result != core.ProtoEnum.ItemRecycleResult.RECYCLE_SUCCESS)
            return;

        PlayerMeltEffect(new SellResultData(p.recycleItem, Recyle_ViewType.Item, Recyle_Type.Melt));
    }

    void S031d_EquipChipSolve(CrystalNetClient.NetworkPacket _msg)
    {
        var p = _msg.GetPacketData<S_EquipChipSolve.data>();
        if (p.result != core.ProtoEnum.ItemRecycleResult.RECYCLE_SUCCESS)
            return;

        PlayerMeltEffect(new SellResultData(p.recycleItem, Recyle_ViewType.Item, Recyle_Type.Melt));
    }

    void S0323_CardBatchSolve(CrystalNetClient.NetworkPacket _msg)
    {
        var p = _msg.GetPacketData<S_CardBatchSolve.data>();
        if (p.result != core.ProtoEnum.ItemRecycleResult.RECYCLE_SUCCESS)
            return;

        // This reply answers the batch request that OnExcuseMelt sends.
        PlayerMeltEffect(new SellResultData(p.recycleItem, Recyle_ViewType.Item, Recyle_Type.Melt));
    }
    #endregion

    #region 碎片增,减
    void OnClickItem(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
    {
        ToggleOnMelt(_group, _itemData);
    }

    /// <summary>
    /// Wrapped rows are reused as the list scrolls, so a row entering view gets its selected flag
    /// back if its data is in meltDataList.
    /// </summary>
    void OnCardEnterEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
    {
        if (meltDataList.Contains(_itemData))
        {
            _group.SetSelectedFlag(true);
        }
    }

    void OnCardOutEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
    {

    }

    /// <summary>
    /// Shows the empty-list sprite whenever the rebuilt list has no data.
    /// </summary>
    void OnRefreshListView()
    {
        sptIfNoEquip.gameObject.SetActive(itemListView.wrapData.Count == 0);
    }

    /// <summary>
    /// Chip inventory changes rebuild the whole list so the displayed counts and entries match the
    /// bag.
    /// </summary>
    void OnAddCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        itemListView.RefreshListView();
    }

    void OnDelCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        itemListView.RefreshListView();
    }

    void OnAddEquipchip(CrystalNetClient.NetworkPacket _msg)
    {
        itemListView.RefreshListView();
    }

    void OnDelEquipchip(CrystalNetClient.NetworkPacket _msg)
    {
        itemListView.RefreshListView();
    }

	/// <summary>
	/// Updates only the currency total, using the same petSoul or soulStone choice as
	/// RefreshAmount.
	/// </summary>
	void OnPlayerSoulStoneChange(CrystalNetClient.NetworkPacket _msg)
    {
        lblTotalSoulStone.text = (itemListView.ViewType == Recyle_ViewType.EquipChip) ?
                                    PluginSingleton<PlayerInforMgr>.Instance.playerInfo.petSoul.ToString() :
                                    PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone.ToString();
    }


	#endregion
}
