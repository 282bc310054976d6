// Stand-in for the NGUI toolkit: TypewriterEffect, which makes the label of its object show its text
// a few characters at a time, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    // The effect whose onFinished list is running.
    public static TypewriterEffect current;

    public int charsPerSecond = 20;

    // NGUI keeps the label sized for the whole text while it types; the stand-in does no layout.
    public bool keepFullDimensions = false;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText = "";
    int mCurrentOffset = 0;
    float mNextChar = 0f;
    bool mReset = true;
    bool mActive = false;

    // Whether the text is still being typed.
    public bool isActive { get { return mActive; } }

    void OnEnable()
    {
        mReset = true;
        mActive = true;
    }

    void OnDisable()
    {
        Finish();
    }

    // Shows the whole text at once and runs onFinished.
    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (!mReset && mLabel != null)
        {
            mCurrentOffset = mFullText.Length;
            mLabel.text = mFullText;
        }
        RunFinished();
    }

    void Update()
    {
        if (!mActive) return;

        if (mReset)
        {
            mCurrentOffset = 0;
            mNextChar = 0f;
            mReset = false;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel != null ? mLabel.text : "";
        }

        if (string.IsNullOrEmpty(mFullText)) return;

        int shown = mCurrentOffset;
        while (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
        {
            charsPerSecond = Mathf.Max(1, charsPerSecond);
            SkipMarkup();
            ++mCurrentOffset;
            float delay = 1f / charsPerSecond;
            if (mNextChar == 0f) mNextChar = RealTime.time + delay;
            else mNextChar += delay;
        }

        if (mCurrentOffset != shown) mLabel.text = mFullText.Substring(0, Mathf.Min(mCurrentOffset, mFullText.Length));

        if (mCurrentOffset >= mFullText.Length)
        {
            mLabel.text = mFullText;
            mActive = false;
            RunFinished();
        }
    }

    // Markup tags ([ff0000], [-], ...) appear whole, taking no typing time.
    void SkipMarkup()
    {
        while (mCurrentOffset < mFullText.Length && mFullText[mCurrentOffset] == '[')
        {
            int close = mFullText.IndexOf(']', mCurrentOffset + 1);
            if (close < 0) return;
            string tag = mFullText.Substring(mCurrentOffset, close - mCurrentOffset + 1);
            if (UILabel.StripMarkup(tag).Length != 0) return;
            mCurrentOffset = close + 1;
        }
    }

    void RunFinished()
    {
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = null;
        }
    }
}
