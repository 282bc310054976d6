/*
 * Fills one equipment cell for a hero with the icon, quality frame and background (through
 * SetGroup), plus the refine icon, enhance level, fate marker and suit marker. InitGroup must run
 * first, because it finds every sprite and label under the parent by child name. SetGroupValue
 * with a null equipment or card falls back to ClearGroup, which hides the extra markers and zeroes
 * sid so that other code treats the cell as empty.
 */
using UnityEngine;

public class EquipBaseGroup : EquipViewGroup
{
    public UILabelEx lblEqLevel;

    public UISprite sptFate;

    public UISprite sptSelected;

    public UIToggle tge;

    public UISprite suitFlag;

    /// <summary>
    /// Slot number of the cell, counted from 1. It is set by the owning view, not by this class.
    /// </summary>
    public int cellIndex;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.equipIcon = this.parent.GetChildControl<UISprite>("Spt_Icon");
        this.equipQuality = this.parent.GetChildControl<UISprite>("Spt_Quality");
        this.lblEqLevel = this.parent.GetChildControl<UILabelEx>("Lbl_Level");
        this.lblEqLevel.SetActive(true);
        this.sptFate = this.parent.GetChildControl<UISprite>("Spt_Fate");
        this.sptSelected = this.parent.GetChildControl<UISprite>("Spt_Selected");
        this.tge = this.parent.GetComponent<UIToggle>();
        this.suitFlag = this.parent.GetChildControl<UISprite>("Spt_Suit");
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        this.lblEqLevel.SetActive(false);
        this.sptFate.gameObject.SetActive(false);
        NGUITools.SetActive(this.suitFlag.gameObject, false);
        // Zeroing sid marks the cell as empty for later checks, such as the suit effect test in
        // EquipSlotGroup.
        this.sid = 0L;
    }

    public virtual void SetGroupValue(EquipInfo _equip, CardInfo _card)
    {
        if (_equip == null || _card == null)
        {
            this.ClearGroup();
            return;
        }
        this.sid = _equip.sId;
        this.SetGroup(_equip.refEquip);
        RefIcon.SetSprite(this.sptRefineLvl, (_equip.refineLevel == 0) ? string.Empty : GeneralDefine.GetRefineLevelIcon(_equip.refineLevel));
        // Enhance level 0 hides the label, and level 5 shows it as "+5".
        this.lblEqLevel.SetActive(_equip.enhanceLevel > 0);
        if (_equip.enhanceLevel > 0)
        {
            this.lblEqLevel.text = string.Format("+{0}", _equip.enhanceLevel);
        }
        int connectID = 0;
        // The fate list is matched by ConnectionID for orange equipment and by EquipId for every
        // other quality.
        if (_equip.refEquip.Quality == CardQuality_Type.Orange)
        {
            connectID = _equip.refEquip.ConnectionID;
        }
        else
        {
            connectID = _equip.refEquip.EquipId;
        }
        bool flag = _card.cardData.GetCardFateEquipList().Contains(connectID);
        this.sptFate.gameObject.SetActive(flag);
        // Fate takes priority: the suit marker shows only when the fate marker is hidden and
        // ItemMgr counts the piece as part of a suit equipped on this card.
        NGUITools.SetActive(this.suitFlag.gameObject, !flag && ItemMgr.IsEquipedSuitPart(_card.sId, _equip));
    }
}
