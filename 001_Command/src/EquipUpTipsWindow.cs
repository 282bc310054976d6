/*
 * Queues short text tips and shows them one at a time, at most one every half second, as either a
 * popping label or a green label that flies up. AddLabelTips appends tips and opens the window if
 * it is not open. Update is hooked to the WindowManager update event between OnPreOpen and
 * OnPreClose, and takes the head of the queue whenever the timer runs out. Each shown tip is a
 * clone of a hidden template under a lazily created parent, and it destroys itself after its
 * tweens end. Closing destroys that parent and drops any queued tips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityUtility;

public class EquipUpTipsWindow : BaseWindowWrapper<EquipUpTipsWindow>
{
    private GameObject tipParent;
    /// <summary>
    /// 前置label作为模板
    /// </summary>
    private GameObject lbllevelTip;
    /// <summary>
    /// 飘升Label作为模板
    /// </summary>
    private GameObject lblfadeTip;
    private List<Tip> tips = new List<Tip>();
    /// <summary>
    /// Minimum gap in seconds between two shown tips.
    /// </summary>
    private float intervalTime = 0.5f;

    /// <summary>
    /// Counts down every update and is reset to intervalTime only when a tip is shown, so after a
    /// quiet spell it is already at or below zero and the next tip appears on the next update.
    /// </summary>
    private float currentTime;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        this.sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lbllevelTip = uiPrefab.GetChildControl<Transform>("Lbl_up").gameObject;
        // Templates stay hidden; only the clones made in ShowTip are activated.
        lbllevelTip.SetActive(false);
        lblfadeTip = uiPrefab.GetChildControl<Transform>("Lbl_FateTips").gameObject;
        lblfadeTip.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(WindowManager.Instance.onUpdate, Update);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, Update);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Depth = depthInfo.TopMost;
    }

    protected override void OnClose()
    {
        base.OnClose();
        ClearTipImmediate();
    }

    public void Update()
    {
        currentTime -= RealTime.deltaTime;
        // Tips are handled first in, first out, e.g. three tips added together appear at about 0,
        // 0.5 and 1.0 seconds.
        if (tips.Count > 0 && currentTime <= 0)
        {
            Tip tip = tips[0];
            ShowTip(tip);
            currentTime = intervalTime;
            tips.RemoveAt(0);
        }
    }

    /// <summary>
    /// The clone lives as long as its longest tween (delay plus duration). For example, an alpha
    /// tween of 0.2 + 0.5 and a scale tween of 0 + 0.8 give 0.8 seconds. In FlyUp the starting 1.5
    /// is overwritten by that maximum, which is 0 when neither tween component is present.
    /// </summary>
    private void ShowTip(Tip _tip)
    {
        if (tipParent == null)
        {
            tipParent = NGUITools.AddChild(uiPrefab);
            tipParent.name = "TipParent";
        }
        GameObject tipobj = null;
        float tweenTime = 0f;
        switch (_tip.moveType)
        {
            case MoveType.Pop:
                tipobj = NGUITools.AddChild(tipParent, lbllevelTip);
                tipobj.SetActive(true);
                tipobj.transform.localPosition = lbllevelTip.transform.localPosition;
                float t1 = 0f;
                float t2 = 0f;
                TweenAlpha alpha = tipobj.GetComponent<TweenAlpha>();
                if (alpha != null)
                {
                    alpha.PlayForward();
                    t1 = alpha.delay + alpha.duration;
                }
                TweenScale scale = tipobj.GetComponent<TweenScale>();
                if (scale != null)
                {
                    scale.PlayForward();
                    t2 = scale.delay + scale.duration;
                }
                tweenTime = Mathf.Max(t1, t2);
                break;
            case MoveType.FlyUp:
                tweenTime = 1.5f;
                tipobj = NGUITools.AddChild(tipParent, lblfadeTip);
                tipobj.SetActive(true);
                tipobj.transform.localPosition = lblfadeTip.transform.localPosition;
                tipobj.ResetTween(true);
                tipobj.BeginTween(true, true);
                float t3 = 0f;
                float t4 = 0f;
                TweenAlpha alpha1 = tipobj.GetComponent<TweenAlpha>();
                if (alpha1 != null)
                {
                    t3 = alpha1.delay + alpha1.duration;
                }
                TweenPosition tp = tipobj.GetComponent<TweenPosition>();
                if (tp != null)
                {
                    t4 = tp.delay + tp.duration;
                }
                tweenTime = Mathf.Max(t3, t4);
                break;
            default:
                break;
        }
        // Includes inactive child labels, so every label in the clone gets the tip text.
        UILabelEx[] labels = tipobj.GetComponentsInChildren<UILabelEx>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = _tip.content;
            if (_tip.moveType == MoveType.FlyUp)
            {
                labels[i].color = Color.green;
            }
        }
        tipobj.Destroy(tweenTime);
    }

    /// <summary>
    /// Null or empty input is ignored; otherwise each string becomes one queued tip of the given
    /// type.
    /// </summary>
    public void AddLabelTips(MoveType _type, params string[] _tips)
    {
        if (_tips == null || _tips.Length <= 0)
        {
            return;
        }
        for (int i = 0; i < _tips.Length; i++)
        {
            Tip tip = new Tip(_tips[i], _type);
            tips.Add(tip);
        }
        if (tips.Count > 0 && !hasOpen)
        {
            DoOpen();
        }
    }
    /// <summary>
    /// Destroys all clones currently on screen at once and empties the queue; the parent is
    /// recreated by the next ShowTip.
    /// </summary>
    public void ClearTipImmediate()
    {
        if (null != tipParent)
            tipParent.DestroyImmediate();
        tips.Clear();
    }

    public enum MoveType
    {
        Pop,
        FlyUp,
    }

    public class Tip
    {
        public string content;
        public MoveType moveType;
        public Tip(string _content, MoveType _moveType)
        {
            this.content = _content;
            this.moveType = _moveType;
        }
    }
}
