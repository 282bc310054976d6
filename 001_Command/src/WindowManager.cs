/*
 * Keeps a single persistent manager that creates windows from type names, caches them, and tracks
 * which are open, both per display group and in one list ordered by opening. Depths are renumbered
 * per group whenever a window is added, and the newest remaining window gets focus when one
 * closes. Before a recorded open, the set of open windows is pushed onto a stack under the opened
 * window's name, so a later return can close everything and reopen that set. Awake wires Session
 * hooks and WinMsg handlers that unpack positional object arrays, and LateUpdate runs per-frame
 * callbacks and timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance's Awake; later instances destroy themselves without replacing
    /// it.
    /// </summary>
    private static WindowManager instance_ = null;
    /// <summary>
    /// Turned true in Start, which Unity runs after Awake, so by then the handlers registered in
    /// Awake are in place.
    /// </summary>
    public static bool isInited = false;
    /// <summary>
    /// The first manager's GameObject once its Awake has run; null before that.
    /// </summary>
    public static GameObject uiRoot = null;
    /// <summary>
    /// Callbacks executed every LateUpdate, before the player info callbacks and the timers; kept
    /// out of serialization and the Inspector.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public List<EventDelegate> onUpdate = new List<EventDelegate>();

    /// <summary>
    /// Cache of created windows keyed by each window's windowName; nothing in this class ever
    /// removes an entry, not even DestroyAllWindows.
    /// </summary>
    private Dictionary<string, BaseWindow> _windowDict = new Dictionary<string, BaseWindow>();

    //包含3个不同的窗口序列
    private List<BaseWindow> hasOpen_Top_WindowList = new List<BaseWindow>();
    private List<BaseWindow> hasOpen_Center_WindowList = new List<BaseWindow>();
    private List<BaseWindow> hasOpen_Bottom_WindowList = new List<BaseWindow>();
    /// <summary>
    /// Windows of the Model group; like the three lists above, each window appears at most once and
    /// its position decides its depth.
    /// </summary>
    private List<BaseWindow> model_WindowList = new List<BaseWindow>();
    /// <summary>
    /// Every open window in the order it was added; the last entry receives focus when another
    /// closes, and copies of this list are the snapshots pushed onto recordOpenList.
    /// </summary>
    private List<BaseWindow> allOpenWindowList = new List<BaseWindow>();

    /// <summary>
    /// Per key, the name of a window opened through OpenAndRecordAllOpen, a stack of snapshots of
    /// what was open just before; OpenRecordAndCloseAll pops one level per call.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string, Stack<List<BaseWindow>>> recordOpenList = new Dictionary<string, Stack<List<BaseWindow>>>();

    /// <summary>
    /// Returns the stored first instance, or null before any Awake has run; it never creates one.
    /// </summary>
    public static WindowManager Instance
    { get { if (instance_ == null) { } return instance_; } }

    private void Awake()
    {
        // A later instance destroys itself and returns here without touching uiRoot or the handlers,
        // so only the first instance's registrations are ever active.
        if (instance_ != null)
        {
            Destroy(gameObject);
            return;
        }

        uiRoot = gameObject;

        instance_ = this;
        DontDestroyOnLoad(gameObject);

        hasOpen_Top_WindowList.Clear();
        hasOpen_Center_WindowList.Clear();
        hasOpen_Bottom_WindowList.Clear();

        // Scales the UI camera found under this object by the same DeltaHeight that CamUtilty
        // applies to scene cameras.
        var cam = gameObject.GetComponentInChildrenFast<Camera>();
        cam.AdjustScreen(UICameraAdjustor.DeltaHeight);

        // Both Session tooltip hooks are bound to the same OpenAndShowTooltip method group, on
        // whichever wrapper instance exists at this moment.
        Session.ShowTooltip1 = BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip;
        Session.ShowTooltip2 = BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip;
        // WindowHasOpen goes through GetWindow, so a query from Session can create and load the
        // window.
        Session.CheckWindowHasOpen = WindowHasOpen;

        // Each handler receives the message arguments as object[] and casts them by position, so
        // senders must pass the types and order that handler expects.
        WinMsg.RegisterMsg(WinMsgType.ShowMessage, ShowSystemNotice);
        WinMsg.RegisterMsg(WinMsgType.GetReward, ShowGetReward);
        WinMsg.RegisterMsg(WinMsgType.GetCombineReward, ShowGetCombineReward);
        WinMsg.RegisterMsg(WinMsgType.OpenAndRecordAllOpen, OpenAndRecordAllOpenMsg);
        WinMsg.RegisterMsg(WinMsgType.PopupItemNotEnough, PopupItemNotEnough);
        WinMsg.RegisterMsg(WinMsgType.PopupItemOutLimit, PopupItemOutLimit);
        WinMsg.RegisterMsg(WinMsgType.PopupItemProduce, PopupItemProduce);
        WinMsg.RegisterMsg(WinMsgType.ForceOpenWindow, ForceOpenWindow);
        WinMsg.RegisterMsg(WinMsgType.ForceCloseWindow, ForceCloseWindow);
        WinMsg.RegisterMsg(WinMsgType.OpenNpcGuideWindow, OpenNpcGuideWindow);
        WinMsg.RegisterMsg(WinMsgType.GuideBegin, OpenGuideWindow);
        WinMsg.RegisterMsg(WinMsgType.OpenWindow, OnOpenWindow);
        WinMsg.RegisterMsg(WinMsgType.EnterGameQQWindow, OnEnterGameQQWindow);
        WinMsg.RegisterMsg(WinMsgType.GetTencentPayBalance, OnGetTencentPayBalance);
        WinMsg.RegisterMsg(WinMsgType.LoadStage, OnLoadStage);
    }

    void Start()
    {
        isInited = true;
    }

    /// <summary>
    /// 更新推动数据全都用EventDelegate
    /// </summary>
    void LateUpdate()
    {
        // Order each frame: this manager's callbacks, then the player info manager's, then all
        // timers.
        EventDelegate.Execute(onUpdate);

        EventDelegate.Execute(PluginSingleton<PlayerInforMgr>.Instance.onUpdate);

        TimerCallBack.TickAll();
    }

    /// <summary>
    /// Returns the cached window for name, or creates one with Activator from Type.GetType(name),
    /// which needs a parameterless constructor and a type name that resolves from this assembly.
    /// LoadResource runs on every call, cached or new. A new window is stored under its windowName,
    /// so later calls hit the cache only when windowName equals the name passed in.
    /// </summary>
    public BaseWindow GetWindow(string name)
    {
        BaseWindow wnd = null;
        if (_windowDict.ContainsKey(name))
        {
            wnd = _windowDict[name];
            wnd.LoadResource();
        }
        else
        {
            wnd = (BaseWindow)System.Activator.CreateInstance(System.Type.GetType(name));
            _windowDict[wnd.windowName] = wnd;
            wnd.LoadResource();
        }

        if (wnd == null)
            Debug.LogError("打开{0}窗口失败,没有获取到该窗口的预制,请检测");

        return wnd;
    }

    /// <summary>
    /// Plain open: no other window is closed and no snapshot is pushed.
    /// </summary>
    public void OpenWindow(string name)
    {
        BaseWindow wnd = GetWindow(name);
        if (wnd != null)
            wnd.DoOpen();
    }

    /// <summary>
    /// Goes through GetWindow, so the window is loaded even when only closing it.
    /// </summary>
    public void CloseWindow(string name)
    {
        BaseWindow wnd = GetWindow(name);
        if (wnd != null)
            wnd.DoClose();
    }

    public bool WindowHasOpen(string name)
    {
        BaseWindow wnd = GetWindow(name);
        if (wnd != null)
            return wnd.hasOpen;

        return false;
    }


    /// <summary>
    /// Opens a new level: each open window with recordClose that is not in _window is closed, the
    /// full open list is pushed under _windowName, and each window in _window with recordOpen is
    /// opened. It returns at once if the named window is already open, so repeating the call pushes
    /// no duplicate level. The named window itself opens only if it is among _window.
    /// </summary>
    public void OpenAndRecordAllOpen(string _windowName, params BaseWindow[] _window)
    {
        //如果我们要打开的窗口已经打开，则不做任何操作
        if (GetWindow(_windowName).hasOpen)
            return;

        // Copy taken before any window closes, so the stored snapshot is unaffected by later
        // changes to allOpenWindowList.
        List<BaseWindow> need_close = new List<BaseWindow>(allOpenWindowList);
        OpenWindowControl(need_close, _windowName, new List<BaseWindow>(_window), false);
    }

    /// <summary>
    /// Same as the string overload, keyed by the simple type name of T, which has no namespace.
    /// </summary>
    public void OpenAndRecordAllOpen<T>(params BaseWindow[] _window) where T : BaseWindow
    {
        //如果我们要打开的窗口已经打开，则不做任何操作
        if (GetWindow(typeof(T).Name).hasOpen)
            return;

        List<BaseWindow> need_close = new List<BaseWindow>(allOpenWindowList);
        OpenWindowControl(need_close, typeof(T).Name, new List<BaseWindow>(_window), false);
    }

    public void OpenRecordAndCloseAll<T>() where T : BaseWindow
    {
        OpenRecordAndCloseAll(typeof(T).Name);
    }

    /// <summary>
    /// Goes back one level for this key: closes everything open and reopens the last recorded set.
    /// A key with no record just closes the named window. Once a key's stack is empty, it is treated
    /// as having no record, and the key stays in the dictionary.
    /// </summary>
    public void OpenRecordAndCloseAll(string _windowName)
    {
        if (recordOpenList.ContainsKey(_windowName) && recordOpenList[_windowName].Count > 0)
        {
            List<BaseWindow> need_close = new List<BaseWindow>(allOpenWindowList);
            // Worked case: with A and B open, OpenAndRecordAllOpen("C", C) closes A and B, pushes
            // [A, B] under "C" and opens C; this branch then pops [A, B], closes C and anything
            // else not in that set, and reopens A and B, each as far as its recordClose and
            // recordOpen flags allow.
            List<BaseWindow> waitting_open = new List<BaseWindow>(recordOpenList[_windowName].Pop());
            // Passing true keeps the current open set from being pushed, so a return never adds a
            // level and the empty key goes unused.
            OpenWindowControl(need_close, string.Empty, waitting_open, true);
        }
        else
        {
            CloseWindow(_windowName);
        }
    }

    /// <summary>
    /// Runs three steps in order: close, record, open. Windows in needClose are skipped if
    /// recordClose is false or if they are also in _needOpen, which keeps them open across the
    /// switch; they still receive DoOpen in the last step.
    /// </summary>
    public void OpenWindowControl(List<BaseWindow> needClose, string _returnKey, List<BaseWindow> _needOpen, bool _isReturn)
    {
        // With nothing to open, nothing is closed, though the snapshot is still pushed when not
        // returning.
        if (_needOpen.Count > 0)
        {
            // needClose is the caller's copy, so the loop's indices stay valid even if DoClose
            // removes windows from allOpenWindowList.
            for (int i = 0, nmax = needClose.Count; i != nmax; i++)
            {
                if (needClose[i].recordClose && !_needOpen.Contains(needClose[i]))
                    needClose[i].DoClose();
            }
        }

        // Only non-empty snapshots are stored, so opening from a state with nothing open adds no
        // level; a later return for a key with no levels falls back to CloseWindow.
        if (!_isReturn && needClose.Count > 0)
        {
            Stack<List<BaseWindow>> win = null;
            if (!recordOpenList.TryGetValue(_returnKey, out win))
            {
                win = new Stack<List<BaseWindow>>();
                recordOpenList.Add(_returnKey, win);
            }

            // The list is stored as passed, not copied again.
            win.Push(needClose);
        }

        // Windows with recordOpen false are never opened here, whether on a new level or on a
        // return.
        for (int i = 0, nmax = _needOpen.Count; i != nmax; i++)
        {
            if (_needOpen[i].recordOpen)
                _needOpen[i].DoOpen();
        }
    }

    #region 窗口深度管理
    /// <summary>
    /// 窗口打开后将窗口同窗口类型添加到list中
    /// </summary>
    /// <param name="_win"></param>
    /// <param name="_type"></param>
    public void AddHasOpenWindowList(BaseWindow _win, WindowGroupType _type)
    {
        // Duplicates are ignored in both the group list and allOpenWindowList, so re-adding an
        // open window keeps its original position and depth slot.
        switch (_type)
        {
            case WindowGroupType.Top:
                if (!hasOpen_Top_WindowList.Contains(_win))
                    hasOpen_Top_WindowList.Add(_win);
                break;
            case WindowGroupType.Center:
                if (!hasOpen_Center_WindowList.Contains(_win))
                    hasOpen_Center_WindowList.Add(_win);
                break;
            case WindowGroupType.Bottom:
                if (!hasOpen_Bottom_WindowList.Contains(_win))
                    hasOpen_Bottom_WindowList.Add(_win);
                break;
            case WindowGroupType.Model:
                if(!model_WindowList.Contains(_win))
                    model_WindowList.Add(_win);
                break;
            // A type outside the four groups is still recorded in allOpenWindowList but gets no
            // depth.
            default:
                break;
        }

        //添加所有窗口
        if(!allOpenWindowList.Contains(_win))
            allOpenWindowList.Add(_win);

        // Only the affected group is renumbered.
        SortHasOpenWindowListDepth(_type);
    }

    /// <summary>
    /// 根据窗口类型排序窗口深度
    /// </summary>
    /// <param name="_type"></param>
    protected void SortHasOpenWindowListDepth(WindowGroupType _type)
    {
        // Each group gets a base depth plus 10 per position: Bottom -10000, Center -8000, Top
        // -6000, Model -4000. For example, the third Center window (i = 2) gets -8000 + 20 =
        // -7980. A group reaches the next group's base only at its 201st window (i = 200). Windows
        // with sortWindow false keep their own depth but still take up a position.
        switch (_type)
        {
            case WindowGroupType.Top:
                for (int i = 0; i < hasOpen_Top_WindowList.Count; i++)
                {
                    if (hasOpen_Top_WindowList[i].sortWindow)
                        hasOpen_Top_WindowList[i].Depth = -6000 + 10 * i;
                }
                break;
            case WindowGroupType.Center:
                for (int i = 0; i < hasOpen_Center_WindowList.Count; i++)
                {
                    if (hasOpen_Center_WindowList[i].sortWindow)
                        hasOpen_Center_WindowList[i].Depth = -8000 + 10 * i;
                }
                break;
            case WindowGroupType.Bottom:
                for (int i = 0; i < hasOpen_Bottom_WindowList.Count; i++)
                {
                    if (hasOpen_Bottom_WindowList[i].sortWindow)
                        hasOpen_Bottom_WindowList[i].Depth = -10000 + 10 * i;
                }
                break;
            case WindowGroupType.Model:
                for (int i = 0; i < model_WindowList.Count; i++)
                {
                    if (model_WindowList[i].sortWindow)
                        model_WindowList[i].Depth = -4000 + 10 * i;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 窗口关闭后将窗口同窗口类型从对应list中删除
    /// </summary>
    /// <param name="_win"></param>
    /// <param name="_type"></param>
    public void DelHasOpenWindowList(BaseWindow _win, WindowGroupType _type)
    {
        // Removal from allOpenWindowList happens first, for any group type; the last remaining
        // entry, the most recently added window still open, then gets OnFocusEvent.
        allOpenWindowList.Remove(_win);
        if (allOpenWindowList.Count > 0)
            allOpenWindowList[allOpenWindowList.Count - 1].OnFocusEvent();

        // The group list is not renumbered after removal; remaining windows keep their depths
        // until the next add to that group closes the gaps.
        switch (_type)
        {
            case WindowGroupType.Top:
                if (!hasOpen_Top_WindowList.Contains(_win))
                    return;
                hasOpen_Top_WindowList.Remove(_win);
                break;
            case WindowGroupType.Center:
                if (!hasOpen_Center_WindowList.Contains(_win))
                    return;
                hasOpen_Center_WindowList.Remove(_win);
                break;
            case WindowGroupType.Bottom:
                if (!hasOpen_Bottom_WindowList.Contains(_win))
                    return;
                hasOpen_Bottom_WindowList.Remove(_win);
                break;
            case WindowGroupType.Model:
                if (!model_WindowList.Contains(_win))
                    return;
                model_WindowList.Remove(_win);
                break;
            default:
                break;
        }

    }
    #endregion

    /// <summary>
    /// Unlike GetWindow(string), this only reads the cache: it neither creates nor loads, and it
    /// returns null if the name is not cached or the window is not a T.
    /// </summary>
    public T GetWindow<T>(string _winName) where T : BaseWindow
    {
        if (_windowDict.ContainsKey(_winName))
            return _windowDict[_winName] as T;
        return null;
    }

    /// <summary>
    /// 销毁已经创建的所有window
    /// </summary>
    public void DestroyAllWindows(List<string> ignore = null)
    {
        // Unloads the resources of every cached window except names in ignore, where null means
        // none; the window objects stay cached, so a later GetWindow reloads them through
        // LoadResource.
        foreach (var window in _windowDict.Values)
        {
            if (ignore != null && ignore.Contains(window.windowName))
                continue;

            Debug.Log("DestroyWindow: " + window.windowName);
            window.UnloadResource(true);
        }
    }

    /// <summary>
    /// Closes every open window with recordClose without pushing a snapshot, so recordOpenList is
    /// left as it was and a later return can still reopen recorded windows.
    /// </summary>
    public void CloseAllWindow()
    {
        // Iterates a copy so windows leaving allOpenWindowList during DoClose cannot disturb the
        // loop.
        List<BaseWindow> need_close = new List<BaseWindow>(allOpenWindowList);
        for (int i = 0, nmax = need_close.Count; i != nmax; i++)
        {
            if (need_close[i].recordClose)
                need_close[i].DoClose();
        }
    }

    /// <summary>
    /// Calls DoClose on each cached window whose hasOpen is false; open windows are left alone.
    /// </summary>
    public void UnloadAllClosedWindow()
    {
        foreach (var window in _windowDict.Values)
        {
            if (!window.hasOpen)
                window.DoClose();
        }
    }

    /// <summary>
    /// 取得已打开窗口列表
    /// </summary>
    /// <returns></returns>
    public List<BaseWindow> OnGetAllOpenWindowList()
    {
        // Returns the live list, not a copy, so a caller that modifies it changes the manager's
        // tracking state.
        return allOpenWindowList;
    }

    #region 小消息处理
    private void ForceCloseWindow(params object[] _objs)
    {
        // _objs[0] must be the window name string; like ForceOpenWindow, this goes through
        // GetWindow and may create the window first.
        string name = (string)_objs[0];
        this.CloseWindow(name);
    }

    private void ForceOpenWindow(params object[] _objs)
    {
        string name = (string)_objs[0];
        this.OpenWindow(name);
    }

    private void PopupItemProduce(params object[] _objs)
    {
        // _objs[0] must be a boxed int, unboxed as int and then cast to PrizeType; the optional
        // _objs[1] is an int parameter that defaults to 0.
        PrizeType proType = (PrizeType)(int)_objs[0];
        int param = 0;
        if (_objs.Length >= 2)
            param = (int)_objs[1];

        RefUniformItem item = RefUniformItem.GetRef(proType, param, true);
        string titleString = string.Empty;
        EventDelegate.Callback goToBtnCb = null;

        // An item with no produce ids, or with any id equal to 0, only shows the SameCardNotEnough
        // message and opens no prompt.
        if (item.ProduceIdList.Count == 0)
        { 
            GameMessage.ShowMessage("SameCardNotEnough");
            return;
        }

        for (int i = 0; i < item.ProduceIdList.Count; i++)
        {
            if (item.ProduceIdList[i] == 0)
            {
                GameMessage.ShowMessage("SameCardNotEnough");
                return;
            }
        }

        if (item != null && item.ProduceIdList.Count > 0)
        {
            // Only the first produce id picks the title and the destination: its DungeonType maps
            // to a language key and a callback, and any type not listed falls back to the Augury
            // title and the divination window.
            RefProduce ref_pro = RefProduce.GetRef(item.ProduceIdList[0]);
            switch (ref_pro.DungeonType)
            {
                case DungeonType.NormalLevel:
                    titleString = GameMessage.GetLang("NormalLevel");
                    // The lambda captures ref_pro and item, so the level prepare window later
                    // opens with the values looked up now.
                    goToBtnCb = () => { DefaultOpen.OpenLevelPrepareWindow(ref_pro.ID, item); };
                    break;
                case DungeonType.Arena:
                    titleString = GameMessage.GetLang("Arena");
                    goToBtnCb = DefaultOpen.OpenPvpWindow;
                    break;
                case DungeonType.Colosseum:     //对应角斗场
                    titleString = GameMessage.GetLang("BarrierArena");
                    goToBtnCb = DefaultOpen.OpenRichRiskWindow;
                    break;
                case DungeonType.HonorArena:    //荣耀擂台
                    titleString = GameMessage.GetLang("HonorArena");
                    goToBtnCb = DefaultOpen.OpenHonorArenaWindow;
                    break;
                case DungeonType.BossLevel:
                    titleString = GameMessage.GetLang("BossRush");
                    goToBtnCb = DefaultOpen.OpenBossLevelWindow;
                    break;
                case DungeonType.Try:               //对应试炼殿堂
                    titleString = GameMessage.GetLang("Trail");
                    goToBtnCb = DefaultOpen.OpenTrialWindow;
                    break;
                case DungeonType.Towers:            //对应登神塔
                    titleString = GameMessage.GetLang("Endless");
                    goToBtnCb = DefaultOpen.OpenClimbTowerWindow;
                    break;
                case DungeonType.ElementLevel:
                    titleString = GameMessage.GetLang("Element");
                    goToBtnCb = DefaultOpen.OpenElementLevel;
                    break;
                case DungeonType.WorldBoss:          //对应世界Boss
                    titleString = GameMessage.GetLang("WorldBoss");
                    goToBtnCb = DefaultOpen.OpenWorldBossWindow;
                    break;
                case DungeonType.Operation:
                    titleString = GameMessage.GetLang("Augury");
                    goToBtnCb = DefaultOpen.OpenDivinationWindow;
                    break;
                case DungeonType.MarketShop:
                    titleString = GameMessage.GetLang("Shop");
                    goToBtnCb = DefaultOpen.OpenMarketShopWindow;
                    break;
                case DungeonType.GuildShop:
                    titleString = GameMessage.GetLang("ShopName_GuildStore");
                    goToBtnCb = DefaultOpen.OpenGuildShopWindow;
                    break;
                case DungeonType.WorldShop:
                    titleString = GameMessage.GetLang("WorldShop");
                    goToBtnCb = () => { BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.StoreType_FIFA); };
                    break;
                default:
                    titleString = GameMessage.GetLang("Augury");
                    goToBtnCb = DefaultOpen.OpenDivinationWindow;
                    break;
            }
        }
        else
        {
            titleString = GameMessage.GetLang("Augury");
            goToBtnCb = DefaultOpen.OpenDivinationWindow;
        }

        // Passes the labels Cancel and OK, followed by DoNothing and goToBtnCb as the two
        // callbacks, and inserts titleString into the CardIsNotEnoughOrToGet text.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CardIsNotEnoughOrToGet", titleString),
             GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, goToBtnCb);
    }

    private void PopupItemOutLimit(params object[] _objs)
    {
        // _objs[0] is a boxed int prize type; _objs[1] and _objs[2] are an optional id and count
        // that default to 0 when absent.
        PrizeType proType = (PrizeType)(int)_objs[0];
        int _id = 0;
        int _count = 0;
        if (_objs.Length >= 2)
            _id = (int)_objs[1];
        if (_objs.Length >= 3)
            _count = (int)_objs[2];

        // Only Item, Equip, Gem and PRIZE_ACTIVITYITEM show anything; other types are ignored.
        switch (proType)
        {
            case PrizeType.Item:
                BaseWindowWrapper<CardLimitTipWindow>.instance.DoOpen();
                break;
            case PrizeType.Equip:
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Equip_Full"),
                        GameMessage.GetLang("$Win_Lose_Expansion"), GameMessage.GetLang("$Win_ShopMarket_TagReclye"),
                        DefaultOpen.PopToBuyEquipNum,
                        DefaultOpen.OpenRecyleWindow);
                }
                break;
            case PrizeType.Gem:
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Gem_Full"),
                        GameMessage.GetLang("$Win_Lose_Expansion"), GameMessage.GetLang("Unlock_Upgrade"),
                        DefaultOpen.PopToBuyGemNum,
                        () => { DefaultOpen.OpenUpgradeWindow( UpgradeType.Gem); });

                }
                break;
            case PrizeType.PRIZE_ACTIVITYITEM:
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(GameMessage.GetLang("USE_ACTIVITY_ITEM_TIP"), 999), () =>
                    {
                        // The first callback sends a use-item request built from the captured _id
                        // and _count; the other callback does nothing.
                        Launch.session.Send(c2g.make_C0805_UseItem.Make(_id, _count));
                    }, UnityEngineExtends.DoNothing);
                }
                break;
            default:
                break;
        }
    }

    private void PopupItemNotEnough(params object[] _objs)
    {
        // Same argument layout as PopupItemProduce: a boxed int prize type and an optional int
        // param that defaults to 0.
        PrizeType proType = (PrizeType)(int)_objs[0];
        int param = 0;
        if (_objs.Length >= 2)
            param = (int)_objs[1];

        if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(proType))
        {
            // Each currency gets its own prompt or message; PRIZE_USER, PRIZE_RAIDSTAMINA and any
            // unlisted currency show nothing.
            switch (proType)
            {
                case PrizeType.PRIZE_USER:
                    break;
                case PrizeType.PRIZE_SILVER:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Gold_NoEnough_Tip"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenBuyGoldWindow);
                    break;
                case PrizeType.PRIZE_FRIENDPOINT:
                    // Both callbacks are DoNothing here, as for PRIZE_ARENA_HONOR, so the prompt
                    // only informs.
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Friendship"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, UnityEngineExtends.DoNothing);
                    break;
                case PrizeType.Crystal:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Crystal"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow);
                    break;
                case PrizeType.PRIZE_ACTIVITYMONEY:
                    DefaultOpen.PopToBuyActivity();
                    break;
                case PrizeType.PRIZE_ARENA_HONOR:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_TeamExp"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, UnityEngineExtends.DoNothing);
                    break;
                case PrizeType.DreamCoin:
                    GameMessage.ShowMessage("NoEnough_DreamCoin");
                    break;
                case PrizeType.PRIZE_COLOSSEUMMONEY:
                    DefaultOpen.PopToBuySkillPoint();
                    break;
                case PrizeType.PRIZE_FRAGMENT:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_SoulStone"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"),
                         UnityEngineExtends.DoNothing, () => { DefaultOpen.OpenRecyleWindow(Recyle_Type.SoulStone); });
                    break;
                case PrizeType.PRIZE_EQUIPFRAGMENT:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_EvolveStone"), (EventDelegate.Callback)null, null);
                    break;
                case PrizeType.PRIZE_REPUTATION:
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Fame"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"),
                        UnityEngineExtends.DoNothing, () =>
                        {
                            // If the arena prepare window is already open, the buy and shop
                            // windows are closed rather than the arena being opened again.
                            if (BaseWindowWrapper<ArenaPrepareWindow>.instance.hasOpen)
                            {
                                BaseWindowWrapper<SureBuyWindow>.Close();
                                BaseWindowWrapper<ShopStaticWindow>.Close();
                            }
                            else
                            {
                                DefaultOpen.OpenPvpWindow();
                            }
                        });
                    break;
                case PrizeType.PRIZE_RAIDSTAMINA:
                    break;
                case PrizeType.ExpDust:
                    GameMessage.ShowMessage("NoEnough_ExpDust");
                    break;
                case PrizeType.PRIZE_GUILD_ACTIVE:
                    GameMessage.ShowMessage("NoEnough_GuildDonate");
                    break;
                case PrizeType.PRIZE_FIRE_COIN:
                    GameMessage.ShowMessage("NoEnough_FlameGold");
                    break;
                case PrizeType.PRIZE_VIP_FUND:
                    // param fills the Investment_VIP_Not_Match text.
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Investment_VIP_Not_Match", param), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow);
                    break;
                case PrizeType.PRIZE_SELFSELECTONLY:
                    GameMessage.ShowMessage("NoEnough_GuardianMat");
                    break;
                case PrizeType.PRIZE_GODSERPENTCOIN:
                    GameMessage.ShowMessage("NoEnough_PetSoul");
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Non-currency items show the item name followed by the NoEnoughtNum text as a popup
            // notice, with a space between them when either VersionMgr flag is set.
            if (PluginSingleton<VersionMgr>.Instance.enSpace == true || PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
            {
                GameMessage.ShowSystemNotice(RefUniformItem.GetItemName(proType, param) + " " + GameMessage.GetLang("NoEnoughtNum"), MessageWindowType.PopupNotice);
            }
            else
            {
                GameMessage.ShowSystemNotice(RefUniformItem.GetItemName(proType, param) + GameMessage.GetLang("NoEnoughtNum"), MessageWindowType.PopupNotice);
            }
        }
    }

    private void OpenAndRecordAllOpenMsg(params object[] _objs)
    {
        string _name = (string)_objs[0];
        // _objs[0] names the window, which is opened as a new recorded level with itself as the
        // only window to open.
        this.OpenAndRecordAllOpen(_name, GetWindow(_name));
    }

    private void ShowGetReward(params object[] _objs)
    {
        // _objs[0] is either a List<RewardStruct> or a single RewardStruct; in both branches the
        // window is opened before its data is set.
        if (_objs[0] is List<RewardStruct>)
        {
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData((List<RewardStruct>)_objs[0]);
        }
        else
        {
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData((RewardStruct)_objs[0]);
        }
    }

    private void ShowGetCombineReward(params object[] _objs)
    {
        BaseWindowWrapper<GetRewardWindow>.Open();
        // Expects a List<RewardStruct> and uses SetCombineData instead of SetData.
        BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData((List<RewardStruct>)_objs[0]);
    }

    private void OpenNpcGuideWindow(params object[] _objs)
    {
        string _msg = (string)_objs[0];
        BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide(_msg);
    }

    private void OpenGuideWindow(params object[] _objs)
    {
        GameGuideMgr.GuideData guideData = (GameGuideMgr.GuideData)_objs[0];
        // Guides whose GuideType contains Enum_MapGuide go to GuideWindow with only the guide; all
        // others go to DialogueGuideWindow with the whole GuideData.
        if (guideData.guide.GuideType.Contains(GuideType.Enum_MapGuide))
            BaseWindowWrapper<GuideWindow>.instance.OpenGuide(guideData.guide);
        else
            BaseWindowWrapper<DialogueGuideWindow>.instance.BeginGuide(guideData);

    }

    private void OnOpenWindow(params object[] _objs)
    {
        string _wndName = (string)_objs[0];
        // Dispatches on the window name in _objs[0]; names not listed are ignored, and each case
        // does nothing when its extra arguments are missing or do not match.
        switch (_wndName)
        {
            case "UnlockTipWindow":
                {
                    if (_objs.Length > 1)
                    {
                        int resId = (int)_objs[1];
                        // _objs[1] is a resource id; no window opens if no signet info is found
                        // for it.
                        SignetInfo signetInfo = PluginSingleton<ItemMgr>.Instance.GetSignetInfo(resId);
                        if (signetInfo != null)
                        {
                            BaseWindow wnd = GetWindow(_wndName);
                            (wnd as UnlockTipWindow).OpenWindow(signetInfo);
                        }
                    }
                }
                break;
            case "ElementRewardWindow":
                {
                    // Accepts either exactly one item-data list, or three int lists of ids, types
                    // and params in positions 1 to 3. For example, a call with two arguments whose
                    // second is a List<int> matches neither form and opens nothing.
                    if (_objs.Length == 2 && _objs[1] is List<core.UniformItem.data>)
                    {
                        BaseWindow wnd = GetWindow(_wndName);
                        (wnd as ElementRewardWindow).OpenWindow((List<core.UniformItem.data>)_objs[1]);
                    }
                    else if (_objs.Length >= 4)
                    {
                        List<int> vIdList = (List<int>)_objs[1];
                        List<int> vTypeList = (List<int>)_objs[2];
                        List<int> vParamlist = (List<int>)_objs[3];
                        BaseWindow wnd = GetWindow(_wndName);
                        (wnd as ElementRewardWindow).OpenWindow(vIdList, vTypeList, vParamlist);
                    }
                }
                break;
            case "DownLoadWindow":
                {
                    BaseWindowWrapper<DownLoadWindow>.instance.OpenWindow();
                }
                break;
            case "EquipRedEquipWindow":
                {
                    if (_objs.Length > 1)
                    {
                        // as leaves eqpInfo null when _objs[1] is not an EquipInfo, and that null
                        // is passed on.
                        EquipInfo eqpInfo = _objs[1] as EquipInfo;
                        BaseWindow wnd = GetWindow(_wndName);
                        (wnd as EquipRedEquipWindow).OpenWindow(eqpInfo);
                    }
                }
                break;
        }
    }

    private void OnEnterGameQQWindow(params object[] _objs)
    {
        string _msg = (string)_objs[0];
        BaseWindowWrapper<EnterGameQQWindow>.instance.OpenWithMsg(_msg);
    }

    private void OnGetTencentPayBalance(params object[] _objs)
    {
        string _appStore = (string)_objs[0];
        // The string "1" maps to 1 and any other string to 0.
        Singleton<ShopBuyCrystalMgr>.Instance.GetTencentPayBalance(_appStore == "1" ? 1 : 0);
    }

    private void OnLoadStage(params object[] _objs)
    {
        // _objs[0] must be a boxed int, converted to GameStage.
        GameStage _stage = (GameStage)(int)_objs[0];
        StageMgr.Instance.LoadStage(_stage);
    }

    #region 消息弹出
    private void ShowSystemNotice(params object[] _objs)
    {
        string _msg = (string)_objs[0];
        // _objs[0] is the text and _objs[1] a boxed int MessageWindowType; types not listed in the
        // switch are ignored.
        MessageWindowType _type = (MessageWindowType)(int)_objs[1];

        switch (_type)
        {
            case MessageWindowType.Plugin:
                Debug.Log(_msg);
                break;
            case MessageWindowType.Console:
                Debug.LogWarning(_msg);
                break;
            case MessageWindowType.MsgBox:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(_msg, (EventDelegate.Callback)null, null);
                break;
            case MessageWindowType.PopupNotice:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, _msg);
                break;
            case MessageWindowType.UniverseMessage:
                BaseWindowWrapper<WallpaperInfoWindow>.instance.AddInfo(_msg, (UniverseMessageFormat)GameMessage.universeMessageType);
                break;
            case MessageWindowType.NPCGuide:
                BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcPrompt(_msg);
                break;
            case MessageWindowType.ReachTip:
                // ReachTip text needs at least two parts joined by Define.CHAR_NOTICE_SEPRATE;
                // empty parts are dropped, and the first two remaining parts become the tip's two
                // fields.
                string[] infoArr = _msg.Split(new string[] { Define.CHAR_NOTICE_SEPRATE }, System.StringSplitOptions.RemoveEmptyEntries);
                {
                    AchieveReachTipsWindow.Tip tip1 = new AchieveReachTipsWindow.Tip(infoArr[0], infoArr[1]);
                    BaseWindowWrapper<AchieveReachTipsWindow>.instance.AddLabelTips(tip1);
                }
                break;
        }
    }
    #endregion
    #endregion
}
