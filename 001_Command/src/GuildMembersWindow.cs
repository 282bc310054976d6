/*
 * Shows the guild's member roster as one row per member, kept in step with GuildMgr's member
 * dictionary. Opening the window reconciles rows against that dictionary: rows for members no
 * longer present are destroyed, and rows for the other members are created or updated, with the
 * local player left out. While the window is open, server refresh and delete packets adjust single
 * rows, and a window message updates the "count/max" label. Rows are keyed by member cid, and
 * their order comes from alphabetic table sorting over row names built in
 * GuildMemberGroup.SetGroupValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildMembersWindow : BaseWindowWrapper<GuildMembersWindow>
{
    UIButton buttonClose;
    UILabelEx memberCount;
    UIPanel memberPanel;
    UITable memberTable;
    GameObject memberPrefab;
    /// <summary>
    /// Rows currently on screen, keyed by member cid; each value holds the instantiated row object.
    /// </summary>
    Dictionary<long, GuildMemberGroup> memberList = new Dictionary<long,GuildMemberGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, DoClose);
        memberCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_MemberCount");
        memberPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Member/Panel");
        memberTable = uiPrefab.GetChildControl<UITable>("UISv_Member/Panel/UIGrid");
        // Alphabetic sorting orders rows by GameObject name, which SetGroupValue encodes from job
        // ID and team level.
        memberTable.sorting = UITable.Sorting.Alphabetic;
        memberPrefab = uiPrefab.GetChildControl<Transform>("UISv_Member/GuildMemberTemp").gameObject;
        // The template stays hidden, and each clone is activated when it is added.
        memberPrefab.SetActive(false);

        subUIPanels.Add(memberPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Handlers and listeners added here are removed in OnPreClose with the same arguments, so
        // the two lists must stay paired.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD, (int)core.ProtoGuildErrorCode.GUILD_REFRESH_MEMBER, OnRefreshMember);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD, (int)core.ProtoGuildErrorCode.GUILD_DEL_MEMBER, OnDelMember);
        WinMsg.RegisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshMemberListView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD, (int)core.ProtoGuildErrorCode.GUILD_REFRESH_MEMBER, OnRefreshMember);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD, (int)core.ProtoGuildErrorCode.GUILD_DEL_MEMBER, OnDelMember);
        WinMsg.UnregisterMsg(WinMsgType.UpdateGuildMemberCount, RefreshGuildCount);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshMemberListView()
    {
        // Keys are copied first because DelMember removes entries, and a Dictionary cannot be
        // modified while it is being enumerated.
        List<long> deleteSid = new List<long>(memberList.Keys);
        foreach (long sid in deleteSid)
        {
            if (!PluginSingleton<GuildMgr>.Instance.memberList.ContainsKey(sid))
            {
                DelMember(sid);
            }
        }

        foreach (var item in PluginSingleton<GuildMgr>.Instance.memberList.Values)
        {
            RefreshMember(item);
        }
        // Lays the table out immediately instead of waiting for the repositionNow flags set per
        // row.
        memberTable.Reposition();

        RefreshGuildCount(PluginSingleton<GuildMgr>.Instance.memberList.Count, PluginSingleton<GuildMgr>.Instance.guildInfo.guildLevel.MaxMemberAmount);
    }

    void RefreshMember(GuildMemberInfo _data)
    {
        if (_data == null)
            return;
        // The local player never gets a row, and any existing row for them is removed.
        if (_data.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            DelMember(_data.cid);
            return;
        }

        GuildMemberGroup memberGroup = null;
        if (!memberList.TryGetValue(_data.cid, out memberGroup))
        {
            memberGroup = new GuildMemberGroup();
            // New rows are cloned from the hidden template under the table and then activated.
            GameObject tmpPrefab = memberTable.gameObject.AddChild(memberPrefab);
            tmpPrefab.SetActive(true);
            memberGroup.InitGroup(tmpPrefab);
            memberList.Add(_data.cid, memberGroup);
        }
        memberGroup.SetGroupValue(_data);
        // Flags the table to lay itself out again on its next update rather than right away.
        memberTable.repositionNow = true;
    }
    void DelMember(long _cid)
    {
        if (memberList.ContainsKey(_cid))
        {
            // Destroys the row's game object before dropping the dictionary entry.
            memberList[_cid].parent.Destroy();
            memberList.Remove(_cid);
            memberTable.repositionNow = true;
        }
    }
    /// <summary>
    /// Expects two values, current count then maximum; for example, 12 and 30 show "12/30".
    /// </summary>
    void RefreshGuildCount(params object[] _objs)
    {
        memberCount.text = string.Format("{0}/{1}", _objs[0], _objs[1]);
    }

    void OnRefreshMember(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_RefreshMemberInfo.data>();
        // Reads the member back from GuildMgr by cid; the dictionary indexer throws if that cid is
        // absent.
        RefreshMember(PluginSingleton<GuildMgr>.Instance.memberList[data.member.cid]);
    }

    void OnDelMember(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_DelMember.data>();
        DelMember(data.cid);
    }

    public class GuildMemberGroup : UIGroup
    {
        public UILabelEx time;
        GuildMemberInfo memberInfo;
        public UIPlayerGroup playerGroup = new UIPlayerGroup();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
            groupButton = _parent.AddMissingComponent<UIEventTrigger>();
            time = _parent.GetChildControl<UILabelEx>("Lbl_Time");
        }

        public void SetGroupValue(GuildMemberInfo _data)
        {
            sid = (_data != null) ? _data.cid : 0;
            memberInfo = _data;
            if (_data == null)
            {
                ClearGroup();
                return;
            }

            playerGroup.SetGroupValue(_data);
            // Removes the inner player group's click handlers so only the row's own trigger reacts
            // to clicks.
            playerGroup.groupButton.onClick.Clear();
            // The sort name is the job ID padded to five digits, followed by int max minus team
            // level. A lower job ID therefore sorts first, and within a job a higher level sorts
            // first. For example, job 2 at level 20 gives "00002" + "2147483627", which sorts
            // before level 10's "00002" + "2147483637".
            parent.name = _data.jobInfo.GuildJobID.ToString("D5") + (0x7fffffff - _data.teamLevel).ToString("D5");
            time.text = TimeUtil.TimeStampToMaxDesc(_data.lastOnlineTime, PluginSingleton<VersionMgr>.Instance.Now);
            EventDelegate.Add(groupButton.onClick, ManageMember);
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
        }
        void ManageMember()
        {
            // Management is refused unless the viewer's job ID is strictly lower than the target's
            // and the viewer's job has a nonzero FireMember. For example, a viewer with job 1 and
            // FireMember 1 may manage a job-3 member.
            if((PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.GuildJobID >= memberInfo.jobInfo.GuildJobID) ||
                (PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.FireMember == 0))
            {
                GameMessage.ShowMessage("LowGuildJob");
                return;
            }
            BaseWindowWrapper<GuildManageInfoWindow>.instance.OpenManageMemberInfo(memberInfo);
        }
    }
}
