// Stand-in for the game server: guardians (main 0x11, a0..aa, b0 and b3): the guardians a player owns
// and their chips. The first guardian (the first RefGuardian row) comes with the GuardianUnlock level
// of RefUnlockFunction; others are compounded from RefGuardian Fragment chips. A guardian goes into
// battle (the team's guardian) or protects a card; it is trained, tamed and grown as its tables say;
// each change is pushed as 11/a2.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public class Guardian
    {
        public long sid;
        public int guardianId;
        public int level = 1;
        public int exp;
        public int growLevel;
        public int tameLevel;
        /// <summary> 1 in battle, 2 protecting cardSid, 0 neither (the client's GuardianInfo reading). </summary>
        public int status;
        public long cardSid;
        public string name = string.Empty;
    }

    public partial class Player
    {
        public List<Guardian> guardians = new List<Guardian>();
        /// <summary> Guardian chips: RefGuardian id -> count. </summary>
        public Dictionary<int, int> guardianChips = new Dictionary<int, int>();
    }

    public partial class GameServerStub
    {
        private static long nextGuardianSid = 1;

        private void RegisterGuardian()
        {
            On("QueryGuardianInfo", OnQueryGuardianInfo);
            On("PetChipList", (c, p) => c.Reply(p, PetChipList(c.player)));
            On("RenameGuardian", OnRenameGuardian);
            On("SynthesisPet", OnSynthesisPet);
            On("IntoBattle", (c, p) => SetGuardianStatus(c, p, p.GetPacketData<c2g.C_IntoBattle.data>().sid, 1, 0, new c2g.S_IntoBattle.data()));
            On("OutBattle", (c, p) => SetGuardianStatus(c, p, p.GetPacketData<c2g.C_OutBattle.data>().sid, 0, 0, new c2g.S_OutBattle.data()));
            On("PutOnPet", (c, p) =>
            {
                c2g.C_PutOnPet.data req = p.GetPacketData<c2g.C_PutOnPet.data>();
                SetGuardianStatus(c, p, req.sid, 2, req.cardSid, new c2g.S_PutOnPet.data());
            });
            On("UninstallPet", (c, p) => SetGuardianStatus(c, p, p.GetPacketData<c2g.C_UninstallPet.data>().sid, 0, 0, new c2g.S_UninstallPet.data()));
            On("UpgradeGuardian", OnUpgradeGuardian);
            On("GuardianTame", (c, p) => RaiseGuardian(c, p.GetPacketData<c2g.C_GuardianTame.data>().sid, "RefGuardiantame", "TameLevel", g => g.tameLevel, g => g.tameLevel++));
            On("GuardianGrowUp", (c, p) => RaiseGuardian(c, p.GetPacketData<c2g.C_GuardianGrowUp.data>().sid, "RefGuardiangrowup", "GrowLevel", g => g.growLevel, g => g.growLevel++));
            On("GuardianRebirth", OnGuardianRebirth);
        }

        private static core.GuardianInfo.data GuardianData(Guardian g)
        {
            return new core.GuardianInfo.data { sid = g.sid, guardianId = g.guardianId, level = g.level, status = g.status, cardId = g.cardSid, name = g.name, exp = g.exp, growLevel = g.growLevel, tameLevel = g.tameLevel };
        }

        private static Guardian AddGuardian(Player p, int guardianId)
        {
            Guardian g = new Guardian { sid = nextGuardianSid++, guardianId = guardianId };
            p.guardians.Add(g);
            return g;
        }

        private static c2g.S_PetChipList.data PetChipList(Player p)
        {
            c2g.S_PetChipList.data reply = new c2g.S_PetChipList.data();
            if (p != null)
            {
                reply.chipList.AddRange(p.guardianChips.Where(kv => kv.Value > 0).Select(kv => new core.CardchipInfo.data { chipId = kv.Key, count = kv.Value }));
            }
            return reply;
        }

        /// <summary> The player's guardians (11/a0); a player at the GuardianUnlock level without one gets the first RefGuardian. </summary>
        private void OnQueryGuardianInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_QueryGuardianInfo.data reply = new c2g.S_QueryGuardianInfo.data();
            if (p != null)
            {
                Dictionary<string, string> unlock = Tables.Row("RefUnlockFunction", "UnlockType", "GuardianUnlock");
                Dictionary<string, string> first = Tables.Rows("RefGuardian").FirstOrDefault();
                if (p.guardians.Count == 0 && unlock != null && first != null && p.teamLevel >= Tables.Int(unlock, "UnlockLevel", 0))
                {
                    AddGuardian(p, Tables.Int(first, "ID", 0));
                }
                reply.guardianList.AddRange(p.guardians.Select(GuardianData));
            }
            conn.Reply(packet, reply);
        }

        private void OnRenameGuardian(Connection conn, NetworkPacket packet)
        {
            c2g.C_RenameGuardian.data req = packet.GetPacketData<c2g.C_RenameGuardian.data>();
            Guardian g = conn.player == null ? null : conn.player.guardians.FirstOrDefault(x => x.sid == req.sid);
            string name = (req.name ?? string.Empty).Trim();
            if (g == null || name.Length == 0)
            {
                Console.WriteLine("  guardian rename refused: no such guardian or an empty name");
                return;
            }
            g.name = name;
            PushGuardians(conn, g);
            conn.Reply(packet, new c2g.S_RenameGuardian.data { result = core.ProtoEnum.SettingResult.SUCCESS });
        }

        /// <summary> A guardian compounded (11/a4) from its RefGuardian Fragment chips, one of a kind. </summary>
        private void OnSynthesisPet(Connection conn, NetworkPacket packet)
        {
            c2g.C_SynthesisPet.data req = packet.GetPacketData<c2g.C_SynthesisPet.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefGuardian", "ID", req.guardianId.ToString());
            int chips = 0;
            if (p != null)
            {
                p.guardianChips.TryGetValue(req.guardianId, out chips);
            }
            int need = Tables.Int(row, "Fragment", 0);
            if (p == null || row == null || need <= 0 || chips < need || p.guardians.Any(g => g.guardianId == req.guardianId))
            {
                conn.Reply(packet, new c2g.S_SynthesisPet.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.guardianChips[req.guardianId] = chips - need;
            PushGuardians(conn, AddGuardian(p, req.guardianId));
            conn.Send(0x11, 0xb0, PetChipList(p));
            conn.Reply(packet, new c2g.S_SynthesisPet.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS });
        }

        private static void PushGuardians(Connection conn, params Guardian[] changed)
        {
            c2g.S_UpdateGuardianInfo.data update = new c2g.S_UpdateGuardianInfo.data();
            update.guardianList.AddRange(changed.Select(GuardianData));
            conn.Send(0x11, 0xa2, update);
        }

        /// <summary>
        /// A guardian into battle (status 1: the one before it leaves), out of battle (0), protecting a
        /// card of the player's (2: the card's guardian before it leaves) or taken off (0); the changed
        /// guardians pushed (11/a2) before the reply.
        /// </summary>
        private static void SetGuardianStatus(Connection conn, NetworkPacket packet, long sid, int status, long cardSid, object reply)
        {
            Player p = conn.player;
            Guardian g = p == null ? null : p.guardians.FirstOrDefault(x => x.sid == sid);
            if (g == null || (status == 2 && FindCard(p, cardSid) == null))
            {
                Console.WriteLine("  guardian change refused: no such guardian or card");
                return;
            }
            List<Guardian> changed = p.guardians.Where(x => x != g && ((status == 1 && x.status == 1) || (status == 2 && x.status == 2 && x.cardSid == cardSid))).ToList();
            foreach (Guardian other in changed)
            {
                other.status = 0;
                other.cardSid = 0;
            }
            g.status = status;
            g.cardSid = cardSid;
            changed.Add(g);
            PushGuardians(conn, changed.ToArray());
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A training (11/a1): type 1 within the VIP level's DailyNormalTrainCount (RefVIP) a day, for the
        /// NormalGuardianCostGold gold of the RefCrystalPrice row of the day's trainings (the last row past them);
        /// type 2 for RefGeneral SpecialGuardianCostMat of the guardian material. The type's RefGuardianTrainingCrit
        /// BaseExp (TT_Normal, TT_Cost) raises the guardian through the RefGuardianLevel levels (no crits); the day's
        /// count (04/02) and the guardian (11/a2) are pushed before the reply.
        /// </summary>
        private void OnUpgradeGuardian(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpgradeGuardian.data req = packet.GetPacketData<c2g.C_UpgradeGuardian.data>();
            Player p = conn.player;
            Guardian g = p == null ? null : p.guardians.FirstOrDefault(x => x.sid == req.sid);
            c2g.S_UpgradeGuardian.data reply = new c2g.S_UpgradeGuardian.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive, type = req.type };
            int key = (int)(req.type == 1 ? DailyRefresh_ValueType.DRValue_NormalTrainCount : DailyRefresh_ValueType.DRValue_SpecialTrainCount);
            int used = 0;
            if (p != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue(key, out used);
            }
            int material = (int)General("SpecialGuardianCostMat", 0);
            if (g == null || Tables.Row("RefGuardianLevel", "Level", (g.level + 1).ToString()) == null
                || !(req.type == 1 ? used < Tables.Int(VipRow(p), "DailyNormalTrainCount", 0) && Pay(conn, true, CrystalPrice(used, "NormalGuardianCostGold"))
                    : req.type == 2 && p.guardian >= material))
            {
                conn.Reply(packet, reply);
                return;
            }
            if (req.type == 2)
            {
                p.guardian -= material;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.GuardianMat, value = p.guardian });
            }
            reply.preLevel = g.level;
            g.exp += Tables.Int(Tables.Row("RefGuardianTrainingCrit", "Type", req.type == 1 ? "TT_Normal" : "TT_Cost"), "BaseExp", 0);
            for (Dictionary<string, string> row = Tables.Row("RefGuardianLevel", "Level", g.level.ToString()); row != null && Tables.Row("RefGuardianLevel", "Level", (g.level + 1).ToString()) != null && g.exp >= Tables.Int(row, "UpgradeExp", 0); row = Tables.Row("RefGuardianLevel", "Level", g.level.ToString()))
            {
                g.exp -= Tables.Int(row, "UpgradeExp", 0);
                g.level++;
            }
            SetDaily(conn, key, used + 1);
            PushGuardians(conn, g);
            reply.result = core.ProtoEnum.GeneralErrorResult.OK;
            reply.nowLevel = g.level;
            reply.nowExp = g.exp;
            reply.critPower = 1;
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A guardian's rebirth (11/b3): a raised guardian in no battle and on no card, for the RefCardrebirthfactor
        /// PetMinCrystalCost in crystal (the shipped pet factors add nothing to it), goes back to level 1 and its taming
        /// and growth costs come back (the RefGuardiantame and RefGuardiangrowup rows below its levels: items and its own
        /// chips). The guardian is pushed (11/a2); the reply comes on 03/b3, where the recycle window reads it.
        /// </summary>
        private void OnGuardianRebirth(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long sid = packet.GetPacketData<c2g.C_GuardianRebirth.data>().sid;
            Guardian g = p == null ? null : p.guardians.FirstOrDefault(x => x.sid == sid);
            c2g.S_GuardianRebirth.data reply = new c2g.S_GuardianRebirth.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (g == null || g.status != 0 || (g.level == 1 && g.tameLevel == 0 && g.growLevel == 0)
                || !Pay(conn, false, Tables.Int(Tables.Row("RefCardrebirthfactor", "Name", "PetMinCrystalCost"), "ValueList", 0)))
            {
                conn.Send(0x03, 0xb3, reply);
                return;
            }
            string rating = Tables.Row("RefGuardian", "ID", g.guardianId.ToString())["Rating"];
            List<Dictionary<string, string>> rows = Tables.Rows("RefGuardiantame").Where(r => r["Rating"] == rating && Tables.Int(r, "TameLevel", 0) < g.tameLevel)
                .Concat(Tables.Rows("RefGuardiangrowup").Where(r => r["Rating"] == rating && Tables.Int(r, "GrowLevel", 0) < g.growLevel)).ToList();
            int chips = rows.Sum(r => Tables.Int(r, "cardChipCount", 0));
            if (chips > 0)
            {
                p.guardianChips[g.guardianId] = (p.guardianChips.ContainsKey(g.guardianId) ? p.guardianChips[g.guardianId] : 0) + chips;
                conn.Send(0x11, 0xb0, PetChipList(p));
            }
            reply.recycleItem = GiveBack(conn, rows.SelectMany(r => Pairs(r, "costItemList", "costItemCount")).ToList());
            g.level = 1;
            g.exp = 0;
            g.tameLevel = 0;
            g.growLevel = 0;
            PushGuardians(conn, g);
            reply.result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
            conn.Send(0x03, 0xb3, reply);
        }

        /// <summary>
        /// Taming (11/a6) or growth (11/a5): the table's row of the guardian's RefGuardian Rating and its present level
        /// (levelColumn) names the cost (costItemList, costItemCount: gold or bag items) and what it waits for: the growth
        /// level NeedGrowLevel, or the guardian's level NeedLevel and cardChipCount of its own chips. Paid, the level rises
        /// while the table has a row for the next; the guardian is pushed (11/a2), the only answer the client reads.
        /// </summary>
        private static void RaiseGuardian(Connection conn, long sid, string table, string levelColumn, Func<Guardian, int> level, Action<Guardian> raise)
        {
            Player p = conn.player;
            Guardian g = p == null ? null : p.guardians.FirstOrDefault(x => x.sid == sid);
            string rating = g == null ? null : Tables.Row("RefGuardian", "ID", g.guardianId.ToString())["Rating"];
            Dictionary<string, string> row = g == null ? null : Tables.Rows(table).FirstOrDefault(r => r["Rating"] == rating && r[levelColumn] == level(g).ToString());
            List<KeyValuePair<int, int>> cost = Pairs(row, "costItemList", "costItemCount");
            int chips = 0, needChips = row != null && row.ContainsKey("cardChipCount") ? Tables.Int(row, "cardChipCount", 0) : 0;
            if (g != null)
            {
                p.guardianChips.TryGetValue(g.guardianId, out chips);
            }
            if (row == null || !Tables.Rows(table).Any(r => r["Rating"] == rating && r[levelColumn] == (level(g) + 1).ToString())
                || g.growLevel < Tables.Int(row, "NeedGrowLevel", 0) || g.level < Tables.Int(row, "NeedLevel", 0) || chips < needChips || !CanPay(p, cost))
            {
                Console.WriteLine("  guardian " + table + " refused: no such guardian, at the last level, not ready or short of its cost");
                return;
            }
            PayAll(conn, cost);
            if (needChips > 0)
            {
                p.guardianChips[g.guardianId] = chips - needChips;
                conn.Send(0x11, 0xb0, PetChipList(p));
            }
            raise(g);
            PushGuardians(conn, g);
        }
    }
}
