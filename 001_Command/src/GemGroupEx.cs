using UnityEngine;

/// <summary>
/// A gem in the list of the signet screen: marked when it is the gem chosen for the selected
/// slot, with the buttons that set it into that slot or take it out. Setting changes the card's
/// slots and the gem here and tells the signet window (WinMsgType.GemSetting: the setting type, the
/// sid of the gem the slot held, the gem); the window sends the card's slots when it closes.
/// </summary>
public class GemGroupEx : GemBaseGroup
{
    public UISprite selectSprite;
    public UIButton btnEquip;
    public UIButton btnUnEquip;
    private GemSlotInfo slot;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        selectSprite = _parent.GetChildControl<UISprite>("Spt_Select");
        btnEquip = _parent.GetChildControl<UIButton>("Btn_Equip");
        btnUnEquip = _parent.GetChildControl<UIButton>("Btn_UnEquip");
        EventDelegate.Set(btnEquip.onClick, OnEquip);
        EventDelegate.Set(btnUnEquip.onClick, OnUnEquip);
        ShowButtons();
    }

    /// <summary>
    /// Marks the gem as chosen for _slot; a null slot takes the mark off.
    /// </summary>
    public void OnSelected(GemSlotInfo _slot, CardInfo _card)
    {
        card = _card;
        slot = _slot;
        if (selectSprite != null)
        {
            selectSprite.gameObject.SetActive(_slot != null);
        }
        ShowButtons();
    }

    /// <summary> Set is offered for a gem not in the chosen slot, take out for the gem in it. </summary>
    void ShowButtons()
    {
        bool inSlot = slot != null && gem != null && slot.gemSid == gem.gemSid;
        btnEquip.gameObject.SetActive(slot != null && gem != null && !inSlot);
        btnUnEquip.gameObject.SetActive(inSlot);
    }

    void OnEquip()
    {
        if (slot == null || gem == null || card == null)
        {
            return;
        }
        long origSid = slot.gemSid;
        // A gem sits in one slot: it leaves another slot of this card, and the gem it replaces is free.
        foreach (GemSlotInfo other in card.cardSignet.slotInfoList)
        {
            if (other.gemSid == gem.gemSid)
            {
                other.gemSid = 0;
                other.gemRefId = 0;
            }
        }
        GemInfo origGem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(origSid);
        if (origGem != null)
        {
            origGem.equipedCardSid = 0;
            origGem.equipedIdx = 0;
        }
        slot.gemSid = gem.gemSid;
        slot.gemRefId = gem.gemRefId;
        gem.equipedCardSid = card.sId;
        gem.equipedIdx = slot.index;
        WinMsg.SendMsg(WinMsgType.GemSetting, (int)GemSettingType.OnGemSetting_Equip, origSid, gem);
    }

    void OnUnEquip()
    {
        if (slot == null || gem == null || slot.gemSid != gem.gemSid)
        {
            return;
        }
        slot.gemSid = 0;
        slot.gemRefId = 0;
        gem.equipedCardSid = 0;
        gem.equipedIdx = 0;
        WinMsg.SendMsg(WinMsgType.GemSetting, (int)GemSettingType.OnGemSetting_UnEquip, gem.gemSid);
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
