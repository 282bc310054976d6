/*
 * Binds one recycle-list slot to its child widgets and fills them from a RecyleItemData. InitGroup
 * must run first: it looks up each widget under the parent by path and fills the star transforms,
 * and later calls rely on those fields. SetGroupValue always starts with Clear, which blanks or
 * hides the slot's widgets and sets sid to 0. It then chooses, by item type, where the icon,
 * quality frame, level, stars and status marks come from. Card, equipment, guardian and car-chip
 * slots keep the item's sid, while equip-chip and material slots read the attached reward entry.
 */
using UnityEngine;

public class RecyleItemBase : UIGroup
{
    /// <summary>
    /// Server id of the shown card, equipment, guardian or car chip; Clear resets it to 0, and
    /// equip chips, materials and console-space chips leave it there.
    /// </summary>
    public long sid;

    public UILabelEx lblLevel;

    public UISprite sptIcon;

    public UISprite sptItemBg;

    public UISprite sptQuality;
    
    public UISprite checkedSprite;

    public UILabelEx lblProgress;

    public UISprite sptSuitTag;

    public UISprite sptRefineLvl;

    public UILabelEx lblItemNum;

    /// <summary>
    /// Assigned only when SetGroupValue gets non-null data; RecyleItemGroup.SetCount reads its item
    /// to decide whether a count is shown.
    /// </summary>
    public RecyleItemData recyleItem;

    public UISprite sptInBattle;
    public UISprite sptInProtect;
    public UISprite sptBlackMask;

    /// <summary>
    /// Sized once, at construction, from the configured maximum card star level; InitGroup fills
    /// slot i with child Spt_Star/Spt_Star(i+1), so slot 0 gets Spt_Star1.
    /// </summary>
    public Transform[] starGroup = new Transform[(int)PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        // Adds the event trigger only when the parent lacks one, so calling InitGroup again reuses
        // the existing trigger.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

        lblLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
        sptIcon = _parent.GetChildControl<UISprite>("Spt_Portrait");
        sptItemBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        sptQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
        checkedSprite = _parent.GetChildControl<UISprite>("Spt_Checked");
        lblProgress = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        lblItemNum = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        sptSuitTag = _parent.GetChildControl<UISprite>("Spt_Suit");
        sptRefineLvl = _parent.GetChildControl<UISprite>("Spt_Refine");
        sptInBattle = _parent.GetChildControl<UISprite>("Spt_Sign");
        sptInProtect = _parent.GetChildControl<UISprite>("Spt_Protect");
        sptBlackMask = _parent.GetChildControl<UISprite>("Spt_BlackMask");
        // The refine sprite stays active; it is hidden by setting an empty sprite name, both in
        // Clear and for equipment with refine level 0.
        sptRefineLvl.gameObject.SetActive(true);
        for (int i = 0; i < starGroup.Length; ++i)
        {
            starGroup[i] = _parent.GetChildControl<Transform>("Spt_Star/Spt_Star" + (i + 1));
        }
    }

    /// <summary>
    /// Optional widgets are null-checked before use, while lblLevel, sptIcon, sptQuality and
    /// sptRefineLvl are used directly.
    /// </summary>
    public virtual void Clear()
    {
        base.ClearGroup();
        this.sid = 0;

        lblLevel.text = string.Empty;
        lblLevel.SetActive(false);
        RefIcon.SetSprite(sptIcon, string.Empty);
        RefIcon.SetSprite(sptQuality, string.Empty);

        RefIcon.SetSprite(sptRefineLvl, string.Empty);

        // Resets the background to Simple so the Sliced setting used for chips does not carry over
        // to the next item.
        sptItemBg.type = UIBasicSprite.Type.Simple;
        if (checkedSprite != null)
            checkedSprite.gameObject.SetActive(false);
        SetStar(0);

        if (lblProgress != null)
            lblProgress.SetActive(false);

        if (lblItemNum != null)
            NGUITools.SetActive(lblItemNum.gameObject, false);

        if (sptSuitTag != null)
            NGUITools.SetActive(sptSuitTag.gameObject, false);

        if (sptItemBg != null)
            RefIcon.SetSprite(sptItemBg, string.Empty);
        if (sptInBattle != null)
            sptInBattle.gameObject.SetActive(false);

        if (sptInProtect != null)
            sptInProtect.gameObject.SetActive(false);

        if (sptBlackMask != null)
            sptBlackMask.gameObject.SetActive(false);
    }

