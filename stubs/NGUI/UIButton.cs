// Stand-in for the NGUI toolkit: UIButton, a clickable control that runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    // The button whose onClick list is running.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [SerializeField] bool mIsEnabled = true;

    State mState = State.Normal;
    bool mInitDone = false;
    UISprite mSprite;

    void Awake()
    {
        if (!mInitDone) OnInit();
    }

    void OnEnable()
    {
        if (!mInitDone) OnInit();
        SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        mSprite = NGUITools.Own<UISprite>(gameObject);
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    // A disabled button ignores clicks and shows its disabled state. (NGUI also turns off the
    // button's collider; the stand-in keeps the state on the button.)
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            if (mIsEnabled == value) return;
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    // The sprite shown in the normal state.
    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    protected virtual void SetState(State state, bool immediate)
    {
        if (!mInitDone) OnInit();
        mState = state;
        if (state == State.Normal) SetSprite(mNormalSprite);
    }

    void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
    }

    // Sent by the input (the Host) when the button is clicked.
    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
