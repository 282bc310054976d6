// Stand-in for the game server: the guild mines (tower defence, main 0x12). 12/10 the player's mines
// (none at first) and the day's searches; 12/29 which of the asked RefTDMine rows may be swept (those the player has won
// before); 12/27 begins the defence fight of a RefTDMine row while the player holds fewer mines than
// RefVIP OpenMine_LimitNum; 12/26 (that fight won) gives the mine, mining for RefTDMine Time seconds,
// pushed on 12/1a; 12/28 sweeps a RefTDMine row won before (the mine taken at once). 12/15 garrisons
// the player's cards at a point (1-based) of the player's own mine (the mine pushed again on 12/1a);
// 12/1d lists the cards garrisoned. Raids: 12/16 finds another player's garrisoned mine, 12/21 begins the fight
// on it (a TD fight of the day, 12/11), 12/22 its result, recorded for both players (12/23 lists them; 12/24
// a record's fight review as the raider's client reported it); a won raid loots the mine (RefGeneral TD_RobGetRate).
// 12/18 takes a finished mine's output, less the raids' loot.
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
        /// <summary> The output raids have taken from the mine. </summary>
        public int robbed;
        /// <summary> The card sids garrisoned at each point (0-based). </summary>
        public Dictionary<int, List<long>> teams = new Dictionary<int, List<long>>();
        /// <summary> The guild members whose cards stand at a point (0-based), called by the owner's help (12/20). </summary>
        public Dictionary<int, long> helpers = new Dictionary<int, long>();
    }

    public partial class Player
    {
        public List<TDMine> tdMines = new List<TDMine>();
        /// <summary> RefTDMine ids won before (they may be swept). </summary>
        public HashSet<int> tdMinesWon = new HashSet<int>();
        /// <summary> The RefTDMine id of the defence fight begun and not yet reported. </summary>
        public int tdFighting;
        /// <summary> The other player's mine found to raid (12/16), until tdRaidDue; the raid begun on it (12/21). </summary>
        public long tdRaidOwner;
        public int tdRaidMine;
        public System.DateTime tdRaidDue;
        public long tdRaidFight;
        /// <summary> Raids fought on the player's mines and by the player, newest last. </summary>
        public List<core.SimpleFightReview.data> tdRecords = new List<core.SimpleFightReview.data>();
    }

    public partial class GameServerStub
    {
        private static int nextMineId = 1;
        // The day's raid searches and raids among the player's daily counters.
        public const int DailyTDSearches = 6400;
        public const int DailyTDRaids = 6401;
        // TD fights bought today, under 1000 + the TD refresh type (4) as 04/12 reads the day's buys.
        private const int DailyTDBuys = 1004;
        /// <summary> Seconds a mine found to raid stays the player's target (the raid's time limit). </summary>
        private const int TDRaidSeconds = 120;
        /// <summary> The RefUniformItem row of the experience dust (a crystal mine's output, a trial's prize, a reborn card's experience). </summary>
        private const int UniformExpDust = 4;
        /// <summary> The fight reviews the clients reported with their results (raids 12/22, arena 06/10, honor arena 17/0c) by fight id, for the records' replays. </summary>
        private static readonly Dictionary<long, core.FightReviewInfo.data> fightReviews = new Dictionary<long, core.FightReviewInfo.data>();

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
            On("GuildTD_BuyFightTimes", OnBuyTDFights);
            On("GuildTD_Send_HelpInfo", OnSendHelpInfo);
            On("GuildTD_Help_AskMineInfo", OnHelpAskMineInfo);
            On("QueryDefenceRecordList", (c, p) =>
            {
                c2g.S_GuildTD_QueryDefenceRecordList.data reply = new c2g.S_GuildTD_QueryDefenceRecordList.data();
                if (c.player != null)
                {
                    reply.recordList.AddRange(Enumerable.Reverse(c.player.tdRecords));
                }
                c.Reply(p, reply);
            });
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
            On("GuildTD_SweepMine", OnSweepMine);
            On("GuildTD_SearchAtkMine", OnSearchAtkMine);
            On("GuildTD_BeginFight", OnBeginTDRaid);
            On("GuildTD_CommitFightResult", OnCommitTDRaid);
            On("GuildTD_AcceptMinePrize", OnAcceptMinePrize);
            On("QueryDefenceRecordDetail", (c, p) =>
            {
                long id = p.GetPacketData<c2g.C_QueryDefenceRecordDetail.data>().fightId;
                core.FightReviewInfo.data review;
                fightReviews.TryGetValue(id, out review);
                c.Reply(p, new c2g.S_GuildTD_QueryDefenceRecordDetail.data { fightDetail = c.player != null && c.player.tdRecords.Any(r => r.fightId == id) ? review : null });
            });
        }

        /// <summary> The TD fights (raids) left today: RefGeneral DailyTDActivity and those bought less the day's raids. </summary>
        private static int TDActivity(Player p)
        {
            ResetDaily(p);
            int raids, bought;
            p.daily.TryGetValue(DailyTDRaids, out raids);
            p.daily.TryGetValue(DailyTDBuys, out bought);
            return (int)General("DailyTDActivity", 0) + bought - raids;
        }

        /// <summary>
        /// 12/12: TD fights bought, within the VIP level's RefVIP TDActivityBuyTimes a day, for RefCrystalPrice BuyTdActivityPrice
        /// of each buy's row; the fights left (12/11) and the day's buys (04/12) are pushed.
        /// </summary>
        private void OnBuyTDFights(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int times = packet.GetPacketData<c2g.C_GuildTD_BuyFightTimes.data>().times;
            ResetDaily(p);
            int bought;
            p.daily.TryGetValue(DailyTDBuys, out bought);
            if (times < 1 || bought + times > Tables.Int(VipRow(p), "TDActivityBuyTimes", 0)
                || !Pay(conn, false, Enumerable.Range(bought, times).Sum(i => CrystalPrice(i, "BuyTdActivityPrice"))))
            {
                conn.Reply(packet, new c2g.S_GuildTD_BuyFightTimes.data { result = (int)core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.daily[DailyTDBuys] = bought + times;
            conn.Send(0x12, 0x11, new c2g.S_GuildTD_UpdateFightTimes.data { tdActivity = TDActivity(p) });
            c2g.S_QuerySpecialMoneyRefreshInfo.data info = new c2g.S_QuerySpecialMoneyRefreshInfo.data();
            info.infos.Add(new core.MoneyRefreshData.data { type = DailyTDBuys - 1000, buyTimes = bought + times, nextRefreshTime = SecondsToMidnight() });
            conn.Send(0x04, 0x12, info);
            conn.Reply(packet, new c2g.S_GuildTD_BuyFightTimes.data { result = (int)core.ProtoEnum.GeneralErrorResult.Succeed_1 });
        }

        private static c2g.S_GuildTDInfo.data GuildTDInfo(Player p)
        {
            c2g.S_GuildTDInfo.data reply = new c2g.S_GuildTDInfo.data { result = (int)core.ProtoEnum.GeneralErrorResult.Succeed_1 };
            if (p != null)
            {
                reply.mineList.AddRange(p.tdMines.Select(m => MineData(p, m)));
                ResetDaily(p);
                int searches;
                p.daily.TryGetValue(DailyTDSearches, out searches);
                reply.searchTimes = searches;
            }
            return reply;
        }

        private static c2g.S_GuildTD_AddOrUpdateMine.mineInfo MineData(Player p, TDMine m, int dueSeconds = 0)
        {
            Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", m.refMineId.ToString());
            int remain = System.Math.Max(0, (int)(m.end - System.DateTime.Now).TotalSeconds);
            int total = Tables.Int(row, "OutputNumber", 0), time = Tables.Int(row, "Time", 0);
            // The output gathered so far (less what raids took) and the output still to come.
            int gathered = time > 0 ? (int)((long)total * System.Math.Max(0, time - remain) / time) : total;
            c2g.S_GuildTD_AddOrUpdateMine.mineInfo info = new c2g.S_GuildTD_AddOrUpdateMine.mineInfo
            {
                mineID = m.mineId,
                refMineId = m.refMineId,
                owner = new core.ArenaPlayerInfo.data { cid = p.id, serverId = p.serverId, name = p.name, teamLevel = p.teamLevel, vipLevel = p.vipLevel },
                pvpBuildingId = GuildPvpLevel(p),
                status = (int)(remain > 0 ? TDMineStatus.Mining : TDMineStatus.Completed),
                remainTime = remain,
                dueRemainTime = dueSeconds,
                totalIncome = total,
                income = System.Math.Max(0, gathered - m.robbed),
                leftTotoIncome = total - gathered,
            };
            foreach (KeyValuePair<int, List<long>> team in m.teams)
            {
                long helper;
                Player o = m.helpers.TryGetValue(team.Key, out helper) ? Store.players[helper] : p;
                c2g.S_GuildTD_AddOrUpdateMine.mineTeam data = new c2g.S_GuildTD_AddOrUpdateMine.mineTeam { position = team.Key, ownerCid = o.id, ownerName = o.name, ownerTeamLvl = o.teamLevel, guardian = BattleGuardian(o) };
                data.cards.AddRange(o.cards.Where(c => team.Value.Contains(c.sid)).Select(c => CardInfo(o, c)));
                info.teams.Add(data);
                info.useCards.AddRange(team.Value);
            }
            return info;
        }

        /// <summary>
        /// 12/15: the player's own cards at a point (1-based) of the player's own mine, or of a guild member's mine at a
        /// point no card holds (the owner's call for help).
        /// </summary>
        private void OnMineGarrison(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.C_GuildTD_MineGarrsion.data req = packet.GetPacketData<c2g.C_GuildTD_MineGarrsion.data>();
            Player owner;
            Store.players.TryGetValue(req.cid, out owner);
            bool helping = owner != null && p != null && owner != p && owner.guildSid != 0 && owner.guildSid == p.guildSid;
            TDMine mine = owner == null || (owner != p && !helping) ? null : owner.tdMines.FirstOrDefault(m => m.mineId == req.mineId);
            // The battle slots in order, 0 for an empty one.
            List<long> cards = req.cards.Where(sid => sid != 0).ToList();
            if (mine == null || req.tower < 1 || req.tower > 3 || cards.Count == 0 || !cards.All(sid => p.cards.Any(c => c.sid == sid))
                || (helping && mine.teams.ContainsKey(req.tower - 1)))
            {
                conn.Reply(packet, new c2g.S_GuildTD_MineGarrsion.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            mine.teams[req.tower - 1] = cards;
            if (helping)
            {
                mine.helpers[req.tower - 1] = p.id;
            }
            conn.Send(0x12, 0x1a, new c2g.S_GuildTD_AddOrUpdateMine.data { info = MineData(owner, mine) });
            conn.Reply(packet, new c2g.S_GuildTD_MineGarrsion.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS });
        }

        /// <summary>
        /// 12/20: the owner of a mine asks his guild for help at a point: a guild chat line of his carries the mine's link
        /// (dmyx://td/server/mine id/RefTDMine id/mine id: the client reads its ids as int, and a mine id is unique on the
        /// server), which a member taps to ask for the mine (12/19).
        /// </summary>
        private void OnSendHelpInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildTD_Send_HelpInfo.data req = packet.GetPacketData<c2g.C_GuildTD_Send_HelpInfo.data>();
            Player p = conn.player;
            TDMine mine = p == null ? null : p.tdMines.FirstOrDefault(m => m.mineId == req.mineId);
            if (mine != null && p.guildSid != 0)
            {
                PostChat(p, 3, null, "dmyx://td/" + settings.serverId + "/" + mine.mineId + "/" + mine.refMineId + "/" + mine.mineId);
            }
        }

        /// <summary> 12/19: a guild member's mine, as its owner's call for help names it (by its mine id). </summary>
        private void OnHelpAskMineInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildTD_Help_AskMineInfo.data req = packet.GetPacketData<c2g.C_GuildTD_Help_AskMineInfo.data>();
            Player p = conn.player;
            Player owner = p == null || p.guildSid == 0 ? null : Store.players.Values.FirstOrDefault(o => o.guildSid == p.guildSid && o.tdMines.Any(m => m.mineId == req.mineId));
            TDMine mine = owner == null ? null : owner.tdMines.First(m => m.mineId == req.mineId);
            conn.Reply(packet, new c2g.S_GuildTD_Help_AskMineInfo.data
            {
                result = mine == null ? core.ProtoEnum.GeneralErrorResult.kNotActive : core.ProtoEnum.GeneralErrorResult.SUCCESS,
                info = mine == null ? null : MineData(owner, mine),
            });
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
            conn.Reply(packet, new c2g.S_GuildTD_ObtainMine.data { result = core.ProtoEnum.GeneralErrorResult.Succeed_1, mineId = TakeMine(conn, refMineId).mineId });
        }

        /// <summary> The player's new mine of a RefTDMine row, mining for its Time seconds, pushed on 12/1a. </summary>
        private static TDMine TakeMine(Connection conn, int refMineId)
        {
            Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", refMineId.ToString());
            TDMine mine = new TDMine { mineId = nextMineId++, refMineId = refMineId, end = System.DateTime.Now.AddSeconds(Tables.Int(row, "Time", 0)) };
            conn.player.tdMines.Add(mine);
            conn.Send(0x12, 0x1a, new c2g.S_GuildTD_AddOrUpdateMine.data { info = MineData(conn.player, mine) });
            return mine;
        }

        /// <summary> 12/28: a RefTDMine row the player has won before is taken at once, while a mine more fits the VIP level's limit. </summary>
        private void OnSweepMine(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int refMineId = packet.GetPacketData<c2g.C_GuildTD_SweepMine.data>().refMineId;
            int limit = p == null ? 0 : Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "OpenMine_LimitNum", 0);
            if (p == null || !p.tdMinesWon.Contains(refMineId) || p.tdMines.Count >= limit)
            {
                conn.Reply(packet, new c2g.S_GuildTD_SweepMine.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            TakeMine(conn, refMineId);
            conn.Reply(packet, new c2g.S_GuildTD_SweepMine.data { result = core.ProtoEnum.GeneralErrorResult.Success });
        }

        /// <summary>
        /// 12/16: another player of this server's mine still mining with a garrison (the first taken; the client builds the
        /// raid from the garrisoned teams and fights no mine without one) becomes the player's raid target for
        /// TDRaidSeconds, for the day's search's RefGeneral TD_SearchCost crystal; the day's searches are counted.
        /// </summary>
        private void OnSearchAtkMine(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Player owner = null;
            TDMine mine = null;
            if (p != null)
            {
                foreach (Player o in Store.players.Values.Where(x => x.serverId == p.serverId && x.id != p.id))
                {
                    TDMine m = o.tdMines.FirstOrDefault(x => x.end > System.DateTime.Now && x.teams.Count > 0);
                    if (m != null && (mine == null || m.mineId < mine.mineId))
                    {
                        owner = o;
                        mine = m;
                    }
                }
            }
            int searches = 0;
            string[] prices = Tables.Row("RefGeneral", "Key", "TD_SearchCost")["Value"].Split(';');
            if (mine != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue(DailyTDSearches, out searches);
            }
            if (mine == null || !Pay(conn, false, int.Parse(prices[System.Math.Min(searches, prices.Length - 1)])))
            {
                conn.Reply(packet, new c2g.S_GuildTD_SearchAtkMine.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            UseDaily(p, DailyTDSearches);
            p.tdRaidOwner = owner.id;
            p.tdRaidMine = mine.mineId;
            p.tdRaidDue = System.DateTime.Now.AddSeconds(TDRaidSeconds);
            conn.Reply(packet, new c2g.S_GuildTD_SearchAtkMine.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS, info = MineData(owner, mine, TDRaidSeconds), searchTimes = p.daily[DailyTDSearches] });
        }

        /// <summary> 12/21: the raid of the player's target, before its due time, with a TD fight left today (taken, 12/11). </summary>
        private void OnBeginTDRaid(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.C_GuildTD_BeginFight.data req = packet.GetPacketData<c2g.C_GuildTD_BeginFight.data>();
            if (p == null || req.cid != p.tdRaidOwner || req.mineId != p.tdRaidMine || System.DateTime.Now > p.tdRaidDue || TDActivity(p) <= 0)
            {
                conn.Reply(packet, new c2g.S_GuildTD_BeginFight.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            UseDaily(p, DailyTDRaids);
            p.tdRaidFight = nextFightId++;
            conn.Send(0x12, 0x11, new c2g.S_GuildTD_UpdateFightTimes.data { tdActivity = TDActivity(p) });
            conn.Reply(packet, new c2g.S_GuildTD_BeginFight.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS, fightID = p.tdRaidFight, cardHpList = new core.TDMineInfo.tdCardList() });
        }

        /// <summary> 12/22: the raid's result, recorded for the raider (an attack) and the mine's owner (a defence). </summary>
        private void OnCommitTDRaid(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.C_GuildTD_CommitFightResult.data req = packet.GetPacketData<c2g.C_GuildTD_CommitFightResult.data>();
            Player owner;
            if (p == null || req.fightID == 0 || req.fightID != p.tdRaidFight || !Store.players.TryGetValue(p.tdRaidOwner, out owner))
            {
                conn.Reply(packet, new c2g.S_GuildTD_CommitFightResult.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.tdRaidFight = 0;
            bool won = req.fightResult == core.ProtoEnum.FightResult.WIN;
            fightReviews[req.fightID] = req.fightReview;
            c2g.S_GuildTD_CommitFightResult.data reply = new c2g.S_GuildTD_CommitFightResult.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS };
            TDMine mine = owner.tdMines.FirstOrDefault(m => m.mineId == p.tdRaidMine);
            if (won && mine != null)
            {
                // The loot the raid map's preview shows: the mine's total (its OutputNumber, as MineData sends it) x
                // RefGeneral TD_RobGetRate x OutputNumber, both in ten-thousandths.
                Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", mine.refMineId.ToString());
                int output = Tables.Int(row, "OutputNumber", 0);
                int loot = (int)(output * (float)General("TD_RobGetRate", 0) / 10000f * output / 10000f);
                mine.robbed += loot;
                GiveMineOutput(conn, row, loot, reply.prize);
            }
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            p.tdRecords.Add(new core.SimpleFightReview.data { saveTime = now, fightId = req.fightID, result = req.fightResult, fightType = core.ProtoEnum.FightType.FT_ACTIVE, sideInfo = ArenaPlayer(owner, 0), ourInfo = ArenaPlayer(p, 0) });
            owner.tdRecords.Add(new core.SimpleFightReview.data { saveTime = now, fightId = req.fightID, result = won ? core.ProtoEnum.FightResult.LOST : core.ProtoEnum.FightResult.WIN, fightType = core.ProtoEnum.FightType.FT_PASSIVE, sideInfo = ArenaPlayer(p, 0), ourInfo = ArenaPlayer(owner, 0) });
            conn.Reply(packet, reply);
        }

        /// <summary> Gives an amount of a mine's output (by its RefTDMine Type: gold or experience dust), listed in prize. </summary>
        private static void GiveMineOutput(Connection conn, Dictionary<string, string> row, int amount, List<core.UniformItem.data> prize)
        {
            MineType type = (MineType)Tables.Int(row, "Type", 0);
            int item = type == MineType.MineType_Gold ? 1 : type == MineType.Crystal ? UniformExpDust : 0;
            if (item != 0 && amount > 0 && Grant(conn.player, conn, item, amount) != null)
            {
                prize.Add(new core.UniformItem.data { itemID = item, count = amount });
            }
        }

        /// <summary> 12/18: a mine of the player's whose mining has ended gives its output, less what raids took, and is gone. </summary>
        private void OnAcceptMinePrize(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.C_GuildTD_AcceptMinePrize.data req = packet.GetPacketData<c2g.C_GuildTD_AcceptMinePrize.data>();
            TDMine mine = p == null ? null : p.tdMines.FirstOrDefault(m => m.mineId == req.mineId && m.end <= System.DateTime.Now);
            c2g.S_GuildTD_AcceptMinePrize.data reply = new c2g.S_GuildTD_AcceptMinePrize.data { result = (int)core.ProtoEnum.GeneralErrorResult.kNotActive, mineId = req.mineId };
            if (mine != null)
            {
                Dictionary<string, string> row = Tables.Row("RefTDMine", "ID", mine.refMineId.ToString());
                p.tdMines.Remove(mine);
                GiveMineOutput(conn, row, Tables.Int(row, "OutputNumber", 0) - mine.robbed, reply.prize);
                reply.result = (int)core.ProtoEnum.GeneralErrorResult.Succeed_1;
            }
            conn.Reply(packet, reply);
        }
    }
}
