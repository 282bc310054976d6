/*
 * A summoned fighter that takes its stats from an owner and ends after a fixed lifetime. The
 * constructor reads the lifetime from the skill's extra parameter and picks a drone or party-card
 * role from the settle type. InitFightProp then either grows card stats by level (overlay) or
 * copies the owner's stats scaled by the skill's damage rate. Process adds up dungeon intervals
 * and zeroes HP once the lifetime is reached.
 */
using UnityEngine;

public class SummonFightObj : PlayerFightObj {

    public BaseFightObj owenerObj;
    private RefSkillInfo refSkillInfo;
    private int skillLv;
    private float curTime;
    private float lifeTime;
    public SummonFightObj(BaseFightObj owener, RefSkillInfo _refSkillInfo, int _skillLv)
        : base()
    {
        owenerObj = owener;
        refSkillInfo = _refSkillInfo;
        skillLv = _skillLv;
        curTime = 0;
        // ExtraParameter must parse as an integer or int.Parse throws; a value of 50000 gives a
        // lifetime of 5.0, which Process compares against summed BaseDungeon.Interval values.
        lifeTime = int.Parse(refSkillInfo.ExtraParameter) / 10000.0f;
        roleType = refSkillInfo.SettleType == SettleType.Overlay ? RoleType.Drone : RoleType.PartyCard;
    }

    protected override void InitFightProp()
    {
        base.InitFightProp();
        // Uses the owner's level while the owner has this skill active, otherwise the skill level.
        level = GetSummonlv();
        if (refSkillInfo.SettleType == SettleType.Overlay)
        {
            RefCard refCard = RefCard.GetCardData(cardId);
            if (refCard == null)
            {
                Debug.LogError("错误的cardId：" + cardId);
                // With no card data the method returns early, so only the base stats from
                // base.InitFightProp remain.
                return;
            }
            baseAtk += refCard.GrowAttack * level;
            baseDef += refCard.GrowDefense * level;
            baseMaxHP += refCard.GrowMaxHp * level;
            maxHP = baseMaxHP * (1.0f + maxHpPer);
            curHP = maxHP;
        }
        else
        {
            // The rate is in ten-thousandths: 5000 gives 0.5, so the summon gets half of each
            // owner stat below.
            float rate = refSkillInfo.GetExtraDamagePer(skillLv) / 10000.0f;
            baseAtk = rate * owenerObj.baseAtk;
            atkPer = rate * owenerObj.atkPer;
            baseDef = rate * owenerObj.baseDef;
            defPer = rate * owenerObj.defPer;
            // Clamped to at least 1 so that a zero rate still leaves the summon with some HP.
            baseMaxHP = Mathf.Max(1, rate * owenerObj.baseMaxHP);
            maxHpPer = rate * owenerObj.maxHpPer;
            maxHP = baseMaxHP * (1.0f + maxHpPer);
            curHP = maxHP;

            critLevel = rate * owenerObj.critLevel;
            critRate = rate * owenerObj.critRate;
            critResistLevel = rate * owenerObj.critResistLevel;
            critResistRate = rate * owenerObj.critResistRate;
            doDgeLevel = rate * owenerObj.doDgeLevel;
            doDge = rate * owenerObj.doDge;
            percisionLevel = rate * owenerObj.percisionLevel;
            percision = rate * owenerObj.percision;
            parryLevel = rate * owenerObj.parryLevel;
            parry = rate * owenerObj.parry;
            breakParryLevel = rate * owenerObj.breakParryLevel;
            breakParry = rate * owenerObj.breakParry;

            // These five are added on top of what base.InitFightProp set, while the stats above
            // overwrite it.
            critDamage += rate * owenerObj.critDamage;
            atkSpeed += rate * owenerObj.atkSpeed;
            hpLeechPer += rate * owenerObj.hpLeechPer;
            damagePer += rate * owenerObj.damagePer;
            DefensePer += rate * owenerObj.DefensePer;
        }
    }

    /// <summary>
    /// 战术卡
    /// </summary>
    public void AttributeAdd(float valueRate) {
        baseAtk += valueRate * owenerObj.baseAtk;
        atkPer += valueRate * owenerObj.atkPer;
        baseDef += valueRate * owenerObj.baseDef;
        defPer += valueRate * owenerObj.defPer;
        // Each call adds at least 1 to base max HP, even when the rate is zero.
        baseMaxHP += Mathf.Max(1, valueRate * owenerObj.baseMaxHP);
        maxHpPer += valueRate * owenerObj.maxHpPer;

        // Recomputes max HP and raises current HP by only the increase.
        float newMaxHP = baseMaxHP * (1.0f + maxHpPer);
        // If max HP goes from 100 to 150 while current HP is 60, current HP becomes 110, so damage
        // already taken is kept.
        curHP += newMaxHP - maxHP;
        maxHP = newMaxHP;
    }

    protected override void InitPassiveSkill()
    {
        // Only drones get passive skills. The level is set first so that base.InitPassiveSkill
        // sees the summon level.
        if (roleType == RoleType.Drone)
        {
            level = GetSummonlv();
            base.InitPassiveSkill();
        }
    }

    public override void Process()
    {
        base.Process();
        if (IsDeath())
            return;

        // The timer runs only while the summon is alive, and zeroing CurHP ends it on expiry.
        curTime += BaseDungeon.Interval;
        if (curTime >= lifeTime)
            CurHP = 0;
    }

    private int GetSummonlv() {
        if (owenerObj.IsActiveSkill(refSkillInfo.SkillId))
            return owenerObj.level;
        else
            return skillLv;
    }
}
