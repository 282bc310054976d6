using UnityEngine;

/// <summary>
/// A gem in the list of the signet screen: marked when it is the gem chosen for the selected
/// slot.
/// </summary>
public class GemGroupEx : GemBaseGroup
{
    public UISprite selectSprite;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        selectSprite = _parent.GetChildControl<UISprite>("Spt_Select");
    }

    /// <summary>
    /// Marks the gem as chosen for _slot; a null slot takes the mark off.
    /// </summary>
    public void OnSelected(GemSlotInfo _slot, CardInfo _card)
    {
        card = _card;
        if (selectSprite != null)
        {
            selectSprite.gameObject.SetActive(_slot != null);
        }
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        if (selectSprite != null)
        {
            selectSprite.gameObject.SetActive(false);
        }
    }
}
