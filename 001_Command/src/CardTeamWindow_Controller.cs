/*
 * Handles the camp filter tabs, a save-and-return close and the guardian button of the card team
 * screen. Each filter handler acts only while its toggle is on, so only the newly chosen camp is
 * applied, with index 0 meaning all camps.
 */
using UnityEngine;
//=============种族菜单===============
public partial class CardTeamWindow
{
    void CloseEvent()
    {
        teamData.SaveTeamMembers(OnReturn, false);
    }
    void ToggleTeamHandle()
    {
        if (toggleViewList[0].value)
        {
            cardListView.ToggleCampType = CampType.None;
        }
    }
    void ToggleSeaHandle()
    {
        if (toggleViewList[1].value)
        {
            cardListView.ToggleCampType = CampType.Sea;
        }
    }
    void ToggleForestHandle()
    {
        if (toggleViewList[2].value)
        {
            cardListView.ToggleCampType = CampType.Forest;
        }
    }
    void ToggleFlameHandle()
    {
        if (toggleViewList[3].value)
        {
            cardListView.ToggleCampType = CampType.Flame;
        }
    }
    void ToggleGroundHandle()
    {
        if (toggleViewList[4].value)
        {
            cardListView.ToggleCampType = CampType.Ground;
        }
    }
    void OnSpGuardianClick()
    {
        // The guardian window opens only if the guardian feature passes the unlock check.
        if(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CardTeam_Guardian,true))
        {
            BaseWindowWrapper<TeamGuardianWindow>.instance.OnShowGuardianTeambuff(teamData);
        }
    }
}
