/*
 * Guild final PVE mode with many monsters, built on GuildFinalPveOne. It uses its own time limit,
 * monster cap and wave delay from GeneralDefine, and starts score at 0. Win and loss both submit
 * the kill count and the score truncated to int.
 */
using UnityEngine;
using core.ProtoEnum;


public class GuildFinalPveMore : GuildFinalPveOne
{
    public GuildFinalPveMore()
    {
        dungeonType = DungeonType.GuildFinalPveMore;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveMoreLimitTime;
        limitMobNum = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveMoreMaxMonsterNum;
        refreshWaveDelay = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveMoreRefreshTime;

        score = 0;
    }

    protected override void SendWinMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitGuildFinalFight(killMobNum, (int)score);
    }

    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitGuildFinalFight(killMobNum, (int)score);
    }
}
