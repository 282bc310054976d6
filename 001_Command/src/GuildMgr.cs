/*
 * Keeps the client's copy of the player's guild, its members, join requests and log, plus the join
 * list, the search result and the rank list. Send_ methods only send requests; the caches change
 * when the reply handlers registered in Init run, and Clear unregisters them and empties
 * everything. Renames, description and icon changes are applied to guildInfo only on a successful
 * reply, using the value remembered when the request was sent. ResetGuild drops the guild-specific
 * caches whenever a reply shows the player has no guild, a different guild, or has left it. Member
 * entries are updated in place, so a window holding an entry sees new values.
 */
using System.Collections.Generic;
using c2g;
using CrystalNetClient;
using UnityEngine;

/// <summary>
/// The player's guild: its info, members, join requests and log, the list of guilds to join, the
/// guild rank list, and the requests of the guild windows. The caches are filled by the handlers
/// of the guild replies (main id 16, worship and upgrade under PMT_S_PLATFORM_GUILD); windows that
/// register the same ids run after these handlers and read the caches.
/// </summary>
public class GuildMgr : PluginSingleton<GuildMgr>
{
    /// <summary>Guild job to the id of its row in the GuildJobInfo table.</summary>
    static Dictionary<GuildJob, int> jobIds = new Dictionary<GuildJob, int>();

    /// <summary>
    /// ResetGuild replaces this with a new object rather than clearing it, so a reference kept from
    /// before a reset still points at the old guild's data.
    /// </summary>
    public GuildInfo guildInfo = new GuildInfo();
    /// <summary>
    /// The player's own entry; UpdateMember makes it the very object stored under the player's cid
    /// in memberList.
    /// </summary>
    public GuildMemberInfo memberInfo = new GuildMemberInfo();
    /// <summary>
    /// Keyed by cid. S1018 swaps in a new dictionary instance, so keep a reference to GuildMgr
    /// rather than to this dictionary; the entries themselves survive the swap.
    /// </summary>
    public Dictionary<long, GuildMemberInfo> memberList = new Dictionary<long, GuildMemberInfo>();
    /// <summary>
    /// Keyed by the applicant's cid, so a second request from the same player replaces the first.
    /// </summary>
    public Dictionary<long, GuildRequestInfo> requestList = new Dictionary<long, GuildRequestInfo>();
    /// <summary>
    /// S1014 appends single lines at the end; S1019 replaces the whole list.
    /// </summary>
    public List<GuildLogInfo> logList = new List<GuildLogInfo>();
    public List<GuildJoinInfo> guildList = new List<GuildJoinInfo>();
    /// <summary>
    /// Re-sorted with Guild.Sort after every rank list reply.
    /// </summary>
    public List<Guild> guildRankList = new List<Guild>();
    /// <summary>The guild found by Send_RequireGuildByName; null when the name matched none.</summary>
    public GuildJoinInfo queryGuildInfo;
    /// <summary>Runs (and is removed, for delegates added as one-shot) each time the guild info arrives.</summary>
    public List<EventDelegate> GetInfoCallback = new List<EventDelegate>();

    /// <summary>
    /// Cooldown seconds as sent with the last guild info, and the realtimeSinceStartup at which
    /// they arrived; surplusTime counts down from this pair.
    /// </summary>
    int surplusSeconds;
    float surplusReceived;
    /// <summary>
    /// Values sent with a change request, kept until the reply. Name and description are cleared
    /// after any reply; the icon value stays until the next icon request.
    /// </summary>
    string pendingName;
    string pendingDesc;
    int pendingIcon;

    /// <summary>
    /// The GuildJobInfo id of each job, read from the table (the row's GuildJob).
    /// </summary>
    public static Dictionary<GuildJob, int> jobListId
    {
        get
        {
            // Filled lazily on the first read. If the table is empty, the loop runs again on every
            // read. If two rows share a GuildJob, the row enumerated last wins.
            if (jobIds.Count == 0)
            {
                foreach (RefGuildJobInfo job in RefGuildJobInfo.guildJobInfo.Values)
                {
                    jobIds[job.GuildJob] = job.ID;
                }
            }
            return jobIds;
        }
    }

