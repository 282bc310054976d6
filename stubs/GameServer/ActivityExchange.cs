// Stand-in for the game server: the activities that trade items or crystal for prizes (festival
// collection, agate, salt equipment, trade club), those that only show a panel (the wonderful
// activity's notice, the flame gold ranking), the level tower (its floors fought, a star buff picked after each, the players ranked by floors), and the level and power
// competitions' tabs (the power ranking by the team's cards). Items asked for are taken from the bag (8/3), prizes given as RefReward rows.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The level tower's floors cleared (RefLevelTower ids from 1), the stars of each and the star buffs picked. </summary>
        public int levelTower;
        public List<int> levelTowerStars = new List<int>();
        public List<int> levelTowerBuffs = new List<int>();
        /// <summary> The level tower's life of each card that fought there (card sid: life; 0 fallen, -1 whole), and the revives used. </summary>
        public Dictionary<long, int> levelTowerLife = new Dictionary<long, int>();
        public int levelTowerRevives;
    }

    public partial class GameServerStub
    {
        private void RegisterActivityExchange()
        {
            activityPanels["eAT_Festival"] = (c, row) => c.Send(0x10, 0x40, FestivalCollectPanel(c.player, row));
            On("FestivalCollect", (c, p) => { if (PlayerActivity(c, "eAT_Festival") != null) c.Reply(p, FestivalCollectPanel(c.player, ActivityRow("eAT_Festival"))); });
            On("FestivalCollectRequest", OnFestivalCollectRequest);
            activityPanels["eAT_Agate"] = (c, row) => c.Send(0x0c, 0xf7, AgatePanel(c.player, row));
            On("AgateActivityBuy", OnAgateActivityBuy);
            activityPanels["eAT_SaltEquip"] = (c, row) => c.Send(0x0c, 0xf5, SaltEquipPanel(c.player, row));
            On("SaltEquipBuy", OnSaltEquipBuy);
            activityPanels["eAT_SamTradeClub"] = (c, row) => c.Send(0x0c, 0xf9, SamTradePanel(c.player, row));
            On("SamTradeExchange", OnSamTradeExchange);
            activityPanels["eAT_WonderfulAct"] = (c, row) => c.Send(0x0c, 0x62, new c2g.S_WonderfulActivity.data { content = row["Title"] });
            activityPanels["eAT_LevelTower"] = (c, row) => c.Send(0x05, 0x80, LevelTowerInfo(c.player, row));
            On("QueryLevelTowerInfo", (c, p) => { if (PlayerActivity(c, "eAT_LevelTower") != null) c.Reply(p, LevelTowerInfo(c.player, ActivityRow("eAT_LevelTower"))); });
            On("EnterLevelTower", OnEnterLevelTower);
            On("CommitLevelTowerFight", OnCommitLevelTowerFight);
            On("SelectLevelTowerReward", OnSelectLevelTowerReward);
            On("ReviveCard", OnReviveCard);
            On("UseBloodItem", OnUseBloodItem);
            On("QueryLevelTowerRankingList", OnQueryLevelTowerRankingList);
            activityPanels["eAT_FlameGold"] = (c, row) => c.Send(0x0c, 0xbc, FlameGoldPanel(row));
            On("QueryFlameGoldRank", OnQueryFlameGoldRank);
            On("QueryFlameGoldDamageRank", (c, p) => c.Reply(p, new c2g.S_QueryFlameGoldDamageRank.data()));
            // The competitions' tabs show while their rows run (not over).
            On("LvCompetitionClose", (c, p) => c.Reply(p, new c2g.S_LevelCompeteClose.data { over = PlayerActivity(c, "eAT_LevelRank") == null }));
            On("PowerCompetitionClose", (c, p) => c.Reply(p, new c2g.S_FightPowerCompeteClose.data { over = PlayerActivity(c, "eAT_PowerRank") == null }));
            On("OpenPowerCompetitionUI", OnOpenPowerCompetitionUI);
        }

        /// <summary> Rank prizes of a row: rank i + 1 gets Rewards[first + i]. </summary>
        private static List<core.RankAward.data> RankAwards(Dictionary<string, string> row, int first = 0)
        {
            List<int> rewards = Ints(row, "Rewards");
            List<core.RankAward.data> awards = new List<core.RankAward.data>();
            for (int i = 0; first + i < rewards.Count; i++)
            {
                core.RankAward.data award = new core.RankAward.data { minRank = i + 1, maxRank = i + 1 };
                award.itemList.AddRange(PrizeItems(rewards[first + i]));
                awards.Add(award);
            }
            return awards;
        }

        /// <summary>
        /// An activity's ranking: this server's players with a score, the highest first (then the older role), as its rank rows;
        /// the player's rank (0: unranked).
        /// </summary>
        private static int ActivityRank(Player p, Func<Player, int> score, List<core.ActivityRankPlayer.data> rows)
        {
            List<Player> ranked = ServerPlayers(p).Where(x => score(x) > 0).OrderByDescending(score).ThenBy(x => x.id).ToList();
            rows.AddRange(ranked.Select((o, i) => new core.ActivityRankPlayer.data { cid = o.id, name = o.name, icon = o.iconId, rank = i + 1, score = score(o), teamLv = o.teamLevel, fightPower = Power(o), guildName = GuildName(o) }));
            return ranked.IndexOf(p) + 1;
        }

        /// <summary> Takes items from the bag (8/3); false, taking none, when one is short. </summary>
        private static bool TakeItems(Connection conn, List<core.UniformItem.data> items)
        {
            foreach (core.UniformItem.data item in items)
            {
                int have;
                conn.player.items.TryGetValue(item.itemID, out have);
                if (have < item.count)
                {
                    return false;
                }
            }
            foreach (core.UniformItem.data item in items)
            {
                conn.player.items[item.itemID] -= item.count;
                conn.Send(0x08, 0x03, new c2g.S_DelItem.data { itemId = item.itemID, count = item.count });
            }
            return true;
        }

        // ---- festival collection: exchange i takes the items of RefReward Stages[i] for RefReward Rewards[i], Price times ----

        private static c2g.S_FestivalCollect.data FestivalCollectPanel(Player p, Dictionary<string, string> row)
        {
            c2g.S_FestivalCollect.data panel = new c2g.S_FestivalCollect.data { info = new core.FCActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), activityName = row["Title"] } };
            List<int> needs = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            int times = Tables.Int(row, "Price", 1);
            for (int i = 0; i < needs.Count && i < rewards.Count; i++)
            {
                int done = Claimed(p, ActivityId(row)).Count(c => c == i + 1);
                core.FCStatus.data status = new core.FCStatus.data { collectId = i + 1, times = done, maxTimes = times, remainTimes = times - done };
                status.needItems.AddRange(PrizeItems(needs[i]));
                status.itemList.AddRange(PrizeItems(rewards[i]));
                panel.statusList.Add(status);
            }
            return panel;
        }

        private void OnFestivalCollectRequest(Connection conn, NetworkPacket packet)
        {
            c2g.C_FestivalCollectRequest.data req = packet.GetPacketData<c2g.C_FestivalCollectRequest.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_Festival");
            core.FCStatus.data status = row == null ? null : FestivalCollectPanel(conn.player, row).statusList.FirstOrDefault(s => s.collectId == req.collectId);
            if (status == null || status.remainTimes <= 0 || !TakeItems(conn, status.needItems))
            {
                return;
            }
            Claimed(conn.player, ActivityId(row)).Add(req.collectId);
            GiveReward(conn, Ints(row, "Rewards")[req.collectId - 1]);
            conn.Send(0x10, 0x42, FestivalCollectPanel(conn.player, row));
        }

        // ---- agate: Rewards bought one after another, each for its Stages crystal ----

        private static c2g.S_AgateActivityPanel.data AgatePanel(Player p, Dictionary<string, string> row)
        {
            List<int> prices = Ints(row, "Stages");
            int bought = Claimed(p, ActivityId(row)).Count;
            c2g.S_AgateActivityPanel.data panel = new c2g.S_AgateActivityPanel.data
            {
                // The next to buy; past the last, none (the window shows it sold out).
                info = new core.AgateActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"], awardAid = bought < prices.Count ? bought + 1 : 0 },
            };
            for (int i = 0; i < prices.Count; i++)
            {
                panel.awardList.Add(new core.AgateActivityAward.data { aid = i + 1, price = prices[i] });
            }
            return panel;
        }

        private void OnAgateActivityBuy(Connection conn, NetworkPacket packet)
        {
            c2g.C_AgateActivityBuy.data req = packet.GetPacketData<c2g.C_AgateActivityBuy.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_Agate");
            if (row == null)
            {
                return;
            }
            // Past the last row (aid 0) or short of crystal, the panel answers unchanged.
            if (req.aid > 0 && AgatePanel(conn.player, row).info.awardAid == req.aid && Pay(conn, false, Ints(row, "Stages")[req.aid - 1]))
            {
                ClaimStage(conn, ActivityId(row), req.aid, Ints(row, "Rewards")[req.aid - 1], true);
            }
            conn.Send(0x0c, 0xf7, AgatePanel(conn.player, row));
        }

        // ---- salt equipment: each of Rewards bought once for Price percent of its Stages crystal ----

        private static c2g.S_SaltEquipPanel.data SaltEquipPanel(Player p, Dictionary<string, string> row)
        {
            List<int> prices = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_SaltEquipPanel.data panel = new c2g.S_SaltEquipPanel.data { info = new core.SEActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"] } };
            for (int i = 0; i < prices.Count && i < rewards.Count; i++)
            {
                // Status 2: can be bought; 1: bought.
                core.SEActivityAward.data award = new core.SEActivityAward.data
                {
                    awardID = i + 1,
                    status = Claimed(p, ActivityId(row)).Contains(i + 1) ? 1 : 2,
                    price = prices[i],
                    rebatePrice = prices[i] * Tables.Int(row, "Price", 100) / 100,
                    describe = Tables.Row("RefLanguage", "ID", row["Title"])["zhCN"],
                };
                award.itemList.AddRange(PrizeItems(rewards[i]));
                panel.awardList.Add(award);
            }
            return panel;
        }

        private void OnSaltEquipBuy(Connection conn, NetworkPacket packet)
        {
            c2g.C_SaltEquipBuy.data req = packet.GetPacketData<c2g.C_SaltEquipBuy.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_SaltEquip");
            core.SEActivityAward.data award = row == null ? null : SaltEquipPanel(conn.player, row).awardList.FirstOrDefault(a => a.awardID == req.awardID);
            if (award == null || award.status != 2 || !Pay(conn, false, award.rebatePrice))
            {
                return;
            }
            ClaimStage(conn, ActivityId(row), req.awardID, Ints(row, "Rewards")[req.awardID - 1], true);
            conn.Send(0x0c, 0xf5, SaltEquipPanel(conn.player, row));
        }

        // ---- trade club: trade i gives the first item of RefReward Rewards[i] for the items of RefReward Stages[i], Price times ----

        private static c2g.S_SamTradePanel.data SamTradePanel(Player p, Dictionary<string, string> row)
        {
            List<int> needs = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_SamTradePanel.data panel = new c2g.S_SamTradePanel.data { info = new core.SamTradeInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), activityName = row["Title"] } };
            for (int i = 0; i < needs.Count && i < rewards.Count; i++)
            {
                core.SamTradeReward.data trade = new core.SamTradeReward.data { aid = i + 1, useTimes = Claimed(p, ActivityId(row)).Count(c => c == i + 1), totalTimes = Tables.Int(row, "Price", 1) };
                trade.conditon.AddRange(PrizeItems(needs[i]));
                trade.rewards.AddRange(PrizeItems(rewards[i]));
                panel.rewardList.Add(trade);
            }
            return panel;
        }

        private void OnSamTradeExchange(Connection conn, NetworkPacket packet)
        {
            c2g.C_SamTradeExchange.data req = packet.GetPacketData<c2g.C_SamTradeExchange.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_SamTradeClub");
            core.SamTradeReward.data trade = row == null ? null : SamTradePanel(conn.player, row).rewardList.FirstOrDefault(t => t.aid == req.aid);
            if (trade == null || trade.useTimes >= trade.totalTimes || !TakeItems(conn, trade.conditon))
            {
                return;
            }
            Claimed(conn.player, ActivityId(row)).Add(req.aid);
            GiveItem(conn, trade.rewards[0].itemID, trade.rewards[0].count);
            conn.Send(0x0c, 0xf9, SamTradePanel(conn.player, row));
        }

        // ---- panels only, and the level tower's floors ----

        /// <summary> The level tower's entry: the card that counts double (Stages[0]), the floors the player cleared, the buffs picked, the cards' life and the revives used. </summary>
        private static c2g.S_QueryLevelTowerInfo.data LevelTowerInfo(Player p, Dictionary<string, string> row)
        {
            c2g.S_QueryLevelTowerInfo.data info = new c2g.S_QueryLevelTowerInfo.data
            {
                towerInfo = new core.LevelTowerActivity.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), multipleCard = Ints(row, "Stages")[0], title = row["Title"] },
                progress = new core.LevelTowerInfo.data { currentLevel = p.levelTower, maxLevel = p.levelTower, usedRevive = p.levelTowerRevives },
            };
            info.progress.buffIds.AddRange(p.levelTowerBuffs);
            info.progress.card.AddRange(p.levelTowerLife.Select(kv => new core.EndlessCardInfo.data { sId = kv.Key, cardHP = kv.Value }));
            return info;
        }

        /// <summary> The level tower's next floor (05/83), while the tower runs and has one. </summary>
        private void OnEnterLevelTower(Connection conn, NetworkPacket packet)
        {
            int floor = conn.player == null ? 0 : conn.player.levelTower + 1;
            bool open = PlayerActivity(conn, "eAT_LevelTower") != null && Tables.Row("RefLevelTower", "ID", floor.ToString()) != null;
            conn.Reply(packet, new c2g.S_EnterLevelTower.data { res = open ? core.ProtoEnum.EndlessResult.SUCCESS : default(core.ProtoEnum.EndlessResult), level = floor });
        }

        /// <summary> A floor's result (05/84, res 0 won): the cards' life is kept, a win clears the floor (its stars noted) and gives its RefLevelTower Reward; the progress is pushed (05/80). </summary>
        private void OnCommitLevelTowerFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitLevelTowerFight.data req = packet.GetPacketData<c2g.C_CommitLevelTowerFight.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelTower");
            Dictionary<string, string> floor = Tables.Row("RefLevelTower", "ID", req.levelID.ToString());
            c2g.S_CommitLevelTowerFight.data reply = new c2g.S_CommitLevelTowerFight.data { success = row != null && floor != null && req.levelID == conn.player.levelTower + 1 };
            for (int i = 0; reply.success && i < req.sidList.Count && i < req.hpList.Count; i++)
            {
                conn.player.levelTowerLife[req.sidList[i]] = req.hpList[i];
            }
            if (reply.success && req.res == 0)
            {
                conn.player.levelTower = req.levelID;
                conn.player.levelTowerStars.Add(req.star);
                GiveReward(conn, Tables.Int(floor, "Reward", 0), reply.prizeList);
            }
            if (reply.success)
            {
                conn.Send(0x05, 0x80, LevelTowerInfo(conn.player, row));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A star buff of the level tower's floor just cleared (05/85), kept as the climb tower's (KeepStarBuff); the progress is pushed (05/80). </summary>
        private void OnSelectLevelTowerReward(Connection conn, NetworkPacket packet)
        {
            c2g.C_SelectLevelTowerReward.data req = packet.GetPacketData<c2g.C_SelectLevelTowerReward.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelTower");
            Player p = conn.player;
            if (row == null || req.levelId != p.levelTower
                || !KeepStarBuff(Tables.Row("RefLevelTower", "ID", req.levelId.ToString()), p.levelTowerStars, p.levelTowerBuffs, req.skillId))
            {
                return;
            }
            conn.Send(0x05, 0x80, LevelTowerInfo(p, row));
            conn.Reply(packet, new c2g.S_SelectLevelTowerReward.data { buffId = req.skillId });
        }

        /// <summary> The level tower's ranking (05/86): the players by floors cleared, and its rank prizes (Rewards). </summary>
        private void OnQueryLevelTowerRankingList(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelTower");
            c2g.S_QueryLevelTowerRankingList.data reply = new c2g.S_QueryLevelTowerRankingList.data();
            if (row != null)
            {
                List<core.ActivityRankPlayer.data> rows = new List<core.ActivityRankPlayer.data>();
                reply.myRank = ActivityRank(conn.player, x => x.levelTower, rows);
                reply.myScore = conn.player.levelTower;
                reply.rankList.AddRange(rows.Select(r => new core.ArenaPlayerInfo.data { cid = r.cid, name = r.name, icon = r.icon, teamLevel = r.teamLv, guildName = r.guildName, ranking = r.rank, score = r.score }));
                reply.rewards.AddRange(RankAwards(row));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A fallen card of the level tower revived (05/89): its life whole again, a revive used; the progress is pushed (05/80), the client reads no reply (a card not fallen is refused: nothing counted, nothing sent). </summary>
        private void OnReviveCard(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReviveCard.data req = packet.GetPacketData<c2g.C_ReviveCard.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelTower");
            int life;
            if (row != null && conn.player.levelTowerLife.TryGetValue(req.sid, out life) && life == 0)
            {
                conn.player.levelTowerLife[req.sid] = -1;
                conn.player.levelTowerRevives++;
                conn.Send(0x05, 0x80, LevelTowerInfo(conn.player, row));
            }
        }

        /// <summary> A card of the level tower healed with a blood item (05/88, item 800019 taken, 8/3): its life whole again; the progress is pushed (05/80), the client reads no reply. </summary>
        private void OnUseBloodItem(Connection conn, NetworkPacket packet)
        {
            c2g.C_UseBloodItem.data req = packet.GetPacketData<c2g.C_UseBloodItem.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelTower");
            if (row != null && TakeItems(conn, new List<core.UniformItem.data> { new core.UniformItem.data { itemID = 800019, count = 1 } }))
            {
                conn.player.levelTowerLife[req.sid] = -1;
                conn.Send(0x05, 0x80, LevelTowerInfo(conn.player, row));
            }
        }

        /// <summary> The flame gold ranking: the cards shown (Stages) and the rank prizes (Rewards). </summary>
        private static c2g.S_FlameGoldPanel.data FlameGoldPanel(Dictionary<string, string> row)
        {
            core.FGActivityInfo.data info = new core.FGActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"], rankLimit = Ints(row, "Rewards").Count };
            info.showCardId.AddRange(Ints(row, "Stages"));
            c2g.S_FlameGoldPanel.data panel = new c2g.S_FlameGoldPanel.data { info = info };
            panel.rankRewards.AddRange(RankAwards(row));
            return panel;
        }

        /// <summary> The flame gold ranking (0c/bd): this server's players who gathered flame gold in boss fights, most first (then the older role). </summary>
        private void OnQueryFlameGoldRank(Connection conn, NetworkPacket packet)
        {
            c2g.S_QueryFlameGoldRank.data reply = new c2g.S_QueryFlameGoldRank.data();
            if (PlayerActivity(conn, "eAT_FlameGold") != null)
            {
                reply.rank = ActivityRank(conn.player, x => x.flameGold, reply.rankList);
                reply.score = conn.player.flameGold;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A role's power: each card of its normal team (battle and reserve) weighs RefGeneral AtkPowerFactor x attack +
        /// DefPowerFactor x defence + HpPowerFactor x life, each at the card's level (RefCard base + growth x level).
        /// </summary>
        private static int Power(Player p)
        {
            Team team = StoredTeam(p, 0);
            double power = 0;
            foreach (Card card in p.cards.Where(c => team.battle.Contains(c.sid) || team.reserve.Contains(c.sid)))
            {
                Dictionary<string, string> row = Tables.Row("RefCard", "ID", card.cardId.ToString());
                power += General("AtkPowerFactor", 0) * (Float(row, "Attack") + Float(row, "GrowAttack") * card.level)
                    + General("DefPowerFactor", 0) * (Float(row, "Defense") + Float(row, "GrowDefense") * card.level)
                    + General("HpPowerFactor", 0) * (Float(row, "MaxHp") + Float(row, "GrowMaxHp") * card.level);
            }
            return (int)System.Math.Round(power);
        }

        /// <summary> The power competition (10/72, answered as 10/73 type 2): this server's players by power (then the older role), and its rank prizes. </summary>
        private void OnOpenPowerCompetitionUI(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_PowerRank");
            c2g.S_CompetitionInfo.data reply = new c2g.S_CompetitionInfo.data { type = 2 };
            if (row != null)
            {
                reply.beginTime = (int)ActivityBegin(row);
                reply.endTime = (int)ActivityEnd(row);
                reply.title = row["Title"];
                reply.rewardList.AddRange(RankAwards(row));
                reply.myRank = ActivityRank(conn.player, Power, reply.rankList);
                reply.myScore = Power(conn.player);
            }
            conn.Send(0x10, 0x73, reply);
        }
    }
}
