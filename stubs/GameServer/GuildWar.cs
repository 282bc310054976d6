// Stand-in for the game server: the guild war as the guild hall's war building shows it. The
// stronghold war is closed (the client waits for the finals); the finals are the four guilds of
// this server ranked first (level, then donations): the semifinals 1 against 4 and 2 against 3
// run until local midnight, each guild's members on its battlefield with the points they won.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterGuildWar()
        {
            On("GuildWar_QueryGuildWarInfo", OnGuildWarQueryGuildWarInfo);
            On("GuildFinals_QueryMatchInfo", (c, p) => c.Reply(p, FinalMatchInfo()));
            On("GuildFinals_BattlefieldInfo", OnGuildFinalsBattlefieldInfo);
            // No final fight has been fought: no cooldowns, no wins, no records.
            On("GuildFinals_ChallengeInfo", (c, p) => c.Reply(p, new c2g.S_GuildFinals_ChallengeInfo.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS }));
            On("GuildFinals_PointFightRecords", (c, p) => c.Reply(p, new c2g.S_GuildFinals_PointFightRecords.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS }));
        }

        /// <summary>
        /// The war's state (0a/10): the stronghold war is closed; the finals' match info follows
        /// (0a/50), which the war building opens its window from.
        /// </summary>
        private void OnGuildWarQueryGuildWarInfo(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, new c2g.S_GuildWar_QueryGuildWarInfo.data { state = (int)GuildWarState.Close });
            conn.Send(0x0a, 0x50, FinalMatchInfo());
        }

        /// <summary> The guilds in the finals: the first four of this server's guild ranking. </summary>
        private static List<Guild> FinalGuilds()
        {
            return RankedGuilds().Take(4).ToList();
        }

        /// <summary>
        /// The finals (0a/50): with four guilds the semifinals are on until midnight (1 against 4,
        /// 2 against 3; the final and third place wait for their winners); with fewer, too few guilds.
        /// </summary>
        private c2g.S_GuildFinals_QueryMatchInfo.data FinalMatchInfo()
        {
            List<Guild> guilds = FinalGuilds();
            core.GWFinalMatchInfo.data info = new core.GWFinalMatchInfo.data
            {
                state = (int)(guilds.Count < 4 ? GuildFinalState.NotEnough : GuildFinalState.Semifinals),
                remainTime = (int)SecondsToMidnight(),
                semifinal14 = new core.GWFinalMatchInfo.matchTeam(),
                semifinal23 = new core.GWFinalMatchInfo.matchTeam(),
                finalMatch = new core.GWFinalMatchInfo.matchTeam(),
                thirdMatch = new core.GWFinalMatchInfo.matchTeam(),
            };
            if (guilds.Count == 4)
            {
                info.semifinal14 = new core.GWFinalMatchInfo.matchTeam { attackGuild = guilds[0].sid, defendGuild = guilds[3].sid };
                info.semifinal23 = new core.GWFinalMatchInfo.matchTeam { attackGuild = guilds[1].sid, defendGuild = guilds[2].sid };
            }
            info.guildList.AddRange(guilds.Select((g, i) => new core.GWFinalMatchInfo.guildInfo
            {
                sid = g.sid,
                serverId = settings.serverId,
                name = g.name,
                masterName = MasterName(g),
                icon = g.icon,
                level = GuildLevel(g),
                rank = i + 1,
                score = g.donate,
            }));
            return new c2g.S_GuildFinals_QueryMatchInfo.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, finalMatchInfo = info };
        }

        /// <summary>
        /// A match's battlefield (0a/51): each of its two guilds with its members, ranked by the
        /// points they won in the match's fights (none fought: every member at 0).
        /// </summary>
        private void OnGuildFinalsBattlefieldInfo(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_GuildFinals_BattlefieldInfo.data>().type;
            List<Guild> guilds = FinalGuilds();
            c2g.S_GuildFinals_BattlefieldInfo.data reply = new c2g.S_GuildFinals_BattlefieldInfo.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, matchType = type };
            int[] sides = type == (int)GuildMatchType.Semifinals14 ? new[] { 0, 3 } : type == (int)GuildMatchType.Semifinals23 ? new[] { 1, 2 } : new int[0];
            if (guilds.Count < 4 || sides.Length == 0)
            {
                reply.res = core.ProtoEnum.GeneralErrorResult.kNotActive;
                conn.Reply(packet, reply);
                return;
            }
            foreach (int side in sides)
            {
                Guild g = guilds[side];
                core.GWBattlefieldInfo.data field = new core.GWBattlefieldInfo.data { guildID = g.sid };
                field.memberList.AddRange(Players(g.members.Keys).OrderBy(p => p.id).Select((p, i) => new core.RankSystemInfo.data
                {
                    rank = i + 1,
                    cid = p.id,
                    icon = p.iconId,
                    name = p.name,
                    cardNum = p.cards.Count,
                }));
                reply.guildBattleList.Add(field);
            }
            conn.Reply(packet, reply);
        }
    }
}
