/*
 * Shows a card that has Star8Break set as an ordered list of upgrade levels and lighten steps, and
 * lets the player spend items to fill an upgrade bar or to lighten a step. OpenWindow builds that
 * list from the card's reference data. The open hooks register two network handlers and a
 * per-frame Update. ShowCurrent picks the entry matching the card's live state, and RefreshWnd and
 * RefreshUpgradeInfo redraw the controls for whichever entry previewData points at. Button
 * handlers check costs and send requests through CardListMgr; the response handlers play effects
 * and then redraw, and floating tips are queued and released one at a time by Update.
 */
using UnityEngine;
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

/// <summary>
/// Inherits uiPrefab, uiWindow, subUIPanels, Open and Close from BaseWindowWrapper and overrides
/// its open and close hooks below.
/// </summary>
public class MaxStarWindow : BaseWindowWrapper<MaxStarWindow>
{
    #region 内部class

    /// <summary>
    /// Selects which template object ShowTip clones: Normal maps to normalTip, Crit to critTip and
    /// LightenSkill to lightenSkillTip.
    /// </summary>
    public enum TipType
    {
        Normal,
        Crit,
        LightenSkill,
    }
    
    /// <summary>
    /// A queued floating message; content is written into every label of the cloned template, and
    /// tipType picks the template.
    /// </summary>
    public class Tip
    {
        public string content;
        public TipType tipType;

        public Tip(string _content, TipType _moveType)
        {
            content = _content;
            tipType = _moveType;
        }
    }
    
    #endregion
    
    #region 定义
    
    /// <summary>
    /// Kind of page in viewDataList: Upgrade entries carry a RefStarLangUpgrade in data and Lighten
    /// entries carry a RefStarLangExtraAttr; GetViewDataList never produces None.
    /// </summary>
    public enum UpgradeDataType
    {
        None,
        Upgrade,
        Lighten,
    }

    /// <summary>
    /// Cost display for one develop type: an icon, an owned/needed label and a press-to-show
    /// tooltip on the icon.
    /// </summary>
    public class UICostItem : UIGroup
    {
        public UISprite icon;
        public UILabelEx count;

        /// <summary>
        /// Stays false until UseItemTips is called, so the icon ignores presses before then.
        /// </summary>
        protected bool useItemTips = false;

        protected UIWidget.Pivot pivot = UIWidget.Pivot.Center;

        /// <summary>
        /// Last cost passed to SetGroupValue; the tooltip shows this item, so it must be set before
        /// the icon is pressed.
        /// </summary>
        private RewardStruct itemData;

        public UICostItem()
            : base() { }

        /// <summary>
        /// Looks up the child controls by name under parent and makes sure the icon has a
        /// UIEventTrigger, which becomes groupButton for the tooltip hooks.
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            icon = parent.GetChildControl<UISprite>("Spt_Icon");
            count = parent.GetChildControl<UILabelEx>("Lbl_Cost");
            groupButton = icon.gameObject.AddMissingComponent<UIEventTrigger>();
        }

        /// <summary>
        /// A null cost leaves the previous icon, label and itemData unchanged. Otherwise the owned
        /// count is colored with WhiteColor when it covers the cost and with RedColor when it does
        /// not: owning 5 of a cost of 10 shows the 5 in red, followed by /10.
        /// </summary>
        public void SetGroupValue(RewardStruct costItem)
        {
            if (costItem == null)
                return;
            
            itemData = costItem;
            RefIcon.SetSprite(icon, RefUniformItem.GetItemIconID(costItem.ItemType, costItem.ItemID));

            int itemCount = ItemMgr.GetItemCount(costItem.ItemType, costItem.ItemID);
            var colorOrange = string.Format("{0}{1}[-]", PluginSingleton<GeneralDefine>.Instance.WhiteColor, itemCount);
            var colorRed = string.Format("{0}{1}[-]", PluginSingleton<GeneralDefine>.Instance.RedColor, itemCount);

            string countStr = string.Empty;
            if (itemCount >= costItem.count)
                countStr = colorOrange;
            else
                countStr = colorRed;

            count.text = string.Format("{0}/{1}", countStr, costItem.count);
        }

        /// <summary>
        /// Can be called on every refresh, because EventDelegate.Set replaces each handler list
        /// instead of appending to it, so repeated calls do not stack handlers.
        /// </summary>
        public void UseItemTips(UIWidget.Pivot _pivot)
        {
            pivot = _pivot;
            useItemTips = true;

            OpenToolTipFunc();
        }

        private void OpenToolTipFunc()
        {
            if (useItemTips && groupButton != null)
            {
                // Press shows the tip, and starting a drag or releasing hides it, so the tip stays
                // up only while the icon is held.
                EventDelegate.Set(groupButton.onPress, OpenItemTip);
                EventDelegate.Set(groupButton.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
                EventDelegate.Set(groupButton.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
            }
        }

        protected virtual void OpenItemTip()
        {
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, pivot, itemData);
        }
    }
    
    /// <summary>
    /// One page of the window: the kind of entry, its level and the reference row behind it.
    /// </summary>
    public class ViewData
    {
        public UpgradeDataType dataType;
        public int level;
        public object data;

        public ViewData(UpgradeDataType _dataType, int _level, object _data)
        {
            dataType = _dataType;
            level = _level;
            data = _data;
        }

        /// <summary>
        /// Two entries are equal when they have the same kind and point at the very same data
        /// object; level is not compared. List.IndexOf in RefreshUpgradeInfo relies on this to find
        /// previewData in viewDataList.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ViewData)
            {
                ViewData info = obj as ViewData;
                return info.dataType == dataType && ReferenceEquals(info.data, data);
            }

            return false;
        }

