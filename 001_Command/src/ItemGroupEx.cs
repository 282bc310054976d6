/*
 * Adds a collected mark to an item slot; the mark is hidden at init and toggled by SetTagStatus.
 */
using UnityEngine;

public class ItemGroupEx : ItemGroup
{
    public UISprite sptGetDone;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        sptGetDone = _parent.GetChildControl<UISprite>("Spt_GetDone");
        sptGetDone.gameObject.SetActive(false);
    }

    public void SetTagStatus(bool _done)
    {
        sptGetDone.gameObject.SetActive(_done);
        // Chip items draw the mark as a filled sprite, others as sliced.
        sptGetDone.type = isChip ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Sliced;
    }
}
