/*
 * Drives an adventure map window with three difficulty modes, each a horizontally scrolling panel
 * of scene pages that hold level nodes, plus a star reward bar and a collapsible function menu
 * with badge counts. Setup builds one scene page per scene record in each panel. Before opening,
 * RefreshLevelView places or reuses level nodes keyed by level id. Opening then selects the mode
 * toggle, whose handler sets adventureType and curSceneIndex and recenters the map through
 * SwitchingMap. When a centering spring finishes, OnSpringFinish syncs curSceneIndex to the
 * centered page and refreshes pages, marker, arrows and reward boxes, while OnSceneMove loads
 * backgrounds only for pages near the view as the map scrolls.
 */
using c2g;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RiskLevelsWindow : BaseWindowWrapper<RiskLevelsWindow>
{
    private UIToggle toggleElite;
    private UIToggle toggleNormal;
    private UIToggle toggleHell;
    private UIButton buttonLeft;
    private UIButton buttonRight;
    private UISprite selectSprite;
    /// <summary>
    /// Label shown on the hell toggle only while hell levels are unavailable; RefreshLevelView sets
    /// it.
    /// </summary>
    private UILabelEx hellOpenLock;

	/// <summary>
	/// Level nodes for all three modes, keyed by level id, created on the first RefreshLevelView
	/// and reused on every later open. Each node is parented under the scene page of the mode whose
	/// list held that id when it was created.
	/// </summary>
	private Dictionary<int, LevelGroup> levelList = new Dictionary<int, LevelGroup>();
    /// <summary>
    /// Panel width captured in InitSceneView, used as the horizontal spacing between scene pages.
    /// </summary>
    private float bgWitch = 0f;
    private UIPanel normalPanel;
    private UIPanel elitePanel;
    private UIPanel hellPanel;
    private UICenterOnChild normalAutoCenter;
    private UICenterOnChild eliteAutoCenter;
    private UICenterOnChild hellAutoCenter;
    
    /// <summary>
    /// Three parallel page lists, one per mode, built from the same scene records in the same
    /// order, so they always have equal counts and index i names the same scene in each.
    /// </summary>
    private List<SceneGroup> normalSceneList = new List<SceneGroup>();
    private List<SceneGroup> eliteSceneList = new List<SceneGroup>();
    private List<SceneGroup> hellSceneList = new List<SceneGroup>();

    private GameObject scenePrefab;
    private GameObject levelTemplate;
    private TweenAlpha normalAlpha;
    private TweenAlpha eliteAlpha;
    private TweenAlpha hellAlpha;

    private GameObject rewardBoxGo;
    private UIToggle toggleBox;
    private UITweener boxTween;
    private GameObject boxTag;
    private UIPanel boxPanel;
    private UIProgressBarEx rewardProgress;
    private UILabelEx rewardStarValue;
    /// <summary>
    /// Fixed three slots for star reward boxes; a scene's reward list must not have more entries
    /// than this, since RefreshBoxWaring indexes these slots by reward position.
    /// </summary>
    private RewardBoxGroup[] rewardBox = new RewardBoxGroup[3];

    /// <summary>
    /// Index of the scene page currently centered or being centered, shared by all three modes and
    /// reset per mode by SwitchLastScene.
    /// </summary>
    private int curSceneIndex = 0;

    /// <summary>
    /// Active difficulty mode; it selects which panel, page list and level list every refresh works
    /// on.
    /// </summary>
    private AdventureType adventureType = AdventureType.NORMAL;
    /// <summary>
    /// Scene index seen by the last RefreshBoxWaring; -1 forces the reward box toggle to be
    /// re-evaluated on the next refresh.
    /// </summary>
    private int preSceneIndex = -1;

    private UIToggle toggleFunction;
    private UILabelEx functionTag;
    private UITweener verticalTween;
    private UIPanel vertical;
    private UIGrid verticalGrid;
    /// <summary>
    /// Latest badge count per tag type, written only by SetTag; RefreshToggle sums every entry
    /// except MAINTASK for the menu's own badge.
    /// </summary>
    private Dictionary<TagType, int> tagCount = new Dictionary<TagType, int>();
    private Dictionary<TagType, UILabelEx> tagLabel = new Dictionary<TagType, UILabelEx>();

    private UIButton buttonHero;
    private UIButton cultivate;
    private UIButton buttonEquip;
    private UIButton buttonTask;

    /// <summary>
    /// Box icon names split from semicolon-separated config strings, indexed by a reward's
    /// rewardIndex in RewardBoxGroup.SetGroupValue.
    /// </summary>
    private List<string> notOpenIcon = new List<string>();
    private List<string> reachIcon = new List<string>();
    private List<string> openIcon = new List<string>();

	/// <summary>
	/// Looks up every widget by path under the window prefab and wires callbacks. InitSceneView
	/// runs after the panels are found because it reads normalPanel's width and parents pages under
	/// all three panels.
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
        buttonLeft = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        buttonRight = uiPrefab.GetChildControl<UIButton>("Btn_Right");

        selectSprite = uiPrefab.GetChildControl<UISprite>("Spt_Select");

        toggleElite = uiPrefab.GetChildControl<UIToggle>("Tge_Difficult");
        toggleNormal = uiPrefab.GetChildControl<UIToggle>("Tge_Normal");
        toggleHell = uiPrefab.GetChildControl<UIToggle>("Tge_Ghost");
        hellOpenLock = uiPrefab.GetChildControl<UILabelEx>("Tge_Ghost/Lbl_OpenLevel");

        normalPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Map/Panel_Normal");
        elitePanel = uiPrefab.GetChildControl<UIPanel>("UISv_Map/Panel_Difficult");
        hellPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Map/Panel_Ghost");
        // Every scroll of any map panel reruns OnSceneMove, which loads or unloads scene
        // backgrounds by distance from the view.
        normalPanel.onClipMove = OnSceneMove;
        elitePanel.onClipMove = OnSceneMove;
        hellPanel.onClipMove = OnSceneMove;
        normalAutoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_Map/Panel_Normal");
        eliteAutoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_Map/Panel_Difficult");
        hellAutoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_Map/Panel_Ghost");

        levelTemplate = uiPrefab.GetChildControl<Transform>("Template/LevelTemp").gameObject;
        normalAlpha = normalPanel.GetComponent<TweenAlpha>();
        eliteAlpha = elitePanel.GetComponent<TweenAlpha>();
        hellAlpha = hellPanel.GetComponent<TweenAlpha>();
        scenePrefab = uiPrefab.GetChildControl<Transform>("UISv_Map/ContaierScene").gameObject;

        rewardBoxGo = uiPrefab.GetChildControl<Transform>("Tge_RewardBox").gameObject;
        boxPanel = uiPrefab.GetChildControl<UIPanel>("Tge_RewardBox/Container_Reward");
        // Slots are created once and bound to the prefab children suffixed 0, 1 and 2, matching
        // the array length.
        for (int i = 0; i < rewardBox.Length; ++i)
        {
            if (rewardBox[i] == null)
                rewardBox[i] = new RewardBoxGroup();
            rewardBox[i].InitGroup(uiPrefab.GetChildControl<Transform>("Tge_RewardBox/Container_Reward/Reward/Container_RewardBox" + i).gameObject);
        }
        rewardProgress = uiPrefab.GetChildControl<UIProgressBarEx>("Tge_RewardBox/Container_Reward/Reward/UIPrg_Star");
        rewardStarValue = uiPrefab.GetChildControl<UILabelEx>("Tge_RewardBox/Lbl_StarTag");
        toggleBox = uiPrefab.GetChildControl<UIToggle>("Tge_RewardBox");
        boxTween = uiPrefab.GetChildControl<UITweener>("Tge_RewardBox/Container_Reward/Reward");
        boxTag = uiPrefab.GetChildControl<Transform>("Tge_RewardBox/Spt_RedCircle").gameObject;
        // Opening or closing the reward box toggle plays the box tween and starts or stops the
        // chest effects.
        EventDelegate.Add(toggleBox.onChange, RefreshEffect);

        toggleFunction = uiPrefab.GetChildControl<UIToggle>("Tge_Function");
        tagLabel[TagType.MAINTASK] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/Lbl_Tag");
        verticalTween = uiPrefab.GetChildControl<UITweener>("Tge_Function/PanelVertical/Function");
        // Opening or closing the function menu recomputes the badges, the arrow buttons and the
        // hero guide effect.
        EventDelegate.Set(toggleFunction.onChange, RefreshToggle);
        vertical = uiPrefab.GetChildControl<UIPanel>("Tge_Function/PanelVertical");
        verticalGrid = uiPrefab.GetChildControl<UIGrid>("Tge_Function/PanelVertical/Function");
        tagLabel[TagType.Cultivate] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Cultivate/Lbl_Tag");
        cultivate = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Cultivate");
        tagLabel[TagType.Hero] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Hero/Lbl_Tag");
        buttonEquip = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Equip");
        tagLabel[TagType.EQUIPMENT] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Equip/Lbl_Tag");
        buttonHero = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Hero");
        tagLabel[TagType.Task] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Task/Lbl_Tag");
        buttonTask = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Task");
        // Each menu button opens another window through DefaultOpen; this window does not track
        // what those windows do.
        EventDelegate.Set(cultivate.onClick, DefaultOpen.OpenUpgradeWindow);
        EventDelegate.Set(buttonHero.onClick, DefaultOpen.OpenHeroWindow);
        EventDelegate.Set(buttonEquip.onClick, DefaultOpen.OpenEquipWindow);
        EventDelegate.Set(buttonTask.onClick, DefaultOpen.OpenTaskWindow);
        
        // Runs once per initialisation, so pages are never rebuilt on reopen; only their content
        // is refreshed.
        InitSceneView();

        // Lists are cleared before refilling so a repeated initialisation does not append
        // duplicate icon names.
        notOpenIcon.Clear();
        notOpenIcon.AddRange(PluginSingleton<GeneralDefine>.Instance.BoxNotOpen.Split(';'));
        reachIcon.Clear();
        reachIcon.AddRange(PluginSingleton<GeneralDefine>.Instance.BoxReach.Split(';'));
        openIcon.Clear();
        openIcon.AddRange(PluginSingleton<GeneralDefine>.Instance.BoxOpen.Split(';'));
        
        // Rebuilt from scratch with every sub panel plus the window's own panel, so each panel
        // appears once.
        subUIPanels.Clear();
		subUIPanels.Add(normalPanel);
		subUIPanels.Add(elitePanel);
        subUIPanels.Add(hellPanel);
        subUIPanels.Add(boxPanel);
        subUIPanels.Add(vertical);
        subUIPanels.Add(uiPanel);

        // Mode toggles are hooked last; selecting one changes adventureType and recenters the map.
        EventDelegate.Set(toggleNormal.onChange, OpenNormalLevel);
        EventDelegate.Set(toggleElite.onChange, OpenDifficultLevel);
        EventDelegate.Set(toggleHell.onChange, OpenHellLevel);
        EventDelegate.Set(buttonLeft.onClick, OnLeftMoveMap);
        EventDelegate.Set(buttonRight.onClick, OnRightMoveMap);
	}

    /// <summary>
    /// Creates one page per scene record in each of the three panels, laid out left to right. With
    /// a panel width of 1280, pages sit at x = 0, 1280, 2560 and so on, and every page stores its
    /// scene record for later background loading.
    /// </summary>
    private void InitSceneView()
    {
        // Running x offset of the next page; it is reset to 0 before each panel's loop.
        float _index = 0;
        bgWitch = normalPanel.width;
        // Page order follows the enumeration order of RefScene.scene.Values; later code treats
        // page index x and LevelMgr.sceneList index x as the same scene.
        List<RefScene> refList = new List<RefScene>(RefScene.scene.Values);

        normalSceneList.Clear();
        for (int i = 0, imax = refList.Count; i != imax; ++i)
        {
            var go = NGUITools.AddChild(normalPanel.gameObject, scenePrefab);
            go.name = "Scene_" + refList[i].SceneID;
            var sGroup = new SceneGroup();
            sGroup.InitGroup(go);
            go.transform.localPosition = new Vector3(_index, 0f, 0f);
            _index += bgWitch;
            sGroup.SetGroupValue(refList[i]);
            normalSceneList.Add(sGroup);
        }
        _index = 0;
        eliteSceneList.Clear();
        for (int i = 0, imax = refList.Count; i != imax; ++i)
        {
            var go = NGUITools.AddChild(elitePanel.gameObject, scenePrefab);
            go.name = "Scene_" + refList[i].SceneID;
            var sGroup = new SceneGroup();
            sGroup.InitGroup(go.gameObject);
            go.transform.localPosition = new Vector3(_index, 0f, 0f);
            _index += bgWitch;
            sGroup.SetGroupValue(refList[i]);
            eliteSceneList.Add(sGroup);
        }

        _index = 0;
        hellSceneList.Clear();
        for (int i = 0, imax = refList.Count; i != imax; ++i)
        {
            var go = NGUITools.AddChild(hellPanel.gameObject, scenePrefab);
            go.name = "Scene_" + refList[i].SceneID;
            var sGroup = new SceneGroup();
            sGroup.InitGroup(go.gameObject);
            go.transform.localPosition = new Vector3(_index, 0f, 0f);
            _index += bgWitch;
            sGroup.SetGroupValue(refList[i]);
            hellSceneList.Add(sGroup);
        }
    }

    /// <summary>
    /// Registers network and window message handlers, switches the resource bar, and fills level
    /// nodes before the window shows. OnPreClose removes every handler added here.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Star reward claim results arrive through this handler and refresh the reward boxes.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 17, OnGetStarRewardResult, false);
        WinMsg.RegisterMsg(WinMsgType.UpdateTaskCount, OnUpdateTaskCount);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Hero);
        RefreshLevelView();
    }

	/// <summary>
	/// Applies the remembered mode to its toggle, which fires that mode's handler when the value
	/// changes. It then hooks spring completion and refreshes the badges and menu.
	/// </summary>
	protected override void OnOpen()
	{
        base.OnOpen();
        
        switch (adventureType)
        {
            case AdventureType.NORMAL:
                toggleNormal.value = true;
                break;
            case AdventureType.DIFFICULTY:
                toggleElite.value = true;
                break;
            case AdventureType.HELL:
                toggleHell.value = true;
                break;
        }
        
        // These callbacks are set here and cleared in OnPreClose, so a spring finishing after
        // close no longer drives the refresh chain.
        normalAutoCenter.onFinished = OnSpringFinish;
        eliteAutoCenter.onFinished = OnSpringFinish;
        hellAutoCenter.onFinished = OnSpringFinish;

        // Recenters immediately on curSceneIndex now that onFinished is hooked, whether or not
        // setting the toggle fired a handler.
        SwitchingMap(false);

        // Passing null is allowed because both handlers ignore their argument and read counts
        // straight from the managers.
        OnUpdateTaskCount(null);

        OnUpdateItem(null);
        SetTag(TagType.Cultivate, 0);
        SetTag(TagType.EQUIPMENT, 0);
        // The equipment button is shown only when that function is unlocked; the grid is
        // repositioned afterwards to close any gap.
        buttonEquip.gameObject.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.EQUIPMENT));

        verticalGrid.Reposition();
        // Starts with the function menu closed; this fires RefreshToggle if the value changes.
        toggleFunction.value = false;
	}

    /// <summary>
    /// Undoes OnOpen and OnPreOpen hooks in reverse. A spring completing after this point no longer
    /// reaches OnSpringFinish.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();

        normalAutoCenter.onFinished = null;
        eliteAutoCenter.onFinished = null;
        hellAutoCenter.onFinished = null;

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 17, OnGetStarRewardResult);
        WinMsg.UnregisterMsg(WinMsgType.UpdateTaskCount, OnUpdateTaskCount);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    /// <summary>
    /// Empties every cached level node and hides normal and elite pages so their backgrounds and
    /// effects are released while closed.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        foreach (var level in levelList.Values)
        {
            // A null level makes the node deactivate itself, drop any boss model preview and clear
            // its number label.
            level.SetGroupValue(null, AdventureType.ERROR);
        }
        
        for (int i = 0; i < normalSceneList.Count; i++)
        {
            normalSceneList[i].HideScene();
        }
        for(int i = 0; i < eliteSceneList.Count; i++)
        {
            eliteSceneList[i].HideScene();
        }
        // Forces RefreshBoxWaring on the next open to recompute the reward box toggle even if the
        // same scene is shown.
        preSceneIndex = -1;
    }


    /// <summary>
    /// For each scene and mode, reuses or creates a node for every level id and sets its state.
    /// Only the current open level of a mode, and only if it is a boss, gets a boss model avatar.
    /// It then sets which mode toggles are visible.
    /// </summary>
    private void RefreshLevelView()
    {
        // Index x must match the page lists built in InitSceneView, because new nodes are parented
        // under normalSceneList[x], eliteSceneList[x] or hellSceneList[x].
        var sceneList = PluginSingleton<LevelMgr>.Instance.sceneList;
        int curNormalLevelID = PluginSingleton<LevelMgr>.Instance.GetCurrentOpenLevel(AdventureType.NORMAL);
        int curEliteLevelID = PluginSingleton<LevelMgr>.Instance.GetCurrentOpenLevel(AdventureType.DIFFICULTY);
        int curHellLevelID = PluginSingleton<LevelMgr>.Instance.GetCurrentOpenLevel(AdventureType.HELL);
        for (int x = 0, xmax = sceneList.Count; x != xmax; ++x)
        {
            var sceneData = sceneList[x];
            for (int i = 0; i != sceneData.NormalLevelList.Count; ++i)
            {
                LevelGroup levelGroup = null;
                int lvid = sceneData.NormalLevelList[i];
                RefLevel lvdata = RefLevel.GetRefLevel(lvid);
                if (!levelList.TryGetValue(lvid, out levelGroup))
                {
                    // New nodes are created only for ids not already in levelList, so reopening
                    // the window reuses the nodes built the first time.
                    var go = NGUITools.AddChild(normalSceneList[x].parent, levelTemplate);
                    levelGroup = new LevelGroup();
                    levelGroup.InitGroup(go);
                    levelGroup.parent.name = "Level_" + lvid;
                    levelList.Add(lvid, levelGroup);
                }
                // Example: if the current open normal level is a boss level, only that node shows
                // the boss model; all other normal nodes show icons only.
                if (lvid == curNormalLevelID && lvdata.LevelType == LevelType.BOSS)
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.NORMAL, true);
                else
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.NORMAL);
            }

            for (int i = 0; i != sceneData.DifficultLevelList.Count; ++i)
            {
                LevelGroup levelGroup = null;
                int lvid = sceneData.DifficultLevelList[i];
                RefLevel lvdata = RefLevel.GetRefLevel(lvid);
                if (!levelList.TryGetValue(lvid, out levelGroup))
                {
                    var go = NGUITools.AddChild(eliteSceneList[x].parent, levelTemplate);
                    levelGroup = new LevelGroup();
                    levelGroup.InitGroup(go);
                    levelGroup.parent.name = "Level_" + lvid;
                    levelList.Add(lvid, levelGroup);
                }
                if (lvid == curEliteLevelID && lvdata.LevelType == LevelType.BOSS)
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.DIFFICULTY, true);
                else
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.DIFFICULTY);
            }

            for (int i = 0; i != sceneData.HellLevelList.Count; ++i)
            {
                LevelGroup levelGroup = null;
                int lvid = sceneData.HellLevelList[i];
                RefLevel lvdata = RefLevel.GetRefLevel(lvid);
                if (!levelList.TryGetValue(lvid, out levelGroup))
                {
                    var go = NGUITools.AddChild(hellSceneList[x].parent, levelTemplate);
                    levelGroup = new LevelGroup();
                    levelGroup.InitGroup(go);
                    levelGroup.parent.name = "Level_" + lvid;
                    levelList.Add(lvid, levelGroup);
                }
                if (lvid == curHellLevelID && lvdata.LevelType == LevelType.BOSS)
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.HELL, true);
                else
                    levelList[lvid].SetGroupValue(lvdata, AdventureType.HELL);
            }
        }
        
        // Normal and elite toggles share the elite availability check, so both stay fully
        // transparent until elite levels are available.
        var buttonWgt = toggleElite.GetComponent<UIWidget>();
        float eAlpha = PluginSingleton<LevelMgr>.Instance.IsEliteLevelAvailable() ? 1 : 0;
        toggleNormal.GetComponent<UIWidget>().alpha = eAlpha;
        buttonWgt.alpha = eAlpha;
        // Hell availability drives three things: the hell toggle's alpha, the lock label, and the
        // ghost effect.
        var hAlpha = PluginSingleton<LevelMgr>.Instance.IsHellLevelAvailable();
        toggleHell.GetComponent<UIWidget>().alpha = hAlpha ? 1 : 0;
        hellOpenLock.gameObject.SetActive(!hAlpha);
        // The ghost effect runs only while hell is available and its toggle is not selected;
        // selecting hell stops it in OpenHellLevel.
        if (!hAlpha)
        {
            UINormalEffect.StopEffect(toggleHell.gameObject);
        }
        else if (!toggleHell.value)
        {
            UINormalEffect.BeginEffect(this, "UI_Ghost", toggleHell.gameObject);
        }
    }

    /// <summary>
    /// Starts centering the active mode's panel on page curSceneIndex. When smooth is false, pages
    /// near the view are loaded first and the spring is strong enough to jump almost at once;
    /// otherwise the spring is slow and visibly scrolls.
    /// </summary>
    protected void SwitchingMap(bool smooth = true)
    {
        // Loading backgrounds before centering means an instant switch shows the target page's
        // background without waiting for scroll events.
        if (!smooth)
        {
            OnSceneMove(null);
        }
        normalAutoCenter.springStrength = smooth ? 10f : 500f;
        eliteAutoCenter.springStrength = smooth ? 10f : 500f;
        hellAutoCenter.springStrength = smooth ? 10f : 500f;
        switch (adventureType)
        {
            case AdventureType.NORMAL:
                // Reads the first elite level of the first scene, so sceneList and its
                // DifficultLevelList must both be non-empty.
                int firstLevelId = PluginSingleton<LevelMgr>.Instance.sceneList[0].DifficultLevelList[0];
                // A guide circle on the elite toggle and an NPC guide appear once elite is
                // available and its first level has no progress yet.
                if (PluginSingleton<LevelMgr>.Instance.IsEliteLevelAvailable() && PluginSingleton<LevelMgr>.Instance.GetLevelProgress(firstLevelId) == null)
                {
                    UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", toggleElite.gameObject, true);
                    BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("NPC_GuideElite");
                }
                // curSceneIndex must be a valid page index here; the arrow and mode handlers keep
                // it within the opened range.
                normalAutoCenter.CenterOn(normalSceneList[curSceneIndex].parent.transform);
                break;
            case AdventureType.DIFFICULTY:
                UIWidgetEffect.StopEffect(toggleElite.gameObject);
                eliteAutoCenter.CenterOn(eliteSceneList[curSceneIndex].parent.transform);
                break;
            case AdventureType.HELL:
                UIWidgetEffect.StopEffect(toggleHell.gameObject);
                hellAutoCenter.CenterOn(hellSceneList[curSceneIndex].parent.transform);
                break;
        }
    }

    /// <summary>
    /// Runs when a centering spring ends, after an arrow press, a mode switch or a user drag. It
    /// finds which page ended centered, so a drag also updates curSceneIndex, then refreshes the
    /// view and lifts the shade set by the arrow handlers.
    /// </summary>
    public void OnSpringFinish()
    {
        // Restores the slow default spring after an instant switch used the strong one.
        normalAutoCenter.springStrength = eliteAutoCenter.springStrength = hellAutoCenter.springStrength = 10f;
        // If no page matches the centered object, curSceneIndex keeps its previous value.
        switch (adventureType)
        {
            case AdventureType.NORMAL:
                for (int i = 0; i < normalSceneList.Count; i++)
                {
                    if (normalSceneList[i].parent == normalAutoCenter.centeredObject)
                    {
                        curSceneIndex = i;
                        break;
                    }
                }
                break;
            case AdventureType.DIFFICULTY:
                for (int i = 0; i < eliteSceneList.Count; i++)
                {
                    if (eliteSceneList[i].parent == eliteAutoCenter.centeredObject)
                    {
                        curSceneIndex = i;
                        break;
                    }
                }
                break;
            case AdventureType.HELL:
                for (int i = 0; i < hellSceneList.Count; i++)
                {
                    if (hellSceneList[i].parent == hellAutoCenter.centeredObject)
                    {
                        curSceneIndex = i;
                        break;
                    }
                }
                break;
        }
        // Order matters: pages and the arrows read curSceneIndex set above, and RefreshBoxWaring
        // compares it with preSceneIndex.
        RefreshSceneView();
        RefreshBoxWaring();
        UIEffectControl.Instance.ShadeNGUI(false);
    }

    /// <summary>
    /// Activates pages up to the mode's scene progress and deactivates the rest, announces the
    /// current scene, and places the selection marker on the current open level. Example: progress
    /// 2 with five pages activates pages 0 to 2 and deactivates pages 3 and 4.
    /// </summary>
    private void RefreshSceneView()
    {
        RefScene curScene = null;
        int index = PluginSingleton<LevelMgr>.Instance.SceneProgress(adventureType);
        switch (adventureType)
        {
            case AdventureType.NORMAL:
                for (int i = 0; i <= index; ++i)
                {
                    normalSceneList[i].parent.SetActive(true);
                }
                for (int i = index + 1; i < normalSceneList.Count; ++i)
                {
                    normalSceneList[i].parent.SetActive(false);
                }
                break;
            case AdventureType.DIFFICULTY:
                for (int i = 0; i <= index; ++i)
                {
                    eliteSceneList[i].parent.SetActive(true);
                }
                for (int i = index + 1; i < eliteSceneList.Count; ++i)
                {
                    eliteSceneList[i].parent.SetActive(false);
                }
                break;
            case AdventureType.HELL:
                for (int i = 0; i <= index; ++i)
                {
                    hellSceneList[i].parent.SetActive(true);
                }
                for (int i = index + 1; i < hellSceneList.Count; ++i)
                {
                    hellSceneList[i].parent.SetActive(false);
                }
                break;
		}
        // Reads the scene record at the same index used for the pages, relying on sceneList and
        // the page lists sharing order.
        curScene = PluginSingleton<LevelMgr>.Instance.sceneList[curSceneIndex];
        WinMsg.SendMsg(WinMsgType.RISK_LEVEL_CHANGE_SCENE, new object[] { curScene });
        int curLevelId = PluginSingleton<LevelMgr>.Instance.GetCurrentOpenLevel(adventureType);
        // The marker shows only for an open level not yet played, and never while a guide is
        // active.
        bool selectSpriteActive = levelList.ContainsKey(curLevelId) && PluginSingleton<LevelMgr>.Instance.GetLevelProgress(curLevelId) == null && !Singleton<GameGuideMgr>.Instance.inGuideID;
        selectSprite.gameObject.SetActive(selectSpriteActive);
        // Repositioning uses the same test as visibility minus the guide check, so the marker
        // still follows the current level while hidden by a guide.
        if (levelList.ContainsKey(curLevelId) && PluginSingleton<LevelMgr>.Instance.GetLevelProgress(curLevelId) == null)
        {
            selectSprite.transform.parent = levelList[curLevelId].parent.transform;
            var levelPrefabPanel = UIPanel.Find(levelList[curLevelId].parent.transform);
            // When the new parent sits under a different panel, every sprite in the marker is
            // removed from its old panel and gets a new one via CreatePanel, so it draws in the
            // panel it now belongs to.
            if (levelPrefabPanel != selectSprite.panel)
            {
                var childSpriteArray = selectSprite.GetComponentsInChildren<UISprite>();
                for (int i = 0, imax = childSpriteArray.Length; i != imax; ++i)
                {
                    childSpriteArray[i].panel.RemoveWidget(childSpriteArray[i]);
                    childSpriteArray[i].panel = null;
                    childSpriteArray[i].CreatePanel();
                }
            }
            selectSprite.transform.localPosition = Vector3.zero;
        }
        
        RefreshLeftRightButton();
    }

    /// <summary>
    /// Left shows when not on the first page. Right shows only when a next page exists and its
    /// first level is open by progress; in hell mode a next scene with HellCondition 0 also hides
    /// it. Both stay hidden while the function menu is open.
    /// </summary>
    private void RefreshLeftRightButton()
    {
        if (!toggleFunction.value)
        {
            if (curSceneIndex <= 0)
            {
                buttonLeft.gameObject.SetActive(false);
            }
            else
            {
                buttonLeft.gameObject.SetActive(true);
            }

            int nextSceneIndex = curSceneIndex + 1;
            // Bounds are checked against the normal list for every mode, which is valid because
            // all three page lists have equal counts.
            if (nextSceneIndex < normalSceneList.Count)
            {
                var nextSceneData = PluginSingleton<LevelMgr>.Instance.sceneList[nextSceneIndex];
                if (adventureType == AdventureType.HELL && nextSceneData.HellCondition == 0)
                {
                    buttonRight.gameObject.SetActive(false);
                }
                else
                {
                    int nextLevelId = 0;
                    switch (adventureType)
                    {
                        case AdventureType.NORMAL:
                            nextLevelId = nextSceneData.NormalLevelList[0];
                            break;
                        case AdventureType.DIFFICULTY:
                            nextLevelId = nextSceneData.DifficultLevelList[0];
                            break;
                        case AdventureType.HELL:
                            nextLevelId = nextSceneData.HellLevelList[0];
                            break;
                    }
                    var nextLevelData = RefLevel.GetRefLevel(nextLevelId);
                    // Example: on page 1 in elite mode, Right shows only if page 2's first elite
                    // level is open by progress.
                    if (PluginSingleton<LevelMgr>.Instance.IsOpenLevelByProgress(nextLevelData))
                    {
                        buttonRight.gameObject.SetActive(true);
                    }
                    else
                    {
                        buttonRight.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                buttonRight.gameObject.SetActive(false);
            }
        }
        else
        {
            buttonLeft.gameObject.SetActive(false);
            buttonRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the reward bar for normal and elite modes only. It scales the star progress and places
    /// up to three boxes along it; on a change of scene it opens the box panel if any box is ready
    /// to open. Hell mode hides the bar and empties all slots.
    /// </summary>
    private void RefreshBoxWaring()
    {
        rewardBoxGo.gameObject.SetActive(adventureType != AdventureType.HELL);
        if (adventureType != AdventureType.HELL)
        {
            // Scene progress is looked up by curSceneIndex alone, so normal and elite modes share
            // the same reward data for a page.
            var sceneInfo = PluginSingleton<LevelMgr>.Instance.GetSceneProgress(curSceneIndex);
            var rewardList = sceneInfo.starReward;
            int currentStar = sceneInfo.starAmount;
            // The last reward's star count is the bar's full value, so rewards must be in
            // ascending star order and the list non-empty.
            int MAXSTAR = rewardList[rewardList.Count - 1].star;
            // Example: rewards at 10, 20 and 30 stars with 15 earned give a bar value of 0.5 and
            // the label 15/30.
            rewardProgress.value = (float)currentStar / (float)MAXSTAR;
            rewardStarValue.text = string.Format("{0}/{1}", currentStar, MAXSTAR);
            for (int i = 0; i != rewardList.Count; ++i)
            {
                // Each box is moved along x to its share of the bar's foreground; with the same
                // example, boxes sit at one third, two thirds and the end.
                float percent = rewardList[i].star / (float)MAXSTAR;
                Vector3 position = rewardBox[i].parent.transform.CulculateWidgetPercentPosition(rewardProgress.foregroundWidget, percent, true, false);
                rewardBox[i].parent.transform.localPosition = rewardBox[i].parent.transform.localPosition.SetX(position.x);
                rewardBox[i].SetGroupValue(rewardList[i]);
            }
            // Slots beyond the scene's reward count are emptied, so a scene with two rewards hides
            // the third box.
            for (int i = rewardList.Count; i < rewardBox.Length; ++i)
            {
                rewardBox[i].SetGroupValue(null);
            }
            boxTag.SetActive(false);
            // The toggle is forced only when the scene changes, so a player's manual open or close
            // survives refreshes within the same scene, such as a claim result.
            if (preSceneIndex != curSceneIndex)
            {
                bool exisPick = PluginSingleton<LevelMgr>.Instance.GetSceneProgress(curSceneIndex).IsExistNotOpenBox();
                toggleBox.value = exisPick;
                RefreshEffect();
            }
        }
        else
        {
            for (int i = 0; i != rewardBox.Length; ++i)
            {
                rewardBox[i].SetGroupValue(null);
            }
        }
        preSceneIndex = curSceneIndex;
    }

    /// <summary>
    /// Plays the box panel tween toward the toggle's state and starts or stops every slot's chest
    /// effect to match. Slots without reward data ignore both calls.
    /// </summary>
    private void RefreshEffect()
    {
        boxTween.Play(toggleBox.value);
        if (!toggleBox.value)
        {
            for (int i = 0; i < rewardBox.Length; ++i)
            {
                rewardBox[i].StopEffect();
            }
        }
        else
        {
            for (int i = 0; i < rewardBox.Length; ++i)
            {
                rewardBox[i].BeginEffect();
            }
        }
    }

    /// <summary>
    /// No lower bound is checked because RefreshLeftRightButton hides the Left button on the first
    /// page. The shade set here is lifted in OnSpringFinish.
    /// </summary>
    protected void OnLeftMoveMap()
    {
        curSceneIndex--;
        SwitchingMap();
        UIEffectControl.Instance.ShadeNGUI(true);
    }

    /// <summary>
    /// Advances one page only if LevelMgr says the next scene is open for the active mode;
    /// otherwise the index is rolled back and nothing moves.
    /// </summary>
    protected void OnRightMoveMap()
    {
        curSceneIndex++;
        if (!PluginSingleton<LevelMgr>.Instance.IsOpenScene(curSceneIndex, adventureType, true))
        {
            curSceneIndex--;
        }
        else
        {
            SwitchingMap();
            UIEffectControl.Instance.ShadeNGUI(true);
        }
    }

	/// <summary>
	/// Toggle changes fire for the toggle turning off as well as on; only the one turning on
	/// continues.
	/// </summary>
	protected void OpenNormalLevel()
	{
        if (!toggleNormal.value)
            return;
        
        // The chosen panel fades in while the other two fade out, then the index jumps to the
        // mode's furthest scene and the map snaps there.
        normalAlpha.PlayForward();
        eliteAlpha.PlayReverse();
        hellAlpha.PlayReverse();
        adventureType = AdventureType.NORMAL;
        SwitchLastScene();
        SwitchingMap(false);
	}

    protected void OpenDifficultLevel()
    {
        if (!toggleElite.value)
            return;

        eliteAlpha.PlayForward();
        normalAlpha.PlayReverse();
        hellAlpha.PlayReverse();
        adventureType = AdventureType.DIFFICULTY;
        SwitchLastScene();
        SwitchingMap(false);
    }

    /// <summary>
    /// Unlike the other modes, losing selection restarts the ghost hint effect on the hell toggle
    /// if hell is available.
    /// </summary>
    protected void OpenHellLevel()
    {
        if (!toggleHell.value)
        {
            if (PluginSingleton<LevelMgr>.Instance.IsHellLevelAvailable())
            {
                UINormalEffect.BeginEffect(this, "UI_Ghost", toggleHell.gameObject);
            }
            return;
        }
        UINormalEffect.StopEffect(toggleHell.gameObject);
        hellAlpha.PlayForward();
        normalAlpha.PlayReverse();
        eliteAlpha.PlayReverse();
        adventureType = AdventureType.HELL;
        SwitchLastScene();
        SwitchingMap(false);
    }

    /// <summary>
    /// Runs on every clip move of any map panel and on instant switches. It hides all pages of the
    /// two inactive modes, then for the active mode displays open pages near the view and hides the
    /// rest, so background textures and effects are held only for nearby pages.
    /// </summary>
    private void OnSceneMove(UIPanel panel)
    {
        if (toggleNormal.value)
        {
            for (int i = 0; i != eliteSceneList.Count; ++i)
            {
                eliteSceneList[i].HideScene();
            }
            for (int i = 0; i != hellSceneList.Count; ++i)
            {
                hellSceneList[i].HideScene();
            }
            for (int i = 0; i != normalSceneList.Count; ++i)
            {
                var scene = normalSceneList[i];
                // Page offset plus the panel's own offset gives the page's position within the
                // panel's parent. With width 1280 and a panel moved to -2560, page 2 is at 0 and
                // shown, while page 0 is at -2560 and hidden.
                float curNormalAPos = scene.parent.transform.localPosition.x + scene.parent.transform.parent.localPosition.x;
                // The false flag is passed through to IsOpenScene, unlike the arrow handler which
                // passes true.
                if (Mathf.Abs(curNormalAPos) <= 1920f && PluginSingleton<LevelMgr>.Instance.IsOpenScene(i, AdventureType.NORMAL, false))
                {
                    normalSceneList[i].DisplayScene(AdventureType.NORMAL);
                }
                else
                {
                    normalSceneList[i].HideScene();
                }
            }
        }
        else if (toggleElite.value)
        {
            for (int i = 0; i != normalSceneList.Count; ++i)
            {
                normalSceneList[i].HideScene();
            }
            for (int i = 0; i != hellSceneList.Count; ++i)
            {
                hellSceneList[i].HideScene();
            }
            for (int i = 0; i != eliteSceneList.Count; ++i)
            {
                var scene = eliteSceneList[i];
                float curEliteAPos = scene.parent.transform.localPosition.x + scene.parent.transform.parent.localPosition.x;
                if (Mathf.Abs(curEliteAPos) <= 1920f && PluginSingleton<LevelMgr>.Instance.IsOpenScene(i, AdventureType.DIFFICULTY, false))
                {
                    eliteSceneList[i].DisplayScene(AdventureType.DIFFICULTY);
                }
                else
                {
                    eliteSceneList[i].HideScene();
                }
            }
        }
        else
        {
            for (int i = 0; i != eliteSceneList.Count; ++i)
            {
                eliteSceneList[i].HideScene();
            }
            for (int i = 0; i != normalSceneList.Count; ++i)
            {
                normalSceneList[i].HideScene();
            }
            for (int i = 0; i != hellSceneList.Count; ++i)
            {
                var scene = hellSceneList[i];
                float curHellAPos = scene.parent.transform.localPosition.x + scene.parent.transform.parent.localPosition.x;
                if (Mathf.Abs(curHellAPos) <= 1920f && PluginSingleton<LevelMgr>.Instance.IsOpenScene(i, AdventureType.HELL, false))
                {
                    hellSceneList[i].DisplayScene(AdventureType.HELL);
                }
                else
                {
                    hellSceneList[i].HideScene();
                }
            }
        }
    }

    /// <summary>
    /// Entry point from other windows: remembers the requested mode, falling back to normal
    /// whenever elite levels are unavailable, including a hell request. It then starts on the
    /// furthest scene and opens this window with the resource bar.
    /// </summary>
    public void OpenRiskLevelWindow(AdventureType _firstType)
    {
        adventureType = _firstType;
        if (!PluginSingleton<LevelMgr>.Instance.IsEliteLevelAvailable())
            adventureType = AdventureType.NORMAL;
        SwitchLastScene();
        WindowManager.Instance.OpenAndRecordAllOpen<RiskLevelsWindow>(this, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
	}

    /// <summary>
    /// Sets the page index to the mode's scene progress, so a mode switch always lands on the
    /// furthest reached scene.
    /// </summary>
    public void SwitchLastScene()
    {
        curSceneIndex = PluginSingleton<LevelMgr>.Instance.SceneProgress(adventureType);
    }

    /// <summary>
    /// A failed claim changes nothing; a successful one redraws the boxes without resetting the
    /// toggle, since the scene index is unchanged.
    /// </summary>
    private void OnGetStarRewardResult(CrystalNetClient.NetworkPacket _msg)
    {
        var packet = _msg.GetPacketData<S_ReceiveTripleStarAward.data>();
        if (packet.success)
        {
            RefreshBoxWaring();
        }
    }

    /// <summary>
    /// 任务数量改变的时候调用
    /// </summary>
    private void OnUpdateTaskCount(object[] objs)
    {
        // The task badge count sums reachable tasks and two achievement task types.
        int count = 0;
        count += Singleton<TaskMgr>.Instance.GetReachCnt();
        count += Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.TYPE_AC_TASK);
        count += Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.TYPE_BOX_TASK);
        SetTag(TagType.Task, count);
        RefreshToggle();
    }

    /// <summary>
    /// Hero badge counts one for each of four team upgrade checks that holds, so it ranges from 0
    /// to 4.
    /// </summary>
    private void RefreshHeroTag()
    {
        int count = 0;
        if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasRuneToTeam())
            count++;
        if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanStarUp())
            count++;
        if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanQualityUp())
            count++;
        if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanStarLangeUp())
            count++;
        SetTag(TagType.Hero, count);
    }

    /// <summary>
    /// Cultivate badge is 1 when the guardian function is ready or unlocked, the player has a
    /// positive guardian value and the battle guardian is not maxed; otherwise 0.
    /// </summary>
    private void RefreshCultivateTag()
    {
        int count = 0;
        if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guardian, false)
            && PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian > 0
            && !PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.IsMax())
            count++;
        SetTag(TagType.Cultivate, count);
    }

    /// <summary>
    /// Item updates refresh only the hero badge, then the menu's total badge and effects.
    /// </summary>
    private void OnUpdateItem(object[] objs)
    {
        RefreshHeroTag();

        RefreshToggle();
    }

    /// <summary>
    /// Plays the menu tween according to the toggle, sets the menu badge to the sum of the other
    /// badges while closed or 0 while open, and then refreshes arrows and the hero guide effect.
    /// </summary>
    private void RefreshToggle()
    {
        verticalTween.Play(!toggleFunction.value);
        if (!toggleFunction.value)
        {
            int totalCnt = 0;
            // MAINTASK is skipped because SetTag stores the menu badge itself in tagCount, and
            // counting it would add the old total. Example: task 2, hero 1, cultivate 0 gives 3.
            foreach (var t in tagCount)
            {
                if (t.Key == TagType.MAINTASK)
                    continue;

                totalCnt += t.Value;
            }
            SetTag(TagType.MAINTASK, totalCnt);
        }
        else
        {
            SetTag(TagType.MAINTASK, 0);
        }
        RefreshLeftRightButton();
        RefreshEffect(toggleFunction.value);
    }

    /// <summary>
    /// While the menu is open, a guide circle is placed on the hero button if either of two guide
    /// steps is not done and its matching team upgrade is possible. Closing the menu stops it.
    /// </summary>
    private void RefreshEffect(bool _open)
    {
        if (_open)
        {
			if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(2301) && PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanQualityUp())
            {
                UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonHero.gameObject, true);
            }
            if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(51) && PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanStarUp())
            {
                UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonHero.gameObject, true);
            }
        }
        else
        {
            UIWidgetEffect.StopEffect(buttonHero.gameObject);
        }
    }

    /// <summary>
    /// Records the count and shows the tag only when it is above zero; the label text is always
    /// cleared, so the tag works as a dot without a number. _type must be one of the keys set up in
    /// OnInitUIControlLogic.
    /// </summary>
    public void SetTag(TagType _type, int _cnt)
    {
        bool showTag = _cnt > 0;
        tagCount[_type] = _cnt;
        tagLabel[_type].SetActive(showTag);
        tagLabel[_type].text = string.Empty;
    }

    /// <summary>
    /// One level node on a scene page: state icon, star grid, pass flags, optional boss model
    /// avatar and level name, with a click that opens level preparation.
    /// </summary>
    public class LevelGroup:UIGroup
    {
        public UISprite levelState;
        public UIGrid gridStar;
        public UISprite spriteFlag;
        public UISprite spriteFlagRed;
        public ModelPreview preview;
        public UITexture avatar;
        public UILabelEx levelNumber;

        public LevelGroup()
        {

        }

        /// <summary>
        /// Adds a click trigger, finds child widgets, and creates the avatar texture when the
        /// template lacks one. It then gives the avatar a fixed size, offset and depth.
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            levelState = _parent.GetChildControl<UISprite>("Spt_LevelState");
            gridStar = _parent.GetChildControl<UIGrid>("Grid_Star");
            spriteFlag = _parent.GetChildControl<UISprite>("Spt_Flag");
            spriteFlagRed = _parent.GetChildControl<UISprite>("Spt_FlagRed");
            avatar = _parent.GetChildControl<UITexture>("Texture_Avatar");
            levelNumber = _parent.GetChildControl<UILabelEx>("Lbl_LevelNumber");
            if (avatar == null)
            {
                avatar = NGUITools.AddWidget<UITexture>(_parent);
            }
            avatar.width = 360;
            avatar.height = 450;
            avatar.transform.localPosition = new Vector3(0, 96f, 0);
            avatar.depth = 5;
        }

        /// <summary>
        /// A null level deactivates and clears the node. Otherwise it positions the node from level
        /// data and shows passed, open or locked state from progress and openness. Boss levels show
        /// their name and earned stars. Played non-repeatable levels lose their click; all others,
        /// locked ones included, open preparation.
        /// </summary>
        public void SetGroupValue(RefLevel _level, AdventureType _advType, bool _showAvatar = false)
        {
            // sid keeps the level id for OpenLevel and is 0 for an empty node.
            sid = _level != null ? _level.LevelID : 0;
            parent.SetActive(_level != null);
            if (_level == null)
            {
                ClearGroup();
                return;
            }

            parent.transform.localPosition = new Vector3(_level.LevelPosX, _level.LevelPosY, 0);
            // Any progress record counts as passed; passed nodes drop their boss model preview.
            var progress = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(_level.LevelID);
            if (progress != null)
            {
                SetState(_level.LevelType, 2, _advType);
                ModelPreviewManager.Instance.DestroyModelPreview(preview, null, avatar);
                preview = null;
            }
            else
            {
                levelNumber.text = string.Empty;
                RefCard _cardData = RefCard.GetCardData(_level.BossID);
                if (PluginSingleton<LevelMgr>.Instance.IsOpenLevel(_level))
                {
                    SetState(_level.LevelType, 1, _advType);

                }
                else
                {
                    SetState(_level.LevelType, 0, _advType);
                }
                // The model comes from the boss card data and is shown at twice the camera's
                // orthographic size with random idle animations.
                if (_showAvatar)
                {
                    preview = ModelPreviewManager.Instance.CreateModelPreview(_cardData, avatar, null);
                    if (null != preview)
                    {
                        preview.camera.orthographicSize *= 2f;
                        preview.EnableAutoRndIdle(true, 3, 8);
                    }
                }
            }
            // Only boss nodes show the name label; normal nodes always have the star grid hidden.
            levelNumber.SetActive(_level.LevelType == LevelType.BOSS);
            if (_level.LevelType == LevelType.BOSS)
            {
                levelNumber.text = _level.GetName();
                SetStar(progress != null ? progress.evaluate : 0);
            }
            else if(_level.LevelType == LevelType.NORMAL)
            {
                SetStar(0);
            }

            // Clearing the trigger's click list leaves the node visible but unclickable.
            if (progress != null && !progress.refData.Repeated)
            {
                groupButton.onClick.Clear();
            }
            else
            {
                SetOnClickCall(OpenLevel, false);
            }

        }

        /// <summary>
        /// Besides the base clearing, destroys the model preview and blanks the name so a reused
        /// node shows nothing stale.
        /// </summary>
        protected override void ClearGroup()
        {
            base.ClearGroup();
            ModelPreviewManager.Instance.DestroyModelPreview(preview, null, avatar);
            preview = null;
            levelNumber.text = string.Empty;
        }

        /// <summary>
        /// Shows the first _starValue stars and hides the rest, hiding the whole grid at 0.
        /// Example: 2 with three children shows two stars. The value must not exceed the grid's
        /// child count.
        /// </summary>
        private void SetStar(int _starValue)
        {
            gridStar.gameObject.SetActive(_starValue != 0);
            for (int i = 0; i != _starValue; ++i)
            {
                gridStar.transform.GetChild(i).gameObject.SetActive(true);
            }
            for (int i = _starValue; i != gridStar.transform.childCount; ++i)
            {
                gridStar.transform.GetChild(i).gameObject.SetActive(false);
            }
            gridStar.repositionNow = true;
        }

        /// <summary>
        /// _state is 0 for locked, 1 for open and 2 for passed. It picks the icon per state and
        /// level type, greys or whitens the avatar for locked or open, and on passed boss levels
        /// shows the red flag in elite mode and the plain flag otherwise.
        /// </summary>
        private void SetState(LevelType _type,int _state, AdventureType _advType)
        {
            spriteFlag.gameObject.SetActive(false);
            spriteFlagRed.gameObject.SetActive(false);
            string iconSrc = string.Empty;

            if (_state == 0)
            {
                if (_type == LevelType.NORMAL)
                {
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.NormalLevelNotOpenIcon;
                }
                else if (_type == LevelType.BOSS)
                {
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.BossLevelNotOpenIcon;
                }
                avatar.color = Color.gray;
            }
            else if (_state == 1)
            {
                if (_type == LevelType.NORMAL)
                {
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.NormalLevelOpenIcon;
                }
                else if (_type == LevelType.BOSS)
                {
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.BossLevelOpenIcon;
                }
                avatar.color = Color.white;
            }
            else if (_state == 2)
            {
                if (_type == LevelType.NORMAL)
                {
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.NormalLevelPassIcon;
                }
                else if (_type == LevelType.BOSS)
                {
                    bool _isRed = _advType == AdventureType.DIFFICULTY;
                    spriteFlag.gameObject.SetActive(!_isRed);
                    spriteFlagRed.gameObject.SetActive(_isRed);
                    iconSrc = PluginSingleton<GeneralDefine>.Instance.BossLevelPassIcon;
                }
            }
            // An unmatched level type leaves the icon name empty, which is still passed to
            // RefIcon.
            RefIcon.SetSprite(levelState, iconSrc);
            levelState.MakePixelPerfect();
        }

        /// <summary>
        /// sid was set from the level id in SetGroupValue.
        /// </summary>
        private void OpenLevel()
        {
            DefaultOpen.OpenLevelPrepareWindow((int)sid, null);
        }
    }

    /// <summary>
    /// One scene page: a background texture loaded on demand, a scene effect, and overlay objects
    /// shown for elite and hell modes.
    /// </summary>
    public class SceneGroup : UIGroup
    {
        public UIPanel scenePanel;
        public UITexture sceneBgFront;
        public GameObject eliteGo;
        public GameObject hellGo;
        RefScene scene;

        public SceneGroup() { }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            scenePanel = _parent.GetChildControl<UIPanel>("Panel");
            sceneBgFront = _parent.GetChildControl<UITexture>("Panel/Tex_BgFront");
			eliteGo = _parent.GetChildControl<Transform>("MapLace").gameObject;
			hellGo = _parent.GetChildControl<Transform>("GhostLace").gameObject;
			// Both sorting order and depth are set to the same fixed negative value for each
			// page's panel.
			scenePanel.sortingOrder = scenePanel.depth = -10002;
        }

        /// <summary>
        /// Only remembers the scene record; loading waits for DisplayScene. A null scene clears the
        /// page.
        /// </summary>
        public void SetGroupValue(RefScene _scene)
        {
            sid = _scene != null ? _scene.SceneID : 0;
            if (_scene == null)
            {
                ClearGroup();
                return;
            }
            scene = _scene;
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            sceneBgFront.mainTexture = null;
        }

        /// <summary>
        /// A missing texture marks the page as unloaded, so the material load and scene effect
        /// start only once until HideScene clears it. The mode overlays are switched on every call.
        /// </summary>
        public void DisplayScene(AdventureType _type)
        {
            if (sceneBgFront.mainTexture == null)
            {
                Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(scene.SceneBg + ".mat");
                if (mat != null)
                {
                    sceneBgFront.mainTexture = mat.mainTexture;
                }
                UIWidgetEffect.BeginEffect(BaseWindowWrapper<RiskLevelsWindow>.instance, scene.SceneEffect, scenePanel.gameObject, true);
            }
            eliteGo.SetActive(_type == AdventureType.DIFFICULTY);
            hellGo.SetActive(_type == AdventureType.HELL);
        }

        /// <summary>
        /// Frees the background and stops the effect only if loaded, so repeated calls are cheap.
        /// Only the elite overlay is switched off here.
        /// </summary>
        public void HideScene()
        {
            if (sceneBgFront.mainTexture != null)
            {
                sceneBgFront.mainTexture = null;
                UIWidgetEffect.StopEffect(scenePanel.gameObject);
            }
            eliteGo.SetActive(false);
        }
    }

    /// <summary>
    /// One star reward slot showing its star threshold, state text and box icon, with a chest
    /// effect when ready to open and a click that opens the reward view.
    /// </summary>
    public class RewardBoxGroup: UIGroup
    {
        public UILabelEx state;
        public UILabelEx starNum;
        public UISprite box;

        /// <summary>
        /// Reward data stays set after a null update, so StopEffect can still stop the previous
        /// box's effect.
        /// </summary>
        SceneRewardInfo.RewardInfo rewardData;
        public RewardBoxGroup() { }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            state = _parent.GetChildControl<UILabelEx>("Lbl_State");
            starNum = _parent.GetChildControl<UILabelEx>("Lbl_StarNum");
            box = _parent.GetChildControl<UISprite>("Spt_Box");
        }

        /// <summary>
        /// A null reward hides the slot and stops its effect. Otherwise it shows the star count
        /// and, per state, a text key and an icon picked from the matching config list by
        /// rewardIndex, which must be within that list.
        /// </summary>
        public void SetGroupValue(SceneRewardInfo.RewardInfo _reward)
        {
            parent.SetActive(_reward != null);
            if (_reward == null)
            {
                ClearGroup();
                StopEffect();
                return;
            }

            rewardData = _reward;
            starNum.text = "[b]" + _reward.star;
            // NOT_REACH uses the not-open icon list, NOT_OPEN the reach list, and NOT_EXIST the
            // open list.
            switch (_reward.rewardState)
            {
                case SceneRewardInfo.RewardState.NOT_REACH:
                    state.text = "$Win_RiskLevels_NotReach";
                    RefIcon.SetSprite(box, BaseWindowWrapper<RiskLevelsWindow>.instance.notOpenIcon[_reward.rewardIndex]);
                    break;
                case SceneRewardInfo.RewardState.NOT_OPEN:
                    state.text = "$Win_RiskLevels_NotOpen";
                    RefIcon.SetSprite(box, BaseWindowWrapper<RiskLevelsWindow>.instance.reachIcon[_reward.rewardIndex]);
                    break;
                case SceneRewardInfo.RewardState.NOT_EXIST:
                    state.text = "$Win_RiskLevels_NotExist";
                    RefIcon.SetSprite(box, BaseWindowWrapper<RiskLevelsWindow>.instance.openIcon[_reward.rewardIndex]);
                    break;
            }
            BeginEffect();
            EventDelegate.Set(groupButton.onClick, ViewReward);
        }

        private void ViewReward()
        {
            BaseWindowWrapper<StarRewardViewWindow>.instance.OpenRewardView(rewardData.sceneID, rewardData.star, rewardData.rewardID, (int)rewardData.rewardState);
        }

        public override void StopEffect()
        {
            if (rewardData == null)
                return;
            UIWidgetEffect.StopEffect(box.gameObject);
        }

        /// <summary>
        /// Runs the chest effect only in the NOT_OPEN state and stops it in the other two, so
        /// RefreshEffect can call this on every slot whatever its state.
        /// </summary>
        public void BeginEffect()
        {
            if (rewardData == null)
                return;
            switch (rewardData.rewardState)
            {
                case SceneRewardInfo.RewardState.NOT_REACH:
                case SceneRewardInfo.RewardState.NOT_EXIST:
                    UIWidgetEffect.StopEffect(box.gameObject);
                    break;
                case SceneRewardInfo.RewardState.NOT_OPEN:
                    UIWidgetEffect.BeginEffect(BaseWindowWrapper<RiskLevelsWindow>.instance, "UI_Chest_1", box.gameObject, true);
                    break;
            }
        }
    }

}
