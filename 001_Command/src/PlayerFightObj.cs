/*
 * Player-side fight object built either from a CardInfo or, for tutorial fights, from a bare card
 * id. Before base initialisation it gathers team-skill, card, guardian and guild bonuses into two
 * dictionaries keyed by BuffType, holding flat amounts and rates in ten-thousandths. InitFightProp
 * then adds these to the card's stats for a team type derived from the current dungeon. Skill
 * lists are assembled from team, active, passive, breakthrough, star and arena guardian skills.
 * Leadership changes are broadcast through Send messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交战对象的玩家类，可用于副本里
/// </summary>
public class PlayerFightObj : BaseFightObj
{
    //卡牌信息
    public CardInfo cardInfo;
    //队伍类型
    public TeamType teamType;
    //队员编号
    public int teamIndex;
    //座位编号
    public int standIndex;
    //镜头生成站位名字
    public string CreatPosName;
    //是否是队长
    private bool isLeader;
    //队伍技能
    public int teamSkillId;
    /// <summary>
    /// Level for teamSkillId, used both for its stat bonuses in InitTeamSkill and for its skill
    /// entry in InitPassiveSkill.
    /// </summary>
    private int teamSkillLv; 
    //队伍技能全体加成属性值
    private Dictionary<BuffType, int> teamSkillFixed = new Dictionary<BuffType, int>();
    //队伍技能百分比加成属性值
    private Dictionary<BuffType, int> teamSkillRate = new Dictionary<BuffType, int>();

    public bool IsLeader
    {
        get { return isLeader; }
    }

    /// <summary> 初始化战斗奖励-可用于自动战斗获得战利品 </summary>
    public void InitFightType(FightGroupType _fightType)
    {
        // Only sets the side. GetTeamType, InitOther, InitGuildSkill and InitBreakSkill branch on
        // fightGroupType.
        fightGroupType = _fightType;
    }

    /// <summary> 开启战斗时初始化 </summary>
    public void Init(int _sid, FightGroupType _fightType, CardInfo _cardInfo, int _teamIndex, bool _isLeader, int _standIndex, int _teamSkillId, int _teamSkillLv, RefGuildBuildingLevel _guildLevel = null)
    {
        // Card data, team skill and side are stored, and the bonus dictionaries are filled, before
        // base.Init runs. The overrides below read cardInfo, teamSkillId and the dictionaries, and
        // fall back to base behaviour only when cardInfo is null.
        cardInfo = _cardInfo;
        teamSkillId = _teamSkillId;
        teamSkillLv = _teamSkillLv;
        fightGroupType = _fightType;
        // Order matters: InitTeamSkill clears both dictionaries, so InitOther and InitGuildSkill
        // must run after it or their bonuses would be wiped.
        InitTeamSkill();
        InitOther();
        InitGuildSkill(_guildLevel);
        base.Init(_sid, _cardInfo.cardData.ID);
        teamIndex = _teamIndex;
        isLeader = _isLeader;
        // When the combat window is open and leader switching is enabled, the passed flag is
        // replaced by comparing this object's sid with the combat manager's leader sid.
        if (BaseWindowWrapper<CombatWindow>.instance.hasOpen && PluginSingleton<VersionMgr>.Instance.openChangeLeader)
        {
            isLeader = Singleton<CombatMgr>.Instance.leaderSid == sid;        //不是队长就显示灰
        }
        standIndex = _standIndex;
        group = 1000;
    }

    /// <summary> 开启教学战斗时的初始化 </summary>
    public void Init(int _sid, int _cardId, int _teamIndex)
    {
        // Tutorial path: cardInfo stays unset, so the overrides use the base stats and skills. The
        // object in team slot 0 is leader unless the leader-switch check below replaces the flag.
        base.Init(_sid, _cardId);
        teamIndex = _teamIndex;
        isLeader = (teamIndex == 0);
        if (BaseWindowWrapper<CombatWindow>.instance.hasOpen && PluginSingleton<VersionMgr>.Instance.openChangeLeader)
        {
            isLeader = Singleton<CombatMgr>.Instance.leaderSid == sid;        //不是队长就显示灰
        }
        group = 1000;
    }

    /// <summary> 拿到符合自己这种怪物类型的ai </summary>
    protected override void InitAI()
    {
        ai = new PlayerAI(this);
    }

    protected override void InitFightProp()
    {
        // Base values are set first. Fields updated with += below add onto them, while fields
        // assigned with = replace them.
        base.InitFightProp();

        // Objects without card data, such as tutorial ones, keep the base stats.
        if (cardInfo == null)
        {
            return;
        }

        // teamType must be resolved first because every card getter below takes it.
        GetTeamType();
        level = cardInfo.level;
        // Attack, defence and HP each combine a card value with a flat team bonus. The percentage
        // parts come from the rate dictionary and are already scaled by 1/10000.
        baseAtk = cardInfo.GetCardAtk(teamType) + GetTeamSkillFix(BuffType.BUFF_addPhyAtkFix);
        atkPer = GetTeamSkillRate(BuffType.BUFF_addPhyAtkFix) + GetTeamSkillRate(BuffType.BUFF_addMagAtkPer);
        baseDef = cardInfo.GetCardDef(teamType) + GetTeamSkillFix(BuffType.BUFF_addPhyDefFix);
        defPer = GetTeamSkillRate(BuffType.BUFF_addPhyDefFix);
        baseMaxHP = cardInfo.GetCardHp(teamType) + GetTeamSkillFix(BuffType.BUFF_addMaxHpFix);
        maxHpPer = GetTeamSkillRate(BuffType.BUFF_addMaxHpFix) + GetTeamSkillRate(BuffType.BUFF_addMaxMagHpPer);
        // E.g. baseMaxHP 10000 with rate entries 1500 and 500 gives maxHpPer 0.2 and maxHP 12000.
        // Current HP starts full.
        maxHP = baseMaxHP * (1 + maxHpPer);
        curHP = maxHP;

        critLevel = cardInfo.GetAdditionCritLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addCritLevelFix);
        // Card rating totals are stored in ten-thousandths, so 2500 becomes 0.25 before the team
        // rate is added.
        critRate = cardInfo.GetTotalCrit(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addCritLevelFix);
        critResistLevel = cardInfo.GetAdditionTenacityLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addCritResistLevelFix);
        critResistRate = cardInfo.GetTotalTenacity(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addCritResistLevelFix);
        doDgeLevel = cardInfo.GetAdditionDodgeLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addDodgeLevelFix);
        doDge = cardInfo.GetTotalDodge(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addDodgeLevelFix);
        percisionLevel = cardInfo.GetAdditionHitLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addHitLevelFix);
        percision = cardInfo.GetTotalHit(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addHitLevelFix);
        parryLevel = cardInfo.GetAdditionParryLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addParryLevelFix);
        parry = cardInfo.GetTotalParry(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addParryLevelFix);
        breakParryLevel = cardInfo.GetAdditionPenetrateLevel(teamType) + GetTeamSkillFix(BuffType.BUFF_addParryBreakLevelFix);
        breakParry = cardInfo.GetTotalPenetrate(teamType) / 10000f + GetTeamSkillRate(BuffType.BUFF_addParryBreakLevelFix);

        // These accumulate onto the base values instead of replacing them.
        critDamage += cardInfo.GetTotalCritDamage() / 10000f;
        atkSpeed += cardInfo.GetTotalAtkSpeed() / 10000f;
        hpLeechPer += cardInfo.GetTotalHpLeech() / 10000f;

        damagePer += GetTeamSkillRate(BuffType.BUFF_globalDamagePer);
        DefensePer += GetTeamSkillRate(BuffType.BUFF_globalDefensePer);

        finalDamage = cardInfo.GetFinalDamage();
        finalDefense = cardInfo.GetFinalDefense();

        // Healing and healed bonuses come from breakthrough data, and healedPer also takes the
        // team rate.
        healPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakAdditionHeadPer) / 10000f;
        healedPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_addHealedPer) / 10000f + GetTeamSkillRate(BuffType.BUFF_addHealedPer);
        
        critDamageDefense += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakAdditionDefenseCrit) / 10000f;
        //突破属性
        longDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakLongDmgPerFix) / 10000f;
        longDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakLongDefPerFix) / 10000f;
        shortDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakShortDmgPerFix) / 10000f;
        shortDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakShortDefPerFix) / 10000f;
        maleDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakMaleDmgPerFix) / 10000f;
        maleDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakMaleDefPerFix) / 10000f;
        femaleDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakFemaleDmgPerFix) / 10000f;
        femaleDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakFemaleDefPerFix) / 10000f;
        supportDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakSupportDmgPerFix) / 10000f;
        supportDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakSupportDefPerFix) / 10000f;
        atkDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakAtkDmgPerFix) / 10000f;
        atkDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakAtkDefPerFix) / 10000f;
        defDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakDefDmgPerFix) / 10000f;
        defDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakDefDefPerFix) / 10000f;
        activeSkillDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakActiveSkillDmgPerFix) / 10000f;
        activeSkillDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakActiveSkillDefPerFix) / 10000f;
        normalSkillDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakNormalSkillDmgPerFix) / 10000f;
        normalSkillDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakNormalSkillDefPerFix) / 10000f;
        easternDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakEasternDmgPerFix) / 10000f;
        easternDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakEasternDefPerFix) / 10000f;
        westernDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakWesternDmgPerFix) / 10000f;
        westernDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakWesternDefPerFix) / 10000f;
        kingdomsDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakKingdomsDmgPerFix) / 10000f;
        kingdomsDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakKingdomsDefPerFix) / 10000f;
        blizzardDmgPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakBlizzardDmgPerFix) / 10000f;
        blizzardDefPer += cardInfo.GetBreakInfoAddition(BuffType.BUFF_breakBlizzardDefPerFix) / 10000f;
    }

    /// <summary> 得到自己所在战队类型 </summary>
    protected virtual void GetTeamType()
    {
        // With no current dungeon, teamType keeps its previous value.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null)
        {
            switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
            {
                case DungeonType.Endless: teamType = TeamType.EndLess; break;
                case DungeonType.Guild: teamType = TeamType.GuildCombat; break;
                case DungeonType.RunnyExpDungeon:
                case DungeonType.LevelUp:
                case DungeonType.ExpDungeon:
                case DungeonType.GoldCoinDungeon:
                case DungeonType.Pearl:
                    teamType = TeamType.Arena; break; //主线 精英 经验 金币 钻石
                case DungeonType.Timephase: teamType = TeamType.BarrierArena; break;
                case DungeonType.GuildActivity:
                    // In guild activity fights the attacking side uses the HonorDiff team and
                    // every other side uses the arena team.
                    if (fightGroupType == FightGroupType.FGROUP_ATTACK)
                    {
                        teamType = TeamType.HonorDiff;
                    }
                    else
                    {
                        teamType = TeamType.Arena;
                    }
                    break;
                case DungeonType.GuildTower:
                case DungeonType.GuildTowerSweep:
                    teamType = TeamType.Guild; break;
                case DungeonType.ArenaLadder:
                    if (fightGroupType == FightGroupType.FGROUP_ATTACK)
                    {
                        // Ladder attackers use one team per round: round 1 maps to ArenaLadder1,
                        // round 2 to the next enum value, and so on.
                        teamType = TeamType.ArenaLadder1 + (Singleton<ArenaCombatMgr>.Instance.fightRound - 1);
                    }
                    else
                    {
                        teamType = TeamType.Arena;
                    }
                    break;
                default:
                    // Any dungeon type not listed uses the common team.
                    teamType = TeamType.Common;
                    break;
            }
        }
    }

    /// <summary> 看是进攻方还是防守方，然后算上怒气。 专为战斗m开场无怪时生命宝珠走限时动作一样用的 </summary>
    public void AddSuitEnergy()
    {
        if (cardInfo == null)
        {
            return;
        }
        AddEnergy(cardInfo.GetEquipSuitAddition(BuffType.BUFF_addMaxEnergyPointFix));         //宝珠套装加怒得算在这里面，记得先AddEnergy 
        CurEnergy += cardInfo.GetSignetAddition(BuffType.BUFF_addMaxEnergyPointFix);           //刻印加的怒气必须要放在此处算
    }

    /// <summary> 由于突破后技能直接作用在技能组，而详情用不到，故额外处理 </summary>
    public void InitBreakSkill()
    {
        if (cardInfo == null)
        {
            return;
        }

        // skills and lvs are kept index-aligned. Every id added to skills gets exactly one level
        // in lvs before AddSkillList pairs them.
        List<int> skills = cardInfo.GetActiveExtraSkill();
        List<int> lvs = new List<int>();
        for (int j = 0; j < skills.Count; j++)
        {
            lvs.Add(cardInfo.activeSkillLv);
            // Active extra skills are also marked as active-linked. Dictionary.Add throws if an id
            // is already a key.
            activeLinkSkillId.Add(skills[j], true);
        }

        List<int> leaderSkills = cardInfo.GetLeaderExtraSkill();
        for (int i = 0; i < leaderSkills.Count; i++)
        {
            skills.Add(leaderSkills[i]);
            // Leader extra skills, star passives and guardian skills are learned at level 1, while
            // breakthrough skills use their proValue as the level.
            lvs.Add(1);
        }

        List<CardBreakInfo> newSkills = cardInfo.GetBreakInfoNewSkills();
        foreach (var newSkill in newSkills)
        {
            if (newSkill == null)
            {
                continue;
            }
            skills.Add(newSkill.refSkill.SkillId);
            lvs.Add(newSkill.proValue);
        }
        if (cardInfo.starLangInfo != null&& cardInfo.starLangInfo.passiveSkillList.Count!=0)
        {
            for (var i = 0; i < cardInfo.starLangInfo.passiveSkillList.Count; i++)
            {
                int newSkill= cardInfo.starLangInfo.passiveSkillList[i];
                skills.Add(newSkill);
                lvs.Add(1);
            }
        }

        //如果是竞技场或者高塔PVP
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Pvp
                || Singleton<DungeonMgr>.Instance.IsArena())
        {
            //如果是队长，需要一次性得到敌我双方的队长守护兽技能
            if (isLeader)
            {
                Dictionary<int, bool> newPassiveSkillList = new Dictionary<int, bool>();
                int ownFightingPowerSum = 0;
                int otherFightingPowerSum = 0;
                // The side decides which guardian list is read and which team power counts as its
                // own. An unknown side logs an error and leaves the dictionary empty, so no
                // guardian skill is added.
                if (fightGroupType == FightGroupType.FGROUP_ATTACK)
                {
                    newPassiveSkillList = Singleton<ArenaCombatMgr>.Instance.AttackerPassiveSkillList();
                    ownFightingPowerSum = Singleton<ArenaCombatMgr>.Instance.attackTeam.GetTeamPower();
                    otherFightingPowerSum = Singleton<ArenaCombatMgr>.Instance.defenderTeam.GetTeamPower();
                }
                else if (fightGroupType == FightGroupType.FGROUP_DEFEND)
                {
                    newPassiveSkillList = Singleton<ArenaCombatMgr>.Instance.DefenderPassiveSkillList();
                    otherFightingPowerSum = Singleton<ArenaCombatMgr>.Instance.attackTeam.GetTeamPower();
                    ownFightingPowerSum = Singleton<ArenaCombatMgr>.Instance.defenderTeam.GetTeamPower();
                }
                else
                {
                    Debug.LogError("未识别的阵营类型，无法添加守护兽的技能。" + fightGroupType);
                }

                foreach (KeyValuePair<int, bool> newSkill in newPassiveSkillList)
                {
                    // A true value marks a skill kept only when this side is not weaker. It is
                    // skipped when own power is below the opponent's, e.g. 9000 against 10000,
                    // while equal power keeps it.
                    if (newSkill.Value && ownFightingPowerSum < otherFightingPowerSum)
                    {
                        continue;
                    }
                    else
                    {
                        skills.Add(newSkill.Key);
                        lvs.Add(1);
                    }
                }
            }
        }

        // All collected skills are registered in one call.
        skillInfoMng.AddSkillList(skills, lvs, false);
    }

    private void InitTeamSkill()
    {
        // Both dictionaries are rebuilt from scratch, and every path below adds the same key to
        // both. TeamSkillDesc relies on this when it indexes teamSkillRate with keys taken from
        // teamSkillFixed.
        teamSkillFixed.Clear();
        teamSkillRate.Clear();

        AddOneTeamSkill(teamSkillId, teamSkillLv);
        // The friend team skill for this side is added at the default level 1.
        AddOneTeamSkill(Singleton<ObjectControlMgr>.Instance.GetFriendTeamSkillId(fightGroupType));
    }

    private void InitOther()
    {
        // Card-wide damage and defence percentages go into the rate dictionary. The flat entry of
        // 0 keeps the keys of the two dictionaries in step.
        if (cardInfo.GetCardDamagePer() != 0)
        {
            if (teamSkillFixed.ContainsKey(BuffType.BUFF_globalDamagePer))
            {
                teamSkillFixed[BuffType.BUFF_globalDamagePer] += 0;
                teamSkillRate[BuffType.BUFF_globalDamagePer] += cardInfo.GetCardDamagePer();
            }
            else
            {
                teamSkillFixed.Add(BuffType.BUFF_globalDamagePer, 0);
                teamSkillRate.Add(BuffType.BUFF_globalDamagePer, cardInfo.GetCardDamagePer());
            }
        }

        if (cardInfo.GetCardDefensePer() != 0)
        {
            if (teamSkillFixed.ContainsKey(BuffType.BUFF_globalDefensePer))
            {
                teamSkillFixed[BuffType.BUFF_globalDefensePer] += 0;
                teamSkillRate[BuffType.BUFF_globalDefensePer] += cardInfo.GetCardDefensePer();
            }
            else
            {
                teamSkillFixed.Add(BuffType.BUFF_globalDefensePer, 0);
                teamSkillRate.Add(BuffType.BUFF_globalDefensePer, cardInfo.GetCardDefensePer());
            }
        }

        BuffType[] attrType = new BuffType[] {
            BuffType.BUFF_addMaxMagHpPer,
            BuffType.BUFF_addMagAtkPer,
            BuffType.BUFF_addCritLevelFix,
            BuffType.BUFF_globalDamagePer,
            BuffType.BUFF_globalDefensePer,
            BuffType.BUFF_addHealedPer
        };
        GetTeamType();
        // In PvP-buff fights, each listed attribute takes the bonus of this side's guardian for
        // this card. Only nonzero bonuses are stored.
        if (Singleton<DungeonMgr>.Instance.IsUsePvpBuff())
        {
            //属性加成
            for (int i = 0; i < attrType.Length; i++)
            {
                BuffType type = attrType[i];
                int effectValue = 0;
                if (fightGroupType == FightGroupType.FGROUP_ATTACK)
                {
                    effectValue = Singleton<ArenaCombatMgr>.Instance.attackTeam.GetGuardianAddition(Singleton<ArenaCombatMgr>.Instance.attackGuardian, type, cardInfo.sId);
                }
                else
                {
                    effectValue = Singleton<ArenaCombatMgr>.Instance.defenderTeam.GetGuardianAddition(Singleton<ArenaCombatMgr>.Instance.defenderGuardian, type, cardInfo.sId);
                }

                if (effectValue != 0)
                {
                    if (teamSkillFixed.ContainsKey(type))
                    {
                        teamSkillFixed[type] += 0;
                        teamSkillRate[type] += effectValue;
                    }
                    else
                    {
                        teamSkillFixed.Add(type, 0);
                        teamSkillRate.Add(type, effectValue);
                    }
                }
            }
        }
    }

    public void InitGuildSkill(RefGuildBuildingLevel _refGuildBuildingLevel = null)
    {
        if (cardInfo == null)
        {
            return;
        }
        
        RefGuildBuildingLevel refLevel = null;
        // PvP-buff fights use the guild building level passed by the caller, and other fights take
        // the PvE level from the donation manager. A null level adds nothing.
        if (Singleton<DungeonMgr>.Instance.IsUsePvpBuff())
        {
            refLevel = _refGuildBuildingLevel;
        }
        else
        {
            refLevel = PluginSingleton<GuildDonateMgr>.Instance.GetPVEAdditionSkillID();
        }

        if (refLevel == null)
        {
            return;
        }

        AddOneTeamSkill(refLevel.SkillID, refLevel.BuffLevel);
    }

    private void AddOneTeamSkill(int _teamSkillId,int skillLv=1)
    {
        // A skill id of 0 means no skill.
        if (_teamSkillId == 0)
        {
            return;
        }

        RefSkillInfo refskill = RefSkillInfo.GetRefSkillInfo(_teamSkillId);
        if (refskill == null)
        {
            return;
        }

        // Empty check types become 0. A non-empty name must be a member of the enum, otherwise
        // Enum.Parse throws.
        ElementType element = string.IsNullOrEmpty(refskill.AtkCheckType) ? 0 : (ElementType)Enum.Parse(typeof(ElementType), refskill.AtkCheckType);
        CampType camp = string.IsNullOrEmpty(refskill.AtkCheckParam) ? 0 : (CampType)Enum.Parse(typeof(CampType), refskill.AtkCheckParam);
        // Stats apply only for ClassAndProperty skills whose element and camp conditions match
        // this card.
        if (refskill.CastConditions == CastConditions.ClassAndProperty
            && cardInfo.cardData.IsElement(element)
            && cardInfo.cardData.IsCampType(camp))                //属性加成
        {
            AddTeamSkillValue(refskill, skillLv);
        }

        // The associated skill is checked even when the main one did not apply, and it reuses the
        // main skill's element and camp conditions.
        RefSkillInfo assRefskill = RefSkillInfo.GetRefSkillInfo(refskill.AssociatedSkillId);
        if (assRefskill == null)
        {
            return;
        }

        if (assRefskill.CastConditions == CastConditions.ClassAndProperty
            && cardInfo.cardData.IsElement(element)
            && cardInfo.cardData.IsCampType(camp))                  //属性加成
        {
            AddTeamSkillValue(assRefskill, skillLv);
        }
    }

    private void AddTeamSkillValue(RefSkillInfo refskill, int skillLv = 1)
    {
        // Each buff's fixed value and proportion at the given level are summed per BuffType, so
        // several skills with the same buff stack.
        for (int i = 0; i < refskill.BuffIdList.Count; i++)
        {
            RefBuffInfo buffInfo = RefBuffInfo.GetRefBuffInfo(refskill.BuffIdList[i]);
            if (buffInfo == null)
            {
                continue;
            }

            if (teamSkillFixed.ContainsKey(buffInfo.BuffType))
            {
                teamSkillFixed[buffInfo.BuffType] += buffInfo.GetFixedValue(skillLv);
                teamSkillRate[buffInfo.BuffType] += buffInfo.GetProportion(skillLv);
            }
            else
            {
                teamSkillFixed.Add(buffInfo.BuffType, buffInfo.GetFixedValue(skillLv));
                teamSkillRate.Add(buffInfo.BuffType, buffInfo.GetProportion(skillLv));
            }
        }
    }

    private float GetTeamSkillFix(BuffType _type)
    {
        // Flat bonuses are returned unscaled, and a missing type gives 0.
        if (teamSkillFixed.ContainsKey(_type))
        {
            return teamSkillFixed[_type];
        }
        return 0.0f;
    }

    private float GetTeamSkillRate(BuffType _type)
    {
        // Rates are stored in ten-thousandths, so 1500 returns 0.15. A missing type gives 0.
        if (teamSkillRate.ContainsKey(_type))
        {
            return teamSkillRate[_type] / 10000f;
        }
        return 0.0f;
    }

    protected override void InitActivitySkill()
    {
        if (cardInfo == null)
        {
            base.InitActivitySkill();
            return;
        }

        // An id of 0 means no active skill. The active skill and its associated skill both use the
        // card's active skill level and are marked active-linked.
        if (activeSkillId != 0)
        {
            skillIdList.Add(activeSkillId);
            activeLinkSkillId.Add(activeSkillId, true);
            skillLvList.Add(cardInfo.activeSkillLv);

            RefSkillInfo actSkillInfo = RefSkillInfo.GetRefSkillInfo(activeSkillId);
            if (actSkillInfo != null)
            {
                if (actSkillInfo.AssociatedSkillId != 0)
                {
                    skillIdList.Add(actSkillInfo.AssociatedSkillId);
                    activeLinkSkillId.Add(actSkillInfo.AssociatedSkillId, true);
                    skillLvList.Add(cardInfo.activeSkillLv);
                }
            }
        }
    }

    protected override void InitPassiveSkill()
    {
        if (cardInfo == null)
        {
            base.InitPassiveSkill();
            return;
        }

        // The team skill is learned as a passive at teamSkillLv.
        if (teamSkillId != 0)
        {
            skillIdList.Add(teamSkillId);
            skillLvList.Add(teamSkillLv);
        }

        int passCount = cardInfo.GetPassiveSkillCount();
        // The passive count is capped by both the unlocked count and the configured list length,
        // e.g. 3 unlocked with 2 configured gives 2.
        passCount = Mathf.Min(passCount, cardInfo.cardData.PassiveSkillID.Count, cardInfo.GetPassiveSkillCount());
        for (int i = 0; i < passCount; i++)
        {
            RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(cardInfo.cardData.PassiveSkillID[i]);
            if (refSkill != null)
            {
                // The first configured passive also becomes specAttackId.
                if (i == 0)
                {
                    specAttackId = refSkill.SkillId;
                }
                skillIdList.Add(refSkill.SkillId);
                skillLvList.Add(cardInfo.GetSkillRealLevel(i));

                if (refSkill.AssociatedSkillId != 0)
                {
                    skillIdList.Add(refSkill.AssociatedSkillId);
                    skillLvList.Add(cardInfo.GetSkillRealLevel(i));
                }

                if (refSkill.SettleType == SettleType.SelfAccumulation)
                {
                    // Self-accumulation skills list further ids in ExtraParameter separated by
                    // ';'. E.g. "101;102" adds 101 and 102, each taking GetSkillRealLevel of its
                    // position j in that list. A non-numeric part makes int.Parse throw.
                    string[] strSkillIds = refSkill.ExtraParameter.Split(new char[] { ';' });
                    for (int j = 0; j < strSkillIds.Length; j++)
                    {
                        int skillId = int.Parse(strSkillIds[j]);
                        skillIdList.Add(skillId);
                        skillLvList.Add(cardInfo.GetSkillRealLevel(j));
                    }
                }
            }
        }
    }

    public void SetLeader()
    {
        // Broadcasts the change so the attack progress bar for this card is added. CancelLeader
        // sends the matching cancel message.
        isLeader = true;
        Send.SendMsg(SendType.BattleAddAtkProgressBar, sid, cardId);
    }

    public void CancelLeader()
    {
        isLeader = false;
        Send.SendMsg(SendType.BattleCancelAtkProgressBar, sid, cardId);
    }

    /// <summary> 获得卡牌sid </summary>
    public long GetCardSid()
    {
        // Requires cardInfo, which objects set up through the tutorial Init do not have.
        return cardInfo.sId;
    }

    /// <summary> 队伍技能的描述 </summary>
    public string TeamSkillDesc()
    {
        if (teamSkillFixed.Count == 0 && teamSkillRate.Count == 0)
        {
            return string.Empty;
        }

        string strDesc = string.Empty;
        foreach (KeyValuePair<BuffType, int> item in teamSkillFixed)
        {
            BuffType attrType = item.Key;
            int fixValue = item.Value;
            // The rate in ten-thousandths becomes a percent and the flat amount is spread over the
            // level. E.g. 1500 and 200 at level 100 give 15 + 2, shown as "+17.0%". Entries
            // summing to zero show only the attribute name.
            float proValue = teamSkillRate[attrType] / 100.0f;
            strDesc += RefUniformItem.GetAttributeName(attrType);
            proValue += (float)fixValue / (float)level;
            if (proValue != 0)
            {
                strDesc += ("+" + proValue.ToString("F1") + "%");
            }
        }

        return strDesc;
    }

    private CardTeamData GetTeam(TeamType _type)
    {
        // Maps a team type to the matching team data. Guild tower and ladder types index fixed
        // slots 0 to 2, and unlisted types use the normal team.
        switch (_type)
        {
            case TeamType.Common: return PluginSingleton<CardTeamMgr>.Instance.normalTeam;
            case TeamType.Arena: return PluginSingleton<CardTeamMgr>.Instance.arenaTeam;
            case TeamType.EndLess: return PluginSingleton<CardTeamMgr>.Instance.endlessTeam;
            case TeamType.Guild: return PluginSingleton<CardTeamMgr>.Instance.guildTeam;
            case TeamType.HonorDiff: return PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam;
            case TeamType.HonorDef: return PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam;
            case TeamType.GuildTD1: return PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[0];
            case TeamType.GuildTD2: return PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[1];
            case TeamType.GuildTD3: return PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[2];
            case TeamType.ArenaLadder1: return PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0];
            case TeamType.ArenaLadder2: return PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1];
            case TeamType.ArenaLadder3: return PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2];
            case TeamType.NpcGuildTD: return PluginSingleton<GuildWarMgr>.Instance.viewTeamData;
            case TeamType.BarrierArena: return PluginSingleton<CardTeamMgr>.Instance.barrierArenaTeam;
            default: return PluginSingleton<CardTeamMgr>.Instance.normalTeam;
        }
    }
}
