/*
 * Friend-arena battle that reuses the arena setup with its own dungeon type and its own ending.
 * When the battle ends it stops listening for BeginFight, sets the attacker as winner if the
 * winner id equals the local player's id and the defender otherwise, and opens the friend-arena
 * result window with that outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendArenaDungeon : ArenaDungeon {

    public FriendArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff, List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff)
        : base( _attackBattle, _attackLineup, _attackBuff, _defendBattle, _defendLineup, _defenseBuff)
    {
        dungeonType = DungeonType.FriendArena;
    }

    protected override void EndDungeon()
    {
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        // The outcome comes from ArenaCombatMgr's winnerCid, not from the fight state held here.
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.Attacker;
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(true);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.Deffender;
            BaseWindowWrapper<ArenaResultWindow>.instance.OpenFriendArenaResultWindow(false);
        }
    }
}
