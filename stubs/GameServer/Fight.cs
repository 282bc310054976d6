// Stand-in for the game server: level fights (5/05 enter a level, 5/10 commit its result).
using System;
using System.Collections.Generic;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterFight()
        {
            On("EnterLevel", OnEnterLevel);
        }

        /// <summary> Enters a level of RefLevel; the client builds its waves from its own tables. </summary>
        private void OnEnterLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterLevel.data req = packet.GetPacketData<c2g.C_EnterLevel.data>();
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", req.level.ToString());
            if (conn.player == null || row == null)
            {
                conn.Reply(packet, new c2g.S_EnterLevel.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, levelID = req.level });
                return;
            }
            conn.Reply(packet, new c2g.S_EnterLevel.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, levelID = req.level });
        }
    }
}
