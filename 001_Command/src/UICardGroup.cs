using UnityEngine;

/// <summary>
/// A card in the card lists of the card screens: a checked mark and a red tag that says the card
/// can be improved.
/// </summary>
public class UICardGroup : UIBaseCardGroup
{
    public UISprite checkedSprite;
    public UISprite redTag;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        checkedSprite = _parent.GetChildControl<UISprite>("Spt_Checked");
        redTag = _parent.GetChildControl<UISprite>("Spt_RedTag");
    }

    public void ShowRedTag(bool _show)
    {
        if (redTag != null)
        {
            redTag.gameObject.SetActive(_show);
        }
    }
}
