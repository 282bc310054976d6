/*
 * Runs an honor arena fight and reports a numeric result. It sends 0 when the local player and
 * server match the recorded winner. It sends 2 when the fight timed out during the final state,
 * and 1 otherwise. The draw flag is set when the time limit runs out.
 */
using System.Collections.Generic;

public class HonorArenaDungeon : ArenaDungeon
{
    /// <summary>
    /// Set only by LimitTimeEndHandle.
    /// </summary>
    bool isDraw;

    public HonorArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup,
        RefGuildBuildingLevel _attackBuff, List<CardInfo> _defendBattle, List<CardInfo> _defendLineup,
        RefGuildBuildingLevel _defenseBuff
        )
        : base(_attackBattle, _attackLineup, _attackBuff, _defendBattle, _defendLineup, _defenseBuff)
    {
        dungeonType = DungeonType.HONOR_ARENA;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GloryArena_MaxFightTime;
        isDraw = false;
    }

    protected override void EndDungeon()
    {
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id &&
            Singleton<ArenaCombatMgr>.Instance.winnerServerId == Singleton<LoginMgr>.Instance.selectServer)
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.ATTACKER;
            Singleton<ArenaCombatMgr>.Instance.SendHonorArenaResult(0, checks);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.DEFENDER;
            // A draw needs both a timeout and the final state; a timeout outside the final state
            // is reported as 1.
            if (isDraw && Singleton<HonorArenaMgr>.Instance.isFinalState)
                Singleton<ArenaCombatMgr>.Instance.SendHonorArenaResult(2, checks);
            else
                Singleton<ArenaCombatMgr>.Instance.SendHonorArenaResult(1, checks);
        }
    }

    protected override void LimitTimeEndHandle()
    {
        // Set before calling base so the flag is already true when the end path runs.
        isDraw = true;
        base.LimitTimeEndHandle();
    }
}
