/*
 * Shows a team's power and its battle and reserve slots. InitGroup caches four battle and three
 * reserve slot transforms and writes each slot's unlock-level text. SetGroupValue gets the
 * unlocked counts from PlayerInforMgr and fills unlocked slots with pooled card widgets from
 * CardPoolManager. It recycles widgets whose slot became empty, and shows the unlock text only on
 * locked slots.
 */
using core;
using System.Collections.Generic;
using UnityEngine;

public class UITeamDataGroup : UIGroup
{
    UILabelEx teamPower;

    List<Transform> battlePos = new List<Transform>(new Transform[4]);
    List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    List<Transform> reservePos = new List<Transform>(new Transform[4]);
    /// <summary>
    /// The three reserve widgets set the loop bounds, so the fourth reservePos entry stays null.
    /// </summary>
    List<UITeamCardGroup> reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        teamPower = _parent.GetChildControl<UILabelEx>("Lbl_Power");

        for (int i = 0; i != battleTeam.Count; i++)
        {
            string objPath = string.Format("Spt_TeamMember{0}", i + 1);
            battlePos[i] = _parent.GetChildControl<Transform>(objPath);

            objPath = string.Format("Spt_TeamMember{0}/Lbl_OpenLevel", i + 1);
            UILabelEx labelOpenLevel = _parent.GetChildControl<UILabelEx>(objPath);
            // Slot numbers passed to RefTeamexp are 1-based, so index 0 asks for the level of slot
            // 1.
            labelOpenLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        for (int i = 0; i != reserveTeam.Count; i++)
        {
            string objPath = string.Format("Spt_ReserveMember{0}", i + 1);
            reservePos[i] = _parent.GetChildControl<Transform>(objPath);

            objPath = string.Format("Spt_ReserveMember{0}/Lbl_OpenLevel", i + 1);
            UILabelEx labelOpenLevel = _parent.GetChildControl<UILabelEx>(objPath);
            labelOpenLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }
    }

    public void SetGroupValue(CardTeamData _teamData)
    {
        teamPower.text = _teamData.GetTeamPower().ToString();

        // battleCount is used as an index bound, so it must not exceed four; reserveCount below
        // must not exceed three.
        int battleCount = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();

        for (int i = 0; i != battleCount; i++)
        {
            if (battlePos[i] == null)
                continue;

            CardInfo card = _teamData.recordBattle[i];

            if (card != null)
            {
                // A widget whose parent object is gone counts as missing, and a new one is taken
                // from the pool for this slot.
                if (battleTeam[i] == null || battleTeam[i].parent == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                }

                battleTeam[i].SetCardGroupValue(card);
            }
            else
            {
                if (battleTeam[i] != null)
                {
                    battleTeam[i].SetCardGroupValue(null);
                    // The pooled object goes back to CardPoolManager and the reference is dropped,
                    // so the next card in this slot takes a fresh widget.
                    Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                    battleTeam[i] = null;
                }
            }
            // Unlocked slots never show the unlock text, whether or not they hold a card.
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);

        }

        for (int i = battleCount; i < 4; i++)
        {
            if (battlePos[i] == null)
                continue;

            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);

        }

        int reserveCount = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();

        for (int i = 0; i != reserveCount; i++)
        {
            if (reservePos[i] == null)
                continue;

            CardInfo card = _teamData.recordReserve[i];

            if (card != null)
            {
                if (reserveTeam[i] == null || reserveTeam[i].parent == null)
                {
                    reserveTeam[i] = new UITeamCardGroup();
                    reserveTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePos[i].gameObject, true));
                }

                reserveTeam[i].SetCardGroupValue(card);
            }
            else
            {
                if (reserveTeam[i] != null)
                {
                    reserveTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[i].parent);
                    reserveTeam[i] = null;
                }
            }

            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        for (int i = reserveCount; i < 3; i++)
        {
            if (reservePos[i] == null)
                continue;

            // Locked reserve slots keep their widget but show it empty, while emptied unlocked
            // slots have their widget recycled.
            if (reserveTeam[i] != null)
            {
                reserveTeam[i].SetCardGroupValue(null);
            }

            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }
}
