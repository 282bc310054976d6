/*
 * Holds one skill's runtime state: its config, level-scaled cooldowns, cast flags, targeting and
 * hit data. CopyInfo makes a per-cast copy, and reSet clears its target data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillActualInfo
{  
    public RefSkillInfo refSkillInfo;
    public int level;
    public float curCd;
    public float lastCastTime = 0;
    public float intoBattleCd;
    public float lastIntoBattleTime = 0;
    //是否可施放
    public bool CanCast = false;
    //技能施放过
    public bool hasCast = false;
    //上一次结算的Layers
    public int lastLayers = 0;
    //施放锁血值
    public int castFixValue = 0;
    /// <summary>
    /// Maps target sid to hits taken; BulletBasic uses it to skip targets that hit SingleMaxHit.
    /// </summary>
    public Dictionary<int, int> singleHitCount = new Dictionary<int, int>();

    public BaseFightObj target;
    public Vector3 castPos;
    public Quaternion castRotation;
    public Vector3 castForward;
    public uint hitCount;
    public AttackType attackType;
    public AttackResultInfo attackResultInfo;
    public List<Action> extraHandle = new List<Action>();
    public float extraDamagePer = 0f;
    public float extraHealValue = 0f;
    public SkillActualInfo(RefSkillInfo _refSkillInfo, int _level)
    {
        level = _level;
        refSkillInfo = _refSkillInfo;
        // Config is in milliseconds and grows per level above 1. For example, Skillcd 5000,
        // SkillcdUp -200 and level 3 give (5000 - 400) / 1000 = 4.6 seconds.
        curCd = (_refSkillInfo.Skillcd + _refSkillInfo.SkillcdUp*(level-1))/1000f;
        intoBattleCd = (_refSkillInfo.IntoBattlecd + _refSkillInfo.IntoBattlecdUp * (level - 1)) / 1000f;
    }

    public SkillActualInfo CopyInfo()
    {
        // singleHitCount and extraHandle are shared by reference, so hits recorded through a copy
        // show in the original. hasCast, lastLayers, castFixValue and lastIntoBattleTime go back
        // to their defaults.
        return new SkillActualInfo(refSkillInfo, level)
        {
            curCd = curCd,
            lastCastTime = lastCastTime,
            CanCast = CanCast,
            target = target,
            hitCount = hitCount,
            attackType = attackType,
            attackResultInfo = attackResultInfo,
            singleHitCount = singleHitCount,
            extraDamagePer = extraDamagePer,
            extraHealValue = extraHealValue,
            extraHandle = extraHandle,
            castPos = castPos,
            castForward = castForward,
            castRotation = castRotation
        };
    }

    public void reSet()
    {
        target = null;
        castPos = new Vector3(0, 0, 0);
        hitCount = 0;
    }
}
