/*
 * Extends the guild match row with a third slot (Guild3) for the winning guild. After the base
 * class fills both sides, it finds which of the attack and defend guilds has the winner's sid and
 * shows that guild there. While the winner is 0 the slot stays hidden.
 */
using UnityEngine;

public class ENGuildMatchGroup : GuildMatchGroup
{
    public MatchGuild winnerGuild = new MatchGuild();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        winnerGuild.InitGroup(parent.GetChildControl<Transform>("Guild3").gameObject);
    }

    /// <summary>
    /// Not marked override, so this version runs only when the caller holds an
    /// ENGuildMatchGroup-typed reference.
    /// </summary>
    public void SetGroupValue(MatchTeamInfo _matchInfo, BaseWindow _baseWindow)
    {
        base.SetGroupValue(_matchInfo, _baseWindow);

        GuildWarRankInfo winGuildInfo = new GuildWarRankInfo();
        if(_matchInfo.winner != 0)
        {
            if(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.attackGuild).sid == _matchInfo.winner)
            {
                winGuildInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.attackGuild);
            }
            else if(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.defendGuild).sid == _matchInfo.winner)
            {
                winGuildInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.defendGuild);
            }

            // If neither side's sid equals the winner, a freshly constructed info is shown.
            // Passing -1 as the winner id keeps the lose mark hidden on this slot.
            winnerGuild.SetGroupValue(winGuildInfo, -1);
        }
        else
        {
            winnerGuild.parent.SetActive(false);
        }
    }
}
