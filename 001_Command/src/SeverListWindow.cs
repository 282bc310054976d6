/*
 * Server selection screen. Opening requests the list from LoginMgr and registers a (241, 0)
 * handler; both OnOpen and each reply rebuild the page tabs from LoginMgr.serverPages in reverse
 * order and fill the two last-login slots. Selecting the first tab fills a fixed grid of ten
 * server slots. Clicking a server either shows a maintenance tooltip or hands the server to
 * LoginMgr and closes the window. Static helpers map load state and server status to text and
 * sprite names.
 */
using UnityEngine;
using System;
using System. Collections;
using System. Collections. Generic;

public class SeverListWindow : BaseWindowWrapper<SeverListWindow>
{
    private UIButton buttonClose;

    private ServerGroup lastLogin1 = new ServerGroup();
    private ServerGroup lastLogin2 = new ServerGroup();

    private UIPanel pagePanel;
    private UIScrollView pageScroll;
    private UITable pageTable;
    private GameObject pagePrefab;
    private List<PageGroup> pageList = new List<PageGroup> ();
    /// <summary>
    /// Ten fixed slots bound to ServerGrid/Btn_SeverList1 through Btn_SeverList10, each filled by
    /// RefresListView.
    /// </summary>
    private ServerGroup[] listView = new ServerGroup[10];

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        destroy = true;
    }

    protected override void OnInitUIControlLogic()
    {
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        EventDelegate.Set(buttonClose.onClick, DoClose);

        lastLogin1.InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>("Btn_LastLoginSever").gameObject);
        lastLogin2.InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>("Btn_LastSever").gameObject);

        pageList.Clear();

        pagePanel = uiPrefab.GetChildControl<UIPanel>("UISv_PageList/Panel");
        pageScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_PageList/Panel");
        pageTable = uiPrefab.GetChildControl<UITable>("UISv_PageList/Panel/UIGrid");
        pagePrefab = uiPrefab.GetChildControl<UnityEngine.Transform>("UISv_PageList/Tab_Template").gameObject;
        // The template stays hidden; PageGroup.SetGroupValue activates each clone it fills.
        pagePrefab.SetActive(false);

        for (int i = 0; i < listView.Length; i++)
        {
            listView[i] = new ServerGroup();
            listView[i].InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>("ServerGrid/Btn_SeverList" + (i + 1)).gameObject);
        }

        subUIPanels.Add(pagePanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Asks for a fresh list; the (241, 0) reply runs RefreshSeverList again over the updated
        // data.
        Singleton<LoginMgr>.Instance.Send_RequireSeverList();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 0, OnGetSeverListResult);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Draws whatever LoginMgr already holds without waiting for the reply.
        RefreshSeverList();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 0, OnGetSeverListResult);
    }

    public void RefreshLastLogin(ServerInfo severInfo1,ServerInfo severInfo2)
    {
        lastLogin1.SetGroupValue(severInfo1);
        lastLogin2.SetGroupValue(severInfo2);
    }

    private void RefreshSeverList()
    {
        if (PluginSingleton<VersionMgr>.Instance.thirdplatformserverlist)
        {
            Singleton<LoginMgr>.Instance.GetSeverListFromThirdPlatForm();
        }
        List<int> last = Singleton<LoginMgr>.Instance.last;
        // Tab i shows page max - i - 1, so the last page becomes the first tab. For example, with
        // 3 pages, tab 0 shows page 2, tab 1 page 1 and tab 2 page 0. Tabs are created only when
        // missing and are reused after that.
        for (int max = Singleton<LoginMgr>.Instance.serverPages.Count,i = 0; i < max; i++)
        {         
            if (i >= pageList.Count)
            {
                PageGroup page = new PageGroup();
                page.InitGroup(NGUITools.AddChild(pageTable.gameObject, pagePrefab));
                pageList.Add(page);
            }
            pageList[i].SetGroupValue(Singleton<LoginMgr>.Instance.serverPages[max - i - 1], i);
        }
        // Hides tabs left over from a longer earlier list.
        for (int _max = Singleton<LoginMgr>.Instance.serverPages.Count; _max < pageList.Count; _max++)
        {
            pageList[_max].parent.SetActive(false);
        }
        // Needs at least two entries in last: the second-to-last id fills the first slot and the
        // last id fills the second.
        RefreshLastLogin(Singleton<LoginMgr>.Instance.serverList[last[last.Count - 2]], Singleton<LoginMgr>.Instance.serverList[last[last.Count - 1]]);
        pageTable.Reposition();
        pageScroll.ResetPosition();
        // Turning the toggle on fires TogglePage, which fills the server grid. If it is already on,
        // no change fires, so the grid is filled directly. Nothing is selected when there are no pages.
        int pageCount = Singleton<LoginMgr>.Instance.serverPages.Count;
        if (pageCount > 0)
        {
            if (pageList[0].toggle.value)
            {
                RefresListView(Singleton<LoginMgr>.Instance.serverPages[pageCount - 1]);
            }
            else
            {
                pageList[0].toggle.value = true;
            }
        }
    }

    /// <summary>
    /// Slot i shows server Count - i - 1, reversing the page, and slots past the page's count are
    /// hidden. For example, 4 servers puts index 3 in slot 0 and hides slots 4 to 9.
    /// ServerGroup.SetGroupValue shows a slot again when it fills it.
    /// </summary>
    public void RefresListView(List<ServerInfo> _pageList)
    {
     for (int i = 0; i < _pageList.Count; i++)
        {
            listView[i].SetGroupValue(_pageList[_pageList.Count - i - 1]); 
        }
        for (int _i = _pageList.Count; _i < listView.Length; _i++)
        {
            listView[_i].parent.SetActive(false);
        }
    }

    /// <summary>
    /// Any load state other than Smooth, Busy or Fire falls to the maintain text; the icon helper
    /// below has the same default.
    /// </summary>
    public static string GetServerLoadStateDesc(ServerLoadState _status)
    {
        switch (_status)
        {
            case ServerLoadState.Smooth:
                return GameMessage.GetLang("SERVERSTATE_NEW");
            case ServerLoadState.Busy:
                return GameMessage.GetLang("SERVERSTATE_BUSY");
            case ServerLoadState.Fire:
                return GameMessage.GetLang("SERVERSTATE_HOT");
            default:
                return GameMessage.GetLang("SERVERSTATE_MAINTAIN");
        }
    }

    public static string GetServerLoadStateIconId(ServerLoadState _status)
    {
        switch (_status)
        {
            case ServerLoadState.Smooth:
                return "ServerLoadGreen";
            case ServerLoadState.Busy:
                return "ServerLoadYellow";
            case ServerLoadState.Fire:
                return "ServerLoadRed";
            default:
                return "ServerLoadNone";
        }
    }

    /// <summary>
    /// New and Opened share one background; every other status gets the second one.
    /// </summary>
    public static string GetServerLoadStateIcon(ServerStatus _status)
    {
        switch (_status)
        {
            case ServerStatus.New:
                return "ServerLoadBg1";
            case ServerStatus.Opened:
                return "ServerLoadBg1";
            default:
                return "ServerLoadBg2";
        }
    }

    /// <summary>
    /// Opened adds no suffix. New and every other status return a label wrapped in NGUI
    /// [RRGGBB]...[-] colour markup.
    /// </summary>
    public static string GetServerStatusDesc(ServerStatus _status)
    {
        switch (_status)
        {
            case ServerStatus.Opened:
                return string.Empty;
            case ServerStatus.New:
                return "([00FF00]新服[-])";
            default:
                return "([888888]维护[-])";
        }
    }

    private void OnGetSeverListResult(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshSeverList();
    }

    public class PageGroup : UIGroup
    {
        public UIToggle toggle;
        public UILabelEx pageName1;
        public UILabelEx pageName2;
        /// <summary>
        /// Page this tab stands for, handed to RefresListView when the tab turns on.
        /// </summary>
        List<ServerInfo> pageList;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            toggle = parent.GetComponent<UIToggle>();
            EventDelegate.Add(toggle.onChange, TogglePage);
            pageName1 = parent.GetChildControl<UILabelEx>("Background/Lbl_NewName");
            pageName2 = parent.GetChildControl<UILabelEx>("Checkmark/Lbl_NewName");
        }

        public void SetGroupValue(List<ServerInfo> _pageList,int i)
        {
            // A null or empty page clears the group and returns before the tab is activated.
            if (_pageList==null || _pageList.Count <= 0)
            {
                ClearGroup();
                return;
            }
            parent.SetActive(true);
            pageList = _pageList;
            int Page = i + 1;
            Debug.Log("------index" + Page);
            // Both labels get the same 1-based name, so it shows in either toggle state. For
            // example, i = 0 gives "Area 1".
            pageName2.text = pageName1.text = GameMessage.GetLang("Area") + " " + Page;
        }

        private void TogglePage()
        {
            // onChange fires on both on and off; only turning on refills the grid.
            if (toggle.value)
            {
                BaseWindowWrapper<SeverListWindow>.instance.RefresListView(pageList);
            }
        }
    }

    public class ServerGroup : UIGroup
    {
        private UISprite serverSign;
        private UISprite serverBg;
        private UILabelEx serverName;
        private UILabelEx serverStatus;
        private ServerInfo serverInfo;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // Reuses an existing UIEventTrigger or adds one, so each slot has exactly one.
            groupButton = _parent.AddMissingComponent<UIEventTrigger>();
            serverSign = _parent.GetChildControl<UISprite>("Spt_Sign");
            serverBg = _parent.GetComponent<UISprite>();
            serverName = _parent.GetChildControl<UILabelEx>("Lbl_Content");
            serverStatus = _parent.GetChildControl<UILabelEx>("Lbl_Status");
            serverStatus.color = Color.white;
        }

        public void SetGroupValue(ServerInfo _data)
        {
            // A null server gives sid 0 and hides the slot.
            base.sid = _data != null ? _data.id : 0;
            parent.SetActive(_data != null);
            if (_data == null)
            {
                ClearGroup();
                return;
            }
            serverInfo = _data;
            RefIcon.SetSprite(serverSign, SeverListWindow.GetServerLoadStateIconId(_data.load));
            serverName.text = _data.number+ "       "+ _data.name;

            if (PluginSingleton<VersionMgr>.Instance.severNumberShowInShortType)
            {
                // The short form drops 1000 from ids above 1000. For example, 1005 shows as 5,
                // while 42 stays 42.
                serverName.text = string.Format(GameMessage.GetLang("SERVER_NAME"), _data.id > 1000 ? (_data.id - 1000) : _data.id) + "       " + _data.name;

            }

            serverStatus.text = SeverListWindow.GetServerLoadStateDesc(_data.load);
            RefIcon.SetSprite(serverBg, SeverListWindow.GetServerLoadStateIcon(_data.status));
            EventDelegate.Add(groupButton.onClick, SelectServer);
            // The suffix shrinks as the id grows. For example, id 1 gives server2147483646.
            parent.name = "server" + (int.MaxValue - _data.id);
        }

        private void SelectServer()
        {
            // A server under maintenance with a future open time reports that time, formatted by
            // area when globalTimeFormat is set; otherwise a generic maintenance tip shows. Any
            // other status is selected and the window closes.
            if (serverInfo.status==ServerStatus.Maintain)
            {
                if (serverInfo.openTime>DateTime.Now)
                {
                    var time = serverInfo.openTime.ToString(GameMessage.GetLang("TimeConversion"));
                    if (PluginSingleton<VersionMgr>.Instance.globalTimeFormat)
                    {
                         time = TimeUtil.GetFullTimeStringByArea(serverInfo.openTime, GameMessage.GetLang("AREAKEY"));
                        
                    }
                    
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ServerMaintaining", time));
                }
                else
                { 
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$maintenance"));
                }               
            }
            else
            {
                Singleton<LoginMgr>.Instance.ShowSelectSever(serverInfo);
                BaseWindowWrapper<SeverListWindow>.Close();
            }
        }
    }
}
