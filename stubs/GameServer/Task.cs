// Stand-in for the game server: counting the daily tasks (RefTask rows by TaskName) as the player
// does what they ask, each change pushed to the client (02/47).
using System.Collections.Generic;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private static core.TaskInfo.data TaskInfo(Player p, int id)
        {
            int count;
            p.taskCount.TryGetValue(id, out count);
            return new core.TaskInfo.data { taskId = id, completeCount = count, isPickUp = p.taskPickedUp.Contains(id) };
        }

        /// <summary> One more of what the RefTask rows named _taskName ask for, in the rows open at the player's level. </summary>
        private static void CountTask(Connection conn, string _taskName)
        {
            Player p = conn.player;
            ResetDaily(p);
            foreach (Dictionary<string, string> row in Tables.Rows("RefTask"))
            {
                int id = Tables.Int(row, "ID", 0);
                if (row["TaskName"] != _taskName || Tables.Int(row, "OpenLevel", 1) > p.teamLevel || p.taskPickedUp.Contains(id))
                {
                    continue;
                }
                int count;
                p.taskCount.TryGetValue(id, out count);
                p.taskCount[id] = count + 1;
                conn.Send(0x02, 0x47, new c2g.S_UpdateTaskInfo.data { taskInfo = TaskInfo(p, id) });
            }
        }
    }
}