        /// <summary>
        /// Combines the kind with the data object's hash, so data has to be non-null for hashing.
        /// </summary>
        public override int GetHashCode()
        {
            return dataType.GetHashCode() ^ data.GetHashCode();
        }
    }
    
    #endregion

    #region 图片
    
    /// <summary>
    /// Effect names chosen by PlayerUpgradeEffect: Normal uses the first pair and Advance the
    /// second, and any times value other than 1 in the response picks the X10 variant.
    /// </summary>
    private const string Normal_Single = "UI_Effect_EquipWash_CoinX1";
    private const string Normal_Multi = "UI_Effect_EquipWash_CoinX10";
    private const string Advance_Single = "UI_Effect_EquipWash_DiamondX1";
    private const string Advance_Multi = "UI_Effect_EquipWash_DiamondX10";

    /// <summary>
    /// Effects played over the whole window on a successful lighten; the combat one is used when
    /// the lightened row adds the ConvergenceSkill type.
    /// </summary>
    private const string LightenNormal = "UI_Effect_EquipWash_lighten";
    private const string LightenSkill = "UI_Effect_EquipWash_lighten_combat";

    /// <summary>
    /// Played over the progress info panel when an upgrade response moves the card into a new
    /// level.
    /// </summary>
    private const string EffectUp = "UI_Effect_EquipWash_levelup";

    #endregion
    
    #region 表现

    /// <summary>
    /// Static template cloned for each lighten cost row; it is hidden so that only its clones
    /// appear in costGrid.
    /// </summary>
    private static GameObject itemPrefab;
    
    private UITexture avatar;

    private ModelPreview preview;

    private UILabelEx lblCardLvl;
    private UILabelEx lblCardName;
    private UILabelEx lblTip;
    private UIButtonEx btnView;

    private UILabelEx lblStarLangLvl;

    private UIButtonEx btnLeft;
    private UIButtonEx btnRight;

    /// <summary>
    /// Two toggle buttons: index 0 selects Normal and index 1 selects Advance for developType.
    /// </summary>
    private UIButtonEx[] upTypes = new UIButtonEx[2];

    private UIProgressBar progressBar;
    private UILabelEx lblStatus;

    private UILabelEx lblAttrName;
    private UILabelEx lblAttrName_Finish;

    private UICostItem normalCost;
    private UICostItem advanceCost;

    private UIButtonEx upgradeSingles;
    private UIButtonEx upgradeMulti;

    private UISprite sptNormalSkillIcon;
    private UILabelEx lblNormalSkillName;
    private UILabelEx lblNormalSkillName_Finish;

    private UIButtonEx btnLighten;
    private UIGrid costGrid;

    private GameObject containerInfo;
    private TweenPosition infoTp;

    private GameObject goProgress;
    private GameObject goOpenNormalSkill;
    private GameObject goOpenSkill;
    private UISprite sptSkillIcon;
    private UILabelEx lblSkillName;
    private UILabelEx lblSkillName_Finish;
    private UIEventTrigger btnViewSkillDetail;

    private UIWidget upgradeWidget;

    private GameObject containerOpen;

    #endregion

    #region 数据

    /// <summary>
    /// Cost rows for the lighten page, created on demand and reused across refreshes; rows beyond
    /// the current cost count are hidden, not destroyed.
    /// </summary>
    private List<SpendItemGroup> itemGroupList = new List<SpendItemGroup>();

    /// <summary>
    /// All pages in display order, built by GetViewDataList; viewIdx indexes into it.
    /// </summary>
    private List<ViewData> viewDataList = new List<ViewData>();

    /// <summary>
    /// Develop type used for the next upgrade request and for choosing the upgrade effect; reset to
    /// Normal on every open.
    /// </summary>
    private StarLangDevelopType developType;

    private CardInfo card;

    /// <summary>
    /// Bar value in raw units last drawn by SetCurrentUpgradeValue or ChangeProgressBar;
    /// ChangeProgressBar compares against it to skip a repeated animation.
    /// </summary>
    public int progressBarWinNum;

    /// <summary>
    /// Local positions of two marker objects. maxH is their vertical distance, used to move the
    /// progress object in step with the bar value.
    /// </summary>
    private Vector3 starPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    private float maxH;

    private GameObject tipParent;
    private GameObject normalTip;
    private GameObject critTip;
    private GameObject lightenSkillTip;
    /// <summary>
    /// First-in first-out queue of tips waiting to be shown: AddTips appends at the back, Update
    /// takes from the front, and OnClose drops whatever is left.
    /// </summary>
    private List<Tip> tips = new List<Tip>();
    /// <summary>
    /// Minimum seconds between two tips shown by Update.
    /// </summary>
    private float intervalTime = 0.5f;

    /// <summary>
    /// Countdown to the next tip. It keeps falling below zero while the queue is empty, so a tip
    /// added after a pause appears on the next frame.
    /// </summary>
    private float currentTime;

    /// <summary>
    /// Assigning a different, non-null entry here redraws the page against the live state;
    /// assigning the same reference does nothing. ShowCurrent writes the backing field directly and
    /// redraws through RefreshWnd instead.
    /// </summary>
    public ViewData PreviewData
    {
        get
        {
            return previewData;
        }
        set
        {
            if (!ReferenceEquals(previewData, value))
            {
                previewData = value;

                if (previewData != null)
                {
                    RefreshUpgradeInfo(card.starLangInfo, false);
                }
            }
        }
    }
    private ViewData previewData;

    /// <summary>
    /// Position of previewData in viewDataList, recomputed with IndexOf on each RefreshUpgradeInfo;
    /// it is -1 before the first refresh.
    /// </summary>
    private int viewIdx = -1;

    #endregion

    //---------------------------------------------------------------------------------------
    #region override

    protected override void OnInitUIControlLogic()
    {
        // Runs when the prefab is set up. It caches every control by its path under uiPrefab,
        // hooks the button events and adds sub-panels to subUIPanels, so these paths have to match
        // the prefab hierarchy.
        base.OnInitUIControlLogic();

        itemGroupList.Clear();

        // StarPos and EndPos give the bottom and top of the bar's travel; with StarPos at y 0 and
        // EndPos at y 200, maxH is 200.
        starPos = uiPrefab.GetChildControl<Transform>("Container_Info/UpgradeProgress/StarPos").gameObject.transform.localPosition;
        endPos = uiPrefab.GetChildControl<Transform>("Container_Info/UpgradeProgress/EndPos").gameObject.transform.localPosition;
        maxH = endPos.y - starPos.y;

        // itemPrefab is static, so a later initialization replaces it with the newest prefab's
        // template.
        itemPrefab = uiPrefab.GetChildControl<Transform>("Panel_Top/Container_Open/Prefab_Item").gameObject;
        itemPrefab.gameObject.SetActive(false);

        var backBtn = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
        EventDelegate.Set(backBtn.onClick, Close);
        //-- 左侧卡牌预览信息
        avatar = uiPrefab.GetChildControl<UITexture>("TeamRoleInfo/Tex_Avatar");
        lblCardLvl = uiPrefab.GetChildControl<UILabelEx>("TeamRoleInfo/Lbl_Lv");
        lblCardName = uiPrefab.GetChildControl<UILabelEx>("TeamRoleInfo/Lbl_Name");
        lblTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
        btnView= uiPrefab.GetChildControl<UIButtonEx>("Btn_View");
        //-- 星蕴等级
        lblStarLangLvl = uiPrefab.GetChildControl<UILabelEx>("Panel_Top/Lbl_Level");
        //-- 页面左右调节按钮
        btnLeft = uiPrefab.GetChildControl<UIButtonEx>("Container_Info/Btn_Left");
        btnRight = uiPrefab.GetChildControl<UIButtonEx>("Container_Info/Btn_Right");
        progressBar = uiPrefab.GetChildControl<UIProgressBar>("Container_Info/UpgradeProgress/UIPrg_Up");
        lblStatus = uiPrefab.GetChildControl<UILabelEx>("Container_Info/UpgradeProgress/Info/Lbl_Content");
        lblAttrName = uiPrefab.GetChildControl<UILabelEx>("Container_Info/UpgradeProgress/Info/Effect/Lbl_Name");
        lblAttrName_Finish = uiPrefab.GetChildControl<UILabelEx>("Container_Info/UpgradeProgress/Info/Effect/Lbl_NameFull");
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Container_Info/UpgradeProgress/UIPrg_Up"));
        //-- 培养类型选择
        upTypes[0] = uiPrefab.GetChildControl<UIButtonEx>("Panel_Top/Container_Upgrade/Tge_Normal");
        upTypes[1] = uiPrefab.GetChildControl<UIButtonEx>("Panel_Top/Container_Upgrade/Tge_High");
        //-- 升级消耗情况
        normalCost = new UICostItem();
        // Each cost item is rooted at its toggle button, so its icon and count label are looked up
        // under that toggle.
        normalCost.InitGroup(uiPrefab.GetChildControl<Transform>("Panel_Top/Container_Upgrade/Tge_Normal").gameObject);
        advanceCost = new UICostItem();
        advanceCost.InitGroup(uiPrefab.GetChildControl<Transform>("Panel_Top/Container_Upgrade/Tge_High").gameObject);
        //-- 升级按钮
        upgradeSingles = uiPrefab.GetChildControl<UIButtonEx>("Panel_Top/Container_Upgrade/Btn_One");
        upgradeMulti = uiPrefab.GetChildControl<UIButtonEx>("Panel_Top/Container_Upgrade/Btn_Ten");
        //-- 开孔成功技能预览
        sptNormalSkillIcon = uiPrefab.GetChildControl<UISprite>("Container_Info/OpenSkill/Spt_Icon");
        lblNormalSkillName = uiPrefab.GetChildControl<UILabelEx>("Container_Info/OpenSkill/Effect/Lbl_Name");
        lblNormalSkillName_Finish = uiPrefab.GetChildControl<UILabelEx>("Container_Info/OpenSkill/Effect/Lbl_NameFull");
        goOpenSkill = uiPrefab.GetChildControl<Transform>("Container_Info/OpenSkillEnd").gameObject;
        sptSkillIcon = uiPrefab.GetChildControl<UISprite>("Container_Info/OpenSkillEnd/Spt_Icon");
        btnViewSkillDetail = sptSkillIcon.gameObject.AddMissingComponent<UIEventTrigger>();
        lblSkillName = uiPrefab.GetChildControl<UILabelEx>("Container_Info/OpenSkillEnd/Effect/Lbl_Name");
        lblSkillName_Finish = uiPrefab.GetChildControl<UILabelEx>("Container_Info/OpenSkillEnd/Effect/Lbl_NameFull");
        //-- 开孔功能按钮
        btnLighten = uiPrefab.GetChildControl<UIButtonEx>("Panel_Top/Container_Open/Btn_Open");
        costGrid = uiPrefab.GetChildControl<UIGrid>("Panel_Top/Container_Open/Cost");

        containerInfo = uiPrefab.GetChildControl<Transform>("Container_Info").gameObject;
        infoTp = containerInfo.GetComponent<TweenPosition>();
        
        goOpenNormalSkill = uiPrefab.GetChildControl<Transform>("Container_Info/OpenSkill").gameObject;

        goProgress = uiPrefab.GetChildControl<Transform>("Container_Info/UpgradeProgress").gameObject;
        // The upgrade layout is the starting state; RefreshUpgradeInfo then switches these
        // containers for each page.
        goProgress.SetActive(true);

        uiPrefab.GetChildControl<Transform>("Panel_Top/Container_Open").gameObject.SetActive(false);

        upgradeWidget = uiPrefab.GetChildControl<UIWidget>("Panel_Top/Container_Upgrade");
        upgradeWidget.gameObject.SetActive(true);
        
        containerOpen = uiPrefab.GetChildControl<Transform>("Panel_Top/Container_Open").gameObject;
        
        // The toggles only record the chosen type; nothing is redrawn until the next refresh or
        // upgrade request.
        EventDelegate.Set(upTypes[0].onClick, delegate
                                              {
                                                  developType = StarLangDevelopType.Normal;
                                              });
        EventDelegate.Set(upTypes[1].onClick, delegate
                                              {
                                                  developType = StarLangDevelopType.Advance;
                                              });
        EventDelegate.Set(btnLeft.onClick, OnViewPreUpgrade);
        EventDelegate.Set(btnRight.onClick, OnViewNextUpgrade);
        EventDelegate.Set(btnView.onClick, OnViewUpgradeDetail);
        EventDelegate.Set(upgradeSingles.onClick, OnUpgradeSingles);
        EventDelegate.Set(upgradeMulti.onClick, OnUpgradeMulti);
        EventDelegate.Set(btnLighten.onClick, OnConfirmLighten);
        // Press and release on the lighten skill icon show and hide the convergence skill tooltip.
        EventDelegate.Set(btnViewSkillDetail.onPress, PressOpenSkill);
        EventDelegate.Set(btnViewSkillDetail.onRelease, ReleaseOpenSkill);

        tipParent = uiPrefab.GetChildControl<Transform>("TipParent").gameObject;
        // Tip templates placed in the prefab; ShowTip clones them under tipParent and copies their
        // local position.
        normalTip = uiPrefab.GetChildControl<Transform>("Panel_Top/Spt_Normal").gameObject;
        critTip = uiPrefab.GetChildControl<Transform>("Panel_Top/Spt_Crit").gameObject;
        lightenSkillTip = uiPrefab.GetChildControl<Transform>("Panel_Top/Spt_Open").gameObject;

        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Container_Info/UpgradeProgress/Info"));
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Panel_Top"));
    }

    protected override void OnPreOpen()
    {
        // Handlers are registered here and removed in OnPreClose, so responses reach this window
        // only while it is open; Update is added to the window manager's per-frame list under the
        // same pairing.
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(24, 10, S180a_StarLangLighten, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(24, 11, S180b_StarLangUpgrade, false);

        EventDelegate.Add(WindowManager.Instance.onUpdate, Update);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Every open starts on Normal, whatever was chosen last time.
        developType = StarLangDevelopType.Normal;

        // Reads card, so OpenWindow has to set card before Open runs.
        preview = ModelPreviewManager.Instance.CreateModelPreview(card.cardData, avatar, null,
                                                                  false, false, 
                                                                  false, null);
        if (preview != null)
        {
            // Avatar clicks and drags go to the preview only when one was created.
            UIEventListener.Get(avatar.gameObject).onClick = preview.ClickAvatar;
            UIEventListener.Get(avatar.gameObject).onDrag = preview.DragAvatar;
        }
        
        ShowCurrent();
    }

    /// <summary>
    /// Picks the page matching the card's live state: the Lighten entry at starLangLevel when
    /// CheckLightenPremise holds, otherwise the Upgrade entry at that level. With starLangLevel 2
    /// and the premise true, the Lighten page of level 2 is chosen. If nothing matches, previewData
    /// keeps its previous value and RefreshWnd still runs.
    /// </summary>
    private void ShowCurrent()
    {
        UpgradeDataType matchType = card.starLangInfo.CheckLightenPremise() ? UpgradeDataType.Lighten : UpgradeDataType.Upgrade;
        
        int viewIndex = viewDataList.FindIndex(item => item.dataType == matchType && item.level == card.starLangInfo.starLangLevel);

        if (viewIndex != -1)
            previewData = viewDataList[viewIndex];
        else
            Debug.LogError("match:  " + matchType + "\t\t\tlightenLevel:  " + card.starLangInfo.lightenLevel);
        
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(24, 10, S180a_StarLangLighten);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(24, 11, S180b_StarLangUpgrade);

        EventDelegate.Remove(WindowManager.Instance.onUpdate, Update);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // The preview created in OnOpen is destroyed here, and queued tips are discarded so that
        // none show on the next open.
        ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);

        tips.Clear();
    }

    /// <summary>
    /// Shows at most one tip per intervalTime seconds, using NGUI's RealTime so that the pace does
    /// not depend on Time.timeScale.
    /// </summary>
    public void Update()
    {
        currentTime -= RealTime.deltaTime;
        
        if (tips.Count > 0 && currentTime <= 0f)
        {
            var tip = tips[0];
            ShowTip(tip);

            currentTime = intervalTime;

            tips.RemoveAt(0);
        }
    }

    /// <summary>
    /// Appends in argument order; a null or empty array is ignored.
    /// </summary>
    private void AddTips(params Tip[] _tips)
    {
        if (_tips == null || _tips.Length <= 0)
            return;
        
        for (int i = 0; i < _tips.Length; i++)
        {
            tips.Add(_tips[i]);
        }
    }

    /// <summary>
    /// Clones the template for the tip's type, plays its alpha and scale tweens and destroys the
    /// clone once the longer tween ends. An alpha tween with delay 0.2 and duration 1 and a scale
    /// tween with delay 0 and duration 0.5 give the clone a life of 1.2 seconds.
    /// </summary>
    private void ShowTip(Tip _tip)
    {
        float tipTime = 0f;
        
        GameObject curTip = null;
        
        switch (_tip.tipType)
        {
            case TipType.Normal:
                curTip = normalTip;
                break;
            case TipType.Crit:
                curTip = critTip;
                break;
            case TipType.LightenSkill:
                curTip = lightenSkillTip;
                break;
        }
        // An unmapped type, or a template missing from the prefab, drops the tip.
        if (curTip == null)
            return;

        GameObject tipG = NGUITools.AddChild(tipParent, curTip);
        tipG.SetActive(true);
        tipG.transform.localPosition = curTip.transform.localPosition;

        float tAlpha = 0f;
        float tS = 0f;
        TweenAlpha ta = tipG.GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.PlayForward();
            tAlpha = ta.delay + ta.duration;
        }

        TweenScale ts = tipG.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.PlayForward();
            tS = ts.delay + ts.duration;
        }

        // If neither tween exists, tipTime stays 0 and the clone is destroyed with no delay.
        tipTime = Mathf.Max(tAlpha, tS);

        // Includes inactive labels, so hidden labels in the template also receive the text.
        var labels = tipG.GetComponentsInChildren<UILabelEx>(true);
        for (int j = 0; j < labels.Length; j++)
        {
            labels[j].text = _tip.content;
        }

        tipG.Destroy(tipTime);
    }
    #endregion

    //---------------------------------------------------------------------------------------
    public void OpenWindow(CardInfo _card)
    {
        // A null card, or one without Star8Break, leaves the window and its state untouched.
        if (_card == null || !_card.cardData.Star8Break)
            return;

        // card and viewDataList are set before Open because OnOpen reads both. When the list comes
        // out empty they stay assigned, but the window does not open.
        card = _card;

        viewDataList = GetViewDataList(card.cardData);
        
        if (viewDataList.Count == 0)
            return;
        
        Open();
    }

    /// <summary>
    /// Redraws the header fields and then the page for previewData against the live state; it is
    /// also the fallback after a failed server response.
    /// </summary>
    private void RefreshWnd()
    {
        lblCardLvl.text = "[b]Lv." + card.level;
        lblCardName.text = card.cardData.GetName();

        // The tip text takes the convergence skill open level from the reference table.
        int level = RefStarLangExtraAttr.GetConvergenceSkillOpenLevel(card.cardData);
        lblTip.text = GameMessage.GetLang("ConvergenceSkillOpenTip", level);

        var curStarLang = card.starLangInfo;
        RefreshUpgradeInfo(curStarLang);  
    }

    /// <summary>
    /// Decides whether the upgrade controls are visible: only on an Upgrade page at or above the
    /// current level, and not on the current level when the card already meets the lighten premise.
    /// With current level 3 and no premise, pages 3 and 4 show them and page 2 does not.
    /// </summary>
    private bool CheckShowContainerUpgrade(CardStarLang curStarLang)
    {
        if (previewData.dataType != UpgradeDataType.Upgrade)
            return false;
        
        if (previewData.level < curStarLang.starLangLevel)
            return false;
        else if(previewData.level == curStarLang.starLangLevel && curStarLang.CheckLightenPremise())
            return false;

        return true;
    }
    
    /// <summary>
    /// Redraws the page for previewData against curStarLang, which is either the live state or a
    /// modified clone; PlayerUpgradeEffect passes a clone to show a full bar for the level just
    /// finished. When ignorePosEffect is set, the info panel tween does not play forward. _callBack
    /// runs after everything is drawn, but not on the early return for a null previewData.
    /// </summary>
    private void RefreshUpgradeInfo(CardStarLang curStarLang, bool ignorePosEffect = false, EventDelegate.Callback _callBack = null)
    {
        if (previewData == null)
        {
            Debug.LogError("Error!! previewData == null");
            return;
        }
        
        // Running effects and all name labels are reset first, so a page switch starts clean and
        // only the branch below turns the right ones back on.
        UINormalEffect.StopEffect(sptNormalSkillIcon.gameObject);
        UINormalEffect.StopEffect(sptSkillIcon.gameObject);
        UINormalEffect.StopEffect(progressBar.gameObject);
        
        lblAttrName.gameObject.SetActive(false);
        lblAttrName_Finish.gameObject.SetActive(false);

        lblSkillName.gameObject.SetActive(false);
        lblSkillName_Finish.gameObject.SetActive(false);
        lblNormalSkillName.gameObject.SetActive(false);
        lblNormalSkillName_Finish.gameObject.SetActive(false);
        
        goProgress.SetActive(previewData.dataType == UpgradeDataType.Upgrade);

        bool showContainerUpgrade = CheckShowContainerUpgrade(curStarLang);
        // The upgrade widget is hidden through alpha rather than SetActive, so the object and its
        // toggles stay active.
        upgradeWidget.alpha = showContainerUpgrade ? 1 : 0;
        // The lighten cost panel appears only on Lighten pages above the current lighten level,
        // that is, on steps not yet lightened.
        containerOpen.gameObject.SetActive(previewData.level > curStarLang.lightenLevel && previewData.dataType == UpgradeDataType.Lighten);
        goOpenNormalSkill.SetActive(previewData.dataType == UpgradeDataType.Lighten);
        goOpenSkill.SetActive(previewData.dataType == UpgradeDataType.Lighten);
        // The arrows hide at the ends of the list; with four pages, index 0 hides the left arrow
        // and index 3 hides the right one.
        viewIdx = viewDataList.IndexOf(previewData);
        btnLeft.gameObject.SetActive(viewIdx != 0);
        btnRight.gameObject.SetActive(viewIdx != viewDataList.Count - 1);

        lblStarLangLvl.text = GameMessage.GetLang("StarLangLevel", previewData.level);

        // The toggle matching developType is switched on, so the UI reflects the type set in
        // OnOpen or by a toggle click.
        if (developType == StarLangDevelopType.Normal)
        {
            upTypes[0].gameObject.GetComponent<UIToggle>().value = true;
        }
        else if (developType == StarLangDevelopType.Advance)
        {
            upTypes[1].gameObject.GetComponent<UIToggle>().value = true;
        }
        
        if (previewData.dataType == UpgradeDataType.Upgrade)
        {
            RefStarLangUpgrade upgrade = previewData.data as RefStarLangUpgrade;

            // Finished levels show a full bar (AddLimit), the current level shows starLangValue,
            // and future levels stay at 0.
            int curValue = 0;
            if (previewData.level < curStarLang.starLangLevel)
                curValue = upgrade.AddLimit;
            else if (previewData.level == curStarLang.starLangLevel)
                curValue = curStarLang.starLangValue;
            
            // Only the current level goes through SetCurrentUpgradeValue, which may animate; other
            // levels jump straight to their value.
            if (previewData.level == curStarLang.starLangLevel)
            {
                SetCurrentUpgradeValue(curValue);
            }
            else
            {
                // With AddLimit 100 and curValue 100 the bar is 1.0, full.
                progressBar.value = (float)curValue / (float)upgrade.AddLimit;
                SetEffectPos();
            }

            lblAttrName.text = upgrade.GetName();
            lblAttrName_Finish.text = upgrade.GetName() + " +" + upgrade.AddLimit;
            lblAttrName.gameObject.SetActive(showContainerUpgrade);
            lblAttrName_Finish.gameObject.SetActive(!showContainerUpgrade);
            
            lblStatus.text = string.Format("{0}/{1}", curValue, upgrade.AddLimit);
            lblStatus.gameObject.SetActive(showContainerUpgrade);

            // The bar effect starts only when there is some progress to show.
            if (progressBar.value > 0)
            {
                string effName = upgrade.GetAttrEffectName();
                UINormalEffect.BeginEffect(this, effName, progressBar.gameObject);
            }
            
            // Both cost items are refreshed on every Upgrade page, and UseItemTips hooks their
            // tooltips again.
            normalCost.SetGroupValue(upgrade.GetCostItem(StarLangDevelopType.Normal));
            normalCost.UseItemTips(UIWidget.Pivot.Top);
            advanceCost.SetGroupValue(upgrade.GetCostItem(StarLangDevelopType.Advance));
            advanceCost.UseItemTips(UIWidget.Pivot.Top);
            
            // The upgrade buttons work only on the page of the current level; this also re-enables
            // them after DoUpgrade disabled them.
            upgradeSingles.isEnabled = previewData.level == curStarLang.starLangLevel;
            upgradeMulti.isEnabled = previewData.level == curStarLang.starLangLevel;

            // When the upgrade controls are hidden, the info panel tweens to its to position,
            // restarting only if it is not already there; otherwise it tweens back.
            if (!showContainerUpgrade && !ignorePosEffect)
            {
                if (infoTp.value != infoTp.to)
                {
                    infoTp.ResetToBeginning();
                    infoTp.PlayForward();
                }
            }
            else
                infoTp.PlayReverse();
        }
        else if (previewData.dataType == UpgradeDataType.Lighten)
        {
            RefStarLangExtraAttr attrInfo = previewData.data as RefStarLangExtraAttr;

            // Rows that add ConvergenceSkill show the skill icon of the card given by CardId;
            // other rows show a generic icon named by the MaxStar_Progress setting.
            bool isAddConvergence = attrInfo.AddType.Contains(LightenType.ConvergenceSkill);
            
            if (isAddConvergence)
            {
                RefCard refOpenCard = RefCard.GetCardData(attrInfo.CardId);
                if (refOpenCard != null)
                {
                    RefSkillInfo openCardSkill = RefSkillInfo.GetRefSkillInfo(refOpenCard.ActiveSkillID);
                    if (openCardSkill != null)
                    {
                        // Swaps the generic block for the one with the card's skill icon; if the
                        // card or skill is not found, the earlier SetActive calls stand.
                        goOpenNormalSkill.SetActive(false);
                        RefIcon.SetSprite(sptSkillIcon, openCardSkill.IconId);
                        lblSkillName.text = attrInfo.GetDesc(false);
                        lblSkillName_Finish.text = attrInfo.GetDesc(false);
                        goOpenSkill.SetActive(true);
                    }
                }
                
                // Steps up to the current lighten level count as done: the finish label replaces
                // the plain one and the lit effect plays.
                lblSkillName.gameObject.SetActive(attrInfo.LightenLevel > curStarLang.lightenLevel);
                lblSkillName_Finish.gameObject.SetActive(attrInfo.LightenLevel <= curStarLang.lightenLevel);
                if (attrInfo.LightenLevel <= curStarLang.lightenLevel)
                    UINormalEffect.BeginEffect(this, "UI_Effect_EquipWash_dianliang", sptSkillIcon.gameObject);
            }
            else
            {
                RefIcon.SetSprite(sptNormalSkillIcon, RefGeneral.GetStringValue("MaxStar_Progress", "MaxStar_Progress"));
                lblNormalSkillName.text = attrInfo.GetDesc(false);
                lblNormalSkillName_Finish.text = attrInfo.GetDesc(false);

                lblNormalSkillName.gameObject.SetActive(attrInfo.LightenLevel > curStarLang.lightenLevel);
                lblNormalSkillName_Finish.gameObject.SetActive(attrInfo.LightenLevel <= curStarLang.lightenLevel);
                
                goOpenNormalSkill.SetActive(true);
                goOpenSkill.SetActive(false);
                
                if (attrInfo.LightenLevel <= curStarLang.lightenLevel)
                    UINormalEffect.BeginEffect(this, "UI_Effect_EquipWash_jian", sptNormalSkillIcon.gameObject);
            }

            // The lighten button is enabled only when the upgrade row at this step's LightenLevel
            // exists and the card sits at that level with a full value. For a step at level 3
            // whose row has AddLimit 100, the card must be at level 3 with value 100.
            RefStarLangUpgrade curLv = RefStarLangUpgrade.GetRef(card.cardData, attrInfo.LightenLevel);
            btnLighten.isEnabled = curLv != null && curLv.AddLimit == curStarLang.starLangValue && curLv.level == curStarLang.starLangLevel;

            // Each cost row gets an owned amount. For cards it is the matching cards other than
            // this card and those removed by PredicateCard, plus universal items for the cost
            // card's first StarLevel. For equips it is the consumable equips, and for anything
            // else the plain item count.
            List<CardInfo> cardList = new List<CardInfo>();
            List<EquipInfo> equipList = new List<EquipInfo>();
            int cardExpense = 0, equipExpense = 0, universalCount = 0;
            var itemExpenses = attrInfo.GetAllCostList();
            // Rows are created lazily from itemPrefab under costGrid and reused on later
            // refreshes.
            for (int i = 0; i < itemExpenses.Count; i++)
            {
                if (i >= itemGroupList.Count)
                {
                    var group = new SpendItemGroup();
                    group.InitGroup(costGrid.gameObject.AddChild(itemPrefab));
                    
                    itemGroupList.Add(group);
                }
                itemGroupList[i].parent.SetActive(true);
                // Zero-padded names such as 00000003 keep string order the same as index order for
                // the grid.
                itemGroupList[i].parent.name = i.ToString("D8");

                var itemExpense = itemExpenses[i];
                switch (itemExpense.ItemType)
                {
                    case PrizeType.Card:
                        cardList = PluginSingleton<CardListMgr>.Instance.GetRefIDList(itemExpense.ItemID);
                        // The card being developed is never counted as material for itself.
                        cardList.Remove(card);
                        cardList.RemoveAll(CardInfo.PredicateCard);
                        cardExpense = itemExpense.count;

                        CardInfo tmpCard = new CardInfo();
                        tmpCard.SetRefData(itemExpense.ItemID, 1);
                        universalCount = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(tmpCard.cardData.StarLevel[0]);

                        itemGroupList[i].SetSpendGroupValue(itemExpense.ItemType, itemExpense.ItemID, cardList.Count, cardExpense, universalCount, true);
                        break;
                    case PrizeType.Equip:
                        equipList = PluginSingleton<ItemMgr>.Instance.GetConsumeEquips(itemExpense.ItemID);
                        equipExpense = itemExpense.count;

                        itemGroupList[i].SetSpendGroupValue(itemExpense.ItemType, itemExpense.ItemID, equipList.Count, equipExpense, 0, false);
                        break;
                    default:
                        itemGroupList[i].SetSpendGroupValue(itemExpense.ItemType, itemExpense.ItemID,
                                                            PluginSingleton<ItemMgr>.Instance.GetItemCount(itemExpense.ItemID),
                                                            itemExpense.count, 0, false);
                        break;
                    
                }
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Top);
            }
            
            // Rows left over from a page with more costs are hidden.
            for (int i = itemExpenses.Count; i < itemGroupList.Count; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
                
            // Called after the rows are shown or hidden, so the grid lays out the current set.
            costGrid.Reposition();
            
            // Done steps tween the info panel forward and pending ones tween it back, as the
            // Upgrade branch does.
            if (attrInfo.LightenLevel <= curStarLang.lightenLevel)
            {
                if (infoTp.value != infoTp.to)
                {
                    infoTp.ResetToBeginning();
                    infoTp.PlayForward();
                }
            }
            else
                infoTp.PlayReverse();
        }

        // The callback runs only after a full redraw, so anything it starts sees the final layout.
        if (_callBack != null)
            _callBack();
    }

    /// <summary>
    /// Places the bar object at starPos.y plus maxH times the bar value; with starPos.y 0, maxH 200
    /// and a value of 0.25, y becomes 50.
    /// </summary>
    private void SetEffectPos()
    {
        progressBar.gameObject.transform.localPosition =
            progressBar.gameObject.transform.localPosition.SetY(starPos.y + maxH * progressBar.value);
    }

    /// <summary>
    /// The first call while CardStarLang.InitWin is false sets the bar directly and sets InitWin;
    /// later calls animate through ChangeProgressBar on the window's coroutine host. Non-Upgrade
    /// pages and missing rows are ignored.
    /// </summary>
    private void SetCurrentUpgradeValue(int value)
    {
        if (previewData.dataType != UpgradeDataType.Upgrade)
            return;

        RefStarLangUpgrade upgrade = previewData.data as RefStarLangUpgrade;
        if (upgrade == null)
            return;

        if (!CardStarLang.InitWin)
        {
            CardStarLang.InitWin = true;

            progressBarWinNum = value;
            progressBar.value = (float)value / (float)upgrade.AddLimit;

            SetEffectPos();
        }
        else
        {
            uiWindow.StartCoroutine(ChangeProgressBar(value, upgrade));
        }
    }
    
    /// <summary>
    /// Animates the bar from its value to num / AddLimit in steps of one fifteenth of the gap, one
    /// step per frame, moving the bar object by the same share of maxH each step. Going from 0.3 to
    /// 60 of 100 gives an interval of 0.02, about fifteen frames. A zero target resets the bar, and
    /// a target that is lower or unchanged is set directly.
    /// </summary>
    private IEnumerator<WaitForSeconds> ChangeProgressBar(int num, RefStarLangUpgrade upgrade)
    {
        if (num == 0)
        {
            progressBar.value = 0f;
            SetEffectPos();
        }
        else if (num != progressBarWinNum)
        {
            // Recorded before animating, so a repeat call with the same num takes the direct
            // branch.
            progressBarWinNum = num;
            
            var interval = ((float)num / upgrade.AddLimit - progressBar.value) / 15;

            if (interval > 0)
            {
                // The screen is shaded only while the bar is rising.
                UIEffectControl.Instance.ShadeNGUI(true);
                
                while (progressBar.value < (float)num / upgrade.AddLimit)
                {
                    progressBar.value += interval;

                    var orig = progressBar.gameObject.transform.localPosition;
                    progressBar.gameObject.transform.localPosition = progressBar.gameObject.transform.localPosition.SetY(orig.y + maxH * interval);

                    // In a Unity coroutine, yield return null waits one frame.
                    yield return null;
                }
                
                UIEffectControl.Instance.ShadeNGUI(false);
            }
            else
            {
                progressBar.value = (float)num / (float)upgrade.AddLimit;
                SetEffectPos();
            }
        }
        else
        {
            progressBar.value = (float)num / (float)upgrade.AddLimit;
            SetEffectPos();
        }
    }

    /// <summary>
    /// Steps one page back and assigns through PreviewData so that the page redraws; the guard
    /// matches the hidden left arrow at index 0.
    /// </summary>
    private void OnViewPreUpgrade()
    {
        if (viewIdx == 0)
            return;
        
        --viewIdx;
        
        PreviewData = viewDataList[viewIdx];
    }
    
    /// <summary>
    /// Steps one page forward; the guard matches the hidden right arrow on the last page.
    /// </summary>
    private void OnViewNextUpgrade()
    {
        if (viewIdx == viewDataList.Count - 1)
            return;
        
        ++viewIdx;

        PreviewData = viewDataList[viewIdx];
    }
    
    /// <summary>
    /// Opens the effect overview window for the same card.
    /// </summary>
    private void OnViewUpgradeDetail()
    {
        MaxStarEffectViewWindow.instance.OpenWindow(card);
    }

    /// <summary>
    /// Requests one upgrade step with the selected develop type.
    /// </summary>
    private void OnUpgradeSingles()
    {
        DoUpgrade(1);
    }

    /// <summary>
    /// Requests ten steps in a single request.
    /// </summary>
    private void OnUpgradeMulti()
    {
        DoUpgrade(10);
    }

    /// <summary>
    /// Checks and sends a lighten request for the previewed step. It stops on a non-Lighten page,
    /// on a step already lightened, or when any cost is short, and WinMsg messages report missing
    /// cards or equips.
    /// </summary>
    private void OnConfirmLighten()
    {
        if (previewData.dataType != UpgradeDataType.Lighten)
            return;

        RefStarLangExtraAttr refInfo = previewData.data as RefStarLangExtraAttr;
        if (refInfo.LightenLevel <= card.starLangInfo.lightenLevel)
            return;
        
        var itemExpenses = refInfo.GetCostItemList(null);
        for (int i = 0; i < itemExpenses.Count; i++)
        {
            var outline = itemExpenses[i];
            if (!ItemMgr.CheckItemCount(outline.ItemType, outline.count, outline.ItemID, true))
                return;
        }

        // Plain items are sent as pairs of uniform id and count.
        var items = new List<UniformItem.data>();
        for (int i = 0; i < itemExpenses.Count; i++)
        {
            var tmp = new UniformItem.data();
            tmp.itemID = itemExpenses[i].UniformID;
            tmp.count = itemExpenses[i].count;
            items.Add(tmp);
        }

        // Card costs are paid first with universal items and then with specific cards. With a cost
        // of 3, 1 universal item and 4 eligible cards, the ids of the first 2 cards are sent.
        var cardIDList = new List<long>();
        var cardStuff = refInfo.GetCardExpenseItem();
        if (cardStuff != null && cardStuff.count > 0)
        {
            List<CardInfo> list = PluginSingleton<CardListMgr>.Instance.GetRefIDList(cardStuff.ItemID);

            list.Remove(card);
            list.RemoveAll(CardInfo.PredicateCard);

            var universalCount = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(card.cardData.StarLevel[0]);
            if (list.Count + universalCount < cardStuff.count)
            {
                WinMsg.SendMsg(WinMsgType.eMsgType_PrizeTypeNoEnough, new object[] { PrizeType.Card, cardStuff.ItemID });
                return;
            }
            else
            {
                // When universal items cover the whole cost, the loop does not run and no card ids
                // are sent.
                for (int i = 0; i < cardStuff.count - universalCount; i++)
                {
                    cardIDList.Add(list[i].sId);
                }
            }
        }
        
        // Equip costs take the first equipStuff.count entries of GetConsumeEquips.
        var equipIdList = new List<long>();
        var equipStuff = refInfo.GetEquipExpenseItem();
        if (equipStuff != null && equipStuff.count > 0)
        {
            List<EquipInfo> list = PluginSingleton<ItemMgr>.Instance.GetConsumeEquips(equipStuff.ItemID);
            
            if (list.Count < equipStuff.count)
            {
                WinMsg.SendMsg(WinMsgType.eMsgType_ItemNoEnough, new object[] { PrizeType.Equip, equipStuff.ItemID });
                return;
            }
            else
            {
                for (int i = 0; i < equipStuff.count; i++)
                {
                    equipIdList.Add(list[i].sId);
                }
            }
        }
        
        //发送点亮协议
        PluginSingleton<CardListMgr>.Instance.Send_C180a_StarLangLighten(card.sId, cardIDList, items, equipIdList);
    }
    
    /// <summary>
    /// Shows a tooltip for the convergence skill while the skill icon is held, but only on Lighten
    /// pages whose row adds ConvergenceSkill. The skill comes from the card itself when major is
    /// set, and otherwise from its first ConvergenceHeroID. A zero id or a missing skill row shows
    /// nothing, and the description uses the card's activeSkillLv.
    /// </summary>
    private void PressOpenSkill()
    {
        if (previewData == null || previewData.dataType != UpgradeDataType.Lighten)
            return;

        RefStarLangExtraAttr attrData = previewData.data as RefStarLangExtraAttr;
        if (!attrData.AddType.Contains(LightenType.ConvergenceSkill))
            return;
        
        int skillId = 0;

        RefCard refCard = null;
        if (card.cardData.major)
            refCard = card.cardData;
        else if(card.cardData.ConvergenceHeroID.Count > 0)
            refCard = RefCard.GetCardData(card.cardData.ConvergenceHeroID[0]);

        if (refCard != null)
            skillId = refCard.GetConvergenceSkillID();
        
        if (skillId == 0)
            return;
        
        RefSkillInfo convergence = RefSkillInfo.GetRefSkillInfo(skillId);
        if (convergence == null)
            return;
        
        Singleton<ItemToolTips>.Instance.ShowItemTips(btnViewSkillDetail.gameObject, UIWidget.Pivot.Left, convergence.IconId, convergence.GetSkillName(), string.Empty,
                                                            convergence.GetSkillIntroduce(card.activeSkillLv));
    }
    
    private void ReleaseOpenSkill()
    {
        Singleton<ItemToolTips>.Instance.HideToolTips();
    }

    //---------------------------------------------------------------------------------------

    private void DoUpgrade(int times)
    {
        // Treats previewData as an Upgrade row, which holds because the upgrade buttons are
        // enabled only on the current Upgrade page. Crystal costs go through CheckConsumeCrystal;
        // other costs compare GetConsumeCount with costItem.count and show a notice when short.
        RefStarLangUpgrade upgrade = previewData.data as RefStarLangUpgrade;
        RewardStruct costItem = upgrade.GetCostItem(developType);

        if (costItem.ItemType == PrizeType.Crystal)
        {
            if (!PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(costItem.count, true))
                return;
        }
        else
        {
            if (ItemMgr.GetConsumeCount(costItem, 0) < costItem.count)
            {
                string tipMsg = GameMessage.GetLang("StuffNoEnough", costItem.itemName);
                GameMessage.ShowSystemNotice(tipMsg, MessageWindowType.MsgBox);
                return;
            }
        }

        PluginSingleton<CardListMgr>.Instance.Send_C180b_StarLangUpgrade(card.sId, (int)developType, times);

        // Both buttons stay disabled until a response leads to a redraw, which blocks a second
        // request for the same page in the meantime.
        upgradeSingles.isEnabled = false;
        upgradeMulti.isEnabled = false;
    }
    
    //------------------------
    private void S180a_StarLangLighten(NetworkPacket _msg)
    {
        // A successful lighten plays the effect before redrawing; any other result redraws at once
        // from the live state.
        S_StarLangLighten.data ret = _msg.GetPacketData<S_StarLangLighten.data>();

        switch (ret.result)
        {
            case StarLengResult.eStarLengResult_Success:
                PlayerLigthenEffect(ret);
                break;
            
            default:
                RefreshWnd();
                break;
        }
    }
    
    private void S180b_StarLangUpgrade(NetworkPacket _msg)
    {
        // Same split as the lighten response: effects on success, an immediate RefreshWnd
        // otherwise.
        S_StarLangUpgrade.data ret = _msg.GetPacketData<S_StarLangUpgrade.data>();

        switch (ret.result)
        {
            case StarLengResult.eStarLengResult_Success:
                PlayerUpgradeEffect(ret);
                break;

            default:
                RefreshWnd();
                break;
        }
    }
    
    /// <summary>
    /// Plays the cost icon effect for the develop type, then shows the result. If the level did not
    /// change and the lighten premise is not met, the current page is redrawn and the tip queued.
    /// Otherwise a clone at preLevel is drawn with a full bar, the level-up effect plays on the
    /// info panel, and only then does ShowCurrent move to the new page and queue the tip.
    /// </summary>
    private void PlayerUpgradeEffect(S_StarLangUpgrade.data data)
    {
        RefStarLangUpgrade upgrade = previewData.data as RefStarLangUpgrade;
        if (upgrade == null)
            return;

        GameObject spriteIcon = null;
        string effectName = string.Empty;
        
        if (developType == StarLangDevelopType.Normal)
        {
            if (data.times == 1)
                effectName = Normal_Single;
            else
                effectName = Normal_Multi;

            spriteIcon = normalCost.icon.gameObject;
        }
        else if (developType == StarLangDevelopType.Advance)
        {
            if (data.times == 1)
                effectName = Advance_Single;
            else
                effectName = Advance_Multi;

            spriteIcon = advanceCost.icon.gameObject;
        }
        
        // The screen stays shaded until the cost effect finishes.
        UIEffectControl.Instance.ShadeNGUI(true);
        var imgEffect = UINormalEffect.BeginEffect(this, effectName, spriteIcon, 0f, 1.5f, true);
        imgEffect.ForceBringToFront(10);
        EventDelegate.Add(imgEffect.OnFinished, delegate()
                                                {
                                                    UIEffectControl.Instance.ShadeNGUI(false);
                                                    
                                                    string tipInfo = string.Empty;
                                                    // A crit value above 1 adds a line with times and
                                                    // critTimes and queues the tip as Crit.
                                                    if (data.crit > 1)
                                                    {
                                                        tipInfo += GameMessage.GetLang("StarLangUpgradeCritTip", data.times, data.critTimes);
                                                        tipInfo += "\n";
                                                    }

                                                    // The green line shows the attribute name and the
                                                    // gain from change.
                                                    tipInfo += string.Format("[00FF00][b]{0} +{1}[-][-]", upgrade.GetName(), data.change);
                                                    if (data.nowLevel == data.preLevel && !card.starLangInfo.CheckLightenPremise())
                                                    {
                                                        RefreshUpgradeInfo(card.starLangInfo, false, delegate()
                                                                                                      {
                                                                                                          AddTips(new Tip(tipInfo, (data.crit > 1) ? TipType.Crit : TipType.Normal));
                                                                                                      });
                                                    }
                                                    else
                                                    {
                                                        var refUpgrade = RefStarLangUpgrade.GetRef(card.cardData, data.preLevel);
                                                        if (refUpgrade == null)
                                                            return;
                                                        
                                                        // A clone, not the live state, is redrawn, so the
                                                        // finished level appears full without altering
                                                        // card.starLangInfo.
                                                        CardStarLang cloneStarLang = card.starLangInfo.Clone();
                                                        cloneStarLang.starLangLevel = data.preLevel;
                                                        cloneStarLang.starLangValue = refUpgrade.AddLimit;
                                                        
                                                        RefreshUpgradeInfo(cloneStarLang, true, delegate()
                                                                                                {
                                                                                                    GameObject copyInfo = uiPrefab.GetChildControl<Transform>("Container_Info/UpgradeProgress/Info").gameObject;
                                                                                                    var levelUp = UINormalEffect.BeginEffect(this, EffectUp, copyInfo, 0f, 0.8f, true);
                                                                                                    levelUp.ForceBringToFront(10);
                                                                                                    EventDelegate.Add(levelUp.OnFinished, delegate()
                                                                                                                                          {
                                                                                                                                              // ShowCurrent runs only after the level-up effect,
                                                                                                                                              // so the old level stays on screen until then.
                                                                                                                                              ShowCurrent();
                                                                                                                                              
                                                                                                                                              AddTips(new Tip(tipInfo, (data.crit > 1) ? TipType.Crit : TipType.Normal));
                                                                                                                                          });
                                                                                                });
                                                    }
                                                });
    }
    
    /// <summary>
    /// Shades the screen and plays the lighten effect chosen by the row at nowLevel. When the
    /// effect ends, it starts queuing each attribute description as a tip, taps the preview and
    /// moves to the current page. It then lifts the shade and, when CheckReachMaxLevel holds, sends
    /// an EquipShare message with the card.
    /// </summary>
    private void PlayerLigthenEffect(S_StarLangLighten.data data)
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        
        RefStarLangExtraAttr extraAttr = RefStarLangExtraAttr.GetRef(card.cardData, data.nowLevel);
        if (extraAttr == null)
            return;

        bool isConvergence = extraAttr.AddType.Contains(LightenType.ConvergenceSkill);

        var imgEffect = UINormalEffect.BeginEffect(this, isConvergence ? LightenSkill:LightenNormal, uiPrefab, 0f, 2f, true);
        imgEffect.ForceBringToFront(10);
        EventDelegate.Add(imgEffect.OnFinished, delegate()
                                                {
                                                    // Tip adding runs as a coroutine, so each
                                                    // description enters the queue one second after the
                                                    // previous one, while Update still spaces them by
                                                    // intervalTime.
                                                    uiWindow.StartCoroutine(AddLightenTip_Coroutine(extraAttr.GetAttrDescList()));
                                                    
                                                    if (preview != null)
                                                        preview.ClickAvatar(true);
                                                    ShowCurrent();
                                                    
                                                    UIEffectControl.Instance.ShadeNGUI(false);

                                                    if (card.starLangInfo.CheckReachMaxLevel())
                                                    {
                                                        WinMsg.SendMsg(WinMsgType.eMsgType_EquipShare, card);
                                                    }
                                                });
    }

    private IEnumerator<WaitForSeconds> AddLightenTip_Coroutine(List<string> contents)
    {
        for (int i = 0; i < contents.Count; i++)
        {
            AddTips(new Tip(contents[i], TipType.LightenSkill));
            // The one-second wait is longer than intervalTime, so lighten tips appear about a
            // second apart.
            yield return new WaitForSeconds(1f);
        }
    }
    
    /// <summary>
    /// Builds the page list: every upgrade row in the order returned, then each extra attribute
    /// inserted right after the upgrade row of the same level. Upgrade levels 1, 2 and 3 with an
    /// attribute at LightenLevel 2 give U1, U2, L2, U3. An attribute whose level has no upgrade row
    /// is left out.
    /// </summary>
    public List<ViewData> GetViewDataList(RefCard refCard)
    {
        List<ViewData> result = new List<ViewData>();
        
        var levelDataList = RefStarLangUpgrade.GetUpgradeInfoList(refCard);
        foreach (var levelData in levelDataList)
        {
            result.Add(new ViewData(UpgradeDataType.Upgrade, levelData.level, levelData));
        }
        
        var attrList = RefStarLangExtraAttr.GetAllExtraAttr(refCard);
        foreach (var attr in attrList)
        {
            var attrInserInfo = new ViewData(UpgradeDataType.Lighten, attr.LightenLevel, attr);
            int positionIndex = result.FindIndex(item => item.dataType == UpgradeDataType.Upgrade && item.level == attr.LightenLevel);
            if (positionIndex != -1)
            {
                result.Insert(positionIndex + 1, attrInserInfo);
            }
        }
        
        return result;
    }

    private string GetAttrEffectName()
    {
        string effName = string.Empty;
        
        return effName;
    }
}
