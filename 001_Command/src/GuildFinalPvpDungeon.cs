/*
 * Runs a guild final PvP fight on top of ArenaDungeon. It counts defending player deaths and
 * commits that count with the result. When each player fight object is created it gets guild bonus
 * skills: attackers use the local guild's battle info, and defenders use the opposing guild's.
 */
using UnityEngine;
using System.Collections.Generic;
using FightResult = core.ProtoEnum.FightResult;

public class GuildFinalPvpDungeon : ArenaDungeon
{
    /// <summary>
    /// Defender-side player deaths in this fight; only CheckDie raises it.
    /// </summary>
    int killNum;

    public GuildFinalPvpDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff,
        List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff) : base(_attackBattle, _attackLineup, _attackBuff,
         _defendBattle, _defendLineup, _defenseBuff)
    {
        dungeonType = DungeonType.GUILD_FINAL_PVP;
        killNum = 0;
    }

    protected override void EndDungeon()
    {
        // The BeginFight handler is removed before the result is committed, so it does not run
        // after the end.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
        // Winning needs both the character id and the selected server to match the recorded
        // winner; the same id on another server counts as a loss.
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id &&
            Singleton<ArenaCombatMgr>.Instance.winnerServerId == Singleton<LoginMgr>.Instance.selectServer)
        {
            Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildFinalFight(FightResult.WIN, killNum, checks);
        }
        else
            Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildFinalFight(FightResult.LOST, killNum, checks);
    }

    protected override void PlayerCreatHandle(PlayerFightObj fightObj)
    {
        base.PlayerCreatHandle(fightObj);
        List<int> skillId = new List<int>();
        List<int> skillLevel = new List<int>();
        GuildBattlefield info = BaseWindowWrapper<GuildWarFinalWindow>.instance.battlefieldInfo;
        // Attackers draw levels from whichever side is the local guild. The else branch uses != to
        // take the other guild.
        if (fightObj.fightGroupType == FightGroupType.ATTACKER)
        {
            GuildBattleInfo tempInfo = info.attackGuild.guildId ==
                                       PluginSingleton<GuildMgr>.Instance.longGuildId
                ?
                info.attackGuild : info.defendGuild;
            // Multi-count skill is checked first, then single-count; each is added only at a
            // positive level, so the lists keep that order.
            int levelTemp = tempInfo.GetMultiCountLevel();
            if (levelTemp > 0)
            {
                skillId.Add(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiSkillID);
                skillLevel.Add(levelTemp);
            }
            levelTemp = tempInfo.GetSingleCountLevel();
            if (levelTemp > 0)
            {
                skillId.Add(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleSkillID);
                skillLevel.Add(levelTemp);
            }

        }
        else
        {
            GuildBattleInfo tempInfo = info.attackGuild.guildId !=
                                       PluginSingleton<GuildMgr>.Instance.longGuildId
                ?
                info.attackGuild : info.defendGuild;
            int levelTemp = tempInfo.GetMultiCountLevel();
            if (levelTemp > 0)
            {
                skillId.Add(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiSkillID);
                skillLevel.Add(levelTemp);
            }
            levelTemp = tempInfo.GetSingleCountLevel();
            if (levelTemp > 0)
            {
                skillId.Add(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleSkillID);
                skillLevel.Add(levelTemp);
            }

        }
        fightObj.skillInfoMng.AddSkillList(skillId, skillLevel);
    }

    public override void CheckDie(BaseFightObj dieObj)
    {
        base.CheckDie(dieObj);
        // Only player-type defenders count; other role types dying on the defender side leave
        // killNum unchanged.
        if (dieObj.fightGroupType == FightGroupType.DEFENDER && dieObj.roleType == RoleType.PLAYER)
        {
            killNum++;
        }
    }
}
