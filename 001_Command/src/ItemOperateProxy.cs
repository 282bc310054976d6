/*
 * Drives the item detail panel of the bag: it shows one selected item and turns the panel's
 * buttons into item actions. SetData must run first, because it loads the item into
 * selectItemProxy and picks the visible buttons. Every click handler then reads that item's
 * itemData. The handlers check local rules such as team level, the daily activity-item quota, the
 * optional activity-value cap and equipment capacity. Then they either send a request through
 * ItemMgr or open a follow-up window with the item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemOperateProxy 
{
    public const int CHESTID1 = 109;//入门 宝箱
    public const int CHESTID2 = 110;//熟练 宝箱
    /// <summary>
    /// Holds the item currently shown; every button handler reads selectItemProxy.itemData, so
    /// clicks before the first SetData have no item to act on.
    /// </summary>
    private BagItemGroup selectItemProxy;
    private GameObject go;
    private UIButton btnGetWay;
    private UIButton btnMerge;
    private UIButton btnSell;
    private UIButton btnUse;
    private UIButton btnUseToggther;
    private UIButton btnEquipFate;
    private UIButton btnEquip;
    private UILabelEx lblItemNum;
    private UILabelEx lblItemDesc;
    private UILabelEx lblSellNum;
    private UILabelEx lblOwner;
    /// <summary>
    /// One label per equipment attribute line, filled in order by SetData; attributes beyond these
    /// seven are not shown.
    /// </summary>
    private UILabelEx[] lblBouns=new UILabelEx[7];
    private GameObject selectGo;
    private UIGrid grdBtn;
    private UIGrid grdEquipAdd;
    /// <summary>
    /// Resolves every child control by its path under the given root, then wires each button to its
    /// handler; a path missing from the prefab leaves that field unset.
    /// </summary>
    public ItemOperateProxy(GameObject _go)
    {
        go = _go;
        grdBtn=_go.GetChildControl<UIGrid>("Grid");
        grdEquipAdd = _go.GetChildControl<UIGrid>("EquipEffect");
        btnGetWay = _go.GetChildControl<UIButton>("Grid/Btn_GetWay");
        btnMerge = _go.GetChildControl<UIButton>("Grid/Btn_Merge");
        btnSell = _go.GetChildControl<UIButton>("Grid/Btn_Sell");
        btnUse = _go.GetChildControl<UIButton>("Grid/Btn_Use");
        btnUseToggther = _go.GetChildControl<UIButton>("Grid/Btn_UseTogether");
        btnEquip = _go.GetChildControl<UIButton>("Grid/Btn_Equip");
        btnEquipFate = _go.GetChildControl<UIButton>("Grid/Btn_EquipFate");

        lblItemNum = _go.GetChildControl<UILabelEx>("Lbl_Num");
        lblItemDesc = _go.GetChildControl<UILabelEx>("Lbl_Content");
        selectGo = _go.GetChildControl<Transform>("Spt_Item").gameObject;
        lblSellNum = _go.GetChildControl<UILabelEx>("Lbl_SellNum");
        lblOwner = _go.GetChildControl<UILabelEx>("Lbl_Owner");
        // Binds EquipEffect/Lbl_EnhanceValue1 through Lbl_EnhanceValue7 into indices 0 to 6 and
        // starts each label white.
        for (int i = 0; i < 7; i++)
        {
            string tempStr = string.Format("EquipEffect/Lbl_EnhanceValue"+(i+1));
            lblBouns[i] = _go.gameObject.GetChildControl<UILabelEx>(tempStr);
            lblBouns[i].color = Color.white;
        }
        // The item icon group is built on the Spt_Item child and refilled on every SetData call.
        selectItemProxy = new BagItemGroup();
        selectItemProxy.InitGroup(selectGo);
        EventDelegate.Set(btnGetWay.onClick, OnGetWayClick);
        EventDelegate.Set(btnMerge.onClick, OnMergeClick);
        EventDelegate.Set(btnSell.onClick, OnSellClick);
        EventDelegate.Set(btnUse.onClick, OnUseClick);
        EventDelegate.Set(btnUseToggther.onClick, OnUseTogtherClick);
        EventDelegate.Set(btnEquip.onClick, OnEquipClick);
        EventDelegate.Set(btnEquipFate.onClick, OnEquipFateClick);
    }
    /// <summary>
    /// Shows where the item comes from, in one of two windows depending on its type.
    /// </summary>
    private void OnGetWayClick() 
    {
        // For this type the item ID is first mapped through RefEquipChip, and the window opened is
        // keyed by the equipment ID. If no chip entry exists, nothing opens.
        if (selectItemProxy.itemData.ItemType == PrizeType.TYPE_EQUIPMENT_SHIT)
        {
            RefEquipChip equipChip = RefEquipChip.GetRef(selectItemProxy.itemData.ItemID);
            if (equipChip == null)
            {
                return;
            }
            BaseWindowWrapper<EquipFateWindow>.instance.SetData(equipChip.EquipID);
            return;
        }
        // All other types go to the approach window, keyed by the item's UniformID rather than
        // ItemID.
        BaseWindowWrapper<GoodsApproachWindow>.Open();
        BaseWindowWrapper<GoodsApproachWindow>.instance.SetData(selectItemProxy.itemData.UniformID);
    }
    /// <summary>
    /// Opens the merge window for the selected item. For the TYPE_EQUIPMENT_SHIT type it stops
    /// first when CheckEquipLimit(true) returns true.
    /// </summary>
    private void OnMergeClick() {
        if(selectItemProxy.itemData.ItemType == PrizeType.TYPE_EQUIPMENT_SHIT)
        {
            if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
            {
                return;
            }
        }
        BaseWindowWrapper<BagMergeWindow>.Open();
        BaseWindowWrapper<BagMergeWindow>.instance.SetData(selectItemProxy.itemData);
    }
    /// <summary>
    /// A stack of exactly one is sold after a yes/no prompt. Larger stacks open BagSellWindow,
    /// where the amount is chosen.
    /// </summary>
    private void OnSellClick() {
        if (selectItemProxy.itemData.count == 1)     //仅数量为1时弹窗   
        {
            // The sell value from RefUniformItem is passed to the prompt as its currency type, so
            // the tooltip shows the right currency.
            int money_type = RefUniformItem.GetItemSell(selectItemProxy.itemData.ItemType, selectItemProxy.itemData.ItemID);
            BaseWindowWrapper<SelectedItemTipWindow>.instance.SetCurreny(money_type);           
            BaseWindowWrapper<SelectedItemTipWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$Win_Bag_SellTip"),
            ()=>
            {
            }, ()=>
            {
                // Only the second callback sends the sale, of one unit by UniformID; the first
                // callback does nothing and just closes the prompt.
                PluginSingleton<ItemMgr>.Instance.Send_SellItem(selectItemProxy.itemData.UniformID, 1);               
            });
        }
        else
        {
            BaseWindowWrapper<BagSellWindow>.Open();
            BaseWindowWrapper<BagSellWindow>.instance.SetData(selectItemProxy.itemData);
        }
    }
    /// <summary>
    /// Uses a single unit of an Item-type entry. It checks team level first, then the activity-item
    /// rules, then equipment capacity, and only after those sends the use request. Other item types
    /// return at once.
    /// </summary>
    private void OnUseClick() {
        if (selectItemProxy.itemData.ItemType != PrizeType.Item)
        {
            return;
        }
        RefItem refItem = RefItem.GetRefItem(selectItemProxy.itemData.ItemID);
        if (refItem == null)
        {
            return;
        }
        // Example: with teamLevel 9 and LimitLevel 10 the tooltip shows and nothing is used.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel < refItem.LimitLevel)
        {           
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CHEST LEVEL LIMIT"));
            return;
        }
        switch (refItem.ItemUseType)
        {
            case ItemUseType.ITEM_OPEN_PAGE:
            case ItemUseType.ITEM_ADD_INFO:
            case ItemUseType.ITEM_OPEN_VIPMAX:
            case ItemUseType.ITEM_ADD_GOLD:
            case ItemUseType.ITEM_ADD_ENERGY:
            case ItemUseType.ITEM_ADD_ENHANCE_LV:
            case ItemUseType.ITEM_CHEST_OPEN_CUSTOM:
            case ItemUseType.ITEM_ADD_ESPER:
                {
                    // Activity items are rationed. When twActivityCheck is on, one use must fit
                    // under the activity cap, and the daily count must still be below the VIP
                    // level's daily maximum.
                    if (IsActivityItem(refItem.ID))
                    {
                        if (PluginSingleton<VersionMgr>.Instance.twActivityCheck)
                        {
                            int limitValue = CheckActivityValueLimit(refItem, 1);
                            if (limitValue == 0)
                                return;
                        }
                        // When the quota is spent, players already at the top VIP level get only a
                        // message. Everyone else is offered a prompt whose confirm button opens
                        // the recharge window.
                        if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.eActivityItem) >= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.DailyActivityItemMaxCount)
                        {
                            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.IsMaxLv == true)
                            {
                                GameMessage.ShowMessage("ActivityItemUseMax");
                            }
                            else
                            {
                                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("UseActivityNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), () =>
                                {

                                }, () =>
                                {
                                    DefaultOpen.OpenRechargeWindow();
                                });
                            }
                            return;
                        }
                    }
                    // The equipment capacity check only applies when one of the item's reward
                    // tables can yield equipment.
                    if (CheckItemContainsEquips(refItem) && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                    {
                        return;
                    }
                    // The use request identifies the item by ItemID with a count of 1, unlike
                    // selling, which sends UniformID.
                    PluginSingleton<ItemMgr>.Instance.Send_UseItem(selectItemProxy.itemData.ItemID, 1);
                    break;
                }
            // Custom-use items pick their reward in SelectItemWindow instead of being sent
            // straight away.
            case ItemUseType.ITEM_USE_CUSTOM:
                {
                    BaseWindowWrapper<SelectItemWindow>.Open();
                    BaseWindowWrapper<SelectItemWindow>.instance.SetData(selectItemProxy.itemData.ItemID, 1);
                    break;
                }
            case ItemUseType.ITEM_DIVIND:
                DefaultOpen.OpenDivinationWindow();
                break;
            case ItemUseType.ITEM_RMB:
                DefaultOpen.OpenMarketShopWindow(MarketTab.eGem);
                break;
            case ItemUseType.ITEM_SKIN:
                DefaultOpen.OpenEquipWindow();
                break;
            case ItemUseType.ITEM_SIGNET_UNLOCK:    //探索罗盘解锁道具
                {
                    // Maps the item to its signet entry; an ID of 0 means no match, and the method
                    // returns without doing anything.
                    int id = RefSignet.FindSignetRefId(selectItemProxy.itemData.ItemID);
                    if (id == 0)
                        return;
                    SignetInfo pageData = PluginSingleton<ItemMgr>.Instance.GetSignetInfo(id);
                    if (pageData == null)
                    {
                        Debug.LogError("找不到解锁道具对于的罗盘");
                        return;
                    }
                    // An already unlocked signet only shows a notice with its name; otherwise the
                    // activation request is sent for that signet ID.
                    if (pageData.isUnlock)
                    {
                        GameMessage.ShowMessage("SignetAlreadyUnlockTip",pageData.refData.GetName());
                    }
                    else
                    {
                        PluginSingleton<ItemMgr>.Instance.Send_C1605_ActiveSignet(id);
                    }
                    break;
                }
        }
        // Reached only after the switch completes without an early return. It clears the item held
        // by BagUseWindow's use item.
        BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData = null;
    }
    /// <summary>
    /// Opens the batch-use window for Item-type entries, computing how many units may be used
    /// before it opens. Divination, gem-shop and skin items open their own windows instead, as in
    /// the single-use path.
    /// </summary>
    private void OnUseTogtherClick() 
    {
        if (selectItemProxy.itemData.ItemType != PrizeType.Item)
        {
            return;
        }
        RefItem refItem = RefItem.GetRefItem(selectItemProxy.itemData.ItemID);
        if (refItem == null)
        {
            return;
        }
        switch (refItem.ItemUseType)
        {
            case ItemUseType.ITEM_OPEN_PAGE:
            case ItemUseType.ITEM_ADD_INFO:
            case ItemUseType.ITEM_USE_CUSTOM:
            case ItemUseType.ITEM_OPEN_VIPMAX:
            case ItemUseType.ITEM_ADD_GOLD:
            case ItemUseType.ITEM_ADD_ENERGY:
            case ItemUseType.ITEM_ADD_ENHANCE_LV:
            case ItemUseType.ITEM_CHEST_OPEN_CUSTOM:
            case ItemUseType.ITEM_ADD_ESPER:
                // 999999 means no practical cap. maxActivityCount stays 0 for ordinary items, and
                // both values are passed to BagUseWindow.
                int maxLimitCount = 999999;
                int maxActivityCount = 0;
                if (IsActivityItem(refItem.ID))
                {
                    // Remaining daily uses = VIP daily maximum − uses already made today. Example:
                    // maximum 5 and 3 used gives maxLimitCount 2 and maxActivityCount 5. At 0 or
                    // below, the same quota prompt as in OnUseClick appears.
                    maxLimitCount = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.DailyActivityItemMaxCount - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.eActivityItem);
                    maxActivityCount = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.DailyActivityItemMaxCount;
                    if (maxLimitCount <= 0)
                    {
                        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.IsMaxLv == true)
                        {
                            GameMessage.ShowMessage("ActivityItemUseMax");
                        }
                        else
                        {
                            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("UseActivityNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), () =>
                            {

                            }, () =>
                            {
                                DefaultOpen.OpenRechargeWindow();
                            });
                        }
                        return;
                    }
                    if (PluginSingleton<VersionMgr>.Instance.twActivityCheck)
                    {
                        // With twActivityCheck on, the remaining count is further cut to what the
                        // activity cap allows. Example: 2 remaining but room for only 1 gives 1,
                        // and 0 aborts.
                        maxLimitCount = CheckActivityValueLimit(refItem, maxLimitCount);
                        if (maxLimitCount == 0)
                            return;
                    }
                }
                if (CheckItemContainsEquips(refItem) && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                {
                    return;
                }
                if (CheckItemContainsEquips(refItem) && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                {
                    return;
                }
                // Unlike OnUseClick, ITEM_USE_CUSTOM items land here too and open BagUseWindow
                // rather than SelectItemWindow.
                BaseWindowWrapper<BagUseWindow>.Open();
                BaseWindowWrapper<BagUseWindow>.instance.SetData(selectItemProxy.itemData, maxLimitCount, maxActivityCount);
                break;
            case ItemUseType.ITEM_DIVIND:
                DefaultOpen.OpenDivinationWindow();
                break;
            case ItemUseType.ITEM_RMB:
                DefaultOpen.OpenMarketShopWindow(MarketTab.eGem);
                break;
            case ItemUseType.ITEM_SKIN:
                DefaultOpen.OpenEquipWindow();
                break;
        }
    }
    /// <summary>
    /// Only equipment and equipment gems react; both just open the equipment window.
    /// </summary>
    private void OnEquipClick() 
    {
        switch (selectItemProxy.itemData.ItemType)
        {
            case PrizeType.Equip:
            case PrizeType.TYPE_EQUIPMENT_GEM:
                {
                    DefaultOpen.OpenEquipWindow();
                    break;
                }
        }
    }
    /// <summary>
    /// Opens EquipFateWindow for the selected equipment, identified by the EquipId of its reference
    /// data; other types are ignored.
    /// </summary>
    private void OnEquipFateClick()
    {
        if (selectItemProxy.itemData.ItemType != PrizeType.Equip)
        {
            return;
        }
        BaseWindowWrapper<EquipFateWindow>.instance.SetData(selectItemProxy.itemData.equipInfo.refEquip.EquipId);
    }
    /// <summary>
    /// Rebuilds the whole panel for one item. It writes the count and description and hides every
    /// optional button and label. The switch then shows only the controls that fit the item's type,
    /// and the button grid is finally re-laid out.
    /// </summary>
    public void SetData(RewardStruct rewardSturct) 
    {
        selectItemProxy.SetData(rewardSturct, false);
        lblItemNum.text = GameMessage.GetLang("Number") + " " + rewardSturct.count;
        lblItemDesc.text = RefUniformItem.GetItemDescribe(rewardSturct.ItemType, rewardSturct.ItemID);
        // Equipment gems show no count line.
        lblItemNum.gameObject.SetActive(rewardSturct.ItemType != PrizeType.TYPE_EQUIPMENT_GEM);
        btnSell.gameObject.SetActive(false);
        lblSellNum.gameObject.SetActive(false);
        lblOwner.gameObject.SetActive(false);
        btnMerge.gameObject.SetActive(false);
        btnGetWay.gameObject.SetActive(false);
        btnUse.gameObject.SetActive(false);
        btnUseToggther.gameObject.SetActive(false);
        btnEquip.gameObject.SetActive(false);
        btnEquipFate.gameObject.SetActive(false);
        grdEquipAdd.gameObject.SetActive(false);

        // A sell value of 0 marks the item as unsellable, so the sell button is disabled. Whether
        // it is visible at all is decided later by the switch.
        int sell_num = RefUniformItem.GetItemSell(rewardSturct.ItemType, rewardSturct.ItemID);
        lblSellNum.text = sell_num.ToString(); //默认出售数量由客户端查询           
        btnSell.enabled = (sell_num == 0) ? false : true;   //不可出售类型 关闭出售按钮

        switch (rewardSturct.ItemType)
        {
            case PrizeType.Equip:
                {
                    btnEquip.gameObject.SetActive(true);
                    btnEquipFate.gameObject.SetActive(true);
                    grdEquipAdd.gameObject.SetActive(true);
                    // Fills one bonus label per current attribute and hides the rest. Example: 3
                    // attributes fill labels 0 to 2 and hide labels 3 to 6.
                    List<EquipAttr> equipAttrs = rewardSturct.equipInfo.GetCurAttrsList();
                    for (int i = 0; i < equipAttrs.Count; i++)
                    {
                        if (i >= lblBouns.Length)
                            break;
                        EquipAttr curAttr = equipAttrs[i];
                        lblBouns[i].SetActive(true);                        
                        lblBouns[i].text =curAttr.GetContent(true);
                    }
                    for (int i = equipAttrs.Count; i < lblBouns.Length; i++)
                    {
                        NGUITools.SetActive(lblBouns[i].gameObject, false);
                    }
                    // For equipment the count label shows the enhancement level instead of a
                    // quantity.
                    lblItemNum.text = string.Format(GameMessage.GetLang("Bag_EquipLevel"), rewardSturct.equipInfo.enhanceLevel);
                    string username = rewardSturct.equipInfo.GetUserName();
                    // The owner line only appears when the equipment has a user name.
                    lblOwner.SetActive(!string.IsNullOrEmpty(username));
                    lblOwner.text = string.Format(RefLanguage.GetLang("$Win_BagWindow_Owner"), username);
                    // The attribute grid is re-laid out because the number of visible labels
                    // changes.
                    grdEquipAdd.repositionNow = true;
                }
                break;
            case PrizeType.TYPE_EQUIPMENT_SHIT:
            case PrizeType.TYPE_MATERIAL:
                {
                    btnGetWay.gameObject.SetActive(true);
                    btnMerge.gameObject.SetActive(true);
                    btnMerge.enabled = true;
                    break;
                }
            // A rune whose reference is missing returns here, which also skips the final grid
            // reposition. Merging is offered only when the rune is a chip.
            case PrizeType.Rune:
                {
                    RefRune refRune = RefRune.GetRef(rewardSturct.ItemID);
                    if (refRune == null)
                    {
                        return;
                    }
                    btnSell.gameObject.SetActive(false);
                    btnMerge.gameObject.SetActive(refRune.IsChip());
                    btnMerge.enabled = refRune.IsChip();
                    btnGetWay.gameObject.SetActive(true);
                    break;
                }
            // Usable items show either Use or Use-together, never both. Unusable items only get
            // the get-way button.
            case PrizeType.Item:
                {
                    RefItem refItem = RefItem.GetRefItem(rewardSturct.ItemID);
                    if (refItem == null)
                    {
                        return;
                    }
                    if (refItem.CanUse)
                    {
                        bool isCanUse = false;
                        // Signet unlock items always get single Use, plus get-way and a count
                        // line, and never the sell button or sell value.
                        if (refItem.ItemUseType == ItemUseType.ITEM_SIGNET_UNLOCK) //探索指针道具
                        {
                            isCanUse = true;
                        }
                        else if (refItem.ItemUseType == ItemUseType.ITEM_USE_CUSTOM)
                        {
                            // Custom-use items get single Use when they have no chip reward, or
                            // when only one is held. Example: count 5 with a chip reward shows
                            // Use-together.
                            isCanUse = !RefReward.HasChip(rewardSturct.ItemID) || rewardSturct.count <= 1;
                        }
                        else
                        {
                            //常规道具  数量少于等于1时可使用
                            isCanUse = rewardSturct.count <= 1;
                        }

                        btnSell.gameObject.SetActive(refItem.ItemUseType != ItemUseType.ITEM_SIGNET_UNLOCK);
                        btnGetWay.gameObject.SetActive(refItem.ItemUseType == ItemUseType.ITEM_SIGNET_UNLOCK);
                        lblSellNum.gameObject.SetActive(refItem.ItemUseType != ItemUseType.ITEM_SIGNET_UNLOCK);
                        lblItemNum.gameObject.SetActive(refItem.ItemUseType == ItemUseType.ITEM_SIGNET_UNLOCK);

                        btnUse.gameObject.SetActive(isCanUse);
                        btnUse.enabled = isCanUse;
                        btnUseToggther.gameObject.SetActive(!isCanUse);
                        btnUseToggther.enabled = !isCanUse;
                    }
                    else//不可使用 屏蔽  出售 及使用 按钮
                    {
                        btnGetWay.gameObject.SetActive(true);

                    }                 
                    break;
                }
            case PrizeType.TYPE_EQUIPMENT_GEM:
                {
                    btnEquip.gameObject.SetActive(true);
                    btnGetWay.gameObject.SetActive(true);
                    // Gems show their owner line only when the gem has a user name.
                    string gemUserName = rewardSturct.gem.GetGemUserName();
                    lblOwner.SetActive(!string.IsNullOrEmpty(gemUserName));
                    lblOwner.text = string.Format(RefLanguage.GetLang("$Win_BagWindow_Owner"), gemUserName);
                    break;
                }
        }
        // The button grid is re-laid out because SetData changed which buttons are active.
        grdBtn.repositionNow = true;
    }
    public void Show(bool isShow)
    {
        go.gameObject.SetActive(isShow);
    }
    /// <summary>
    /// Resets the count text and disables the action buttons without hiding them; the buttons stay
    /// visible but disabled until the next SetData.
    /// </summary>
    public void Clear()
    {
        lblItemNum.text = GameMessage.GetLang("Number") + "0";
        btnSell.enabled = false;
        btnMerge.enabled = false;
        btnUse.enabled = false;
        btnUseToggther.enabled = false;
    }
    /// <summary>
    /// Returns true as soon as any item in any of the item's reward tables is equipment, and false
    /// when none are, including an empty reward list.
    /// </summary>
    public bool CheckItemContainsEquips(RefItem _refItem)
    {
        List<int> rewardList = _refItem.RewardList;
        for (int i = 0; i < rewardList.Count; i++)
        {
            RefReward refReward = RefReward.GetReward(rewardList[i]);
            for (int j = 0; j < refReward.ItemList.Count; j++)
            {
                RefUniformItem uniformItem = RefUniformItem.GetRef(refReward.ItemList[j]);
                if (uniformItem.ItemType == PrizeType.Equip)
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Checks the ID against the ';'-separated ActivityItemID setting. The list is re-split on
    /// every call. An empty or non-numeric entry parses to 0, so it would match an ID of 0.
    /// </summary>
    public bool IsActivityItem(int _id)
    {
        string[] str = PluginSingleton<GeneralDefine>.Instance.ActivityItemID.Split(';');
        for (int i=0;i< str.Length;i++)
        {
            int temp = 0;
            int.TryParse(str[i], out temp);
            if (temp == _id)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 检查台湾活力值是否足够
    /// </summary>
    public int CheckActivityValueLimit(RefItem item,int limitNum)
    {
        // Each use of item 98 costs 60 activity and any other item costs 120. Room = (999 −
        // current activity) / cost, using integer division before Floor. Example: activity 879 and
        // cost 120 gives 1. No room shows a notice and returns 0; otherwise the result is limitNum
        // capped at that room.
        int activityValue = 120;
        if (item.ID == 98)//小活力
            activityValue = 60;
        float num = Mathf.Floor((999 - PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity) / activityValue);
        if(num==0)
        {
            GameMessage.ShowMessage("TWActivityMaxNotice");
            return 0;
        }
        limitNum = Mathf.Min(limitNum, (int)num);
        return limitNum;
    }
}
