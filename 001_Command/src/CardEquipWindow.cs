/*
 * Shows a tooltip for one piece of equipment: its name, enhance level, description, an equipment
 * view group and up to four attribute bonus lines. Labels and the view group are looked up once
 * when the UI is initialised. OpenEquipTip then fills them from an EquipInfo and opens the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardEquipWindow : BaseWindowWrapper<CardEquipWindow> {
    EquipViewGroup viewEquipUI = new EquipViewGroup();

    UILabelEx equipName;
    UILabelEx equipLevel;
    UILabelEx equipDesc;

    /// <summary>
    /// Fixed slots for bonus lines; attributes past the fourth are not shown.
    /// </summary>
    UILabelEx[] lblBouns = new UILabelEx[4];

    public CardEquipWindow() {
    }

    #region WindowLogic

    protected override void OnInitUIControlLogic() {
        base.OnInitUIControlLogic();

        equipName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        equipLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_Lv");
        equipDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");

        viewEquipUI.InitGroup(uiPrefab.GetChildControl<Transform>("Weapon").gameObject);

        for (int i = 0; i < lblBouns.Length; i++) {
            // Child names count from 1, so slot 0 binds to Lbl_Value1.
            lblBouns[i] = uiPrefab.GetChildControl<UILabelEx>("Lbl_Value/Lbl_Value" + (i + 1));
            // A white base colour leaves the inline colour tag in each line's text to decide the
            // colour shown.
            lblBouns[i].color = Color.white;
        }
    }

    protected override void OnPreOpen() {
        base.OnPreOpen();
    }

    protected override void OnOpen() {
        base.OnOpen();
    }

    protected override void OnPreClose() {
        base.OnPreClose();
    }

    protected override void OnClose() {
        base.OnClose();
    }
    #endregion

    #region ControlAPI
    public void OpenEquipTip(EquipInfo _equip) {
        // A null item returns before DoOpen, so the window does not open.
        if (_equip == null) {
            return;
        }

        equipName.text = _equip.GetName();
        // Levels of zero or below leave the label empty; a level of 3 shows "+3".
        equipLevel.text = _equip.enhanceLevel > 0 ? string.Format("+{0}", _equip.enhanceLevel) : string.Empty;
        equipDesc.text = _equip.refEquip.GetDescription();

        viewEquipUI.SetGroupValue(_equip);

        //属性加成
        List<EquipAttr> attrs = _equip.GetCurAttrsList();
        for (int i = 0; i < attrs.Count; i++) {
            if (i >= lblBouns.Length) {
                break;
            }

            EquipAttr attrInfoItem = attrs[i];

            lblBouns[i].SetActive(true);
            string desc = string.Format("{0}{1}{2}", GeneralDefine.GetPropName(attrInfoItem.buffType), "+", attrInfoItem.AttrValue);
            // Washed attributes get the configured wash colour tag and others get white; "[-]"
            // closes the tag, so "name+25" becomes "[ffffff]name+25[-]".
            desc = string.Format("{0}{1}[-]", (attrInfoItem.washed ? PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Wash : "[ffffff]"), desc);

            lblBouns[i].text = desc;
        }

        // Hides unused slots: with 2 attributes, slots 2 and 3 are hidden; with 4 or more, this
        // loop does not run.
        for (int f = attrs.Count; f < lblBouns.Length; f++) {
            lblBouns[f].SetActive(false);
        }

        DoOpen();
    }
    #endregion
}
