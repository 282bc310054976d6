// Stand-in for the game server: the guild beyond the list and the join request (Social.cs) — search,
// join requests answered, members and their jobs, the log, name, notice and badge, leaving and
// dissolving, the guild ranking, building donations, the guild's upgrade, the welfare box, worship
// and mercenaries; computed from RefGeneral, RefGuildJobInfo, RefGuildLevel, RefGuildBuildingLevel,
// RefWorshipCost and the guilds and players this server holds.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Guild
    {
        public List<core.GuildLogInfo.data> logs = new List<core.GuildLogInfo.data>();
        /// <summary> GuildBuildingType -> the building's RefGuildBuildingLevel row id and the donation gathered on that level. </summary>
        public Dictionary<int, int> buildingRef = new Dictionary<int, int>();
        public Dictionary<int, long> buildingDonate = new Dictionary<int, long>();
        /// <summary> Card sids garrisoned as guild mercenaries, with their owner and the time they came. </summary>
        public List<Mercenary> mercenaries = new List<Mercenary>();
    }

    public class Mercenary
    {
        public long cardSid;
        public long owner;
        public long since;
        public int hired;
        public int income;
        /// <summary> Gold its hire costs (settings: guildMercenaryPrice for each level of its card). </summary>
        public int price;
    }

    public partial class Player
    {
        /// <summary> Guild contribution to spend (PrizeType.GuildDonate) and all given to the guild. </summary>
        public int guildContribution;
        public long guildDonateTotal;
        /// <summary> What other members' worship left for the player: RefUniformItem id -> count. </summary>
        public Dictionary<int, int> worshipReward = new Dictionary<int, int>();
    }

    public partial class GameServerStub
    {
        // Daily counters of the guild beside the client's DailyRefresh_ValueType ones.
        private const int DailyGuildDonate = 5400;
        private const int DailyDonateGold = 5100;
        private const int DailyDonateCrystal = 5200;

        private void RegisterGuild()
        {
            On("GetGuildShortInfo", OnGetGuildShortInfo);
            On("GetMemberList", OnGetMemberList);
            On("GetGuildLogList", OnGetGuildLogList);
            On("DissoveGuild", OnDissoveGuild);
            On("LeaveGuild", OnLeaveGuild);
            On("GetJoinRequestList", OnGetJoinRequestList);
            On("AcceptRequest", OnAcceptRequest);
            On("ChgMemberJob", OnChgMemberJob);
            On("ChgGuildDesc", OnChgGuildDesc);
            On("ChgGuildIcon", OnChgGuildIcon);
            On("ChgGuildName", OnChgGuildName);
            On("QueryGuildRankList", OnQueryGuildRankList);
            On("GuildBuildingInfo", OnGuildBuildingInfo);
            On("GuildBuilding_Donate", OnGuildBuildingDonate);
            On("GuildBuildingDonateTimes", (c, p) => SendDonateTimes(c));
            On("GuildReceiveWelfare", OnGuildReceiveWelfare);
            On("GuildLvUp", OnGuildLvUp);
            On("GuildWorship", OnGuildWorship);
            On("GuildWorshipRewardInfo", OnGuildWorshipRewardInfo);
            On("ReceiveGuildWorshipReward", OnReceiveGuildWorshipReward);
            On("GuildMercenaryList", OnGuildMercenaryList);
            On("GuildMercenaryGarrison", OnGuildMercenaryGarrison);
            On("GuildMercenaryGarrisonReturn", OnGuildMercenaryGarrisonReturn);
            activityPanels["AT_GUILD_JOCKEY_CLUB"] = (c, row) => c.Send(0x0c, 0xe1, GuildRewardPanel(c.player, row));
            On("BuyGuildReward", OnBuyGuildReward);
        }

        // ---------------------------------------------------------------- tables

        /// <summary> The RefGuildJobInfo row of a job id (1 master, 2 elder, 3 member as shipped). </summary>
        private static Dictionary<string, string> JobRow(int job)
        {
            return Tables.Row("RefGuildJobInfo", "ID", job.ToString());
        }

        private static int JobId(string guildJob)
        {
            return Tables.Int(Tables.Row("RefGuildJobInfo", "GuildJob", guildJob), "ID", 0);
        }

        /// <summary> Whether the player's job in the guild has that RefGuildJobInfo right (a column set to 1). </summary>
        private static bool JobAllows(Guild g, Player p, string right)
        {
            int job;
            return g.members.TryGetValue(p.id, out job) && Tables.Int(JobRow(job), right, 0) != 0;
        }

        /// <summary> A line of the guild log: the RefLanguage text of the key (zhCN, as the client ships it) with the names put in. </summary>
        private void AddLog(Guild g, string key, params object[] args)
        {
            Dictionary<string, string> row = Tables.Row("RefLanguage", "ID", key);
            core.GuildLogInfo.data log = new core.GuildLogInfo.data
            {
                time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                log = row == null ? key : string.Format(row["zhCN"], args),
            };
            g.logs.Add(log);
            SendToGuild(g, 0x10, 0x14, new c2g.S_AddGuildLog.data { log = log });
        }

        private void SendToGuild(Guild g, int main, int sub, object body)
        {
            foreach (Connection c in OnlineConnections().Where(c => g.members.ContainsKey(c.player.id)))
            {
                c.Send(main, sub, body);
            }
        }

        private static Guild GuildOf(Player p)
        {
            Guild g;
            return p != null && Store.guilds.TryGetValue(p.guildSid, out g) ? g : null;
        }

        private static int MaxMembers(Guild g)
        {
            return Tables.Int(Tables.Row("RefGuildLevel", "Level", g.level.ToString()), "MaxMemberAmount", 0);
        }

        // ---------------------------------------------------------------- members

        private static core.GuildMemberInfo.data MemberInfo(Guild g, Player p)
        {
            int job;
            g.members.TryGetValue(p.id, out job);
            int joined;
            g.joinTime.TryGetValue(p.id, out joined);
            int today;
            p.daily.TryGetValue(DailyGuildDonate, out today);
            return new core.GuildMemberInfo.data
            {
                cid = p.id,
                name = p.name,
                icon = p.iconId,
                borderId = p.borderId,
                teamLevel = p.teamLevel,
                vipLevel = p.vipLevel,
                job = job,
                isOnline = p.online,
                lastOnlineTime = (int)p.lastLogin,
                todayDonate = p.dailyDay == DateTime.Today ? today : 0,
                recentDonate = p.guildDonateTotal,
                leftDonate = p.guildContribution,
                joinTime = joined,
            };
        }

        private static core.GuildJoinInfo.data JoinInfo(Guild g, Player p)
        {
            return new core.GuildJoinInfo.data
            {
                sid = g.sid,
                name = g.name,
                icon = g.icon,
                level = GuildLevel(g),
                desc = g.desc,
                memberCnt = g.members.Count,
                masterName = MasterName(g),
                hasRequest = p != null && g.requests.Contains(p.id),
            };
        }

        private void RefreshMember(Guild g, Player p)
        {
            SendToGuild(g, 0x10, 0x15, new c2g.S_RefreshMemberInfo.data { member = MemberInfo(g, p) });
        }

        /// <summary> A guild shop price taken from the member's guild contribution (leftDonate), told to the guild. </summary>
        private bool PayGuildContribution(Player p, int price)
        {
            Guild g = GuildOf(p);
            if (g == null || p.guildContribution < price)
            {
                return false;
            }
            p.guildContribution -= price;
            RefreshMember(g, p);
            return true;
        }

        /// <summary> A guild found by its name (10/02); an empty guild when none has it. </summary>
        private void OnGetGuildShortInfo(Connection conn, NetworkPacket packet)
        {
            string name = (packet.GetPacketData<c2g.C_GetGuildShortInfo.data>().name ?? string.Empty).Trim();
            Guild g = Store.guilds.Values.FirstOrDefault(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));
            conn.Reply(packet, new c2g.S_GetGuildShortInfo.data { guild = g == null ? new core.GuildJoinInfo.data() : JoinInfo(g, conn.player) });
        }

        private void OnGetMemberList(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_GetMemberList.data reply = new c2g.S_GetMemberList.data();
            if (g != null)
            {
                reply.memberList.AddRange(Players(g.members.Keys).Select(p => MemberInfo(g, p)));
            }
            conn.Reply(packet, reply);
        }

        private void OnGetGuildLogList(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_GetGuildLogList.data reply = new c2g.S_GetGuildLogList.data();
            if (g != null)
            {
                reply.logList.AddRange(g.logs);
            }
            conn.Reply(packet, reply);
        }

        private void OnGetJoinRequestList(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_GetJoinRequestList.data reply = new c2g.S_GetJoinRequestList.data();
            if (g != null && JobAllows(g, conn.player, "DealRequest"))
            {
                reply.requestList.AddRange(Players(g.requests).Select(RequestInfo));
            }
            conn.Reply(packet, reply);
        }

        private static core.GuildRequestInfo.data RequestInfo(Player p)
        {
            return new core.GuildRequestInfo.data { cid = p.id, name = p.name, icon = p.iconId, lv = p.teamLevel, vipLevel = p.vipLevel };
        }

        /// <summary> A join request told to the members online who may answer it (10/16). </summary>
        private void TellJoinRequest(Guild g, Player from)
        {
            foreach (Connection c in OnlineConnections().Where(c => g.members.ContainsKey(c.player.id) && JobAllows(g, c.player, "DealRequest")))
            {
                c.Send(0x10, 0x16, new c2g.S_AddJoinRequest.data { request = RequestInfo(from) });
            }
        }

        /// <summary>
        /// A join request answered (10/21) by a member whose job deals with requests: accepted, the
        /// player joins as a member (if the guild has room and the player no guild); either way the
        /// request goes (10/3a) and the player's other requests with it.
        /// </summary>
        private void OnAcceptRequest(Connection conn, NetworkPacket packet)
        {
            c2g.C_AcceptRequest.data req = packet.GetPacketData<c2g.C_AcceptRequest.data>();
            Guild g = GuildOf(conn.player);
            Player from;
            if (g == null || !JobAllows(g, conn.player, "DealRequest") || !g.requests.Contains(req.cid) || !Store.players.TryGetValue(req.cid, out from))
            {
                conn.Reply(packet, new c2g.S_AcceptRequest.data { result = core.ProtoEnum.GuildJoinResult.FAILURE_DOCUMENTTAKEN });
                return;
            }
            core.ProtoEnum.GuildJoinResult result = core.ProtoEnum.GuildJoinResult.SUCCESS;
            if (req.accept && from.guildSid != 0)
            {
                result = core.ProtoEnum.GuildJoinResult.FAILURE_ALREADYJOIN;
            }
            else if (req.accept && g.members.Count >= MaxMembers(g))
            {
                result = core.ProtoEnum.GuildJoinResult.FAILURE_DOCUMENTTAKEN;
            }
            foreach (Guild other in Store.guilds.Values.Where(x => x.requests.Contains(from.id) && (x == g || (req.accept && result == core.ProtoEnum.GuildJoinResult.SUCCESS))))
            {
                other.requests.Remove(from.id);
                foreach (Connection c in OnlineConnections().Where(c => other.members.ContainsKey(c.player.id)))
                {
                    c.Send(0x10, 0x3a, new c2g.S_DelJoinRequest.data { cid = from.id });
                }
            }
            if (!req.accept || result != core.ProtoEnum.GuildJoinResult.SUCCESS)
            {
                conn.Reply(packet, new c2g.S_AcceptRequest.data { result = result });
                return;
            }
            g.members[from.id] = JobId("Member");
            g.joinTime[from.id] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            from.guildSid = g.sid;
            Console.WriteLine("  " + from.name + " joins guild " + g.name);
            conn.Reply(packet, new c2g.S_AcceptRequest.data { result = result });
            RefreshMember(g, from);
            AddLog(g, "GuildLog_Join", from.name);
            Connection joined = ConnectionOf(from.id);
            if (joined != null)
            {
                SendGuildInfo(joined);
            }
        }

        /// <summary>
        /// A job given (10/22): 0 expels the member (the job's FireMember right, over a lower job),
        /// the master's job hands the guild over, elder (within its JobAmount) and member are given
        /// by the master. Members online see the change (10/15, or 10/17 for one expelled).
        /// </summary>
        private void OnChgMemberJob(Connection conn, NetworkPacket packet)
        {
            c2g.C_ChgMemberJob.data req = packet.GetPacketData<c2g.C_ChgMemberJob.data>();
            Player me = conn.player;
            Guild g = GuildOf(me);
            Player target;
            int myJob = 0, targetJob = 0;
            bool ok = g != null && req.cid != me.id && Store.players.TryGetValue(req.cid, out target)
                && g.members.TryGetValue(me.id, out myJob) && g.members.TryGetValue(req.cid, out targetJob);
            target = ok ? Store.players[req.cid] : null;
            int master = JobId("GuildMaster");
            if (ok && req.job == 0)
            {
                ok = JobAllows(g, me, "FireMember") && myJob < targetJob;
            }
            else if (ok)
            {
                int amount = Tables.Int(JobRow(req.job), "JobAmount", 0);
                ok = myJob == master && JobRow(req.job) != null
                    && (req.job == master || amount <= 0 || g.members.Values.Count(j => j == req.job) < amount);
            }
            if (!ok)
            {
                conn.Reply(packet, new c2g.S_ChgMemberJob.data { success = false });
                return;
            }
            if (req.job == 0)
            {
                SendToGuild(g, 0x10, 0x17, new c2g.S_DelMember.data { cid = target.id });
                g.members.Remove(target.id);
                g.joinTime.Remove(target.id);
                target.guildSid = 0;
                ReturnMercenaries(g, target);
                conn.Reply(packet, new c2g.S_ChgMemberJob.data { success = true });
                AddLog(g, "GuildLog_Expel", target.name, me.name);
                return;
            }
            g.members[target.id] = req.job;
            if (req.job == master)
            {
                g.members[me.id] = JobId("Member");
                g.masterId = target.id;
                RefreshMember(g, me);
            }
            RefreshMember(g, target);
            conn.Reply(packet, new c2g.S_ChgMemberJob.data { success = true });
            AddLog(g, "GuildLog_Job", target.name, Tables.Row("RefLanguage", "ID", JobRow(req.job)["JobName"]) == null ? JobRow(req.job)["JobName"] : Tables.Row("RefLanguage", "ID", JobRow(req.job)["JobName"])["zhCN"]);
        }

        /// <summary> A member who is not the master leaves (10/1b); the others see it (10/17). </summary>
        private void OnLeaveGuild(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Guild g = GuildOf(p);
            bool ok = g != null && g.masterId != p.id;
            if (ok)
            {
                SendToGuild(g, 0x10, 0x17, new c2g.S_DelMember.data { cid = p.id });
                g.members.Remove(p.id);
                g.joinTime.Remove(p.id);
                p.guildSid = 0;
                ReturnMercenaries(g, p);
                AddLog(g, "GuildLog_Leave", p.name);
            }
            conn.Reply(packet, new c2g.S_LeaveGuild.data { success = ok });
        }

        /// <summary> The master, as the last member, dissolves the guild (10/1a). </summary>
        private void OnDissoveGuild(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Guild g = GuildOf(p);
            bool ok = g != null && JobAllows(g, p, "DissoveGuild") && g.members.Count == 1;
            if (ok)
            {
                Store.guilds.Remove(g.sid);
                p.guildSid = 0;
            }
            conn.Reply(packet, new c2g.S_DissoveGuild.data { success = ok });
        }

        // ---------------------------------------------------------------- name, notice, badge, ranking

        /// <summary> A change of the guild by a job with the right: made, answered, then the guild anew to the members online. </summary>
        private void ChangeGuild(Connection conn, NetworkPacket packet, string right, bool valid, Action<Guild> change, Func<bool, object> reply)
        {
            Guild g = GuildOf(conn.player);
            bool ok = g != null && valid && JobAllows(g, conn.player, right);
            if (ok)
            {
                change(g);
            }
            conn.Reply(packet, reply(ok));
            if (ok)
            {
                SendGuildInfo(g);
            }
        }

        private void OnChgGuildDesc(Connection conn, NetworkPacket packet)
        {
            string desc = packet.GetPacketData<c2g.C_ChgGuildDesc.data>().desc ?? string.Empty;
            ChangeGuild(conn, packet, "ChangeNotice", desc.Length > 0, g => g.desc = desc, ok => new c2g.S_ChgGuildDesc.data { success = ok });
        }

        private void OnChgGuildIcon(Connection conn, NetworkPacket packet)
        {
            int icon = packet.GetPacketData<c2g.C_ChgGuildIcon.data>().icon;
            ChangeGuild(conn, packet, "ChangeIcon", true, g => g.icon = icon, ok => new c2g.S_ChgGuildIcon.data { success = ok });
        }

        /// <summary>
        /// A new name (10/2a) for ChangeGuildNameCost crystal; the client reads result 1 as done. A
        /// name another guild has, or too little crystal, answers the reason.
        /// </summary>
        private void OnChgGuildName(Connection conn, NetworkPacket packet)
        {
            string name = (packet.GetPacketData<c2g.C_ChgGuildName.data>().name ?? string.Empty).Trim();
            Guild g = GuildOf(conn.player);
            core.ProtoEnum.GeneralErrorResult result = (core.ProtoEnum.GeneralErrorResult)1;
            if (g == null || !JobAllows(g, conn.player, "ChangeGuildName") || name.Length == 0
                || Store.guilds.Values.Any(x => x != g && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase)))
            {
                result = core.ProtoEnum.GeneralErrorResult.kLowLevel;
            }
            else if (!Pay(conn, false, (int)General("ChangeGuildNameCost", 0)))
            {
                result = core.ProtoEnum.GeneralErrorResult.kNoPower;
            }
            if ((int)result == 1)
            {
                g.name = name;
            }
            conn.Reply(packet, new c2g.S_ChgGuildName.data { result = result });
            if ((int)result == 1)
            {
                SendGuildInfo(g);
            }
        }

        /// <summary> Guilds by level, then donation (10/3b); rank counts from 1. </summary>
        private void OnQueryGuildRankList(Connection conn, NetworkPacket packet)
        {
            c2g.S_QueryGuildRankList.data reply = new c2g.S_QueryGuildRankList.data();
            reply.guildList.AddRange(RankedGuilds().Select((g, i) => GuildInfo(g, i + 1)));
            conn.Reply(packet, reply);
        }

        private static List<Guild> RankedGuilds()
        {
            return Store.guilds.Values.OrderByDescending(x => x.level).ThenByDescending(x => x.donate).ThenBy(x => x.sid).ToList();
        }

        private core.GuildInfo.data GuildInfo(Guild g, int rank)
        {
            return new core.GuildInfo.data
            {
                sid = g.sid,
                serverId = settings.serverId,
                name = g.name,
                masterName = MasterName(g),
                desc = g.desc,
                icon = g.icon,
                level = GuildLevel(g),
                rank = rank,
                donate = g.donate,
                historyDonate = g.donate,
                memberCnt = g.members.Count,
            };
        }

        /// <summary> The player's guild and membership (10/13); a guild sid of 0 tells the client it has none. </summary>
        private void SendGuildInfo(Connection conn)
        {
            Player p = conn.player;
            Guild g = GuildOf(p);
            c2g.S_GetGuildInfo.data reply = new c2g.S_GetGuildInfo.data { guild = new core.GuildInfo.data { sid = 0 } };
            if (g != null)
            {
                reply.guild = GuildInfo(g, RankedGuilds().IndexOf(g) + 1);
                reply.member = MemberInfo(g, p);
            }
            conn.Send(0x10, 0x13, reply);
        }

        /// <summary> The guild anew to its members online, after a change all of them see. </summary>
        private void SendGuildInfo(Guild g)
        {
            foreach (Connection c in OnlineConnections().Where(c => g.members.ContainsKey(c.player.id)))
            {
                SendGuildInfo(c);
            }
        }

        // ---------------------------------------------------------------- buildings, donations, upgrade, welfare

        /// <summary> The RefGuildBuildingLevel rows of a GuildBuildingType, by level. </summary>
        private static List<Dictionary<string, string>> BuildingRows(int type)
        {
            return Tables.Rows("RefGuildBuildingLevel").Where(r => (int)Enum.Parse(typeof(GuildBuildingType), r["Type"]) == type)
                .OrderBy(r => Tables.Int(r, "Level", 0)).ToList();
        }

        private static IEnumerable<int> BuildingTypes()
        {
            return Tables.Rows("RefGuildBuildingLevel").Select(r => (int)Enum.Parse(typeof(GuildBuildingType), r["Type"])).Distinct();
        }

        private static core.GuildBuildingInfo.data BuildingInfo(Guild g, int type)
        {
            int refId;
            if (!g.buildingRef.TryGetValue(type, out refId))
            {
                refId = Tables.Int(BuildingRows(type).FirstOrDefault(), "ID", 0);
            }
            long donate;
            g.buildingDonate.TryGetValue(type, out donate);
            return new core.GuildBuildingInfo.data { buildingType = type, refId = refId, donate = donate };
        }

        private static core.BuildingDonateTimes.data DonateTimes(Player p, int type)
        {
            int gold, crystal;
            p.daily.TryGetValue(DailyDonateGold + type, out gold);
            p.daily.TryGetValue(DailyDonateCrystal + type, out crystal);
            return new core.BuildingDonateTimes.data { buildingType = type, donateGoldCount = gold, donateCrystalCount = crystal };
        }

        private void OnGuildBuildingInfo(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_GuildBuildingInfo.data reply = new c2g.S_GuildBuildingInfo.data { result = g == null ? core.ProtoEnum.GeneralErrorResult.kNotActive : core.ProtoEnum.GeneralErrorResult.SUCCEED };
            if (g != null)
            {
                reply.buildingList.AddRange(BuildingTypes().Select(t => BuildingInfo(g, t)));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The player's donations today to each building (12/02), asked for or after a donation. </summary>
        private static void SendDonateTimes(Connection conn)
        {
            c2g.S_GuildBuildingDonateTimes.data reply = new c2g.S_GuildBuildingDonateTimes.data();
            if (conn.player != null)
            {
                ResetDaily(conn.player);
                reply.timesList.AddRange(BuildingTypes().Select(t => DonateTimes(conn.player, t)));
            }
            conn.Send(0x12, 0x02, reply);
        }

        /// <summary>
        /// A donation to a building (12/01): DonateGoldNum gold or DonateCrystalNum crystal, within
        /// the day's DailyGoldDonateTimes / DailyCrystalDonateTimes, worth the amount over
        /// Gold2DonateRate / Crystal2DonateRate in points; or items (Equip), worth their RefUniformItem
        /// ConvertGuildDonate, within the day's LimitGainDonate points (4/02 ITEM_DONATE). The points go to the building (which
        /// rises a level at its UpgradeDonate), to the guild's donations and to the player's
        /// contribution (the member's row, 10/15); the members online get the guild anew.
        /// </summary>
        private void OnGuildBuildingDonate(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildBuilding_Donate.data req = packet.GetPacketData<c2g.C_GuildBuilding_Donate.data>();
            Player p = conn.player;
            Guild g = GuildOf(p);
            bool gold = req.donateType == (int)PrizeType.Gold;
            bool crystal = req.donateType == (int)PrizeType.Crystal;
            bool items = req.donateType == (int)PrizeType.Equip;
            int counter = items ? (int)DailyRefresh_ValueType.ITEM_DONATE : (gold ? DailyDonateGold : DailyDonateCrystal) + req.buildingType;
            int worth = req.items.Sum(i => Tables.Int(Tables.Row("RefUniformItem", "UniformID", i.itemID.ToString()), "ConvertGuildDonate", 0) * i.count);
            int done = 0;
            if (g != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue(counter, out done);
            }
            bool ok = g != null && BuildingRows(req.buildingType).Count > 0 && (items
                ? worth > 0 && done + worth <= General("LimitGainDonate", 0) && TakeDonated(conn, req.items)
                : (gold || crystal) && done < (int)General(gold ? "DailyGoldDonateTimes" : "DailyCrystalDonateTimes", 0)
                    && Pay(conn, gold, (int)General(gold ? "DonateGoldNum" : "DonateCrystalNum", 0)));
            if (!ok)
            {
                conn.Reply(packet, new c2g.S_GuildBuilding_Donate.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.daily[counter] = done + (items ? worth : 1);
            if (items)
            {
                conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = counter, value = done + worth } });
            }
            int points = items ? worth : (int)Math.Round(General(gold ? "DonateGoldNum" : "DonateCrystalNum", 0) / General(gold ? "Gold2DonateRate" : "Crystal2DonateRate", 1));
            long donate;
            g.buildingDonate.TryGetValue(req.buildingType, out donate);
            donate += points;
            core.GuildBuildingInfo.data building = BuildingInfo(g, req.buildingType);
            List<Dictionary<string, string>> rows = BuildingRows(req.buildingType);
            int index = rows.FindIndex(r => Tables.Int(r, "ID", 0) == building.refId);
            while (index + 1 < rows.Count && donate >= Tables.Int(rows[index], "UpgradeDonate", int.MaxValue))
            {
                donate -= Tables.Int(rows[index], "UpgradeDonate", 0);
                index++;
            }
            g.buildingRef[req.buildingType] = Tables.Int(rows[index], "ID", 0);
            g.buildingDonate[req.buildingType] = donate;
            g.donate += points;
            int today;
            p.daily.TryGetValue(DailyGuildDonate, out today);
            p.daily[DailyGuildDonate] = today + points;
            p.guildDonateTotal += points;
            p.guildContribution += points;
            conn.Reply(packet, new c2g.S_GuildBuilding_Donate.data
            {
                result = core.ProtoEnum.GeneralErrorResult.SUCCEED,
                donate = points,
                building = BuildingInfo(g, req.buildingType),
                donateTimes = DonateTimes(p, req.buildingType),
            });
            SendDonateTimes(conn);
            RefreshMember(g, p);
            SendGuildInfo(g);
            AddLog(g, "GuildLog_Donate", p.name, points);
        }

        /// <summary> Takes donated runes (8/66) and equipment no card wears (8/4b), by their RefUniformItem; false, taking none, when one is short. </summary>
        private static bool TakeDonated(Connection conn, List<core.UniformItem.data> items)
        {
            Player p = conn.player;
            Func<core.UniformItem.data, Dictionary<string, string>> row = i => Tables.Row("RefUniformItem", "UniformID", i.itemID.ToString()) ?? new Dictionary<string, string> { { "ItemType", string.Empty } };
            Func<core.UniformItem.data, List<Equip>> spare = i => p.equips.Where(e => e.cardSid == 0 && e.refId == Tables.Int(row(i), "ItemID", 0)).Take(i.count).ToList();
            int have;
            if (!items.All(i => i.count > 0 && (row(i)["ItemType"] == "Rune" ? p.runes.TryGetValue(Tables.Int(row(i), "ItemID", 0), out have) && have >= i.count
                : row(i)["ItemType"] == "Equip" && spare(i).Count == i.count)))
            {
                return false;
            }
            foreach (core.UniformItem.data i in items)
            {
                int id = Tables.Int(row(i), "ItemID", 0);
                if (row(i)["ItemType"] == "Rune")
                {
                    Take(p.runes, id, i.count);
                    conn.Send(0x08, 0x66, new c2g.S_DelRune.data { runeId = id, count = i.count });
                    continue;
                }
                foreach (Equip e in spare(i))
                {
                    p.equips.Remove(e);
                    conn.Send(0x08, 0x4b, new c2g.S_DelEquip.data { sId = e.sid });
                }
            }
            return true;
        }

        /// <summary>
        /// The guild rises a level (4a/02) when its donations reach the level's UpgradeValue
        /// (RefGuildLevel), by a job with the UpgradeGuild right; members online get the guild anew.
        /// </summary>
        private void OnGuildLvUp(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            Dictionary<string, string> row = g == null ? null : Tables.Row("RefGuildLevel", "Level", g.level.ToString());
            Dictionary<string, string> next = g == null ? null : Tables.Row("RefGuildLevel", "Level", (g.level + 1).ToString());
            core.ProtoEnum.GuildUpgradeResult result = core.ProtoEnum.GuildUpgradeResult.GUR_Succ;
            if (g == null || row == null)
            {
                result = core.ProtoEnum.GuildUpgradeResult.GUR_Invalid;
            }
            else if (!JobAllows(g, conn.player, "UpgradeGuild"))
            {
                result = core.ProtoEnum.GuildUpgradeResult.GUR_NonLeaderUpgradeAndDestroy;
            }
            else if (next == null)
            {
                result = core.ProtoEnum.GuildUpgradeResult.GUR_HighestLevel;
            }
            else if (g.donate < Tables.Int(row, "UpgradeValue", 0))
            {
                result = core.ProtoEnum.GuildUpgradeResult.GUR_NonDonate;
            }
            if (result == core.ProtoEnum.GuildUpgradeResult.GUR_Succ)
            {
                g.level++;
            }
            conn.Reply(packet, new c2g.S_GuildLvUp.data { result = result });
            if (result == core.ProtoEnum.GuildUpgradeResult.GUR_Succ)
            {
                AddLog(g, "GuildLog_Upgrade", g.level);
                SendGuildInfo(g);
            }
        }

        /// <summary>
        /// The welfare box (12/03): within WelfarePrizeRecieveTimes a day, the RewardID of the gift
        /// house's level (RefGuildBuildingLevel, the Present building) is given; the day's count is
        /// pushed (04/02).
        /// </summary>
        private void OnGuildReceiveWelfare(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Guild g = GuildOf(p);
            int key = (int)DailyRefresh_ValueType.DRVT_GUILD_SALARY_TIMES;
            int taken = 0;
            if (g != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue(key, out taken);
            }
            Dictionary<string, string> row = g == null ? null : Tables.Row("RefGuildBuildingLevel", "ID", BuildingInfo(g, (int)GuildBuildingType.Present).refId.ToString());
            int rewardId = Tables.Int(row, "RewardID", 0);
            if (g == null || taken >= (int)General("WelfarePrizeRecieveTimes", 0) || rewardId == 0)
            {
                conn.Reply(packet, new c2g.S_GuildReceiveWelfare.data { result = core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes });
                return;
            }
            GiveReward(conn, rewardId);
            SetDaily(conn, key, taken + 1);
            c2g.S_GuildReceiveWelfare.data reply = new c2g.S_GuildReceiveWelfare.data { result = core.ProtoEnum.GeneralErrorResult.SUCCEED };
            reply.items.AddRange(PrizeItems(rewardId));
            conn.Reply(packet, reply);
        }

        /// <summary> Sets a day's counter and pushes it (04/02). </summary>
        private static void SetDaily(Connection conn, int key, int value)
        {
            conn.player.daily[key] = value;
            conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = key, value = value } });
        }

        // ---------------------------------------------------------------- worship

        /// <summary>
        /// Worship of a member (4a/03) of the RefWorshipCost row of the type: within the VIP level's
        /// WorshipTimes a day, from MinVipLevel, paying Money gold or Crystal; the worshipper gets
        /// RewardActivity stamina, the member the RewardList ("Type:count;...") to take later.
        /// </summary>
        private void OnGuildWorship(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildWorship.data req = packet.GetPacketData<c2g.C_GuildWorship.data>();
            Player p = conn.player;
            Guild g = GuildOf(p);
            Dictionary<string, string> cost = Tables.Row("RefWorshipCost", "ID", req.type.ToString());
            int key = (int)DailyRefresh_ValueType.DRVT_WORSHIP_TIMES;
            int times = 0;
            if (p != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue(key, out times);
            }
            Player target;
            core.ProtoEnum.GuildWorshipResult reason = core.ProtoEnum.GuildWorshipResult.GWR_Succ;
            if (g == null || cost == null || req.cid == p.id || !g.members.ContainsKey(req.cid) || !Store.players.TryGetValue(req.cid, out target))
            {
                reason = core.ProtoEnum.GuildWorshipResult.GWR_NoMember;
            }
            else if (times >= Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "WorshipTimes", 0))
            {
                reason = core.ProtoEnum.GuildWorshipResult.GWR_NoWorshipTimes;
            }
            else if (p.vipLevel < Tables.Int(cost, "MinVipLevel", 0))
            {
                reason = core.ProtoEnum.GuildWorshipResult.GWR_VipLvLock;
            }
            else if (!Pay(conn, Tables.Int(cost, "Money", 0) > 0, Math.Max(Tables.Int(cost, "Money", 0), Tables.Int(cost, "Crystal", 0))))
            {
                reason = Tables.Int(cost, "Money", 0) > 0 ? core.ProtoEnum.GuildWorshipResult.GWR_NoMoney : core.ProtoEnum.GuildWorshipResult.GWR_NoGold;
            }
            if (reason != core.ProtoEnum.GuildWorshipResult.GWR_Succ)
            {
                conn.Reply(packet, new c2g.S_GuildWorship.data { reason = reason });
                return;
            }
            target = Store.players[req.cid];
            SetDaily(conn, key, times + 1);
            p.activity += Tables.Int(cost, "RewardActivity", 0);
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
            foreach (string part in cost["RewardList"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split(':');
                Dictionary<string, string> item = Tables.Row("RefUniformItem", "ItemType", kv[0].Trim());
                int id = Tables.Int(item, "UniformID", 0), have;
                target.worshipReward.TryGetValue(id, out have);
                target.worshipReward[id] = have + int.Parse(kv[1]);
            }
            conn.Reply(packet, new c2g.S_GuildWorship.data { reason = reason });
        }

        private void OnGuildWorshipRewardInfo(Connection conn, NetworkPacket packet)
        {
            c2g.S_GuildWorshipRewardInfo.data reply = new c2g.S_GuildWorshipRewardInfo.data();
            if (conn.player != null)
            {
                reply.items.AddRange(conn.player.worshipReward.Select(kv => new core.UniformItem.data { itemID = kv.Key, count = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> What worship left for the player is given (gold, crystal or items). </summary>
        private void OnReceiveGuildWorshipReward(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            bool ok = p != null && p.worshipReward.Count > 0;
            if (ok)
            {
                foreach (KeyValuePair<int, int> kv in p.worshipReward)
                {
                    GiveItem(conn, kv.Key, kv.Value);
                }
                p.worshipReward.Clear();
            }
            conn.Reply(packet, new c2g.S_ReceiveGuildWorshipReward.data { succ = ok });
        }

        // ---------------------------------------------------------------- mercenaries

        private static core.MercenaryCardInfo.data MercenaryInfo(Mercenary m)
        {
            Player owner = Store.players[m.owner];
            Card card = owner.cards.First(c => c.sid == m.cardSid);
            return new core.MercenaryCardInfo.data
            {
                cardSid = card.sid,
                refId = card.cardId,
                cid = owner.id,
                playerName = owner.name,
                level = card.level,
                quality = card.quality,
                starLevel = card.starLevel,
                garrPastTime = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - m.since),
                income = m.income,
                hired = m.hired,
                price = m.price,
            };
        }

        private void OnGuildMercenaryList(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_GuildMercenaryList.data reply = new c2g.S_GuildMercenaryList.data();
            if (g != null)
            {
                reply.cards.AddRange(g.mercenaries.Select(MercenaryInfo));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A card of the player's garrisoned as a guild mercenary (11/31), within the VIP level's
        /// GarrisonCardNum; the members online see it (11/33) before the answer.
        /// </summary>
        private void OnGuildMercenaryGarrison(Connection conn, NetworkPacket packet)
        {
            long sid = packet.GetPacketData<c2g.C_GuildMercenaryGarrison.data>().sid;
            Player p = conn.player;
            Guild g = GuildOf(p);
            bool ok = g != null && p.cards.Any(c => c.sid == sid) && !g.mercenaries.Any(m => m.cardSid == sid)
                && g.mercenaries.Count(m => m.owner == p.id) < Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "GarrisonCardNum", 0);
            if (ok)
            {
                Mercenary m = new Mercenary { cardSid = sid, owner = p.id, since = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), price = p.cards.First(c => c.sid == sid).level * settings.guildMercenaryPrice };
                g.mercenaries.Add(m);
                SendToGuild(g, 0x11, 0x33, new c2g.S_GuildMercenaryCardAddOrUpdate.data { card = MercenaryInfo(m) });
            }
            conn.Reply(packet, new c2g.S_GuildMercenaryGarrison.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUC : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }

        /// <summary>
        /// A mercenary called back (11/32) after MinReturnTime seconds: the owner gets the gold its
        /// hires earned (the tables give no pay for the time garrisoned).
        /// </summary>
        private void OnGuildMercenaryGarrisonReturn(Connection conn, NetworkPacket packet)
        {
            long sid = packet.GetPacketData<c2g.C_GuildMercenaryGarrisonReturn.data>().sid;
            Player p = conn.player;
            Guild g = GuildOf(p);
            Mercenary m = g == null ? null : g.mercenaries.FirstOrDefault(x => x.cardSid == sid && x.owner == p.id);
            if (m == null || DateTimeOffset.UtcNow.ToUnixTimeSeconds() - m.since < (long)General("MinReturnTime", 0))
            {
                conn.Reply(packet, new c2g.S_GuildMercenaryGarrisonReturn.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            g.mercenaries.Remove(m);
            SendToGuild(g, 0x11, 0x34, new c2g.S_GuildMercenaryCardRemove.data { cardSid = sid });
            GiveItem(conn, 1, m.income);
            conn.Reply(packet, new c2g.S_GuildMercenaryGarrisonReturn.data { result = core.ProtoEnum.GeneralErrorResult.SUC, incomeHire = m.income });
        }

        /// <summary> A member who goes takes the mercenaries along. </summary>
        private void ReturnMercenaries(Guild g, Player p)
        {
            foreach (Mercenary m in g.mercenaries.Where(x => x.owner == p.id).ToList())
            {
                g.mercenaries.Remove(m);
                SendToGuild(g, 0x11, 0x34, new c2g.S_GuildMercenaryCardRemove.data { cardSid = m.cardSid });
            }
        }

        // ---------------------------------------------------------------- the guild gift

        /// <summary>
        /// The guild gift (the RefActivity row of type AT_GUILD_JOCKEY_CLUB): gift i from VIP level
        /// Stages[i] for Price[i] crystal, its prize Rewards[i]; a member of a guild buys them in turn,
        /// the next one on sale once the one before is bought (0c/e1).
        /// </summary>
        private static c2g.S_GuildRewardPanel.data GuildRewardPanel(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            List<int> vips = Ints(row, "Stages"), rewards = Ints(row, "Rewards"), prices = Ints(row, "Price");
            c2g.S_GuildRewardPanel.data panel = new c2g.S_GuildRewardPanel.data { info = new core.GuildRewardActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row) } };
            int next = Claimed(p, id).Count;
            for (int i = 0; i < rewards.Count; i++)
            {
                core.GuildRewardGift.data gift = new core.GuildRewardGift.data
                {
                    id = id,
                    stage = i + 1,
                    name = row["Title"] + "_" + (i + 1),
                    price = i < prices.Count ? prices[i] : 0,
                    vip = i < vips.Count ? vips[i] : 0,
                    status = (int)(i < next ? FetchStatus.Fetched : i == next && p.guildSid != 0 ? FetchStatus.FS_CAN_FETCH : FetchStatus.FS_CAN_ACCEPT),
                };
                gift.itemList.AddRange(PrizeItems(rewards[i]));
                panel.giftList.Add(gift);
            }
            return panel;
        }

        /// <summary> The gift on sale bought (0c/e2): its VIP level and crystal checked, its prize given; the panel follows. </summary>
        private void OnBuyGuildReward(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "AT_GUILD_JOCKEY_CLUB");
            core.GuildRewardGift.data gift = row == null ? null : GuildRewardPanel(conn.player, row).giftList.FirstOrDefault(g => g.status == (int)FetchStatus.FS_CAN_FETCH);
            if (gift != null && conn.player.vipLevel >= gift.vip && Pay(conn, false, gift.price))
            {
                Claimed(conn.player, gift.id).Add(gift.stage);
                GiveReward(conn, Ints(row, "Rewards")[gift.stage - 1]);
                conn.Send(0x0c, 0xe1, GuildRewardPanel(conn.player, row));
            }
            conn.Reply(packet, new c2g.C_BuyGuildReward.data());
        }
    }
}
