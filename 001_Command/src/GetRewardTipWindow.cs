/*
 * Shows one reward briefly. OpenWindow restarts the position tween on the Reward node, and the
 * window closes itself when that tween finishes. SetData shows either the plain slot or the
 * multiplied slot, with a multiplier label and effect. Closing hides both slots and sends
 * CloseAward with the slot index given to OpenWindow.
 */
using UnityEngine;

using c2g;

using core;


/// <summary>
/// 获取奖励提示窗口
/// Message 为奖励位置， 0-4
/// </summary>
public class GetRewardTipWindow : BaseWindowWrapper<GetRewardTipWindow>
{
    GameObject rewardMutiGO;
    GameObject rewardGo;
    GameObject effect;
    UILabelEx lblMuti;
    TweenPosition tween;
    /// <summary>
    /// Slot index passed in OpenWindow and echoed back in the CloseAward message.
    /// </summary>
    int index;

    BagItemGroup reward = new BagItemGroup();
    BagItemGroup rewardMuti = new BagItemGroup();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        rewardMutiGO = uiPrefab.GetChildControl<Transform>("Reward/Prefab_RewardMuti").gameObject;
        rewardMuti.InitGroup(rewardMutiGO);

        rewardGo = uiPrefab.GetChildControl<Transform>("Reward/Prefab_Reward").gameObject;
        reward.InitGroup(rewardGo);

        lblMuti = uiPrefab.GetChildControl<UILabelEx>("Reward/Prefab_RewardMuti/Lbl_Muti");
        effect = uiPrefab.GetChildControl<Transform>("Effect").gameObject;
        tween = uiPrefab.GetChildControl<TweenPosition>("Reward");

        // The window closes itself when the Reward tween finishes.
        EventDelegate.Add(tween.onFinished, DoClose);

        // At this point index still holds its default 0, so a CloseAward message with 0 is sent.
        ClearUI();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OpenWindow(int _index)
    {
        // The tween is reset and restarted before Open, so each opening plays the full animation.
        UnityEngineExtends.ResetTween(tween.gameObject, true);
        UnityEngineExtends.BeginTween(tween.gameObject, true, true);
        index = _index;
        Open();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        ClearUI();
    }

    /// <summary>
    /// 清空界面
    /// </summary>
    void ClearUI()
    {
        rewardGo.SetActive(false);
        rewardMutiGO.SetActive(false);
        // Sent on every close, so the owner of slot index learns the tip is gone.
        WinMsg.SendMsg(WinMsgType.CloseAward, index);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(RewardStruct _reward, int _Muti = 0)
    {
        // 0 selects the plain slot. Any other value, such as 2, shows the multiplied slot with "X
        // 2". Neither path hides the other slot; ClearUI at close hides both.
        if (_Muti == 0)
        {
            rewardGo.SetActive(true);
            reward.SetData(_reward);
        }
        else
        {
            rewardMutiGO.SetActive(true);
            rewardMuti.SetData(_reward);
            rewardMuti.SetMultiple(_Muti);
            lblMuti.text = "X " + _Muti;
            UIWidgetEffect.BeginEffect(this, "UI_GetDoubleLight", effect);
        }
    }
}
