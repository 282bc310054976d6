using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The player's card teams, one CardTeamData per team type, filled from the get-team (3/8) and
/// team-update (3/9) replies; and the cheer slots the player has unlocked (0x45/0, 0x45/1).
/// </summary>
public class CardTeamMgr : PluginSingleton<CardTeamMgr>
{
    /// <summary>
    /// Cheer slot numbers the server reports as unlocked.
    /// </summary>
    public static List<int> unlockCheer = new List<int>();

    Dictionary<TeamType, CardTeamData> teams = new Dictionary<TeamType, CardTeamData>();

    public CardTeamData normalTeam { get { return GetTeam(TeamType.Normal); } }
    public CardTeamData arenaTeam { get { return GetTeam(TeamType.Arena); } }
    public CardTeamData endlessTeam { get { return GetTeam(TeamType.EndLess); } }
    public CardTeamData guildTeam { get { return GetTeam(TeamType.Guild); } }
    public CardTeamData towerTeam { get { return GetTeam(TeamType.LevelTower); } }
    public CardTeamData barrierArenaTeam { get { return GetTeam(TeamType.BarrierArena); } }
    public CardTeamData honorAttackTeam { get { return GetTeam(TeamType.GloryAttack); } }
    public CardTeamData honorDefenseTeam { get { return GetTeam(TeamType.GloryDefense); } }

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 8, OnGetCardTeam, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 9, OnUpdateCardTeam, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x45, 0, OnCheerUnlockList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x45, 1, OnBuyCheerNo, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 8, OnGetCardTeam);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 9, OnUpdateCardTeam);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x45, 0, OnCheerUnlockList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x45, 1, OnBuyCheerNo);
        teams.Clear();
        unlockCheer.Clear();
    }

    /// <summary>
    /// The team of the type, created empty the first time it is asked for.
    /// </summary>
    public CardTeamData GetTeam(TeamType _type)
    {
        CardTeamData team;
        if (!teams.TryGetValue(_type, out team))
        {
            team = new CardTeamData();
            team.type = _type;
            teams.Add(_type, team);
        }
        return team;
    }

    /// <summary>
    /// Puts the cards into the team's battle, reserve and cheer slots; missing slots are emptied.
    /// </summary>
    public void SetTeam(TeamType _type, List<CardInfo> _battle, List<CardInfo> _reserve, List<CardInfo> _cheer)
    {
        CardTeamData team = GetTeam(_type);
        Fill(team.recordBattle, _battle);
        Fill(team.recordReserve, _reserve);
        Fill(team.recordCheer, _cheer);
        team.MarkSaved();
    }

    /// <summary>
    /// The same from another team's GetBattle, GetReserve and GetCheer (sids, 0 for an empty slot).
    /// </summary>
    public void SetTeam(TeamType _type, List<long> _battle, List<long> _reserve, List<core.CheerCard.data> _cheer)
    {
        List<long> cheerSids = new List<long>();
        foreach (core.CheerCard.data cheer in _cheer)
        {
            cheerSids.Add(cheer.sId);
        }
        SetTeam(_type, ToCards(_battle), ToCards(_reserve), ToCards(cheerSids));
    }

    static void Fill(List<CardInfo> _slots, List<CardInfo> _cards)
    {
        for (int i = 0; i < _slots.Count; i++)
            _slots[i] = (_cards != null && i < _cards.Count) ? _cards[i] : null;
    }

    static List<CardInfo> ToCards(List<long> _sids)
    {
        List<CardInfo> cards = new List<CardInfo>();
        foreach (long sid in _sids)
            cards.Add(sid == 0 ? null : PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid));
        return cards;
    }

    /// <summary>
    /// Whether the card is in any of the player's teams.
    /// </summary>
    public bool IsExistTeamBySid(long _sid)
    {
        foreach (CardTeamData team in teams.Values)
        {
            if (team.IsExistTeamBySid(_sid))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sort index of a card: its slot in the normal team (battle slots first, then reserve), or
    /// 9999 for a card outside it, so team cards sort first.
    /// </summary>
    public static int GetCardIndex(long _sid)
    {
        CardTeamData team = Instance.normalTeam;
        for (int i = 0; i < team.recordBattle.Count; i++)
        {
            if (team.recordBattle[i] != null && team.recordBattle[i].sId == _sid)
                return i;
        }
        for (int i = 0; i < team.recordReserve.Count; i++)
        {
            if (team.recordReserve[i] != null && team.recordReserve[i].sId == _sid)
                return team.recordBattle.Count + i;
        }
        return 9999;
    }

    /// <summary>
    /// Whether the list holds a card of the table id.
    /// </summary>
    public static bool IsExistListByRefID(int _refId, List<CardInfo> _list)
    {
        foreach (CardInfo card in _list)
        {
            if (card != null && card.cardData != null && card.cardData.ID == _refId)
                return true;
        }
        return false;
    }

    void OnGetCardTeam(NetworkPacket _msg)
    {
        S_GetCardTeam.data data = _msg.GetPacketData<S_GetCardTeam.data>();
        SetTeam((TeamType)data.type, ToCards(data.battle), ToCards(data.reserve), ToCards(data.cheer));
    }

    void OnUpdateCardTeam(NetworkPacket _msg)
    {
        S_UpdateCardTeam.data data = _msg.GetPacketData<S_UpdateCardTeam.data>();
        SetTeam((TeamType)data.type, ToCards(data.battle), ToCards(data.reserve), ToCards(data.cheer));
    }

    void OnCheerUnlockList(NetworkPacket _msg)
    {
        S_CheerUnlockList.data data = _msg.GetPacketData<S_CheerUnlockList.data>();
        unlockCheer.Clear();
        unlockCheer.AddRange(data.cheerNos);
    }

    void OnBuyCheerNo(NetworkPacket _msg)
    {
        S_BuyCheerNo.data data = _msg.GetPacketData<S_BuyCheerNo.data>();
        if (data.success && !unlockCheer.Contains(data.cheerNo))
            unlockCheer.Add(data.cheerNo);
    }

    public void Send_GetCardTeam(TeamType _type)
    {
        Session.session.Send(make_C0308_GetCardTeam.Make((int)_type));
    }

    public void Send_BuyCheerNo(int _cheerNo)
    {
        Session.session.Send(make_C4501_BuyCheerNo.Make(_cheerNo));
    }
}
