/*
 * Shows pending requests to join the player's guild, with accept and reject buttons, and the
 * current member count. Rows are kept in requesList, keyed by the requester's cid. Each time the
 * window opens they are brought in step with GuildMgr.requestList, and a server deletion reply
 * removes one row. Handlers, the member-count message and the return-button hook are registered in
 * OnPreOpen and removed in OnPreClose. Before accepting, a row checks the guild's capacity and the
 * guild-war final state.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuildRequestWindow : BaseWindowWrapper<GuildRequestWindow>
{
    UIButton buttonClose;                            //关闭按钮

    //工会成员管理
    UILabelEx memberCount;                            //人数
    UIPanel memberPanel;                        //面板
    UITable memberTable;                        //表格
    GameObject memberPrefab;                    //预设
    /// <summary>
    /// Key is the requester's cid, and the value is the row cloned for that requester.
    /// </summary>
    Dictionary<long, GuildRequestGroup> requesList = new Dictionary<long, GuildRequestGroup>();     //申请加入的成员信息列表

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, DoClose);

        memberCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_MemberCount");
        memberPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Member/Panel");
        memberTable = uiPrefab.GetChildControl<UITable>("UISv_Member/Panel/UIGrid");
        memberTable.sorting = UITable.Sorting.Custom;
        memberPrefab = uiPrefab.GetChildControl<Transform>("UISv_Member/GuildMemberTemp").gameObject;
        memberPrefab.SetActive(false);

        subUIPanels.Add(memberPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 33, OnAcceptRequest);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 58, OnDelRequest);
        WinMsg.RegisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Passes the current member count and the level's maximum as the two values
        // RefreshGuildCount expects.
        RefreshGuildCount(PluginSingleton<GuildMgr>.Instance.memberList.Count, PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.MaxMemberAmount);
        RefreshRequestList();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 33, OnAcceptRequest);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 58, OnDelRequest);
        WinMsg.UnregisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #region 工会申请列表
    void RefreshRequestList()
    {
        int memberSid;
        // Iterates over a copy of the keys because DelRequest removes entries from requesList
        // during the loop.
        foreach (var sid in new List<long>(requesList.Keys))
        {
            memberSid = (int)sid;
            if (!PluginSingleton<GuildMgr>.Instance.requestList.ContainsKey(memberSid))
            {
                DelRequest(memberSid);
            }
        }
        // After stale rows are removed, every remaining request either updates its row or creates
        // a new one.
        foreach (var data in PluginSingleton<GuildMgr>.Instance.requestList.Values)
        {
            RefreshRequest(data);
        }
        memberTable.Reposition();
    }

    void RefreshRequest(GuildRequestInfo _data)
    {
        if (_data == null)
        {
            return;
        }
        GuildRequestGroup group = null;
        // Reuses the existing row for this cid; otherwise it clones the template and activates the
        // clone, because the template was hidden in OnInitUIControlLogic.
        if (!requesList.TryGetValue(_data.cid, out group))
        {
            group = new GuildRequestGroup();
            GameObject limitObj = NGUITools.AddChild(memberTable.gameObject, memberPrefab);
            limitObj.SetActive(true);
            group.InitGroup(limitObj);
            requesList.Add(_data.cid, group);
        }
        group.SetGroupValue(_data);
        // Marks the table to lay out again later rather than at once, so many added rows cost a
        // single layout pass.
        memberTable.repositionNow = true;
    }

    private void DelRequest(long _cid)
    {
        if (requesList.ContainsKey(_cid))
        {
            // Destroys the row's object before removing its key; an unknown cid does nothing.
            UnityEngineExtends.Destroy(requesList[_cid].parent);
            requesList.Remove(_cid);
            memberTable.repositionNow = true;
        }
    }
    #endregion

    #region 人数刷新

    void RefreshGuildCount(params object[] _objs)
    {
        // Reads exactly two values, current then maximum, for example "18/20".
        memberCount.text = string.Format("{0}/{1}", _objs[0], _objs[1]);
    }

    #endregion

    #region 连接
    void OnAcceptRequest(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_AcceptRequest.data _data = _msg.GetPacketData<c2g.S_AcceptRequest.data>();
        // Only shows the result name as a message; the list itself changes through other replies.
        GameMessage.ShowMessage(_data.result.ToString());
    }

    void OnDelRequest(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_DelJoinRequest.data _data = _msg.GetPacketData<c2g.S_DelJoinRequest.data>();
        // The server reply names one requester, and only that row is removed.
        DelRequest(_data.cid);
    }
    #endregion

    //申请加入的成员
    public class GuildRequestGroup : UIGroup
    {
        public UISprite icon;            //头像
        public UILabelEx level;           //等级
        public UILabelEx name;            //名字
        public UIButton agree;   //通过
        public UIButton disagree;//拒绝

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            icon = _parent.GetChildControl<UISprite>("Spt_Icon");
            level = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
            name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            agree = _parent.GetChildControl<UIButton>("Btn_Agree");
            disagree = _parent.GetChildControl<UIButton>("Btn_Disagree");
        }

        public void SetGroupValue(GuildRequestInfo _data)
        {
            // The requester's cid becomes the row id that AgreeRequest and DisagreeRequest send.
            sid = _data != null ? _data.cid : 0;
            if (_data == null)
            {
                ClearGroup();
                return;
            }
            RefIcon.SetSprite(icon, _data.icon);
            level.text = _data.lv.ToString();
            name.text = _data.name;
            EventDelegate.Add(agree.onClick, AgreeRequest);
            EventDelegate.Add(disagree.onClick, DisagreeRequest);
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
        }

        void AgreeRequest()
        {
            // Blocks the accept when the member list has already reached the level's maximum.
            if (PluginSingleton<GuildMgr>.Instance.memberList.Count >= PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.MaxMemberAmount)        //工会是否已满员
            {
                GameMessage.ShowMessage("GuildAcceptJoin_Failure_Full");        //工会已满员
                return;
            }
            // During the FINAL war state, a guild found in the final match info cannot accept
            // members, and a prompt is shown instead.
            if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.FINAL
                && PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(PluginSingleton<GuildMgr>.Instance.longGuildId) != null)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$GuildFinalJoin"), UnityEngineExtends.DoNothing);
                return;
            }
            // Sends true for accept; DisagreeRequest sends the same id with false.
            PluginSingleton<GuildMgr>.Instance.Send_AcceptRequest(sid, true);
        }

        void DisagreeRequest()
        {
            PluginSingleton<GuildMgr>.Instance.Send_AcceptRequest(sid, false);
        }
    }
}
