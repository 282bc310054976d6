using System;
using System.Collections.Generic;
using c2g;

/// <summary>
/// One card team: the battle (4), reserve (3) and cheer slots being edited (record*), the lineup
/// last saved to the server (compared by CheckTeamChanged) and a local copy kept by LocalSaveTeam.
/// The cheer cards' stars give the team a cheer buff; the guardian in battle gives team members
/// its team buff.
/// </summary>
public class CardTeamData
{
    public const int BattleCount = 4;
    public const int ReserveCount = 3;

    public TeamType type;
    public List<CardInfo> recordBattle = new List<CardInfo>(new CardInfo[BattleCount]);
    public List<CardInfo> recordReserve = new List<CardInfo>(new CardInfo[ReserveCount]);
    public List<CardInfo> recordCheer = new List<CardInfo>(new CardInfo[PluginSingleton<GeneralDefine>.Instance.MaxCheerCount]);

    List<CardInfo> savedBattle = new List<CardInfo>(new CardInfo[BattleCount]);
    List<CardInfo> savedReserve = new List<CardInfo>(new CardInfo[ReserveCount]);
    List<CardInfo> savedCheer = new List<CardInfo>(new CardInfo[PluginSingleton<GeneralDefine>.Instance.MaxCheerCount]);

    List<CardInfo> localBattle;
    List<CardInfo> localReserve;
    List<CardInfo> localCheer;

    Dictionary<BuffType, int> cheerFixedDic = new Dictionary<BuffType, int>();
    Dictionary<BuffType, int> cheerRatioDic = new Dictionary<BuffType, int>();

    #region 成员
    /// <summary>
    /// Sids of the battle slots in order, 0 for an empty slot.
    /// </summary>
    public List<long> GetBattle()
    {
        return SlotSids(recordBattle);
    }

    /// <summary>
    /// Sids of the reserve slots in order, 0 for an empty slot.
    /// </summary>
    public List<long> GetReserve()
    {
        return SlotSids(recordReserve);
    }

    /// <summary>
    /// The cheer cards as the server takes them; empty slots are left out.
    /// </summary>
    public List<core.CheerCard.data> GetCheer()
    {
        List<core.CheerCard.data> cheers = new List<core.CheerCard.data>();
        foreach (CardInfo card in recordCheer)
        {
            if (card != null)
            {
                core.CheerCard.data cheer = new core.CheerCard.data();
                cheer.sId = card.sId;
                cheers.Add(cheer);
            }
        }
        return cheers;
    }

    static List<long> SlotSids(List<CardInfo> _cards)
    {
        List<long> sids = new List<long>();
        foreach (CardInfo card in _cards)
        {
            sids.Add(card != null ? card.sId : 0);
        }
        return sids;
    }

    /// <summary>
    /// Cards in the battle and reserve slots.
    /// </summary>
    public int GetMembersCount()
    {
        int count = 0;
        foreach (CardInfo card in recordBattle)
        {
            if (card != null) count++;
        }
        foreach (CardInfo card in recordReserve)
        {
            if (card != null) count++;
        }
        return count;
    }

    /// <summary>
    /// Whether the card is in a battle, reserve or cheer slot.
    /// </summary>
    public bool IsExistTeamBySid(long _sid)
    {
        if (_sid == 0)
        {
            return false;
        }
        return IndexOfSid(recordBattle, _sid) >= 0 || IndexOfSid(recordReserve, _sid) >= 0 || IndexOfSid(recordCheer, _sid) >= 0;
    }

    /// <summary>
    /// Whether a card of the table id is in a battle, reserve or cheer slot.
    /// </summary>
    public bool IsExistTeamByRefID(int _refId)
    {
        return CardTeamMgr.IsExistListByRefID(_refId, recordBattle)
            || CardTeamMgr.IsExistListByRefID(_refId, recordReserve)
            || CardTeamMgr.IsExistListByRefID(_refId, recordCheer);
    }

    /// <summary>
    /// Whether the card, or another card of the same hero, is already in the team.
    /// </summary>
    public bool CheckSameMembers(CardInfo _card)
    {
        if (_card == null)
        {
            return false;
        }
        if (IsExistTeamBySid(_card.sId))
        {
            return true;
        }
        return _card.cardData != null && IsExistTeamByRefID(_card.cardData.ID);
    }

