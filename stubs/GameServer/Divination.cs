// Stand-in for the game server: the special divination (the magic card draw, draw type 3, RefRandomCard
// Magic). It runs for settings magicDrawDays from the server's start while RefRandomCard ships a Magic
// row; its cards are the uniform ids of the row's Cards column (read by this server only), shown on
// the draw state (03/20) and drawn by the card draw (03/22) at the row's costs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameServerStub
    {
        // The client's draw type of the special divination (LotteryMgr.MagicDrawOnce).
        private const int MagicDrawType = 3;

        private long MagicDrawEnd()
        {
            return Program.OpenTime + settings.magicDrawDays * 86400L;
        }

        private bool MagicDrawOpen()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return DrawRow(MagicDrawType) != null && now >= Program.OpenTime && now < MagicDrawEnd();
        }

        /// <summary> The special divination on the draw state: open or not, its dates and its cards. </summary>
        private void MagicDrawInfo(core.RandomCardInfo.data info)
        {
            info.isMagicDrawOpen = MagicDrawOpen();
            info.magicDrawBeginDate = (int)Program.OpenTime;
            info.magicDrawEndDate = (int)MagicDrawEnd();
            info.magicDrawCards.AddRange(Ints(DrawRow(MagicDrawType), "Cards"));
        }

        /// <summary> The cards a draw type draws among: the special divination's cards (none while it is closed); null for the others. </summary>
        private List<int> MagicDrawPool(int type)
        {
            if (type != MagicDrawType)
            {
                return null;
            }
            if (!MagicDrawOpen())
            {
                return new List<int>();
            }
            return Ints(DrawRow(type), "Cards").Select(id => Tables.Int(Tables.Row("RefUniformItem", "UniformID", id.ToString()), "ItemID", 0)).Where(id => id > 0).ToList();
        }
    }
}
