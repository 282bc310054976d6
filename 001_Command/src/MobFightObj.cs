/*
 * Monster fight object that, after base initialisation, loads HP-threshold blood and energy drops
 * from the card's drop table and reads its monster type. It also appends the current dungeon's
 * extra mob skills to its passive skills. Each Injured call first applies the base damage
 * handling. It then compares the remaining HP fraction against every pending drop and fires each
 * one at most once.
 */
using System;


using Random = UnityEngine.Random;
using System.Collections.Generic;

/// <summary>
/// 交战对象的怪物类，可用于副本里
/// </summary>
public class MobFightObj : BaseFightObj
{
    //怪物类型
    public MonsterType monsterType;
    //是否是boss
    public bool isBoss = false;
    //属性塔Boss
    public bool isElementBoss = false;
    //属性塔小怪
    public bool isActivityTowerMonster = false;
    //属性塔难度系数
    public int elementdiff = 1;    

    //掉血相关数据
    private List<DropBloodStruct> dropBloodList = new List<DropBloodStruct>();
    /// <summary>
    /// Energy drops keyed by HP fraction. Entries are removed once fired, so each triggers only
    /// once per initialisation.
    /// </summary>
    private List<DropEnergyStruct> dropEnergyList = new List<DropEnergyStruct>();

    public MobFightObj() : base()
    {
    }

    public override void Init(int _sid, int _cardId)
    {
        base.Init(_sid, _cardId);

        //初始化掉血数据
        InitDropBlood();
        //初始化怪物类型
        InitMonsterType();
    }

    protected override void InitPassiveSkill()
    {
        base.InitPassiveSkill();
        RefCard cardData = RefCard.GetCardData(cardId);
        // Every extra dungeon skill is learned at the card's own level. A zero id ends the loop,
        // so any later ids are ignored.
        foreach (int skillId in Singleton<DungeonMgr>.Instance.CurDungeon.mobExtraSkillList)
        {
            if (skillId == 0)
            {
                return;
            }
            skillIdList.Add(skillId);
            skillLvList.Add(cardData.CardLevel);
        }
    }

    private void InitDropBlood()
    {
        RefCard cardData = RefCard.GetCardData(cardId);
        if (cardData == null)
        {
            return;
        }

        // Cleared first so that initialising again does not duplicate drops.
        dropBloodList.Clear();
        dropEnergyList.Clear();

        foreach (int dropId in cardData.DropId)
        {
            RefMonsterDrop refDrop = RefMonsterDrop.GetRef(dropId);
            if (refDrop == null)
            {
                continue;
            }
            // The drop table stores parallel lists and the threshold list's count drives the loop,
            // so BloodType, BloodHealNum and BloodNum need at least as many entries.
            for (int i = 0, imax = refDrop.GiveBloodHpPer.Count; i < imax; ++i)
            {
                DropBloodStruct drop = new DropBloodStruct();
                // Thresholds are stored in ten-thousandths: 3000 becomes 0.3, so the drop fires
                // once the HP fraction is at or below 0.3.
                drop.GiveBloodHpPer = refDrop.GiveBloodHpPer[i] / 10000f;
                drop.BloodType = refDrop.BloodType[i];
                drop.BloodHealNum = refDrop.BloodHealNum[i];
                drop.BloodNum = refDrop.BloodNum[i];
                dropBloodList.Add(drop);
            }

            for (int i = 0, imax = refDrop.GiveEnergyHpPer.Count; i < imax; ++i)
            {
                DropEnergyStruct drop = new DropEnergyStruct();
                drop.GiveEnergyHpPer = refDrop.GiveEnergyHpPer[i] / 10000f;
                drop.EnergyType = refDrop.EnergyType[i];
                drop.EnergyRecoveryNum = refDrop.EnergyRecoveryNum[i];
                drop.EnergyNum = refDrop.EnergyNum[i];
                dropEnergyList.Add(drop);
            }
        }
    }

    private void InitMonsterType()
    {
        RefCard cardData = RefCard.GetCardData(cardId);
        if (cardData == null)
        {
            return;
        }
        monsterType = cardData.MonsterType;
    }

    /// <summary> 拿到符合自己这种怪物类型的ai </summary>
    protected override void InitAI()
    {
        ai = new MobAI(this);
    }

    public override void Injured(AttackResultInfo _attackResultInfo, bool isCheckTrigger = true, bool CheckDamageLink = true)
    {
        base.Injured(_attackResultInfo, isCheckTrigger, CheckDamageLink);
        // Remaining HP fraction used against the thresholds below. E.g. 400 of 1000 HP gives 0.4,
        // which triggers a 0.5 drop but not a 0.3 one.
        float curPercent = CurHP / MaxHP;

        // Iterates backwards because matched entries are removed inside the loop.
        for (int i = dropBloodList.Count - 1; i >= 0; --i)
        {
            DropBloodStruct info = dropBloodList[i];
            if (info.GiveBloodHpPer >= curPercent)
            {
                // The show message carries the drop count and position, and the callback sends a
                // pick-up request with the heal amount.
                Action action = () => { Req.SendMsg(ReqType.FightReqPickUpDropItem, info.BloodHealNum); };
                Send.SendMsg(SendType.ShowBlood, sid, info.BloodNum, position, action);
                dropBloodList.Remove(info);
            }
        }

        for (int i = dropEnergyList.Count - 1; i >= 0; --i)
        {
            DropEnergyStruct info = dropEnergyList[i];
            if (info.GiveEnergyHpPer >= curPercent)
            {
                // Same flow as blood drops, with the energy recovery amount in the pick-up
                // request.
                Action action = () => { Req.SendMsg(ReqType.FightReqPickUpDropEnergy, info.EnergyRecoveryNum); };
                Send.SendMsg(SendType.ShowEnergy, sid, info.EnergyNum, position, action);
                dropEnergyList.Remove(info);
            }
        }
    }
}
