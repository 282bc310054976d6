/*
 * Turns an equipment cell into a worn slot on a hero that shows the suit effect when the card has
 * enough pieces of that piece's suit. Clearing the cell also stops the effect.
 */
using UnityEngine;

public class EquipSlotGroup : EquipBaseGroup
{
    public BaseWindow useWindow;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Finds the owning window by walking up to a BaseWindowInfo and looking it up by name. If
        // no BaseWindowInfo is found, useWindow stays null.
        BaseWindowInfo componentUpwards = this.parent.GetComponentUpwards<BaseWindowInfo>();
        if (componentUpwards != null)
        {
            this.useWindow = WindowManager.Instance.GetWindow(componentUpwards.name);
        }
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        this.StopEffect();
    }

    public override void SetGroupValue(EquipInfo _equip, CardInfo _card)
    {
        base.SetGroupValue(_equip, _card);
        if (_equip == null || _card == null)
        {
            this.ClearGroup();
            return;
        }
        this.SetEffect(_card, _equip.refEquip.SuitID);
    }

    public void SetEffect(CardInfo _card, int _suitId)
    {
        // All three conditions must hold: a piece is in the slot, its suit id is nonzero, and the
        // card has enough pieces of that suit. Otherwise any running effect is stopped.
        if (this.sid != 0L && _suitId != 0 && _card.IsEnoughSuit(_suitId))
        {
            this.PlayEffect(this.useWindow, "UI_FullStar", 0.75f);
            return;
        }
        this.StopEffect();
    }

    public void PlayEffect(BaseWindow window, string _effectName)
    {
        UIWidgetEffect.BeginEffect(window, _effectName, this.parent, false);
    }

    public override void StopEffect()
    {
        UIWidgetEffect.StopEffect(this.parent);
    }
}
