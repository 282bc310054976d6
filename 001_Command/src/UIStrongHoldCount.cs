/*
 * Label showing how many strongholds of one quality there are, with that quality's icon. The icon
 * comes from the RefGuildStrongHoldQuality passed at setup, so this two-argument InitGroup must be
 * called before SetGroupValue.
 */
using UnityEngine;

public class UIStrongHoldCount : UIGroup
{
    public UILabelEx number;
    public UISprite icon;
    public RefGuildStrongHoldQuality strongHoldQuality;

    public void InitGroup(GameObject _parent, RefGuildStrongHoldQuality _quality)
    {
        base.InitGroup(_parent);
        strongHoldQuality = _quality;
        // The number is drawn by the UILabelEx on the group's own object, not by a child.
        number = _parent.GetComponent<UILabelEx>();
        icon = _parent.GetChildControl<UISprite>("Spt_Icon");
    }

    public void SetGroupValue(int _count)
    {
        RefIcon.SetSprite(icon, strongHoldQuality.Icon);
        number.text = _count.ToString();
    }
}
