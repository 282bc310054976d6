/*
 * Adds the refine-level icon to the equipment cell. It is drawn after the base fill and blanked
 * when the cell is cleared.
 */
using UnityEngine;

public class EquipViewGroup : EquipViewBase
{
    public UISprite sptRefineLvl;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.sptRefineLvl = this.parent.GetChildControl<UISprite>("Spt_Refine");
        this.sptRefineLvl.gameObject.SetActive(true);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        RefIcon.SetSprite(this.sptRefineLvl, string.Empty);
    }

    public override void SetGroupValue(EquipInfo _equip)
    {
        base.SetGroupValue(_equip);
        if (_equip == null)
        {
            return;
        }
        // Refine level 0 shows no icon; any other level asks GeneralDefine for that level's icon.
        RefIcon.SetSprite(this.sptRefineLvl, (_equip.refineLevel == 0) ? string.Empty : GeneralDefine.GetRefineLevelIcon(_equip.refineLevel));
    }
}
