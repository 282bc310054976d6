/*
 * Hosts a tabbed upgrade screen whose three tabs each open and close a separate window named by a
 * string. OnInitUIControlLogic builds a TabGroup per UpgradeType and keys it in tablist.
 * OpenWindow records the requested tab as currentTab and stores an optional sid on it before
 * opening. OnOpen locks or unlocks each tab by team level, then activates currentTab. Its
 * OnToggleChanged hands the sid to the controlled window and opens it, while a tab turned off
 * closes its window. The return handler is registered in OnPreOpen and removed in OnPreClose.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeWindow : BaseWindowWrapper<UpgradeWindow>
{
    /// <summary>
    /// Filled once at init with the card, gem and inherit tabs.
    /// </summary>
    private Dictionary<UpgradeType, TabGroup> tablist = new Dictionary<UpgradeType, TabGroup>();
    /// <summary>
    /// Tab to activate on open; set by OpenWindow, by OnReturn and by each tab's OnToggleChanged
    /// when it turns on.
    /// </summary>
    private TabGroup currentTab;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        string tabRootPath = "UISv_Type/Panel";
        UIPanel tabPanel = uiPrefab.GetChildControl<UIPanel>(tabRootPath);
        subUIPanels.Add(tabPanel);

        TabGroup cardTab = new TabGroup();
        cardTab.Init(UpgradeType.CARD_STRENGTHEN, "UpgradeCardWindow", uiPrefab.GetChildControl<Transform>(tabRootPath + "/UIGrid/Tge_Card").gameObject);
        tablist.Add(UpgradeType.CARD_STRENGTHEN, cardTab);

        TabGroup gemTab = new TabGroup();
        gemTab.Init(UpgradeType.Gem, "UpgradeGemWindow", uiPrefab.GetChildControl<Transform>(tabRootPath + "/UIGrid/Tge_Gem").gameObject);
        tablist.Add(UpgradeType.Gem, gemTab);

        TabGroup inheritTab = new TabGroup();
        inheritTab.Init(UpgradeType.Inherit, "UpgradeInheritWindow", uiPrefab.GetChildControl<Transform>(tabRootPath + "/UIGrid/Tge_Inherit").gameObject);
        tablist.Add(UpgradeType.Inherit, inheritTab);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Switches the shared resource bar to its coin view while this window is up.
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ECoin);
        // Paired with the Remove in OnPreClose, so each open adds OnReturn once.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Card and gem tabs unlock at level 1; the inherit tab uses the unlock level from
        // RefUnlockFunction, e.g. team level 20 against unlock level 30 hides Background and
        // Checkmark, shows CheckUnlock and disables the collider.
        tablist[UpgradeType.CARD_STRENGTHEN].ChechUnlock(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel, 1);
        tablist[UpgradeType.Gem].ChechUnlock(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel, 1);
        tablist[UpgradeType.Inherit].ChechUnlock(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel, RefUnlockFunction.GetUnlockData(UnlockType.Inherit).UnlockLevel);

        // With no tab requested, the card tab is the default.
        if (currentTab == null)
        {
            tablist.TryGetValue(UpgradeType.CARD_STRENGTHEN, out currentTab);
        }
        if (currentTab != null)
        {
            // Setting an already-true toggle to true raises no change event, so OnToggleChanged is
            // called directly to still open the tab's window.
            if (currentTab.toggle.value)
                currentTab.OnToggleChanged();
            else
                currentTab.toggle.value = true;
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void OnReturn()
    {
        // Return resets to the card tab and clears the card window's selection before the base
        // handling, so the next open starts on the card tab with no card selected.
        tablist.TryGetValue(UpgradeType.CARD_STRENGTHEN, out currentTab);
        BaseWindowWrapper<UpgradeCardWindow>.instance.selectCard = null;
        if (currentTab != null) currentTab.toggle.value = true;

        base.OnReturn();
    }

    private void RefreshToggleEffect()
    {
        int effectCnt = 0;
        if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guardian, false) && currentTab != tablist[UpgradeType.UPGRADE_GUARDIAN])
        {//守护精灵升级图标特效
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian > 0 && !PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.IsMax())
            {
                effectCnt++;
            }
            if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(84))
            {
                UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", tablist[UpgradeType.UPGRADE_GUARDIAN].parent, true);
            }
        }
        else
        {
            UIWidgetEffect.StopEffect(tablist[UpgradeType.UPGRADE_GUARDIAN].parent);
        }

        tablist[UpgradeType.UPGRADE_GUARDIAN].SetTag(effectCnt);
    }

    public void OpenWindow(UpgradeType _type, long _sid = 0)
    {
        tablist.TryGetValue(_type, out currentTab);
        // The sid is stored on the tab and consumed when that tab turns on during OnOpen.
        currentTab.sid = _sid;

        WindowManager.Instance.OpenAndRecordAllOpen<UpgradeWindow>(instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }

    /// <summary>
    /// One tab toggle bound to a window name; it opens that window when checked and closes it when
    /// unchecked.
    /// </summary>
    public class TabGroup : UIGroup
    {
        public UIToggle toggle;
        public UpgradeType type;
        public GameObject unlockGo1;
        public GameObject unlockGo2;
        public GameObject lockGo;
        public UILabelEx unlockLevel;
        public UILabelEx tagLabel;

        private string controlUI;
        /// <summary>
        /// Resolved by name on the first activation and cached after that.
        /// </summary>
        private BaseWindow window;

        public void Init(UpgradeType _type, string _controlUI, GameObject _parent)
        {
            InitGroup(_parent);
            type = _type;
            controlUI = _controlUI;
            toggle = _parent.GetComponent<UIToggle>();
            // Every toggle change, on or off, runs OnToggleChanged.
            EventDelegate.Add(toggle.onChange, OnToggleChanged);

            unlockGo1 = _parent.GetChildControl<Transform>("Background").gameObject;
            unlockGo2 = _parent.GetChildControl<Transform>("Checkmark").gameObject;
            lockGo = _parent.GetChildControl<Transform>("CheckUnlock").gameObject;
            unlockLevel = _parent.GetChildControl<UILabelEx>("CheckUnlock/Lbl_UnlockLevel");
            //tag
            tagLabel = _parent.GetChildControl<UILabelEx>("Lbl_Tag");
            // The tag label starts hidden.
            SetTag(0);
        }

        public void OnToggleChanged()
        {
            if (toggle.value)
            {
                // Activating a tab clears its tag and makes it the parent window's currentTab.
                SetTag(0);
                BaseWindowWrapper<UpgradeWindow>.instance.currentTab = this;
                if (window == null) window = WindowManager.Instance.GetWindow(controlUI);

                // A nonzero sid preselects a card or gem in the target window and is then reset to
                // 0, so it is applied once; only the card and gem window names act on it.
                if (sid != 0)
                {
                    switch (controlUI)
                    {
                        case "UpgradeCardWindow":
                            (window as UpgradeCardWindow).selectCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid);
                            sid = 0;
                            break;
                        case "UpgradeGemWindow":
                            (window as UpgradeGemWindow).selectGem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(sid);
                            sid = 0;
                            break;
                    }
                }
                else
                {
                    // Without a sid the card window's selection is cleared, while the gem window
                    // keeps its previous selection.
                    switch (controlUI)
                    {
                        case "UpgradeCardWindow":
                            (window as UpgradeCardWindow).selectCard = null;
                            break;
                    }
                }
                window.DoOpen();
            }
            else
            {
                // An unchecked tab closes its window only if that window was resolved earlier.
                if (window != null) window.DoClose();
            }
        }

        /// <summary>
        /// A tab is usable when the current level is at least the unlock level; the unlock label
        /// text is written in both cases.
        /// </summary>
        public void ChechUnlock(int _currentLevel, int _unlockLevel)
        {
            unlockGo1.SetActive(_currentLevel >= _unlockLevel);
            unlockGo2.SetActive(_currentLevel >= _unlockLevel);
            lockGo.SetActive(_currentLevel < _unlockLevel);
            unlockLevel.text = GameMessage.GetLang("LevelOpenAfterLevelUp", _unlockLevel);
            toggle.collider.enabled = _currentLevel >= _unlockLevel;
        }
        /// <summary>
        /// Any count above 0 shows the tag; the number itself is not written to the label.
        /// </summary>
        public void SetTag(int _cnt)
        {
            bool visible = _cnt > 0;
            tagLabel.SetActive(visible);
        }
    }
}