    /// <summary>
    /// The hired friend card in the battle slots, if any.
    /// </summary>
    public FriendMercenaryCard IsExistFriendCard()
    {
        foreach (CardInfo card in recordBattle)
        {
            FriendMercenaryCard friend = card as FriendMercenaryCard;
            if (friend != null)
            {
                return friend;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether putting the card into the team would open a bond of one of the battle or reserve
    /// cards that is closed now.
    /// </summary>
    public bool CheckWillOpenFate(CardInfo _card)
    {
        if (_card == null || _card.cardData == null || CheckSameMembers(_card))
        {
            return false;
        }
        CardTeamData trial = new CardTeamData();
        trial.type = type;
        trial.recordBattle = new List<CardInfo>(recordBattle);
        trial.recordReserve = new List<CardInfo>(recordReserve);
        trial.recordReserve.Add(_card);
        List<CardInfo> members = new List<CardInfo>(recordBattle);
        members.AddRange(recordReserve);
        foreach (CardInfo member in members)
        {
            if (member == null || member.cardData == null)
            {
                continue;
            }
            List<EquipInfo> equips = member.GetEquipedList();
            foreach (int fateId in member.cardData.FateID)
            {
                RefCardFate fate = RefCardFate.GetCardFate(fateId);
                if (fate == null || !fate.NeedCardID.Contains(_card.cardData.ID))
                {
                    continue;
                }
                if (!FateData.FateOpen(member.sId, equips, this, fate) && FateData.FateOpen(member.sId, equips, trial, fate))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The guild mercenary card in the battle or reserve slots, if any.
    /// </summary>
    public MercenaryCard IsExistMercenaryCard()
    {
        foreach (CardInfo card in recordBattle)
        {
            MercenaryCard mercenary = card as MercenaryCard;
            if (mercenary != null) return mercenary;
        }
        foreach (CardInfo card in recordReserve)
        {
            MercenaryCard mercenary = card as MercenaryCard;
            if (mercenary != null) return mercenary;
        }
        return null;
    }

    /// <summary>
    /// Whether a battle slot is empty.
    /// </summary>
    public bool CheckBattleNotFull()
    {
        return recordBattle.Contains(null);
    }

    /// <summary>
    /// Whether a battle or reserve slot is empty.
    /// </summary>
    public bool CheckTeamNotFull()
    {
        return recordBattle.Contains(null) || recordReserve.Contains(null);
    }

    /// <summary>
    /// Whether a battle or reserve card can wear a rune the player holds.
    /// </summary>
    public bool HasRuneToTeam()
    {
        return AnyMember(card => card.IsCanEquipRune());
    }

    public bool HasCanStarUp()
    {
        return AnyMember(card => card.IsCanStarUp());
    }

    public bool HasCanQualityUp()
    {
        return AnyMember(card => card.IsCanQualityUp());
    }

    public bool HasCanStarLangeUp()
    {
        return AnyMember(card => card.IsCanStarLangeUp());
    }

    bool AnyMember(Predicate<CardInfo> _check)
    {
        foreach (CardInfo card in recordBattle)
        {
            if (card != null && card.cardData != null && !card.isOtherPlayer && _check(card)) return true;
        }
        foreach (CardInfo card in recordReserve)
        {
            if (card != null && card.cardData != null && !card.isOtherPlayer && _check(card)) return true;
        }
        return false;
    }

    static int IndexOfSid(List<CardInfo> _list, long _sid)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] != null && _list[i].sId == _sid)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion

    #region 战力与加成
    /// <summary>
    /// Power of the battle and reserve cards.
    /// </summary>
    public int GetTeamPower()
    {
        RefreshCheerBuff();
        int power = 0;
        foreach (CardInfo card in recordBattle)
        {
            if (card != null && card.cardData != null) power += card.GetCardPower(type);
        }
        foreach (CardInfo card in recordReserve)
        {
            if (card != null && card.cardData != null) power += card.GetCardPower(type);
        }
        return power;
    }

    /// <summary>
    /// Sum of the stars of the cheer cards.
    /// </summary>
    public int CheerStarAmount
    {
        get
        {
            int amount = 0;
            foreach (CardInfo card in recordCheer)
            {
                if (card != null) amount += card.starLevel;
            }
            return amount;
        }
    }

    /// <summary>
    /// Recomputes the cheer buff from the star tier the cheer cards reach.
    /// </summary>
    public void RefreshCheerBuff()
    {
        cheerFixedDic.Clear();
        cheerRatioDic.Clear();
        RefCheerStarBuff starBuff = RefCheerStarBuff.GetBuffByAmount(CheerStarAmount);
        if (starBuff == null)
        {
            return;
        }
        RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(starBuff.SkillID);
        if (refSkill == null)
        {
            return;
        }
        RefSkillInfo.AddBirthSkill(refSkill, 1, cheerFixedDic, cheerRatioDic);
    }

    public int GetCheerBuffFixedValue(BuffType _type)
    {
        int value;
        cheerFixedDic.TryGetValue(_type, out value);
        return value;
    }

    public int GetCheerBuffRatioValue(BuffType _type)
    {
        int value;
        cheerRatioDic.TryGetValue(_type, out value);
        return value;
    }

    /// <summary>
    /// Whether the team gets the team buff of the player's guardian in battle.
    /// </summary>
    public bool UseTeamBuff()
    {
        return PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo != null;
    }

    /// <summary>
    /// Team buff of the guardian for a member of this team; 0 for a card outside it.
    /// </summary>
    public int GetGuardianAddition(GuardianInfo _guardian, BuffType _type, long _sid)
    {
        if (_guardian == null || !IsExistTeamBySid(_sid))
        {
            return 0;
        }
        return _guardian.GetTeamBuffValue(_type);
    }

    public float AdditionHP()
    {
        return UseTeamBuff() ? PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.GetTeamBuffValue(BuffType.MaxHp) : 0f;
    }

    public float AdditionATK()
    {
        return UseTeamBuff() ? PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.GetTeamBuffValue(BuffType.Attack) : 0f;
    }

    public float AdditionDEF()
    {
        return UseTeamBuff() ? PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo.GetTeamBuffValue(BuffType.Defend) : 0f;
    }
    #endregion

    #region 保存
    /// <summary>
    /// Marks the records as the lineup the server holds (called when the server reports the team).
    /// </summary>
    public void MarkSaved()
    {
        Copy(recordBattle, savedBattle);
        Copy(recordReserve, savedReserve);
        Copy(recordCheer, savedCheer);
        RefreshCheerBuff();
    }

    /// <summary>
    /// Whether the records differ from the lineup last saved to the server.
    /// </summary>
    public bool CheckTeamChanged()
    {
        return Differs(recordBattle, savedBattle) || Differs(recordReserve, savedReserve) || Differs(recordCheer, savedCheer);
    }

    /// <summary>
    /// Drops the unsaved edits: the records go back to the lineup last saved to the server.
    /// </summary>
    public void ResetTeamRecord()
    {
        Copy(savedBattle, recordBattle);
        Copy(savedReserve, recordReserve);
        Copy(savedCheer, recordCheer);
        RefreshCheerBuff();
    }

    /// <summary>
    /// Keeps a local copy of the records (before a hired friend card is put in).
    /// </summary>
    public void LocalSaveTeam()
    {
        localBattle = new List<CardInfo>(recordBattle);
        localReserve = new List<CardInfo>(recordReserve);
        localCheer = new List<CardInfo>(recordCheer);
    }

    /// <summary>
    /// Puts back the lineup kept by LocalSaveTeam (without one, the lineup saved to the server),
    /// so no hired friend card stays in the team.
    /// </summary>
    public void ResetSaveTeam()
    {
        if (localBattle == null)
        {
            ResetTeamRecord();
            return;
        }
        Copy(localBattle, recordBattle);
        Copy(localReserve, recordReserve);
        Copy(localCheer, recordCheer);
        localBattle = localReserve = localCheer = null;
        RefreshCheerBuff();
    }

    /// <summary>
    /// Sends the lineup to the server, then calls _callBack. With _onlyChanged an unchanged team
    /// is not sent again.
    /// </summary>
    public void SaveTeamMembers(Action _callBack, bool _onlyChanged)
    {
        if (!_onlyChanged || CheckTeamChanged())
        {
            Session.session.Send(make_C0309_UpdateCardTeam.Make((int)type, ToSids(recordBattle), ToSids(recordReserve), ToSids(recordCheer)));
            MarkSaved();
        }
        if (_callBack != null)
        {
            _callBack();
        }
    }

    /// <summary>
    /// For teams the caller saves itself: unchanged goes back with _onReturn, changed is saved with
    /// _onConfirm (which drops the edits with _onCancel when there is no leader).
    /// </summary>
    public void SaveTeamMembers(Action _onReturn, Action _onConfirm, Action _onCancel)
    {
        if (!CheckTeamChanged())
        {
            if (_onReturn != null) _onReturn();
            return;
        }
        if (recordBattle[0] == null)
        {
            if (_onCancel != null) _onCancel();
            return;
        }
        if (_onConfirm != null) _onConfirm();
        MarkSaved();
    }

    /// <summary>
    /// Slot sids for the server; empty slots and hired friend cards are 0.
    /// </summary>
    static List<long> ToSids(List<CardInfo> _cards)
    {
        List<long> sids = new List<long>();
        foreach (CardInfo card in _cards)
        {
            sids.Add(card == null || card is FriendMercenaryCard ? 0 : card.sId);
        }
        return sids;
    }

    static void Copy(List<CardInfo> _from, List<CardInfo> _to)
    {
        for (int i = 0; i < _to.Count; i++)
        {
            _to[i] = i < _from.Count ? _from[i] : null;
        }
    }

    static bool Differs(List<CardInfo> _a, List<CardInfo> _b)
    {
        for (int i = 0; i < _a.Count; i++)
        {
            long a = _a[i] != null ? _a[i].sId : 0;
            long b = i < _b.Count && _b[i] != null ? _b[i].sId : 0;
            if (a != b)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
