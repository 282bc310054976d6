/*
 * Keeps the client's copy of friend mercenary data and exchanges it with the server through four
 * request senders and four reply handlers. The send methods put requests on the shared session.
 * Replies under main id 0x44 rebuild the hireable card lists or the commission reward list, or run
 * the pending hire callback. Init must run before any reply can be handled, and Clear undoes both
 * the registrations and all cached state.
 */
using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Friend mercenaries: friends' leader cards the player can hire for a fight, and the gold the
/// player earned while friends hired the player's own card.
/// </summary>
public class FriendMercenaryMgr : PluginSingleton<FriendMercenaryMgr>
{
    /// <summary>
    /// FriendMgr uses this same main id; the two classes differ only by sub id, 1 to 14 there and
    /// 32 to 35 here.
    /// </summary>
    const int Main = 0x44;

    public List<FriendMercenaryCard> friendLeaderList = new List<FriendMercenaryCard>();
    public List<FriendMercenaryCard> recommendLeaderList = new List<FriendMercenaryCard>();
    /// <summary>The card being hired; the dungeon offers to befriend its owner after the fight.</summary>
    public FriendMercenaryCard selectHireInfo = null;
    /// <summary>Run once when the hire succeeds (e.g. sends the fight request).</summary>
    public Action hireSuccessFunc = null;
    public List<HireRewardInfo> rewardList = new List<HireRewardInfo>();

    /// <summary>
    /// Each handler is registered under a (Main, sub id) pair, and Clear must pass the same pair
    /// and delegate to unregister it.
    /// </summary>
    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 32, OnQueryMercenaryCards, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 33, OnHireMercenary, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 34, OnQueryCommissionInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 35, OnGetCommissionInfo, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 32, OnQueryMercenaryCards);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 33, OnHireMercenary);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 34, OnQueryCommissionInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 35, OnGetCommissionInfo);
        friendLeaderList.Clear();
        recommendLeaderList.Clear();
        selectHireInfo = null;
        hireSuccessFunc = null;
        rewardList.Clear();
    }

    /// <summary>
    /// Replaces the list's contents with one card per server entry, each given the same givePer and
    /// cd. For example, three entries with givePer 10 give three cards that each received 10. An
    /// empty entry list leaves the target list empty.
    /// </summary>
    static void SetCards(List<FriendMercenaryCard> _list, List<core.MercenaryCardInfo.data> _datas, int _givePer, int _cd)
    {
        _list.Clear();
        foreach (core.MercenaryCardInfo.data data in _datas)
        {
            FriendMercenaryCard card = new FriendMercenaryCard();
            card.SetData(data, _givePer, _cd);
            _list.Add(card);
        }
    }

    void OnQueryMercenaryCards(NetworkPacket _msg)
    {
        S_QueryMercenaryCards.data data = _msg.GetPacketData<S_QueryMercenaryCards.data>();
        // Both lists get the givePer and cd from this one reply.
        SetCards(friendLeaderList, data.friendList, data.givePer, data.cd);
        SetCards(recommendLeaderList, data.recommendList, data.givePer, data.cd);
    }

    void OnHireMercenary(NetworkPacket _msg)
    {
        S_HireMercenary.data data = _msg.GetPacketData<S_HireMercenary.data>();
        // On failure both the selection and the callback are dropped, so a later successful reply
        // cannot fire a callback meant for this attempt; the error is shown as the enum's name.
        if (data.ret != core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            selectHireInfo = null;
            hireSuccessFunc = null;
            GameMessage.ShowMessage(data.ret.ToString());
            return;
        }
        // The callback is taken and cleared before it runs, so it fires at most once, and a new
        // callback it sets for a following hire is not wiped afterwards. selectHireInfo stays set
        // on success.
        Action call = hireSuccessFunc;
        hireSuccessFunc = null;
        if (call != null)
        {
            call();
        }
    }

    void OnQueryCommissionInfo(NetworkPacket _msg)
    {
        S_QueryCommissionInfo.data data = _msg.GetPacketData<S_QueryCommissionInfo.data>();
        // Each reply replaces the whole list rather than adding to it.
        rewardList.Clear();
        foreach (core.HireReward.data rewardData in data.rewardList)
        {
            HireRewardInfo info = new HireRewardInfo();
            info.SetData(rewardData);
            rewardList.Add(info);
        }
    }

    void OnGetCommissionInfo(NetworkPacket _msg)
    {
        S_GetCommissionInfo.data data = _msg.GetPacketData<S_GetCommissionInfo.data>();
        // A successful collection empties the rewards; on failure the list stays as it was.
        if (data.ret == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            rewardList.Clear();
        }
        else
        {
            GameMessage.ShowMessage(data.ret.ToString());
        }
    }

    public void SendQueryMercenaryCards()
    {
        Session.session.Send(make_C4420_QueryMercenaryCards.Make());
    }

    public void SendHireMercenary(long _cid)
    {
        // The reply handler reads hireSuccessFunc when the answer arrives, so set it before this
        // call.
        Session.session.Send(make_C4421_HireMercenary.Make(_cid));
    }

    public void SendQueryCommissionInfo()
    {
        Session.session.Send(make_C4422_QueryCommissionInfo.Make());
    }

    /// <summary>
    /// Fetches all the gold earned from hires.
    /// </summary>
    public void SendGetCommissionInfo()
    {
        Session.session.Send(make_C4423_GetCommissionInfo.Make());
    }
}
