/*
 * Binds the NGUI child widgets of a reward slot and fills them from a RewardStruct: icon, quality
 * frame and background, count, name, marker sprites, gem exp flag and multiplier label. InitGroup
 * must run first, because it finds the widgets by child name and records the icon's starting size,
 * which SetIcon later uses to restore or scale the sprite. SetGroupValue is the single fill path,
 * and it calls SetIcon before SetQuality because SetQuality reads the isChip flag that SetIcon
 * sets. Tooltip handlers are bound only after UseItemTips. BagItemGroup adds bag count formatting,
 * equip badges and new or merge flags; RewardItemGroup adds owned-fragment counts to the tooltip;
 * NextRuneItemGroup opens a rune window on click.
 */
using System;
using UnityEngine;

/// <summary>
/// Base reward slot; the subclasses below override SetCount, OpenItemTip and the data setters.
/// </summary>
public class ItemGroup : UIGroup
{
    public UISprite itemSprite;

    public UISprite itemBg;

    public UILabelEx itemNumber;

    public UISprite itemQuality;

    public UILabelEx lblName;

    public UISprite sptSuitTag;

    public UISprite sptRefineLvl;

    public UISprite sptMark;

    public UILabel lblESLV;

    //特殊宝石
    public UISprite sptExp;

    /// <summary>
    /// Shows "X n" only when the multiplier is above 1, as set by SetMultiple.
    /// </summary>
    public UILabelEx lblMulti;

    /// <summary>
    /// Last value passed to SetGroupValue, and null after a null fill. SetQuality, SetSpriteExp,
    /// the click handlers and the bag flags all read it, so it must be assigned before they run.
    /// </summary>
    public RewardStruct itemData;

    /// <summary>
    /// Anchor side handed to the tooltip; Clear resets it to Center.
    /// </summary>
    protected UIWidget.Pivot pivot = UIWidget.Pivot.Center;

    /// <summary>
    /// Icon size captured in InitGroup. SetIcon restores it for default types, and it scales team
    /// and VIP exp icons from normalHeight only.
    /// </summary>
    protected int normalWidth;

    protected int normalHeight;

    /// <summary>
    /// Tooltip handlers are bound only while this is true; UseItemTips sets it and Clear resets it.
    /// </summary>
    protected bool useItemTips = false;

    /// <summary>
    /// Set by SetIcon for the current item and read by SetQuality to pick the chip quality frame.
    /// </summary>
    protected bool isChip = false;

