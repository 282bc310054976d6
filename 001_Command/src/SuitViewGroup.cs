/*
 * Shows one equipment suit: its name, up to three bonus-attribute lines, and six part slots in a
 * fixed order of equipment types. The card overload of Refresh marks each part as owned, worn or
 * missing. It lights worn parts when the card has enough of the set, and wires a click that asks
 * the equip detail window to find that part. The other overload, given a reference equipment,
 * shows the parts and attributes for that equipment's quality and only counts owned pieces. Both
 * read owned equipment from ItemMgr by suit id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuitViewGroup : UIGroup
{
    public UILabelEx suitName;
    public UIPanel itemPanel;
    public RefSuitAttribute suitAttr;

    /// <summary>
    /// One label per attribute line, bound to Lbl_SuitAttr_1 to _3 by InitGroup.
    /// </summary>
    public UILabelEx[] suitAttrs = new UILabelEx[3];
    public SuitPartGroup[] suitParts = new SuitPartGroup[6]; //!!! 套装配件一定是6件

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        suitName = _parent.GetChildControl<UILabelEx>("Lbl_Title");
        itemPanel = _parent.GetChildControl<UIPanel>("Container_Info");

        for (int i = 0; i < suitAttrs.Length; i++)
        {
            var path = string.Format("Lbl_SuitAttr_{0}", i + 1);
            suitAttrs[i] = _parent.GetChildControl<UILabelEx>(path);
            suitAttrs[i].color = Color.white;
        }

        //强制一件套的配件数为6
        for (int i = 0; i < suitParts.Length; i++)
        {
            // Slot i binds Container_Info/Suit{i+1} and gets a fixed cellIndex, the equipment type
            // the slot stands for; a click passes it on as the part to find.
            var path = string.Format("Container_Info/Suit{0}", i + 1);
            suitParts[i] = new SuitPartGroup();
            suitParts[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject);

            switch (i)
            {
                case 0: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartFace; break; //"头饰" 这里是策划个人的要求：头饰永远放在第一个
                case 1: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartUp; break;  //"上衣"
                case 2: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartDown; break;  //"下装"
                case 3: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartFoot; break;  //"鞋子"
                case 4: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartBack; break;  //"背包"
                case 5: suitParts[i].cellIndex = (int)EquipPart_Type.E_EquipPartGlove; break;  //"手套"
            }
        }
    }

    /// <summary>
    /// Blanks every label and slot and stops every slot effect; the card overload of Refresh starts
    /// from this state.
    /// </summary>
    protected override void ClearGroup()
    {
        suitName.text = string.Empty;
        for (int i = 0; i < suitAttrs.Length; i++)
        {
            suitAttrs[i].text = string.Empty;
        }

        for (int i = 0; i < suitParts.Length; i++)
        {
            suitParts[i].SetGroupValue(null);
            suitParts[i].StopEffect();
        }
    }

    public void Clear()
    {
        ClearGroup();
    }

    /// <summary>
    /// 3pc:4pc三件套四件套属性显示与穿上装备件数无关
    /// 6pc:10pc三件套+至尊套5件件数显示需要加上没穿的件数
    /// </summary>
    public void Refresh(CardInfo _card, int _suidId, BaseWindow _window)
    {
        ClearGroup();

        // A null card or a suit id of 0 leaves the group blank.
        if (_card == null) return;
        if (_suidId == 0) return;

        var suitAttrList = RefSuitAttribute.GetSuitAttrList(_suidId);

        //刷新套装属性
        for (int i = 0; i < suitAttrs.Length; i++)
        {
            // When the suit has fewer lines than labels, the first unused label is blanked again
            // and the loop stops; the rest are already blank.
            if (i >= suitAttrList.Count)
            {
                suitAttrs[i].text = string.Empty;
                break;
            }

            suitAttrs[i].text = suitAttrList[i].GetAttrString(_card, _suidId, true);
        }

        var suit = RefEquipSuit.GetRefEquipSuit(_suidId);
        if (suit == null) return;

        //刷新配件
        suitName.text = suit.GetName();
        var equipList = PluginSingleton<ItemMgr>.Instance.GetEquipListBySuitId(_suidId);

        for (int i = 0; i < suitParts.Length; i++)
        {
            // When the suit has fewer than six parts, the first spare slot is emptied again and
            // the rest keep the blank state from ClearGroup.
            if (i >= suit.EquipList.Count)
            {
                //找不到套装的配件,则清掉显示
                suitParts[i].SetGroupValue(null);
                break;
            }

            var equipId = suit.EquipList[i];
            var list = new List<EquipInfo>();
            for (int k = 0; k < equipList.Count; k++)
            {
                var eq = equipList[k];
                var re = eq.refEquip;
                // An owned piece counts for this part when its id matches, or when it is of
                // TianRare quality and its ConnectionID points at this part.
                if (re.EquipId == equipId || (re.Quality == CardQuality_Type.CardQuality_TianRare && re.ConnectionID == equipId))
                    list.Add(eq);
            }

            var count = list.Count;
            var wearedEquipId = _card.GetWearedSuitEquipId(equipId); //区分梵达牌和武神坛牌
            // A nonzero worn id marks the part as worn; otherwise the slot falls back to the
            // suit's own part id.
            bool isOpen = wearedEquipId != 0;
            if (wearedEquipId == 0) wearedEquipId = equipId; //灰色状态显示的配件应是没有梵达与武神坛之分
            var partGroup = suitParts[i];

            RewardStruct r = new RewardStruct(PrizeType.Equip, wearedEquipId, 1);
            partGroup.SetGroupValue(r);

            // The first flag is whether any matching piece is owned, the second whether the card
            // wears one.
            partGroup.SetTagStatus(count > 0, isOpen);
            if (isOpen && _card.IsEnoughSuit(_suidId)) //“一件套”提示动画 10pc/4pc/3pc三部分
                partGroup.PlayEffect(_window, "UI_FullStar", 0.75f);
            else
                partGroup.StopEffect();

            // With nothing owned the slot has no click action; otherwise a click sends the card,
            // the slot's type and the shown id. Each iteration's lambda captures its own partGroup
            // and wearedEquipId.
            if (count == 0) //灰图
                partGroup.groupButton.onClick.Clear();
            else
                partGroup.SetOnClickCall(() =>
                {
                    if (EquipDetailWindow.onAutoFindSuitPart != null)
                    {
                        EquipDetailWindow.onAutoFindSuitPart(_card, partGroup.cellIndex, wearedEquipId); //应穿配件 item id
                    }
                });
        }
    }

    /// <summary>
    /// 获取道具外观时, 根据当前选中的类型变化刷新套装显示
    /// </summary>
    public void Refresh(int _suidId, BaseWindow _window, RefEquipInfo _refEquip)
    {
        // This overload does not start from ClearGroup, so labels and slots it does not reach keep
        // their previous content; a zero suit id or a null equipment changes nothing.
        if (_suidId == 0 || _refEquip == null) return;

        var suitAttrList = RefSuitAttribute.GetSuitAttrList(_suidId);

        //刷新套装属性
        for (int i = 0; i < suitAttrs.Length; i++)
        {
            if (i >= suitAttrList.Count)
            {
                suitAttrs[i].text = string.Empty;
                break;
            }

            // The text depends only on the equipment's quality; TianRare lines are red and all
            // others green.
            suitAttrs[i].text = suitAttrList[i].GetAttrString(_refEquip.Quality);

            suitAttrs[i].color = _refEquip.Quality == CardQuality_Type.CardQuality_TianRare ? Color.red : Color.green;
        }
        var suit = RefEquipSuit.GetRefEquipSuit(_suidId);
        if (suit == null) return;

        //刷新配件
        suitName.text = suit.GetName();
        var equipList = PluginSingleton<ItemMgr>.Instance.GetEquipListBySuitId(_suidId);

        // TianRare quality selects the part list that GetSuitEquipList returns for true.
        bool isUnique = _refEquip.Quality == CardQuality_Type.CardQuality_TianRare;
        var tempSuitList = suit.GetSuitEquipList(isUnique);

        for (int i = 0; i < suitParts.Length; i++)
        {
            if (i >= tempSuitList.Count)
            {
                //找不到套装的配件,则清掉显示
                suitParts[i].SetGroupValue(null);
                break;
            }

            var equipId = tempSuitList[i];
            var partGroup = suitParts[i];
            partGroup.SetGroupValue(equipId);

            var list = new List<EquipInfo>();
            for (int k = 0; k < equipList.Count; k++)
            {
                var eq = equipList[k];
                var re = eq.refEquip;
                // Here only an exact ItemID match counts, and the count alone sets the slot state.
                if (re.EquipId == equipId.ItemID)
                    list.Add(eq);
            }

            partGroup.SetStatus(list.Count);
        }
    }

    /// <summary>
    /// Finds the slot whose equipID equals the given piece's EquipId, or returns null.
    /// </summary>
    private SuitPartGroup GetPartGroup(EquipInfo _eq)
    {
        for (int i = 0; i < suitParts.Length; i++)
        {
            if (suitParts[i].equipID == _eq.refEquip.EquipId)
                return suitParts[i];
        }
        return null;
    }
}
