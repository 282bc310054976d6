/*
 * Shows a prompt with a message, up to two buttons, and either a currency amount or one item
 * reward. Callers set the reward with SetCurreny or SetItemReward, then call an OpenAndShowTooltip
 * overload. That overload rebinds both buttons so each one closes the window and queues its
 * callback as a one-shot close callback. The overload that takes button text also relabels the
 * buttons. OnClose restores the labels captured at initialisation, so custom button text lasts for
 * one showing only.
 */
using UnityEngine;

/// <summary>
/// 物品选择提示窗口
/// </summary>
public class SelectedItemTipWindow : BaseWindowWrapper<SelectedItemTipWindow> 
{

    #region member

    UIGrid buttonGrid;
    UIButtonEx leftBtn;
    UIButtonEx rightBtn;

    UILabelEx lblTip;
    UILabelEx lblGoldNum;

    GameObject goldGo;
    GameObject rewardGo;

    string orig_leftContent;
    string orig_rightContent;

    BagItemGroup rewardGroup;

    #endregion
    #region system function

    public SelectedItemTipWindow()
    {

    }

    protected override void OnInitUIControlLogic()
    {
        buttonGrid = uiPrefab.GetChildControl<UIGrid>("Grid_Btn");
        leftBtn = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/1Button_Cancel");
        rightBtn = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/2Button_Accept");
        lblTip = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Lbl_Tip");
        rewardGo = uiPrefab.GetChildControl<Transform>("Container_Reward/Prefab_Reward").gameObject;
        goldGo = uiPrefab.GetChildControl<Transform>("Container_Reward/Prefab_Currency").gameObject;
        lblGoldNum = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Prefab_Currency/Lbl_Num");

        // The default handlers only close the window, and OpenAndShowTooltip replaces them on
        // every showing.
        EventDelegate.Set(leftBtn.onClick, DoClose);
        EventDelegate.Set(rightBtn.onClick, DoClose);
       
        // Button labels as authored in the prefab, kept so OnClose can undo per-call text.
        orig_leftContent = leftBtn.content.text;
        orig_rightContent = rightBtn.content.text;

        rewardGroup = new BagItemGroup();
        rewardGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Reward/Prefab_Reward").gameObject);
        rewardGroup.Clear();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        //添加按键监控:手机返回键按下事件
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        //移除监控：手机返回键监控事件
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // The depth is set on every opening, after the base open logic runs.
        this.Depth = 1;
    }

    protected override void OnClose()
    {
        base.OnClose();

        leftBtn.content.text = orig_leftContent;
        rightBtn.content.text = orig_rightContent;
    }

    #endregion

    #region custom function

    /// <summary>
    /// 打开和显示提示窗口
    /// </summary>
    /// <param name="_content">内容</param>
    /// <param name="_call_left">关闭左边（取消）按钮回调</param>
    /// <param name="_call_right">关闭右边（确认）按钮回调</param>
    public void OpenAndShowTooltip(string _content, EventDelegate.Callback _call_left = null, EventDelegate.Callback _call_right = null)
    {
        if (lblTip != null)
        {
 
            lblTip.text = _content;
        }
        
        // The left button appears only when a left callback is given. The right button is always
        // shown.
        leftBtn.gameObject.SetActive(_call_left != null);

        EventDelegate.Set(leftBtn.onClick,
            () =>
            {
                // The window is closed first. The callback is then added to OnCloseCallBack as
                // one-shot, so it is removed after it runs once.
                DoClose();

                if (_call_left != null)
                {
                    EventDelegate.Add(OnCloseCallBack, _call_left, true);
                }
            });
        EventDelegate.Set(rightBtn.onClick,
            () =>
            {
                DoClose();

                if (_call_right != null)
                {
                    EventDelegate.Add(OnCloseCallBack, _call_right, true);
                }
            });

        // The grid is laid out again so the visible buttons are rearranged when the left one is
        // hidden.
        buttonGrid.repositionNow = true;
        DoOpen();
    }

    /// <summary>
    /// 打开和显示提示窗口
    /// </summary>
    /// <param name="_content">内容</param>
    /// <param name="_btnText_left">左边按钮文本</param>
    /// <param name="_btnText_right">右边按钮文本</param>
    /// <param name="_call_left">关闭左边（取消）按钮回调</param>
    /// <param name="_call_right">关闭右边（确认）按钮回调</param>
    public void OpenAndShowTooltip(string _content, string _btnText_left, string _btnText_right, EventDelegate.Callback _call_left = null, EventDelegate.Callback _call_right = null)
    {
          
        // Null or empty text leaves the button's current label in place.
        if (!string.IsNullOrEmpty(_btnText_left))
        {
            leftBtn.content.text = _btnText_left;
        }

        if (!string.IsNullOrEmpty(_btnText_right))
        {
            rightBtn.content.text = _btnText_right;
        }

        this.OpenAndShowTooltip(_content, _call_left, _call_right);
    }

    /// <summary>
    /// 设置显示元宝
    /// </summary>
    /// <param name="_num"></param>
    public void SetCurreny(int _num)
    {
        // Currency and item displays are exclusive, so the setter called last wins. Neither setter
        // is undone in OnClose.
        rewardGo.gameObject.SetActive(false);
        goldGo.gameObject.SetActive(true);
        lblGoldNum.text = _num.ToString();
    }

    /// <summary>
    /// 设置显示道具
    /// </summary>
    /// <param name="_rs"></param>
    public void SetItemReward(RewardStruct _rs)
    {
        rewardGo.gameObject.SetActive(true);
        goldGo.gameObject.SetActive(false);
        // The item is shown through the same group that was cleared at initialisation, with false
        // passed as its second argument.
        rewardGroup.SetData(_rs, false);
    }

    #endregion
}
