/*
 * Holds the sky arena state that the server sends back. The Send methods issue requests, and the
 * handlers registered in Init store each reply in a public field for other code to read. Most
 * handlers swap in the received object or list whole instead of copying it, so a caller holding an
 * earlier reference keeps the old data. The gift list is the one exception: OnUpdateSkyArenaList
 * patches single gifts in place, and IsHaveRwdToFetch scans that list.
 */
using System.Collections.Generic;
using core;
using c2g;
using ProtoEnum = core.ProtoEnum;

public class SkyArenaMgr : Singleton<SkyArenaMgr>
{
    public bool initWinNum = false;

    public ProtoEnum.TJArenaFightResult result;
    public TJArenaInfo.data skyArenaData = new TJArenaInfo.data();
    public List<TJArenaDefender.data> skyArenaDefenders = new List<TJArenaDefender.data>();
    public List<TJArenaGift.data> skyArenaRwdList = new List<TJArenaGift.data>();
    public List<FightPrize.data> winCountPrize = new List<FightPrize.data>();
    public S_TJArenaSweep.data sweepReward = new S_TJArenaSweep.data();

    //是否有没领取的天空竞技场奖励
    public bool IsHaveRwdToFetch()
    {
        foreach(TJArenaGift.data each in skyArenaRwdList)
        {
            // Returns true on the first gift whose status equals CanFetch. An empty list gives
            // false.
            if(each.status == (int)ProtoEnum.TJArenaGiftStatus.CanFetch) return true;
        }
        return false;
    }

    //网络模块初始化;
    public void Init()
    {
        // Each handler is bound to a (module, id) pair. Clear must remove the same pairs and
        // methods.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 112, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 113, OnGetSkyArenaDefenders);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 116, OnGiveSkyArenaWinCountPrize);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 117, OnSkyAreneGiftList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 118, OnUpdateSkyArenaList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 119, OnFetchSkyArenaGift);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 120, OnGiveUpTJArenaFight);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 121, OnTJArenaSweep);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 112, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 113, OnGetSkyArenaDefenders);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 116, OnGiveSkyArenaWinCountPrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 117, OnSkyAreneGiftList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 118, OnUpdateSkyArenaList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 119, OnFetchSkyArenaGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 120, OnGiveUpTJArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 121, OnTJArenaSweep);
    }

    //*************************  网络操作   ******************************//

    public void SendGetSkyArenaDefenders()
    {
        Session.session.Send(make_C0671_GetTJArenaDefenders.Make());
    }

    public void SendBeginSkyArenaFight(long _defenderCId)
    {
        Session.session.Send(make_C0672_BeginTJArenaFight.Make(_defenderCId));
    }

    public void SendTJArenaSweep()
    {
        Session.session.Send(make_C0679_TJArenaSweep.Make());
    }

    public void SendFetchSkyArenaReward(int _rwdId)
    {
        Session.session.Send(make_C0677_FetchTJArenaGift.Make(_rwdId));
    }

    public void SendGiveUp()
    {
        Session.session.Send(make_C0678_GiveUpTJArenaFight.Make());
    }

    //*************************  网络回复   ******************************//
    //返回竞技场界面信息
    void OnRefreshSkyArenaPanel(CrystalNetClient.NetworkPacket _msg)
    {
        S_RefreshTJArenaPanel.data data = _msg.GetPacketData<S_RefreshTJArenaPanel.data>();
        skyArenaData = data.arena;
    }

    //返回天竞竞技场对手列表
    void OnGetSkyArenaDefenders(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetTJArenaDefenders.data data = _msg.GetPacketData<S_GetTJArenaDefenders.data>();
        if (data.ret == ProtoEnum.GeneralErrorResult.Ok)
        {
            // The defender list is replaced only on Ok. On any other result the previous list
            // stays.
            skyArenaDefenders = data.defenders;
        }
    }

    //返回胜场奖励领取
    void OnGiveSkyArenaWinCountPrize(CrystalNetClient.NetworkPacket _msg)
    {
        S_GiveTJAreanWinCountPrize.data data = _msg.GetPacketData<S_GiveTJAreanWinCountPrize.data>();
        winCountPrize = data.prizeList;
    }

    //返回目前竞技场奖品列表
    void OnSkyAreneGiftList(CrystalNetClient.NetworkPacket _msg)
    {
        S_TJArenaGiftList.data data = _msg.GetPacketData<S_TJArenaGiftList.data>();
        skyArenaRwdList = data.giftList;
    }

    //返回单个奖励的更新
    void OnUpdateSkyArenaList(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpdateTJArenaGift.data data = _msg.GetPacketData<S_UpdateTJArenaGift.data>();
        // Replaces the gift with the same id in place, keeping its position. If no gift has that
        // id, the new one is appended to the end.
        for (int i = 0; i < skyArenaRwdList.Count; i++)
        {
            if (data.gift.id == skyArenaRwdList[i].id)
            {
                skyArenaRwdList[i] = data.gift;
                return;
            }
        }
        skyArenaRwdList.Add(data.gift);
    }

    //空竞奖励领取【相关信息全部由S_UpdateTJArenaGift 更新】
    void OnFetchSkyArenaGift(CrystalNetClient.NetworkPacket _msg)
    {
    }

    //返回放弃天空竞技场战斗
    void OnGiveUpTJArenaFight(CrystalNetClient.NetworkPacket _msg)
    {
        S_GiveUpTJArenaFight.data data = _msg.GetPacketData<S_GiveUpTJArenaFight.data>();
        if(data.ret == ProtoEnum.GeneralErrorResult.Ok)
        {
            // A successful give-up sets result to Defend. A failure shows the error's enum name
            // and leaves result as it was.
            result = ProtoEnum.TJArenaFightResult.Defend;
        }
        else
        {
            GameMessage.ShowMessage(data.ret.ToString());
        }
    }

    //返回自动战斗
    void OnTJArenaSweep(CrystalNetClient.NetworkPacket _msg)
    {
        S_TJArenaSweep.data data = _msg.GetPacketData<S_TJArenaSweep.data>();
        if (data.ret == ProtoEnum.GeneralErrorResult.Ok)
        {
            // The whole reply is kept as the sweep reward, but only on Ok. Otherwise the previous
            // sweepReward stays.
            sweepReward = data;
        }
    }

}
