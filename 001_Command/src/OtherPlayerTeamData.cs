using System.Collections.Generic;

/// <summary>
/// Another player's team as a reply sends it: the player (with guild PvP building and guardian)
/// and the cards of the battle, reserve and cheer slots, built into a CardTeamData.
/// </summary>
public class OtherPlayerTeamData
{
    public TeamType teamType;
    public ArenaFightInfo fightInfo = new ArenaFightInfo();
    public CardTeamData teamData = new CardTeamData();

    public OtherPlayerTeamData(TeamType _teamType)
    {
        teamType = _teamType;
        teamData.type = _teamType;
    }

    public void SetData(c2g.S_GuildWar_BeginPlunderFight.plunderTeam _data)
    {
        if (_data == null)
        {
            return;
        }
        SetData(_data.playerInfo, _data.guildPVPLv, _data.guardianInfo, _data.battleList, _data.reserveList, _data.cheerList,
            _data.cardList, _data.equipList);
    }

    public void SetData(c2g.S_QueryArenaTeamInfo.data _data)
    {
        SetData(_data.playerInfo, _data.guildPVPLv, _data.guardianInfo, _data.battleList, _data.reserveList, _data.cheerList,
            _data.cardList, _data.equipList);
    }

    void SetData(core.ArenaPlayerInfo.data _player, int _guildPVPLv, core.GuardianInfo.data _guardian, List<long> _battle,
        List<long> _reserve, List<long> _cheer, List<core.CardInfo.data> _cardList, List<core.EquipInfo.data> _equipList)
    {
        fightInfo = new ArenaFightInfo();
        if (_player != null)
        {
            fightInfo.SetData(_player, _guildPVPLv, _guardian);
        }

        Dictionary<long, CardInfo> cards = BuildCards(_cardList, _equipList);

        teamData = new CardTeamData();
        teamData.type = teamType;
        Fill(teamData.recordBattle, _battle, cards);
        Fill(teamData.recordReserve, _reserve, cards);
        Fill(teamData.recordCheer, _cheer, cards);
        teamData.MarkSaved();
    }

    /// <summary>
    /// Another player's cards by sid, each wearing the equipment whose equipCardId is its sid.
    /// </summary>
    public static Dictionary<long, CardInfo> BuildCards(List<core.CardInfo.data> _cardList, List<core.EquipInfo.data> _equipList)
    {
        Dictionary<long, CardInfo> cards = new Dictionary<long, CardInfo>();
        foreach (core.CardInfo.data data in _cardList)
        {
            CardInfo card = new CardInfo();
            card.SetData(data, true);
            List<EquipInfo> equips = new List<EquipInfo>();
            foreach (core.EquipInfo.data equipData in _equipList)
            {
                if (equipData.equipCardId == data.sId)
                {
                    EquipInfo equip = new EquipInfo();
                    equip.SetData(equipData);
                    equips.Add(equip);
                }
            }
            card.RefreshExtraEquips(equips);
            cards[card.sId] = card;
        }
        return cards;
    }

    /// <summary>
    /// Slot i takes the card of sid i; a sid of 0 or of a card not sent leaves the slot empty.
    /// </summary>
    static void Fill(List<CardInfo> _slots, List<long> _sids, Dictionary<long, CardInfo> _cards)
    {
        for (int i = 0; i < _slots.Count; i++)
        {
            CardInfo card = null;
            if (i < _sids.Count)
            {
                _cards.TryGetValue(_sids[i], out card);
            }
            _slots[i] = card;
        }
    }
}
