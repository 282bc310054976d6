// Stand-in for the game server: the activities it runs, one RefActivity row each. At login (the
// client's 02/77 request) it answers the login prizes, then pushes each activity's icon (0c/11) and
// the panel its window shows; the windows' requests and claims are answered from the row (Title,
// Days from the server's start, Stages, Rewards as RefReward ids, Price) and the player's state.
// Activity*.cs hold the activities by group; this file the login prizes and level rewards.
using System;
using System.Collections.Generic;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Activity id -> the stages (days, levels, tasks...) whose prize the player took. </summary>
        public Dictionary<int, List<int>> activityClaimed = new Dictionary<int, List<int>>();
        /// <summary> Activity id -> a count the activity keeps (draws, crystal spent, points...). </summary>
        public Dictionary<int, int> activityCount = new Dictionary<int, int>();
    }

    public partial class GameServerStub
    {
        /// <summary> The panel each activity type pushes at login (by RefActivity Type). </summary>
        private readonly Dictionary<string, Action<Connection, Dictionary<string, string>>> activityPanels = new Dictionary<string, Action<Connection, Dictionary<string, string>>>();

        private void RegisterActivity()
        {
            On("LoginPrizeInfo", OnLoginPrizeInfo);
            On("PickUpLoginPrize", OnPickUpLoginPrize);
            On("RequireLevelReward", (c, p) => c.Reply(p, LevelRewards(c.player)));
            On("ReceiveLevelReward", OnReceiveLevelReward);
            On("OpenActivityPanel", OnOpenActivityPanel);
            RegisterActivityWelfare();
            RegisterActivityRecharge();
            RegisterActivityDraw();
            RegisterActivityExchange();
        }

        // ---- the table ----

        /// <summary> The RefActivity row of an activity type (its first row); null when the server does not run it. </summary>
        private static Dictionary<string, string> ActivityRow(string type)
        {
            return Tables.Row("RefActivity", "Type", type);
        }

        private static int ActivityId(Dictionary<string, string> row)
        {
            return Tables.Int(row, "ID", 0);
        }

        /// <summary> A list column of a row ("1,5,10"); empty when missing. </summary>
        private static List<int> Ints(Dictionary<string, string> row, string column)
        {
            List<int> list = new List<int>();
            string cell;
            if (row != null && row.TryGetValue(column, out cell))
            {
                foreach (string part in cell.Split(','))
                {
                    int value;
                    if (int.TryParse(part, out value))
                    {
                        list.Add(value);
                    }
                }
            }
            return list;
        }

        /// <summary> The activity's start (the server's start) and end (Days later), in seconds. </summary>
        private static long ActivityBegin(Dictionary<string, string> row)
        {
            return Program.OpenTime;
        }

        private static long ActivityEnd(Dictionary<string, string> row)
        {
            return Program.OpenTime + Tables.Int(row, "Days", 7) * 86400L;
        }

        private static List<int> Claimed(Player p, int activity)
        {
            List<int> list;
            if (!p.activityClaimed.TryGetValue(activity, out list))
            {
                list = new List<int>();
                p.activityClaimed[activity] = list;
            }
            return list;
        }

        private static int Count(Player p, int activity)
        {
            int count;
            p.activityCount.TryGetValue(activity, out count);
            return count;
        }

        /// <summary> The items of a RefReward row, as the client's uniform items (ids are RefUniformItem ids). </summary>
        private static List<core.UniformItem.data> PrizeItems(int rewardId)
        {
            List<core.UniformItem.data> items = new List<core.UniformItem.data>();
            foreach (KeyValuePair<int, int> item in RewardItems(rewardId))
            {
                items.Add(new core.UniformItem.data { itemID = item.Key, count = item.Value });
            }
            return items;
        }

        /// <summary> Stage i of a row's Stages/Rewards: its state for the player (0 not reached, 1 can fetch, 2 fetched). </summary>
        private static int StageStatus(Player p, int activity, int stage, bool reached)
        {
            return Claimed(p, activity).Contains(stage) ? 2 : reached ? 1 : 0;
        }

        /// <summary> Takes stage `stage` of the activity when it is reached and not yet taken: gives its RefReward. </summary>
        private static bool ClaimStage(Connection conn, int activity, int stage, int rewardId, bool reached)
        {
            if (conn.player == null || !reached || Claimed(conn.player, activity).Contains(stage))
            {
                return false;
            }
            Claimed(conn.player, activity).Add(stage);
            GiveReward(conn, rewardId);
            return true;
        }

        // ---- icons and panels ----

        /// <summary> Each activity's icon (shown, something to do) and the panel its window shows. </summary>
        private void PushActivities(Connection conn)
        {
            foreach (Dictionary<string, string> row in Tables.Rows("RefActivity"))
            {
                int todo = (int)(eActivityType)Enum.Parse(typeof(eActivityType), row["Todo"]);
                conn.Send(0x0c, 0x11, new c2g.S_UpdateActivityIcon.data { activity = ActivityId(row), showType = core.ProtoEnum.IconShowType.IST_Forever, todoType = todo, hasTodo = true });
                Action<Connection, Dictionary<string, string>> panel;
                if (activityPanels.TryGetValue(row["Type"], out panel))
                {
                    panel(conn, row);
                }
            }
        }

        /// <summary> A window asks for its activity's panel again (0c/10). </summary>
        private void OnOpenActivityPanel(Connection conn, NetworkPacket packet)
        {
            c2g.C_OpenActivityPanel.data req = packet.GetPacketData<c2g.C_OpenActivityPanel.data>();
            Dictionary<string, string> row = Tables.Row("RefActivity", "ID", req.activityId.ToString());
            Action<Connection, Dictionary<string, string>> panel;
            if (conn.player != null && row != null && activityPanels.TryGetValue(row["Type"], out panel))
            {
                panel(conn, row);
            }
        }

        // ---- login prizes: the seven-day login (prize id 1) and the festival's (id 2) ----

        /// <summary> The login prizes of the rows of type eAT_Unfixed: a prize a day from the role's first day. </summary>
        private void OnLoginPrizeInfo(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoginPrizeInfo.data reply = new c2g.S_LoginPrizeInfo.data();
            if (conn.player != null)
            {
                foreach (Dictionary<string, string> row in Tables.Rows("RefActivity"))
                {
                    if (row["Type"] == "eAT_Unfixed")
                    {
                        reply.prizeInfoList.Add(LoginPrize(conn.player, row));
                    }
                }
            }
            conn.Reply(packet, reply);
            if (conn.player != null)
            {
                PushActivities(conn);
            }
        }

        /// <summary> The day of a login prize the player is on: 1 on the day the role was made. </summary>
        private static int LoginDay(Player p)
        {
            DateTime created = DateTimeOffset.FromUnixTimeSeconds(p.createTime).LocalDateTime.Date;
            return (DateTime.Today - created).Days + 1;
        }

        private static core.LoginPrizeInfo.data LoginPrize(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            List<int> prizes = Ints(row, "Rewards");
            int today = Math.Min(LoginDay(p), prizes.Count);
            bool takenToday = Claimed(p, id).Contains(today);
            core.LoginPrizeInfo.data info = new core.LoginPrizeInfo.data
            {
                id = id,
                title = row["Title"],
                leftDays = (int)Math.Max(0, (ActivityEnd(row) - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) / 86400),
                isPickedUp = takenToday ? (int)EGotPrizeState.EGPS_PICKED : (int)EGotPrizeState.EGPS_BEEN_GOT,
            };
            info.prizeList.AddRange(prizes);
            // The days before today, and today once taken; canPickUp tells whether today's is still there.
            for (int day = 1; day < today || (day == today && takenToday); day++)
            {
                info.pickedUp.Add(Claimed(p, id).Contains(day) ? (int)EPostalPrizeState.EPS_HAD_BEEN_PICKEDUP : (int)EPostalPrizeState.EPS_MAKEUP);
            }
            info.canPickUp.Add(takenToday ? (int)EPostalPrizeState.EPS_MAKEUP : (int)EPostalPrizeState.EPS_HAD_BEEN_PICKEDUP);
            return info;
        }

        /// <summary> Today's login prize (02/78): once a day, the day's RefReward. </summary>
        private void OnPickUpLoginPrize(Connection conn, NetworkPacket packet)
        {
            c2g.C_PickUpLoginPrize.data req = packet.GetPacketData<c2g.C_PickUpLoginPrize.data>();
            Dictionary<string, string> row = Tables.Row("RefActivity", "ID", req.prizeId.ToString());
            if (conn.player == null || row == null || row["Type"] != "eAT_Unfixed")
            {
                return;
            }
            List<int> prizes = Ints(row, "Rewards");
            int today = Math.Min(LoginDay(conn.player), prizes.Count);
            if (ClaimStage(conn, req.prizeId, req.day, prizes[today - 1], req.day == today))
            {
                conn.Reply(packet, new c2g.S_PickUpLoginPrize.data { prizeId = req.prizeId, day = req.day });
            }
        }

        // ---- level rewards: a prize at each team level of the eAT_LevelReward row's Stages ----

        private static c2g.S_RequireLevelReward.data LevelRewards(Player p)
        {
            c2g.S_RequireLevelReward.data reply = new c2g.S_RequireLevelReward.data();
            Dictionary<string, string> row = ActivityRow("eAT_LevelReward");
            if (p == null || row == null)
            {
                return reply;
            }
            List<int> levels = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < levels.Count && i < rewards.Count; i++)
            {
                reply.rewardList.Add(LevelReward(p, ActivityId(row), levels[i], rewards[i]));
            }
            return reply;
        }

        private static core.StageAwardInfo.data LevelReward(Player p, int activity, int level, int rewardId)
        {
            core.StageAwardInfo.data stage = new core.StageAwardInfo.data { stage = level, lv = level, rewardID = rewardId, status = StageStatus(p, activity, level, p.teamLevel >= level) };
            stage.itemList.AddRange(PrizeItems(rewardId));
            return stage;
        }

        /// <summary> A level reward (0a/02): reached and not taken -> its prize, the stage again (0a/04), then the reply. </summary>
        private void OnReceiveLevelReward(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReceiveLevelReward.data req = packet.GetPacketData<c2g.C_ReceiveLevelReward.data>();
            Dictionary<string, string> row = ActivityRow("eAT_LevelReward");
            int index = Ints(row, "Stages").IndexOf(req.level);
            if (conn.player == null || index < 0)
            {
                return;
            }
            int rewardId = Ints(row, "Rewards")[index];
            if (ClaimStage(conn, ActivityId(row), req.level, rewardId, conn.player.teamLevel >= req.level))
            {
                conn.Send(0x0a, 0x04, new c2g.S_UpdateLevelReward.data { reward = LevelReward(conn.player, ActivityId(row), req.level, rewardId) });
                conn.Reply(packet, new c2g.S_LevelGift_Fetch.data { ret = core.ProtoEnum.LevelGiftResult.LevelGiftResult_Success, level = req.level });
            }
        }
    }
}
