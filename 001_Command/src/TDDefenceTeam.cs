using System.Collections.Generic;

/// <summary>
/// One defence point of a mine: the player garrisoned there (0 when nobody is) and the team and
/// guardian that defend it.
/// </summary>
public class TDDefenceTeam
{
    public int position;
    public long ownerCid;
    public string ownerName = string.Empty;
    public int owenerTeamLvl;
    public CardTeamData team = new CardTeamData();
    public GuardianInfo guardianInfo;

    public void SetData(c2g.S_GuildTD_AddOrUpdateMine.mineTeam _data)
    {
        position = _data.position;
        ownerCid = _data.ownerCid;
        ownerName = _data.ownerName;
        owenerTeamLvl = _data.ownerTeamLvl;
        bool isSelf = ownerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
        team = new CardTeamData();
        // The cards fill the battle slots in the order sent; the player's own cards are the ones
        // in the card list.
        for (int i = 0; i < _data.cards.Count && i < CardTeamData.BattleCount; i++)
        {
            CardInfo card = isSelf ? PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_data.cards[i].sId) : null;
            if (card == null)
            {
                card = new CardInfo();
                card.SetData(_data.cards[i], !isSelf);
            }
            team.recordBattle[i] = card;
        }
        team.MarkSaved();
        guardianInfo = null;
        if (_data.guardian != null && _data.guardian.sid != 0)
        {
            guardianInfo = new GuardianInfo();
            guardianInfo.SetData(_data.guardian, owenerTeamLvl);
        }
    }

    /// <summary>The sids of the cards garrisoned at this point.</summary>
    public List<long> GetCardSids()
    {
        List<long> sids = new List<long>();
        for (int i = 0; i < team.recordBattle.Count; i++)
        {
            if (team.recordBattle[i] != null)
            {
                sids.Add(team.recordBattle[i].sId);
            }
        }
        return sids;
    }
}
