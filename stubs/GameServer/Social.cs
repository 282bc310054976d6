// Stand-in for the game server: friends (main 0x44) and guilds (main 0x10), kept between the
// players of this server in memory; another player's team (06/34) and friendly duels left (05/36);
// the top three of the arena, guild, honor arena and ladder rankings shown as statues and the comments written on them (0x17); the
// player's call-friend code (02/2b), used by a new role (49/01), and its prizes (02/2d).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterSocial()
        {
            On("FriendList", OnFriendList);
            On("FriendRequestList", OnFriendRequestList);
            On("RequireRecommendedList", OnRequireRecommendedList);
            On("RequestAddFriend", OnRequestAddFriend);
            On("ResponseAddFriend", OnResponseAddFriend);
            On("DelFriend", OnDelFriend);
            On("DelFriendRequest", OnDelFriendRequest);
            On("AddToBlacklist", OnAddToBlacklist);
            On("DelFromBlacklist", OnDelFromBlacklist);
            On("GiveFriendshipTo", OnGiveFriendshipTo);
            On("ReceiveActivity", OnReceiveActivity);
            On("ReceiveAllActivity", OnReceiveAllActivity);
            On("GetGuildInfo", OnGetGuildInfo);
            On("GetGuildListShortInfo", OnGetGuildListShortInfo);
            On("CreateGuild", OnCreateGuild);
            On("RequestJoinGuild", OnRequestJoinGuild);
            On("QueryArenaTeamInfo", OnQueryArenaTeamInfo);
            On("FriendFightNum", OnFriendFightNum);
            On("QueryStatueList", OnQueryStatueList);
            On("QueryStatueNoteList", OnQueryStatueNoteList);
            On("WriteStatueNote", OnWriteStatueNote);
            On("VoteStatue", OnVoteStatue);
            On("AgreeStatueNote", OnAgreeStatueNote);
            On("EntertainCode", OnEntertainCode);
            On("UseEntertainCode", OnUseEntertainCode);
            On("AcceptEntertainPrize", OnAcceptEntertainPrize);
        }

        // ---------------------------------------------------------------- friends

        private static core.FriendInfo.data FriendInfo(Player p)
        {
            return new core.FriendInfo.data { cid = p.id, name = p.name, teamLevel = p.teamLevel, addTime = (int)p.createTime };
        }

        /// <summary> A friend as the viewer sees it: whether a gift can go to it today, whether its gift waits. </summary>
        private static core.FriendInfo.data FriendInfo(Player viewer, Player p)
        {
            ResetDaily(viewer);
            core.FriendInfo.data info = FriendInfo(p);
            info.sendEnable = !viewer.giftsSent.Contains(p.id);
            info.recvEnable = viewer.giftsWaiting.Contains(p.id);
            return info;
        }

        private static IEnumerable<Player> Players(IEnumerable<long> ids)
        {
            foreach (long id in ids)
            {
                Player p;
                if (Store.players.TryGetValue(id, out p))
                {
                    yield return p;
                }
            }
        }

        private Connection ConnectionOf(long playerId)
        {
            return OnlineConnections().FirstOrDefault(c => c.player.id == playerId);
        }

        private void OnFriendList(Connection conn, NetworkPacket packet)
        {
            c2g.S_FriendList.data reply = new c2g.S_FriendList.data();
            if (conn.player != null)
            {
                reply.friendList.AddRange(Players(conn.player.friends).Select(f => FriendInfo(conn.player, f)));
                reply.blackList.AddRange(Players(conn.player.blacklist).Select(FriendInfo));
                reply.todayActivity = FriendActivityToday(conn.player);
                reply.todayTotalSend = conn.player.giftsSent.Count;
            }
            conn.Reply(packet, reply);
        }

        private void OnFriendRequestList(Connection conn, NetworkPacket packet)
        {
            c2g.S_FriendRequestList.data reply = new c2g.S_FriendRequestList.data();
            if (conn.player != null)
            {
                reply.reqList.AddRange(Players(conn.player.friendRequests).Select(FriendInfo));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Up to ten other players of this server, nearest in team level first, who are not yet friends. </summary>
        private static IEnumerable<Player> Recommended(Player me)
        {
            return Store.players.Values
                .Where(x => x.id != me.id && x.serverId == me.serverId && !me.friends.Contains(x.id) && !me.blacklist.Contains(x.id))
                .OrderBy(x => Math.Abs(x.teamLevel - me.teamLevel)).ThenByDescending(x => x.online)
                .Take(10);
        }

        private void OnRequireRecommendedList(Connection conn, NetworkPacket packet)
        {
            Player me = conn.player;
            c2g.S_RefreshRecommendedFriends.data reply = new c2g.S_RefreshRecommendedFriends.data();
            if (me != null)
            {
                reply.recommendedList.AddRange(Recommended(me).Select(FriendInfo));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A friend request by name: the addressee gets it (44/09) now or in the request list. </summary>
        private void OnRequestAddFriend(Connection conn, NetworkPacket packet)
        {
            c2g.C_RequestAddFriend.data req = packet.GetPacketData<c2g.C_RequestAddFriend.data>();
            Player me = conn.player;
            Player to = Store.FindPlayerByName((req.name ?? string.Empty).Trim());
            if (me == null || to == null || to == me || me.friends.Contains(to.id) || to.blacklist.Contains(me.id))
            {
                // Nobody of that name (or already a friend): the client's message for it.
                conn.Send(0x01, 0x04, new c2g.S_SystemMessage.data { key = to == null ? "NoSuchUser" : "Existed" });
                return;
            }
            if (!to.friendRequests.Contains(me.id))
            {
                to.friendRequests.Add(me.id);
                Connection other = ConnectionOf(to.id);
                if (other != null)
                {
                    other.Send(0x44, 0x09, new c2g.S_AddFriendRequstInfo.data { info = FriendInfo(me) });
                }
            }
            conn.Reply(packet, new c2g.S_RequestAddFriend.data { name = to.name });
        }

        /// <summary> An answer to a friend request (result 0: accepted, as FriendMgr sends it): both become friends (44/08) and the request goes (44/0c). </summary>
        private void OnResponseAddFriend(Connection conn, NetworkPacket packet)
        {
            c2g.C_ResponseAddFriend.data req = packet.GetPacketData<c2g.C_ResponseAddFriend.data>();
            Player me = conn.player;
            Player from;
            if (me == null || !me.friendRequests.Contains(req.cid) || !Store.players.TryGetValue(req.cid, out from))
            {
                return;
            }
            me.friendRequests.Remove(req.cid);
            conn.Send(0x44, 0x0c, new c2g.S_DelFriendRequestInfo.data { cid = req.cid });
            if (req.result == 0)
            {
                if (!me.friends.Contains(from.id))
                {
                    me.friends.Add(from.id);
                }
                if (!from.friends.Contains(me.id))
                {
                    from.friends.Add(me.id);
                }
                conn.Send(0x44, 0x08, new c2g.S_AddFriendInfo.data { info = FriendInfo(me, from) });
                Connection other = ConnectionOf(from.id);
                if (other != null)
                {
                    other.Send(0x44, 0x08, new c2g.S_AddFriendInfo.data { info = FriendInfo(from, me) });
                }
            }
        }

        private void OnDelFriend(Connection conn, NetworkPacket packet)
        {
            c2g.C_DelFriend.data req = packet.GetPacketData<c2g.C_DelFriend.data>();
            Player me = conn.player;
            Player other;
            if (me == null || !me.friends.Remove(req.cid))
            {
                return;
            }
            conn.Send(0x44, 0x0b, new c2g.S_DelFriendInfo.data { cid = req.cid });
            if (Store.players.TryGetValue(req.cid, out other) && other.friends.Remove(me.id))
            {
                Connection c = ConnectionOf(other.id);
                if (c != null)
                {
                    c.Send(0x44, 0x0b, new c2g.S_DelFriendInfo.data { cid = me.id });
                }
            }
        }

        private void OnDelFriendRequest(Connection conn, NetworkPacket packet)
        {
            c2g.C_DelFriendRequest.data req = packet.GetPacketData<c2g.C_DelFriendRequest.data>();
            if (conn.player != null && conn.player.friendRequests.Remove(req.cid))
            {
                conn.Send(0x44, 0x0c, new c2g.S_DelFriendRequestInfo.data { cid = req.cid });
            }
        }

        /// <summary> A player put on the black list by name (44/07): no longer a friend, its lines and requests kept out. </summary>
        private void OnAddToBlacklist(Connection conn, NetworkPacket packet)
        {
            Player me = conn.player;
            Player to = Store.FindPlayerByName((packet.GetPacketData<c2g.C_AddToBlacklist.data>().name ?? string.Empty).Trim());
            if (to == null || to == me)
            {
                conn.Send(0x01, 0x04, new c2g.S_SystemMessage.data { key = "NoSuchUser" });
                return;
            }
            me.friends.Remove(to.id);
            if (!me.blacklist.Contains(to.id))
            {
                me.blacklist.Add(to.id);
            }
            conn.Reply(packet, new c2g.S_AddBlackFriendInfo.data { info = FriendInfo(to) });
        }

        private void OnDelFromBlacklist(Connection conn, NetworkPacket packet)
        {
            long cid = packet.GetPacketData<c2g.C_DelFromBlacklist.data>().cid;
            if (conn.player.blacklist.Remove(cid))
            {
                conn.Reply(packet, new c2g.S_DelBlackFriendInfo.data { cid = cid });
            }
        }

        // ---------------------------------------------------------------- friendship energy

        private const int DailyFriendActivity = 6301;

        /// <summary> Energy received from friends' gifts today. </summary>
        private static int FriendActivityToday(Player p)
        {
            int received;
            p.daily.TryGetValue(DailyFriendActivity, out received);
            return received;
        }

        /// <summary> The day's gifts sent and energy received (44/0e). </summary>
        private static void SendGiftInfo(Connection conn)
        {
            conn.Send(0x44, 0x0e, new c2g.S_UpdateFriendSendGiftInfo.data { todayTotalSend = conn.player.giftsSent.Count, todayActivity = FriendActivityToday(conn.player) });
        }

        /// <summary>
        /// A gift of energy to each friend named (44/0e), once a friend a day, within the VIP level's DailyGiveGiftTimesLimit:
        /// it waits for the friend, told at once if online (44/0d).
        /// </summary>
        private void OnGiveFriendshipTo(Connection conn, NetworkPacket packet)
        {
            Player me = conn.player;
            ResetDaily(me);
            foreach (Player to in Players(packet.GetPacketData<c2g.C_GiveFriendshipTo.data>().cids).ToList())
            {
                if (!me.friends.Contains(to.id) || me.giftsSent.Contains(to.id) || me.giftsSent.Count >= Tables.Int(VipRow(me), "DailyGiveGiftTimesLimit", 0))
                {
                    continue;
                }
                me.giftsSent.Add(to.id);
                ResetDaily(to);
                to.giftsWaiting.Add(me.id);
                conn.Send(0x44, 0x0d, new c2g.S_UpdateFriendInfo.data { info = FriendInfo(me, to) });
                Connection other = ConnectionOf(to.id);
                if (other != null)
                {
                    other.Send(0x44, 0x0d, new c2g.S_UpdateFriendInfo.data { info = FriendInfo(to, me) });
                }
            }
            SendGiftInfo(conn);
        }

        /// <summary>
        /// Takes the waiting gifts of these friends: RefFactor DailyFriendSendActivityAmount energy each, up to the VIP level's
        /// DailyReceiveActivityLimit a day; returns the energy given.
        /// </summary>
        private static int ReceiveGifts(Connection conn, IEnumerable<long> from)
        {
            Player p = conn.player;
            ResetDaily(p);
            int amount = Tables.Int(Tables.Row("RefFactor", "ID", "DailyFriendSendActivityAmount"), "Value", 0);
            int given = 0;
            foreach (long cid in from.Where(p.giftsWaiting.Contains).ToList())
            {
                int gift = Math.Min(amount, Tables.Int(VipRow(p), "DailyReceiveActivityLimit", 0) - FriendActivityToday(p));
                if (gift <= 0)
                {
                    break;
                }
                p.giftsWaiting.Remove(cid);
                p.daily[DailyFriendActivity] = FriendActivityToday(p) + gift;
                given += gift;
                Player friend;
                if (Store.players.TryGetValue(cid, out friend))
                {
                    conn.Send(0x44, 0x0d, new c2g.S_UpdateFriendInfo.data { info = FriendInfo(p, friend) });
                }
            }
            if (given > 0)
            {
                Grant(p, conn, 5, given);
            }
            return given;
        }

        private void OnReceiveActivity(Connection conn, NetworkPacket packet)
        {
            bool success = ReceiveGifts(conn, new[] { packet.GetPacketData<c2g.C_ReceiveActivity.data>().cid }) > 0;
            conn.Reply(packet, new c2g.S_ReceiveFriendGift.data { success = success });
            SendGiftInfo(conn);
        }

        private void OnReceiveAllActivity(Connection conn, NetworkPacket packet)
        {
            int given = ReceiveGifts(conn, conn.player.giftsWaiting);
            conn.Reply(packet, new c2g.S_ReceiveAllFriendGift.data { success = given > 0, receiveActivity = given });
            SendGiftInfo(conn);
        }

        // ---------------------------------------------------------------- guilds

        /// <summary> The guild's level (RefGuildLevel), raised by its upgrade (Guild.cs). </summary>
        private static int GuildLevel(Guild g)
        {
            return g.level;
        }

        private static string MasterName(Guild g)
        {
            Player master;
            return Store.players.TryGetValue(g.masterId, out master) ? master.name : string.Empty;
        }

        /// <summary> The player's guild (16/19); a guild sid of 0 tells the client it has none. </summary>
        private void OnGetGuildInfo(Connection conn, NetworkPacket packet)
        {
            SendGuildInfo(conn);
        }

        private void OnGetGuildListShortInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_GetGuildListShortInfo.data reply = new c2g.S_GetGuildListShortInfo.data();
            reply.guildList.AddRange(Store.guilds.Values.OrderByDescending(x => x.donate).ThenBy(x => x.sid).Select(g => JoinInfo(g, p)));
            conn.Reply(packet, reply);
        }

        /// <summary> A new guild with the player as master for CreateGuildCost gold; refused when the name is taken, the player has a guild or too little gold. </summary>
        private void OnCreateGuild(Connection conn, NetworkPacket packet)
        {
            c2g.C_CreateGuild.data req = packet.GetPacketData<c2g.C_CreateGuild.data>();
            Player p = conn.player;
            string name = (req.name ?? string.Empty).Trim();
            bool ok = p != null && p.guildSid == 0 && name.Length > 0
                && !Store.guilds.Values.Any(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase))
                && Pay(conn, true, (int)General("CreateGuildCost", 0));
            if (ok)
            {
                Guild g = Store.AddGuild(p, name, req.icon);
                Console.WriteLine("  guild " + g.sid + " " + name + " created by " + p.name);
                AddLog(g, "GuildLog_Create", p.name);
            }
            conn.Reply(packet, new c2g.S_CreateGuild.data { reason = ok ? core.ProtoEnum.GuildCreateResult.SUCCESS : core.ProtoEnum.GuildCreateResult.FAILURE_DOCUMENTTAKEN });
        }

        /// <summary> A join request, kept for the guild's master (told at once if online); refused to a player who has a guild. </summary>
        private void OnRequestJoinGuild(Connection conn, NetworkPacket packet)
        {
            c2g.C_RequestJoinGuild.data req = packet.GetPacketData<c2g.C_RequestJoinGuild.data>();
            Player p = conn.player;
            Guild g;
            core.ProtoEnum.GuildJoinResult result;
            if (p == null || !Store.guilds.TryGetValue(req.guildID, out g))
            {
                result = core.ProtoEnum.GuildJoinResult.FAILURE_DOCUMENTTAKEN;
            }
            else if (p.guildSid != 0)
            {
                result = core.ProtoEnum.GuildJoinResult.FAILURE_ALREADYJOIN;
            }
            else
            {
                if (!g.requests.Contains(p.id))
                {
                    g.requests.Add(p.id);
                    TellJoinRequest(g, p);
                }
                result = core.ProtoEnum.GuildJoinResult.SUCCESS;
            }
            conn.Reply(packet, new c2g.S_RequestJoinGuild.data { result = result, guildID = req.guildID });
        }

        // ---------------------------------------------------------------- another player's team

        /// <summary>
        /// Another player's stored team of the type asked, with the cards in it; the reply carries the
        /// server id the client asked with, under which it keeps the answer.
        /// </summary>
        private void OnQueryArenaTeamInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_QueryArenaTeamInfo.data req = packet.GetPacketData<c2g.C_QueryArenaTeamInfo.data>();
            c2g.S_QueryArenaTeamInfo.data reply = new c2g.S_QueryArenaTeamInfo.data { cid = req.cid, serverId = req.serverId, teamType = req.teamType };
            Player o;
            if (Store.players.TryGetValue(req.cid, out o))
            {
                Team team = StoredTeam(o, req.teamType);
                reply.success = true;
                reply.playerInfo = ArenaPlayer(o, ArenaRanked(o).IndexOf(o) + 1);
                reply.battleList.AddRange(team.battle);
                reply.reserveList.AddRange(team.reserve);
                reply.cheerList.AddRange(team.cheer);
                reply.cardList.AddRange(o.cards.Where(c => team.battle.Contains(c.sid) || team.reserve.Contains(c.sid) || team.cheer.Contains(c.sid)).Select(c => CardInfo(o, c)));
                reply.equipList.AddRange(WornEquips(o, reply.cardList.Select(c => c.sId)));
                reply.guardianInfo = BattleGuardian(o);
                reply.guildPVPLv = GuildPvpLevel(o);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The equipment another player's cards wear, which a fight against them and their team's power read. </summary>
        private static IEnumerable<core.EquipInfo.data> WornEquips(Player o, IEnumerable<long> cardSids)
        {
            return o.equips.Where(e => e.cardSid != 0 && cardSids.Contains(e.cardSid)).Select(EquipData);
        }

        /// <summary> The guardian another player's team fights with: the one in battle (status 1); none (guardian 0) else. </summary>
        private static core.GuardianInfo.data BattleGuardian(Player o)
        {
            Guardian g = o.guardians.FirstOrDefault(x => x.status == 1);
            return g == null ? new core.GuardianInfo.data() : GuardianData(g);
        }

        /// <summary> Another player's guild PVP building as a fight reads it (its RefGuildBuildingLevel id); 0 without a guild. </summary>
        private static int GuildPvpLevel(Player o)
        {
            Guild g = GuildOf(o);
            return g == null ? 0 : BuildingInfo(g, (int)GuildBuildingType.Pvp).refId;
        }

        private const int DailyFriendFights = 6300;

        /// <summary> Friendly duels left today (settings.friendFights a day); a duel (isFight) uses one. </summary>
        private void OnFriendFightNum(Connection conn, NetworkPacket packet)
        {
            c2g.C_FriendFightNum.data req = packet.GetPacketData<c2g.C_FriendFightNum.data>();
            Player p = conn.player;
            ResetDaily(p);
            int used;
            p.daily.TryGetValue(DailyFriendFights, out used);
            if (req.isFight && used < settings.friendFights)
            {
                p.daily[DailyFriendFights] = ++used;
            }
            conn.Reply(packet, new c2g.S_FriendFightNum.data { fightNum = settings.friendFights - used });
        }

        // ---------------------------------------------------------------- statues and their comments

        /// <summary> Comments by statue type and slot, in the order written. </summary>
        private static readonly Dictionary<string, List<core.DTStatueNote.data>> statueNotes = new Dictionary<string, List<core.DTStatueNote.data>>();

        private static List<core.DTStatueNote.data> StatueNotes(int type, int slot)
        {
            string key = type + "/" + slot;
            List<core.DTStatueNote.data> notes;
            if (!statueNotes.TryGetValue(key, out notes))
            {
                notes = new List<core.DTStatueNote.data>();
                statueNotes[key] = notes;
            }
            return notes;
        }

        /// <summary>
        /// The statues of a ranking: the top three of this server in the order of the arena (type 1), the guilds (2: each
        /// guild's master, its badge in place of the leader), the honor arena's entrants (3) or the ladder (4) (slot = place,
        /// leader = a card of the normal team in battle); no other ranking keeps statues here.
        /// </summary>
        private void OnQueryStatueList(Connection conn, NetworkPacket packet)
        {
            c2g.C_QueryStatueList.data req = packet.GetPacketData<c2g.C_QueryStatueList.data>();
            c2g.S_QueryStatueList.data reply = new c2g.S_QueryStatueList.data { eStatueType = req.statueType };
            DTStatueType type = (DTStatueType)req.statueType;
            List<Player> ranked = type == DTStatueType.Arena ? ArenaRanked(conn.player) : type == DTStatueType.Honor ? HonorEntrants(conn.player)
                : type == DTStatueType.Ladder ? LadderRanked(conn.player) : type == DTStatueType.GuildWar ? Players(RankedGuilds().Select(g => g.masterId)).ToList() : new List<Player>();
            for (int i = 0; i < Math.Min(3, ranked.Count); i++)
            {
                core.ArenaPlayerInfo.data o = ArenaPlayer(ranked[i], i + 1);
                Team team = StoredTeam(ranked[i], 0);
                Card leader = ranked[i].cards.FirstOrDefault(c => team.battle.Contains(c.sid));
                reply.vStatueList.Add(new core.DTStatueInfo.data
                {
                    iSlot = i + 1,
                    playerName = o.name,
                    guildName = o.guildName,
                    serverId = o.serverId,
                    leaderCard = type == DTStatueType.GuildWar ? Store.guilds[ranked[i].guildSid].icon : leader == null ? 0 : leader.cardId,
                    voteNum = StatueVotes(req.statueType, i + 1),
                    fightPower = o.fightPower,
                });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Votes on each statue (type/slot). </summary>
        private static readonly Dictionary<string, int> statueVotes = new Dictionary<string, int>();

        private static int StatueVotes(int type, int slot)
        {
            int votes;
            statueVotes.TryGetValue(type + "/" + slot, out votes);
            return votes;
        }

        /// <summary>
        /// A vote for a statue (17/17), within the VIP level's StatueVoteMaxCount a day (the day's count pushed, 04/02):
        /// counted on the statue, with settings.statueVotePrize given.
        /// </summary>
        private void OnVoteStatue(Connection conn, NetworkPacket packet)
        {
            c2g.C_VoteStatue.data req = packet.GetPacketData<c2g.C_VoteStatue.data>();
            int key = (int)DailyRefresh_ValueType.DRV_STATUE_VOTE_COUNT;
            c2g.S_VoteStatue.data reply = new c2g.S_VoteStatue.data { eResult = core.ProtoEnum.VoteStatueResult.VSR_NoTimes, eStatueType = req.statueType, iSlot = req.slot };
            if (DailyLeft(conn.player, key, "StatueVoteMaxCount") > 0)
            {
                int used;
                conn.player.daily.TryGetValue(key, out used);
                SetDaily(conn, key, used + 1);
                statueVotes[req.statueType + "/" + req.slot] = StatueVotes(req.statueType, req.slot) + 1;
                GiveReward(conn, settings.statueVotePrize);
                reply.eResult = core.ProtoEnum.VoteStatueResult.VSR_OK;
                reply.rewardId = settings.statueVotePrize;
            }
            conn.Reply(packet, reply);
        }

        private void OnQueryStatueNoteList(Connection conn, NetworkPacket packet)
        {
            c2g.C_QueryStatueNoteList.data req = packet.GetPacketData<c2g.C_QueryStatueNoteList.data>();
            c2g.S_QueryStatueNoteList.data reply = new c2g.S_QueryStatueNoteList.data { eStatueType = req.statueType, iSlot = req.slot };
            reply.vNoteList.AddRange(StatueNotes(req.statueType, req.slot));
            conn.Reply(packet, reply);
        }

        /// <summary> A comment on a statue, kept under the writer's name. </summary>
        private void OnWriteStatueNote(Connection conn, NetworkPacket packet)
        {
            c2g.C_WriteStatueNote.data req = packet.GetPacketData<c2g.C_WriteStatueNote.data>();
            List<core.DTStatueNote.data> notes = StatueNotes(req.statueType, req.slot);
            notes.Add(new core.DTStatueNote.data { noteId = statueNotes.Values.Sum(n => n.Count) + 1, content = req.content, playerName = conn.player.name });
            conn.Reply(packet, new c2g.S_WriteStatueNote.data { eResult = core.ProtoEnum.WrtieStatueNoteResult.WSNR_OK });
        }

        /// <summary> A like of a statue's comment (17/20), counted on the comment. </summary>
        private void OnAgreeStatueNote(Connection conn, NetworkPacket packet)
        {
            c2g.C_AgreeStatueNote.data req = packet.GetPacketData<c2g.C_AgreeStatueNote.data>();
            core.DTStatueNote.data note = StatueNotes(req.eStatueType, req.iSlot).FirstOrDefault(n => n.noteId == req.iNoteID);
            if (note != null)
            {
                note.agreeNum++;
                conn.Reply(packet, new c2g.S_AgreeStatueNote.data { eResult = core.ProtoEnum.AgreeStatueNoteResult.greeStatueNoteResult_OK, eStatueType = req.eStatueType, iSlot = req.iSlot, iNoteID = req.iNoteID });
            }
        }

        // ---------------------------------------------------------------- call friend

        /// <summary> The role whose call-friend code an account used before creating its role (account uid -> role id). </summary>
        private static readonly Dictionary<long, long> entertainCodeUsed = new Dictionary<long, long>();

        /// <summary>
        /// A call-friend code typed at role creation (49/01): another role's code (its id in hexadecimal)
        /// is kept for the account, and the role created next counts as that role's called friend.
        /// </summary>
        private void OnUseEntertainCode(Connection conn, NetworkPacket packet)
        {
            long owner = 0;
            bool success = conn.account != null && long.TryParse(packet.GetPacketData<c2g.C_UseEntertainCode.data>().code, System.Globalization.NumberStyles.HexNumber, null, out owner)
                && Store.players.ContainsKey(owner) && Store.players[owner].serverId == settings.serverId;
            if (success)
            {
                entertainCodeUsed[conn.account.uid] = owner;
            }
            conn.Reply(packet, new c2g.S_UseEntertainCode.data { success = success });
        }

        /// <summary> A role created after its account used a code is the code owner's called friend. </summary>
        private static void CountEntertainCode(Connection conn, Player p)
        {
            long owner;
            if (entertainCodeUsed.TryGetValue(conn.account.uid, out owner))
            {
                entertainCodeUsed.Remove(conn.account.uid);
                Store.players[owner].calledFriends.Add(p.id);
            }
        }

        /// <summary>
        /// A RefEntertainCodePrize row opens once UseNum roles used the code and LvTenUseNum of them
        /// reached team level 10 (columns read by this server only), until it is taken.
        /// </summary>
        private static bool EntertainPrizeOpen(Player p, Dictionary<string, string> row)
        {
            List<Player> friends = p.calledFriends.Select(id => Store.players[id]).ToList();
            return !p.entertainPrizesTaken.Contains(Tables.Int(row, "ID", 0)) && friends.Count >= Tables.Int(row, "UseNum", 0)
                && friends.Count(f => f.teamLevel >= 10) >= Tables.Int(row, "LvTenUseNum", 0);
        }

        /// <summary>
        /// The player's call-friend code (its role id in hexadecimal), the roles that used it (those of
        /// team level 10 and above) and the RefEntertainCodePrize prizes, each open or not.
        /// </summary>
        private void OnEntertainCode(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_EntertainCode.data reply = new c2g.S_EntertainCode.data
            {
                code = p.id.ToString("X"),
                useNum = p.calledFriends.Count,
                lvTenUseNum = p.calledFriends.Count(id => Store.players[id].teamLevel >= 10),
            };
            foreach (Dictionary<string, string> row in Tables.Rows("RefEntertainCodePrize"))
            {
                reply.rewardList.Add(new core.EntertainInfo.data { refId = Tables.Int(row, "ID", 0), available = EntertainPrizeOpen(p, row) });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> An open call-friend prize (02/2d) is given (its PrizeId in RefReward) and marked taken. </summary>
        private void OnAcceptEntertainPrize(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int refId = packet.GetPacketData<c2g.C_AcceptEntertainPrize.data>().refId;
            Dictionary<string, string> row = Tables.Row("RefEntertainCodePrize", "ID", refId.ToString());
            bool success = p != null && row != null && EntertainPrizeOpen(p, row);
            if (success)
            {
                p.entertainPrizesTaken.Add(refId);
                GiveReward(conn, Tables.Int(row, "PrizeId", 0));
            }
            conn.Reply(packet, new c2g.S_AcceptEntertainPrize.data { success = success, refId = refId });
        }
    }

    public partial class Player
    {
        /// <summary> Roles created with this player's call-friend code, and the RefEntertainCodePrize rows taken. </summary>
        public List<long> calledFriends = new List<long>();
        public HashSet<int> entertainPrizesTaken = new HashSet<int>();
        /// <summary> Today's friendship gifts: the friends sent one, and the friends whose gift waits to be taken. </summary>
        public HashSet<long> giftsSent = new HashSet<long>();
        public HashSet<long> giftsWaiting = new HashSet<long>();
    }
}
