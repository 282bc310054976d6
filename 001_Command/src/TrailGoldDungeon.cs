/*
 * Runs the gold trial, which reuses the experience trial's flow but spawns gold chests instead of
 * mobs. Its submitted score is scaled by TrialScoreDamageFactor, and the raw score is stored in
 * CombatMgr.
 */
using UnityEngine;

/// <summary>
/// 挑战金币副本类
/// </summary>
public class TrailGoldDungeon : TrailExpDungeon
{
    
    public TrailGoldDungeon()
    {
        dungeonType = DungeonType.TRIAL_DUNGEON;
        battleType = BattleType.GOLD;
        // Monster cap and wave delay keep the values set by the base constructor; only the time
        // limit changes.
        limitTime = PluginSingleton<GeneralDefine>.Instance.TrailGoldLimitTime;
    }
    
    /// <summary>
    /// 创建一个怪物，金币副本为宝箱
    /// </summary>
    /// <param name="temp"></param>
    protected override void CreatOneMob(RefRefreshMob temp)
    {
        ChestFightObj obj = new ChestFightObj();
        // Random.Range with int bounds excludes the maximum, so any index of MobID and Pos can be
        // chosen.
        int cardId = temp.MobID[Random.Range(0, temp.MobID.Count)];
        string mobPos = temp.Pos[Random.Range(0, temp.Pos.Count)];
        bool _isBoss = bossId == cardId;
        obj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), cardId);
        // Gold values come from TrailDropGoldFactor × teamLevel and that product ×
        // TrailGoldFactor, truncated. For example, 10 × 20 = 200, and 200 × 1.5 = 300.
        obj.InitGoldInfo(PluginSingleton<GeneralDefine>.Instance.TrailDropGoldFactor * PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel, (int)(PluginSingleton<GeneralDefine>.Instance.TrailDropGoldFactor * PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel * PluginSingleton<GeneralDefine>.Instance.TrailGoldFactor));
        obj.group = temp.Group;
        obj.isBoss = _isBoss;
        obj.RefreshId = temp.ID;
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(temp.DungeonID, mobPos);
        Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(temp.DungeonID, mobPos);
        Singleton<ObjectControlMgr>.Instance.AddObj(obj, FightGroupType.Defend, true);
        Send.SendMsg(SendType.CreatMob, obj.sid, obj.cardId, pos, bossId == obj.cardId, eular);
        ((MobAI)(obj.ai)).SetBirthPos(pos);
    }

    /// <summary>
    /// 发送战斗胜利请求
    /// </summary>
    protected override void SendWinMsg()
    {
        // Raw score is kept in curTrailDamage, while the server receives the score ×
        // TrialScoreDamageFactor, truncated. For example, 150 × 2 = 300.
        Singleton<CombatMgr>.Instance.curTrailDamage = (int)score;
        Singleton<CombatMgr>.Instance.Send_CommitTrialFight((int)battleTime, (int)(score * PluginSingleton<GeneralDefine>.Instance.TrialScoreDamageFactor), checks, 0);
    }

    /// <summary>
    /// 发送战斗失败请求
    /// </summary>
    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.curTrailDamage = (int)score;
        Singleton<CombatMgr>.Instance.Send_CommitTrialFight((int)battleTime, (int)(score * PluginSingleton<GeneralDefine>.Instance.TrialScoreDamageFactor), checks, 0);
    }
}
