/*
 * Shows a confirmation window for a single recharge goods entry. OpenWnd stores the goods and
 * opens the window, and OnOpen calls RefreshWnd. RefreshWnd clears every field, then looks up the
 * gift item linked to the goods and shows its name, icon, owned count and price. When that item is
 * a reward item with a reward list, the window lists the list's contents in place of the plain
 * description. Confirming hands the goods and its price to ShopBuyCrystalWindow and closes the
 * window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalSureBuyWindow : BaseWindowWrapper<CrystalSureBuyWindow>
{
    private UIButton btnSure;

    private UILabelEx name;
    private UILabelEx alreadyHas;
    private WrapItemListViewer itemList = new WrapItemListViewer();
    private BagItemGroup itemGroup;
    private UILabelEx desc;
    private GameObject chestInfo;
    private UILabelEx chestDesc;
    private UISprite costType;
    private UILabelEx cost;
    /// <summary>
    /// Each array has four slots, but only the first two are looked up here and hidden in ClearWnd.
    /// </summary>
    private UILabelEx[] lblBouns = new UILabelEx[4];
    private UILabelEx[] lblPropName = new UILabelEx[4];

    private RechargeInfo goods;

    public CrystalSureBuyWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnSure = uiPrefab.GetChildControl<UIButton>("Btn_Sure");

        name = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        alreadyHas = uiPrefab.GetChildControl<UILabelEx>("Lbl_Own");
        desc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Introduce");

        chestInfo = uiPrefab.GetChildControl<Transform>("Container_ChestDesc").gameObject;
        chestDesc = uiPrefab.GetChildControl<UILabelEx>("Container_ChestDesc/Lbl_Introduce");
        // The list viewer builds its reward cards inside this panel.
        itemList.Init(uiPrefab.GetChildControl<UIPanel>("Container_ChestDesc/Panel"));

        costType = uiPrefab.GetChildControl<UISprite>("Spt_CostIcon");
        cost = uiPrefab.GetChildControl<UILabelEx>("Spt_CostIcon/Lbl_CostNum");
        lblBouns[0] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_AddTwo");
        lblBouns[1] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_AddOne");
        lblPropName[0] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_AddTwo/Lbl_Name");
        lblPropName[1] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_AddOne/Lbl_Name");

        itemGroup = new BagItemGroup();
        itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_Item").gameObject);

        EventDelegate.Set(btnSure.onClick, OnSureBuy);
        subUIPanels.Add( itemList.itemPanel);
    }

    public void OpenWnd(RechargeInfo _goods)
    {
        goods = _goods;
        Open();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    //---------------------------
    //刷新数据

    private void RefreshWnd()
    {
        // Clearing first means an early return below leaves an empty window rather than the
        // previous goods.
        ClearWnd();
        if (goods == null)
        {
            return;
        }

        // popupGiftID links the goods to a unified item record. If no record is found, the window
        // stays cleared.
        var rew = RefUniformItem.GetRef(goods.popupGiftID);
        if (rew == null)
        {
            return;
        }

        List<RewardStruct> rList = null;
        // Only an item-type reward can expand into contents. Only the first entry of its
        // RewardList is turned into reward structs.
        if (rew.ItemType == PrizeType.ItemReward)
        {
            var refItem = RefItem.GetRefItem(rew.ItemID);
            if (refItem.RewardList.Count > 0)
            {
                rList = RefReward.GetRewardList(refItem.RewardList[0], null);
            }
        }

        // The item is wrapped with a count of 1 for display, and the number label is hidden just
        // after.
        var itemRs = new RewardStruct(rew, 1);

        name.text = itemRs.itemName;
        var ownCount = ItemMgr.GetItemCount(rew.ItemType, rew.ItemID);
        // Counts of zero or less are wrapped in NGUI colour tags so they show in red; 0 becomes
        // [FF0000]0[-].
        string count = ownCount > 0 ? ownCount.ToString() : string.Format("[FF0000]{0}[-]", ownCount);
        alreadyHas.text = string.Format(GameMessage.GetLang( "HadOwnNumbers"), count);
        itemGroup.SetGroupValue(itemRs, false);
        itemGroup.itemNumber.gameObject.SetActive(false);

        // With contents, the chest container replaces the description. Otherwise the description
        // is shown with the text ClearWnd emptied.
        if (rList != null && rList.Count > 0)
        {
            chestInfo.SetActive(true);
            desc.gameObject.SetActive(false);

            itemList.RefreshListView(rList);

            //item tips
            for (int i = 0; i < itemList.wrapCardList.Count; i++)
            {
                // Each card gets a tooltip anchored at its top edge.
                itemList.wrapCardList[i].UseItemTips(UIWidget.Pivot.Top);
            }
        }
        else
        {
            chestInfo.SetActive(false);
            desc.gameObject.SetActive(true);
        }
        // The price is inserted into the localised RechargeMoney format.
        cost.text = string.Format(GameMessage.GetLang( "RechargeMoney"), goods.price);

    }

    private void ClearWnd()
    {
        name.text=string.Empty;
        alreadyHas.text= string.Empty;
        desc.text= string.Empty;
        cost.text=string.Empty;
        chestDesc.text=string.Empty;
        // Passing an empty sprite name clears the cost icon.
        RefIcon.SetSprite(costType, string.Empty);
        lblBouns[0].SetActive(false);
        lblBouns[1].SetActive(false);
    }
    //----------------------- 
    //点击事件

    private void OnSureBuy()
    {
        // goods.price is passed as the amount argument, and the title is localised with
        // goods.amount as its format argument. The window closes once the request has been handed
        // off.
        BaseWindowWrapper<ShopBuyCrystalWindow>.instance.ProcessBuyCrystal(goods, goods.price, GameMessage.GetLang(goods.title, goods.amount));
        DoClose();
    }
}
