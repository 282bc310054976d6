/*
 * Drives the bag panel. The active category toggle decides which ItemMgr lists are gathered, and
 * the result goes into a WrapItemListViewer. The current item, curSelectItem, is marked by one
 * shared highlight sprite and shown in an ItemOperateProxy over the detail container. The viewer
 * calls back as recycled rows scroll in or out and when a row is clicked, so the sprite follows
 * whichever visible row holds curSelectItem. Selecting plays both tweens in reverse to bring the
 * detail in; HideHandle plays them forward and hides the detail only once the left tween finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagItemProxy
{
    public UIToggle tgeAll;
    public UIToggle tgeRune;
    public UIToggle tgeItem;
    public UIToggle tgeChip;
    public UIToggle tgeEquip;
    public UIToggle tgeGem;
    /// <summary>
    /// One sprite for the whole list: selection reparents it under a row's object instead of each
    /// row owning a highlight.
    /// </summary>
    public UISprite sptSelect;
    private UILabelEx lblTip;

    private UILabelEx lblGemCoun;

    private UIButton btnAddGemLimit;

    public ItemOperateProxy itemOperateProxy;

    /// <summary>
    /// tweenPosLeft moves the detail container and tweenPosRight the background container; forward
    /// hides the detail, reverse shows it.
    /// </summary>
    private TweenPosition tweenPosLeft;
    private TweenPosition tweenPosRight;

    public WrapItemListViewer bagItemList = new WrapItemListViewer();
    /// <summary>
    /// Starts as an empty RewardStruct; Refresh only reselects it when count is nonzero, and
    /// TryDelItem zeroes count to stop that.
    /// </summary>
    public RewardStruct curSelectItem = new RewardStruct();
    public BagItemProxy(GameObject _go)
    {
        bagItemList.Init(UnityEngineExtends.GetChildControl<UIPanel>(_go, "Container_BG/UISv_Bag/Panel"));
        bagItemList.ItemWrapOutEvent = new WrapItemListViewer.CardGroupNotify(OnItemOutList);
        bagItemList.ItemWrapEnterEvent = new WrapItemListViewer.CardGroupNotify(OnItemEnterList);
        bagItemList.ItemClickEvent = new WrapItemListViewer.CardGroupNotify(OnClickItem);
        tgeAll = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_All");
        tgeRune = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_Material");
        tgeItem = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_Use");
        tgeChip = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_Piece");
        tgeEquip = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_Equip");
        tgeGem = UnityEngineExtends.GetChildControl<UIToggle>(_go, "Container_BG/UISv_Bag/Type/Btn_ElementStone");
        sptSelect = UnityEngineExtends.GetChildControl<UISprite>(_go, "Container_BG/UISv_Bag/Spt_Select");
        lblTip = UnityEngineExtends.GetChildControl<UILabelEx>(_go, "Container_BG/Lbl_Tip");
        // Shown until the first Refresh sets it from the viewer's data count.
        lblTip.gameObject.SetActive(true);

        tweenPosLeft = UnityEngineExtends.GetChildControl<TweenPosition>(_go, "Container_ItemDetial");
        tweenPosRight = UnityEngineExtends.GetChildControl<TweenPosition>(_go, "Container_BG");
        var titleGo = UnityEngineExtends.GetChildControl<Transform>(_go, "Container_ItemDetial").gameObject;
        itemOperateProxy = new ItemOperateProxy(titleGo);

        // onChange also fires when a toggle turns off, so each handler's value check keeps the
        // rebuild to the toggle that became active.
        EventDelegate.Set(tgeAll.onChange, delegate()
        {
            if (tgeAll.value)
            {
                RefreshData();
            }
        });
        EventDelegate.Set(tgeRune.onChange, delegate()
        {
            if (tgeRune.value)
            {
                RefreshData();
            }

        });
        EventDelegate.Set(tgeItem.onChange, delegate()
        {
            if (tgeItem.value)
            {
                RefreshData();
            }
        });
        EventDelegate.Set(tgeChip.onChange, delegate()
        {
            if (tgeChip.value)
            {
                RefreshData();
            }
        });
        EventDelegate.Set(tgeEquip.onChange, delegate()
        {
            if (tgeEquip.value)
            {
                RefreshData();
            }
        });
        EventDelegate.Set(tgeGem.onChange, delegate()
        {
            if (tgeGem.value)
            {
                RefreshData();
            }
        });

        //宝石最大值
        lblGemCoun = UnityEngineExtends.GetChildControl<UILabelEx>(_go, "Lbl_EquipNum");
        
        //宝石最大值购买按钮
        btnAddGemLimit = UnityEngineExtends.GetChildControl<UIButton>(_go, "Lbl_EquipNum/Btn_Add");
        EventDelegate.Set(btnAddGemLimit.onClick, OnAddGemLimit);
    }

    //快速选择材料
    public void SelectMaterial()
    {
        // Setting a toggle that is already on fires no onChange, so that case refreshes directly;
        // otherwise turning the toggle on runs its handler, which calls RefreshData.
        if (tgeItem.value)
        {
            Refresh(PluginSingleton<ItemMgr>.Instance.GetItemList());
        }
        else
        {
            tgeItem.value = true;
        }
    }

    /// <summary>
    /// Same pattern as SelectMaterial, gathering chips in the same card, rune, equip order as the
    /// chip branch of RefreshData.
    /// </summary>
    public void SelectChip()
    {
        if (tgeChip.value)
        {
            var dicData = new List<RewardStruct>();
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetCardChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetEquipChipList());
            Refresh(dicData);
        }
        else
        {
            tgeChip.value = true;
        }
    }

    /// <summary>
    /// 默认选中第一张
    /// </summary>
    private void Refresh(List<RewardStruct> dataList, bool selectFirst = true)
    {
        // Example: an empty list hides the detail. With [A, B] and selectFirst, A is clicked.
        // Without selectFirst, the old selection is clicked again only if its count is nonzero.
        bagItemList.RefreshListView(dataList);

        if (dataList.Count == 0)
        {
            HideHandle();
        }
        else if (selectFirst)
        {
            bagItemList.ClickItem(dataList[0]);
        }
        else if(curSelectItem.count!=0)
        {
            bagItemList.ClickItem(curSelectItem);
        }
        // Reads the viewer's wrapData rather than dataList, so the tip reflects what the viewer
        // holds.
        lblTip.gameObject.SetActive(bagItemList.wrapData.Count == 0);
    }

    /// <summary>
    /// Rows are matched by UniformID; the highlight is hidden while the selected item's row is
    /// scrolled away.
    /// </summary>
    private void OnItemOutList(BagItemGroup _group, RewardStruct _item, int _index)
    {
        if (_item.UniformID == curSelectItem.UniformID)
            sptSelect.enabled = false;
    }

    /// <summary>
    /// Rows are recycled, so a row that holds the sprite may enter with a different item; then the
    /// sprite is hidden rather than left on the wrong entry.
    /// </summary>
    private void OnItemEnterList(BagItemGroup _group, RewardStruct _item, int _index)
    {
        if (_item.UniformID == curSelectItem.UniformID)
        {
            sptSelect.enabled = true;
            sptSelect.transform.parent = _group.parent.transform;
            sptSelect.transform.localPosition = Vector3.zero;
        }
		else if(sptSelect.transform.parent == _group.parent.transform)
		{
			sptSelect.enabled = false;
		}
    }

    private void OnClickItem(BagItemGroup _group, RewardStruct _item, int _index)
    {
        if (_group == null)
            return;
        SelectItem(_group.parent, _item);
    }

    /// <summary>
    /// HideOperate is hooked to the left tween's finish so the detail hides after the slide;
    /// SelectItem removes the hook so a later finish does not hide a fresh selection.
    /// </summary>
    public void HideHandle()
    {
        tweenPosLeft.PlayForward();
        tweenPosRight.PlayForward();
        EventDelegate.Set(tweenPosLeft.onFinished, HideOperate);
        sptSelect.enabled = false;
    }

    private void HideOperate()
    {
        itemOperateProxy.Show(false);
    }

    /// <summary>
    /// Rebuilds the active tab with selectFirst false, so the current selection is clicked again
    /// instead of the first row.
    /// </summary>
    public void AddItem(RewardStruct info)
    {
        RefreshData(false);
    }

    /// <summary>
    /// The first toggle found on, in the order All, Rune, Item, Chip, Equip, Gem, picks the lists;
    /// All joins seven lists in that order. With no toggle on the list is empty and Refresh hides
    /// the detail.
    /// </summary>
    private void RefreshData(bool _selectFirst = true)
    {
        List<RewardStruct> dicData = new List<RewardStruct>();
        if (tgeAll.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetItemList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetEquipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetCardChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetEquipChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetGemsList());
        }
        else if (tgeRune.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneList());
        }
        else if (tgeItem.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetItemList());
        }
        else if (tgeChip.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetCardChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneChipList());
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetEquipChipList());
        }
        else if (tgeEquip.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetEquipList());
        }
        else if (tgeGem.value)
        {
            dicData.AddRange(PluginSingleton<ItemMgr>.Instance.GetGemsList());
        }

        Refresh(dicData, _selectFirst);

        // Runs after every rebuild so the gem counter stays current and tracks the gem tab's
        // visibility.
        RefreshGemCount();
    }

    /// <summary>
    /// Patches the count in place when the item is already listed; otherwise the whole tab is
    /// rebuilt.
    /// </summary>
    public void TryAddItem(RewardStruct info)
    {
        if (!RefreshItem(info))
            AddItem(info);
        lblTip.gameObject.SetActive(bagItemList.wrapData.Count == 0);
    }
    /// <summary>
    /// Scans wrapData for the first entry with the same ItemType and ItemID and returns whether one
    /// was found. Entries from FirstItemIndex up to but not including LastItemIndex are redrawn
    /// through wrapCardList and reselected if current. For other entries only the open detail panel
    /// is updated.
    /// </summary>
    public bool RefreshItem(RewardStruct info)
    {
        int beginIndex = bagItemList.wrapGrid.FirstItemIndex;
        int endIndex = bagItemList.wrapGrid.LastItemIndex;

        for (int i = 0; i < bagItemList.wrapData.Count; i++)
        {
            RewardStruct tmpInfo = bagItemList.wrapData[i];
            if (tmpInfo.ItemType == info.ItemType && tmpInfo.ItemID == info.ItemID)
            {
                // This assignment through the list indexer compiles, so RewardStruct is a class
                // and tmpInfo below already carries the new count.
                bagItemList.wrapData[i].count = info.count;
                if (i >= beginIndex && i < endIndex)
                {
                    bagItemList.wrapCardList[i].SetData(bagItemList.wrapData[i], false);
                    if (curSelectItem.ItemID == info.ItemID)
                        SelectItem(bagItemList.wrapCardList[i].parent, bagItemList.wrapCardList[i].itemData);
                }
                else if (curSelectItem.ItemID == info.ItemID)
                {
                    itemOperateProxy.Show(true);
                    itemOperateProxy.SetData(tmpInfo);
                }
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// count must be zeroed before the rebuild, because DelBagItemProxy calls RefreshData(false)
    /// and Refresh would otherwise click the removed item again.
    /// </summary>
    public void TryDelItem(PrizeType _itemType, int _itemId)
    {
        if (this.curSelectItem.ItemID == _itemId)
        {
            HideHandle();
            curSelectItem.count = 0;
        }
        DelBagItemProxy(_itemType, _itemId);
        lblTip.gameObject.SetActive(bagItemList.wrapData.Count == 0);
    }

    /// <summary>
    /// The highlight is enabled only when the viewer has a group for the item, and is moved under
    /// the given row object.
    /// </summary>
    private void SelectItem(GameObject selectGo, RewardStruct itemInfo)
    {
        sptSelect.enabled = bagItemList.GetItemGroup(itemInfo) != null;
        sptSelect.transform.parent = selectGo.transform;
        sptSelect.transform.localPosition = Vector3.zero;

        this.curSelectItem = itemInfo;
        itemOperateProxy.Show(true);
        itemOperateProxy.SetData(itemInfo);
        tweenPosLeft.PlayReverse();
        tweenPosRight.PlayReverse();
        // Drops a pending hide from an earlier HideHandle so the forward-tween finish cannot close
        // the detail just opened.
        EventDelegate.Remove(tweenPosLeft.onFinished, HideOperate);

        Transform newItemFlag = UnityEngineExtends.GetChildControl<Transform>(selectGo, "Spt_Sign");

        // Marks the item checked in ItemMgr; the row's new-item sign is hidden unless the item can
        // still merge.
        PluginSingleton<ItemMgr>.Instance.SetItemCheck(itemInfo.UniformID);
        if (newItemFlag != null && !itemInfo.IsCanMerge())
        {
            newItemFlag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the active tab with selectFirst false so the current selection is kept.
    /// </summary>
    public void DelBagItemProxy(PrizeType _itemType, int _itemId)
    {
        RefreshData(false);
    }

    public void RefreshGemCount() 
    { 
        // The counter is visible only on the gem tab; its text comes from ItemMgr.GemCountView.
        lblGemCoun.gameObject.SetActive(tgeGem.value);
        lblGemCoun.text = PluginSingleton<ItemMgr>.Instance.GemCountView();
    }

    private void OnAddGemLimit()
    {
        DefaultOpen.PopToBuyGemNum();
    }
}
