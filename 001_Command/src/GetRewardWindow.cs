/*
 * Shows rewards just granted, split into a row of currencies and a table of items inside one frame
 * that is sized to fit them. Every SetData overload ends in the params-array version. That version
 * drops entries with UniformID 0, builds currency and item tiles, and passes the items to the rare
 * card view. The List<int> overload and SetCombineData first merge duplicates by UniformID.
 * ResizeHeight, run in OnOpen, measures both tables, stacks them inside the frame and adds effects
 * to high-quality tiles, and OnClose destroys the tiles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GetRewardWindow : BaseWindowWrapper<GetRewardWindow>
{
    public UIButton close;
    UIWidget parent;
    UITable itemGrid;
    UIPanel itemPanel;
    UITable currencyGrid;
    UILabelEx extraTips;

    /// <summary>
    /// Number of currency tiles from the last SetCurrencyData call; ResizeHeight uses it to shift
    /// the currency row.
    /// </summary>
    int rewardLength = 0;
    System.Collections.Generic.List<BagItemGroup> rewardList = new System.Collections.Generic.List<BagItemGroup>();

    public GetRewardWindow() { }

    protected override void OnInitUIControlLogic()
    {
        close = uiPrefab.GetChildControl<UIButton>("Btn_OK");
        parent = uiPrefab.GetChildControl<UIWidget>("AttachmentExample");
        itemGrid = uiPrefab.GetChildControl<UITable>("AttachmentExample/ItemGrid");
        itemPanel = uiPrefab.GetChildControl<UIPanel>("AttachmentExample");
        currencyGrid = uiPrefab.GetChildControl<UITable>("AttachmentExample/CurrencyGrid");
        EventDelegate.Set(close.onClick, DoClose);
        extraTips = uiPrefab.GetChildControl<UILabelEx>("AttachmentExample/Lbl_Tips");
        subUIPanels.Add(itemPanel);
        subUIPanels.Add(itemPanel);
        rewardList.Clear();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Clears any tip text left from the previous showing.
        SetTips(string.Empty);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        SoundManager.instance.PlaySound("UI_GetRewardWindow");
        // Sizes and places the frame from whatever tiles the tables hold at this moment.
        ResizeHeight();
    }

    protected override void OnClose()
    {
        base.OnClose();
        for (int i = 0; i < rewardList.Count; i++)
        {
            UnityEngineExtends.Destroy(rewardList[i].parent);
        }
        rewardList.Clear();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    public void SetData(int rewardID)
    {
        SetData(RefReward.GetRewardList(rewardID));
    }

    /// <summary>
    /// Merges the rewards of several reward IDs by UniformID and sums their counts. For example,
    /// IDs yielding UniformID 100 ×2 and 100 ×3 become one entry of 5, which keeps the other fields
    /// of the first entry seen.
    /// </summary>
    public void SetData(List<int> rewardIDList)
    {
        Dictionary<int, RewardStruct> dicTotalItems = new Dictionary<int, RewardStruct>();
        foreach (int rewardID in rewardIDList)
        {
            List<RewardStruct> itemList = RefReward.GetRewardList(rewardID);
            foreach (RewardStruct item in itemList)
            {
                if (dicTotalItems.ContainsKey(item.UniformID))
                {
                    RewardStruct data = dicTotalItems[item.UniformID];
                    data.count += item.count;
                    dicTotalItems[item.UniformID] = data;
                }
                else
                {
                    dicTotalItems.Add(item.UniformID, item);
                }
            }
        }
        SetData(new List<RewardStruct>(dicTotalItems.Values));
    }

    /// <summary>
    /// Same merge by UniformID as the ID-list overload, applied to rewards already in hand.
    /// </summary>
    public void SetCombineData(List<RewardStruct> rewardStructList)
    {
        Dictionary<int, RewardStruct> pairs = new Dictionary<int, RewardStruct>();
        foreach (RewardStruct item in rewardStructList)
        {
            if (pairs.ContainsKey(item.UniformID))
            {
                RewardStruct data = pairs[item.UniformID];
                data.count += item.count;
                pairs[item.UniformID] = data;
            }
            else
            {
                pairs.Add(item.UniformID, item);
            }
        }
        SetData(new List<RewardStruct>(pairs.Values));
    }

    public void SetData(List<RewardStruct> rewardStructList)
    {
        SetData(rewardStructList.ToArray());
    }

    public void SetData(params RewardStruct[] rewardStructList)
    {
        int count = rewardStructList.Length;
        // An empty array returns before any tile is built, so the rare card view is not opened
        // either.
        if (count == 0)
            return;

        List<RewardStruct> itemList = new List<RewardStruct>();
        List<RewardStruct> currencyList = new List<RewardStruct>();
        for (int i = 0; i < count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            // Entries with UniformID 0 are skipped and get no tile.
            if (reward.UniformID == 0)
                continue;
            if (!PluginSingleton<GeneralDefine>.Instance.IsCurrency(reward.ItemType))
            {
                itemList.Add(reward);
            }
            else
            {
                currencyList.Add(reward);
            }
        }
        // Currencies are built first, then items; tiles from both lists go into rewardList for
        // effects and cleanup.
        SetCurrencyData(currencyList);
        SetItemData(itemList);
    }

    void SetCurrencyData(List<RewardStruct> rewardStructList)
    {
        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            BagItemGroup bagItem = new BagItemGroup();
            bagItem.InitGroup(NGUITools.AddChild(currencyGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabCurrency));
            bagItem.SetData(reward, false);
            // Energy is converted with the player's energy-to-exp rate taken as a percent, using
            // integer math: 50 energy at rate 150 shows 75. Only the displayed count changes,
            // because the tile's data was already set on the line above.
            if (reward.ItemType == PrizeType.PT_ENERGY)
                reward.count = reward.count * PluginSingleton<PlayerInforMgr>.Instance.GetEnergyToExpRate() / 100;
            bagItem.SetCount(reward.count.ToString(), false);
            rewardList.Add(bagItem);
        }

        rewardLength = rewardStructList.Count;
        currencyGrid.Reposition();

    }

    void SetItemData(List<RewardStruct> rewardStructList)
    {
        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            BagItemGroup bagItem = new BagItemGroup();
            bagItem.InitGroup(NGUITools.AddChild(itemGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
            // Item tiles pass true here, unlike currency tiles, and also get tooltips anchored at
            // the top.
            bagItem.SetData(reward, true);
            bagItem.UseItemTips(UIWidget.Pivot.Top);
            rewardList.Add(bagItem);
        }
        itemGrid.Reposition();

        // Only non-currency rewards reach the rare card view.
        BaseWindowWrapper<RareCardViewWindow>.instance.OpenRareCardView(rewardStructList);
    }

    public void SetTips(string _text)
    {
        extraTips.text = _text;
    }

    void ResizeHeight()
    {
        // Each non-empty table's height gets a 60-unit margin, and an empty table counts as 0. For
        // example, currency bounds of 80 and item bounds of 200 give 140 + 260 = 400 for the
        // frame.
        Bounds currencyBounds = NGUIMath.CalculateRelativeWidgetBounds(currencyGrid.transform);
        Bounds itemBounds = NGUIMath.CalculateRelativeWidgetBounds(itemGrid.transform);
        int currencyHeight = currencyBounds.size.y > 0 ? 60 + (int)currencyBounds.size.y : 0;
        int itemHeight = itemBounds.size.y > 0 ? 60 + (int)itemBounds.size.y : 0;


        // calculation
        parent.height = currencyHeight + itemHeight;
        Vector2 newPivotOffset = NGUIMath.GetPivotOffset(UIWidget.Pivot.Top);
        Vector2 oldPivotOffset = parent.pivotOffset;
        // Offset from the frame's current pivot to its top-centre, using the new height. With a
        // centre pivot and height 400 this is (0, 200), the frame's top edge.
        Vector2 relativePivotDelta = new Vector2((newPivotOffset.x - oldPivotOffset.x) * parent.width, (newPivotOffset.y - oldPivotOffset.y) * parent.height);

        // Both tables are centred on x by subtracting half their width. Currencies start 30 below
        // the top and items 30 below the currency block, which gives y 170 and y 30 in the example
        // above.
        currencyGrid.transform.localPosition = new Vector3(relativePivotDelta.x - currencyBounds.extents.x, relativePivotDelta.y - 30f, 0f);
        itemGrid.transform.localPosition = new Vector3(relativePivotDelta.x - itemBounds.extents.x, relativePivotDelta.y - currencyHeight - 30f);

        for (int i = 0; i < rewardList.Count; i++)
        {
            int quality = rewardList[i].itemData.quality;

            // Tiles of quality 4 and above get the top-article effect.
            if (quality >= 4)
            {
                UIWidgetEffect.BeginEffect(this, "UI_Card_TopArticle", rewardList[i].parent, false);
            }
        }
        currencyGrid.Reposition();
        // Moves the currency row left by padding.x for every currency after the first; padding 10
        // with three currencies shifts it by 20.
        currencyGrid.transform.localPosition = new Vector3(currencyGrid.transform.localPosition.x - currencyGrid.padding.x * (rewardLength - 1), currencyGrid.transform.localPosition.y, currencyGrid.transform.localPosition.z);
    }
}
