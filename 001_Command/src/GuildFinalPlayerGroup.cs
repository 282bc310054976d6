/*
 * Player rank entry for the guild final whose button opens the clicked player's team as an attack
 * team.
 */
using UnityEngine;

public class GuildFinalPlayerGroup : PlayerRankGroup
{
    public override void SetGroupValue(ArenaOpponentInfo _arenaInfo)
    {
        base.SetGroupValue(_arenaInfo);

        if (_arenaInfo == null)
            return;

        // Set replaces earlier click handlers, so refreshing an entry again leaves only one
        // listener.
        EventDelegate.Set(playerGroup.groupButton.onClick, OnPlayerClick);
    }

    public void OnPlayerClick()
    {
        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenAssignTeam((ArenaOpponentInfo)playerGroup.playerInfo, TeamType.TEAM_TYPE_ATTACK);
    }
}
