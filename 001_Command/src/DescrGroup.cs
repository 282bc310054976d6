/*
 * Wraps a UI object's two child labels, Lbl_Start and Lbl_End, and lets a caller write a
 * before-and-after text pair into them in one call.
 */
using UnityEngine;

public class DescrGroup : UIGroup
{
    public UILabelEx fromValue;
    public UILabelEx toValue;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        fromValue = parent.GetChildControl<UILabelEx>("Lbl_Start");
        toValue = parent.GetChildControl<UILabelEx>("Lbl_End");
    }
    public void SetGroupValue(string _before, string _now)
    {
        fromValue.text = _before;
        toValue.text = _now;
    }
}
