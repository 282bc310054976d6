using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;

/// <summary>
/// Invite-a-friend ("entertain code") state: the player's own code, how many players used it
/// (all and those past level ten), and the invite rewards with whether they can be claimed.
/// </summary>
public class CallFriendMgr : PluginSingleton<CallFriendMgr>
{
    public string code = string.Empty;
    public int useNum;
    public int lvTenUseNum;
    public List<EntertainInfo.data> rewardList = new List<EntertainInfo.data>();

    // Reward rows hidden after a claim (by reward id), and whether they are shown again:
    // set when the code info arrives for another role than the one that closed the window.
    public List<int> ClearList = new List<int>();
    public bool callFriendClear;
    public long playerId;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 43, OnEntertainCode, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 45, OnAcceptEntertainPrize, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 43, OnEntertainCode);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 45, OnAcceptEntertainPrize);
        code = string.Empty;
        useNum = 0;
        lvTenUseNum = 0;
        rewardList.Clear();
    }

    void OnEntertainCode(NetworkPacket _msg)
    {
        S_EntertainCode.data data = _msg.GetPacketData<S_EntertainCode.data>();
        code = data.code;
        useNum = data.useNum;
        lvTenUseNum = data.lvTenUseNum;
        rewardList.Clear();
        rewardList.AddRange(data.rewardList);
        callFriendClear = playerId != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    /// <summary>
    /// A claimed reward is no longer available.
    /// </summary>
    void OnAcceptEntertainPrize(NetworkPacket _msg)
    {
        S_AcceptEntertainPrize.data data = _msg.GetPacketData<S_AcceptEntertainPrize.data>();
        if (!data.success)
            return;
        foreach (EntertainInfo.data info in rewardList)
        {
            if (info.refId == data.refId)
                info.available = false;
        }
    }

    public void Send_EntertainCode()
    {
        Session.session.Send(make_C022b_EntertainCode.Make());
    }

    public void Send_AcceptEntertainPrize(int _refId)
    {
        Session.session.Send(make_C022d_AcceptEntertainPrize.Make(_refId));
    }

    public void Send_UseEntertainCode(string _code)
    {
        Session.session.Send(make_C4901_UseEntertainCode.Make(_code));
    }
}
