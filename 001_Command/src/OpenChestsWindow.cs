/*
 * Shows a grid of reward items after a chest-drop effect and offers follow-up buttons to close,
 * use the same bag item again, or draw again. Callers go through GetChests or GetTreausreReward,
 * which fill rewardList, lay out targetPos and set Count, type and the two "again" flags before
 * DoOpen. OnOpen plays the effect, and when it finishes ViewChestsReward spawns and tweens one
 * item per reward. It also starts timers that reveal the buttons once the last tween ends. OnClose
 * destroys the spawned items, stops those timers and clears the flags, so a caller must set up
 * each opening again; OpenFunctionWindow is a separate confirm popup whose button is enabled only
 * when the offered count covers the cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using core;

public class OpenChestsWindow : BaseWindowWrapper<OpenChestsWindow>
{
    UIButton buttonConfirm;
    private List<RewardStruct> rewardList = new List<RewardStruct>();
    Transform rewardGrid;

    /// <summary>
    /// Columns per row in the reward grid; rows grow downward as needed.
    /// </summary>
    int maxCell = 6;

    /// <summary>
    /// Cell spacing in local units, width by height.
    /// </summary>
    Vector2 itemSize = new Vector2(240, 180);

    /// <summary>
    /// One layout slot per reward, filled by GenerateTagetPos and indexed in step with rewardList.
    /// </summary>
    private List<Vector3> targetPos = new List<Vector3>();
    private List<ItemGroup> itemList = new List<ItemGroup>();


    /// <summary>
    /// Stock of the bag item that opened this window; it is set only when that item's use type
    /// allows reuse, and it gates the open-again button.
    /// </summary>
    private int Count;

    UIButton buttonOpenAgain;
    /// <summary>
    /// Only the FightPrize overload of GetChests sets this, and OnClose clears it again.
    /// </summary>
    private bool useOpenAgain;

    UIButton treasureAgain;
    UILabelEx againPrice;
    UILabelEx treasureType;
    private bool useTreasureAgain;

    /// <summary>
    /// Draw kind sent by the draw-again request; it is kept across openings, and only 1 or 10 lets
    /// the draw-again button appear.
    /// </summary>
    private int type = 1;//1单次

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        // EventDelegate.Set replaces earlier handlers instead of adding, so the same click never
        // gets two handlers.
        EventDelegate.Set(buttonConfirm.onClick, DoClose);
        
        buttonOpenAgain = uiPrefab.GetChildControl<UIButton>("Btn_OpenAgain");
        EventDelegate.Set(buttonOpenAgain.onClick, OpenAgain);

        treasureAgain = uiPrefab.GetChildControl<UIButton>("Btn_DrawTen");
        againPrice = uiPrefab.GetChildControl<UILabelEx>("Btn_DrawTen/Lbl_Cost");
        treasureType = uiPrefab.GetChildControl<UILabelEx>("Btn_DrawTen/Lbl_one");
        EventDelegate.Set(treasureAgain.onClick, new EventDelegate.Callback(TreasureAgain));

        rewardGrid = uiPrefab.GetChildControl<Transform>("Anchor");

        subUIPanels.Add(uiPanel);
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // The effect runs for 1.35 seconds; rewards are laid out only after it reports finished.
        var effect = UINormalEffect.BeginEffect(this, "UI_DropChests", uiPrefab, 0f, 1.35f, false);

        EventDelegate.Add(effect.OnFinished, new EventDelegate.Callback(ViewChestsReward));
    }

    protected void OpenAgain()
    {

        // When CheckEquipLimit reports true, the window only closes and no use request is sent.
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            DoClose();
            return;
        }

  
        // Stock is read again because the previous use changed it; the request uses the smaller of
        // stock and the bag window's maximum, e.g. 15 in stock with a maximum of 10 sends 10,
        // while 3 in stock sends 3.
        Count = PluginSingleton<ItemMgr>.Instance.GetItemCount(BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData.ItemID);
        int num;
        int maxNum = BaseWindowWrapper<BagUseWindow>.instance.GetMaxUseNum();
        if (Count >= maxNum)
        {
            num = maxNum;
        }
        else
        {
            num = Count;
        }
        PluginSingleton<ItemMgr>.Instance.Send_UseItem(BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData.ItemID, num);
        DoClose();
    }

    protected void TreasureAgain()
    {
        // Repeats the draw kind stored by GetTreausreReward, then closes.
        PluginSingleton<ActivityMgr>.Instance.Send_C0c97_SubmitTreasureHunt(type);
        DoClose();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        // Clearing Count here means an opening whose bag item fails the use-type check in
        // GetChests starts at 0 and hides open-again.
        Count = 0;
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Each ItemGroup's parent object is destroyed so the next opening starts with an empty
        // grid.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].parent.Destroy();
        }
        
        itemList.Clear();

        // Stopping the reveal timers keeps them from switching buttons on after the window closed
        // before its tweens finished.
        TimerCallBack.StopTimer("ActiveConfirm");
        TimerCallBack.StopTimer("ActiveOpenAgain");
        TimerCallBack.StopTimer("ActiveTreasureAgain");


        useOpenAgain = false;
        useTreasureAgain = false;
    }

   
    void ViewChestsReward()
    {
        float delayTime = 0f;

        UITweener last = null;
        for (int i = 0; i < rewardList.Count; i++)
        {
            RewardStruct data = rewardList[i];
            GameObject item = NGUITools.AddChild(uiPrefab, Singleton<CommonControlMgr>.Instance.PrefabItem);
            ItemGroup itemGroup = new ItemGroup();
            itemGroup.InitGroup(item);
            itemGroup.SetGroupValue(data, false);

            int quality = itemGroup.itemData.quality;

            // Quality 4 and above gets an extra highlight effect on the item.
            if (quality >= 4)
            {
                UIWidgetEffect.BeginEffect(this, "UI_Card_TopArticle", item, false);
            }

            itemGroup.UseItemTips(UIWidget.Pivot.Top);
            itemList.Add(itemGroup);

            // Slots are relative to the grid centre and shifted by the Anchor's local position.
            TweenPosition Tpos = TweenPosition.Begin(item, 0.2f, targetPos[i] + rewardGrid.localPosition);
            TweenAlpha Talpha = TweenAlpha.Begin(item, 0.2f, 1);

            Tpos.ignoreTimeScale = Talpha.ignoreTimeScale = false;
            // Alpha starts at 0 and is reset to it, so the item stays invisible until its delay
            // runs out.
            Talpha.from = 0;
            Talpha.ResetToBeginning();

            Tpos.delay = Talpha.delay = delayTime;
            // Each item starts 0.08 s after the previous one; with 8 rewards the last starts at
            // 0.56 s and ends at 0.76 s, which is when the reveal timers below fire.
            delayTime += 0.08f;

            last = Talpha;
        }

        TimerCallBack.StartTimer("ActiveConfirm", last.delay + last.duration, false, new EventDelegate.Callback(delegate()
        {
            buttonConfirm.gameObject.SetActive(true);
        }));

        // The open-again button needs remaining stock and the flag from the FightPrize overload.
        if (Count > 0 && useOpenAgain)
        {
            TimerCallBack.StartTimer("ActiveOpenAgain", last.delay + last.duration, false, new EventDelegate.Callback(delegate()
            {
                buttonOpenAgain.gameObject.SetActive(true);
            }));
        }

        if (type == 1 || type == 10)
        {
            if (useTreasureAgain)
            {
                TimerCallBack.StartTimer("ActiveTreasureAgain", last.delay + last.duration, false, new EventDelegate.Callback(delegate()
                {
                    treasureAgain.gameObject.SetActive(true);
                }));
            }
        }

        // The rare card view gets the same reward list once the items are laid out.
        BaseWindowWrapper<RareCardViewWindow>.instance.OpenRareCardView(rewardList);
    }

    void GenerateTagetPos()
    {
        // Row-major layout centred on the origin: with 8 rewards, indices 0–5 fill row 0 and 6–7
        // row 1, so maxX is 5 and maxY 1; offsets 600 and -90 move item 0 from (0,0) to (-600,90)
        // and item 6 to (-600,-90), so full rows are centred and a short last row stays
        // left-aligned.
        targetPos.Clear();
        int maxX = 0;
        int maxY = 0;
        for (int i = 0; i < rewardList.Count; i++)
        {
            int x = i % maxCell;
            int y = i / maxCell;

            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);

            targetPos.Add(new Vector3(itemSize.x * x, -itemSize.y * y, 0));
        }

        float halfOffsetX = maxX * itemSize.x / 2;
        float halfOffsetY = -maxY * itemSize.y / 2;

        for (int i = 0; i < targetPos.Count; i++)
        {
            targetPos[i] -= new Vector3(halfOffsetX, halfOffsetY, 0);
        }
    }

    public void GetChests(List<FightPrize.data> _prizeList, EventDelegate.Callback _closeCall, bool _useOpenAgain = false)
    {
        // Turns prize data into reward structs and records whether open-again applies, then
        // continues as the RewardStruct overload.
        List<RewardStruct> rewards = RefReward.GetRewardList(_prizeList);
        useOpenAgain = _useOpenAgain;
        GetChests(rewards, _closeCall);
    }

    public void GetTreausreReward(List<RewardStruct> _prizeList, EventDelegate.Callback _closeCall, int _type)
    {
        int spendValue = 0;
        // Type 1 is a single draw: the currency icon is hidden while free draws remain, and the
        // label then shows the free count instead of the price; any other type shows the ten-draw
        // price with the icon.
        if (_type == 1)
        {
            treasureType.text = "$Win_ActivitySearch_DrawOnce";
            spendValue = PluginSingleton<GeneralDefine>.Instance.TreasyreOnceCost;
            againPrice.GetChildControl<UISprite>("Spt_Icon").enabled = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum <= 0;
            if (PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum > 0)
            {
                againPrice.text = GameMessage.GetLang("$Win_Divination_Free", PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum);
            }
            else
            {
                againPrice.text = PluginSingleton<GeneralDefine>.Instance.TreasyreOnceCost.ToString();
            }
        }
        else
        {
            againPrice.GetChildControl<UISprite>("Spt_Icon").enabled = true;
            treasureType.text = "$Win_ActivitySearch_DrawTen";
            spendValue = PluginSingleton<GeneralDefine>.Instance.TreasyreTenCost;
            againPrice.text = spendValue.ToString();
        }
        type = _type;

        // Draw-again is offered only if the diamond currency check for spendValue passes at setup
        // time.
        useTreasureAgain = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_DIAMOND, spendValue, false);

        GetChests(_prizeList, _closeCall);
    }

    public void GetChests(List<RewardStruct> _prizeList, EventDelegate.Callback _closeCall)
    {
        //此界面没有奖励过来则什么都不弹
        if (_prizeList.Count <= 0)
        {
            if (_closeCall != null)
            {
                // The close callback still runs, so the caller's flow goes on even though nothing
                // is shown.
                _closeCall();
            }
            return;
        }

        // Added as one-shot, so the callback runs on the next close only.
        EventDelegate.Add(OnCloseCallBack, _closeCall, true);

        //为了不修改策划数据格式在前端做拷贝
        rewardList = new List<RewardStruct>(_prizeList);
        // The layout is rebuilt here because ViewChestsReward reads targetPos by reward index.
        GenerateTagetPos();

        // The buttons stay hidden until the reveal timers in ViewChestsReward switch them on.
        buttonConfirm.gameObject.SetActive(false);
        buttonOpenAgain.gameObject.SetActive(false);
        treasureAgain.gameObject.SetActive(false);
        //对类型进行判断，允许物品被再次使用
        if (BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData != null)
        {
            // Count is set only for gift, box, random-open and random-property use types;
            // otherwise it keeps the 0 left by OnPreClose.
            RefItem refItem = RefItem.GetRefItem(BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData.ItemID);
            if (refItem.ItemUseType == ItemUseType.ItemUseType_GetGift || refItem.ItemUseType == ItemUseType.ItemUseType_TreasureBox
                || refItem.ItemUseType == ItemUseType.ItemUseType_OpenRandom|| refItem.ItemUseType == ItemUseType.ItemUseType_WashRandomProperty
                || refItem.ItemUseType == ItemUseType.ItemUseType_ReBuildRandomProperty|| refItem.ItemUseType == ItemUseType.ItemUseType_ReplaceRandomProperty)
            {
                Count = PluginSingleton<ItemMgr>.Instance.GetItemCount(BaseWindowWrapper<BagUseWindow>.instance.GetUseItem().itemData.ItemID);
            }
        }
        DoOpen();
    }
}

/// <summary>
/// Confirm popup with a title and a cost; callers fill it in and open it through OpenFunctionTips.
/// </summary>
public class OpenFunctionWindow : BaseWindowWrapper<OpenFunctionWindow>
{
    UIButton open;
    UILabelEx cost;
    UILabelEx title;
    EventDelegate.Callback confirm;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        open = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        EventDelegate.Add(open.onClick, Confirm);
        cost = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost");
        title = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void Confirm()
    {
        // The window closes before confirm is called, so it is already closing when the callback
        // runs.
        DoClose();

        if (confirm != null)
        {
            confirm();
        }
    }

    public void OpenFunctionTips(int _cost,int _count,string _title,EventDelegate.Callback _call)
    {
        title.text = _title;
        cost.text =_cost.ToString();

        // The button is clickable only when the count covers the cost, e.g. cost 50 with 30 held
        // disables it and 50 held enables it.
        open.isEnabled = _count >= _cost;

        // The callback is replaced on every call, so only the latest caller is notified.
        confirm = _call;

        DoOpen();
    }

}
