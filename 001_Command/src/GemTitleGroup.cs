using UnityEngine;

/// <summary>
/// A title row of the gem tips: the text in the given colour (an NGUI colour tag, e.g.
/// "[FFFFFF]").
/// </summary>
public class GemTitleGroup : UIGroup
{
    public UILabelEx title;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        title = _parent.GetChildControl<UILabelEx>("Lbl_Title");
    }

    public void SetGroup(string _title, string _color)
    {
        if (title != null)
        {
            title.text = _color + _title + "[-]";
        }
    }
}
