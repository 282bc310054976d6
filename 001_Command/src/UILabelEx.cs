using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's label: an NGUI label that also runs UpdateCallBack every frame while it is active
/// (windows hang their countdowns and count-up animations on it), and shows itself or sets its
/// text in one call. A text that is a `$` id ("$nameempty") shows that id's text, as
/// GameMessage.GetLang gives it.
/// </summary>
public class UILabelEx : UILabel
{
    public new string text
    {
        get { return base.text; }
        set { base.text = value != null && value.StartsWith("$") ? GameMessage.GetLang(value) : value; }
    }

    /// <summary>
    /// Run once per frame while the label is active and enabled.
    /// </summary>
    public List<EventDelegate> UpdateCallBack = new List<EventDelegate>();

    protected virtual void Update()
    {
        if (UpdateCallBack.Count > 0)
        {
            EventDelegate.Execute(UpdateCallBack);
        }
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }

    /// <summary>
    /// Sets the text. _anim names the effect the label plays when its value changes; the text is
    /// the same whichever effect is named.
    /// </summary>
    public void SetText(string _text, UIAnimType _anim = UIAnimType.None)
    {
        text = _text;
    }

    public void SetText(int _value, UIAnimType _anim = UIAnimType.None)
    {
        SetText(_value.ToString(), _anim);
    }
}
