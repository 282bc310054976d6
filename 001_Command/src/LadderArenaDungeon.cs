/*
 * Ladder arena fight that keeps a battle index. At the end it records Winner and commits WIN or
 * LOST. A win needs the local character id and the selected server to match the recorded winner.
 */
using UnityEngine;
using System.Collections.Generic;
using FightResult = core.ProtoEnum.FightResult;

public class LadderArenaDungeon : ArenaDungeon
{
    /// <summary>
    /// Stored from the constructor; nothing in this class reads it.
    /// </summary>
    public int battleIndex;
    public LadderArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup,
        RefGuildBuildingLevel _attackBuff, List<CardInfo> _defendBattle, List<CardInfo> _defendLineup,
        RefGuildBuildingLevel _defenseBuff, int _battleIndex)
        : base(_attackBattle, _attackLineup, _attackBuff, _defendBattle, _defendLineup, _defenseBuff)
    {
        dungeonType = DungeonType.LADDER_ARENA;
        battleIndex = _battleIndex;
    }

    protected override void EndDungeon()
    {
        // Unregistered before the result so BeginFight handling stops once the fight ends.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id &&
            Singleton<ArenaCombatMgr>.Instance.winnerServerId == Singleton<LoginMgr>.Instance.selectServer)
        {
            // Winner is set before the result is sent.
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.ATTACKER;
            Singleton<ArenaCombatMgr>.Instance.SendLadderArenaResult(FightResult.WIN,checks);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.DEFENDER;
            Singleton<ArenaCombatMgr>.Instance.SendLadderArenaResult(FightResult.LOST, checks);
        }
    }
}
