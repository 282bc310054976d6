/*
 * Keeps the bag window's item list in step with the server while the window is open. OnPreOpen
 * calls InitMsg to register packet handlers (module 8 item, chip, rune and equip messages, plus
 * 11/6 for grid purchases), a rune-count window message and the return-button delegate. OnPreClose
 * removes the same set through ClearMsg. Each handler reads ItemMgr's state after the change. If
 * the toggle currently selected on BagItemProxy shows that kind of entry, the handler asks the
 * proxy to add, refresh or remove it. Entries outside the visible tab are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;

// 背包窗口
public class BagWindow : BaseWindowWrapper<BagWindow>
{
    //background
    private UIPanel itemPanel;
    /// <summary>
    /// The left panel is the item-detail container and the right panel is the background container.
    /// Both are looked up by path when the UI is initialised.
    /// </summary>
    private UIPanel panelLeft;
    private UIPanel panelRight;

    /// <summary>
    /// 卡包的代理
    /// </summary>
    private BagItemProxy bagItemProxy;

    public BagWindow() : base()
    {
    }

    //------------------------------------------------------------------------
    protected override void OnInitUIControlLogic()
    {
        // The proxy is built from the same prefab as the panels and owns the tab toggles (tgeAll,
        // tgeItem, tgeRune, tgeChip, tgeEquip) that every handler below checks.
        bagItemProxy = new BagItemProxy(uiPrefab);
        panelLeft = uiPrefab.GetChildControl<UIPanel>("Container_ItemDetial");
        panelRight = uiPrefab.GetChildControl<UIPanel>("Container_BG");
        itemPanel = uiPrefab.GetChildControl<UIPanel>("Container_BG/UISv_Bag/Panel");
        // All three panels are added to the inherited subUIPanels list next to the window's own
        // panel.
        subUIPanels.Add(panelLeft);
        subUIPanels.Add(panelRight);
        subUIPanels.Add(itemPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Registration here is paired with ClearMsg in OnPreClose, so the handlers stay attached
        // only from pre-open to pre-close.
        InitMsg();
        // Switches the shared resource bar window into its bag mode.
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.OPEN_BAG);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        //在打开背包界面之前如果是碎片生效的时候，那么就打开碎片的
        if(PluginSingleton<ItemMgr>.Instance.GetBagCanMerge() != 0)
        {
            // Any non-zero result from GetBagCanMerge selects the chip tab, not only the value 1.
            // Zero falls back to the material tab.
            bagItemProxy.SelectChip();
        }
        else
        {
            bagItemProxy.SelectMaterial();
        }
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Bag);
        // The window message carries the enum name as a string, for example "Bag", rather than the
        // enum value.
        WinMsg.SendMsg(WinMsgType.ChangeUIState, UnlockType.Bag.ToString());
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        ClearMsg();
        // The new-item list is emptied on every close. After that it holds only items added after
        // the bag was last closed.
        PluginSingleton<ItemMgr>.Instance.newItemList.Clear();
    }

    /// <summary>
    /// Each (module, message id, handler) triple here has a matching UnregisterHandler call in
    /// ClearMsg. Adding a handler here without its counterpart there would leave it running after
    /// the window closes.
    /// </summary>
    public void InitMsg()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 2, OnAddItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 3, OnDelItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 5, OnUseItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 6, OnSelectItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 18, OnAddEquipchip, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 19, OnDelEquipchip, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 50, OnAddCardchip, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 51, OnDelCardchip, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 101, OnAddRune, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 102, OnDelRune, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 103, OnDelRuneList, false);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 6, OnBuyGridLimit, false);

        WinMsg.RegisterMsg(WinMsgType.UpdateRuneCount, OnUpdateRune);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 74, OnAddEquip, false);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    public void ClearMsg()
    {
        // Removal uses the same ids and the same method groups as registration so that each
        // handler is matched and detached.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 2, OnAddItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 3, OnDelItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 5, OnUseItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 6, OnSelectItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 18, OnAddEquipchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 19, OnDelEquipchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 50, OnAddCardchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 51, OnDelCardchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 101, OnAddRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 102, OnDelRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 103, OnDelRuneList);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 6, OnBuyGridLimit);

        WinMsg.UnregisterMsg(WinMsgType.UpdateRuneCount, OnUpdateRune); 

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 74, OnAddEquip);

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    /// <summary>
    /// Filter rule: the All tab shows every item, the Item tab shows items whose RefItem has CanUse
    /// set, and the Rune tab shows items without it. Unknown item ids are ignored.
    /// </summary>
    void OnAddItem(NetworkPacket _msg)
    {
        S_AddItem.data _packet = _msg.GetPacketData<S_AddItem.data>();
        RefItem refCsv = RefItem.GetRefItem(_packet.itemId);
        if (refCsv == null) return;
        if (bagItemProxy.tgeAll.value || (bagItemProxy.tgeItem.value && refCsv.CanUse) || (bagItemProxy.tgeRune.value && !refCsv.CanUse))
        {
            // Indexes itemList directly, so ItemMgr must already hold the item when this packet is
            // handled. The count passed is the stored total, not the amount in the packet.
            ItemInfo item = PluginSingleton<ItemMgr>.Instance.itemList[_packet.itemId];
            bagItemProxy.TryAddItem(new RewardStruct(PrizeType.Item, item.refItem.ID, item.count));
        }
    }

    /// <summary>
    /// Same tab filter as OnAddItem. For example, holding 5 and losing 2 refreshes the entry to 3,
    /// while losing the last one removes the entry.
    /// </summary>
    void OnDelItem(NetworkPacket _msg)
    {
        S_DelItem.data _packet = _msg.GetPacketData<S_DelItem.data>();
        RefItem refCsv = RefItem.GetRefItem(_packet.itemId);
        if (refCsv == null) return;
        if (bagItemProxy.tgeAll.value || (bagItemProxy.tgeItem.value && refCsv.CanUse) || (bagItemProxy.tgeRune.value && !refCsv.CanUse))
        {
            if (PluginSingleton<ItemMgr>.Instance.itemList.ContainsKey(_packet.itemId)) // 还有
            {
                ItemInfo item = PluginSingleton<ItemMgr>.Instance.itemList[_packet.itemId];
                bagItemProxy.RefreshItem(new RewardStruct(PrizeType.Item, item.refItem.ID, item.count));
            }
            else // 没有了
            {
                bagItemProxy.TryDelItem(PrizeType.Item,  _packet.itemId);
            }
        }
    }

    /// <summary>
    /// Equipment shows under the All or Equip tab. Each piece is a separate instance looked up by
    /// its sId and added with count 1. An unknown refId ends the handler.
    /// </summary>
    void OnAddEquip(NetworkPacket _msg)
    {
        S_AddEquip.data _packet = _msg.GetPacketData<S_AddEquip.data>();
        RefEquipInfo _refData = RefEquipInfo.GetRefEquip(_packet.newEquip.refId);
        if (_refData == null) return;

        if (bagItemProxy.tgeAll.value || bagItemProxy.tgeEquip.value)
        {
            EquipInfo _item= PluginSingleton<ItemMgr>.Instance.GetEquipInfo(_packet.newEquip.sId);
            bagItemProxy.TryAddItem(new RewardStruct(_item, 1));
        }
    }

    /// <summary>
    /// A failed result shows the "UseFail" message. On success, the item's use type picks between
    /// the chest-opening view and the generic reward window.
    /// </summary>
    void OnUseItem(NetworkPacket _msg)
    {
        S_UseItem.data _packet = _msg.GetPacketData<S_UseItem.data>();
        if (_packet.res != GeneralErrorResult.SUCCEED)
        {
            GameMessage.ShowMessage("UseFail");
        }
        else
        {
            RefItem refCsv = RefItem.GetRefItem(_packet.itemId);
            // 宝箱结算
            if (refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_TREASURE || refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_VIP_GOTO_CHOICE_TREASURE ||
                refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_VIP_BOX || refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_CARDTREASURE ||
                refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_PLAYERTREASURE || refCsv.ItemUseType == ItemUseType.ITEMTYPE_USED_TOWERSCORE)
            {
                // The treasure-like use types in the condition above hand the raw prize list to
                // OpenChestsWindow with its last argument true. OnSelectItem passes false there.
                BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(_packet.prizeList, null, true);
            }
            else // 弹出获得界面
            {
                List<RewardStruct> getStruct = new List<RewardStruct>();
                // Each prize is turned into a display struct from its type, id and amount through
                // RefUniformItem.GetRef.
                foreach (core.FightPrize.data item in _packet.prizeList)
                {
                    RefUniformItem tmpCsv = RefUniformItem.GetRef((PrizeType)item.prizeType, item.prizeID, true);
                    RewardStruct tmpStruct = new RewardStruct(tmpCsv, item.amount);
                    getStruct.Add(tmpStruct);
                }
                // The reward window is opened first, and then its instance receives the combined
                // list.
                BaseWindowWrapper<GetRewardWindow>.Open();
                BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData(getStruct);
            }
        }
    }

    /// <summary>
    /// A choice-chest result: success passes the prizes to OpenChestsWindow. Failure shows the
    /// result enum's name as the message key.
    /// </summary>
    void OnSelectItem(NetworkPacket _msg)
    {
        S_SelectItem.data _packet = _msg.GetPacketData<S_SelectItem.data>();
        if (_packet.res == GeneralErrorResult.SUCCEED)
        {
            BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(_packet.prizeList, null, false);
        }
        else
        {
            GameMessage.ShowMessage(_packet.res.ToString());
        }
    }

    /// <summary>
    /// Equip chips appear only under the All or Chip tab. The chip's current total is read from
    /// ItemMgr.equipChipList, which must already contain it.
    /// </summary>
    void OnAddEquipchip(NetworkPacket _msg)
    {
        S_AddEquipchip.data _data = _msg.GetPacketData<S_AddEquipchip.data>();
        if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
        {
            EquipchipInfo.data _chip = PluginSingleton<ItemMgr>.Instance.equipChipList[_data.chipId];
            bagItemProxy.TryAddItem(new RewardStruct(PrizeType.Equipchip, _chip.chipId, _chip.count));
        }
    }

    /// <summary>
    /// The entry is refreshed if the chip is still in equipChipList, otherwise it is removed from
    /// the view.
    /// </summary>
    void OnDelEquipchip(NetworkPacket _msg)
    {
        S_DelEquipchip.data _data = _msg.GetPacketData<S_DelEquipchip.data>();
        if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
        {
            if (PluginSingleton<ItemMgr>.Instance.equipChipList.ContainsKey(_data.chipId))
            {
                EquipchipInfo.data _chip = PluginSingleton<ItemMgr>.Instance.equipChipList[_data.chipId];
                bagItemProxy.RefreshItem(new RewardStruct(PrizeType.Equipchip, _chip.chipId, _chip.count));
            }
            else
            {
                bagItemProxy.TryDelItem(PrizeType.Equipchip, _data.chipId);
            }
        }
    }

    /// <summary>
    /// Card chips follow the same rule as equip chips: All or Chip tab, with the total read from
    /// cardchipList.
    /// </summary>
    void OnAddCardchip(NetworkPacket _msg)
    {
        S_AddCardchip.data _data = _msg.GetPacketData<S_AddCardchip.data>();
        if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
        {
            CardchipInfo.data _chip = PluginSingleton<ItemMgr>.Instance.cardchipList[_data.chipId];
            bagItemProxy.TryAddItem(new RewardStruct(PrizeType.Cardchip, _chip.chipId, _chip.count));
        }
    }

    /// <summary>
    /// The entry is refreshed while any card chips of this id remain, and removed once the id
    /// leaves cardchipList.
    /// </summary>
    void OnDelCardchip(NetworkPacket _msg)
    {
        S_DelCardchip.data _data = _msg.GetPacketData<S_DelCardchip.data>();
        if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
        {
            if (PluginSingleton<ItemMgr>.Instance.cardchipList.ContainsKey(_data.chipId))
            {
                CardchipInfo.data _chip = PluginSingleton<ItemMgr>.Instance.cardchipList[_data.chipId];
                bagItemProxy.RefreshItem(new RewardStruct(PrizeType.Cardchip, _chip.chipId, _chip.count));
            }
            else
            {
                bagItemProxy.TryDelItem(PrizeType.Cardchip, _data.chipId);
            }
        }
    }

    /// <summary>
    /// Runes are split by IsChip. Chip runes belong to the Chip tab and the others to the Rune tab;
    /// both also show under All. Unknown rune ids are ignored.
    /// </summary>
    void OnAddRune(NetworkPacket _msg)
    {
        S_AddRune.data _data = _msg.GetPacketData<S_AddRune.data>();
        RefRune _refData = RefRune.GetRef(_data.runeId);
        if (_refData == null) return;
        if (_refData.IsChip())
        {
            if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
            {
                RuneInfo.data _rune = PluginSingleton<ItemMgr>.Instance.runeList[_data.runeId];
                bagItemProxy.TryAddItem(new RewardStruct(PrizeType.Rune, _rune.runeId, _rune.count));
                
            }
        }
        else
        {
            if (bagItemProxy.tgeAll.value || bagItemProxy.tgeRune.value)
            {
                RuneInfo.data _rune = PluginSingleton<ItemMgr>.Instance.runeList[_data.runeId];
                bagItemProxy.TryAddItem(new RewardStruct(PrizeType.Rune, _rune.runeId, _rune.count));
            }
        }
    }

    /// <summary>
    /// A single rune removal goes through DelOneRune, which decides between refresh and removal.
    /// </summary>
    void OnDelRune(NetworkPacket _msg)
    {
        S_DelRune.data _data = _msg.GetPacketData<S_DelRune.data>();
        DelOneRune(_data.runeId);
    }

    void OnDelRuneList(NetworkPacket _msg)
    {
        S_DelRuneList.data _data = _msg.GetPacketData<S_DelRuneList.data>();
        // Ids are applied one at a time in packet order, each with the same rules as a single
        // removal.
        foreach (int var in _data.runeIds)
        {
            DelOneRune(var);
        }
    }

    /// <summary>
    /// The packet contents are not read. Any grid-purchase reply just refreshes the proxy's gem
    /// count.
    /// </summary>
    void OnBuyGridLimit(NetworkPacket _packet)
    {
        bagItemProxy.RefreshGemCount();
    }

    void OnUpdateRune(params object[] _objs)
    {
        // The window message carries the rune id as its first argument, boxed as an int. It reuses
        // the delete path because DelOneRune also refreshes a rune that is still owned.
        int runeId = (int)_objs[0];
        DelOneRune(runeId);
    }

    /// <summary>
    /// Applies the same tab split as OnAddRune. If runeList still has the id, the entry is
    /// refreshed with the remaining count; otherwise it is removed. For example, with 4 runes and
    /// one consumed, it refreshes to 3.
    /// </summary>
    private void DelOneRune(int runeId)
    {
        RefRune _refData = RefRune.GetRef(runeId);
        if (_refData == null) return;
        if (_refData.IsChip())
        {
            if (bagItemProxy.tgeAll.value || bagItemProxy.tgeChip.value)
            {
                if (PluginSingleton<ItemMgr>.Instance.runeList.ContainsKey(runeId))
                {
                    RuneInfo.data _chip = PluginSingleton<ItemMgr>.Instance.runeList[runeId];
                    bagItemProxy.RefreshItem(new RewardStruct(PrizeType.Rune, runeId, _chip.count));
                }
                else
                {
                    bagItemProxy.TryDelItem(PrizeType.Rune, runeId);
                }
            }
        }
        else
        {
            if (bagItemProxy.tgeAll.value || bagItemProxy.tgeRune.value)
            {
                if (PluginSingleton<ItemMgr>.Instance.runeList.ContainsKey(runeId))
                {
                    RuneInfo.data _chip = PluginSingleton<ItemMgr>.Instance.runeList[runeId];
                    bagItemProxy.RefreshItem(new RewardStruct(PrizeType.Rune, runeId, _chip.count));
                }
                else
                {
                    bagItemProxy.TryDelItem(PrizeType.Rune, runeId);
                }
            }
        }
    }
}
