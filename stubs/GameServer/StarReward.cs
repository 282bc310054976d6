// Stand-in for the game server: a scene's star chests (RefScene LevelPrizeStar: the stars its normal and elite levels
// must hold, LevelPrize: the RefReward each gives), 05/11 one taken once, 05/13 those the player has taken.
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The star chests taken (scene and star). </summary>
        public List<core.SceneStarReward.data> starRewards = new List<core.SceneStarReward.data>();
    }

    public partial class GameServerStub
    {
        private void RegisterStarReward()
        {
            On("ReceiveStarRewardList", (c, p) =>
            {
                c2g.S_ReceiveStarRewardList.data reply = new c2g.S_ReceiveStarRewardList.data();
                reply.rewardList.AddRange(c.player.starRewards);
                c.Reply(p, reply);
            });
            On("ReceiveTripleStarAward", OnReceiveTripleStarAward);
        }

        /// <summary> A star chest of a scene (05/11): its stars held on the scene's levels and not taken before, its prize given. </summary>
        private void OnReceiveTripleStarAward(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReceiveTripleStarAward.data req = packet.GetPacketData<c2g.C_ReceiveTripleStarAward.data>();
            Player p = conn.player;
            Dictionary<string, string> scene = Tables.Row("RefScene", "SceneID", req.sceneId.ToString());
            c2g.S_ReceiveTripleStarAward.data reply = new c2g.S_ReceiveTripleStarAward.data { sceneId = req.sceneId, star = req.star };
            if (scene != null && !p.starRewards.Any(r => r.sceneId == req.sceneId && r.star == req.star))
            {
                List<string> stars = scene["LevelPrizeStar"].Split(',').ToList();
                int index = stars.IndexOf(req.star.ToString());
                int held = (scene["NormalLevelList"] + "," + scene["DifficultLevelList"]).Split(',')
                    .Sum(l => { int id, s; return int.TryParse(l, out id) && p.levelStars.TryGetValue(id, out s) ? s : 0; });
                if (index >= 0 && held >= req.star)
                {
                    GiveReward(conn, int.Parse(scene["LevelPrize"].Split(',')[index]));
                    p.starRewards.Add(new core.SceneStarReward.data { sceneId = req.sceneId, star = req.star });
                    reply.success = true;
                }
            }
            conn.Reply(packet, reply);
        }
    }
}
