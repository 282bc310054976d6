/*
 * Shows a limited-time gift: the claim period, up to four reward slots and a claim button, all
 * read from ActivityMgr.limitGetInfo. The slots are existing children of the prefab, bound once in
 * OnInitUIControlLogic, not clones. Refresh sets the button and done mark from the status, then
 * fills the slots and starts rare-item effects, which OnPreClose stops. A claim sends a request
 * and disables the button; either registered reply just calls Refresh, which sets the button again
 * from the current status.
 */
using UnityEngine;
using c2g;
using core;

public class ActivityLimitGift : ActivitySubWindow
{
    UILabelEx lblTime;
    UIButtonEx btnGet;
    UISprite sptGetDone;
    /// <summary>
    /// Fixed slots Prefab_Reward1 to Prefab_Reward4. Their count limits how many gift items can be
    /// shown.
    /// </summary>
    ItemGroupEx[] rwdGroupList = new ItemGroupEx[4];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        btnGet = uiPrefab.GetChildControl<UIButtonEx>("Btn_Go");
        EventDelegate.Set(btnGet.onClick, OnGetReward);
        sptGetDone = uiPrefab.GetChildControl<UISprite>("Spt_GetDone");
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");

        for (int i = 0; i < rwdGroupList.Length; i++)
        {
            rwdGroupList[i] = new ItemGroupEx();
            string path = string.Format("UISv_Reward/Panel/UIGrid/Prefab_Reward{0}", i + 1);
            rwdGroupList[i].InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>(path).gameObject);
        }

        subUIPanels.Add(rewardPanel);
    }

    //-----------------------------------------------------------------
    // 频道功能
    //-----------------------------------------------------------------
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        //----------NetMessage注册----------

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x53, S0c53_AcceptSignPrize);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x54, S0c54_SignPrizePannel);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        //--------NetMessage反注册--------
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x53, S0c53_AcceptSignPrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x54, S0c54_SignPrizePannel);

        // Stops the effects that SetRareEffect started during Refresh so they do not outlive the
        // open window.
        for (int i = 0; i < rwdGroupList.Length; i++)
        {
            rwdGroupList[i].StopEffect();
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        LimitGetInfo info = PluginSingleton<ActivityMgr>.Instance.limitGetInfo;
        // Complete hides the button and shows the done mark. Enable leaves the button clickable,
        // and any other status shows it disabled.
        btnGet.gameObject.SetActive(info.status != FetchStatus.FetchStatus_Complete);
        btnGet.isEnabled = info.status == FetchStatus.FetchStatus_Enable;
        sptGetDone.gameObject.SetActive(info.status == FetchStatus.FetchStatus_Complete);
        // The label receives month, day and hour of the start, then the same three fields of the
        // end, six arguments in that order.
        lblTime.text = GameMessage.GetLang("$Win_Act_Time", info.rewardGetBegin.Month, info.rewardGetBegin.Day, info.rewardGetBegin.Hour,
                                                            info.rewardGetEnd.Month, info.rewardGetEnd.Day, info.rewardGetEnd.Hour);

        RefreshRwdList();
    }

    private void RefreshRwdList()
    {
        var rwdList = PluginSingleton<ActivityMgr>.Instance.limitGetInfo.itemList;

        // Bounded by the four slots: items beyond the fourth are not shown.
        for (int i = 0; i < rwdList.Count && i < rwdGroupList.Length; i++)
        {
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(rwdList[i]);
            rwdGroupList[i].SetRareEffect(this);
            rwdGroupList[i].UseItemTips(UIWidget.Pivot.Bottom);
            // Each slot's claimed tag follows the single gift-wide status, not a per-item state.
            rwdGroupList[i].SetTagStatus(PluginSingleton<ActivityMgr>.Instance.limitGetInfo.status == FetchStatus.FetchStatus_Complete);
        }

        // Hides slots after the last item. With four or more items this loop does not run.
        for (int i = rwdList.Count; i < rwdGroupList.Length; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }
    }

    //-----------------------------------------------------------------
    // 按钮事件
    //-----------------------------------------------------------------
    private void OnGetReward()
    {
        LimitGetInfo info = PluginSingleton<ActivityMgr>.Instance.limitGetInfo;

        // Any status other than Enable ignores the click.
        if (info.status == FetchStatus.FetchStatus_Enable)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c53_AcceptSignPrize();
            // Disabling at once blocks repeat clicks until a reply triggers Refresh, which sets
            // isEnabled from the new status.
            btnGet.isEnabled = false;
        }
    }

    /// <summary>
    /// Redraws on any reply without checking its result, so the view always reflects limitGetInfo
    /// as it is now.
    /// </summary>
    void S0c53_AcceptSignPrize(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    void S0c54_SignPrizePannel(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }
}
