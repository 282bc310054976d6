/*
 * Runs a guild search fight against monsters that carry hit points over from an earlier search,
 * and tracks how much of the starting pool the fight has used. The constructor receives the saved
 * mob list and HP figures. CreatOneMob skips mobs already at zero HP, and MobExtraHandle restores
 * saved HP on the rest. Each HpChange message recomputes the remaining pool through GetRemainHp
 * and rebroadcasts it. Victory comes when every spawned mob is killed, and the win or loss report
 * sends the drop from the starting pool together with a snapshot of the defenders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 搜索副本类
/// </summary>
public class SearchDungeon : NormalDungeon
{
    /// <summary>
    /// Snapshot of the defend-side objects, filled by VictoryHandle or FailHandle and sent with the
    /// fight result.
    /// </summary>
    private List<BaseFightObj> battleMobList;
    /// <summary>
    /// Saved monsters from the earlier search; a refresh entry is matched to its saved state by
    /// refreshData.ID.
    /// </summary>
    private List<GuildLevelMobInfo> allMobList;
    private int remainHp;  //搜索时传过来的血量
    private int totalHp;  //怪物总血量
    private int curRemainHp;  //当前血量
    /// <summary>
    /// Sum of MaxHP of every attacker that has died, added in CheckAttackerDie and subtracted whole
    /// in GetRemainHp.
    /// </summary>
    private int deadPlayerHp;
    /// <summary>
    /// Count of mobs actually spawned; CheckDefenderDie compares killMobNum to this instead of the
    /// total wave size.
    /// </summary>
    private int creatAliveMob;
    
    public SearchDungeon(List<GuildLevelMobInfo> _allMobList, int _remainHp, int _totalHp)
    {
        dungeonType = DungeonType.SEARCH_DUNGEON;
        allMobList = _allMobList;
        remainHp = _remainHp;
        totalHp = _totalHp;
        curRemainHp = remainHp;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        // Pushes the starting figures to listeners once setup has finished, before any HpChange
        // message has arrived.
        Send.SendMsg(SendType.ChangeRemainHp, curRemainHp, totalHp);
    }

    protected override void EndDungeon()
    {
        base.EndDungeon();
    }

    protected override void InitMsg()
    {
        base.InitMsg();
        // Paired with the unregister in ClearMsg so the handler does not outlive the dungeon.
        Send.RegisterMsg(SendType.HpChange, OnHpChange);
    }

    protected override void ClearMsg()
    {
        base.ClearMsg();
        Send.UnregisterMsg(SendType.HpChange, OnHpChange);
    }

    /// <summary>
    /// 初始化战斗队伍
    /// </summary>
    protected override void InitBattleTeam()
    {
        // Takes the recorded lineup of the team selected by casting GuildBuildingType.COMBAT_TEAM
        // to TeamType, and copies it so that RemoveAll does not change the stored record.
        battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.GetTeam((TeamType)(int)GuildBuildingType.COMBAT_TEAM).recordBattle);
        battleTeam.RemoveAll(Predicate);  
    }

    /// <summary>
    /// 创建一个怪物
    /// </summary>
    /// <param name="temp"></param>
    protected override void CreatOneMob(RefRefreshMob temp)
    {
        // A refresh entry whose saved mob already has curHp 0 is never spawned and is not counted
        // in creatAliveMob.
        for (int i = 0; i < allMobList.Count; i++)
        {
            GuildLevelMobInfo info = allMobList[i];
            if (info == null)
                continue;
            if (info.refreshData.ID == temp.ID && info.curHp == 0)
                return;
        }
        creatAliveMob ++;
        base.CreatOneMob(temp);
    }

    protected override void MobExtraHandle(MobFightObj mobObj)
    {
        base.MobExtraHandle(mobObj);
        // Overwrites the fresh mob's HP with the saved values; if several entries share the
        // refresh id, the last one wins.
        for (int i = 0; i < allMobList.Count; i++)
        {
            GuildLevelMobInfo info = allMobList[i];
            if(info == null)
                continue;
            if(info.refreshData.ID == mobObj.RefreshId)
            {
                mobObj.BaseMaxHp = info.maxHp;
                mobObj.CurHP = info.curHp;
            }
        }
    }

    /// <summary>
    /// 血量变化消息处理
    /// </summary>
    /// <param name="_objs"></param>
    private void OnHpChange(object[] _objs)
    {
        // Recomputed on every HpChange message, whichever object's HP changed.
        curRemainHp = GetRemainHp();
        Send.SendMsg(SendType.ChangeRemainHp, curRemainHp, totalHp);
    }

    /// <summary>
    /// 检查玩家是否死亡
    /// </summary>
    /// <param name="obj"></param>
    protected override void CheckAttackerDie(BaseFightObj obj)
    {
        // A dead attacker's full MaxHP is added, so its whole bar counts against the pool even
        // after it leaves the living list.
        deadPlayerHp += (int)obj.MaxHP;
        base.CheckAttackerDie(obj);
    }

    /// <summary>
    /// 获取怪物剩余的血量
    /// </summary>
    /// <returns></returns>
    public int GetRemainHp()
    {
        // This local shadows the field; the return line reads the field through this.remainHp.
        int remainHp = 0;
        List<BaseFightObj> objList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
        for (int i = 0; i < objList.Count; i++)
        {
            BaseFightObj obj = objList[i];
            if (obj == null)
                continue;
            if (obj.roleType != RoleType.Role)
                continue;
            // Adds each living Role object's missing HP. Example: field remainHp 1000, one role
            // with MaxHP 300 and CurHP 200, and dead players worth 250, gives 1000 − 100 − 250 =
            // 650.
            remainHp += (int)(obj.MaxHP - obj.CurHP);
        }
        return this.remainHp - remainHp - deadPlayerHp;
    }

    /// <summary>
    /// 胜利处理
    /// </summary>
    protected override void VictoryHandle()
    {
        // Captured before the base handler runs, so the list holds the defenders present at the
        // moment of victory.
        battleMobList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        base.VictoryHandle();
    }

    /// <summary>
    /// 失败处理
    /// </summary>
    protected override void FailHandle()
    {
        battleMobList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        base.FailHandle();
    }

    /// <summary>
    /// 检查怪物死亡
    /// </summary>
    /// <param name="obj"></param>
    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        // Fight ends as soon as kills match the spawned count. The ended flag keeps a later death
        // from reporting victory a second time.
        if(killMobNum == creatAliveMob && !ended)
        {
            Send.SendMsg(SendType.SERVER_KILL_MONSTER, obj.sid);
            VictoryHandle();
        }
    }

    /// <summary>
    /// 发送战斗胜利的消息
    /// </summary>
    protected override void SendWinMsg()
    {
        // First argument 0 for a win and 1 for a loss. The second is the pool used so far, for
        // example 1000 − 650 = 350.
        Singleton<CombatMgr>.Instance.Send_SearchFight(0, remainHp - curRemainHp, battleMobList, checks);
    }

    /// <summary>
    /// 发送战斗失败的消息
    /// </summary>
    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.Send_SearchFight(1, remainHp - curRemainHp, battleMobList, checks);
    }
}
