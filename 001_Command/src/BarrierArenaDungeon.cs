/*
 * Reuses ArenaDungeon's setup, fight and death handling, changes the dungeon type, and replaces
 * the end step. EndDungeon does not call the base: it unregisters the BeginFight handler, records
 * the winner from winnerCid, opens the loss window on a loss, and sends 0 for a local win or 1
 * otherwise.
 */
using UnityEngine;

using System.Collections.Generic;

using core;
using core.ProtoEnum;

/// <summary>
/// 战役副本
/// </summary>
public class BarrierArenaDungeon : ArenaDungeon
{
    //跳转过来的
    public BarrierArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff,
        List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff)
        : base(_attackBattle, _attackLineup, _attackBuff, _defendBattle, _defendLineup, _defenseBuff)
    {
        // Set after the base constructor, replacing its arena type.
        dungeonType = DungeonType.DUNGEON_TYPE_RICH;
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    protected override void EndDungeon()
    {
        // Because base.EndDungeon is not called, ArenaDungeon's save request is not sent in this
        // mode.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            // The winner recorded by the victory or failure handling is replaced here by the one
            // derived from winnerCid.
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.ATTACK;

            Singleton<ArenaCombatMgr>.Instance.Send_RichRiskCommitFight(0);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.DEFEND;
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(false);
            Singleton<ArenaCombatMgr>.Instance.Send_RichRiskCommitFight(1);
        }
    }
}
