/*
 * Queues fate tips and plays them one at a time. Adding a tip opens the window if it is closed,
 * and OnOpen shows the first tip. Each finished tween shows the next, until the queue is empty and
 * the window closes. OnClose drops any tips still queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FateTipWindow : BaseWindowWrapper<FateTipWindow>
{
    UITweener tween;
    UILabelEx fateName;
    UILabelEx fateDetail;

    Queue<Tips> tips = new Queue<Tips>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        tween = uiPrefab.GetChildControl<UITweener>("Container_FateTip");
        fateName = uiPrefab.GetChildControl<UILabelEx>("Container_FateTip/Lbl_FateName");
        fateDetail = uiPrefab.GetChildControl<UILabelEx>("Container_FateTip/Lbl_FateEffect");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }
    protected override void OnOpen()
    {
        base.OnOpen();

        DequeueTip();
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
    }
    protected override void OnClose()
    {
        base.OnClose();

        tips.Clear();
    }

    void DequeueTip()
    {
        if(tips.Count > 0)
        {
            Tips tip = tips.Dequeue();
            fateName.text = tip.name;
            fateDetail.text = tip.detail;

            tween.ResetToBeginning();
            tween.PlayForward();

            // Registered one-shot, so each play adds exactly one callback, and that callback
            // chains to the next tip.
            EventDelegate.Add(tween.onFinished, DequeueTip, true);
        }
        else
        {
            DoClose();
        }
    }

    public void AddTips(string _name, string _detail)
    {
        // 按名字去除重复
        foreach (Tips tip in tips)
        {
            // Only tips still waiting are compared; the one on screen was already dequeued.
            if (tip.name.Equals(_name))
                return;
        }

        Tips newTips = new Tips(_name, _detail);
        tips.Enqueue(newTips);

        if (!hasOpen)
        {
            DoOpen();
        }
    }

    /// <summary>
    /// Same as AddTips but without the name check, so repeated names are all shown.
    /// </summary>
    public void AddSuccessiveTip(string _name, string _detail)
    {
        Tips newTips = new Tips(_name, _detail);
        tips.Enqueue(newTips);

        if (!hasOpen)
        {
            DoOpen();
        }
    }

    public class Tips
    {
        public string name;
        public string detail;

        public Tips(string _name, string _detail)
        {
            name = _name;
            detail = _detail;
        }
    }
}
