// Stand-in for the NGUI toolkit: UIToggle, an on/off control; toggles of one group are exclusive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    // Enabled toggles; a toggle switched on clears the others of its group among these.
    static readonly List<UIToggle> list = new List<UIToggle>();

    // The toggle whose onChange list is running.
    public static UIToggle current;

    // Toggles sharing a non-zero group are exclusive.
    public int group = 0;

    // Whether a toggle of a group may be switched off by setting its value, leaving none on.
    public bool optionCanBeNone = false;

    // NGUI plays the check mark's transition at once; the stand-in draws no transition.
    public bool instantTween = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] bool startsActive = false;

    bool mIsActive = true;
    bool mStarted = false;

    // Before the toggle starts, the value is only remembered; it is applied (and reported to
    // onChange) when the toggle starts.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    // Sent by the input (the Host) when the toggle is clicked.
    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;

        if (group != 0 && state)
        {
            for (int i = 0, imax = list.Count; i < imax; )
            {
                UIToggle cb = list[i];
                if (cb != this && cb.group == group) cb.Set(false);
                if (list.Count != imax)
                {
                    imax = list.Count;
                    i = 0;
                }
                else ++i;
            }
        }

        mIsActive = state;

        // A change made by another toggle's onChange is not reported again.
        if (current == null)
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
    }
}
