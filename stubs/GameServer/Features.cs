// Stand-in for the game server: the requests the city and the feature windows send (cards and
// their teams, daily counters, level progress, maze, bag lists, mail, chat, tasks,
// arenas, server constants, the crystal shop), answered from the player's stored state and the
// shipped tables.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        // PrizeType numbers of the client (GlobalConst.cs) for S_PlayerMoneyChange.
        private const int PrizeGold = 2;
        private const int PrizeCrystal = 4;

        private readonly List<Connection> online = new List<Connection>();

        private void RegisterFeatures()
        {
            On("CardList", OnCardList);
            On("CardInfo", OnCardInfo);
            On("GetCardTeam", OnGetCardTeam);
            On("UpdateCardTeam", OnUpdateCardTeam);
            On("BuyCheerNo", OnBuyCheerNo);
            On("AllRefreshDailyValue", OnAllRefreshDailyValue);
            On("RefreshVariable", OnRefreshVariable);
            On("QuerySpecialMoneyRefreshInfo", OnQuerySpecialMoneyRefreshInfo);
            On("LevelProgressList", OnLevelProgressList);
            On("LoadManualData", OnLoadManualData);
            On("ItemList", OnItemList);
            On("EquipchipList", (c, p) => c.Reply(p, new c2g.S_EquipchipList.data()));
            On("CardchipList", (c, p) => c.Reply(p, new c2g.S_CardchipList.data()));
            On("EquipList", (c, p) => c.Reply(p, new c2g.S_EquipList.data()));
            On("RuneList", (c, p) => c.Reply(p, new c2g.S_RuneList.data()));
            On("LoadMailList", OnLoadMailList);
            On("PickUpMail", OnPickUpMail);
            On("PickUpAllMail", OnPickUpAllMail);
            On("QueryRemainWorldChatFreeTimes", OnQueryRemainWorldChatFreeTimes);
            On("ResetWorldChatFreeTimes", OnResetWorldChatFreeTimes);
            On("Chat", OnChat);
            On("LoadRecentChatRecords", OnLoadRecentChatRecords);
            On("LoadTaskList", OnLoadTaskList);
            On("PickUpTaskPrize", OnPickUpTaskPrize);
            On("QueryPlayerArenaInfo", OnQueryPlayerArenaInfo);
            On("RefreshArenaDefenders", OnRefreshArenaDefenders);
            On("QueryArenaFightReviewList", OnQueryArenaFightReviewList);
            On("LadderArena_QueryInfo", OnLadderArenaQueryInfo);
            On("QueryDBConstGame", OnQueryDBConstGame);
            On("CrystalGoodsList", OnCrystalGoodsList);
            On("RequestBuyCrystal", OnRequestBuyCrystal);
            On("NotifyBuyCrystal", OnNotifyBuyCrystal);
        }

        // ---------------------------------------------------------------- cards and teams

        private static core.CardInfo.data CardInfo(Player p, Card card)
        {
            core.CardInfo.data info = new core.CardInfo.data
            {
                sId = card.sid, cid = p.id, refId = card.cardId, level = card.level, exp = card.exp, starLevel = card.starLevel, quality = card.quality,
                leaderSkillLv = card.leaderSkillLv, activeSkillLv = card.activeSkillLv, order = BreakOrder(card),
                passiveSkillLv_1 = card.passiveSkillLv[0], passiveSkillLv_2 = card.passiveSkillLv[1], passiveSkillLv_3 = card.passiveSkillLv[2], passiveSkillLv_4 = card.passiveSkillLv[3],
                cardStarLang = new core.CardStarLangInfo.data { starLangLevel = card.starLangLevel, starLangValue = card.starLangValue, lightenLevel = card.lightenLevel },
            };
            info.cardBreakInfo.AddRange(card.breaks);
            BagCardInfo(p, info);
            return info;
        }

        /// <summary> The card list (3/1); the normal and endless teams (3/8) follow, as the client never asks for them and needs the cards first. </summary>
        private void OnCardList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                conn.Reply(packet, new c2g.S_CardList.data { success = false });
                return;
            }
            c2g.S_CardList.data reply = new c2g.S_CardList.data { success = true };
            reply.cards.AddRange(p.cards.Select(card => CardInfo(p, card)));
            conn.Reply(packet, reply);
            conn.Send(0x03, 0x08, GetCardTeam(p, 0));
            conn.Send(0x03, 0x08, GetCardTeam(p, (int)TeamType.EndLess));
        }

        private void OnCardInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardInfo.data req = packet.GetPacketData<c2g.C_CardInfo.data>();
            Card card = conn.player == null ? null : conn.player.cards.FirstOrDefault(c => c.sid == req.sid);
            if (card != null)
            {
                conn.Reply(packet, new c2g.S_CardInfo.data { card = CardInfo(conn.player, card) });
            }
        }

        private static Team StoredTeam(Player p, int type)
        {
            Team team;
            // A team of a type the player never set up is the normal team (the arenas' teams at first).
            return p != null && (p.teams.TryGetValue(type, out team) || p.teams.TryGetValue(0, out team)) ? team : new Team();
        }

        private static c2g.S_GetCardTeam.data GetCardTeam(Player p, int type)
        {
            Team team = StoredTeam(p, type);
            c2g.S_GetCardTeam.data reply = new c2g.S_GetCardTeam.data { type = type };
            reply.battle.AddRange(team.battle);
            reply.reserve.AddRange(team.reserve);
            reply.cheer.AddRange(team.cheer);
            return reply;
        }

        private void OnGetCardTeam(Connection conn, NetworkPacket packet)
        {
            c2g.C_GetCardTeam.data req = packet.GetPacketData<c2g.C_GetCardTeam.data>();
            conn.Reply(packet, GetCardTeam(conn.player, req.type));
        }

        /// <summary>
        /// A team saved from the team window (C0309): kept if every sid is one of the player's cards,
        /// no card is placed twice and cheer cards sit only in open cheer slots; the stored team is
        /// answered either way (S_UpdateCardTeam 3/9).
        /// </summary>
        private void OnUpdateCardTeam(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpdateCardTeam.data req = packet.GetPacketData<c2g.C_UpdateCardTeam.data>();
            Player p = conn.player;
            if (p == null)
            {
                return;
            }
            HashSet<long> owned = new HashSet<long>(p.cards.Select(c => c.sid));
            List<long> all = req.battle.Concat(req.reserve).Concat(req.cheer).Where(sid => sid != 0).ToList();
            List<int> openCheer = OpenCheerSlots(p);
            bool cheerOk = true;
            for (int i = 0; i < req.cheer.Count; i++)
            {
                if (req.cheer[i] != 0 && !openCheer.Contains(i))
                {
                    cheerOk = false;
                }
            }
            bool ok = all.All(owned.Contains) && all.Distinct().Count() == all.Count && req.battle.Any(sid => sid != 0) && cheerOk;
            if (ok)
            {
                Team team = new Team();
                team.battle.AddRange(req.battle);
                team.reserve.AddRange(req.reserve);
                team.cheer.AddRange(req.cheer);
                p.teams[req.type] = team;
            }
            else
            {
                Console.WriteLine("  team " + req.type + " refused: cards not owned, repeated, none in battle or in a closed cheer slot");
            }
            Team stored = StoredTeam(p, req.type);
            c2g.S_UpdateCardTeam.data reply = new c2g.S_UpdateCardTeam.data { type = req.type };
            reply.battle.AddRange(stored.battle);
            reply.reserve.AddRange(stored.reserve);
            reply.cheer.AddRange(stored.cheer);
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Cheer slots open to the player: slot i opens at team level 40 + 12 i (the levels the team
        /// window checks against), and slots bought with C4501.
        /// </summary>
        private static List<int> OpenCheerSlots(Player p)
        {
            List<int> slots = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                if (p.teamLevel >= 40 + 12 * i || p.boughtCheer.Contains(i))
                {
                    slots.Add(i);
                }
            }
            return slots;
        }

        /// <summary> A cheer slot bought (C4501) for its RefCheerCondition CostCrystal, kept open; S_BuyCheerNo 45/01. </summary>
        private void OnBuyCheerNo(Connection conn, NetworkPacket packet)
        {
            int no = packet.GetPacketData<c2g.C_BuyCheerNo.data>().cheerNo;
            bool ok = !OpenCheerSlots(conn.player).Contains(no) && Pay(conn, false, Tables.Int(Tables.Row("RefCheerCondition", "CheerNo", no.ToString()), "CostCrystal", 0));
            if (ok)
            {
                conn.player.boughtCheer.Add(no);
            }
            conn.Reply(packet, new c2g.S_BuyCheerNo.data { success = ok, cheerNo = no });
        }

        private static c2g.S_CheerUnlockList.data CheerUnlockList(Player p)
        {
            c2g.S_CheerUnlockList.data reply = new c2g.S_CheerUnlockList.data();
            reply.cheerNos.AddRange(OpenCheerSlots(p));
            return reply;
        }

        // ---------------------------------------------------------------- daily values, levels, maze

        /// <summary> The daily counters start again at local midnight. </summary>
        private static void ResetDaily(Player p)
        {
            if (p.dailyDay != DateTime.Today)
            {
                p.daily.Clear();
                p.levelAttempts.Clear();
                p.mazeEnergy = -1;
                p.worldChatFreeTimes = Tables.Int(VipRow(p), "DailyFreeWorldChatCount", 0);
                p.giftsSent.Clear();
                p.giftsWaiting.Clear();
                p.taskCount.Clear();
                p.taskPickedUp.Clear();
                p.dailyDay = DateTime.Today;
            }
        }

        /// <summary> Seconds to local midnight, when the day's counters and buys start again. </summary>
        private static long SecondsToMidnight()
        {
            return (long)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
        }

        private void OnAllRefreshDailyValue(Connection conn, NetworkPacket packet)
        {
            c2g.S_AllRefreshDailyValue.data reply = new c2g.S_AllRefreshDailyValue.data();
            if (conn.player != null)
            {
                ResetDaily(conn.player);
                foreach (KeyValuePair<int, int> kv in conn.player.daily)
                {
                    reply.values.Add(new core.DailyRefreshValue.data { type = kv.Key, value = kv.Value });
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary> One daily value of the player (46/01), as the boss window asks for the day's evolve stones. </summary>
        private void OnRefreshVariable(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_RefreshVariable.data>().type, value;
            ResetDaily(conn.player);
            conn.player.daily.TryGetValue(type, out value);
            conn.Reply(packet, new c2g.S_RefreshVariable.data { value = new core.DailyRefreshValue.data { type = type, value = value } });
        }

        private void OnQuerySpecialMoneyRefreshInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_QuerySpecialMoneyRefreshInfo.data req = packet.GetPacketData<c2g.C_QuerySpecialMoneyRefreshInfo.data>();
            c2g.S_QuerySpecialMoneyRefreshInfo.data reply = new c2g.S_QuerySpecialMoneyRefreshInfo.data();
            if (conn.player != null)
            {
                ResetDaily(conn.player);
                // Buys of the day are kept among the daily counters under 1000 + the refresh type.
                int bought;
                conn.player.daily.TryGetValue(1000 + (int)req.type, out bought);
                reply.infos.Add(new core.MoneyRefreshData.data { type = (int)req.type, buyTimes = bought, nextRefreshTime = SecondsToMidnight() });
            }
            conn.Reply(packet, reply);
        }

        private void OnLevelProgressList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LevelProgressList.data reply = new c2g.S_LevelProgressList.data();
            Player p = conn.player;
            if (p != null)
            {
                ResetDaily(p);
                reply.progressList.AddRange(p.levelStars.Keys.Select(id => LevelProgress(p, id)));
                // Free sweeps a day (RefVIP and bought) and the sweeps done today (Fight.cs).
                reply.freeSweepAmount = FreeSweeps(p);
                int sweeps;
                p.daily.TryGetValue(DailySweeps, out sweeps);
                reply.sweepAmount = sweeps;
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The card manual and the equipment atlas: the card and equipment kinds the player has owned. </summary>
        private void OnLoadManualData(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadManualData.data reply = new c2g.S_LoadManualData.data();
            if (conn.player != null)
            {
                reply.unlockCards.AddRange(conn.player.manualCards);
                reply.unlockEquips.AddRange(conn.player.manualEquips);
            }
            conn.Reply(packet, reply);
        }

        private void OnItemList(Connection conn, NetworkPacket packet)
        {
            c2g.S_ItemList.data reply = new c2g.S_ItemList.data();
            if (conn.player != null)
            {
                reply.list.AddRange(conn.player.items.Where(kv => kv.Value > 0).Select(kv => new core.ItemInfo.data { itemId = kv.Key, count = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Puts items into the player's bag, pushed as added items (8/2). </summary>
        private static void AddItem(Connection conn, int id, int count)
        {
            int have;
            conn.player.items.TryGetValue(id, out have);
            conn.player.items[id] = have + count;
            conn.Send(0x08, 0x02, new c2g.S_AddItem.data { itemId = id, gainTimeS = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), count = count });
        }

        /// <summary> Takes a price in gold or crystal when the player has it, pushing the new amount (2/3). </summary>
        private static bool Pay(Connection conn, bool gold, int price)
        {
            Player p = conn.player;
            if (gold)
            {
                return PayCount(conn, ref p.money, PrizeGold, price);
            }
            if (!PayCount(conn, ref p.crystal, PrizeCrystal, price))
            {
                return false;
            }
            CrystalSpent(conn, price);
            return true;
        }

        /// <summary> Takes a price from a money the player holds as a count when it holds that much, pushing the new amount (2/3, type: its PrizeType number). </summary>
        private static bool PayCount(Connection conn, ref int have, int type, int price)
        {
            if (have < price)
            {
                return false;
            }
            have -= price;
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = type, value = have });
            return true;
        }

        /// <summary> The items (uniform id, count) of a RefReward row; none if there is no such row. </summary>
        private static List<KeyValuePair<int, int>> RewardItems(int rewardId)
        {
            return Pairs(Tables.Row("RefReward", "ID", rewardId.ToString()), "ItemList", "ItemCountList");
        }

        /// <summary>
        /// Gives the player a RefReward row: item 1 is gold and item 2 crystal (as RefLanguage names
        /// them), pushed to the client as money changes (2/3), item 3 team experience (RefUniformItem);
        /// other items go where their RefUniformItem row says (Bag.cs Grant), pushed as the client
        /// reads them. Each is listed in prizes if given.
        /// </summary>
        private static void GiveReward(Connection conn, int rewardId, List<core.FightPrize.data> prizes = null)
        {
            foreach (KeyValuePair<int, int> item in RewardItems(rewardId))
            {
                int id = item.Key, count = item.Value;
                GiveItem(conn, id, count);
                if (prizes != null)
                {
                    prizes.Add(new core.FightPrize.data { prizeType = id == 1 ? PrizeGold : id == 2 ? PrizeCrystal : id == 3 ? PrizeTeamExp : PrizeItem, prizeID = id, amount = count });
                }
            }
        }

        /// <summary> Gives one item of a prize: gold (1) and crystal (2) pushed as money changes, team experience (3), cards (RefUniformItem Card) added (3/4), others where their RefUniformItem row says (Bag.cs Grant). </summary>
        private static void GiveItem(Connection conn, int id, int count)
        {
            Player p = conn.player;
            Dictionary<string, string> uniform = Tables.Row("RefUniformItem", "UniformID", id.ToString());
            if (uniform != null && uniform["ItemType"] == "Card")
            {
                for (int i = 0; i < count; i++)
                {
                    GiveCard(conn, p, Tables.Int(uniform, "ItemID", id));
                }
            }
            else if (id == 1)
            {
                p.money += count;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeGold, value = p.money });
            }
            else if (id == 2)
            {
                p.crystal += count;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeCrystal, value = p.crystal });
            }
            else if (id == 3)
            {
                AddTeamExp(conn, count);
            }
            else
            {
                Grant(p, conn, id, count);
            }
        }

        // ---------------------------------------------------------------- mail

        private static core.MailInfo.data MailInfo(Mail m)
        {
            core.MailInfo.data info = new core.MailInfo.data
            {
                sId = m.sId,
                mailId = m.mailId,
                mailType = m.mailType,
                title = m.title,
                senderName = m.senderName,
                messageContent = m.messageContent,
                sendTime = m.sendTime,
                pickUpTime = m.pickUpTime,
                pickUpTimeLimit = m.pickUpTimeLimit,
                readRemainTime = m.readRemainTime,
                prizeId = m.prizeId,
            };
            Dictionary<string, string> reward = Tables.Row("RefReward", "ID", m.prizeId.ToString());
            if (reward != null)
            {
                info.itemIdList.AddRange(reward["ItemList"].Split(',').Where(x => x.Length > 0).Select(int.Parse));
                info.itemCountList.AddRange(reward["ItemCountList"].Split(',').Where(x => x.Length > 0).Select(int.Parse));
            }
            return info;
        }

        /// <summary> Mails not yet taken and not past their pick-up limit (hours, as the client reads it). </summary>
        private static IEnumerable<Mail> OpenMails(Player p)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return p.mails.Where(m => !m.pickedUp && (m.pickUpTimeLimit == 0 || m.sendTime + m.pickUpTimeLimit * 3600000L > now));
        }

        private void OnLoadMailList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadMailList.data reply = new c2g.S_LoadMailList.data();
            if (conn.player != null)
            {
                reply.mailList.AddRange(OpenMails(conn.player).Select(MailInfo));
            }
            conn.Reply(packet, reply);
        }

        private void OnPickUpMail(Connection conn, NetworkPacket packet)
        {
            c2g.C_PickUpMail.data req = packet.GetPacketData<c2g.C_PickUpMail.data>();
            Mail mail = conn.player == null ? null : OpenMails(conn.player).FirstOrDefault(m => m.sId == req.sid);
            if (mail != null)
            {
                mail.pickedUp = true;
                mail.pickUpTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                GiveReward(conn, mail.prizeId);
            }
            conn.Reply(packet, new c2g.S_PickUpMail.data { success = mail != null, sId = req.sid, pickUpTime = mail == null ? 0 : mail.pickUpTime });
        }

        private void OnPickUpAllMail(Connection conn, NetworkPacket packet)
        {
            c2g.S_PickUpAllMail.data reply = new c2g.S_PickUpAllMail.data();
            if (conn.player != null)
            {
                foreach (Mail m in OpenMails(conn.player).ToList())
                {
                    m.pickedUp = true;
                    m.pickUpTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    GiveReward(conn, m.prizeId);
                    reply.sIds.Add(m.sId);
                }
            }
            reply.success = reply.sIds.Count > 0;
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- chat

        private void OnQueryRemainWorldChatFreeTimes(Connection conn, NetworkPacket packet)
        {
            if (conn.player != null)
            {
                ResetDaily(conn.player);
            }
            conn.Reply(packet, new c2g.S_QueryRemainWorldChatFreeTimes.data { times = conn.player == null ? 0 : conn.player.worldChatFreeTimes });
        }

        /// <summary> The day's free world chat lines (RefVIP DailyFreeWorldChatCount) given again for settings.worldChatResetPrice crystal. </summary>
        private void OnResetWorldChatFreeTimes(Connection conn, NetworkPacket packet)
        {
            ResetDaily(conn.player);
            bool success = Pay(conn, false, settings.worldChatResetPrice);
            if (success)
            {
                conn.player.worldChatFreeTimes = Tables.Int(VipRow(conn.player), "DailyFreeWorldChatCount", 0);
            }
            conn.Reply(packet, new c2g.S_ResetWorldChatFreeTimes.data { success = success });
        }

        /// <summary> A chat line: answered, then kept and passed on (PostChat). </summary>
        private void OnChat(Connection conn, NetworkPacket packet)
        {
            c2g.C_Chat.data req = packet.GetPacketData<c2g.C_Chat.data>();
            Player p = conn.player;
            int type = (int)req.chatType;
            // A private line names its addressee by id, or by name (toCId 0) as the chat window sends it.
            Player to = type != 4 ? null : req.toCId != 0 ? Store.players.Values.FirstOrDefault(x => x.id == req.toCId) : Store.FindPlayerByName(req.tagName ?? string.Empty);
            bool ok = p != null && !string.IsNullOrEmpty(req.content)
                && (type == 2 || (type == 3 && p.guildSid != 0) || (type == 4 && to != null && !to.blacklist.Contains(p.id)));
            if (!ok)
            {
                conn.Reply(packet, new c2g.S_Chat.data { success = false });
                return;
            }
            ResetDaily(p);
            if (type == 2 && p.worldChatFreeTimes > 0)
            {
                p.worldChatFreeTimes--;
                conn.Send(0x02, 0x14, new c2g.S_QueryRemainWorldChatFreeTimes.data { times = p.worldChatFreeTimes });
            }
            conn.Reply(packet, new c2g.S_Chat.data { success = true });
            PostChat(p, type, to, req.content);
        }

        /// <summary>
        /// A chat line of the player's, kept and passed (S_ChatNotify 2/16) to every player online for the world channel,
        /// to the guild's members online for the guild channel, to sender and addressee for a private line.
        /// </summary>
        private void PostChat(Player p, int type, Player to, string content)
        {
            Guild guild;
            Store.guilds.TryGetValue(p.guildSid, out guild);
            Chat chat = new Chat
            {
                chatType = type,
                senderId = p.id,
                senderName = p.name,
                senderIcon = p.iconId,
                senderLevel = p.teamLevel,
                senderVipLevel = p.vipLevel,
                senderBorderId = p.borderId,
                senderGuildName = guild == null ? string.Empty : guild.name,
                senderServerId = p.serverId,
                toCId = to == null ? 0 : to.id,
                guildSid = p.guildSid,
                message = content,
                sendTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            Store.chats.Add(chat);
            c2g.S_ChatNotify.data notify = new c2g.S_ChatNotify.data { chatInfo = ChatInfo(chat) };
            foreach (Connection other in OnlineConnections())
            {
                bool send = type == 2 || other.player == p
                    || (type == 3 && other.player.guildSid == chat.guildSid)
                    || (type == 4 && other.player.id == chat.toCId);
                if (send && !other.player.blacklist.Contains(p.id))
                {
                    other.Send(0x02, 0x16, notify);
                }
            }
        }

        private void OnLoadRecentChatRecords(Connection conn, NetworkPacket packet)
        {
            long id = conn.player == null ? -1 : conn.player.id;
            c2g.S_LoadRecentChatRecords.data reply = new c2g.S_LoadRecentChatRecords.data();
            reply.chatInfoList.AddRange(Store.chats.Where(c => c.chatType == 4 && (c.senderId == id || c.toCId == id)).Select(ChatInfo));
            conn.Reply(packet, reply);
        }

        private static core.ChatInfo.data ChatInfo(Chat c)
        {
            return new core.ChatInfo.data
            {
                chatType = c.chatType,
                message = c.message,
                sendTime = c.sendTime,
                senderName = c.senderName,
                senderId = c.senderId,
                senderIcon = c.senderIcon,
                senderLevel = c.senderLevel,
                senderVipLevel = c.senderVipLevel,
                senderBorderId = c.senderBorderId,
                senderGuildName = c.senderGuildName,
                senderServerId = c.senderServerId,
            };
        }

        // ---------------------------------------------------------------- tasks

        /// <summary> The RefTask rows open at the player's team level, with the player's counts of the day. </summary>
        private void OnLoadTaskList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadTaskList.data reply = new c2g.S_LoadTaskList.data();
            Player p = conn.player;
            if (p != null)
            {
                ResetDaily(p);
                foreach (Dictionary<string, string> row in Tables.Rows("RefTask"))
                {
                    int id = Tables.Int(row, "ID", 0);
                    if (Tables.Int(row, "OpenLevel", 1) > p.teamLevel)
                    {
                        continue;
                    }
                    reply.taskList.Add(TaskInfo(p, id));
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A task's prize (its RefTask PrizeID in RefReward), once, when its Count is reached. </summary>
        private void OnPickUpTaskPrize(Connection conn, NetworkPacket packet)
        {
            c2g.C_PickUpTaskPrize.data req = packet.GetPacketData<c2g.C_PickUpTaskPrize.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefTask", "ID", req.taskId.ToString());
            int count = 0;
            if (p != null)
            {
                p.taskCount.TryGetValue(req.taskId, out count);
            }
            bool ok = p != null && row != null && !p.taskPickedUp.Contains(req.taskId) && count >= Tables.Int(row, "Count", 1);
            if (ok)
            {
                p.taskPickedUp.Add(req.taskId);
                GiveReward(conn, Tables.Int(row, "PrizeID", 0));
                conn.Send(0x02, 0x47, new c2g.S_UpdateTaskInfo.data { taskInfo = TaskInfo(p, req.taskId) });
            }
            conn.Reply(packet, new c2g.S_PickUpTaskPrize.data { success = ok, taskId = req.taskId });
        }

        // ---------------------------------------------------------------- arenas

        /// <summary> A player's arena standing: the rank among this server's players by arena score, the fights left today. </summary>
        private void OnQueryPlayerArenaInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_QueryPlayerArenaInfo.data req = packet.GetPacketData<c2g.C_QueryPlayerArenaInfo.data>();
            long cid = req.cid != 0 ? req.cid : (conn.player == null ? 0 : conn.player.id);
            Player target;
            if (!Store.players.TryGetValue(cid, out target))
            {
                conn.Reply(packet, new c2g.S_QueryPlayerArenaInfo.data { cId = cid });
                return;
            }
            conn.Reply(packet, PlayerArenaInfo(target));
        }

        /// <summary>
        /// The arena opponents (06/21): the three players ranked just above the player on this server
        /// (below, where too few are above). A refresh (reload false) uses one of the day's three,
        /// counted among the daily counters under 2001.
        /// </summary>
        private void OnRefreshArenaDefenders(Connection conn, NetworkPacket packet)
        {
            c2g.C_RefreshArenaDefenders.data req = packet.GetPacketData<c2g.C_RefreshArenaDefenders.data>();
            Player p = conn.player;
            c2g.S_RefreshArenaDefenders.data reply = new c2g.S_RefreshArenaDefenders.data();
            if (p != null)
            {
                ResetDaily(p);
                int used;
                p.daily.TryGetValue(2001, out used);
                if (!req.reload && used < 3) p.daily[2001] = ++used;
                reply.refreshCount = used;
                List<Player> ranked = ArenaRanked(p);
                int own = ranked.IndexOf(p);
                List<Player> others = ranked.Where(x => x != p).ToList();
                int first = Math.Max(0, Math.Min(own - 3, others.Count - 3));
                foreach (Player o in others.Skip(first).Take(3))
                {
                    reply.defenders.Add(ArenaPlayer(o, ranked.IndexOf(o) + 1));
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// The ladder arena: seasons of settings.ladderSeasonDays follow each other from settings.ladderSeasonBegin (0: the
        /// server's opening; state 1: open); the player's score, grade progress and rank among this server's players; the week's free cards; then the ladder teams (0b/b0).
        /// </summary>
        private void OnLadderArenaQueryInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long begin, length;
            int season = LadderSeason(out begin, out length);
            c2g.S_LadderArena_Info.data reply = new c2g.S_LadderArena_Info.data
            {
                season = new core.LadderSeasonInfo.data { season = season, state = 1, beginTime = begin, endTime = begin + length },
            };
            if (p != null)
            {
                reply.ladderInfo = LadderPlayer(p);
                c2g.S_LadderArena_FreeCard.data free = LadderFreeCardInfo(p);
                reply.selectFreeCard.AddRange(free.selectFreeCard);
                reply.nextFreeCard.AddRange(free.nextFreeCard);
            }
            conn.Reply(packet, reply);
            if (p != null)
            {
                conn.Send(0x0b, 0xb0, LadderTeamList(p));
            }
        }

        private void OnQueryDBConstGame(Connection conn, NetworkPacket packet)
        {
            // The game constants of the settings, in order; the client's version is confirmed.
            c2g.C_QueryDBConstGame.data req = packet.GetPacketData<c2g.C_QueryDBConstGame.data>();
            c2g.S_QueryDBConstGame.data reply = new c2g.S_QueryDBConstGame.data { version = req.version };
            reply.values.AddRange(settings.gameConstants);
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- crystal shop

        /// <summary> The crystal goods of the settings, with how often the player has been paid for each. </summary>
        private void OnCrystalGoodsList(Connection conn, NetworkPacket packet)
        {
            c2g.S_CrystalGoodsList.data reply = new c2g.S_CrystalGoodsList.data { serverTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            int sort = 0;
            foreach (CrystalGoods g in settings.crystalGoods)
            {
                reply.list.Add(new core.CrystalGoodsInfo.data
                {
                    goodsId = g.goodsId,
                    title = g.title,
                    amount = g.amount,
                    price = g.price,
                    buyedCount = conn.player == null ? 0 : conn.player.orders.Count(o => o.paid && o.goodsId == g.goodsId),
                    eventRemainTime = -1,
                    sortId = ++sort,
                });
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A purchase request opens an unpaid order and answers (9/0x72) with its id, so the client
        /// hands the payment to the platform. Crystal is only granted on a confirmed payment, which
        /// this server cannot verify: nothing is granted here.
        /// </summary>
        private void OnRequestBuyCrystal(Connection conn, NetworkPacket packet)
        {
            c2g.C_RequestBuyCrystal.data req = packet.GetPacketData<c2g.C_RequestBuyCrystal.data>();
            if (conn.player == null || !settings.crystalGoods.Any(g => g.goodsId == req.goodsId))
            {
                conn.Reply(packet, new c2g.S_RequestBuyCrystal.data { res = 0, goodsId = req.goodsId });
                return;
            }
            Order order = Store.AddOrder(conn.player, req.goodsId);
            Console.WriteLine("  order " + order.orderId + " for goods " + req.goodsId + " opened (unpaid)");
            conn.Reply(packet, new c2g.S_RequestBuyCrystal.data { res = 1, goodsId = req.goodsId, orderId = order.orderId });
        }

        /// <summary>
        /// The client's report of a store payment. No store can confirm it to this server, so the
        /// order stays unpaid and the answer is a failure (res 0); no crystal is granted.
        /// </summary>
        private void OnNotifyBuyCrystal(Connection conn, NetworkPacket packet)
        {
            c2g.C_NotifyBuyCrystal.data req = packet.GetPacketData<c2g.C_NotifyBuyCrystal.data>();
            Console.WriteLine("  payment report for order " + req.orderID + " not confirmed by any store: unpaid");
            conn.Reply(packet, new c2g.S_NotifyBuyCrystal.data { res = 0 });
        }

        private List<Connection> OnlineConnections()
        {
            lock (online)
            {
                return online.Where(c => c.player != null).ToList();
            }
        }
    }
}