    /// <summary>
    /// Optional widgets may be missing and are null-checked. Spt_Item is used without a check for
    /// the background and normal sizes, so it must exist. Marker sprites are activated but blanked,
    /// so later SetSprite calls alone decide what shows.
    /// </summary>
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Adds an event trigger to the root if it has none, so OpenToolTipFunc has press, drag,
        // release and click events to bind.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        itemSprite = _parent.GetChildControl<UISprite>("Spt_Item");
        itemBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        itemNumber = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        itemQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
        lblName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        sptSuitTag = _parent.GetChildControl<UISprite>("Spt_Suit");
        sptRefineLvl = _parent.GetChildControl<UISprite>("Spt_Refine");
        sptMark = _parent.GetChildControl<UISprite>("Spt_Mark");
        lblESLV = _parent.GetChildControl<UILabel>("Lbl_ESLV");
        sptExp = _parent.GetChildControl<UISprite>("Spt_Exp");
        lblMulti = _parent.GetChildControl<UILabelEx>("Lbl_Muti");
        if (lblESLV != null)
        {
            lblESLV.gameObject.SetActive(false);
        }
        if (sptRefineLvl != null)
        {
            sptRefineLvl.gameObject.SetActive(true);
            RefIcon.SetSprite(sptRefineLvl, string.Empty);
        }
        if (sptSuitTag != null)
        {
            sptSuitTag.gameObject.SetActive(true);
            RefIcon.SetSprite(sptSuitTag, string.Empty);
        }
        if (sptMark != null)
        {
            sptMark.gameObject.SetActive(true);
            RefIcon.SetSprite(sptMark, string.Empty);
        }
        // The background is sized to match the icon as authored in the prefab.
        if (itemBg != null)
        {
            itemBg.width = itemSprite.width;
            itemBg.height = itemSprite.height;
        }
        if (sptExp != null)
        {
            sptExp.gameObject.SetActive(false);
        }
        normalWidth = itemSprite.width;
        normalHeight = itemSprite.height;
    }

    /// <summary>
    /// Builds a RewardStruct from type, id and display count, then runs the main fill path.
    /// </summary>
    protected void SetGroupValue(PrizeType _type, int _id, int _showCount, bool isShowX = false)
    {
        itemData = new RewardStruct(_type, _id, _showCount);
        SetGroupValue(itemData, isShowX);
    }

    /// <summary>
    /// A null struct clears the slot and returns, leaving itemData null. Otherwise the slot is
    /// activated and each part is refreshed in order. OpenToolTipFunc rebinds tooltip handlers only
    /// if UseItemTips was already called.
    /// </summary>
    public virtual void SetGroupValue(RewardStruct _struct, bool isShowX = false)
    {
        itemData = _struct;
        if (_struct == null)
        {
            ClearGroup();
            return;
        }
        sid = _struct.ItemID;
        parent.SetActive(true);
        SetIcon(itemData.ItemType, itemData.ItemID);
        SetQuality(itemData.quality);
        SetCount(itemData.count.ToString(), isShowX);
        OpenToolTipFunc();
        SetName(itemData.itemName);
        SetSpriteExp();
        SetMultiple(itemData.multiple);
    }

    /// <summary>
    /// Chips use the Advanced sprite type on both icon and background; other items use Sliced.
    /// </summary>
    protected virtual void SetIcon(PrizeType _type, int _id)
    {
        isChip = RefUniformItem.IsChip(_type, _id);
        itemSprite.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        if (itemBg != null)
        {
            itemBg.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        }
        RefIcon.SetSprite(itemSprite, RefUniformItem.GetItemIconID(_type, _id));

        // All three markers are blanked and the count shown first so a reused slot drops the
        // marks of its previous item (a mark chip hides the count below).
        RefIcon.SetSprite(sptSuitTag, string.Empty);
        RefIcon.SetSprite(sptRefineLvl, string.Empty);
        RefIcon.SetSprite(sptMark, string.Empty);
        if (itemNumber != null)
        {
            itemNumber.gameObject.SetActive(true);
        }
        // Per-type extras. Only the default branch restores the normal icon size. Equipment,
        // fragments, mark chips, gems and guardian draws keep whatever size the sprite already
        // has, so a slot last scaled for VIP or team exp stays scaled when it shows those types.
        switch (_type)
        {
            case PrizeType.PRIZE_EQUIPMENT:
                if (sptRefineLvl != null)
                {
                    if (itemData.equipInfo != null)
                    {
                        // Refine level 0 leaves the marker blank; any other level maps through
                        // GeneralDefine to an icon.
                        string LvIcon = itemData.equipInfo.refineLevel == 0 ? string.Empty : GeneralDefine.GetRefineLevelIcon(itemData.equipInfo.refineLevel);
                        RefIcon.SetSprite(sptRefineLvl, LvIcon);
                    }
                }
                if (sptSuitTag != null)
                {
                    RefEquipInfo refData = RefEquipInfo.GetRefEquip(_id);
                    // A nonzero SuitID gives the equipment the suit tag.
                    if (refData != null && refData.SuitID != 0)
                    {
                        RefIcon.SetSprite(sptSuitTag, "Mark_Suit");
                    }
                }
                break;
            case PrizeType.PRIZE_EQUIPMENT_FRAGMENT:
                if (sptSuitTag != null)
                {
                    // A fragment decides its suit tag through the equipment named by the chip's
                    // EquipID.
                    RefEquipChip chipref = RefEquipChip.GetRef(_id);
                    RefEquipInfo refData = RefEquipInfo.GetRefEquip(chipref.EquipID);
                    if (refData != null && refData.SuitID != 0)
                    {
                        RefIcon.SetSprite(sptSuitTag, "Mark_Suit");
                    }
                }
                break;
            // Mark chips show their border's mark and hide the count. When sptMark is absent, the
            // count stays visible.
            case PrizeType.PRIZE_MARK_CHIP:
                if (sptMark != null)
                {
                    RefBorder marktmp = RefBorder.GetBorder(_id);
                    RefIcon.SetSprite(sptMark, marktmp.MarkID);
                    if (itemNumber != null)
                    {
                        itemNumber.gameObject.SetActive(false);
                    }
                }
                break;
            case PrizeType.PRIZE_CORP_SKILL:
                // Both dimensions scale from normalHeight and are truncated; for example, a
                // normalHeight of 100 with factors 1.25 and 0.8 gives 125 by 80.
                itemSprite.width = (int)(normalHeight * PluginSingleton<GeneralDefine>.Instance.TeamExpSpriteWidth);
                itemSprite.height = (int)(normalHeight * PluginSingleton<GeneralDefine>.Instance.TeamExpSpriteHeight);
                break;
            case PrizeType.PRIZE_VIP_EXP:
                itemSprite.width = (int)(normalHeight * PluginSingleton<GeneralDefine>.Instance.VipExpSpriteWidth);
                itemSprite.height = (int)(normalHeight * PluginSingleton<GeneralDefine>.Instance.VipExpSpriteHeight);
                break;
            case PrizeType.Gem:
                break;
            case PrizeType.PRIZE_YUNYING_DRAW_ITEM:
            case PrizeType.PRIZE_YUNYING_DRAW_CHIP:
                // Replaces the uniform icon set above with the guardian's own icon.
                RefIcon.SetSprite(itemSprite, RefGuardian.GetGuardian(_id).icon);
                break;
            default:
                itemSprite.width = normalWidth;
                itemSprite.height = normalHeight;
                break;
        }
    }
    /// <summary>
    /// Hides the background and quality frame for currency rewards and re-enables them otherwise.
    /// It reads itemData, so call it after SetGroupValue.
    /// </summary>
    public void QuestHandle()
    {
        bool isCurrency = PluginSingleton<GeneralDefine>.Instance.IsCurrency(itemData.ItemType);
        if (itemBg != null)
        {
            itemBg.enabled = !isCurrency;
        }
        if (itemQuality != null)
        {
            itemQuality.enabled = !isCurrency;
        }
    }
    /// <summary>
    /// With no quality sprite this does nothing, not even reset the background. The background is
    /// first set to the normal quality background, and only equipment and equipment fragments
    /// replace it with a quality-specific one. Gems take their frame from the gem level and show
    /// the level label. Other items use the chip or normal quality icon and hide that label.
    /// </summary>
    public void SetQuality(int _quality)
    {
        if (itemQuality == null)
        {
            return;
        }
        RefIcon.SetSprite(itemBg, PluginSingleton<GeneralDefine>.Instance.QualityNormalBg);
        if (itemData.ItemType == PrizeType.Gem)
        {
            RefGem gem = RefGem.GetRef(itemData.ItemID, true);
            if (gem != null)
            {
                RefIcon.SetSprite(itemQuality, PluginSingleton<GeneralDefine>.Instance.GetGemQualityIcon_Square(gem.Level));
            }
            if (lblESLV != null)
            {
                lblESLV.gameObject.SetActive(true);
                lblESLV.text = gem != null ? gem.QualityLevelIconString() : string.Empty;
            }
        }
        else
        {
            RefIcon.SetSprite(itemQuality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon( _quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_quality));
            if (lblESLV != null)
            {
                lblESLV.gameObject.SetActive(false);
            }
            if(itemData.ItemType== PrizeType.PRIZE_EQUIPMENT || itemData.ItemType == PrizeType.PRIZE_EQUIPMENT_FRAGMENT)
            {
                RefIcon.SetSprite(itemBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon(_quality));
            }
        }
    }

    public void SetName(string itemName)
    {
        if (lblName == null)
        {
            return;
        }
        lblName.text = itemName;
    }

    /// <summary>
    /// Only gems with gem data change the sprite. Other items leave it as it was, so only InitGroup
    /// turns it off.
    /// </summary>
    protected virtual void SetSpriteExp()
    {
        if (sptExp==null)
        {
            return;
        }
        if (itemData.ItemType!= PrizeType.Gem || itemData.gem == null)
        {
            return;
        }
        // Shown when the gem's exp is above its BeseExp.
        sptExp.gameObject.SetActive(itemData.gem.exp > itemData.gem.refData.BeseExp);
    }

    /// <summary>
    /// With _isShowX, the localized letter-X is put before the count. The 32 font size forced by
    /// morethantworeward stays set afterwards.
    /// </summary>
    public virtual void SetCount(string _count,bool _isShowX = false)
    {
        if (itemNumber != null)
        {
            if (PluginSingleton<VersionMgr>.Instance.morethantworeward)
            {
                itemNumber.fontSize = 32;
            }
            if (_isShowX)
            {
                itemNumber.text = GameMessage.GetLang("*LetterX") + _count;
            }
            else
            {
                itemNumber.text = _count;
            }
            // When ruSpaceReplace is on, the text is overwritten with symbolX plus the count,
            // whatever _isShowX is.
            if (PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
            {
                itemNumber.text = PluginSingleton<GeneralDefine>.Instance.symbolX + _count;
            }
        }
    }
    /// <summary>
    /// A multiplier of 0 or 1 hides the label; 3 shows "X 3".
    /// </summary>
    public void SetMultiple(int _multi)
    {
        if (lblMulti != null)
        {
            lblMulti.gameObject.SetActive(_multi > 1);
            lblMulti.text = _multi > 1 ? "X " + _multi : string.Empty;
        }
    }
    /// <summary>
    /// Blanks the count and icon on top of the base clear; the quality, name and marker sprites
    /// keep their last values.
    /// </summary>
    protected override void ClearGroup()
    {
        base.ClearGroup();
        if (itemNumber != null)
        {
            itemNumber.text = string.Empty;
        }
        RefIcon.SetSprite(itemSprite, string.Empty);
    }

    /// <summary>
    /// Also turns off tooltip mode and resets the pivot for the next use of the slot.
    /// </summary>
    public void Clear()
    {
        this.ClearGroup();
        useItemTips = false;
        pivot = UIWidget.Pivot.Center;
    }

    public void Show(bool _show)
    {
        this.parent.SetActive(_show);
    }

    //点击显示详细
    public void UseItemTips(UIWidget.Pivot _pivot = UIWidget.Pivot.Center)
    {
        pivot = _pivot;
        useItemTips = true;

        OpenToolTipFunc();
    }

    /// <summary>
    /// EventDelegate.Set replaces existing handlers, so repeated calls do not stack. Press shows
    /// the tip, drag start and release hide it, and click opens the reward list.
    /// </summary>
    private void OpenToolTipFunc()
    {
        if (useItemTips && groupButton != null)
        {
            EventDelegate.Set(groupButton.onPress, OpenItemTip);
            EventDelegate.Set(groupButton.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
            EventDelegate.Set(groupButton.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
            EventDelegate.Set(groupButton.onClick, OpenItemView);
        }
    }

    /// <summary>
    /// Opens the view only for items of multi-reward use type with at least one reward entry, and
    /// lists the first entry's rewards.
    /// </summary>
    protected virtual void OpenItemView()
    {
        if (itemData.ItemType == PrizeType.Item)
        {
            RefItem item = RefItem.GetRefItem(itemData.ItemID);
            if (item != null && item.ItemUseType == ItemUseType.MULTI_REWARD && item.RewardList.Count > 0)
            {
                BaseWindowWrapper<ViewItemWindow>.Open();
                BaseWindowWrapper<ViewItemWindow>.instance.SetTitle(itemData.itemName);
                BaseWindowWrapper<ViewItemWindow>.instance.SetData(RefReward.GetRewardList(item.RewardList[0]));
            }
        }
    }

    protected virtual void OpenItemTip()
    {
        Singleton<ItemToolTips>.Instance.ShowItemTips(parent, pivot, itemData);
    }

    /// <summary>
    /// Cards and card fragments get the effect when the card's second StarLevel entry is 7; a
    /// fragment finds its card through CardID. Cards that do not match neither play nor stop an
    /// effect. Other items play it at quality 5 and stop it otherwise.
    /// </summary>
    public void SetRareEffect(BaseWindow window)
    {
        if (itemData.ItemType == PrizeType.Card || itemData.ItemType == PrizeType.PRIZE_CARD_FRAGMENT)
        {
            RefCard card = null;
            if (itemData.ItemType == PrizeType.Card)
            {
                card = RefCard.GetCardData(itemData.ItemID);
            }
            else
            {
                RefCardChip chip = RefCardChip.GetRefCardChip(itemData.ItemID);
                if(chip != null)
                {
                    card = RefCard.GetCardData(chip.CardID);
                }
            }
            if (card != null && card.StarLevel.Count >= 2 && card.StarLevel[1] == 7)
            {
                PlayEffect(window, "UI_Card_TopArticle", 1.0f);
            }
        }

        else if (itemData.quality == 5)
        {
            PlayEffect(window, "UI_Card_TopArticle", 1.0f);
        }

        else
        {
            StopEffect();
        }
    }

    /// <summary>
    /// Starts the named effect on this slot's root inside the window, then scales it.
    /// </summary>
    public override void PlayEffect(BaseWindow window, string _effectName, float _scale = 1.0f)
    {
        UIWidgetEffect effect = UIWidgetEffect.BeginEffect(window, _effectName, parent, false);
        effect.ScaleEffect(_scale);
    }

    /// <summary>
    /// The flag goes straight to SetActive: true shows the count and false hides it.
    /// </summary>
    public void HideItemCount(bool _isMuti)
    {
        itemNumber.gameObject.SetActive(_isMuti);
    }
}

/// <summary>
/// Bag slot that adds a new or merge badge, an equipped marker, an enhance level and capped counts,
/// and names its root by sort number.
/// </summary>
public class BagItemGroup : ItemGroup
{
    private UISprite sptNew;

    private UISprite sptEquip;

    private UILabel lblEquipLevel;

    /// <summary>
    /// The extra widgets are optional, and each use is null-checked.
    /// </summary>
    public override void InitGroup(UnityEngine.GameObject _parent)
    {
        base.InitGroup(_parent);
        sptNew = _parent.GetChildControl<UISprite>("Spt_Sign");
        sptEquip = _parent.GetChildControl<UISprite>("Spt_Equip");
        lblEquipLevel = _parent.GetChildControl<UILabel>("Lbl_Level");
    }

    /// <summary>
    /// Runs the base fill without the X prefix. A null input clears the slot and stops here. Unless
    /// _alwaysShowNum is set, equipment, gems and cards hide the count, and this overrides the
    /// zero-count hiding done in SetCount.
    /// </summary>
    public void SetData(RewardStruct _info,bool _alwaysShowNum = false)
    {
        SetGroupValue(_info, false);
        if (_info == null)
        {
            return;
        }
        if(itemNumber != null)
        {
            if (_alwaysShowNum)
            {
                itemNumber.gameObject.SetActive(true);
            }
            else
            {
                bool isActive = _info.ItemType != PrizeType.PRIZE_EQUIPMENT &&
                    _info.ItemType != PrizeType.Gem &&
                    _info.ItemType != PrizeType.Card;
                itemNumber.gameObject.SetActive(isActive);
            }
        }
        switch (_info.ItemType)
        {
            case PrizeType.PRIZE_EQUIPMENT:
                if (lblEquipLevel != null)
                {
                    // An enhance level of 0 hides the label; level 5 shows "+5".
                    bool isActive = _info.equipInfo != null && _info.equipInfo.enhanceLevel != 0;
                    lblEquipLevel.gameObject.SetActive(isActive);
                    lblEquipLevel.text = isActive ? "+" + _info.equipInfo.enhanceLevel : string.Empty;
                }
                if (sptEquip != null)
                {
                    // Shown when the equipment is attached to a card through a nonzero
                    // equipCardId; gems use their equipped card sid instead.
                    sptEquip.gameObject.SetActive(_info.equipInfo != null && _info.equipInfo.equipCardId != 0);
                }
                break;
            case PrizeType.Gem:
                if(sptEquip != null && _info.gem != null)
                {
                    sptEquip.gameObject.SetActive(_info.gem.equipedCardSid != 0);
                }
                if(lblEquipLevel != null)
                {
                    lblEquipLevel.gameObject.SetActive(false);
                }
                break;
            default:
                if(lblEquipLevel != null)
                {
                    lblEquipLevel.gameObject.SetActive(false);
                }
                if(sptEquip != null)
                {
                    sptEquip.gameObject.SetActive(false);
                }
                break;
        }
        // The merge flag runs last and, when the item can merge, reuses sptNew with the
        // FullyCompound sprite, overriding the new badge.
        RefreshNewFlag();
        RefreshCanMergeChipFlag();
        // The root is renamed to the sort number, so a sort number of 42 names it "42".
        parent.name = _info.GetSortNum().ToString();
    }

    /// <summary>
    /// The count defaults to 0, which BagItemGroup.SetCount hides.
    /// </summary>
    public void SetData(PrizeType _prizeType, int _itemId, int _count = 0)
    {
        RewardStruct _info = new RewardStruct(_prizeType, _itemId, _count);
        SetData(_info);

    }
    /// <summary>
    /// Non-numeric text is shown as given, with no prefix or visibility change. A numeric zero
    /// hides the count. Non-currency counts above 9999 are capped, so 12000 shows "9999+", while
    /// currencies always show the full number. The prefix here comes from GeneralDefine.X.
    /// </summary>
    public override void SetCount(string _count, bool _isShowX = false)
    {
        if (itemNumber != null)
        {
            int num = 0;
            if (!int.TryParse(_count, out num))
            {
                itemNumber.text = _count;
                return;
            }
            itemNumber.SetActive(num != 0);
            if (PluginSingleton<VersionMgr>.Instance.morethantworeward)
            {
                itemNumber.fontSize = 32;
            }
            if (_isShowX)
            {
                if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(itemData.ItemType))
                {
                    itemNumber.text = PluginSingleton<GeneralDefine>.Instance.X + _count;
                }
                else
                {
                    itemNumber.text = PluginSingleton<GeneralDefine>.Instance.X + (num > 9999 ? "9999+" : _count);
                }
            }
            else
            {
                if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(itemData.ItemType))
                {
                    itemNumber.text = _count;
                }
                else
                {
                    itemNumber.text = num > 9999 ? "9999+" : _count.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Equipment worn by a card never shows the badge; otherwise ItemMgr decides from the
    /// UniformID.
    /// </summary>
    public void RefreshNewFlag()
    {
        if (sptNew == null)
        {
            return;
        }
        if (itemData == null)
        {
            return;
        }
        if(itemData.ItemType == PrizeType.PRIZE_EQUIPMENT && itemData.equipInfo != null && itemData.equipInfo.equipCardId != 0)
        {
            sptNew.gameObject.SetActive(false);
            return;
        }
        sptNew.gameObject.SetActive(PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(itemData.UniformID));
        RefIcon.SetSprite(sptNew, "NewItem");
    }

    public void RefreshCanMergeChipFlag()
    {
        // With itemData null the flag is still shown, because only a non-null item that cannot
        // merge returns early.
        if (sptNew == null || (itemData !=null && !itemData.IsCanMerge()))
        {
            return;
        }
        sptNew.gameObject.SetActive(true);
        RefIcon.SetSprite(sptNew, "FullyCompound");
    }
}

/// <summary>
/// Reward slot whose card-fragment tooltip also shows the owned count against the required count.
/// </summary>
public class RewardItemGroup : BagItemGroup
{
    protected override void OpenItemTip()
    {
        if (itemData.ItemType == PrizeType.PRIZE_CARD_FRAGMENT)
        {
            RefCardChip refChip = RefCardChip.GetRefCardChip(itemData.ItemID);
            int serveCnt = PluginSingleton<ItemMgr>.Instance.GetCardChipCount(itemData.ItemID);
            string color = string.Empty;
            // An owned count at or above ChipCount is colored green, otherwise red; for example,
            // 30 owned of 50 renders a red "30/50" closed by the [-] tag.
            bool valid = serveCnt >= refChip.ChipCount;
            if (valid)
            {
                color = "[00FF00]";
            }
            else
            {
                color = "[FF0000]";
            }

            string str = string.Format("{0}{1}[-]/{2}", color, serveCnt, refChip.ChipCount);
            str = GameMessage.GetLang("Number") + str;

            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, pivot, itemData);
            // The info line is set after the tip is shown.
            Singleton<ItemToolTips>.Instance.SetInfo(str);

        }
        else
        {
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, pivot, itemData);
        }
    }
}


/// <summary>
/// Shows a rune reward without its count and opens the rune window on click for the card stored in
/// SetData.
/// </summary>
public class NextRuneItemGroup : ItemGroup
{
    private CardInfo cardInfo;
    public void SetData(RewardStruct info, CardInfo _cardinfo)
    {
        parent.gameObject.SetActive(true);
        cardInfo = _cardinfo;
        SetGroupValue(info, false);
        itemNumber.gameObject.SetActive(false);
        SetOnClickCall(ClickHandle, false);
    }
    private void ClickHandle()
    {
        BaseWindowWrapper<RuneItemWindow>.instance.OpenWindow();
        BaseWindowWrapper<RuneItemWindow>.instance.onlyNoRune = true;
        // The window opens in intensify state for the rune from itemData and the captured card.
        BaseWindowWrapper<RuneItemWindow>.instance.SetData(RuneEquipState.Equip_Intensify, RefRune.GetRef(itemData.ItemID), cardInfo, 0,false);
    }
}
