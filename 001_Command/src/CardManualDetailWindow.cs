/*
 * Shows one card's manual entry: a zoomable preview, name and description, normal and awakened
 * portraits, the active, leader, combo and passive skill slots, the fate list, and an
 * obtain-or-merge button. OpenWindow stores the entry and a navigation list, rebuilds the fates,
 * then either opens the window or redraws in place; OnOpen draws curCard. RefreshWnd redraws
 * everything from a RefCard and sets viewType directly to match that card. The Normal/Awaken
 * buttons go through the ViewType setter, which draws the connected card while curCard stays the
 * same. Packet handlers registered in OnPreOpen and removed in OnPreClose replace cardData and
 * curCard and redraw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 武将图鉴详细属性窗口
/// </summary>
public class CardManualDetailWindow : BaseWindowWrapper<CardManualDetailWindow>
{
    private UIButton btnClose;
    /// <summary>
    /// Its label and click action depend on whether enough chips are held and which view is shown;
    /// see RefreshWnd and OnOpenAccessWindow.
    /// </summary>
    private UIButton btnChannel;
    private UILabelEx lblChannelTxt;

    private UILabelEx cardName;
    private UILabelEx cardDesc;

    private UIPanel fatePanel;
    private UITable fateTable;
    private UIScrollView fateSv;
    private ViewCardGroup viewCardGroup;

    private UISkill activeSkill;
    private UISkill leaderSkill;
    private UISkill comblexSkill;

    /// <summary>
    /// Slots are bound to children named Spt_PassiveSkill_1 to Spt_PassiveSkill_4, so this count
    /// must match the prefab.
    /// </summary>
    private const int PASSIVE_SKILL_COUNT = 4;
    private UISkillBase[] passiveSkill = new UISkillBase[PASSIVE_SKILL_COUNT];

    private UIButton btnNormal;
    private UIButton btnAwaken;
    private UISprite sptNormal;
    private UISprite sptAwaken;
    private Transform normalRole;
    private Transform awakenRole;
    private UILabelEx lblUnableAwaken;
    /// <summary>
    /// Index 0 is the normal toggle and index 1 the awakened toggle; RefreshWnd turns on the one
    /// matching the drawn card.
    /// </summary>
    private UIToggle[] tgeCardType = new UIToggle[2];

    /// <summary>
    /// cardData and curCard change only in OpenWindow and the packet handlers; switching views
    /// draws the connected card but leaves both untouched, so chip counts always come from
    /// cardData.
    /// </summary>
    private CardManualData cardData;
    private List<UIFateGroup> fateList = new List<UIFateGroup>();
    private RefCard curCard;

    public enum ViewCardType
    {
        None,
        Normal,
        Awaken
    }

    /// <summary>
    /// RefreshWnd writes this field directly, so the setter's redraw runs only when a button click
    /// changes the value.
    /// </summary>
    private ViewCardType viewType;
    public ViewCardType ViewType
    {
        set
        {
            // Example: curCard is a normal card with ConnectionID 5 and Normal is shown; clicking
            // Awaken changes the value and draws card 5, and clicking Awaken again does nothing
            // because the value is unchanged.
            if (viewType != value)
            {
                viewType = value;

                switch (viewType)
                {
                    case ViewCardType.Normal:
                        if (curCard.IsAwaken)
                        {
                            // With ConnectionID 0 nothing is redrawn, but viewType keeps the new
                            // value.
                            if (curCard.ConnectionID != 0)
                            {
                                RefCard newCard = RefCard.GetCardData(curCard.ConnectionID);
                                RefreshWnd(newCard);
                            }
                        }
                        else
                        {
                            RefreshWnd(curCard);
                        }
                        break;
                    case ViewCardType.Awaken:
                        if (!curCard.IsAwaken)
                        {
                            if (curCard.ConnectionID != 0)
                            {
                                RefCard newCard = RefCard.GetCardData(curCard.ConnectionID);
                                RefreshWnd(newCard);
                            }
                        }
                        else
                        {
                            RefreshWnd(curCard);
                        }
                        break;
                }
            }
        }
    }

    private UIPanel cardViewPanel;
    private UIButton scaleCard;
    private TweenPosition moveTween;
    private TweenScale scaleTween;
    private TweenEuler rotateTween;
    private TweenAlpha shadeTween;
    private UIEventTrigger shadeEvent;
    private UIButton btnPreCard;
    private UIButton btnNextCard;
    /// <summary>
    /// Holds the entries that the left and right buttons cycle through; OpenWindow refills it each
    /// call.
    /// </summary>
    private List<CardManualData> cardsList = new List<CardManualData>();


    /// <summary>
    /// Binds every control by its child path; CardPreview carries the move, scale and rotate tweens
    /// that the zoom buttons drive together with the shade fade.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {

        base.OnInitUIControlLogic();

        fateList.Clear();

        cardViewPanel = uiPrefab.GetChildControl<UIPanel>("CardViewPanel");
        viewCardGroup = new ViewCardGroup();
        viewCardGroup.InitGroup(uiPrefab.GetChildControl<Transform>("CardViewPanel/CardPreview").gameObject);

        scaleCard = uiPrefab.GetChildControl<UIButton>("CardViewPanel/CardPreview/Btn_ScaleCard");
        moveTween = uiPrefab.GetChildControl<TweenPosition>("CardViewPanel/CardPreview");
        scaleTween = uiPrefab.GetChildControl<TweenScale>("CardViewPanel/CardPreview");
        rotateTween = uiPrefab.GetChildControl<TweenEuler>("CardViewPanel/CardPreview");
        shadeTween = uiPrefab.GetChildControl<TweenAlpha>("CardViewPanel/Spt_Shade");
        // The shade gets an event trigger so tapping it plays the zoom back in reverse.
        shadeEvent = shadeTween.AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(scaleCard.onClick, ToggleScaleCardView);
        EventDelegate.Set(shadeEvent.onClick, ReserveScaleCardView);

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, Close);

        btnChannel = uiPrefab.GetChildControl<UIButton>("Btn_AcquiringWay");
        EventDelegate.Set(btnChannel.onClick, OnOpenAccessWindow);
        lblChannelTxt = uiPrefab.GetChildControl<UILabelEx>("Btn_AcquiringWay/Lbl_Text");

        cardDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_InstructionInfo");
        cardName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");

        fatePanel = uiPrefab.GetChildControl<UIPanel>("UISv_Fate/Panel");
        fateTable = fatePanel.gameObject.GetComponentInChildrenFast<UITable>();
        fateSv = fatePanel.gameObject.GetComponentInChildrenFast<UIScrollView>();



        // The same object serves as a button and as toggle 0; a click routes through the ViewType
        // setter.
        btnNormal = uiPrefab.GetChildControl<UIButton>("RoleImage/Spt_HeadBefor/Tge_Normal");
        tgeCardType[0] = uiPrefab.GetChildControl<UIToggle>("RoleImage/Spt_HeadBefor/Tge_Normal");
        EventDelegate.Set(btnNormal.onClick, () =>
        {
            ViewType = ViewCardType.Normal;
        });
        btnAwaken = uiPrefab.GetChildControl<UIButton>("RoleImage/Spt_HeadAfter/Tge_Awake");
        tgeCardType[1] = uiPrefab.GetChildControl<UIToggle>("RoleImage/Spt_HeadAfter/Tge_Awake");
        EventDelegate.Set(btnAwaken.onClick, () =>
        {
            ViewType = ViewCardType.Awaken;
        });
        sptNormal = uiPrefab.GetChildControl<UISprite>("RoleImage/Spt_HeadBefor/Spt_Portrait");
        sptAwaken = uiPrefab.GetChildControl<UISprite>("RoleImage/Spt_HeadAfter/Spt_Portrait");

        normalRole = uiPrefab.GetChildControl<Transform>("RoleImage/Spt_HeadBefor");
        awakenRole = uiPrefab.GetChildControl<Transform>("RoleImage/Spt_HeadAfter");
        lblUnableAwaken = uiPrefab.GetChildControl<UILabelEx>("RoleImage/Lbl_UnableAwaken");
        // Both panels are added to the base wrapper's list of sub-panels alongside the window's
        // own panel.
        subUIPanels.Add(fatePanel);
        subUIPanels.Add(cardViewPanel);
        activeSkill = new UISkill();
        activeSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Skill/Spt_AutoSkill").gameObject);
        leaderSkill = new UISkill();
        leaderSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Skill/Spt_CaptainSkill").gameObject);

        comblexSkill = new UISkill();
        comblexSkill.InitGroup(uiPrefab.GetChildControl<Transform>("Skill/ComboSkill").gameObject);

        // Each of the four passive slots is created and bound to its numbered child.
        for (int i = 0; i < passiveSkill.Length; i++)
        {
            passiveSkill[i] = new UISkillBase();
            passiveSkill[i].InitGroup(uiPrefab.GetChildControl<Transform>("Skill/PassiveSkill/Spt_PassiveSkill_" + (i + 1)).gameObject);
        }

        btnPreCard = uiPrefab.gameObject.GetChildControl<UIButton>("Btn_Left");
        btnNextCard = uiPrefab.gameObject.GetChildControl<UIButton>("Btn_Right");
        EventDelegate.Set(btnPreCard.onClick, OnViewPreCard);
        EventDelegate.Set(btnNextCard.onClick, OnViewNextCard);

    }

    /// <summary>
    /// Icon-only skill slot: press shows a tooltip with the level-1 introduction and release hides
    /// it. ClearGroup does not reset skill, and SetSkillGroupValue(null) returns before binding
    /// handlers, so earlier handlers stay bound and callers null skill themselves to stop stale
    /// tooltips.
    /// </summary>
    private class UISkillBase : UIGroup
    {
        public UISprite skillSprite;
        public override void InitGroup(UnityEngine.GameObject _parent)
        {
            base.InitGroup(_parent);
            // The trigger is added to the slot root so press and release on the icon can be bound
            // later.
            groupButton = _parent.AddMissingComponent<UIEventTrigger>();
            skillSprite = _parent.GetChildControl<UISprite>("Spt_SkillIcon");

        }
        protected override void ClearGroup()
        {
            base.ClearGroup();
            sid = 0;
            RefIcon.SetSprite(skillSprite, string.Empty);
        }

        public RefSkillInfo skill;
        public virtual void SetSkillGroupValue(RefSkillInfo _skill, string _desc = "")
        {

            ClearGroup();
            if (_skill == null) { return; }
            skill = _skill;

            RefIcon.SetSprite(skillSprite, _skill.IconId);
            EventDelegate.Set(groupButton.onPress, PressLeaderSkill);
            EventDelegate.Set(groupButton.onRelease, ReleaseLeaderSkill);
        }

        protected virtual void PressLeaderSkill()
        {
            if (skill == null) { return; }

            Singleton<ItemToolTips>.Instance.ShowItemTips(groupButton.gameObject,
                          UIWidget.Pivot.Left,
                          skill.IconId,
                          skill.GetSkillName(),
                          string.Empty,
                          skill.GetSkillIntroduce(1));
        }

        /// <summary>
        /// 队长技 释放
        /// </summary>
        protected void ReleaseLeaderSkill()
        {

            Singleton<ItemToolTips>.Instance.HideToolTips();
        }
    }

    /// <summary>
    /// Adds a text label and an extra line appended to the tooltip; used for the active, leader and
    /// combo slots.
    /// </summary>
    private class UISkill : UISkillBase
    {
        private UILabelEx skillDesc;
        public override void InitGroup(UnityEngine.GameObject _parent)
        {
            base.InitGroup(_parent);
            skillDesc = _parent.GetChildControl<UILabelEx>("Lbl_SkillName");
        }
        protected override void ClearGroup()
        {
            base.ClearGroup();
            skillDesc.text = string.Empty;

            extraIntro = string.Empty;
        }

        string extraIntro = string.Empty;
        /// <summary>
        /// Clears the slot through SetSkillGroupValue first, so the label and extraIntro set
        /// afterwards are not wiped.
        /// </summary>
        public void SetGroupValue(RefSkillInfo _skill, string _desc = "", string _extraIntor = "")
        {

            SetSkillGroupValue(_skill, _desc);
            skillDesc.text = _desc;
            extraIntro = _extraIntor;
        }
        /// <summary>
        /// Calls the base tooltip first, then shows it again with extraIntro appended to the
        /// level-1 introduction.
        /// </summary>
        protected override void PressLeaderSkill()
        {

            base.PressLeaderSkill();
            if (skill == null) { return; }

            Singleton<ItemToolTips>.Instance.ShowItemTips(groupButton.gameObject,
                          UIWidget.Pivot.Left,
                          skill.IconId,
                          skill.GetSkillName(),
                          string.Empty,
                          skill.GetSkillIntroduce(1) + extraIntro);
        }
    }

    /// <summary>
    /// Registers three packet handlers and the return action; OnPreClose removes the same set, so
    /// each open pairs with one close.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 58,
            OnUnlockCard, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 50,
            OnAddCardchip, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 51,
            OnDelCardchip, false);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 58,
            OnUnlockCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 50,
            OnAddCardchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 51,
            OnDelCardchip);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);

        // Scrolls the fate list back to its start so the next card does not open mid-list.
        fateSv.ResetPosition();
    }

    /// <summary>
    /// Relies on OpenWindow having set curCard before opening, then drops the card's new-card
    /// record.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd(curCard);
        PluginSingleton<CardManualMgr>.Instance.DelNewCardRecord(curCard.ID);
    }

    /// <summary>
    /// Clears the preview, texts and skill slots; the combo slot's shown state is left as
    /// RefreshWnd last set it.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        viewCardGroup.SetCardGroupValue(null, this);
        cardName.text = string.Empty;
        cardDesc.text = string.Empty;

        activeSkill.SetSkillGroupValue(null);
        leaderSkill.SetSkillGroupValue(null);
        comblexSkill.SetSkillGroupValue(null);
        for (int i = 0; i < passiveSkill.Length; i++)
        {
            passiveSkill[i].SetSkillGroupValue(null);
        }
        lblUnableAwaken.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws the whole window for _refCard; cardData must already be set because the chip count
    /// below reads it. A null card only logs an error and keeps the previous contents.
    /// </summary>
    void RefreshWnd(RefCard _refCard)
    {
        if (_refCard == null)
        {
            Debug.LogError("refCard == null");
            return;
        }

        int len = this.cardsList.Count;
        // Navigation arrows appear only when the list holds two or more entries.
        this.btnNextCard.gameObject.SetActive(len > 1);
        this.btnPreCard.gameObject.SetActive(len > 1);
        // 卡牌预览
        CardInfo _info = new CardInfo();
        // The preview uses level 1 and the second StarLevel entry; with fewer than two entries
        // starLevel keeps its default value and an error is logged.
        _info.level = 1;
        if (_refCard.StarLevel.Count >= 2)
        {
            _info.starLevel = _refCard.StarLevel[1];
        }
        else
        {
            Debug.LogError("CardID:  " + _refCard.ID + "\t\tStarLevel.Count:  " + _refCard.StarLevel.Count);
        }

        _info.cardData = _refCard;
        viewCardGroup.defaultAnim = true;
        viewCardGroup.SetCardGroupValue(_info, this);
        viewCardGroup.preview.ClickAvatar(true);
        cardName.text = _refCard.GetName();
        cardDesc.text = _refCard.GetDescription();

        //侧面立绘设定
        normalRole.gameObject.SetActive(true);
        awakenRole.gameObject.SetActive(true);
        // Setting the toggle and the field directly, not through ViewType, avoids a second
        // RefreshWnd from inside this one.
        if (_refCard.IsAwaken)
        {
            tgeCardType[1].value = true;
            viewType = ViewCardType.Awaken;
        }
        else
        {
            tgeCardType[0].value = true;
            viewType = ViewCardType.Normal;
        }
        lblUnableAwaken.gameObject.SetActive(false);
        // Looks up chips by the entry's chip ID, or by 0 when the entry has no chip reference.
        int num = PluginSingleton<ItemMgr>.Instance.GetCardChipCount(cardData.refCardChip != null ? cardData.refCardChip.ID : 0);
        // Shows the merge text only when CanMergr accepts the count and the drawn card is normal;
        // the button is disabled while an awakened card is drawn.
        lblChannelTxt.text = cardData.CanMergr(num) && viewType == ViewCardType.Normal ? GameMessage.GetLang("$Win_CardManualAccess_Merge") : GameMessage.GetLang("$Win_CardManualAccess_Obtain");
        btnChannel.isEnabled = viewType == ViewCardType.Normal;
        if (_refCard.IsAwaken)
        {
            RefIcon.SetSprite(sptAwaken, RefModel.GetModel(_refCard.ModelID).GetIconID());

            if (_refCard.ConnectionID != 0)
            {
                RefCard refCard = RefCard.GetCardData(_refCard.ConnectionID);
                if (refCard != null)
                {
                    RefIcon.SetSprite(sptNormal, RefModel.GetModel(refCard.ModelID).GetIconID());
                }
            }
        }
        else
        {
            // A normal card with no connected card cannot awaken, so both portraits are hidden and
            // the notice is shown instead.
            if (_refCard.ConnectionID == 0)
            {
                normalRole.gameObject.SetActive(false);
                awakenRole.gameObject.SetActive(false);
                lblUnableAwaken.gameObject.SetActive(true);
            }
            else
            {
                RefIcon.SetSprite(sptNormal, RefModel.GetModel(_refCard.ModelID).GetIconID());
                if (_refCard.ConnectionID != 0)
                {
                    RefCard refCard = RefCard.GetCardData(_refCard.ConnectionID);
                    if (refCard != null)
                    {
                        RefIcon.SetSprite(sptAwaken, RefModel.GetModel(refCard.ModelID).GetIconID());
                    }
                }

            }

        }

        // A zero ID clears the slot and also drops the stored skill, since clearing alone leaves
        // the old press handler showing the previous tooltip.
        if (_refCard.ActiveSkillID != 0)
        {
            RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(_refCard.ActiveSkillID);
            activeSkill.SetGroupValue(skill, skill.GetSkillName());
        }
        else
        {
            activeSkill.SetSkillGroupValue(null);
            activeSkill.skill = null;
        }

        //队长技
        if (_refCard.LeaderSkillID != 0)
        {
            RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(_refCard.LeaderSkillID);
            // The leader slot's label gets the level-1 description instead of the skill name.
            leaderSkill.SetGroupValue(skill, skill.GetSkillDesc(1));
        }
        else
        {
            leaderSkill.SetSkillGroupValue(null);
            leaderSkill.skill = null;
        }

        int skillID = 0;
        RefCard major = null;
        // The combo skill comes from the card itself when it is a major card, otherwise from the
        // card named by the first ConvergenceHeroID; with neither, skillID stays 0.
        if (_refCard.major)
        {
            major = _refCard;
        }
        else if (_refCard.ConvergenceHeroID.Count > 0)
        {
            major = RefCard.GetCardData(_refCard.ConvergenceHeroID[0]);
        }
        if (major != null)
        {
            skillID = major.GetConvergenceSkillID();
        }
        // When skillID is 0 the slot is only hidden, not cleared.
        comblexSkill.parent.SetActive(skillID != 0);
        if (skillID != 0)
        {
            RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(skillID);
            // The tooltip extra text comes from the drawn card, even when the skill ID came from
            // its major card.
            comblexSkill.SetGroupValue(skill, skill.GetSkillName(), _refCard.GetConvergenceSkillDesc());
        }


        //被动技
        for (int i = 0; i < PASSIVE_SKILL_COUNT; i++)
        {
            // Slot i is filled only when the card has an i-th nonzero ID; IDs past the fourth are
            // ignored and missing ones clear the slot.
            if (i < _refCard.PassiveSkillID.Count && _refCard.PassiveSkillID[i] != 0)
            {
                RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(_refCard.PassiveSkillID[i]);
                passiveSkill[i].SetSkillGroupValue(skill);
            }
            else
            {
                passiveSkill[i].SetSkillGroupValue(null);
                passiveSkill[i].skill = null;
            }
        }

    }



    /// <summary>
    /// Builds one FateData per fate ID against the main team with an empty equipment list, forced
    /// open. Groups are reused and a prefab copy is added only when the list is short; surplus
    /// groups get null. Example: three groups and two fates fill groups 0 and 1 and clear group 2.
    /// </summary>
    void RefreshFateInfo(RefCard _refCard)
    {
        List<EquipInfo> teamEquip = new List<EquipInfo>();
        int fateCount = _refCard.FateID.Count;
        for (int i = 0; i < fateCount; i++)
        {
            CardTeamData team = PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.MainTeam);
            FateData data = new FateData(_refCard.FateID[i], 0, teamEquip, team);
            data.fateOpen = true;
            if (i >= fateList.Count)
            {
                UIFateGroup temp = new UIFateGroup();
                temp.InitGroup(fateTable.gameObject.AddChild(PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("FateTemp.prefab")));
                fateList.Add(temp);
            }
            fateList[i].SetGroupValue(data);
        }
        for (int i = fateCount; i < fateList.Count; i++)
        {
            fateList[i].SetGroupValue(null);
        }
        // Asks the table to lay out its children again, since group contents and count may have
        // changed.
        fateTable.repositionNow = true;

    }

    void ResetWindow()
    {
        viewCardGroup.SetCardGroupValue(null, this);
        cardName.text = string.Empty;
        cardDesc.text = string.Empty;

        activeSkill.SetSkillGroupValue(null);
        leaderSkill.SetSkillGroupValue(null);
        for (int i = 0; i < passiveSkill.Length; i++)
        {
            passiveSkill[i].SetSkillGroupValue(null);
        }
        lblUnableAwaken.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rejects a null entry with an error. Fates are built from _data, then the entry, list and
    /// curCard are replaced; an empty _cardsList hides the arrows and makes them find no index.
    /// </summary>
    public void OpenWindow(CardManualData _data, params CardManualData[] _cardsList)
    {

        if (_data == null)
        {
            Debug.LogError("传入的参数有错！不能为null");
            return;
        }
        RefreshFateInfo(_data.refCard);
        cardData = _data;
        cardsList.Clear();
        cardsList.AddRange(_cardsList);
        curCard = _data.refCard;
        // When the window is not yet open, DoOpen is called; when it is already open, this redraws
        // in place and drops the new-card record the same way OnOpen does.
        if (!hasOpen)
        {
            DoOpen();
        }
        else
        {
            RefreshWnd(curCard);
            PluginSingleton<CardManualMgr>.Instance.DelNewCardRecord(curCard.ID);
        }
    }


    /// <summary>
    /// Plays all four tweens backwards together, returning the preview and shade to their unzoomed
    /// state.
    /// </summary>
    void ReserveScaleCardView()
    {
        moveTween.PlayReverse();
        scaleTween.PlayReverse();
        shadeTween.PlayReverse();
        rotateTween.PlayReverse();
    }

    /// <summary>
    /// Flips the direction of all four tweens together, so they stay in step only while started
    /// together.
    /// </summary>
    void ToggleScaleCardView()
    {
        moveTween.Toggle();
        scaleTween.Toggle();
        shadeTween.Toggle();
        rotateTween.Toggle();
    }

    /// <summary>
    /// Steps back with wrap-around: at index 0 of three entries it opens index 2. If cardData is
    /// not in the list, as after a packet handler swaps it, nothing happens.
    /// </summary>
    void OnViewPreCard()
    {
        int curIndex = this.cardsList.IndexOf(this.cardData);
        if (curIndex == -1) { return; }
        int curTargetIndex = curIndex - 1;
        if (curTargetIndex < 0) { curTargetIndex = this.cardsList.Count - 1; }
        // ToArray passes a separate array, because OpenWindow clears cardsList before copying its
        // argument into it.
        this.OpenWindow(this.cardsList[curTargetIndex], this.cardsList.ToArray());
    }
    void OnViewNextCard()
    {
        int curIndex = this.cardsList.IndexOf(this.cardData);
        if (curIndex == -1) { return; }
        int curTargetIndex = curIndex + 1;
        // Steps forward with wrap-around: at index 2 of three entries it opens index 0.
        if (curTargetIndex > this.cardsList.Count - 1) { curTargetIndex = 0; }
        this.OpenWindow(this.cardsList[curTargetIndex], this.cardsList.ToArray());
    }


    /// <summary>
    /// Ignores failed unlocks; on success it makes the unlocked card's entry current and redraws,
    /// whichever card was shown.
    /// </summary>
    void OnUnlockCard(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_UnlockCard.data resp = _msg.GetPacketData<c2g.S_UnlockCard.data>();
        if (!resp.success)
        {
            return;
        }
        CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(resp.cardId);
        if (_cardData == null)
        {
            return;
        }
        cardData = _cardData;
        curCard = cardData.refCard;
        RefreshWnd(curCard);
    }
    void OnAddCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_AddCardchip.data resp = _msg.GetPacketData<c2g.S_AddCardchip.data>();
        // Looks up the entry by the packet's chipId and redraws it if one is found; the chip count
        // and merge text are read again inside RefreshWnd.
        CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(resp.chipId);
        if (_cardData == null)
        {
            return;
        }
        cardData = _cardData;
        curCard = cardData.refCard;
        RefreshWnd(curCard);
    }
    void OnDelCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_DelCardchip.data resp = _msg.GetPacketData<c2g.S_DelCardchip.data>();
        // Same as OnAddCardchip, so the merge text is updated after chips are removed.
        CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(resp.chipId);
        if (_cardData == null)
        {
            return;
        }
        cardData = _cardData;
        curCard = cardData.refCard;
        RefreshWnd(curCard);
    }
    /// <summary>
    /// Picks one of three actions: merge when CanMergr passes in normal view; otherwise, for an
    /// awakened curCard with a connected card, the obtain window for that connected card; else the
    /// obtain window for curCard. Example: an awakened curCard drawn in Normal view reaches the
    /// second branch and shows the normal card's sources.
    /// </summary>
    void OnOpenAccessWindow()
    {
        int num = PluginSingleton<ItemMgr>.Instance.GetCardChipCount(cardData.refCardChip != null ? cardData.refCardChip.ID : 0);
        if (cardData.CanMergr(num) && viewType == ViewCardType.Normal)
        {
            // The reward uses the card's ID and the count from CurChipCount, and is handed to the
            // merge window's instance after Open.
            RewardStruct reward = new RewardStruct(PrizeType.Cardchip, curCard.ID, cardData.CurChipCount(num));
            BaseWindowWrapper<BagMergeWindow>.Open();
            BaseWindowWrapper<BagMergeWindow>.instance.SetData(reward);
        }
        else if (curCard.IsAwaken && curCard.ConnectionID != 0)
        {
            RefCard card = RefCard.GetCardData(curCard.ConnectionID);
            if (card != null)
            {
                BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(card);
            }
        }
        else
        {
            BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(curCard);
        }
    }
}
