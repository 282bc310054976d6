/*
 * Shows a card's star attributes in a grid and its extra attributes in a scrolling table,
 * colouring each extra attribute green once the card's lighten level reaches it. OpenWindow stores
 * the card and opens the window. OnOpen then calls RefreshWindow, which reads that stored card, so
 * a card must be set before the window opens. Rows are cloned from hidden template objects only
 * when the list needs more than exist, and are reused on later openings. Rows left over from a
 * longer list are hidden. The templates are static fields set during UI init.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaxStarEffectViewWindow : BaseWindowWrapper<MaxStarEffectViewWindow> {
    /// <summary>
    /// InitGroup must run before SetGroupValue, because it binds the labels that SetGroupValue
    /// writes.
    /// </summary>
    public class UIUpgradeAttr : UIGroup {
        public UILabelEx lblName;
        public UILabelEx lblValue;

        public override void InitGroup(GameObject _parent) {
            base.InitGroup(_parent);

            lblName = parent.GetChildControl<UILabelEx>("Lbl_Name");
            lblValue = parent.GetChildControl<UILabelEx>("Lbl_Effect");
        }

        public void SetGroupValue(AttrInfo attr) {
            lblName.text = attr.GetName();
            lblValue.text = attr.GetValue(attr.AttrValue, true);
        }
    }

    public class UIExtraSkillGroup : UIGroup {
        public UILabelEx lblContent;

        public override void InitGroup(GameObject _parent) {
            base.InitGroup(_parent);

            lblContent = parent.GetChildControl<UILabelEx>("Lbl_Content");
        }

        /// <summary>
        /// The text is the description followed by the open-level text. The row turns green when
        /// the card's lighten level is at least the required level: required 3 with the card at 3
        /// is green, and at 2 it is white.
        /// </summary>
        public void SetGroupValue(RefStarLangExtraAttr extraAttr, int lightenLevel) {
            lblContent.text = extraAttr.GetDesc(false) + extraAttr.GetOpenLevel();
            lblContent.color = extraAttr.LightenLevel <= lightenLevel ? Color.green : Color.white;
        }
    }

    /// <summary>
    /// Static, so they are shared by every instance and reassigned whenever a window initialises
    /// its UI.
    /// </summary>
    static GameObject UpgradeAttrPrefab;
    static GameObject LightenAttrPrefab;

    UIGrid upgradeGrid;

    UIPanel lightenPanel;
    UIScrollView lightenScroll;
    UITable lightenTable;

    CardInfo card;

    List<UIUpgradeAttr> attrGroupList = new List<UIUpgradeAttr>();
    List<UIExtraSkillGroup> skillGroupList = new List<UIExtraSkillGroup>();

    #region WindowLogic

    protected override void OnInitUIControlLogic() {
        base.OnInitUIControlLogic();

        UIButtonEx btnClose = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, Close);

        UpgradeAttrPrefab = uiPrefab.GetChildControl<Transform>("Upgrade_Effect/Prefab_Effect").gameObject;
        // Hidden so only its clones appear; clones start inactive and are switched on per row.
        UpgradeAttrPrefab.SetActive(false);

        LightenAttrPrefab = uiPrefab.GetChildControl<Transform>("UISv_OpenEffect/Prefab_Effect").gameObject;
        LightenAttrPrefab.SetActive(false);

        upgradeGrid = uiPrefab.GetChildControl<UIGrid>("Upgrade_Effect");

        lightenPanel = uiPrefab.GetChildControl<UIPanel>("UISv_OpenEffect/Panel");
        lightenScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_OpenEffect/Panel");
        lightenTable = uiPrefab.GetChildControl<UITable>("UISv_OpenEffect/Panel/UIGrid");
        if (lightenTable != null) {
            // Alphabetic sorting orders rows by object name, which RefreshWindow sets to
            // zero-padded indices.
            lightenTable.sorting = UITable.Sorting.Alphabetic;
            // After each layout pass the scroll view is reset to its start position.
            lightenTable.onReposition = lightenScroll.ResetPosition;
        }
    }

    protected override void OnPreOpen() {
        base.OnPreOpen();
    }

    protected override void OnOpen() {
        base.OnOpen();

        RefreshWindow();
    }

    protected override void OnPreClose() {
        base.OnPreClose();
    }

    protected override void OnClose() {
        base.OnClose();
    }
    #endregion

    #region ControlAPI
    /// <summary>
    /// A null card is ignored; the window stays closed and any earlier card stays stored.
    /// </summary>
    public void OpenWindow(CardInfo _card) {
        if (_card == null) {
            return;
        }

        card = _card;

        Open();
    }

    void RefreshWindow() {
        List<AttrInfo> attrs = card.starLangInfo.attrList;
        for (int i = 0; i < attrs.Count; i++) {
            // Creates a row only when the list is shorter than the data; existing rows are reused.
            if (i >= attrGroupList.Count) {
                UIUpgradeAttr attrGroup = new UIUpgradeAttr();
                attrGroup.InitGroup(NGUITools.AddChild(upgradeGrid.gameObject, UpgradeAttrPrefab));
                attrGroupList.Add(attrGroup);
            }

            attrGroupList[i].parent.SetActive(true);
            // "D8" pads the index, so 3 becomes "00000003" and 12 becomes "00000012". Name order
            // then matches index order, where an unpadded "12" would sort before "3".
            attrGroupList[i].parent.name = i.ToString("D8");

            attrGroupList[i].SetGroupValue(attrs[i]);
        }

        // Hides rows left from a card that had more attributes.
        for (int i = attrs.Count; i < attrGroupList.Count; i++) {
            attrGroupList[i].parent.SetActive(false);
        }

        // Asks the grid to lay its children out again, since rows may have been added, shown or
        // hidden.
        upgradeGrid.repositionNow = true;

        // Extra attributes come from the card's data, but the level that unlocks them comes from
        // starLangInfo.
        List<RefStarLangExtraAttr> extraAttr = RefStarLangExtraAttr.GetAllExtraAttr(card.cardData);
        for (int i = 0; i < extraAttr.Count; i++) {
            if (i >= skillGroupList.Count) {
                UIExtraSkillGroup skillGroup = new UIExtraSkillGroup();
                skillGroup.InitGroup(NGUITools.AddChild(lightenTable.gameObject, LightenAttrPrefab));
                skillGroupList.Add(skillGroup);
            }

            skillGroupList[i].parent.SetActive(true);
            skillGroupList[i].parent.name = i.ToString("D8");

            skillGroupList[i].SetGroupValue(extraAttr[i], card.starLangInfo.lightenLevel);
        }

        // Hides extra rows that this card does not need.
        for (int i = extraAttr.Count; i < skillGroupList.Count; i++) {
            skillGroupList[i].parent.SetActive(false);
        }

        // Relaying out the table also triggers onReposition, which resets the scroll view.
        lightenTable.repositionNow = true;
    }
    #endregion
}
