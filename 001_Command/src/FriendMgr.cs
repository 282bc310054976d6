/*
 * Mirrors the friend state the server sends and wraps the requests that change it. Fourteen reply
 * handlers under main id 0x44 either replace a whole list, or patch one entry by cid through
 * Remove and Upsert, and they adjust the daily gift counters. The send methods only transmit, and
 * local lists change when replies arrive. The exception is Send_ReceiveActivity, which also
 * records the friend asked so that OnReceiveFriendGift can mark that entry. Init registers the
 * handlers, and Clear unregisters them and resets every list, counter and the invite info.
 */
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The player's friends, black list, incoming friend requests and recommended players, and
/// today's friendship gift counters. The friend messages (main id 0x44) update these lists
/// before the friend windows, which read them, refresh.
/// </summary>
public class FriendMgr : PluginSingleton<FriendMgr>
{
    /// <summary>
    /// Sub ids 1 to 14 are used here; FriendMercenaryMgr uses 32 to 35 under the same main id.
    /// </summary>
    const int Main = 0x44;

    /// <summary>
    /// Entries are the reply's own data objects, added by reference, and the gift handlers change
    /// their recvEnable flags in place.
    /// </summary>
    public List<core.FriendInfo.data> friendList = new List<core.FriendInfo.data>();
    public List<core.FriendInfo.data> blackList = new List<core.FriendInfo.data>();
    public List<core.FriendInfo.data> friendReqList = new List<core.FriendInfo.data>();
    public List<core.FriendInfo.data> recommendedFriendList = new List<core.FriendInfo.data>();

    /// <summary>
    /// Energy received from friends today, and gifts sent today.
    /// </summary>
    public int todayActivity = 0;
    /// <summary>
    /// HasCanSend compares this against the VIP daily gift limit.
    /// </summary>
    public int todayTotalSend = 0;

    /// <summary>
    /// Clear replaces this with a new object instead of emptying it, so anyone holding the old
    /// object keeps its old values.
    /// </summary>
    public KaKaoInviteInfo kakaoInviteInfo = new KaKaoInviteInfo();

    // The friend whose gift was asked for by Send_ReceiveActivity.
    long receiveCid = 0;

