/*
 * Shows centered fading text tips one at a time from a queue. AddFadeTips queues the tips and
 * opens the window. UpdateTips runs on WindowManager's update event and counts down with real
 * time; each time the countdown reaches zero it shows the next tip and resets the countdown to
 * intervalTime. ShowTip clones the hidden template label, tweens it, destroys it after 1.5 seconds
 * and starts the named timer whose callback closes the window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面中间渐隐提示，有一个加入等待渐隐提示的功能，后连续加入的等待提示需要等上一个弹窗结束后，间隔一小段时间再自动弹出
/// </summary>
public class CenterTipsWindow : BaseWindowWrapper<CenterTipsWindow>
{
    // 渐隐提示的功能
    GameObject fadeTip;
    // 距离弹出下一个提示的剩余时间
    float currentTime = 0f;
    // 未弹出的提示窗口
    Queue<Tips> tips = new Queue<Tips>();
    /// <summary>
    /// Gap in seconds between two tips; currentTime starts at 0, so the first queued tip appears on
    /// the next update.
    /// </summary>
    float intervalTime = 0.5f;


    protected override void OnInitCfg()
    {
        base.OnInitCfg();

        sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        fadeTip = uiPrefab.GetChildControl<Transform>("Lbl_FateTips").gameObject;
        // The template stays hidden; only the clones made in ShowTip are shown.
        fadeTip.SetActive(false);

        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateTips);
    }

    protected override void OnFiniEvent()
    {
        base.OnFiniEvent();

        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateTips);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        Depth = 1;
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Tips not yet shown are dropped when the window closes.
        tips.Clear();
    }

    void UpdateTips()
    {
        currentTime -= RealTime.deltaTime;
        if (tips.Count > 0 && currentTime <= 0f)
        {
            Tips temp = tips.Dequeue();
            ShowTip(temp);
            currentTime = intervalTime;
        }
    }
    void ShowTip(Tips _tip)
    {
        GameObject newObj = NGUITools.AddChild(uiPrefab, fadeTip);
        if (newObj != null)
        {
            newObj.SetActive(true);
            UnityEngineExtends.ResetTween(newObj, true);
            UnityEngineExtends.BeginTween(newObj, true, true);

            UILabelEx[] labels = newObj.GetComponentsInChildren<UILabelEx>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].text = _tip.content;
                labels[i].color = _tip.color;
            }
            newObj.Destroy(1.5f);
        }
        TimerCallBack.StartTimer("centerTipClose", 1.5f, true, true, OnCloseWindow);
    }

    void OnCloseWindow()
    {
        TimerCallBack.StopTimer("centerTipClose");
        DoClose();
    }

    // 加入显示队列
    public void AddFadeTips(Color _colors, params string[] _tips)
    {
        if (_tips == null || _tips.Length == 0)
        {
            return;
        }
        for (int i = 0; i < _tips.Length; i++)
        {
            Tips newTips = new Tips(_tips[i], _colors);
            tips.Enqueue(newTips);
        }
        if (!hasOpen)
        {
            DoOpen();
        }
    }



    public class Tips
    {
        public string content;
        public Color color;
        public Tips(string _text, Color _color)
        {
            this.content = _text;
            this.color = _color;
        }
    }
}
