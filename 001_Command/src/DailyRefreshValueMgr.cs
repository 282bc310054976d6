/*
 * Holds today's counters by type number and the recovery state of three resources, filled only by
 * server packets. Init registers five packet handlers and Clear unregisters the same five and
 * resets all state, so the two go in pairs around a session. A full-list packet replaces every
 * counter, while single-value packets from two sources update one counter each through SetValue.
 * The Send methods only send requests, and their answers come back through these handlers.
 */
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Counters the server resets each day (DailyRefresh_ValueType: challenges, purchases, votes ...)
/// and the recover-and-buy state of energy, skill points and defence-tower energy. Every update
/// broadcasts DailyRefreshValueUpdate and DailyChalengeCountUpdate with the changed type.
/// </summary>
public class DailyRefreshValueMgr : PluginSingleton<DailyRefreshValueMgr>
{
    // Money refresh types (core.ProtoEnum.MoneyRefreshType numbers) of the recovering resources.
    const int MoneyRefresh_Power = 2;
    const int MoneyRefresh_SkillPoint = 3;
    const int MoneyRefresh_TDActivity = 4;

    /// <summary>
    /// Keyed by the int value of DailyRefresh_ValueType. A missing key means the server has not
    /// reported that type.
    /// </summary>
    Dictionary<int, int> dailyValues = new Dictionary<int, int>();

    public RecoverRefreshInfo powerRecoverRefreshInfo = new RecoverRefreshInfo();
    /// <summary>
    /// Unlike the other two, this starts as null and is only created when the server first reports
    /// skill points. Readers must check for null.
    /// </summary>
    public RecoverRefreshInfo skillPointRecoverRefreshInfo = null;
    public RecoverRefreshInfo tdActivityRefreshInfo = new RecoverRefreshInfo();

    /// <summary>
    /// The skill point cap.
    /// </summary>
    public int Max_Skill_Point
    {
        // Reads MaxSkillPoint from the general table, passing 10 as the default.
        get { return RefGeneral.GetIntValue("MaxSkillPoint", 10); }
    }

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(4, 1, OnAllRefreshDailyValue, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(4, 2, OnUpdateDailyRefreshValue, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(4, 18, OnQuerySpecialMoneyRefreshInfo, true);
        // Both 0x46 messages carry one counter value, so they share one handler.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x46, 1, OnRefreshVariable, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x46, 3, OnRefreshVariable, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(4, 1, OnAllRefreshDailyValue);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(4, 2, OnUpdateDailyRefreshValue);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(4, 18, OnQuerySpecialMoneyRefreshInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x46, 1, OnRefreshVariable);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x46, 3, OnRefreshVariable);
        dailyValues.Clear();
        powerRecoverRefreshInfo = new RecoverRefreshInfo();
        // Goes back to null, as at construction, not to an empty object.
        skillPointRecoverRefreshInfo = null;
        tdActivityRefreshInfo = new RecoverRefreshInfo();
    }

    /// <summary>
    /// Today's value of the counter; 0 until the server reports it.
    /// </summary>
    public int GetDailyRefreshValue(DailyRefresh_ValueType _type)
    {
        int value;
        // On a miss TryGetValue leaves value at 0, so unreported counters read as 0.
        dailyValues.TryGetValue((int)_type, out value);
        return value;
    }

    /// <summary>
    /// Whether the counter is one of the element challenge counts.
    /// </summary>
    public bool CheckElementChallengeValue(DailyRefresh_ValueType _type)
    {
        return _type == DailyRefresh_ValueType.ELEMENTLEVEL_FIRE
            || _type == DailyRefresh_ValueType.ELEMENTLEVEL_GOLD
            || _type == DailyRefresh_ValueType.ELEMENTLEVEL_WATER
            || _type == DailyRefresh_ValueType.ELEMENTLEVEL_WOOD;
    }

    void SetValue(core.DailyRefreshValue.data _value)
    {
        // A packet without a value changes nothing and sends no message.
        if (_value == null)
            return;
        dailyValues[_value.type] = _value.value;
        // The first message carries the type and its new value, the second only the type.
        WinMsg.SendMsg(WinMsgType.DailyRefresh, (DailyRefresh_ValueType)_value.type, _value.value);
        WinMsg.SendMsg(WinMsgType.DailyChalengeCountUpdate, (DailyRefresh_ValueType)_value.type);
    }

    void OnAllRefreshDailyValue(NetworkPacket _msg)
    {
        S_AllRefreshDailyValue.data data = _msg.GetPacketData<S_AllRefreshDailyValue.data>();
        // Cleared first, so any type missing from the full list reads 0 afterwards. Only one
        // DailyRefresh message without a type is sent, and no count update.
        dailyValues.Clear();
        foreach (core.DailyRefreshValue.data value in data.values)
            dailyValues[value.type] = value.value;
        WinMsg.SendMsg(WinMsgType.DailyRefresh);
    }

    void OnUpdateDailyRefreshValue(NetworkPacket _msg)
    {
        SetValue(_msg.GetPacketData<S_UpdateDailyRefreshValue.data>().value);
    }

    void OnRefreshVariable(NetworkPacket _msg)
    {
        SetValue(_msg.GetPacketData<S_RefreshVariable.data>().value);
    }

    void OnQuerySpecialMoneyRefreshInfo(NetworkPacket _msg)
    {
        S_QuerySpecialMoneyRefreshInfo.data data = _msg.GetPacketData<S_QuerySpecialMoneyRefreshInfo.data>();
        foreach (core.MoneyRefreshData.data info in data.infos)
        {
            // Only types 2, 3 and 4 are kept. Any other type in the packet is skipped.
            switch (info.type)
            {
                case MoneyRefresh_Power:
                    powerRecoverRefreshInfo.SetData(info);
                    break;
                case MoneyRefresh_SkillPoint:
                    // The skill point info is created here the first time it is needed.
                    if (skillPointRecoverRefreshInfo == null)
                        skillPointRecoverRefreshInfo = new RecoverRefreshInfo();
                    skillPointRecoverRefreshInfo.SetData(info);
                    break;
                case MoneyRefresh_TDActivity:
                    tdActivityRefreshInfo.SetData(info);
                    break;
            }
        }
    }

    public void Send_C0401_AllRefreshDailyValue()
    {
        Session.session.Send(make_C0401_AllRefreshDailyValue.Make());
    }

    public void Send_QuerySpecialMoneyRefreshInfo(core.ProtoEnum.MoneyRefreshType _type)
    {
        Session.session.Send(make_C0412_QuerySpecialMoneyRefreshInfo.Make(_type));
    }

    /// <summary>
    /// Asks for today's boss evolve stone count.
    /// </summary>
    public void SendQueryEvoleStone()
    {
        // The reply comes back through OnRefreshVariable, which stores the count and broadcasts it
        // like any other counter.
        Session.session.Send(make_C4601_RefreshVariable.Make((int)DailyRefresh_ValueType.BossEvolveStone));
    }
}
