/*
 * Fills the team tip's slots with guild war card groups. Each group is made the first time its
 * slot gets a card, by instantiating the shared GuildWarCard prefab under the slot transform, and
 * is then reused on later shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildWarTeamTips : BaseTeamTips<GuildWarTeamTips>
{
    protected override void RefreshTeam(CardTeamData _teamData)
    {
        List<CardInfo> recordBattle = _teamData.recordBattle;
        // Entry i maps to battle slot i, so recordBattle may hold at most four entries and
        // recordReserve at most three.
        for (int i = 0; i < recordBattle.Count; i++)
        {
            CardInfo cardInfo = recordBattle[i];
            if (cardInfo != null)
            {
                if (this.battleTeam[i] == null)
                {
                    this.battleTeam[i] = new UIGuildWarCardGroup();
                    this.battleTeam[i].InitGroup(NGUITools.AddChild(this.battlePos[i].gameObject, Singleton<CommonControlMgr>.Instance.GuildWarCard));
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
                    this.reserveTeam[j] = new UIGuildWarCardGroup();
                    this.reserveTeam[j].InitGroup(NGUITools.AddChild(this.reservePos[j].gameObject, Singleton<CommonControlMgr>.Instance.GuildWarCard));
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
