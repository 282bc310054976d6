/*
 * Sends the item breakdown, rebirth, recycle, composite and equipment break requests for cards,
 * equipment and chips, and handles the server's replies. Init and Clear register and unregister
 * the same ten reply handlers. Every handler only reads the result and, when it is not success,
 * shows a message keyed by the result enum's name; success produces no further action in this
 * class. RecyleItemID pairs an item type with an sId as a value key.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;


public class RecyleMgr : Singleton<RecyleMgr>
{
    public void Init()
    {

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 23, S0317_CardSolve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 24, S0318_EquipSolve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 28, S031c_CardChipSolve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 29, S031d_EquipChipSolve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 35, S0323_CardBatchSolve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 25, S0319_CardRebirth, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 30, S031e_EquipRebirth, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 26, S031a_RecycleItem, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 27, S031b_CompositeItem, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 31, S031f_EquipBreak, true);
    }

    public void Clear()
    {

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 23, S0317_CardSolve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 24, S0318_EquipSolve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 28, S031c_CardChipSolve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 29, S031d_EquipChipSolve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 35, S0323_CardBatchSolve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 25, S0319_CardRebirth);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 30, S031e_EquipRebirth);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 26, S031a_RecycleItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 27, S031b_CompositeItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 31, S031f_EquipBreak);
    }

    private void S0317_CardSolve(NetworkPacket _msg)
    {
        S_CardSolve.data data = _msg.GetPacketData<S_CardSolve.data>();
        // On failure, the enum member name from ToString is passed to ShowMessage as the message
        // key; on success, nothing happens here.
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        
    }

    private void S0318_EquipSolve(NetworkPacket _msg)
    {
        S_EquipSolve.data data = _msg.GetPacketData<S_EquipSolve.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    private void S031c_CardChipSolve(NetworkPacket _msg)
    {
        S_CardChipSolve.data data = _msg.GetPacketData<S_CardChipSolve.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }
    private void S031d_EquipChipSolve(NetworkPacket _msg)
    {
        S_EquipChipSolve.data data = _msg.GetPacketData<S_EquipChipSolve.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    /// <summary>
    /// The batch breakdown gets one result for the whole request, so a failure shows a single
    /// message.
    /// </summary>
    private void S0323_CardBatchSolve(NetworkPacket _msg)
    {
        S_CardBatchSolve.data data = _msg.GetPacketData<S_CardBatchSolve.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    private void S0319_CardRebirth(NetworkPacket _msg)
    {
        S_CardRebirth.data data = _msg.GetPacketData<S_CardRebirth.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        
    }

    private void S031e_EquipRebirth(NetworkPacket _msg)
    {
        S_EquipRebirth.data data = _msg.GetPacketData<S_EquipRebirth.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    private void S031a_RecycleItem(NetworkPacket _msg)
    {
        S_RecycleItem.data data = _msg.GetPacketData<S_RecycleItem.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    private void S031b_CompositeItem(NetworkPacket _msg)
    {
        S_CompositeItem.data data = _msg.GetPacketData<S_CompositeItem.data>();
        // Composite replies use ItemCompositeResult, whose success member is
        // ItemCompositeResultSuccess, not the recycle result enum the other handlers test.
        if (data.result != ProtoEnum.ItemCompositeResult.ItemCompositeResultSuccess)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    private void S031f_EquipBreak(NetworkPacket _msg)
    {
        S_EquipBreak.data data = _msg.GetPacketData<S_EquipBreak.data>();
        if (data.result != ProtoEnum.ItemRecycleResult.ItemRecycleResult_Success)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    /// <summary>
    /// Each Send_ method passes its arguments unchanged to the matching packet builder and sends on
    /// Session.session; no local checks are made.
    /// </summary>
    public void Send_C0317_CardSolve(long _sid)
    {
        Session.session.Send(make_C0317_CardSolve.Make(_sid));
    }
    public void Send_C0318_EquipSolve(long _sid)
    {
        Session.session.Send(make_C0318_EquipSolve.Make(_sid));
    }
    /// <summary>
    /// Ids and counts go out as two separate lists, exactly as given.
    /// </summary>
    public void Send_C031c_CardChipSolve(List<int> chipIds, List<int> chipCounts)
    {
        Session.session.Send(make_C031c_CardChipSolve.Make(chipIds, chipCounts));
    }
    /// <summary>
    /// One request carries cards and equipment by sId, plus card, equipment and guardian chips as
    /// separate id and count lists, all in parameter order.
    /// </summary>
    public void Send_C0323_CardBatchSolve(List<long> cardSIDs, List<long> equipSIDs, List<int> cardChipIds, List<int> cardChipCounts, List<int> equipChipIds, List<int> equipChipCounts, List<int> guardianChipIds, List<int> guardianChipCounts)
    {
        Session.session.Send(make_C0323_CardBatchSolve.Make(cardSIDs, equipSIDs, cardChipIds, cardChipCounts, equipChipIds, equipChipCounts, guardianChipIds, guardianChipCounts));
    }
    /// <summary>
    /// _gotTypeValue is passed through as an int without interpretation here.
    /// </summary>
    public void Send_C0319_CardRebirth(long _sid, int _gotTypeValue)
    {
        Session.session.Send(make_C0319_CardRebirth.Make(_sid, _gotTypeValue));
    }
    public void Send_C031e_EquipRebirth(long _sid)
    {
        Session.session.Send(make_C031e_EquipRebirth.Make(_sid));
    }
    public void Send_C031a_RecycleItem(List<long> _cardSIdList, List<long> _equipSIdList)
    {
        Session.session.Send(make_C031a_RecycleItem.Make(_cardSIdList, _equipSIdList));
    }
    /// <summary>
    /// Composite takes rune ids as ints and equipment by long sId.
    /// </summary>
    public void Send_C031b_CompositeItem(List<int> _runeIdList, List<long> _equipSIdList)
    {
        Session.session.Send(make_C031b_CompositeItem.Make(_runeIdList, _equipSIdList));
    }
    public void Send_C031f_EquipBreak(List<long> _eqSIdList)
    {
        Session.session.Send(make_C031f_EquipBreak.Make(_eqSIdList));
    }
}

/// <summary>
/// Value key for one recyclable item: the same sId under two item types gives two distinct keys.
/// </summary>
public struct RecyleItemID
{
    public long sid;
    public Recyle_ItemType itemType;
    public RecyleItemID(Recyle_ItemType _itemType, long _sid)
    {
        this.sid = _sid;
        this.itemType = _itemType;
    }
    /// <summary>
    /// Equal only to another boxed RecyleItemID with the same sId and item type; null or any other
    /// type gives false.
    /// </summary>
    public override bool Equals(object _obj)
    {
        if (_obj is RecyleItemID)
        {
            RecyleItemID recyleItemID = (RecyleItemID)_obj;
            return sid == recyleItemID.sid && itemType == recyleItemID.itemType;
        }
        return false;
    }
    public override int GetHashCode()
    {
        // XOR of both field hashes: equal keys always hash equal, as Equals requires, while
        // different pairs may collide and are then told apart by Equals.
        return sid.GetHashCode() ^ itemType.GetHashCode();
    }
}
