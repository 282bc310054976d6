/*
 * Runs a two-tab guild window: one tab lists guilds the player can join and searches for a guild
 * by name, and the other takes a name and a badge to create a guild. Controls, the ten pooled join
 * rows and the badge rows are built once in OnInitUIControlLogic. Network handlers and a
 * player-info message are registered in OnPreOpen and removed in OnPreClose, so server replies
 * reach the window only while it is open. Replies update data held in GuildMgr, and the handlers
 * here read that data back to redraw either the pooled rows or the single search-result row. Badge
 * rows write the chosen index into the window's singleton instance, and the create button sends
 * that index.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuildQueryWindow : BaseWindowWrapper<GuildQueryWindow>
{
    //切换页签
    UIToggle toggleJoin;
    UIToggle toggleCreate;

    //加入页面
    UIPanel joinPanel;                      //面板
    UITable joinTable;                      //表格
    UIScrollView joinScroll;                //滚动视图
    /// <summary>
    /// Fixed pool of ten rows, so at most ten guilds are shown; RefreshJoinGuildList hides the
    /// unused rows and ignores any guilds past the tenth.
    /// </summary>
    GuildGroup[] joinGuildList = new GuildGroup[10];
    UIButton buttonJoin;                    //加入按钮
    UIButton buttonSearch;                  //搜索按钮
    UIInput iptSearchName;               //查询工会名称
    /// <summary>
    /// Bound to the search-result container in OnInitUIControlLogic; that container's GameObject is
    /// also cloned as the template for every join row.
    /// </summary>
    GuildGroup searchGuild = new GuildGroup();            //搜索到的工会信息

    //创建页面
    UIInput iptCreateName;               //工会名称输入框
    UILabelEx errorTips;                  //错误提示
    UIEventTrigger iptCreateEvent;
    UISprite guildIcon;                 //工会徽标
    UILabelEx createCost;                //创建费用
    UIButton createGuild;               //创建按钮
    /// <summary>
    /// Stays true until GetErrorText accepts the current name, and it blocks ConfiemCreateGuild;
    /// opening the create tab sets it back to true.
    /// </summary>
    bool nameError;
    /// <summary>
    /// Index into GeneralDefine.GuildIconList, written by GuildIconGroup.SelectIcon and sent with
    /// the create request.
    /// </summary>
    int selectIcon;
    UIPanel iconPanel;              //面板
    UITable iconTable;              //表格
    UIScrollView iconScroll;        //滚动视图
    GameObject iconPrefab;
    List<GuildIconGroup> iconList = new List<GuildIconGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        toggleJoin = uiPrefab.GetChildControl<UIToggle>("Tge_JoinGuild");
        toggleCreate = uiPrefab.GetChildControl<UIToggle>("Tge_CreateGuild");
        EventDelegate.Add(toggleJoin.onChange, OnChangeJoinTab);             //监听切换面板
        EventDelegate.Add(toggleCreate.onChange, OnChangeCreateTab);             //监听切换面板

        buttonJoin = uiPrefab.GetChildControl<UIButton>("Tge_CreateGuild");
        buttonSearch = uiPrefab.GetChildControl<UIButton>("Container_Join/Btn_SearchGuild");
        iptSearchName = uiPrefab.GetChildControl<UIInput>("Container_Join/Ipt_SearchInput");
        EventDelegate.Add(buttonJoin.onClick, OnChangeJoinTab);
        EventDelegate.Add(buttonSearch.onClick, ConfirmSearch);
        EventDelegate.Add(iptSearchName.onChange, InputSearch);
        searchGuild.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Join/Container_GuildInfo").gameObject);

        joinPanel = uiPrefab.GetChildControl<UIPanel>("Container_Join/Container_JoinList");
        joinTable = uiPrefab.GetChildControl<UITable>("Container_Join/Container_JoinList/Table");
        joinTable.sorting = UITable.Sorting.Custom;
        joinScroll = uiPrefab.GetChildControl<UIScrollView>("Container_Join/Container_JoinList");
        // Entries that already exist are reused, but each pass clones a new child from the search
        // row's object and binds the entry to it.
        for (int i = 0; i < joinGuildList.Length; i++)
        {
            if (joinGuildList[i] == null)
            {
                joinGuildList[i] = new GuildGroup();
            }
            joinGuildList[i].InitGroup(NGUITools.AddChild(joinTable.gameObject, searchGuild.parent));
        }

        iptCreateName = uiPrefab.GetChildControl<UIInput>("Container_Create/Ipt_GuildName");
        EventDelegate.Add(iptCreateName.onChange, InputCreate);
        errorTips = uiPrefab.GetChildControl<UILabelEx>("Container_Create/Lbl_Error");
        iptCreateEvent = iptCreateName.AddMissingComponent<UIEventTrigger>();
        EventDelegate.Add(iptCreateEvent.onDeselect, CheckCreateName);
        guildIcon = uiPrefab.GetChildControl<UISprite>("Container_Create/Spt_GuldIcon");
        createCost = uiPrefab.GetChildControl<UILabelEx>("Container_Create/Lbl_Consume");
        createGuild = uiPrefab.GetChildControl<UIButton>("Container_Create/Btn_Create");
        EventDelegate.Add(createGuild.onClick, ConfiemCreateGuild);
        iconPanel = uiPrefab.GetChildControl<UIPanel>("Container_Create/UISv_SocietyBadge/Panel");
        iconTable = uiPrefab.GetChildControl<UITable>("Container_Create/UISv_SocietyBadge/Panel/UIGrid");
        iconScroll = uiPrefab.GetChildControl<UIScrollView>("Container_Create/UISv_SocietyBadge/Panel");
        iconPrefab = uiPrefab.GetChildControl<Transform>("Spt_GuldIconTemp").gameObject;
        int totalCount = PluginSingleton<GeneralDefine>.Instance.GuildIconList.Length;
        iconList.Clear();
        // Each configured badge ID gets one cloned row whose index i becomes its id, so the
        // selected index matches the position in GuildIconList.
        for (int i = 0; i < totalCount; i++)
        {
            string iconID = PluginSingleton<GeneralDefine>.Instance.GuildIconList[i];
            GuildIconGroup group = new GuildIconGroup();
            group.InitGroup(NGUITools.AddChild(iconTable.gameObject, iconPrefab));
            group.SetGroupValue(i, iconID);
            iconList.Add(group);
        }
        // The template is hidden only after all clones are made, so the clones keep the template's
        // active state while the template itself is not shown.
        iconPrefab.SetActive(false);
        subUIPanels.Add(iconPanel);
        subUIPanels.Add(joinPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The four reply handlers are keyed by (16, n) pairs; OnPreClose must unregister the same
        // pairs with the same callbacks.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 1, OnGetGuildListShortInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 2, OnGetGuildShortInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 17, OnCreateGuild);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 18, OnRequireJoinGuild);
        WinMsg.RegisterMsg(WinMsgType.GuildPlayerInfo, RefreshView);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.GuildQueryWindow);
        // Asks for the joinable list on every open; the reply arrives through
        // OnGetGuildListShortInfo, which redraws the rows.
        PluginSingleton<GuildMgr>.Instance.Send_RequireJoinList();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // RefreshView ignores its arguments, so passing null only updates the cost label.
        RefreshView(null);
        // OnChangeJoinTab draws the list only if the join toggle is already on; the toggle is set
        // on the next line to select the join tab.
        OnChangeJoinTab();
        toggleJoin.value = true;
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.GuildJoin);
        WinMsg.SendMsg(WinMsgType.OpenFunctionWindow, new object[] { UnlockType.GuildJoin.ToString() });
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 1, OnGetGuildListShortInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 2, OnGetGuildShortInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 17, OnCreateGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 18, OnRequireJoinGuild);
        WinMsg.UnregisterMsg(WinMsgType.GuildPlayerInfo, RefreshView);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshJoinGuildList(bool _reposition)
    {
        // Example: with 14 guilds in GuildMgr, rows 0 to 9 are filled; with 3 guilds, rows 0 to 2
        // are filled and rows 3 to 9 are hidden.
        int joinCount = Mathf.Min(joinGuildList.Length, PluginSingleton<GuildMgr>.Instance.guildList.Count);
        for (int i = 0; i < joinCount; i++)
        {
            joinGuildList[i].parent.SetActive(true);
            joinGuildList[i].SetGroupValue(PluginSingleton<GuildMgr>.Instance.guildList[i]);
        }
        for (int i = joinCount; i < joinGuildList.Length; i++)
        {
            joinGuildList[i].parent.SetActive(false);
        }
        // Passing false keeps the current layout and scroll offset, which the join reply relies on
        // when it only changes button states.
        if (_reposition)
        {
            joinTable.Reposition();
            joinScroll.ResetPosition();
        }
    }

    void InputSearch()
    {
    }

    void InputCreate()
    {
        // Clears the error as soon as any text is typed, but leaves nameError unchanged, so the
        // create button still checks the name again.
        if (iptCreateName.value.Length != 0)
        {
            errorTips.text = string.Empty;
        }
    }

    /// <summary>
    /// Called when the name input loses focus, so the error shows only after the player leaves the
    /// field.
    /// </summary>
    void CheckCreateName()
    {
        errorTips.text = GetErrorText();
    }

    string GetErrorText()
    {
        // Maximum length comes from config, default 7. Example: "  ab  " trims to "ab" (length 2)
        // and goes on to the word filter; an empty string gets "$nameempty"; 8 characters against
        // a limit of 7 gets "$nametolong", and so does a single character.
        int nameLength = RefGeneral.GetIntValue("GuildNameLength", 7);
        string name = iptCreateName.value.Trim();
        nameError = true;
        string error = null;
        if (name.Length == 0)
        {
            error = "$nameempty";
        }
        else if (name.Length > nameLength)
        {
            error = "$nametolong";
        }
        else if (name.Length == 1)
        {
            error = "$nametolong";
        }
        else if (PluginSingleton<FilterWord>.Instance.CheckInvaild(name, false))
        {
            error = "$namenotpass";
        }
        else
        {
            // Only this branch clears nameError; every rejected name returns its key with the flag
            // left true, and an accepted name returns null.
            nameError = false;
        }
        return error;
    }

    void OnChangeJoinTab()
    {
        if (toggleJoin.value)
        {
            // Switching back to the list hides any search result that was shown.
            searchGuild.parent.SetActive(false);
            joinPanel.gameObject.SetActive(true);
            RefreshJoinGuildList(true);
        }
    }

    void OnChangeCreateTab()
    {
        if (toggleCreate.value)
        {
            // Resets the form each time the tab is chosen; iconList[0] needs at least one
            // configured badge, and selecting it lets that row's SelectIcon set the badge.
            iptCreateName.value = string.Empty;
            errorTips.text = string.Empty;
            nameError = true;
            iconList[0].selectToggle.value = true;
            iconTable.Reposition();
            iconScroll.ResetPosition();
        }
    }

    void ConfiemCreateGuild()
    {
        // Runs the validation again so the shown message matches the current text, even if the
        // field never lost focus.
        if (nameError)
        {
            GameMessage.ShowMessage(GetErrorText());
            return;
        }
        // Returns without sending when the coin check fails; the result of the request arrives
        // later in OnCreateGuild.
        if (!ItemMgr.CheckItemCount(PrizeType.PRIZE_COIN, PluginSingleton<GeneralDefine>.Instance.CreateGuildCost, 0, true, 0))
        {
            return;
        }
        PluginSingleton<GuildMgr>.Instance.Send_CreateGuild(iptCreateName.value.Trim(), selectIcon);
    }

    void ConfirmSearch()
    {
        // A name made only of whitespace trims to length 0 and is rejected before any request is
        // sent.
        if (iptSearchName.value.Trim().Length <= 0)
        {
            GameMessage.ShowMessage("InputSearchGuildName");
            return;
        }
        PluginSingleton<GuildMgr>.Instance.Send_RequireGuildByName(iptSearchName.value.Trim());
    }

    void RefreshView(params object[] _objs)
    {
        createCost.text = PluginSingleton<GeneralDefine>.Instance.CreateGuildCost.ToString();
        // The label turns red when the player's crystal is below the creation cost, for example
        // 400 against a cost of 500.
        createCost.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.CreateGuildCost ? Color.white : Color.red;
    }

    #region socket

    void OnGetGuildListShortInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshJoinGuildList(true);
    }

    void OnGetGuildShortInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // A null queryGuildInfo after the reply means nothing was found; otherwise the list is
        // hidden and the single result row is filled.
        if (PluginSingleton<GuildMgr>.Instance.queryGuildInfo != null)
        {
            searchGuild.parent.SetActive(true);
            joinPanel.gameObject.SetActive(false);
            searchGuild.SetGroupValue(PluginSingleton<GuildMgr>.Instance.queryGuildInfo);
        }
        else
        {
            GameMessage.ShowMessage("NotExistGuild");
        }
    }

    void OnCreateGuild(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_CreateGuild.data _data = _msg.GetPacketData<c2g.S_CreateGuild.data>();
        // The two known results open a prompt that calls OnReturn; any other result shows its enum
        // name as the message key.
        switch (_data.reason)
        {
            case core.ProtoEnum.GuildCreateResult.SUCCESS:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CreateGuildSuccess"), OnReturn);
                break;
            case core.ProtoEnum.GuildCreateResult.FAILURE_DOCUMENTTAKEN:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GuildNameTaken"), OnReturn);
                break;
            default:
                GameMessage.ShowMessage(_data.reason.ToString());
                break;
        }
    }

    void OnRequireJoinGuild(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_RequestJoinGuild.data _data = _msg.GetPacketData<c2g.S_RequestJoinGuild.data>();
        GameMessage.ShowMessage(_data.result.ToString());
        // On success, the search row is redrawn if it shows the same guild, and the join rows are
        // redrawn without repositioning if the list is visible.
        switch (_data.result)
        {
            case core.ProtoEnum.GuildJoinResult.SUCCESS:
                //已申请
                if (_data.guildID == searchGuild.sid)
                {
                    searchGuild.SetGroupValue(PluginSingleton<GuildMgr>.Instance.queryGuildInfo);
                }
                if (NGUITools.GetActive(joinPanel))
                {
                    RefreshJoinGuildList(false);
                }
                break;
            // This empty case falls through to the next label, so both results open the same
            // prompt.
            case core.ProtoEnum.GuildJoinResult.FAILURE_DOCUMENTTAKEN:
                //已加入
            case core.ProtoEnum.GuildJoinResult.FAILURE_ALREADYJOIN:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AlreadyJoinGuild"), OnReturn);
                break;
            default:
                GameMessage.ShowMessage(_data.result.ToString());
                break;
        }
    }

    #endregion

    /// <summary>
    /// One guild row, used both for the pooled join list and for the search result.
    /// </summary>
    public class GuildGroup : UIGroup
    {
        public long sid;
        public UISprite guildIcon;           //工会徽标
        public UILabelEx guildName;           //工会等级
        public UILabelEx guildDesc;           //工会宣言
        public UILabelEx guildMember;           //会员数量
        public UIButton applyJoin;           //申请加入
        public UILabelEx masterName;          //会长
        GuildJoinInfo data;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            guildIcon = parent.GetChildControl<UISprite>("Spt_Icon");
            guildName = parent.GetChildControl<UILabelEx>("Lbl_GuildName");
            guildDesc = parent.GetChildControl<UILabelEx>("Lbl_GuildDesc");
            guildMember = parent.GetChildControl<UILabelEx>("Lbl_GuildMember");
            applyJoin = parent.GetChildControl<UIButton>("Btn_ApplyJoin");
            masterName = parent.GetChildControl<UILabelEx>("Lbl_MasterName");
        }

        public void SetGroupValue(GuildJoinInfo _data)
        {
            // A null guild gives id 0 and clears the row, and the method returns before any label
            // is touched.
            sid = _data != null ? _data.sid : 0;
            data = _data;
            if (_data == null)
            {
                ClearGroup();
                return;
            }
            // The row object is named int.MaxValue minus the level, so higher levels give smaller
            // numbers. Example: level 3 gives 2147483644 and level 10 gives 2147483637. For levels
            // below 1147483648 the result keeps ten digits, so comparing names as text gives the
            // same order as comparing the numbers.
            parent.name = (int.MaxValue - _data.guildLevel.Level).ToString();
            RefIcon.SetGuildIcon(guildIcon, _data.icon);
            guildName.text = _data.name + GameMessage.GetLang("GuildLevelDesc", _data.guildLevel.Level);   //工会等级
            // When this version flag is set, the label is rebuilt with a space between the name
            // and the level text.
            if (PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
            {
                guildName.text = _data.name + " " + GameMessage.GetLang("GuildLevelDesc", _data.guildLevel.Level);   //工会等级
            }
            guildDesc.text = _data.desc;   //工会宣言
            // Shows the current and maximum members, for example "(12/20)".
            guildMember.text = string.Format("({0}/{1})", _data.memberCnt, _data.guildLevel.MaxMemberAmount);       //公会成员
            // The apply button is turned off once a request to this guild is pending.
            applyJoin.isEnabled = !_data.hasRequest;       //是否已申请
            masterName.text = _data.masterName;   //工会会长
            EventDelegate.Add(applyJoin.onClick, RequireJoinGuild);
        }

        public void RequireJoinGuild()
        {
            // Example: 20 members with a maximum of 20 shows the full message and sends nothing.
            if (data.memberCnt >= data.guildLevel.MaxMemberAmount)
            {
                GameMessage.ShowMessage("GuildAcceptJoin_Failure_Full");        //工会已满员
                return;
            }
            PluginSingleton<GuildMgr>.Instance.Send_RequireJoinGuild(sid);
        }
    }

    /// <summary>
    /// One selectable badge row in the create tab.
    /// </summary>
    public class GuildIconGroup : UIGroup
    {
        public UISprite icon;                                           // 头像
        public UIToggle selectToggle;                                   // 选择

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            icon = _parent.GetChildControl<UISprite>("Spt_Icon");
            selectToggle = _parent.GetComponent<UIToggle>();
        }

        public void SetGroupValue(int _icon, string _iconID)
        {
            // Stores the row's position in the badge list as its id; an empty ID clears the row
            // and no toggle handler is added.
            sid = _icon;
            if (string.IsNullOrEmpty(_iconID))
            {
                ClearGroup();
                return;
            }
            RefIcon.SetSprite(icon, _iconID);
            EventDelegate.Add(selectToggle.onChange, SelectIcon);
        }

        public void SelectIcon()
        {
            if (selectToggle.value)
            {
                // Writes through the singleton instance, casting the stored id back to int, and
                // updates the preview sprite in the create tab.
                BaseWindowWrapper<GuildQueryWindow>.instance.selectIcon = (int)sid;
                RefIcon.SetGuildIcon(BaseWindowWrapper<GuildQueryWindow>.instance.guildIcon, (int)sid);
            }
        }
    }
}
