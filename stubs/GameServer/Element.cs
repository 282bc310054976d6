// Stand-in for the game server: the element levels (05/60 the group and its elements, 05/61 enter a level, 05/62 its
// result and the prizes to pick, 05/63 the pick, 05/65 whether a level sweeps).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The RefReward prizes a won element level leaves to pick one of (none: nothing to pick). </summary>
        public List<int> elementToSelect = new List<int>();
        /// <summary> The element levels (RefElementLevel ids) the player has won. </summary>
        public HashSet<int> elementWins = new HashSet<int>();
    }

    public partial class GameServerStub
    {
        // The day's element level fights among the player's daily counters, by element (keys beside the client's).
        private const int DailyElementFights = 6100;
        // The element group this server runs (RefElementLevel Group).
        private const int ElementGroup = 1;

        private void RegisterElement()
        {
            On("QueryElemLevelInfo", (c, p) => c.Reply(p, ElementLevelInfo(c.player)));
            On("EnterElemLevel", OnEnterElemLevel);
            On("CommitElemLevel", OnCommitElemLevel);
            On("SelectElemLevelReward", OnSelectElemLevelReward);
            On("ElemLevelSweepBtn", (c, p) => c.Reply(p, new c2g.S_ElemLevelSweepBtn.data
            {
                success = c.player != null && c.player.elementWins.Contains(p.GetPacketData<c2g.C_ElemLevelSweepBtn.data>().id)
            }));
        }

        /// <summary> The group's elements (RefElementLevel rows of the group, in table order) and the prizes left to pick. </summary>
        private static c2g.S_QueryElemLevelInfo.data ElementLevelInfo(Player p)
        {
            c2g.S_QueryElemLevelInfo.data info = new c2g.S_QueryElemLevelInfo.data { group = ElementGroup };
            foreach (Dictionary<string, string> row in Tables.Rows("RefElementLevel").Where(r => Tables.Int(r, "Group", 0) == ElementGroup))
            {
                int element = (int)Enum.Parse(typeof(ElementType), row["Element"]);
                if (!info.elements.Contains(element))
                {
                    info.elements.Add(element);
                }
            }
            if (p != null)
            {
                info.toSelect.AddRange(p.elementToSelect);
            }
            return info;
        }

        /// <summary> The element level's fights of the day (RefVIP ElementLevelCount) and RefFactor ElementLevelActivityCost energy. </summary>
        private static bool CanFightElementLevel(Player p, Dictionary<string, string> row)
        {
            if (p == null || row == null || p.teamLevel < Tables.Int(row, "LvLimit", 0))
            {
                return false;
            }
            ResetDaily(p);
            int fights;
            p.daily.TryGetValue(DailyElementFights + (int)Enum.Parse(typeof(ElementType), row["Element"]), out fights);
            return fights < Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "ElementLevelCount", 0)
                && p.activity >= ElementLevelCost();
        }

        private static int ElementLevelCost()
        {
            return Tables.Int(Tables.Row("RefFactor", "ID", "ElementLevelActivityCost"), "Value", 0);
        }

        private void OnEnterElemLevel(Connection conn, NetworkPacket packet)
        {
            int id = packet.GetPacketData<c2g.C_EnterElemLevel.data>().id;
            conn.Reply(packet, new c2g.S_EnterElemLevel.data
            {
                success = CanFightElementLevel(conn.player, Tables.Row("RefElementLevel", "ID", id.ToString())),
                id = id
            });
        }

        /// <summary>
        /// An element level's result: a win takes the energy (02/03), counts a fight of the day for the element and
        /// leaves the level's RefElementLevel RewardIDList prizes to pick one of. A loss is only answered.
        /// </summary>
        private void OnCommitElemLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitElemLevel.data req = packet.GetPacketData<c2g.C_CommitElemLevel.data>();
            Dictionary<string, string> row = Tables.Row("RefElementLevel", "ID", req.elementLevelID.ToString());
            Player p = conn.player;
            c2g.S_CommitElemLevel.data reply = new c2g.S_CommitElemLevel.data { success = CanFightElementLevel(p, row) };
            if (reply.success && req.res)
            {
                int key = DailyElementFights + (int)Enum.Parse(typeof(ElementType), row["Element"]);
                int fights;
                p.daily.TryGetValue(key, out fights);
                p.daily[key] = fights + 1;
                p.activity -= ElementLevelCost();
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
                p.elementWins.Add(req.elementLevelID);
                p.elementToSelect.Clear();
                p.elementToSelect.AddRange(row["RewardIDList"].Split(',').Select(int.Parse));
                reply.toSelect.AddRange(p.elementToSelect);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Gives the picked prize (one of those the last won level left) and clears the pick. </summary>
        private void OnSelectElemLevelReward(Connection conn, NetworkPacket packet)
        {
            int rewardId = packet.GetPacketData<c2g.C_SelectElemLevelReward.data>().rewardId;
            Player p = conn.player;
            c2g.S_SelectElemLevelReward.data reply = new c2g.S_SelectElemLevelReward.data { success = p != null && p.elementToSelect.Contains(rewardId) };
            if (reply.success)
            {
                p.elementToSelect.Clear();
                GiveReward(conn, rewardId);
            }
            conn.Reply(packet, reply);
        }
    }
}
