/*
 * Shows a team's four battle cards and three reserve cards, under Container_Team and
 * Container_Friend. InitGroup rebuilds the lists so each init starts with no widgets.
 * SetGroupValue stores the team and creates a pooled card widget the first time a slot gets a
 * card. It keeps that widget afterward and blanks it when the slot empties.
 */
using core;
using System.Collections.Generic;
using UnityEngine;

public class UITeamViewGroup : UIGroup
{
    protected List<Transform> battlePos = new List<Transform>(new Transform[4]);
    protected List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    protected List<Transform> reservePos = new List<Transform>(new Transform[4]);
    protected List<UITeamCardGroup> reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

    public CardTeamData teamData;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        // Fresh lists drop any widgets from an earlier InitGroup on this instance.
        battlePos = new List<Transform>(new Transform[4]);
        battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

        reservePos = new List<Transform>(new Transform[4]);
        reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

        for (int i = 0; i != battleTeam.Count; i++)
        {
            string objPath = string.Format("Container_Team/Spt_TeamMember{0}", i + 1);
            battlePos[i] = _parent.GetChildControl<Transform>(objPath);
        }

        for (int i = 0; i != reserveTeam.Count; i++)
        {
            string objPath = string.Format("Container_Friend/Spt_ReserveMember{0}", i + 1);
            reservePos[i] = _parent.GetChildControl<Transform>(objPath);
        }
    }

    public virtual void SetGroupValue(CardTeamData _teamData)
    {
        teamData = _teamData;

        // A null team is stored, but the cards on display are left unchanged.
        if (_teamData == null)
            return;

        var teams = _teamData.recordBattle;

        // Entry i of recordBattle maps to battlePos[i], so the record must hold at most four
        // entries; recordReserve must hold at most three.
        for (int i = 0; i < teams.Count; i++)
        {
            CardInfo card = teams[i];

            if (card != null)
            {
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                }

                battleTeam[i].SetCardGroupValue(card);
                // The team type is applied after the card, on every refresh.
                battleTeam[i].SetTeamType(_teamData.type);
            }
            else
            {
                if (battleTeam[i] != null)
                {
                    // The widget is blanked but not recycled, so it is reused when a card returns
                    // to this slot.
                    battleTeam[i].SetCardGroupValue(null);
                }
            }
        }

        var friends = _teamData.recordReserve;

        for (int i = 0; i != friends.Count; i++)
        {
            CardInfo card = friends[i];

            if (card != null)
            {
                if (reserveTeam[i] == null)
                {
                    reserveTeam[i] = new UITeamCardGroup();
                    reserveTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePos[i].gameObject, true));
                }

                reserveTeam[i].SetCardGroupValue(card);
                reserveTeam[i].SetTeamType(_teamData.type);
            }
            else
            {
                if (reserveTeam[i] != null)
                {
                    reserveTeam[i].SetCardGroupValue(null);
                }
            }
        }
    }
}
