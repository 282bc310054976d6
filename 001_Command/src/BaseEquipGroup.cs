/*
 * Binds one equipment slot widget. InitGroup finds the icon and quality sprites under the parent
 * and adds a click trigger. SetGroupValue fills both sprites from the equipment's reference data,
 * or clears them when given null.
 */
using UnityEngine;

public class BaseEquipGroup : UIGroup
{
    public UISprite equipIcon;
    public UISprite equipQuality;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        groupButton = parent.AddMissingComponent<UIEventTrigger>();
        equipIcon = parent.GetChildControl<UISprite>("Spt_Icon");
        equipQuality = parent.GetChildControl<UISprite>("Spt_Quality");
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();

        RefIcon.SetSprite(equipQuality, string.Empty);
        RefIcon.SetSprite(equipIcon, string.Empty);
    }

    public virtual void SetGroupValue(EquipInfo _equip)
    {
        if (_equip == null)
        {
            ClearGroup();
            return;
        }

        RefIcon.SetSprite(equipIcon, _equip.refEquip.Icon);
        // The quality enum is cast to int to look up the matching quality frame sprite.
        RefIcon.SetSprite(equipQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)_equip.refEquip.Quality));
    }
}
