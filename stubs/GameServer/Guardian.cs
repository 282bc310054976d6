// Stand-in for the game server: guardians (main 0x11, a0..aa and b0): the guardians a player owns
// and their chips. The first guardian (the first RefGuardian row) comes with the GuardianUnlock level
// of RefUnlockFunction; others are compounded from RefGuardian Fragment chips. A guardian goes into
// battle (the team's guardian) or protects a card; each change is pushed as 11/a2.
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
        }

        private static core.GuardianInfo.data GuardianData(Guardian g)
        {
            return new core.GuardianInfo.data { sid = g.sid, guardianId = g.guardianId, level = g.level, status = g.status, cardId = g.cardSid, name = g.name };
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
    }
}
