using UnityEngine;

/// <summary>
/// A gem in the gem upgrade screen: a check mark for a gem chosen to be spent, and the fade of
/// the spent gems.
/// </summary>
public class GemGroup : GemBaseGroup
{
    public UISprite checkSprite;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        checkSprite = _parent.GetChildControl<UISprite>("Spt_Check");
    }

    /// <summary>
    /// The mark over the gem ("SelectIcon" for a chosen gem); empty hides it.
    /// </summary>
    public void SetCheckSprite(string _iconID)
    {
        if (checkSprite == null)
        {
            return;
        }
        RefIcon.SetSprite(checkSprite, _iconID);
        checkSprite.gameObject.SetActive(!string.IsNullOrEmpty(_iconID));
    }

    /// <summary>
    /// Draws the gem's widgets from _depth up, above what is under them.
    /// </summary>
    public void SetDepth(int _depth)
    {
        UIWidget[] widgets = parent.GetComponentsInChildren<UIWidget>(true);
        int lowest = int.MaxValue;
        for (int i = 0; i < widgets.Length; i++)
        {
            lowest = Mathf.Min(lowest, widgets[i].depth);
        }
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth = widgets[i].depth - lowest + _depth;
        }
    }

    /// <summary>
    /// After _delay seconds the gem fades out over _duration seconds.
    /// </summary>
    public void FadeOut(float _duration, float _delay)
    {
        TweenAlpha tween = TweenAlpha.Begin(parent, _duration, 0f);
        tween.delay = _delay;
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        SetCheckSprite(string.Empty);
    }
}
