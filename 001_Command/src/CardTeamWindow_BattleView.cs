using System.Collections.Generic;
using UnityEngine;

//=============队伍布阵视图===============
public partial class CardTeamWindow
{
    /// <summary>
    /// Draws the formation view while tgeTeamView is on: each battle card's icon in the ink
    /// avatars of its stand type (in slot order), the reserve cards' icons, and the guardian in
    /// battle. Called on every slot change; with the view off it draws nothing.
    /// </summary>
    void RefreshBattleView()
    {
        if (tgeTeamView == null || !tgeTeamView.value || teamData == null)
        {
            return;
        }

        Dictionary<StandType, int> used = new Dictionary<StandType, int>();
        foreach (KeyValuePair<StandType, UISprite[]> pair in battleAvatarMap)
        {
            used[pair.Key] = 0;
            SetAvatars(pair.Value, null);
        }
        for (int i = 0; i < teamData.recordBattle.Count; i++)
        {
            CardInfo card = teamData.recordBattle[i];
            if (card == null || card.cardData == null)
            {
                continue;
            }
            UISprite[] avatars;
            if (!battleAvatarMap.TryGetValue(card.cardData.StandType, out avatars) || avatars == null)
            {
                continue;
            }
            int idx = used[card.cardData.StandType];
            // A stand type with more cards than avatars shows the first ones only.
            if (idx < avatars.Length && avatars[idx] != null)
            {
                RefIcon.SetSprite(avatars[idx], card.cardData.GetIconId());
                avatars[idx].gameObject.SetActive(true);
            }
            used[card.cardData.StandType] = idx + 1;
        }

        for (int i = 0; i < reserveAvatarList.Length; i++)
        {
            if (reserveAvatarList[i] == null)
            {
                continue;
            }
            CardInfo card = i < teamData.recordReserve.Count ? teamData.recordReserve[i] : null;
            bool show = card != null && card.cardData != null;
            RefIcon.SetSprite(reserveAvatarList[i], show ? card.cardData.GetIconId() : string.Empty);
            reserveAvatarList[i].gameObject.SetActive(show);
        }

        GuardianInfo guardian = teamData.UseTeamBuff() ? PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo : null;
        if (sptguardian != null)
        {
            bool show = guardian != null && guardian.guardian != null;
            RefIcon.SetSprite(sptguardian, show ? guardian.guardian.icon : string.Empty);
            sptguardian.gameObject.SetActive(show);
        }
        if (sptGuardianLock != null)
        {
            sptGuardianLock.gameObject.SetActive(!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CardTeam_Guardian));
        }
    }

    /// <summary>
    /// Empties and hides every avatar of the formation view.
    /// </summary>
    void ClearBattleView()
    {
        foreach (KeyValuePair<StandType, UISprite[]> pair in battleAvatarMap)
        {
            SetAvatars(pair.Value, null);
        }
        SetAvatars(reserveAvatarList, null);
        if (sptguardian != null)
        {
            RefIcon.SetSprite(sptguardian, string.Empty);
            sptguardian.gameObject.SetActive(false);
        }
    }

    static void SetAvatars(UISprite[] _avatars, string _icon)
    {
        if (_avatars == null)
        {
            return;
        }
        for (int i = 0; i < _avatars.Length; i++)
        {
            if (_avatars[i] == null)
            {
                continue;
            }
            RefIcon.SetSprite(_avatars[i], _icon ?? string.Empty);
            _avatars[i].gameObject.SetActive(_icon != null);
        }
    }
}
