// Stand-in for the game server: the element levels (05/60 the group and its elements, 05/61 enter a level, 05/62 its
// result and the prizes to pick, 05/63 the pick, 05/65 whether a level sweeps, 05/66 its sweep).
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
        // The day's element level fights among the player's daily counters, under the client's counter of the element.
        private static readonly Dictionary<string, DailyRefresh_ValueType> DailyElementFights = new Dictionary<string, DailyRefresh_ValueType>
        {
            { "Water", DailyRefresh_ValueType.ELEMENTLEVEL_WATER }, { "Earth", DailyRefresh_ValueType.ELEMENTLEVEL_WOOD },
            { "Wind", DailyRefresh_ValueType.ELEMENTLEVEL_GOLD }, { "Fire", DailyRefresh_ValueType.ELEMENTLEVEL_FIRE }
        };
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
            On("SweepElemLevel", OnSweepElemLevel);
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
            p.daily.TryGetValue((int)DailyElementFights[row["Element"]], out fights);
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
        /// A won element level (fought or swept): takes the energy (02/03), counts a fight of the day for the element
        /// (04/02) and leaves the level's RefElementLevel RewardIDList prizes to pick one of.
        /// </summary>
        private static void WinElementLevel(Connection conn, Dictionary<string, string> row, List<int> toSelect)
        {
            Player p = conn.player;
            int key = (int)DailyElementFights[row["Element"]];
            int fights;
            p.daily.TryGetValue(key, out fights);
            p.daily[key] = fights + 1;
            conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = key, value = fights + 1 } });
            p.activity -= ElementLevelCost();
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
            p.elementWins.Add(Tables.Int(row, "ID", 0));
            p.elementToSelect.Clear();
            p.elementToSelect.AddRange(row["RewardIDList"].Split(',').Select(int.Parse));
            toSelect.AddRange(p.elementToSelect);
        }

        /// <summary> An element level's result: a win as WinElementLevel; a loss is only answered. </summary>
        private void OnCommitElemLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitElemLevel.data req = packet.GetPacketData<c2g.C_CommitElemLevel.data>();
            Dictionary<string, string> row = Tables.Row("RefElementLevel", "ID", req.elementLevelID.ToString());
            c2g.S_CommitElemLevel.data reply = new c2g.S_CommitElemLevel.data { success = CanFightElementLevel(conn.player, row) };
            if (reply.success && req.res)
            {
                WinElementLevel(conn, row, reply.toSelect);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Sweeps a level the player has won: as a won fight, without the fight. </summary>
        private void OnSweepElemLevel(Connection conn, NetworkPacket packet)
        {
            int id = packet.GetPacketData<c2g.C_SweepElemLevel.data>().id;
            Dictionary<string, string> row = Tables.Row("RefElementLevel", "ID", id.ToString());
            c2g.S_SweepElemLevel.data reply = new c2g.S_SweepElemLevel.data
            {
                success = CanFightElementLevel(conn.player, row) && conn.player.elementWins.Contains(id)
            };
            if (reply.success)
            {
                WinElementLevel(conn, row, reply.toSelect);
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
