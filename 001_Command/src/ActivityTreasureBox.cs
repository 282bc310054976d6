/*
 * Drives a reward window that shows eight reward slots, found by path as Reward/Reward1 to
 * Reward/Reward8, with each slot wrapped in a TreasureRewardProxy built once at init.
 * RefreshWindow hides every slot, then fills as many as the reward list in TreasureKingMgr allows,
 * and enables the claim button from the manager's HasReward. RefreshWindow runs when the window
 * opens and whenever the activity panel packet arrives. That packet handler is registered in
 * OnPreOpen and removed in OnPreClose, so it only fires while the window is open. Each proxy picks
 * its marker sprites and highlight effect from the reward's state and the manager's current score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CrystalNetClient;

public class ActivityTreasureReward : BaseWindowWrapper<ActivityTreasureReward>
{
    UIButton btnGetReward;
    UIButton btnClose;
    /// <summary>
    /// Slot count looked up at init; the prefab must contain Reward1 up to this number, and the
    /// last-slot effect in RefreshWindow needs at least one slot.
    /// </summary>
    int maxUINum = 8;

    List<TreasureRewardProxy> rewardProxyList = new List<TreasureRewardProxy>();

    protected override void OnInitUIControlLogic()
    {
        btnGetReward = uiPrefab.GetChildControl<UIButton>("Btn_Signup");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");

        EventDelegate.Set(btnGetReward.onClick, OnGetRewardClick);
        EventDelegate.Set(btnClose.onClick, DoClose);

        // Clearing first keeps a repeated init from appending a second set of proxies.
        rewardProxyList.Clear();
        for (int i = 1; i <= maxUINum; ++i)
        {
            GameObject go = uiPrefab.GetChildControl<Transform>("Reward/Reward" + i).gameObject;
            TreasureRewardProxy rewardProxy = new TreasureRewardProxy();
            rewardProxy.InitGroup(go);
            rewardProxyList.Add(rewardProxy);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        ProtolHandler.Instance.RegisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_TREASURE.SC_TREASUREKING_ACTIVITY_PANEL, OnTreasureActivityPanel);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        ProtolHandler.Instance.UnregisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_TREASURE.SC_TREASUREKING_ACTIVITY_PANEL, OnTreasureActivityPanel);
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWindow();
    }

	// 刷新信息
	void RefreshWindow()
	{
        // Every slot is hidden first, which also stops its effect, so with 5 rewards slots 6 to 8
        // stay hidden.
        for (int i = 0; i < rewardProxyList.Count; ++i)
        {
            TreasureRewardProxy rewardProxy = rewardProxyList[i];
            rewardProxy.Show(false);
        }

        // Taking the smaller count keeps both indexes in range; rewards past the eighth are not
        // shown.
        int min = Mathf.Min(rewardProxyList.Count, PluginSingleton<TreasureKingMgr>.Instance.rewardList.Count);
        for (int i = 0; i < min; ++i)
        {
            TreasureRewardProxy rewardProxy = rewardProxyList[i];
            rewardProxy.Show(true);

            core.UniformItem.data info = PluginSingleton<TreasureKingMgr>.Instance.rewardList[i];
            rewardProxy.SetData(info, this);
        }
        // 刷新领取按钮是否可用
        btnGetReward.isEnabled = PluginSingleton<TreasureKingMgr>.Instance.HasReward();
        // 描绘最后一个特效
        UIWidgetEffect.BeginEffect(this, "UI_Kingtreasure_7", rewardProxyList[rewardProxyList.Count - 1].parent, true);
	}

    void OnGetRewardClick()
    {
        // Only sends the request; the slots and button update later, when the panel packet reaches
        // OnTreasureActivityPanel.
        PluginSingleton<TreasureKingMgr>.Instance.SendTreasureGetReward();
    }

    /// <summary>
    /// The packet body is not read; RefreshWindow rebuilds everything from the manager's state.
    /// </summary>
    void OnTreasureActivityPanel(NetworkPacket _msg)
    {
        RefreshWindow();
    }

    public void PlayMaxScoreRewardEffect()
    {
        // 最大积分刷新特效
        UINormalEffect.BeginEffect(this, "UI_Kingtreasure_9", rewardProxyList[0].parent, 0, 3, true);
    }


}


/// <summary>
/// Wraps one reward slot, adding a not-reached sprite, a has-get sprite and a score label on top of
/// the ItemGroup item display.
/// </summary>
public class TreasureRewardProxy : ItemGroup
{
    UISprite sptNoReach;
    UISprite sptHasGet;
    UILabel lblScore;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        sptNoReach = parent.GetChildControl<UISprite>("Spt_No");
        sptHasGet = parent.GetChildControl<UISprite>("Spt_Sure");
        lblScore = parent.GetChildControl<UILabel>("Lbl_Treasure");
        useItemTips = true;
        pivot = UIWidget.Pivot.Top;
    }

    public void SetData(core.UniformItem.data info, BaseWindow window)
    {
        // An unknown item ID returns early, leaving the slot's markers, effect and label as they
        // were from the previous SetData.
        RefUniformItem refItem = RefUniformItem.GetRef(info.itemID);
        if (refItem == null)
            return;
        
        SetGroupValue(refItem.ItemType, refItem.ItemID, info.count, false);

        // State 1 shows the has-get sprite. The not-reached sprite needs state 0 and a current
        // score below the reward's score. For example, with a reward score of 80 and a current
        // score of 50 it shows, and with 120 it stays hidden.
        sptHasGet.gameObject.SetActive(info.state == 1);
        sptNoReach.gameObject.SetActive(info.state == 0 && PluginSingleton<TreasureKingMgr>.Instance.curScore < info.score);
        sptHasGet.type = isChip ? (UIBasicSprite.Type)6 : UIBasicSprite.Type.Sliced;

        // This is the same state 0 test, but with the score reached. Then the surround effect
        // plays, and in every other case it is stopped so it does not linger.
        if (info.state == 0 && PluginSingleton<TreasureKingMgr>.Instance.curScore >= info.score)
        {
            // 在底图上描绘选中效果
            PlayEffect(window, "UI_Surround_1");
        }
        else
        {
            StopEffect();
        }

        // The label is the score followed by the localized name, such as 500 and the name. When
        // addUISpace is set, it is overwritten with a space between them.
        lblScore.text = info.score + GameMessage.GetLang("TreasureName");
        if(PluginSingleton<VersionMgr>.Instance.addUISpace)
            lblScore.text = info.score + " " + GameMessage.GetLang("TreasureName");
    }

    // 显示界面
    public void Show(bool isShow)
    {
        parent.gameObject.SetActive(isShow);
        if(isShow == false) 
        {
            // A hidden slot also drops its effect, so the effect does not stay on an inactive
            // slot.
            StopEffect();
        }
    }

    /// <summary>
    /// Attaches the effect to the slot's root object and scales it by _scale, which defaults to 1.
    /// </summary>
    public override void PlayEffect(BaseWindow window, string _effectName, float _scale = 1)
    {
        UIWidgetEffect effect = UIWidgetEffect.BeginEffect(window, _effectName, parent, true);
        effect.ScaleEffect(_scale);
    }
}
