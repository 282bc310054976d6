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
}
