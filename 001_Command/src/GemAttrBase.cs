using UnityEngine;

/// <summary>
/// A row showing one attribute a gem or signet gives: its name and value ("Attack" "+120"), in
/// grey when it does not apply (e.g. another slot's gem in the tips).
/// </summary>
public class GemAttrBase : UIGroup
{
    public UILabelEx attrName;
    public UILabelEx attrValue;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        attrName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        attrValue = _parent.GetChildControl<UILabelEx>("Lbl_Value");
    }

    public void SetGroup(AttrInfo _attr, bool _grey = false)
    {
        Color color = _grey ? Color.gray : Color.white;
        if (attrName != null)
        {
            attrName.text = _attr != null ? _attr.GetName() : string.Empty;
            attrName.color = color;
        }
        if (attrValue != null)
        {
            attrValue.text = _attr != null ? _attr.GetValue(_attr.AttrValue, true) : string.Empty;
            attrValue.color = color;
        }
    }

    /// <summary>
    /// The row with its name and value wrapped in an NGUI colour tag (e.g. "[00FF00]"); an empty
    /// tag leaves the labels' own colour.
    /// </summary>
    public void SetGroup(AttrInfo _attr, string _color)
    {
        SetGroup(_attr, false);
        if (string.IsNullOrEmpty(_color) || _attr == null)
        {
            return;
        }
        if (attrName != null)
        {
            attrName.text = _attr.GetName().FormatColorString(_color);
        }
        if (attrValue != null)
        {
            attrValue.text = _attr.GetValue(_attr.AttrValue, true).FormatColorString(_color);
        }
    }
}
