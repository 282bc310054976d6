/*
 * Extends the equipment cell for list use by marking whether the piece is worn by the given card,
 * worn by another card, or selected. It also keeps the piece for the click handler. SetGroupValue
 * runs the base fill first and then sets these flags; a null equipment clears every flag instead.
 */
using UnityEngine;

public class EquipGroup : EquipBaseGroup
{
    /// <summary>
    /// Hides the inherited sid. SetGroupValue writes both fields, and code holding an EquipGroup
    /// reads this one.
    /// </summary>
    public long sid;

    public UISprite otherEquipedFlag;

    public UISprite selectedFlag;

    public UISprite curFlag;

    public EquipInfo equip;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.curFlag = this.parent.GetChildControl<UISprite>("Spt_Equiped");
        this.otherEquipedFlag = this.parent.GetChildControl<UISprite>("Spt_OtherE");
        this.selectedFlag = this.parent.GetChildControl<UISprite>("Spt_Selected");
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        this.curFlag.gameObject.SetActive(false);
        this.otherEquipedFlag.gameObject.SetActive(false);
        this.curFlag.gameObject.SetActive(false);
        this.otherEquipedFlag.gameObject.SetActive(false);
        this.selectedFlag.gameObject.SetActive(false);
    }

    public override void SetGroupValue(EquipInfo _equip, CardInfo _card)
    {
        base.SetGroupValue(_equip, _card);
        this.sid = ((_equip == null) ? 0L : _equip.sId);
        if (_equip == null)
        {
            this.ClearGroup();
            return;
        }
        this.equip = _equip;
        this.curFlag.gameObject.SetActive(_equip.equipCardId == _card.sId);
        // equipCardId 0 means no card wears the piece, so the other-owner flag needs a nonzero id
        // that differs from this card's.
        this.otherEquipedFlag.gameObject.SetActive(_equip.equipCardId != 0L && _equip.equipCardId != _card.sId);
        // Clicking the cell hands this piece to the detail window as its preview.
        this.SetOnClickCall(delegate
        {
            BaseWindowWrapper<EquipDetailWindow>.instance.PreViewEquip = _equip;
        }, false);
    }

    public void OnSelected(bool _isSelected)
    {
        this.selectedFlag.gameObject.SetActive(_isSelected);
    }
}