    public virtual void SetGroupValue(RecyleItemData _recyleItemData)
    {
        // Clearing first keeps marks from the previous item from surviving a change of type; null
        // data leaves the slot empty.
        Clear();
        if (_recyleItemData == null)
            return;

        recyleItem = _recyleItemData;

        // Equip chips, console-space chips and car chips draw the icon, check mark and background
        // as Sliced sprites; every other type uses Simple.
        bool chip = _recyleItemData.itemType == Recyle_ItemType.EquipChip || _recyleItemData.itemType == Recyle_ItemType.CONSOLE_SPACE_CHIP || _recyleItemData.itemType == Recyle_ItemType.CAR_CHIP;
        sptIcon.type = chip ? UIBasicSprite.Type.Sliced : UIBasicSprite.Type.Simple;
        checkedSprite.type = chip ? UIBasicSprite.Type.Sliced : UIBasicSprite.Type.Simple;
        sptItemBg.type = chip ? UIBasicSprite.Type.Sliced : UIBasicSprite.Type.Simple;
        // Default background; equipment, and equip chips whose equipment is found, replace it with
        // a quality background.
        RefIcon.SetSprite(sptItemBg, PluginSingleton<GeneralDefine>.Instance.QualityNormalBg);
        RewardStruct rwd = null;
        switch (_recyleItemData.itemType)
        {
            case Recyle_ItemType.Card:
                sid = _recyleItemData.sid;
                CardInfo info = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid);
                // If no card matches the sid, the slot keeps its cleared look but sid still holds
                // the id.
                if (info != null)
                {
                    lblLevel.SetActive(true);
                    lblLevel.text = "[b]" + info.level;
                    RefIcon.SetSprite(sptIcon, RefModel.GetModel(info.cardData.ModelID).GetIconID());
                    // Awakened cards show the awaken icon in place of the quality frame.
                    RefIcon.SetSprite(sptQuality, info.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(info.quality));
                    SetStar(info.starLevel);
                }
                break;
            case Recyle_ItemType.Equip:
                sid = _recyleItemData.sid;
                EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(sid);
                if (equipInfo != null)
                {
                    RefIcon.SetSprite(sptIcon, equipInfo.refEquip.Icon);
                    RefIcon.SetSprite(sptQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)equipInfo.refEquip.Quality));
                    // Enhance level appears only when above 0: for example, 3 gives "[b]+3", while
                    // 0 empties and hides the label.
                    lblLevel.text = equipInfo.enhanceLevel > 0 ? string.Format("[b]+{0}", equipInfo.enhanceLevel) : string.Empty;
                    lblLevel.SetActive(equipInfo.enhanceLevel > 0);
                    if (sptSuitTag != null)
                    {
                        NGUITools.SetActive(sptSuitTag.gameObject, equipInfo.refEquip.SuitID != 0);
                    }
                    if (sptRefineLvl != null)
                        RefIcon.SetSprite(sptRefineLvl, equipInfo.refineLevel == 0 ? string.Empty : GeneralDefine.GetRefineLevelIcon(equipInfo.refineLevel));
                    RefIcon.SetSprite(sptItemBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon(((int)equipInfo.refEquip.Quality)));
                }

                break;
            case Recyle_ItemType.EquipChip:
                lblLevel.SetActive(false);
                SetStar(0);
                rwd = _recyleItemData.item;
                RefIcon.SetSprite(sptIcon, RefUniformItem.GetItemIconID(rwd.ItemType, rwd.ItemID));
                // chip is always true in this case, so the chip quality icon is picked.
                RefIcon.SetSprite(sptQuality, chip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(rwd.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(rwd.quality));

                // The background quality comes from the equipment the chip belongs to, found
                // through two lookups; if either returns null, the default background stays.
                RefEquipChip refEquipChip = RefEquipChip.GetRef(rwd.ItemID);
                if (refEquipChip != null)
                {
                    RefEquipInfo refequip = RefEquipInfo.GetRefEquip(refEquipChip.EquipID);
                    if (refequip != null)
                        RefIcon.SetSprite(sptItemBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)refequip.Quality));
                }
                break;
            case Recyle_ItemType.MATERIAL:
            case Recyle_ItemType.CONSOLE_SPACE_CHIP:
                lblLevel.SetActive(false);
                SetStar(0);
                rwd = _recyleItemData.item;
                RefIcon.SetSprite(sptIcon, RefUniformItem.GetItemIconID(rwd.ItemType, rwd.ItemID));
                // For materials chip is false, so the normal quality icon is used; console-space
                // chips get the chip quality icon.
                RefIcon.SetSprite(sptQuality, chip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(rwd.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(rwd.quality));

                break;
            case Recyle_ItemType.Guardian:
                sid = _recyleItemData.sid;
                GuardianInfo guardianInfo = PluginSingleton<GuardianMgr>.Instance.GetGuardianInfoBySid(sid);
                if (guardianInfo != null)
                {
                    lblLevel.SetActive(true);
                    lblLevel.text = "[b]" + guardianInfo.guardianLevel.GetName();
                    RefIcon.SetSprite(sptIcon, guardianInfo.guardian.icon);
                    RefIcon.SetSprite(sptQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(((int)guardianInfo.guardian.Rating)));

                    // An equipped guardian shows the in-battle mark, one with a nonzero cardId
                    // shows the protect mark, and either condition also darkens the slot with the
                    // black mask.
                    if (sptInBattle != null)
                        sptInBattle.gameObject.SetActive(guardianInfo.data.status == (int)GuardianStatus.Equip);

                    if (sptInProtect != null)
                        sptInProtect.gameObject.SetActive(guardianInfo.data.cardId != 0);

                    if (sptBlackMask != null)
                        sptBlackMask.gameObject.SetActive(guardianInfo.data.status == (int)GuardianStatus.Equip || guardianInfo.data.cardId != 0);
                }

                break;
            case Recyle_ItemType.CAR_CHIP:
                sid = _recyleItemData.sid;
                rwd = _recyleItemData.item;
                // Car chips take their icon from the reward's uniform data and always use the chip
                // quality frame; level and stars stay as Clear left them.
                if (rwd != null)
                {
                    RefIcon.SetSprite(sptIcon, rwd.uniformData.IconID);
                    RefIcon.SetSprite(sptQuality, PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(rwd.quality));
                }
                break;
        }
    }

    public void SetActive(bool _active)
    {
        parent.SetActive(_active);
    }

    public void SetCheckSpirte(string _iconID)
    {
        // Only swaps the check mark's sprite; whether it is visible is set separately by
        // SetSelectedFlag.
        RefIcon.SetSprite(this.checkedSprite, _iconID);
    }

    /// <summary>
    /// 设置勾选标识
    /// </summary>
    public void SetSelectedFlag(bool _show)
    {
        checkedSprite.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Shows the first _starLevel stars and hides the rest, skipping missing transforms; with five
    /// slots, 3 shows indices 0 to 2 and hides 3 and 4, and 0 hides all of them.
    /// </summary>
    private void SetStar(int _starLevel)
    {
        for (int i = 0; i < _starLevel; ++i)
        {
            if (starGroup[i] != null)
                starGroup[i].gameObject.SetActive(true);
        }
        for (int j = _starLevel; j < starGroup.Length; ++j)
        {
            if (starGroup[j] != null)
                starGroup[j].gameObject.SetActive(false);
        }
    }
}
