/*
 * Grades a hard-mode normal level against its configured conditions. Init reads the level's
 * KillAll condition to decide whether victory needs every monster dead. Each attacker death adds
 * that object's max HP to deadPlayerHp, so the total-HP check still counts fallen members.
 * CheckStar starts at three stars and takes one away per failed condition, filling descList and
 * successList in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class HardNormalDungeon : NormalDungeon
{
    /// <summary>
    /// Texts of the evaluated conditions; the index lines up with successList.
    /// </summary>
    public List<string> descList = new List<string>();
    public List<bool> successList = new List<bool>();
    /// <summary>
    /// Sum of MaxHP of dead attackers, added to the denominator of TOTAL_HP_MORE.
    /// </summary>
    float deadPlayerHp;
    /// <summary>
    /// True only when the level's KillAll argument is 1; stays false when no such condition exists.
    /// </summary>
    bool killAllMonster;

    public HardNormalDungeon() : base()
    {
        dungeonType = DungeonType.NORMAL_HARD;
        battleType = BattleType.SCENE_NORMAL;
        limitTime = PluginSingleton<GeneralDefine>.Instance.HardNormalLimitTime;
    }

    public override void Init(int _levelId, string _staticPos, string _birthPos)
    {
        base.Init(_levelId, _staticPos, _birthPos);
        RefLevel levelTemp = RefLevel.GetRefLevel(dungeonId);
        if (levelTemp == null)
            return;
        for (int i = 0; i < levelTemp.ConditionList.Count; i++)
        {
            RefLevelCondition conTemp = RefLevelCondition.GetRef(levelTemp.ConditionList[i]);
            if (conTemp == null)
                continue;
            if (conTemp.Condition != LevelCondition.KillAll)
                continue;
            // A missing argument gives 0, which leaves the flag off; int.Parse throws on
            // non-numeric text.
            int temp = conTemp.ArgumentList.Count > 0 ? int.Parse(conTemp.ArgumentList[0]) : 0;
            killAllMonster = temp == 1;
            // Only the first KillAll condition found is used.
            break;
        }
    }

    protected override void CheckAttackerDie(BaseFightObj obj)
    {
        base.CheckAttackerDie(obj);
        deadPlayerHp += obj.MaxHP;
    }

    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        // Without KillAll the base defender-death rules decide victory.
        if (!killAllMonster)
        {
            base.CheckDefenderDie(obj);
            return;
        }
        // With KillAll, victory waits until every spawned monster is killed.
        if (killMobNum == totalMobNum && !ended)
        {
            //通知怪死
            Send.SendMsg(SendType.MONSTER_DIE_NOTITY, obj.sid);
            VictoryHandle();
        }
    }

    protected override void CheckStar()
    {
        // Cleared first so repeated grading does not pile up entries.
        descList.Clear();
        successList.Clear();
        RefLevel levelTemp = RefLevel.GetRefLevel(dungeonId);
        if (levelTemp == null)
        {
            base.CheckStar();
            return;
        }
        // Levels with fewer than three conditions fall back to base grading.
        if (levelTemp.ConditionList.Count < 3)
        {
            base.CheckStar();
            Debug.LogError("条件不足三个，无法正常判断，使用普通关卡逻辑");
            return;
        }
        starValue = 3;
        for (int i = 0; i < levelTemp.ConditionList.Count; i++)
        {
            RefLevelCondition conTemp = RefLevelCondition.GetRef(levelTemp.ConditionList[i]);
            if (conTemp == null)
                continue;
            // Conditions with no argument are skipped, except KillAll. Skipped conditions cost no
            // star and get no list entry.
            if (conTemp.ArgumentList.Count == 0 && conTemp.Condition != LevelCondition.KillAll)
            {
                Debug.LogError("参数没填：" + levelTemp.ConditionList[i]);
                continue;
            }
            int temp = conTemp.ArgumentList.Count > 0 ? int.Parse(conTemp.ArgumentList[0]) : 0;
            string comment = conTemp.GetComment();
            bool condition = true;
            switch (conTemp.Condition)
            {
                case LevelCondition.HP_MORE:
                    // Any death fails HP_MORE. Otherwise every living attacker must keep
                    // CurHP/MaxHP at or above temp%: with temp 50, 400/1000 = 0.4 fails.
                    if (deadCount > 0)
                    {
                        condition = false;
                        break;
                    }
                    foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
                    {
                        if (obj == null) continue;
                        if (obj.CurHP / obj.MaxHP < temp / 100f)
                        {
                            condition = false;
                        }
                    }
                    break;
                case LevelCondition.DEAD_LESS:
                    // Passes only when deaths are strictly fewer than temp: with temp 2, 0 or 1
                    // deaths pass.
                    if (deadCount >= temp)
                    {
                        condition = false;
                    }
                    break;
                case LevelCondition.TIME_LESS:
                    // Elapsed battle seconds must stay strictly below temp.
                    if (battleTime >= temp)
                    {
                        condition = false;
                    }
                    break;
                case LevelCondition.KillAll:
                    // KillAll always counts as met when grading.
                    break;
                case LevelCondition.TOTAL_HP_MORE:
                    // Current HP of living attackers divided by max HP of living plus dead. For
                    // example, 600 over 1000 living plus 1000 dead is 0.3, which fails a temp of
                    // 50.
                    float res = 0, res2 = deadPlayerHp;
                    foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
                    {
                        if (obj == null) continue;
                        res += obj.CurHP;
                        res2 += obj.MaxHP;
                    }
                    if (res / res2 < temp / 100f)
                    {
                        condition = false;
                    }
                    break;
                default:
                    Debug.LogError("未处理的类型：" + conTemp.Condition);
                    // Unknown types skip both the star deduction and the list entries.
                    continue;
            }
            if (!condition)
                starValue--;
            descList.Add(comment);
            successList.Add(condition);
        }
    }
}
