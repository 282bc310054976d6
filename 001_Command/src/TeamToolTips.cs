/*
 * Fills the team tip's battle and reserve slots with card groups whose cards come from the card
 * pool. Each group is created on the first show that puts a card in its slot and is reused
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamToolTips : BaseTeamTips<TeamToolTips>
{
    protected override void RefreshTeam(CardTeamData _teamData)
    {
        List<CardInfo> recordBattle = _teamData.recordBattle;
        // Slot indices follow list indices, so recordBattle may hold at most four cards and
        // recordReserve at most three.
        for (int i = 0; i < recordBattle.Count; i++)
        {
            CardInfo cardInfo = recordBattle[i];
            if (cardInfo != null)
            {
                if (this.battleTeam[i] == null)
                {
                    this.battleTeam[i] = new UITeamCardGroup();
                    this.battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(this.battlePos[i].gameObject, true));
                }
                this.battleTeam[i].SetCardGroupValue(cardInfo);
            }
            else if (this.battleTeam[i] != null)
            {
                this.battleTeam[i].SetCardGroupValue(null);
            }
        }
        List<CardInfo> recordReserve = _teamData.recordReserve;
        for (int j = 0; j != recordReserve.Count; j++)
        {
            CardInfo cardInfo2 = recordReserve[j];
            if (cardInfo2 != null)
            {
                if (this.reserveTeam[j] == null)
                {
                    this.reserveTeam[j] = new UITeamCardGroup();
                    this.reserveTeam[j].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(this.reservePos[j].gameObject, true));
                }
                this.reserveTeam[j].SetCardGroupValue(cardInfo2);
            }
            else if (this.reserveTeam[j] != null)
            {
                this.reserveTeam[j].SetCardGroupValue(null);
            }
        }
    }
}
