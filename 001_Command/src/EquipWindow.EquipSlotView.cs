/*
 * Drives the hero's equipment panel: six equipment slots, a signet slot, and buttons that take
 * everything off or equip automatically. InitGroup binds slots and toggles by child name and must
 * run before anything else. Refresh stores the card, clears every slot and refills them from the
 * card's worn equipment by cellIndex; SetSlotGroup later redraws one slot in place. The two
 * buttons act on the card last given to Refresh and send requests through ItemMgr, whose replies
 * the window handles.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipSlotView : UIGroup
{
    /// <summary>
    /// Index i holds the slot with cellIndex i + 1. For example, Tge_Arm is index 0 with cellIndex
    /// 1, and Tge_Special2 is index 5 with cellIndex 6.
    /// </summary>
    public EquipSlotGroup[] slotGroups = new EquipSlotGroup[6];

    public UIButton btnTakeOffAll;

    public UIButton btnPutOnAll;

    /// <summary>
    /// Seven toggles: indices 0 to 5 match slotGroups and index 6 is the signet. A cell index from
    /// 1 to 7 therefore maps to toggle index cellIndex - 1.
    /// </summary>
    public UIToggle[] tgeSlot = new UIToggle[7];

    public UILabelEx lblSignetLock;

    public BoxCollider signetBox;

    /// <summary>
    /// The last card given to Refresh. The button handlers and SetSlotGroup act on it.
    /// </summary>
    private CardInfo card;

    public EquipSignetSlot slotSignetGroup = new EquipSignetSlot();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        for (int i = 0; i < this.slotGroups.Length; i++)
        {
            int cellIndex = 0;
            string childName = string.Empty;
            switch (i)
            {
                case 0:
                    childName = "Tge_Arm";
                    cellIndex = 1;
                    break;
                case 1:
                    childName = "Tge_Cloth";
                    cellIndex = 2;
                    break;
                case 2:
                    childName = "Tge_Head";
                    cellIndex = 3;
                    break;
                case 3:
                    childName = "Tge_Leg";
                    cellIndex = 4;
                    break;
                case 4:
                    childName = "Tge_Special1";
                    cellIndex = 5;
                    break;
                case 5:
                    childName = "Tge_Special2";
                    cellIndex = 6;
                    break;
            }
            this.tgeSlot[i] = _parent.GetChildControl<UIToggle>(childName);
            this.slotGroups[i] = new EquipSlotGroup();
            this.slotGroups[i].InitGroup(_parent.GetChildControl<Transform>(childName).gameObject);
            this.slotGroups[i].cellIndex = cellIndex;
        }
        this.btnTakeOffAll = _parent.GetChildControl<UIButton>("Btn_OneKeyUnequip");
        this.btnPutOnAll = _parent.GetChildControl<UIButton>("Btn_OneKeyEquip");
        EventDelegate.Set(this.btnTakeOffAll.onClick, new EventDelegate.Callback(this.OnTakeOffAllEquip));
        EventDelegate.Set(this.btnPutOnAll.onClick, new EventDelegate.Callback(this.OnPutOnAllEquip));
        this.slotSignetGroup.InitGroup(_parent.GetChildControl<Transform>("Tge_Signet").gameObject);
        this.signetBox = this.slotSignetGroup.parent.GetComponent<BoxCollider>();
        // The signet cell takes cell index 7, one past the six equipment slots.
        this.slotSignetGroup.cellIndex = 7;
        this.tgeSlot[6] = _parent.GetChildControl<UIToggle>("Tge_Signet");
        this.lblSignetLock = _parent.GetChildControl<UILabelEx>("Tge_Signet/Signet_OpenLevel");
        NGUITools.SetActive(this.lblSignetLock.gameObject, false);
    }

    public void Refresh(CardInfo _card)
    {
        if (_card == null)
        {
            return;
        }
        this.card = _card;
        // The unlock result is used twice. The lock label shows while the signet is locked, and
        // the signet collider is enabled only once it is unlocked, so a locked signet slot takes
        // no clicks.
        bool flag = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CardSignet, false);
        NGUITools.SetActive(this.lblSignetLock.gameObject, !flag);
        this.lblSignetLock.text = GameMessage.GetLang("OpenPositionLevel", new object[]
        {
            RefUnlockFunction.GetUnlockData(UnlockType.CardSignet).UnlockLevel
        });
        List<EquipInfo> heroEquip = PluginSingleton<ItemMgr>.Instance.GetHeroEquip(_card.sId);
        // Every slot is blanked first, through the null ClearGroup path, so a slot whose piece was
        // removed ends up empty.
        for (int i = 0; i < this.slotGroups.Length; i++)
        {
            this.slotGroups[i].SetGroupValue(null, null);
        }
        for (int j = 0; j < heroEquip.Count; j++)
        {
            // Example: a piece with cellIndex 3 lands in slotGroups[2], the head slot. A cellIndex
            // of 0, or 7 and above, falls outside 0 to 5 and is skipped.
            int num = heroEquip[j].cellIndex - 1;
            if (num < 0 || num >= this.slotGroups.Length)
            {
                continue;
            }
            this.slotGroups[num].SetGroupValue(heroEquip[j], _card);
        }
        this.slotSignetGroup.SetGroup(_card.cardSignet);
        this.signetBox.enabled = flag;
    }

    public void SetSlotGroup(EquipInfo _eq, int _cellIndex)
    {
        if (this.card == null || _eq == null)
        {
            return;
        }
        // Redraws a slot only when it already holds this same piece and this card wears it; it
        // never places a piece in a new slot. _cellIndex must be 1 to 6.
        if (_eq.equipCardId == this.card.sId && this.slotGroups[_cellIndex - 1].sid == _eq.sId)
        {
            this.slotGroups[_cellIndex - 1].SetGroupValue(_eq, this.card);
        }
    }

    public void ClearSelected()
    {
        for (int i = 0; i < this.tgeSlot.Length; i++)
        {
            this.tgeSlot[i].value = false;
        }
    }

    public void SetSelected(int _cellIdx)
    {
        // Cell 7 selects the signet toggle at index 6.
        this.tgeSlot[_cellIdx - 1].value = true;
    }

    public override void StopEffect()
    {
        for (int i = 0; i < this.slotGroups.Length; i++)
        {
            this.slotGroups[i].StopEffect();
        }
    }

    private void OnTakeOffAllEquip()
    {
        if (this.card == null)
        {
            return;
        }
        // The list is fetched at click time and captured by the callback, so the requests cover
        // the pieces worn at that moment.
        List<EquipInfo> cardEquips = PluginSingleton<ItemMgr>.Instance.GetHeroEquip(this.card.sId);
        int count = cardEquips.Count;
        if (count == 0)
        {
            return;
        }
        // One callback does nothing. The other sends one takedown request per captured piece, and
        // each reply reaches the window's takedown handler.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TakeOffAllEquipTips"), GameMessage.GetLang("TakeOffAllEquipTips_No"), GameMessage.GetLang("TakeOffAllEquipTips_Yes"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), delegate
        {
            foreach (EquipInfo current in cardEquips)
            {
                PluginSingleton<ItemMgr>.Instance.Send_TakedownEquip(current.sId);
            }
        }, false);
    }

    private void OnPutOnAllEquip()
    {
        // The checks run in order: first the card's level allowance, then whether any unequipped
        // piece exists, and only then the automatic match request.
        if (!this.card.IsCanWearEquipment())
        {
            string lang = string.Format(GameMessage.GetLang("$Win_WearEquipmentLvlLimt"), PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit);
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, new string[]
            {
                lang
            });
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount() == 0)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, new string[]
            {
                GameMessage.GetLang("NoCanEquipTips")
            });
            return;
        }
        PluginSingleton<ItemMgr>.Instance.AutoMatchingEquip(this.card.sId);
    }
}