    /// <summary>The sid of the player's guild; 0 without a guild.</summary>
    public long longGuildId
    {
        get { return guildInfo.sid; }
    }

    /// <summary>
    /// Seconds left before a player who left a guild may join or create one again.
    /// </summary>
    public int surplusTime
    {
        // Example: 300 seconds received at realtime 100; at realtime 160.9 the elapsed time
        // truncates to 60, giving 240; from realtime 400 on, Max keeps it at 0.
        get { return Mathf.Max(0, surplusSeconds - (int)(Time.realtimeSinceStartup - surplusReceived)); }
    }

    /// <summary>The number of members holding the elder job.</summary>
    public int ElderCount
    {
        get
        {
            int count = 0;
            foreach (GuildMemberInfo member in memberList.Values)
            {
                // Members whose job row was not found are not counted.
                if (member.jobInfo != null && member.jobInfo.GuildJob == GuildJob.Elder)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public void Init()
    {
        // Each sub id here has a matching UnregisterHandler call in Clear; a handler added here
        // must also be removed there.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 1, S1001_GetGuildListShortInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 2, S1002_GetGuildShortInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 17, S1011_CreateGuild, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 18, S1012_RequestJoinGuild, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 19, S1013_GetGuildInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 20, S1014_AddGuildLog, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 21, S1015_RefreshMemberInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 22, S1016_AddJoinRequest, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 23, S1017_DelMember, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 24, S1018_GetMemberList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 25, S1019_GetGuildLogList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 26, S101a_DissoveGuild, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 27, S101b_LeaveGuild, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 28, S101c_GetJoinRequestList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 38, S1026_ChgGuildDesc, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 39, S1027_ChgGuildIcon, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 42, S102a_ChgGuildName, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 58, S103a_DelJoinRequest, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 59, S103b_QueryGuildRankList, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 1, S1001_GetGuildListShortInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 2, S1002_GetGuildShortInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 17, S1011_CreateGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 18, S1012_RequestJoinGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 19, S1013_GetGuildInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 20, S1014_AddGuildLog);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 21, S1015_RefreshMemberInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 22, S1016_AddJoinRequest);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 23, S1017_DelMember);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 24, S1018_GetMemberList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 25, S1019_GetGuildLogList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 26, S101a_DissoveGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 27, S101b_LeaveGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 28, S101c_GetJoinRequestList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 38, S1026_ChgGuildDesc);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 39, S1027_ChgGuildIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 42, S102a_ChgGuildName);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 58, S103a_DelJoinRequest);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 59, S103b_QueryGuildRankList);

        // After the handlers are gone, the guild caches, the join, search and rank results, the
        // cooldown and the info callbacks are dropped. Init must run again before replies are
        // cached.
        ResetGuild();
        guildList.Clear();
        guildRankList.Clear();
        queryGuildInfo = null;
        surplusSeconds = 0;
        GetInfoCallback.Clear();
    }

    /// <summary>Forgets the player's guild (left, dissolved, removed or logged out).</summary>
    void ResetGuild()
    {
        // New objects rather than cleared ones: the fresh memberInfo is not in memberList until
        // the player's member data arrives again.
        guildInfo = new GuildInfo();
        memberInfo = new GuildMemberInfo();
        memberList.Clear();
        requestList.Clear();
        logList.Clear();
    }

    bool IsSelf(long _cid)
    {
        return _cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    /// <summary>
    /// Adds or updates a member; the player's own entry is the same object as memberInfo.
    /// </summary>
    GuildMemberInfo UpdateMember(core.GuildMemberInfo.data _data)
    {
        GuildMemberInfo member;
        // On first sight, the player's row reuses the existing memberInfo object, so a window
        // already holding memberInfo sees the update.
        if (!memberList.TryGetValue(_data.cid, out member))
        {
            member = IsSelf(_data.cid) ? memberInfo : new GuildMemberInfo();
            memberList[_data.cid] = member;
        }
        member.SetData(_data);
        // Reassigning memberInfo makes it the listed entry even when the player's cid was already
        // stored.
        if (IsSelf(_data.cid))
        {
            memberInfo = member;
        }
        return member;
    }

    #region tips

    /// <summary>Join requests wait and the player's job may deal with them.</summary>
    public bool ShowRequestTip()
    {
        // Both conditions are needed: waiting requests, and a job row whose DealRequest is
        // nonzero.
        return requestList.Count > 0 && memberInfo.jobInfo != null && memberInfo.jobInfo.DealRequest != 0;
    }

    /// <summary>The player has no card garrisoned as a guild mercenary.</summary>
    public bool ShowSelfMercenaryTip()
    {
        // The sid check keeps players without a guild from getting this badge.
        return guildInfo.sid > 0 && PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count == 0;
    }

    /// <summary>The main hall badge: requests to deal with or no mercenary garrisoned.</summary>
    public bool ShowMainTip()
    {
        return ShowRequestTip() || ShowSelfMercenaryTip();
    }

    /// <summary>Donations left today for the building.</summary>
    public bool ShowDonateTip(GuildBuildingType _type)
    {
        return PluginSingleton<GuildDonateMgr>.Instance.HasDonateTimes(_type);
    }

    /// <summary>An unlocked guild dungeon the player can still fight today.</summary>
    public bool ShowDungeonTip()
    {
        return PluginSingleton<GuildDungeonMgr>.Instance.HasDungeonToFight();
    }

    /// <summary>The guild war is in its sign-up stage and the player's guild has no stronghold signed.</summary>
    public bool ShowGuildWarTip()
    {
        return PluginSingleton<GuildWarMgr>.Instance.CanSignup();
    }

    /// <summary>The guild store carries the red tag of new goods.</summary>
    public bool ShowShopTip()
    {
        return PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(StoreType.GuildStore);
    }

    /// <summary>Any guild badge (the guild button of the main window).</summary>
    public bool ShowTotalTip()
    {
        // Without a guild no badge shows, whatever the other managers report.
        if (guildInfo.sid <= 0)
        {
            return false;
        }
        // Evaluated left to right and stops at the first true; the donation check runs once for
        // each of the three buildings.
        return ShowMainTip() || ShowDungeonTip() || ShowGuildWarTip() || ShowShopTip()
            || ShowDonateTip(GuildBuildingType.GBT_Tower) || ShowDonateTip(GuildBuildingType.GBT_Statue)
            || ShowDonateTip(GuildBuildingType.GBT_Sanctuary);
    }

    #endregion

    #region send

    public void Send_RequireJoinList()
    {
        Session.session.Send(make_C1001_GetGuildListShortInfo.Make());
    }

    public void Send_RequireGuildByName(string _name)
    {
        Session.session.Send(make_C1002_GetGuildShortInfo.Make(_name));
    }

    public void Send_CreateGuild(string _name, int _icon)
    {
        Session.session.Send(make_C1011_CreateGuild.Make(_name, _icon));
    }

    public void Send_RequireJoinGuild(long _guildId)
    {
        Session.session.Send(make_C1012_RequestJoinGuild.Make(_guildId));
    }

    public void Send_RequireGuildInfo()
    {
        Session.session.Send(make_C1013_GetGuildInfo.Make());
    }

    public void Send_ReuireMemberList()
    {
        Session.session.Send(make_C1018_GetMemberList.Make());
    }

    public void Send_ReuireLogList()
    {
        Session.session.Send(make_C1019_GetGuildLogList.Make());
    }

    public void Send_DissoveGuild()
    {
        Session.session.Send(make_C101a_DissoveGuild.Make());
    }

    public void Send_LeaveGuild()
    {
        Session.session.Send(make_C101b_LeaveGuild.Make());
    }

    public void Send_ReuireRequestInfo()
    {
        Session.session.Send(make_C101c_GetJoinRequestList.Make());
    }

    public void Send_AcceptRequest(long _cid, bool _accept)
    {
        Session.session.Send(make_C1021_AcceptRequest.Make(_cid, _accept));
    }

    /// <summary>
    /// Gives the member the job of that GuildJobInfo id; 0 removes the member from the guild.
    /// </summary>
    public void Send_ChangeJob(long _cid, int _jobId)
    {
        Session.session.Send(make_C1022_ChgMemberJob.Make(_cid, _jobId));
    }

    public void Send_ChangeGuildDesc(string _desc)
    {
        // Stored before sending so S1026 can apply it; a second request sent before the first
        // reply overwrites the remembered value.
        pendingDesc = _desc;
        Session.session.Send(make_C1026_ChgGuildDesc.Make(_desc));
    }

    public void Send_ChangeGuildIcon(int _icon)
    {
        pendingIcon = _icon;
        Session.session.Send(make_C1027_ChgGuildIcon.Make(_icon));
    }

    public void Send_ChangeGuildName(string _name)
    {
        pendingName = _name;
        Session.session.Send(make_C102a_ChgGuildName.Make(_name));
    }

    public void Send_QueryGuildRankList()
    {
        Session.session.Send(make_C103b_QueryGuildRankList.Make());
    }

    public void Send_ReceiveWorshipReward()
    {
        Session.session.Send(make_C4a01_ReceiveGuildWorshipReward.Make());
    }

    public void Send_UpgradeGuild()
    {
        Session.session.Send(make_C4a02_GuildLvUp.Make());
    }

    public void Send_WorshipPlayer(long _cid, int _type)
    {
        Session.session.Send(make_C4a03_GuildWorship.Make(_cid, _type));
    }

    public void Send_RequireWorshipReward()
    {
        Session.session.Send(make_C4a04_GuildWorshipRewardInfo.Make());
    }

    #endregion

    #region receive

    void S1001_GetGuildListShortInfo(NetworkPacket _msg)
    {
        S_GetGuildListShortInfo.data data = _msg.GetPacketData<S_GetGuildListShortInfo.data>();
        // The list is replaced as a whole; every entry is a new GuildJoinInfo.
        guildList.Clear();
        for (int i = 0; i < data.guildList.Count; i++)
        {
            GuildJoinInfo info = new GuildJoinInfo();
            info.SetData(data.guildList[i]);
            guildList.Add(info);
        }
    }

    void S1002_GetGuildShortInfo(NetworkPacket _msg)
    {
        S_GetGuildShortInfo.data data = _msg.GetPacketData<S_GetGuildShortInfo.data>();
        // Reset first, so a search that matches nothing (null guild or sid 0) also clears the
        // previous result.
        queryGuildInfo = null;
        if (data.guild != null && data.guild.sid != 0)
        {
            queryGuildInfo = new GuildJoinInfo();
            queryGuildInfo.SetData(data.guild);
        }
    }

    void S1011_CreateGuild(NetworkPacket _msg)
    {
        S_CreateGuild.data data = _msg.GetPacketData<S_CreateGuild.data>();
        if (data.reason == core.ProtoEnum.GuildCreateResult.SUCCESS)
        {
            // Success fills no cache by itself; it asks for the guild info, and S1013 then sets
            // guildInfo and the player's member entry.
            Send_RequireGuildInfo();
        }
    }

    /// <summary>A sent request marks the guild as applied to, in the list and in the search result.</summary>
    void S1012_RequestJoinGuild(NetworkPacket _msg)
    {
        S_RequestJoinGuild.data data = _msg.GetPacketData<S_RequestJoinGuild.data>();
        // A failed request leaves every hasRequest mark as it was.
        if (data.result != core.ProtoEnum.GuildJoinResult.SUCCESS)
        {
            return;
        }
        // No break: every list entry with that sid is marked.
        for (int i = 0; i < guildList.Count; i++)
        {
            if (guildList[i].sid == data.guildID)
            {
                guildList[i].hasRequest = true;
            }
        }
        if (queryGuildInfo != null && queryGuildInfo.sid == data.guildID)
        {
            queryGuildInfo.hasRequest = true;
        }
    }

    void S1013_GetGuildInfo(NetworkPacket _msg)
    {
        S_GetGuildInfo.data data = _msg.GetPacketData<S_GetGuildInfo.data>();
        // The cooldown is refreshed from every guild info reply, with or without a guild.
        surplusSeconds = data.surplusTime;
        surplusReceived = Time.realtimeSinceStartup;
        if (data.guild == null || data.guild.sid == 0)
        {
            ResetGuild();
        }
        else
        {
            // Dropping the old caches when the sid changes keeps members, requests and log of a
            // previous guild out of the new one. Example: after leaving, sid is 0; joining guild
            // 42 resets again before the new info is set.
            if (data.guild.sid != guildInfo.sid)
            {
                ResetGuild();
            }
            guildInfo.SetData(data.guild);
            if (data.member != null)
            {
                // Only the player's own member row comes with the guild info; other members arrive
                // through S1018 and S1015.
                UpdateMember(data.member);
            }
        }
        // Callbacks run after the caches are updated, even when the reply shows no guild.
        EventDelegate.Execute(GetInfoCallback);
    }

    void S1014_AddGuildLog(NetworkPacket _msg)
    {
        S_AddGuildLog.data data = _msg.GetPacketData<S_AddGuildLog.data>();
        if (data.log != null)
        {
            GuildLogInfo info = new GuildLogInfo();
            info.SetData(data.log);
            // Appended in arrival order; the list is not re-sorted.
            logList.Add(info);
        }
    }

    void S1015_RefreshMemberInfo(NetworkPacket _msg)
    {
        S_RefreshMemberInfo.data data = _msg.GetPacketData<S_RefreshMemberInfo.data>();
        if (data.member != null)
        {
            UpdateMember(data.member);
            // Sends the member count and the capacity from the guild level row; capacity is 0 when
            // there is no level row.
            WinMsg.SendMsg(WinMsgType.UpdateGuildMemberCount, memberList.Count, guildInfo.guildLevel != null ? guildInfo.guildLevel.MaxMemberAmount : 0);
        }
    }

    void S1016_AddJoinRequest(NetworkPacket _msg)
    {
        S_AddJoinRequest.data data = _msg.GetPacketData<S_AddJoinRequest.data>();
        if (data.request != null)
        {
            GuildRequestInfo info = new GuildRequestInfo();
            info.SetData(data.request);
            requestList[info.cid] = info;
        }
    }

    /// <summary>A member left or was removed; when it is the player, the guild is gone.</summary>
    void S1017_DelMember(NetworkPacket _msg)
    {
        S_DelMember.data data = _msg.GetPacketData<S_DelMember.data>();
        // The player's own removal wipes the whole guild and sends no member count message.
        if (IsSelf(data.cid))
        {
            ResetGuild();
            return;
        }
        memberList.Remove(data.cid);
        WinMsg.SendMsg(WinMsgType.UpdateGuildMemberCount, memberList.Count, guildInfo.guildLevel != null ? guildInfo.guildLevel.MaxMemberAmount : 0);
    }

    void S1018_GetMemberList(NetworkPacket _msg)
    {
        S_GetMemberList.data data = _msg.GetPacketData<S_GetMemberList.data>();
        // The list replaces the members as a whole; entries of members still in it are kept and
        // updated, so windows holding them see the new values.
        Dictionary<long, GuildMemberInfo> old = memberList;
        memberList = new Dictionary<long, GuildMemberInfo>();
        for (int i = 0; i < data.memberList.Count; i++)
        {
            GuildMemberInfo member;
            if (old.TryGetValue(data.memberList[i].cid, out member))
            {
                // Putting the old entry back first makes UpdateMember find and refresh it instead
                // of creating a new one. Members missing from the reply are dropped along with the
                // old dictionary.
                memberList[member.cid] = member;
            }
            // The player's row, if it was not in the old list, becomes memberInfo through
            // UpdateMember.
            UpdateMember(data.memberList[i]);
        }
    }

    void S1019_GetGuildLogList(NetworkPacket _msg)
    {
        S_GetGuildLogList.data data = _msg.GetPacketData<S_GetGuildLogList.data>();
        logList.Clear();
        for (int i = 0; i < data.logList.Count; i++)
        {
            GuildLogInfo info = new GuildLogInfo();
            info.SetData(data.logList[i]);
            logList.Add(info);
        }
    }

    void S101a_DissoveGuild(NetworkPacket _msg)
    {
        S_DissoveGuild.data data = _msg.GetPacketData<S_DissoveGuild.data>();
        // A failed dissolve leaves every cache as it was.
        if (data.success)
        {
            ResetGuild();
        }
    }

    void S101b_LeaveGuild(NetworkPacket _msg)
    {
        S_LeaveGuild.data data = _msg.GetPacketData<S_LeaveGuild.data>();
        if (data.success)
        {
            ResetGuild();
        }
    }

    void S101c_GetJoinRequestList(NetworkPacket _msg)
    {
        S_GetJoinRequestList.data data = _msg.GetPacketData<S_GetJoinRequestList.data>();
        requestList.Clear();
        for (int i = 0; i < data.requestList.Count; i++)
        {
            GuildRequestInfo info = new GuildRequestInfo();
            info.SetData(data.requestList[i]);
            requestList[info.cid] = info;
        }
    }

    void S1026_ChgGuildDesc(NetworkPacket _msg)
    {
        S_ChgGuildDesc.data data = _msg.GetPacketData<S_ChgGuildDesc.data>();
        // Checking for null keeps a reply with no remembered description from blanking
        // guildInfo.desc.
        if (data.success && pendingDesc != null)
        {
            guildInfo.desc = pendingDesc;
        }
        pendingDesc = null;
    }

    void S1027_ChgGuildIcon(NetworkPacket _msg)
    {
        S_ChgGuildIcon.data data = _msg.GetPacketData<S_ChgGuildIcon.data>();
        if (data.success)
        {
            // Applies the last requested icon; pendingIcon is not reset, so a later success reply
            // with no new request applies the same value again.
            guildInfo.icon = pendingIcon;
        }
    }

    /// <summary>A result of 1 is success (as the rename window reads it).</summary>
    void S102a_ChgGuildName(NetworkPacket _msg)
    {
        S_ChgGuildName.data data = _msg.GetPacketData<S_ChgGuildName.data>();
        // The result is compared as the number 1, not as a named enum value.
        if ((int)data.result == 1 && pendingName != null)
        {
            guildInfo.name = pendingName;
        }
        pendingName = null;
    }

    void S103a_DelJoinRequest(NetworkPacket _msg)
    {
        S_DelJoinRequest.data data = _msg.GetPacketData<S_DelJoinRequest.data>();
        // Removing a cid that is not in the list does nothing.
        requestList.Remove(data.cid);
    }

    void S103b_QueryGuildRankList(NetworkPacket _msg)
    {
        S_QueryGuildRankList.data data = _msg.GetPacketData<S_QueryGuildRankList.data>();
        guildRankList.Clear();
        for (int i = 0; i < data.guildList.Count; i++)
        {
            Guild guild = new Guild();
            guild.SetData(data.guildList[i]);
            guildRankList.Add(guild);
        }
        // Guild.Sort decides the rank order; the server's order is not kept.
        guildRankList.Sort(Guild.Sort);
    }

    #endregion
}
