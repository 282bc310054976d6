// Stand-in for the NGUI toolkit: UIProgressBar, a 0..1 value shown by a foreground widget.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    // The bar whose onChange list is running.
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set
        {
            mFG = value;
            ForceUpdate();
        }
    }

    // Setting a new value redraws the bar and, while the bar is active, runs onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            ForceUpdate();
            if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange)) Notify();
        }
    }

    public float alpha
    {
        get { return mFG != null ? mFG.alpha : 1f; }
        set { if (mFG != null) mFG.alpha = value; }
    }

    // NGUI reports the starting value to onChange once the bar starts.
    protected void Start()
    {
        ForceUpdate();
        if (current == null && EventDelegate.IsValid(onChange)) Notify();
    }

    void Notify()
    {
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = null;
        }
    }

    // A filled foreground shows the value as its fill amount.
    void ForceUpdate()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
    }
}
