using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The player's guardians and guardian chips, filled from the guardian list (0x11/0xa0), guardian
/// updates (0x11/0xa2) and the chip list (0x11/0xb0); and the guardian requests (0x11/0xa1..0xb3).
/// A guardian's status is 1 while it is in battle and 2 while it protects a card.
/// </summary>
public class GuardianMgr : PluginSingleton<GuardianMgr>
{
    /// <summary>
    /// The guardians the player owns.
    /// </summary>
    public class GuardianSystem
    {
        public List<GuardianInfo> guardianList = new List<GuardianInfo>();
    }

    public GuardianSystem guardianSystem = new GuardianSystem();
    public List<GuardianChip> guardianChipList = new List<GuardianChip>();
    /// <summary>
    /// The guardian the windows work on.
    /// </summary>
    public GuardianInfo curGuardianInfo;

    GuardianInfo battleGuardian;

    /// <summary>
    /// The guardian in battle, whose team buff the player's teams get: the owned guardian whose
    /// status is 1; while none is, the one last set here (the login reset sets a blank one, whose
    /// data is null: no guardian).
    /// </summary>
    public GuardianInfo battleGuardianInfo
    {
        get
        {
            foreach (GuardianInfo info in guardianSystem.guardianList)
            {
                if (info.data.status == 1)
                {
                    return info;
                }
            }
            return battleGuardian;
        }
        set
        {
            battleGuardian = value;
        }
    }

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0xa0, S11a0_QueryGuardianInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0xa2, S11a2_UpdateGuardianInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0xb0, S11b0_PetChipList, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0xa0, S11a0_QueryGuardianInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0xa2, S11a2_UpdateGuardianInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0xb0, S11b0_PetChipList);
        ClearCached();
    }

    /// <summary>
    /// Forgets the guardians and chips of the account (on a new login).
    /// </summary>
    public void ClearCached()
    {
        guardianSystem.guardianList.Clear();
        guardianChipList.Clear();
        curGuardianInfo = null;
    }

    #region 查询
    /// <summary>
    /// The guardian of the sid; sid 0 (none asked for) gives the one in battle, else the first, as
    /// the guardian window marks it.
    /// </summary>
    public GuardianInfo GetGuardianInfoBySid(long _sid)
    {
        foreach (GuardianInfo info in guardianSystem.guardianList)
        {
            if (info.data.sid == _sid || (_sid == 0 && info.data.status == 1))
            {
                return info;
            }
        }
        return _sid == 0 && guardianSystem.guardianList.Count > 0 ? guardianSystem.guardianList[0] : null;
    }

    /// <summary>
    /// The guardian protecting the card, or null.
    /// </summary>
    public GuardianInfo GetGuardianInfoByCardSid(long _cardSid)
    {
        foreach (GuardianInfo info in guardianSystem.guardianList)
        {
            if (info.data.status == 2 && info.data.cardId == _cardSid)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether some guardian is neither in battle nor protecting a card.
    /// </summary>
    public bool IsGuardianFree()
    {
        foreach (GuardianInfo info in guardianSystem.guardianList)
        {
            if (info.data.status != 1 && info.data.status != 2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The guardians that pass the predicate (all when null), in the order of the comparison.
    /// </summary>
    public static List<GuardianInfo> GetGuardianList(Predicate<GuardianInfo> _predicate, Comparison<GuardianInfo> _comparison)
    {
        List<GuardianInfo> list = _predicate == null
            ? new List<GuardianInfo>(Instance.guardianSystem.guardianList)
            : Instance.guardianSystem.guardianList.FindAll(_predicate);
        if (_comparison != null)
        {
            list.Sort(_comparison);
        }
        return list;
    }

    /// <summary>
    /// The chips of the guardian; a chip the player has none of has count 0.
    /// </summary>
    public GuardianChip GetGuardianChip(int _chipId)
    {
        foreach (GuardianChip chip in guardianChipList)
        {
            if (chip.chipId == _chipId)
            {
                return chip;
            }
        }
        return new GuardianChip(_chipId, 0);
    }

    public int GetGuardianChipCount()
    {
        int count = 0;
        foreach (GuardianChip chip in guardianChipList)
        {
            count += chip.count;
        }
        return count;
    }

    /// <summary>
    /// A guardian (at its first level) for each kind of chip the player holds, for the chip view.
    /// </summary>
    public List<GuardianInfo> GetGuardianChipList()
    {
        List<GuardianInfo> list = new List<GuardianInfo>();
        foreach (GuardianChip chip in guardianChipList)
        {
            if (chip.count <= 0)
            {
                continue;
            }
            core.GuardianInfo.data data = new core.GuardianInfo.data();
            data.guardianId = chip.chipId;
            data.level = 1;
            GuardianInfo info = new GuardianInfo();
            info.SetData(data, TeamLevel());
            list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// The chips that pass the predicate (all when null), in the order of the comparison.
    /// </summary>
    public List<GuardianChip> GetGuardianChipList(Predicate<GuardianChip> _predicate, Comparison<GuardianChip> _comparison)
    {
        List<GuardianChip> list = new List<GuardianChip>();
        foreach (GuardianChip chip in guardianChipList)
        {
            if (chip.count > 0 && (_predicate == null || _predicate(chip)))
            {
                list.Add(chip);
            }
        }
        if (_comparison != null)
        {
            list.Sort(_comparison);
        }
        return list;
    }

    /// <summary>
    /// Whether the chips of a guardian the player lacks are enough to compound it.
    /// </summary>
    public bool IsGuardianChipReadyCompand()
    {
        foreach (GuardianChip chip in guardianChipList)
        {
            RefGuardian guardian = RefGuardian.GetGuardian(chip.chipId);
            if (guardian == null || guardian.Fragment <= 0 || HasGuardian(guardian.ID))
            {
                continue;
            }
            if (chip.count >= guardian.Fragment)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether some guardian meets the level and chip needs of its next growth step.
    /// </summary>
    public bool IsGuardianCanUpDate()
    {
        foreach (GuardianInfo info in guardianSystem.guardianList)
        {
            if (info.guardian == null)
            {
                continue;
            }
            RefGuardiangrowup next = RefGuardiangrowup.getGuardiangrowupBylevel(info.data.growLevel + 1, info.guardian.Rating);
            if (next == null || info.data.level < next.NeedLevel)
            {
                continue;
            }
            if (GetGuardianChip(info.guardian.ID).count >= next.cardChipCount)
            {
                return true;
            }
        }
        return false;
    }

    bool HasGuardian(int _guardianId)
    {
        foreach (GuardianInfo info in guardianSystem.guardianList)
        {
            if (info.data.guardianId == _guardianId)
            {
                return true;
            }
        }
        return false;
    }

    static int TeamLevel()
    {
        return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel;
    }
    #endregion

    #region 消息处理
    void S11a0_QueryGuardianInfo(NetworkPacket _msg)
    {
        S_QueryGuardianInfo.data data = _msg.GetPacketData<S_QueryGuardianInfo.data>();
        long curSid = curGuardianInfo != null ? curGuardianInfo.data.sid : 0;
        guardianSystem.guardianList.Clear();
        foreach (core.GuardianInfo.data one in data.guardianList)
        {
            GuardianInfo info = new GuardianInfo();
            info.SetData(one, TeamLevel());
            guardianSystem.guardianList.Add(info);
        }
        curGuardianInfo = curSid != 0 ? GetGuardianInfoBySid(curSid) : null;
    }

    /// <summary>
    /// Adds or refreshes the guardians in the update and drops the deleted ones; the info objects
    /// the windows hold are refreshed in place, and the windows are told (the last changed one's sid).
    /// </summary>
    void S11a2_UpdateGuardianInfo(NetworkPacket _msg)
    {
        S_UpdateGuardianInfo.data data = _msg.GetPacketData<S_UpdateGuardianInfo.data>();
        foreach (core.GuardianInfo.data one in data.guardianList)
        {
            GuardianInfo info = GetGuardianInfoBySid(one.sid);
            if (info == null)
            {
                info = new GuardianInfo();
                guardianSystem.guardianList.Add(info);
            }
            info.SetData(one, TeamLevel());
        }
        foreach (long sid in data.delSids)
        {
            GuardianInfo info = GetGuardianInfoBySid(sid);
            if (info != null)
            {
                guardianSystem.guardianList.Remove(info);
                if (curGuardianInfo == info)
                {
                    curGuardianInfo = null;
                }
            }
        }
        if (data.guardianList.Count > 0)
        {
            WinMsg.SendMsg(WinMsgType.UpdataGuardianInfo, data.guardianList[data.guardianList.Count - 1].sid);
        }
    }

    void S11b0_PetChipList(NetworkPacket _msg)
    {
        S_PetChipList.data data = _msg.GetPacketData<S_PetChipList.data>();
        guardianChipList.Clear();
        foreach (core.CardchipInfo.data one in data.chipList)
        {
            guardianChipList.Add(new GuardianChip(one.chipId, one.count));
        }
    }
    #endregion

    #region 请求
    public void Send_QueryGuardianInfo()
    {
        Session.session.Send(make_C11a0_QueryGuardianInfo.Make());
        Session.session.Send(make_C11b0_PetChipList.Make());
    }

    /// <summary>
    /// Trains the guardian; _type 1 trains once, 2 trains with crystals.
    /// </summary>
    public void Send_UpgradeGuardian(long _sid, int _type)
    {
        Session.session.Send(make_C11a1_UpgradeGuardian.Make(_sid, _type));
    }

    public void Send_ChangeGuardianName(long _sid, string _name)
    {
        Session.session.Send(make_C11a3_RenameGuardian.Make(_sid, _name));
    }

    public void Send_C11a4_SynthesisPet(int _guardianId)
    {
        Session.session.Send(make_C11a4_SynthesisPet.Make(_guardianId));
    }

    public void Send_C11a5_GuardianGrowUp(long _sid)
    {
        Session.session.Send(make_C11a5_GuardianGrowUp.Make(_sid));
    }

    public void Send_C11a6_GuardianTame(long _sid)
    {
        Session.session.Send(make_C11a6_GuardianTame.Make(_sid));
    }

    public void Send_C11a7_IntoBattle(long _sid)
    {
        Session.session.Send(make_C11a7_IntoBattle.Make(_sid));
    }

    public void Send_C11a8_OutBattle(long _sid)
    {
        Session.session.Send(make_C11a8_OutBattle.Make(_sid));
    }

    public void Send_C11a9_PutOnPet(long _sid, long _cardSid)
    {
        Session.session.Send(make_C11a9_PutOnPet.Make(_sid, _cardSid));
    }

    public void Send_C11aa_UninstallPet(long _sid)
    {
        Session.session.Send(make_C11aa_UninstallPet.Make(_sid));
    }

    public void Send_C11b3_GuardianRebirth(long _sid)
    {
        Session.session.Send(make_C11b3_GuardianRebirth.Make(_sid));
    }
    #endregion
}
