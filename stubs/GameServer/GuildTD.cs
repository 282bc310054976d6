// Stand-in for the game server: the guild mines (tower defence, main 0x12). 12/10 the player's mines
// (none at first); 12/29 which of the asked RefTDMine rows may be swept (those the player has won
// before); 12/27 begins the defence fight of a RefTDMine row while the player holds fewer mines than
// RefVIP OpenMine_LimitNum; 12/26 (that fight won) gives the mine, mining for RefTDMine Time seconds,
// pushed on 12/1a. 12/15 garrisons the player's cards at a point (1-based) of the player's own mine
// (the mine pushed again on 12/1a); 12/1d lists the cards garrisoned. No one raids (12/23: no
// defence records).
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public class TDMine
    {
        public int mineId;
        public int refMineId;
        public System.DateTime end;
        /// <summary> The card sids garrisoned at each point (0-based). </summary>
        public Dictionary<int, List<long>> teams = new Dictionary<int, List<long>>();
    }

    public partial class Player
    {
        public List<TDMine> tdMines = new List<TDMine>();
        /// <summary> RefTDMine ids won before (they may be swept). </summary>
        public HashSet<int> tdMinesWon = new HashSet<int>();
        /// <summary> The RefTDMine id of the defence fight begun and not yet reported. </summary>
        public int tdFighting;
    }

    public partial class GameServerStub
    {
        private static int nextMineId = 1;

        private void RegisterGuildTD()
        {
            On("GuildTDInfo", (c, p) => c.Reply(p, GuildTDInfo(c.player)));
            On("GuildTD_GarrisonCards", (c, p) =>
            {
                c2g.S_GuildTD_GarrisonCards.data reply = new c2g.S_GuildTD_GarrisonCards.data();
                if (c.player != null)
                {
                    reply.cardList.AddRange(c.player.tdMines.SelectMany(m => m.teams.Values.SelectMany(t => t)));
                }
                c.Reply(p, reply);
            });
            On("GuildTD_MineGarrsion", OnMineGarrison);
            On("QueryDefenceRecordList", (c, p) => c.Reply(p, new c2g.S_GuildTD_QueryDefenceRecordList.data()));
            On("GuildTD_MineInfo", (c, p) =>
            {
                c2g.S_GuildTD_MineInfo.data reply = new c2g.S_GuildTD_MineInfo.data();
                if (c.player != null)
                {
                    reply.sweepList.AddRange(p.GetPacketData<c2g.C_GuildTD_MineInfo.data>().mineIds.Where(c.player.tdMinesWon.Contains));
                }
                c.Reply(p, reply);
            });
            On("GuildTD_BeginObtainMine", OnBeginObtainMine);
            On("GuildTD_ObtainMine", OnObtainMine);
        }

        private static c2g.S_GuildTDInfo.data GuildTDInfo(Player p)
        {
            c2g.S_GuildTDInfo.data reply = new c2g.S_GuildTDInfo.data { result = (int)core.ProtoEnum.GeneralErrorResult.Succeed_1 };
            if (p != null)
            {
                reply.mineList.AddRange(p.tdMines.Select(m => MineData(p, m)));
            }
            return reply;
        }

        private static c2g.S_GuildTD_AddOrUpdateMine.mineInfo MineData(Player p, TDMine m)
        {
            Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", m.refMineId.ToString());
            int remain = System.Math.Max(0, (int)(m.end - System.DateTime.Now).TotalSeconds);
            c2g.S_GuildTD_AddOrUpdateMine.mineInfo info = new c2g.S_GuildTD_AddOrUpdateMine.mineInfo
            {
                mineID = m.mineId,
                refMineId = m.refMineId,
                owner = new core.ArenaPlayerInfo.data { cid = p.id, serverId = p.serverId, name = p.name, teamLevel = p.teamLevel, vipLevel = p.vipLevel },
                status = (int)(remain > 0 ? TDMineStatus.Mining : TDMineStatus.Completed),
                remainTime = remain,
                totalIncome = Tables.Int(row, "OutputNumber", 0),
            };
            foreach (KeyValuePair<int, List<long>> team in m.teams)
            {
                c2g.S_GuildTD_AddOrUpdateMine.mineTeam data = new c2g.S_GuildTD_AddOrUpdateMine.mineTeam { position = team.Key, ownerCid = p.id, ownerName = p.name, ownerTeamLvl = p.teamLevel };
                data.cards.AddRange(p.cards.Where(c => team.Value.Contains(c.sid)).Select(c => CardInfo(p, c)));
                info.teams.Add(data);
                info.useCards.AddRange(team.Value);
            }
            return info;
        }

        /// <summary> 12/15: the player's own cards at a point (1-based) of the player's own mine. </summary>
        private void OnMineGarrison(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.C_GuildTD_MineGarrsion.data req = packet.GetPacketData<c2g.C_GuildTD_MineGarrsion.data>();
            TDMine mine = p == null || req.cid != p.id ? null : p.tdMines.FirstOrDefault(m => m.mineId == req.mineId);
            // The battle slots in order, 0 for an empty one.
            List<long> cards = req.cards.Where(sid => sid != 0).ToList();
            if (mine == null || req.tower < 1 || req.tower > 3 || cards.Count == 0 || !cards.All(sid => p.cards.Any(c => c.sid == sid)))
            {
                conn.Reply(packet, new c2g.S_GuildTD_MineGarrsion.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            mine.teams[req.tower - 1] = cards;
            conn.Send(0x12, 0x1a, new c2g.S_GuildTD_AddOrUpdateMine.data { info = MineData(p, mine) });
            conn.Reply(packet, new c2g.S_GuildTD_MineGarrsion.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS });
        }

        /// <summary> 12/27: a RefTDMine row, and room for one more mine at the player's VIP level. </summary>
        private void OnBeginObtainMine(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int refMineId = packet.GetPacketData<c2g.C_GuildTD_BeginObtainMine.data>().refMineId;
            int limit = p == null ? 0 : Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "OpenMine_LimitNum", 0);
            core.ProtoEnum.GeneralErrorResult result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
            if (p == null || Tables.Row("RefTDMine", "ID", refMineId.ToString()) == null || p.tdMines.Count >= limit)
            {
                result = core.ProtoEnum.GeneralErrorResult.kNotActive;
            }
            else
            {
                p.tdFighting = refMineId;
            }
            conn.Reply(packet, new c2g.S_GuildTD_BeginObtainMine.data { result = result });
        }

        /// <summary> 12/26, sent when the defence fight begun on 12/27 is won: the mine is the player's. </summary>
        private void OnObtainMine(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int refMineId = packet.GetPacketData<c2g.C_GuildTD_ObtainMine.data>().refMineId;
            if (p == null || p.tdFighting == 0 || p.tdFighting != refMineId)
            {
                conn.Reply(packet, new c2g.S_GuildTD_ObtainMine.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.tdFighting = 0;
            p.tdMinesWon.Add(refMineId);
            Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", refMineId.ToString());
            TDMine mine = new TDMine { mineId = nextMineId++, refMineId = refMineId, end = System.DateTime.Now.AddSeconds(Tables.Int(row, "Time", 0)) };
            p.tdMines.Add(mine);
            conn.Send(0x12, 0x1a, new c2g.S_GuildTD_AddOrUpdateMine.data { info = MineData(p, mine) });
            conn.Reply(packet, new c2g.S_GuildTD_ObtainMine.data { result = core.ProtoEnum.GeneralErrorResult.Succeed_1, mineId = mine.mineId });
        }
    }
}
