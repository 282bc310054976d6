/*
 * Base cell for showing one piece of equipment: its icon, quality frame and quality background,
 * with a click trigger added to the parent. SetGroupValue stores the piece's sid and draws it
 * through SetGroup. A null piece or null reference data blanks all three sprites. InitGroup must
 * run first so the sprites are found.
 */
using UnityEngine;

public class EquipViewBase : UIGroup
{
    public long sid;

    public UISprite equipIcon;

    public UISprite equipQuality;

    public UISprite sptBg;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // AddMissingComponent reuses an existing trigger, so calling InitGroup again on the same
        // object does not add a second one.
        this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(this.parent);
        this.equipIcon = this.parent.GetChildControl<UISprite>("Spt_Icon");
        this.equipQuality = this.parent.GetChildControl<UISprite>("Spt_Quality");
        this.sptBg = this.parent.GetChildControl<UISprite>("Spt_Bg");
    }

    protected override void ClearGroup()
    {
        RefIcon.SetSprite(this.equipQuality, string.Empty);
        RefIcon.SetSprite(this.equipIcon, string.Empty);
        RefIcon.SetSprite(this.sptBg, string.Empty);
    }

    public void SetGroup(RefEquipInfo refEquip)
    {
        if (refEquip == null)
        {
            this.ClearGroup();
            return;
        }
        RefIcon.SetSprite(this.equipIcon, refEquip.Icon);
        // The frame and the background are both picked by the quality value cast to int.
        RefIcon.SetSprite(this.equipQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)refEquip.Quality));
        RefIcon.SetSprite(this.sptBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)refEquip.Quality));
    }

    public virtual void SetGroupValue(EquipInfo _equip)
    {
        this.sid = ((_equip == null) ? 0L : _equip.sId);
        if (_equip == null)
        {
            this.ClearGroup();
            return;
        }
        this.SetGroup(_equip.refEquip);
    }

    public void Show(bool _show)
    {
        this.parent.gameObject.SetActive(_show);
    }
}
