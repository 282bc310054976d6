/*
 * Shows one mail's sender, title and body along with its reward attachments, split into a currency
 * grid and an item grid. SetData reads the mail from MailMgr and fills both grids from pooled
 * cells that are reused or trimmed on each call. Each grid's reposition callback, ResizeHeight,
 * then shifts the item grid below the currency rows. Pressing Get sends a pick-up request, and the
 * window closes when a (2, 50) reply arrives while it is open. SetData reads controls bound in
 * OnInitUIControlLogic, so that must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityRewardWindow : BaseWindowWrapper<ActivityRewardWindow>
{
    UIButton getReward;
    /// <summary>
    /// Mail id from the last SetData call; OnGetReward sends it with the pick-up request.
    /// </summary>
    long sid;

    UIGrid itemGrid;
    UIGrid currencyGrid;

    UILabelEx messageContent;
    UILabelEx title;
    UILabelEx lblSendName;
    UIScrollView scrollView;
    UIScrollBar scrollBar;
    UIPanel panel;
    UIButton btnMore;
    /// <summary>
    /// Cell pools kept across SetData calls, so existing children are reused; after each Set*Data
    /// call, entry i matches reward i.
    /// </summary>
    List<ItemGroup> itemGridList = new List<ItemGroup>();
    List<ItemGroup> currencyGridList = new List<ItemGroup>();

    public ActivityRewardWindow()
    {
       
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        scrollView.ResetPosition();
        // Registered on open and removed on close, so a (2, 50) reply only closes this window
        // while it is showing.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 50, OnPickUpMail);
    }

    protected override void OnClose()
    {
        base.OnClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 50, OnPickUpMail);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnInitUIControlLogic()
    {
        getReward = uiPrefab.GetChildControl<UIButton>("Btn_Get");
        itemGrid = uiPrefab.GetChildControl<UIGrid>("AttachmentExample/ItemGrid");
        currencyGrid = uiPrefab.GetChildControl<UIGrid>("AttachmentExample/CurrencyGrid");
        messageContent = uiPrefab.GetChildControl<UILabelEx>("UISv_Info/Panel/Lbl_Information");
        title = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        lblSendName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Addressor");
        EventDelegate.Set(getReward.onClick, OnGetReward);
        scrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_Info/Panel");
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Info/Panel");
        btnMore = uiPrefab.GetChildControl<UIButton>("UISv_Info/Btn_More");
        scrollBar = uiPrefab.GetChildControl<UIScrollBar>("UISv_Info/ScrollBar");
        subUIPanels.Add(panel);
        EventDelegate.Add(btnMore.onClick, OnMoreClick);
        // Baseline Y is read once at init, and ResizeHeight always offsets from it rather than
        // from the current position.
        startItemGridPosY = itemGrid.transform.localPosition.y;
        itemGridList.Clear();
        currencyGridList.Clear();
    }

    public void SetData(long _sid)
    {
        sid = _sid;
        MailInfo info = Singleton<MailMgr>.Instance.mailInfoList[_sid];
        lblSendName.text = info.senderName;
        messageContent.text = info.messageContent;
        title.text = info.title;
        // The More button only shows when the message label is taller than the panel viewport.
        btnMore.gameObject.SetActive(panel.height < messageContent.height);
        List<RewardStruct> itemRewards = RefReward.GetItemRewardList(info.rewardList);
        List<RewardStruct> currencyRewards = RefReward.GetCurrencyRewardList(info.rewardList);
        SetCurrencyData(currencyRewards);
        SetItemData(itemRewards);
    }

    void SetCurrencyData(List<RewardStruct> rewardStructList)
    {
        // Rewards needed minus cells pooled: a positive value adds cells, a negative one destroys
        // the extras from the end, and zero reuses all of them. For example, 2 rewards and 5 cells
        // gives -3, which removes entries 4, 3 and 2.
        int count = rewardStructList.Count - currencyGridList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject obj = NGUITools.AddChild(currencyGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabCurrency);
                ItemGroup currencyItem = new ItemGroup();
                currencyItem.InitGroup(obj);
                currencyGridList.Add(currencyItem);
            }
        }
        else if (count < 0)
        {
            for (int i = currencyGridList.Count - 1; i >= rewardStructList.Count; i--)
            {
                ItemGroup item = currencyGridList[i];
                currencyGridList.Remove(item);
                UnityEngineExtends.Destroy(item.parent);

            }
        }

        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            ItemGroup currencyItem = currencyGridList[i];
            currencyItem.SetGroupValue(reward);
        }
        // The grid repositions on a later update and then calls ResizeHeight, so the shift uses
        // the final currency child count.
        currencyGrid.repositionNow = true;
        currencyGrid.onReposition = this.ResizeHeight;
    }

    void SetItemData(List<RewardStruct> rewardStructList)
    {
        int count = rewardStructList.Count - itemGridList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject obj = NGUITools.AddChild(itemGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
                ItemGroup item = new ItemGroup();
                item.InitGroup(obj);
                // The loop counter decides the tip pivot: i % 5 of 0, 1 or 2 gives Right, and 3 or
                // 4 gives Left. For example, i = 7 gives 2, so Right.
                item.UseItemTips(i % 5 < 3 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
                itemGridList.Add(item);
            }
        }
        else if (count < 0)
        {
            for (int i = itemGridList.Count - 1; i >= rewardStructList.Count; i--)
            {
                ItemGroup item = itemGridList[i];
                itemGridList.Remove(item);
                UnityEngineExtends.Destroy(item.parent);

            }

        }

        //设置Item表数据
        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            ItemGroup item = itemGridList[i];
            item.SetGroupValue(reward);
        }
        itemGrid.repositionNow = true;
        itemGrid.onReposition = this.ResizeHeight;
    }

    float startItemGridPosY;

    /// <summary>
    /// With no currency children the item grid rises 100 above its start. Otherwise it drops 100
    /// for each currency row after the first, using integer division. For example, 7 children with
    /// maxPerLine 3 gives (7 - 1) / 3 = 2, so Y = start - 200.
    /// </summary>
    void ResizeHeight()
    {
        if (currencyGrid.children.Count == 0)
        {
            itemGrid.transform.localPosition = Unity.SetY(itemGrid.transform.localPosition, startItemGridPosY + 100);
        }
        else
        {
            itemGrid.transform.localPosition = Unity.SetY(itemGrid.transform.localPosition, startItemGridPosY - (currencyGrid.children.Count - 1) / currencyGrid.maxPerLine * 100);
        }
    }

    void OnGetReward()
    {
        Singleton<MailMgr>.Instance.Send_PickUpMail(sid);
    }
    void OnMoreClick()
    {
        // Each click advances by the viewport's share of the text height, capped at 1. For
        // example, a 200-high panel over 800 of text adds 0.25 per click.
        float scrollValueAdd = panel.height / messageContent.height;
        float nextScrollValue = scrollBar.value + scrollValueAdd;
        scrollBar.value = Mathf.Min(nextScrollValue, 1.0f);

    }
    /// <summary>
    /// Any packet on this channel closes the window; its contents are not read.
    /// </summary>
    void OnPickUpMail(CrystalNetClient.NetworkPacket _packet)
    {
        DoClose();
    }

}