    /// <summary>
    /// Clear must pass the same delegates to unregister them.
    /// </summary>
    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 1, OnFriendList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 2, OnFriendRequestList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 3, OnReceiveAllFriendGift, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 4, OnReceiveFriendGift, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 5, OnRefreshRecommendedFriends, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 6, OnRequestAddFriend, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 7, OnAddBlackFriendInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 8, OnAddFriendInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 9, OnAddFriendRequstInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 10, OnDelBlackFriendInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 11, OnDelFriendInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 12, OnDelFriendRequestInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 13, OnUpdateFriendInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 14, OnUpdateFriendSendGiftInfo, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 1, OnFriendList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 2, OnFriendRequestList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 3, OnReceiveAllFriendGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 4, OnReceiveFriendGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 5, OnRefreshRecommendedFriends);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 6, OnRequestAddFriend);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 7, OnAddBlackFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 8, OnAddFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 9, OnAddFriendRequstInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 10, OnDelBlackFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 11, OnDelFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 12, OnDelFriendRequestInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 13, OnUpdateFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 14, OnUpdateFriendSendGiftInfo);
        friendList.Clear();
        blackList.Clear();
        friendReqList.Clear();
        recommendedFriendList.Clear();
        todayActivity = 0;
        todayTotalSend = 0;
        receiveCid = 0;
        kakaoInviteInfo = new KaKaoInviteInfo();
    }

    /// <summary>
    /// Removes every entry with that cid, not only the first; no match changes nothing.
    /// </summary>
    static void Remove(List<core.FriendInfo.data> _list, long _cid)
    {
        _list.RemoveAll(x => x.cid == _cid);
    }

    /// <summary>
    /// A null info is ignored. A match replaces the entry in place and keeps the order, otherwise
    /// the info is appended. Example: [A cid 5, B cid 7] with info cid 7 gives [A, new 7]; info cid
    /// 9 is added third.
    /// </summary>
    static void Upsert(List<core.FriendInfo.data> _list, core.FriendInfo.data _info)
    {
        if (_info == null)
            return;
        int index = _list.FindIndex(x => x.cid == _info.cid);
        if (index >= 0)
            _list[index] = _info;
        else
            _list.Add(_info);
    }

    /// <summary>
    /// Both lists and both counters take the server's values, discarding any increments made
    /// locally since.
    /// </summary>
    void OnFriendList(NetworkPacket _msg)
    {
        S_FriendList.data data = _msg.GetPacketData<S_FriendList.data>();
        friendList.Clear();
        friendList.AddRange(data.friendList);
        blackList.Clear();
        blackList.AddRange(data.blackList);
        todayActivity = data.todayActivity;
        todayTotalSend = data.todayTotalSend;
    }

    void OnFriendRequestList(NetworkPacket _msg)
    {
        S_FriendRequestList.data data = _msg.GetPacketData<S_FriendRequestList.data>();
        friendReqList.Clear();
        friendReqList.AddRange(data.reqList);
    }

    /// <summary>
    /// All waiting gifts are taken: no friend has one left.
    /// </summary>
    void OnReceiveAllFriendGift(NetworkPacket _msg)
    {
        S_ReceiveAllFriendGift.data data = _msg.GetPacketData<S_ReceiveAllFriendGift.data>();
        // A failed reply changes nothing.
        if (!data.success)
            return;
        // Adds the total reported by the server and clears recvEnable on every friend.
        todayActivity += data.receiveActivity;
        foreach (core.FriendInfo.data info in friendList)
            info.recvEnable = false;
    }

    void OnReceiveFriendGift(NetworkPacket _msg)
    {
        S_ReceiveFriendGift.data data = _msg.GetPacketData<S_ReceiveFriendGift.data>();
        if (!data.success)
            return;
        // The friend is found by receiveCid, which holds only the cid of the most recent
        // Send_ReceiveActivity. If no friend has that cid, only the counter changes.
        core.FriendInfo.data info = friendList.Find(x => x.cid == receiveCid);
        if (info != null)
            info.recvEnable = false;
        // The energy per gift comes from the RefFactor table, not from the reply.
        todayActivity += RefFactor.GetRefFactor("DailyFriendSendActivityAmount").Value;
    }

    void OnRefreshRecommendedFriends(NetworkPacket _msg)
    {
        S_RefreshRecommendedFriends.data data = _msg.GetPacketData<S_RefreshRecommendedFriends.data>();
        recommendedFriendList.Clear();
        recommendedFriendList.AddRange(data.recommendedList);
    }

    /// <summary>
    /// A request went out to the named player, who leaves the recommended list.
    /// </summary>
    void OnRequestAddFriend(NetworkPacket _msg)
    {
        S_RequestAddFriend.data data = _msg.GetPacketData<S_RequestAddFriend.data>();
        // Matches by name, the same key Send_RequestAddFriend takes, and removes every entry with
        // that name.
        recommendedFriendList.RemoveAll(x => x.name == data.name);
    }

    void OnAddBlackFriendInfo(NetworkPacket _msg)
    {
        S_AddBlackFriendInfo.data data = _msg.GetPacketData<S_AddBlackFriendInfo.data>();
        // A null info changes nothing. Otherwise the player leaves the friend list and is added to
        // or refreshed in the black list; the request list is left alone.
        if (data.info == null)
            return;
        Remove(friendList, data.info.cid);
        Upsert(blackList, data.info);
    }

    void OnAddFriendInfo(NetworkPacket _msg)
    {
        S_AddFriendInfo.data data = _msg.GetPacketData<S_AddFriendInfo.data>();
        if (data.info == null)
            return;
        // An accepted player leaves the request list and is added to or refreshed in the friend
        // list.
        Remove(friendReqList, data.info.cid);
        Upsert(friendList, data.info);
    }

    void OnAddFriendRequstInfo(NetworkPacket _msg)
    {
        // Upsert ignores a null info.
        Upsert(friendReqList, _msg.GetPacketData<S_AddFriendRequstInfo.data>().info);
    }

    void OnDelBlackFriendInfo(NetworkPacket _msg)
    {
        Remove(blackList, _msg.GetPacketData<S_DelBlackFriendInfo.data>().cid);
    }

    void OnDelFriendInfo(NetworkPacket _msg)
    {
        Remove(friendList, _msg.GetPacketData<S_DelFriendInfo.data>().cid);
    }

    void OnDelFriendRequestInfo(NetworkPacket _msg)
    {
        Remove(friendReqList, _msg.GetPacketData<S_DelFriendRequestInfo.data>().cid);
    }

    void OnUpdateFriendInfo(NetworkPacket _msg)
    {
        // Because Upsert appends on a miss, an update for an unlisted cid adds that friend.
        Upsert(friendList, _msg.GetPacketData<S_UpdateFriendInfo.data>().info);
    }

    void OnUpdateFriendSendGiftInfo(NetworkPacket _msg)
    {
        S_UpdateFriendSendGiftInfo.data data = _msg.GetPacketData<S_UpdateFriendSendGiftInfo.data>();
        // Both counters are overwritten with the server's values rather than added to.
        todayTotalSend = data.todayTotalSend;
        todayActivity = data.todayActivity;
    }

    public bool IsFriend(long _cid)
    {
        // Looks the friend up by cid, while InBlack below looks up by name.
        return friendList.Exists(x => x.cid == _cid);
    }

    public bool InBlack(string _name)
    {
        return blackList.Exists(x => x.name == _name);
    }

    /// <summary>
    /// Whether a friend can still be sent a gift today.
    /// </summary>
    public bool HasCanSend()
    {
        // Example: with a limit of 20, a count of 20 gives false even if friends have sendEnable.
        // A count of 19 gives true only if some friend has sendEnable.
        if (todayTotalSend >= PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyGiveGiftTimesLimit)
            return false;
        return friendList.Exists(x => x.sendEnable);
    }

    public void Send_FriendList()
    {
        Session.session.Send(make_C4401_FriendList.Make());
    }

    public void Send_FriendRequestList()
    {
        Session.session.Send(make_C4402_FriendRequestList.Make());
    }

    public void Sned_ReceiveAllActivity()
    {
        Session.session.Send(make_C4403_ReceiveAllActivity.Make());
    }

    public void Send_ReceiveActivity(long _cid)
    {
        // Stored before sending so that the reply handler can find which friend to mark.
        receiveCid = _cid;
        Session.session.Send(make_C4404_ReceiveActivity.Make(_cid));
    }

    public void Send_RequireRecommendedList()
    {
        Session.session.Send(make_C4405_RequireRecommendedList.Make());
    }

    public void Send_RequestAddFriend(string _name)
    {
        Session.session.Send(make_C4406_RequestAddFriend.Make(_name));
    }

    public void Send_AddToBlacklist(string _name)
    {
        Session.session.Send(make_C4407_AddToBlacklist.Make(_name));
    }

    /// <summary>
    /// Answers a friend request; result 0 accepts it.
    /// </summary>
    public void Send_ResponseAddFriend(long _cid, int _result)
    {
        Session.session.Send(make_C4409_ResponseAddFriend.Make(_cid, _result));
    }

    public void SendDelFromBlacklist(long _cid)
    {
        Session.session.Send(make_C440a_DelFromBlacklist.Make(_cid));
    }

    public void Send_DelFriend(long _cid)
    {
        Session.session.Send(make_C440b_DelFriend.Make(_cid));
    }

    public void Send_DelFriendRequest(long _cid)
    {
        Session.session.Send(make_C440c_DelFriendRequest.Make(_cid));
    }

    public void Send_GiveFriendshipTo(List<long> _cids)
    {
        Session.session.Send(make_C440e_GiveFriendshipTo.Make(_cids));
    }

    public void Send_KaKaoDelFriend(string _kakaoUserID)
    {
        // Addresses the player by KaKao user id string rather than by cid.
        Session.session.Send(make_C4410_KaKaoDelFriend.Make(_kakaoUserID));
    }

    public void Send_KaKaoGiveFriendshipTo(List<string> _kakaoIDs)
    {
        Session.session.Send(make_C4411_KaKaoGiveFriendshipTo.Make(_kakaoIDs));
    }

    public void Send_KaKaoReceiveActivity(string _kakaoUserID)
    {
        Session.session.Send(make_C4412_KaKaoReceiveActivity.Make(_kakaoUserID));
    }

    public void Send_KaKaoRequestAddFriend(string _name)
    {
        Session.session.Send(make_C4413_KaKaoRequestAddFriend.Make(_name));
    }

    public void Send_KakaoReceiveAllActivity()
    {
        Session.session.Send(make_C4414_KakaoReceiveAllActivity.Make());
    }
}
