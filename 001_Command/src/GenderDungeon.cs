/*
 * An endless-dungeon mode that gives an extra skill to fighters whose card has a configured
 * gender. SetCondition keeps the first GenderReward condition; its two arguments, a GenderType
 * name and a skill id, are read again when the starting team is built and whenever a reserve card
 * replaces a fallen one. CheckCondition scores the fight in stars from the seconds left against
 * the two smallest RewardCountLimit arguments, and zero stars means failure. SetCondition has to
 * run before team creation; otherwise the gender skill is skipped and an error is logged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GenderDungeon : EndlessDungeon
{
    /// <summary>
    /// Stays null until SetCondition finds a GenderReward condition. CreatBattleTeam and
    /// CreatLineup both check it for null before parsing its arguments.
    /// </summary>
    DungeonCondition genderCcondition;

    public GenderDungeon()
    {
        battleType = BattleType.GenderDungeon;
    }

    override public void SetCondition(List<int> conditionIdList,TowerEntranceType entrance)
    {
        // The base call fills conditionList, which the loop below scans. Only the first
        // GenderReward match is kept because of the break.
        base.SetCondition(conditionIdList,entrance);

        foreach (DungeonCondition condition in conditionList)
        {
            if (condition.refCondition.Condition == LevelCondition.GenderReward)
            {
                genderCcondition = condition;
                break;
            }
        }
    }

    /// <summary>
    /// Stars come from whole seconds left: tempTime = limitTime - (int)battleTime. Example:
    /// limitTime 120 and battleTime 70.4 give tempTime 50. With limits [60, 30] sorted to star2 30
    /// and star3 60, the checks give 50&gt;0 and 50&gt;30 but not 50&gt;60, so totalStar is 2 and
    /// VictoryHandle runs.
    /// </summary>
    override protected void CheckCondition()
    {
        int tempTime = limitTime - (int)battleTime;

        totalStar = 0;
        int star2 = 0;//条件2：一星奖励，三星奖励
        int star3 = 0;//条件3：二星奖励，四星奖励
        List<int> rewardCountLimitList = new List<int>();

        // Reads the current dungeon from DungeonMgr rather than this instance, and casts it to
        // EndlessDungeon. If that dungeon is not an EndlessDungeon, the cast throws
        // InvalidCastException.
        foreach(DungeonCondition condition in ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).conditionList)
        {
            if(condition.refCondition.Condition == LevelCondition.RewardCountLimit)
                rewardCountLimitList.Add(int.Parse(condition.refCondition.ArgumentList[0]));
        }

        //三星奖励,二星奖励排序
        rewardCountLimitList.Sort(Compare);
        // The smallest limit becomes the second-star threshold. When no limit is configured, the
        // thresholds default to 1 and 2 seconds.
        if(rewardCountLimitList.Count >0)          
            star2 = rewardCountLimitList[0];
        else
            star2 = 1;
        if(rewardCountLimitList.Count >1)
            star3 = rewardCountLimitList[1];
        else
            star3 = 2;

        // All three comparisons are strict, so a tempTime exactly equal to a threshold earns no
        // star for it.
        if (tempTime >0)
            totalStar++;
        if (tempTime> star2)
            totalStar++;
        if (tempTime> star3)
            totalStar++;

        if (totalStar == 0)
            FailHandle();
        else
            VictoryHandle();
    }

    /// <summary>
    /// Orders ascending for List.Sort. Equal values return -1 instead of 0; equal ints cannot be
    /// told apart, so the sorted result is still ascending.
    /// </summary>
    int Compare(int value1, int value2)
    {
        if (value1 > value2)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Runs after the base coroutine has created every attacker, then gives skill `skill` at level
    /// 1 to each one whose card gender matches. Enum.Parse ignores case but throws on an unknown
    /// name, and int.Parse throws on a non-numeric second argument.
    /// </summary>
    protected override IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
    {
        yield return CoDelegator.Coroutine(base.CreatBattleTeam(players, _groupType));

        if (genderCcondition == null)
            Debug.LogError("没有配置性别相关条件:" + dungeonId);
        else
        {
            GenderType genderType = (GenderType)System.Enum.Parse(typeof(GenderType), genderCcondition.refCondition.ArgumentList[0],true);
            int skill = int.Parse(genderCcondition.refCondition.ArgumentList[1]);
            foreach (BaseFightObj temp in PluginSingleton<ObjectControlMgr>.Instance.attackObjList.Values)
            {
                // Fighters with no card data are skipped rather than matched.
                RefCard card = RefCard.GetCardData(temp.cardId);
                if (card == null)
                    continue;
                if (card.GenderType == genderType)
                {
                    temp.skillInfoMng.AddOneSkill(skill, 1);
                }
            }
        }
    }

    /// <summary>
    /// Replaces a fallen attacker with the first reserve card. The new fighter is built in the dead
    /// one's team slot and stand index, with the team skill, and keeps the same target. After the
    /// view messages and the starting energy, the new fighter gets the tower star-skill buffs and
    /// then the gender skill.
    /// </summary>
    override protected void CreatLineup(BaseFightObj dieObj)
    {
        // With an empty reserve the fallen slot simply stays empty.
        if (attackLineup.Count <= 0) return;
        CardInfo info = attackLineup[0];
        attackLineup.RemoveAt(0);
        int skillId = PluginSingleton<ObjectControlMgr>.Instance.GetTeamSkillId(dieObj.fightGroupType);
        int skillLv = PluginSingleton<ObjectControlMgr>.Instance.GetTeamSkillLv(dieObj.fightGroupType);

        PlayerFightObj obj = new PlayerFightObj();
        obj.Init(SidCreatMgr.Instance.GetSid(), dieObj.fightGroupType, info, ((PlayerFightObj)dieObj).teamIndex, false, ((PlayerFightObj)dieObj).standIndex, skillId, skillLv);
        ((PlayerAI)obj.ai).selectTarget = ((PlayerAI)dieObj.ai).selectTarget;

        // The newcomer appears at the dungeon's birthPos point, not where the fallen fighter
        // stood.
        Vector3 creatPosition = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, birthPos);
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
        PluginSingleton<ObjectControlMgr>.Instance.AddObj(obj, dieObj.fightGroupType, true);

        // Sent after RemoveAt(0), so the reserve view shows the shortened queue.
        Send.SendMsg(SendType.RefreshReserve, new object[] { attackLineup });
        Send.SendMsg(SendType.RefreshPlayerView, new object[] { obj.sid, obj.teamIndex, info, dieObj.fightGroupType });
        Send.SendMsg(SendType.CreatPlayer, new object[] { obj.sid, obj.cardId, obj.teamIndex, creatPosition, dieObj.fightGroupType, pos });
        Send.SendMsg(SendType.HpChange, new object[] { obj.sid, (int)obj.CurHP, (int)obj.MaxHP });

        obj.AddEnergy(PluginSingleton<GeneralDefine>.Instance.LineUpInitialEnergy);

        List<int> buffIds = new List<int>();
        List<int> status = new List<int>();
        // The buffs come from the SEVEN entrance's progress or from the activity tower's progress,
        // and both branches convert them the same way.
        if (entrance == TowerEntranceType.TowerEntranceType_SEVEN)
        {
            SevenProgressInfo pinfo = PluginSingleton<SevenMgr>.Instance.progressInfo;
            foreach (int buffId in pinfo.buffIds)
            {
                // Unknown buff ids are dropped. status gets a 1 only alongside each added skill,
                // so the two lists stay the same length for AddSkillList.
                RefEndlessStarSkill refSkill = RefEndlessStarSkill.GetRef(buffId);
                if (refSkill != null)
                {
                    buffIds.Add(refSkill.SkillId);
                    status.Add(1);
                }
            }
        }
        else
        {
            TowerLevelInfo pinfo = PluginSingleton<ActivityTowerMgr>.Instance.progressInfo;
            foreach (int buffId in pinfo.buffIds)
            {
                RefEndlessStarSkill refSkill = RefEndlessStarSkill.GetRef(buffId);
                if (refSkill != null)
                {
                    buffIds.Add(refSkill.SkillId);
                    status.Add(1);
                }
            }
        }
        obj.skillInfoMng.AddSkillList(buffIds, status,false);

        // A missing gender condition logs and returns at this point, after the star buffs have
        // already been applied.
        if (genderCcondition == null)
        {
            Debug.LogError("没有配置性别相关条件:" + dungeonId);
            return;
        }
        GenderType genderType = (GenderType)System.Enum.Parse(typeof(GenderType), genderCcondition.refCondition.ArgumentList[0],true);
        int skill = int.Parse(genderCcondition.refCondition.ArgumentList[1]);
        // Uses the newly built fighter's card; without card data no gender skill is given.
        RefCard card = RefCard.GetCardData(obj.cardId);
        if (card == null)
            return;
        if (card.GenderType == genderType)
            obj.skillInfoMng.AddOneSkill(skill,1);
    }
}
