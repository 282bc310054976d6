/*
 * Holds the combat state of one fighting unit: stats read from its card record, HP and energy,
 * status flags and skill lists. It applies incoming attacks, heals, deaths and control effects to
 * that state. Init fills the stats and skill lists, builds the AI, hands the lists to the skill
 * manager, and only then creates the buff and command managers. The owner then calls Process (AI,
 * skill tick and buff tick, only while alive) and ProcessEveryTime (command tick, timed energy
 * regeneration, then the AI's per-frame step). Most setters clamp their value and report changes
 * through Send.SendMsg. Position, rotation, radius and height are looked up on demand from the
 * view object registered under the same sid.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseFightObj
{
    /// <summary>
    /// Seconds of Time.time between two passive energy gains in ProcessEveryTime.
    /// </summary>
    private const float EnergyUpdateTime = 1f;

    /// <summary>
    /// Copied from the current dungeon in Init; it stays 0 if no dungeon exists at that moment.
    /// </summary>
    public int dungeonSid;
    public int sid;     //唯一id值
    public int level = 1;
    public int cardId;      //类型id值
    public int RefreshId;           //由服务器刷新ID

    public FightGroupType fightGroupType;
    public CampType campType;
    public GenderType genderType;
    public CombatType combatType;
    public ElementType elementType;
    public RoleType roleType;

    public int group; //当前敌人的所在组

    //--------------------------
    public float baseAtk;
    public float atkPer;

    public float baseDef;
    public float defPer;

    public float baseMaxHP;
    public float maxHpPer;

    public float maxHP;
    /// <summary>
    /// HP is stored offset by randomHp; only the curHP property turns it back into the real value,
    /// so this field must never be read or written on its own.
    /// </summary>
    private float recordHp;
    /// <summary>
    /// The offset is picked once per instance by Unity's integer Random.Range, so it lies from 100
    /// up to 999. Because recordHp starts at 0, curHP reads as this offset until the first HP
    /// assignment.
    /// </summary>
    private float randomHp = Random.Range(100, 1000);
    /// <summary>
    /// Set to 100 by InitFightProp; CurEnergy and AddEnergy clamp current energy to it.
    /// </summary>
    private float maxEnergy;
    protected float curEnergy;

    public float critLevel;
    public float critRate;
    public float critDamage;
    public float critResistLevel;
    public float critResistRate;
    public float critDamageDefense;

    public float baseSpeed;
    public float speed;
    public float speedPer;

    public float atkSpeed;
    public float atkSpeedDown;

    public float doDgeLevel;
    public float doDge;

    public float percisionLevel;
    public float percision;

    public float parryLevel;
    public float parry;

    public float breakParryLevel;
    public float breakParry;
    /// <summary>
    /// Both parry rates start from the same GeneralDefine factor, read when the object is
    /// constructed.
    /// </summary>
    public float parryReduceRate = PluginSingleton<GeneralDefine>.Instance.ParryFactor;
    public float parryBackRate = PluginSingleton<GeneralDefine>.Instance.ParryFactor;

    public float finalDamage;
    public float finalDamagePer;
    public float finalDefense;
    public float finalDefensePer;
    public float damagePer;
    private float defensePer;
    public float maxHpDamagePer;
    public float curHpDamagePer;
    public float healNum;
    public float healPer;
    public float healedNum;
    public float healedPer;
    public float sunder;
    public float sunderPer;
    public float hpLeechNum;
    public float hpLeechPer;
    public float elementPer;

    public float arenaDamagePer;

    public float longDmgPer;
    public float longDefPer;
    public float shortDmgPer;
    public float shortDefPer;

    public float maleDmgPer;
    public float maleDefPer;
    public float femaleDmgPer;
    public float femaleDefPer;

    public float supportDmgPer;
    public float supportDefPer;
    public float atkDmgPer;
    public float atkDefPer;
    public float defDmgPer;
    public float defDefPer;

    public float activeSkillDmgPer;
    public float activeSkillDefPer;
    public float normalSkillDmgPer;
    public float normalSkillDefPer;

    public float easternDmgPer;
    public float easternDefPer;
    public float westernDmgPer;
    public float westernDefPer;
    public float kingdomsDmgPer;
    public float kingdomsDefPer;
    public float blizzardDmgPer;
    public float blizzardDefPer;

    public float noneDamagePer;
    public float windDamagePer;
    public float earthDamagePer;
    public float waterDamagePer;
    public float fireDamgagePer;
    public float noneDefPer;
    public float windDefPer;
    public float earthDefPer;
    public float waterDefPer;
    public float fireDefPer;

    /// <summary>
    /// While set, Heal halves every incoming heal before applying it.
    /// </summary>
    public bool inInjured;
    public bool inSunderArmor;
    public bool inPoisoning;
    public bool inFrost;
    public bool inBurn;
    public bool inDoubleClickMove;

    public float warningRange;
    public float attackRange;
    public int attackCount;

    public Vector3 hitSkillPos;

    /// <summary>
    /// Multiplies every value assigned through CurEnergy (but not amounts passed to AddEnergy);
    /// InitFightProp resets it to 1.
    /// </summary>
    public float energyRate;
    public float hpSourcePer;

    private bool inMove;
    private bool inAttack;
    public bool inBattle;
    /// <summary>
    /// While set, Injured turns any positive hit into RESISTANCE_DAMAGE and applies no HP loss.
    /// </summary>
    public bool inDamageImmunity;
    public bool ScaleDown;
    public bool inSoulLink;
    public bool inAttackLimit;

    private bool inBeControlled;
    private bool inKnockDown;    
    private bool inPull;
    private bool inKnockBack;
    private bool inKnockFly;
    private bool inImprisonment;
    private bool inSilence;
    private bool inCharm;
    private bool inTaunt;
    private bool inFear;
    private bool inBlinding;
    private bool inHypnosis;
    private bool inNoReplyEnergy;
    private bool inContinuedCast;

    /// <summary>
    /// Injured spreads damage through buffMgr.CheckDamageLink only while this is above 0.
    /// </summary>
    private float damageLinkPer;

    public BaseAI ai;
    public CommandMng commandMng;

    public int normalAttackId;                /*普通攻击id*/
    public int specAttackId;                  /*专属攻击id*/
    public int activeSkillId;                 /*主动技能id*/
    public int extraActiveSkillId = 0;     //额外主动技能
    public int extraLinkSid = 0;
    public int extraSkillOne;               /*被动技能id*/
    public int extraSkillTwo;                 /*被动技能id*/
    public int extraSkillThree;               /*被动技能id*/
    /// <summary>
    /// Ids treated as part of the active skill by IsCastActiveSkill: the card's active skill, its
    /// associated skill, and any extra active skill with its associated skill.
    /// </summary>
    public Dictionary<int, bool> activeLinkSkillId = new Dictionary<int, bool>();
    /// <summary>
    /// Parallel to skillLvList: every Add to one list is paired with an Add to the other, and index
    /// i of both describes one skill handed to skillInfoMng in Init.
    /// </summary>
    public List<int> skillIdList = new List<int>();
    public List<int> skillLvList = new List<int>();

    public SkillInfoMng skillInfoMng;
    public BuffMgr buffMgr;

    public float localCurHp;
    public float localMaxHp;

    /// <summary>
    /// Running total of positive energy gains, counted before the clamp to MaxEnergy, so it can
    /// exceed the energy actually stored.
    /// </summary>
    public float rageAllAdd;

    public int activitySkillCount;
	
	/// <summary>
	/// When false, both ProcessAI and the AI step in ProcessEveryTime are skipped, but skills,
	/// buffs and commands still tick.
	/// </summary>
	public bool startAI = true;
    public bool revCommand = true;
    public bool inPreCast;

    /// <summary>
    /// Left empty; all setup happens in Init, which must run before any other member is used.
    /// </summary>
    public BaseFightObj()
    {
    }

    /// <summary>
    /// Translates between the real HP value and the offset storage. Example: randomHp 437 and real
    /// HP 1200 give recordHp 763, and reading adds 437 back.
    /// </summary>
    protected float curHP
    {
        get
        {
            return recordHp + randomHp;
        }
        set
        {
            recordHp = value - randomHp;
        }
    }

    /// <summary>
    /// Stat and AI setup runs before the buff and command managers are created; the skill manager,
    /// which the HP setter in InitFightProp uses, comes first and then takes the skills it listed.
    /// </summary>
    public virtual void Init(int _sid, int _cardId)
    {
        // A missing dungeon only logs an error; construction carries on with dungeonSid left as it
        // was.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null)
        {
            dungeonSid = Singleton<DungeonMgr>.Instance.CurDungeon.sid;
        }
        else
        {
            Debug.LogError("副本不存在");
        }
        sid = _sid;
        cardId = _cardId;
        skillInfoMng = new SkillInfoMng(this);
        Start();
        skillInfoMng.AddSkillList(skillIdList, skillLvList);
        buffMgr = new BuffMgr();
        commandMng = new CommandMng(this);
    }

    /// <summary>
    /// InitFightProp runs before InitAI, so the AI is built from a unit whose stats and skill lists
    /// are already filled.
    /// </summary>
    private void Start()
    {
        InitFightProp();
        InitAI();
    }

    /// <summary>
    /// A missing card record logs an error and returns before any stat or skill list is filled.
    /// InitActivitySkill and InitPassiveSkill then never run, and Init hands empty lists to the
    /// skill manager.
    /// </summary>
    protected virtual void InitFightProp()
    {
        RefCard _cardData = RefCard.GetCardData(cardId);
        if (_cardData == null)
        {
            Debug.LogError("错误的cardId：" + cardId);
            return;
        }

        elementType = _cardData.ElementID;
        level = _cardData.CardLevel;

        baseAtk = _cardData.Attack;
        atkPer = 0;
        baseDef = _cardData.Defense;
        defPer = 0;
        baseMaxHP = _cardData.MaxHp;
        maxHpPer = 0;

        // With maxHpPer just reset to 0, maxHP equals the card's base HP. The CurHP assignment
        // that follows always changes the stored value, because HP still reads as randomHp, so it
        // always fires the HP trigger check and an HpChange message.
        maxHP = baseMaxHP * (1 + maxHpPer);
        CurHP = maxHP;
        maxEnergy = 100;
        curEnergy = 0;

        critLevel = 0;
        // The rate and attack-speed fields below are the card's values divided by 10000; move
        // speed is copied without scaling and also kept as baseSpeed.
        critRate = _cardData.CritRate / 10000;
        critDamage = _cardData.CriticalDamage / 10000;
        critResistLevel = 0;
        critResistRate = _cardData.CritResistRate / 10000;
        critDamageDefense = 0;

        speed = _cardData.MoveSpeed;
        baseSpeed = speed;

        atkSpeed = _cardData.AtkSpeed / 10000;

        doDgeLevel = 0;
        doDge = _cardData.Dodge / 10000;

        percisionLevel = 0;
        percision = _cardData.Percision / 10000;

        parryLevel = 0;
        parry = _cardData.Parry / 10000;

        breakParryLevel = 0;
        breakParry = _cardData.BreakParry / 10000;

        finalDamage = _cardData.GetFinalDamage(level);
        finalDamagePer = 0;
        finalDefense = _cardData.GetFinalDefense(level);
        finalDefensePer = 0;
        damagePer = 0;
        DefensePer = 0;
        maxHpDamagePer = 0;
        curHpDamagePer = 0;
        healNum = 0;
        healPer = 0f;
        healedNum = 0f;
        healedPer = 0f;
        sunder = 0f;
        sunderPer = 0f;
        hpLeechNum = 0f;
        hpLeechPer = 0f;

        arenaDamagePer = 0;
        energyRate = 1;
        hpSourcePer = 1;


        warningRange = _cardData.WatchRange / 100 * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor; //单位转换
        normalAttackId = _cardData.BaseSkillID;
        activeSkillId = _cardData.ActiveSkillID;
        specAttackId = 0;
        // Passive slots 1 to 3 go to the three extra-skill fields, and a missing slot leaves 0.
        // Slot 0 is not stored here; InitPassiveSkill turns it into specAttackId.
        extraSkillOne = _cardData.PassiveSkillID.Count >= 2 ? _cardData.PassiveSkillID[1] : 0;
        extraSkillTwo = _cardData.PassiveSkillID.Count >= 3 ? _cardData.PassiveSkillID[2] : 0;
        extraSkillThree = _cardData.PassiveSkillID.Count >= 4 ? _cardData.PassiveSkillID[3] : 0;
        campType = _cardData.CampType;
        genderType = _cardData.GenderType;
        combatType = _cardData.CombatTypeID;

        // Cleared before refilling so a repeated InitFightProp does not duplicate entries.
        // activeLinkSkillId is not cleared here.
        skillIdList.Clear();
        skillLvList.Clear();

        RefSkillInfo _refSkillInfo = RefSkillInfo.GetRefSkillInfo(normalAttackId);
        if (_refSkillInfo != null)
        {
            // The attack range comes from the normal attack's cast distance, and the warning range
            // is raised to at least that. Example: warning 5 and attack 8 leave warningRange at 8.
            attackRange = _refSkillInfo.CastDistance / 100 * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor;
            warningRange = Mathf.Max(warningRange, attackRange);
        }

        if (normalAttackId != 0)
        {
            skillIdList.Add(normalAttackId);
            skillLvList.Add(1);
        }

        // specAttackId was set to 0 a few lines above, so this branch adds nothing on this path;
        // the spec attack joins the lists through InitPassiveSkill instead.
        if (specAttackId != 0)
        {
            skillIdList.Add(specAttackId);
            skillLvList.Add(1);
        }


        InitActivitySkill();
        InitPassiveSkill();
    }

    /// <summary>
    /// Lists the active skill at level 1, and its associated skill when the skill table names one.
    /// Both are marked in activeLinkSkillId so IsCastActiveSkill counts the associated skill as
    /// part of the active cast.
    /// </summary>
    protected virtual void InitActivitySkill()
    {
        if (activeSkillId != 0)
        {
            skillIdList.Add(activeSkillId);
            activeLinkSkillId.Add(activeSkillId, true);
            skillLvList.Add(1);
            RefSkillInfo _data = RefSkillInfo.GetRefSkillInfo(activeSkillId);
            if (_data != null && _data.AssociatedSkillId != 0)
            {
                skillIdList.Add(_data.AssociatedSkillId);
                activeLinkSkillId.Add(_data.AssociatedSkillId, true);
                skillLvList.Add(1);
            }
        }
    }

    /// <summary>
    /// Walks every passive slot on the card, including slot 0 that InitFightProp skipped. A slot
    /// whose skill record is missing is skipped entirely, with no level entry added, so the two
    /// lists stay aligned.
    /// </summary>
    protected virtual void InitPassiveSkill()
    {
        RefCard _cardData = RefCard.GetCardData(cardId);
        for (int i = 0; i < _cardData.PassiveSkillID.Count; i++)
        {
            int skillId = (int) _cardData.PassiveSkillID[i];
            RefSkillInfo _data = RefSkillInfo.GetRefSkillInfo(skillId);
            // The skill level is the card level minus that slot's start level, floored at 1, and
            // slots past index 3 all use the index-3 start level. Example: a start level of 5
            // gives level 12 a skill level of 7, while level 3 gives max(-2, 1) = 1.
            int skLevel = Mathf.Max(level - CardInfo.skillStartLevel[Mathf.Min(i, 3)], 1);
            if (_data != null)
            {
                skillIdList.Add(skillId);
                skillLvList.Add(skLevel);
                if (_data.AssociatedSkillId != 0)
                {
                    skillIdList.Add(_data.AssociatedSkillId);
                    skillLvList.Add(skLevel);
                }
                if (_data.SettleType == SettleType.SummonMonster)
                {
                    // For summon skills, each ';'-separated piece of ExtraParameter is parsed as
                    // an id and listed with the same level. A piece that is not an integer makes
                    // int.Parse throw.
                    string[] strs = _data.ExtraParameter.Split(';');
                    for (int j = 0; j < strs.Length; j++)
                    {
                        int monsterId = int.Parse(strs[j]);
                        skillIdList.Add(monsterId);
                        skillLvList.Add(skLevel);
                    }
                }
                // The first passive slot doubles as the spec attack, so DoAttack classifies it as
                // AttackType.SpecSkill rather than PassiveSkill.
                if (i == 0)
                    specAttackId = _data.SkillId;
            }
        }
    }

    protected virtual void InitAI()
    {
        ai = new BaseAI(this);
    }

    /// <summary>
    /// Runs the AI's main step only while the unit is alive, AI is enabled and an AI exists.
    /// </summary>
    private void ProcessAI()
    {
        if (IsDeath())
            return;
        if (!startAI)
            return;
        if (ai != null)
        {
            ai.Process();
        }
    }

    /// <summary>
    /// Only one extra active skill can be held: a call while one is set is ignored. With skillId 0,
    /// only extraLinkSid is stored and nothing is added or announced. Indexer writes are used on
    /// activeLinkSkillId, so an id already present causes no error.
    /// </summary>
    public void AddExtraActiveSkill(int skillId, int skillLv, int linkSid)
    {
        if (extraActiveSkillId != 0)
        {
            return;
        }
		
        extraActiveSkillId = skillId;
        extraLinkSid = linkSid;
        if (extraActiveSkillId == 0)
        {
            return;
        }

        skillInfoMng.AddOneSkill(extraActiveSkillId, skillLv);
        activeLinkSkillId[extraActiveSkillId] = true;
        RefSkillInfo _data = RefSkillInfo.GetRefSkillInfo(extraActiveSkillId);
        if (_data != null && _data.AssociatedSkillId != 0)
        {
            skillInfoMng.AddOneSkill(_data.AssociatedSkillId, skillLv);
            activeLinkSkillId[_data.AssociatedSkillId] = true;
        }
        Send.SendMsg(SendType.SkillBoxStateChange, sid);
    }

    /// <summary>
    /// Clears the extra-skill fields and announces the change at once. If the skill is mid-cast,
    /// its removal from skillInfoMng is deferred to the cast's end.
    /// </summary>
    public void RemoveExtraActiveSkill()
    {
        if (extraActiveSkillId == 0)
            return;
        if (extraActiveSkillId == skillInfoMng.castSkillId)
        {
            // The id is copied into a local because extraActiveSkillId is zeroed just below,
            // before the callback runs. This assignment replaces whatever castEndCallBack was set
            // before.
            int removeId = extraActiveSkillId;
            skillInfoMng.castEndCallBack = () => { DelExtraActiveSkill(removeId); };
        }
        else
        {
            DelExtraActiveSkill(extraActiveSkillId);
        }
        extraActiveSkillId = 0;
        extraLinkSid = 0;
        Send.SendMsg(SendType.SkillBoxStateChange, sid);
    }

    /// <summary>
    /// Removes the skill and its associated skill, if any, from the skill manager;
    /// activeLinkSkillId keeps their entries.
    /// </summary>
    private void DelExtraActiveSkill(int removeId)
    {
        skillInfoMng.RemoveOneSkill(removeId);
        RefSkillInfo _data = RefSkillInfo.GetRefSkillInfo(removeId);
        if (_data != null && _data.AssociatedSkillId != 0)
        {
            skillInfoMng.RemoveOneSkill(_data.AssociatedSkillId);
        }
    }

    /// <summary>
    /// Order per call: AI decides first, then skill timers tick, then buffs update; nothing runs
    /// once HP is 0.
    /// </summary>
    public virtual void Process()
    {
        if (IsDeath())
        {
            return;
        }
        ProcessAI();
        skillInfoMng.Tick();
        buffMgr.Process();
    }

    /// <summary>
    /// The command tick and energy regeneration run before the death check, so a queued command
    /// such as the deferred Dead from DeadHandle still executes after HP reaches 0.
    /// </summary>
    public void ProcessEveryTime()
    {
        commandMng.Tick();
        // At most one gain per call, whatever time has passed: a 2.5 s gap still adds energy once
        // and restarts the 1 s wait. The amount is truncated to int, so 5.7 per second gives 5.
        if (Time.time - lastUpdateEnergyTime >= EnergyUpdateTime)
        {
            lastUpdateEnergyTime = Time.time;
            AddEnergy((int)PluginSingleton<GeneralDefine>.Instance.EnergyRecoverySecond);
        }
        if (IsDeath())
        {
            return;
        }

        if (!startAI)
            return;
        if (ai != null)
            ai.ProcessEveryTime();
    }

    /// <summary>
    /// Ticks only the command queue, with no AI, skill, buff or energy updates.
    /// </summary>
    public void ProcessExtra()
    {
        commandMng.Tick();
    }

    /// <summary>
    /// The setter clamps to [0, maxHP] and fires the HP trigger check and HpChange only on a real
    /// change. Example: maxHP 1000 and HP 300 set to -50 store 0, send (0, 1000) and call
    /// DeadHandle. A later set to -10 returns at the first test, so death is handled once.
    /// </summary>
    public float CurHP
    {
        get
        {
            return curHP;
        }
        set
        {
            // Only non-positive values are blocked while dead; a positive value revives the unit
            // without DeadHandle, which ReBirth relies on.
            if (curHP <= 0 && value <= 0f)
            {
                return;
            }
            float hp = Mathf.Min(maxHP, value);
            hp = Mathf.Max(hp, 0);
            if (hp != curHP)
            {
                curHP = hp;
                skillInfoMng.CheckHpTrigger();
                Send.SendMsg(SendType.HpChange, sid, (int)curHP, (int)maxHP);
            }
            if (curHP <= 0)
            {
                DeadHandle();
            }
        }
    }

    /// <summary>
    /// Recomputes maxHP from the new base and maxHpPer. A rise adds the same amount to current HP,
    /// while a drop only caps it. Example: base 1000 and per 0.2 give 1200. With HP at 500, a base
    /// of 1500 gives 1800 and HP 1100; a base of 800 gives 960 and HP 960. While dead, only the
    /// base is stored and maxHP is left unchanged.
    /// </summary>
    public float BaseMaxHp
    {
        get
        {
            return baseMaxHP;
        }
        set
        {
            baseMaxHP = value;
            if (curHP <= 0)
                return;
            float _maxHp = baseMaxHP * (1 + maxHpPer);
            if (_maxHp > maxHP)
            {
                // These writes go to curHP directly, so they skip the CurHP setter's zero clamp
                // and death handling.
                curHP += _maxHp - maxHP;
            }
            else
            {
                curHP = Mathf.Min(curHP, _maxHp);
            }

            maxHP = _maxHp;
            curHP = Mathf.Min(maxHP, curHP);
            skillInfoMng.CheckHpTrigger();
            Send.SendMsg(SendType.HpChange, sid, (int)curHP, (int)maxHP);
        }
    }

    /// <summary>
    /// Same recalculation as BaseMaxHp, driven by the percentage instead of the base value.
    /// Example: base 1000, HP 600, per rising from 0 to 0.5 gives maxHP 1500 and HP 1100.
    /// </summary>
    public float MaxHpPer
    {
        get
        {
            return maxHpPer;
        }
        set
        {
            maxHpPer = value;
            if (curHP <= 0)
                return;
            float _maxHp = baseMaxHP * (1 + maxHpPer);
            if (_maxHp > maxHP)
            {
                curHP += _maxHp - maxHP;
            }
            else
            {
                curHP = Mathf.Min(curHP, _maxHp);
            }

            maxHP = _maxHp;
            curHP = Mathf.Min(maxHP, curHP);
            skillInfoMng.CheckHpTrigger();
            Send.SendMsg(SendType.HpChange, sid, (int)curHP, (int)maxHP);
        }
    }

    public float MaxHP
    {
        get
        {
            return maxHP;
        }
    }

    /// <summary>
    /// The whole assigned value is scaled by energyRate before use, not just the change. Example:
    /// rate 1.5, energy 20, assigning 30 gives 45, adds 25 to rageAllAdd and stores 45. While
    /// inNoReplyEnergy is set, every write is ignored, including decreases.
    /// </summary>
    public float CurEnergy
    {
        get
        {
            return curEnergy;
        }
        set
        {
            if (inNoReplyEnergy)
            {
                return;
            }
            value *= energyRate;
            if (value - curEnergy > 0)
            {
                rageAllAdd += value - curEnergy;
            }
            float _energy = Mathf.Min(MaxEnergy, value);
            _energy = Mathf.Max(_energy, 0);
            if (curEnergy != _energy)
            {
                curEnergy = _energy;
                Send.SendMsg(SendType.EnergyChange, sid, curEnergy, maxEnergy);
            }
        }
    }

    /// <summary>
    /// Unlike CurEnergy, the amount is not scaled by energyRate. Negative amounts are also blocked
    /// by inNoReplyEnergy. Example: at 95 of 100, adding 10 stores 100 but adds 10 to rageAllAdd.
    /// </summary>
    public void AddEnergy(float addValue)
    {
        if (inNoReplyEnergy)
        {
            return;
        }
        if (addValue > 0)
        {
            rageAllAdd += addValue;
        }
        float _energy = Mathf.Min(MaxEnergy, curEnergy + addValue);
        _energy = Mathf.Max(_energy, 0);
        if (curEnergy != _energy)
        {
            curEnergy = _energy;
            Send.SendMsg(SendType.EnergyChange, sid, curEnergy, maxEnergy);
        }
    }

    /// <summary>
    /// The message is sent only when the flag actually changes; InAttack below works the same way
    /// and also includes RefreshId.
    /// </summary>
    public bool InMove
    {
        get
        {
            return inMove;
        }
        set
        {
            if (inMove == value)
                return;
            inMove = value;
            Send.SendMsg(SendType.MoveStateChange, sid, inMove);
        }
    }

    public bool InAttack
    {
        get
        {
            return inAttack;
        }
        set
        {
            if (inAttack == value)
                return;
            inAttack = value;
            Send.SendMsg(SendType.AttackStateChange, sid, inAttack, RefreshId);
        }
    }

    /// <summary>
    /// Death is defined only by HP; there is no separate dead flag.
    /// </summary>
    public bool IsDeath()
    {
        return curHP <= 0;
    }

    /// <summary>
    /// Looked up by sid on every read. When no view object is registered, a zero vector is
    /// returned; radius and height return 0, and rotation returns an all-zero quaternion rather
    /// than identity.
    /// </summary>
    public virtual Vector3 position
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.position;
            return new Vector3(0, 0, 0);
        }
    }

    public float radius
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.actorView.GetRadius();
            return 0;
        }
    }

    public float height
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.actorView.GetHeight();
            return 0;
        }
    }

    public Quaternion rotation
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.transform.rotation;
            return new Quaternion(0, 0, 0, 0);
        }

    }

    public Vector3 eulerAngles
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.transform.eulerAngles;
            return new Vector3(0, 0, 0);
        }
    }

    public Vector3 forward
    {
        get
        {
            BaseObject baseObject = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if (baseObject != null)
                return baseObject.transform.forward;
            return new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Applies one incoming attack result. resultValue holds the damage on entry and the damage
    /// actually dealt on exit, which is reported in the CmdInjury message. With isCheckTrigger
    /// false, the energy gains and the BeHit trigger are skipped. With CheckDamageLink false,
    /// return damage, soul link and damage link are skipped.
    /// </summary>
    public virtual void Injured(AttackResultInfo _attackResultInfo, bool isCheckTrigger = true, bool CheckDamageLink = true)
    {
        int targetRestHp = _attackResultInfo.resultValue;
        if (curHP <= 0)   //角色死亡
        {
            return;
        }
        // The attacker can be missing from the object list; every attacker-side trigger and energy
        // gain below is skipped in that case.
        BaseFightObj _attacker = Singleton<ObjectControlMgr>.Instance.GetObject(_attackResultInfo.attackerSid);
        // Being attacked gives energy before the result is examined, so even a dodged hit pays
        // this amount.
        if (isCheckTrigger)
            AddEnergy(PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryBeAttack);

        switch (_attackResultInfo.result)
        {
            case AttackResult.DODGE:
                skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid, CastConditions.ConditionNameDoDge);
                if (isCheckTrigger)
                    AddEnergy(PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryDodge);
                if (_attacker != null)
                {
                    _attacker.skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid,
                        CastConditions.ConditionNameTargetDodge);
                }
                break;
            case AttackResult.CRITICAL_ATTACK:
                skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid, CastConditions.ConditionNameBeCrited);
                if (_attacker != null)
                {
                    _attacker.skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid,
                        CastConditions.ConditionNameCrit);
                    if (isCheckTrigger)
                        _attacker.AddEnergy(PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryCrit);
                }
                break;
            case AttackResult.PARRY:
                skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid, CastConditions.ConditionNameBeParry);
                if (isCheckTrigger)
                    AddEnergy(PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryParry);
                if (_attacker != null)
                {
                    _attacker.skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid,
                        CastConditions.ConditionNameParry);
                }
                break;
            case AttackResult.RESISTANCE_DAMAGE:
                if (_attacker != null)
                {
                    _attacker.skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid,
                        CastConditions.ConditionNameCritResist);
                }
                break;
            default:
                
                break;
        }

        // A hit with no damage ends here. Only non-normal results such as dodge or parry are
        // reported, and a normal zero-damage hit sends nothing.
        if (targetRestHp <= 0)
        {
            if (_attackResultInfo.result != AttackResult.NORMAL_ATTACK)
                Send.SendMsg(SendType.CmdInjury, sid, _attackResultInfo, isCheckTrigger);
            return;
        }

        // The CanDead trigger fires when the raw damage is at least the current HP, before shields
        // or immunities reduce it.
        if (CurHP <= targetRestHp)
        {
            skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid, CastConditions.ConditionNameCanDead);
        }

        // Three full blocks are checked in order: immunity to the attacker's element, the
        // damage-immunity flag, then a holy shield that is consumed by this check. The first that
        // applies reports RESISTANCE_DAMAGE and applies no HP loss.
        if (_attacker != null)
        {
            if (buffMgr.CheckHasElementImmuity(_attacker.elementType))  //属性免疫
            {
                _attackResultInfo.result = AttackResult.RESISTANCE_DAMAGE;
                Send.SendMsg(SendType.CmdInjury, sid, _attackResultInfo, isCheckTrigger);
                return;
            }
        }
        if (inDamageImmunity)  //免疫伤害
        {
            _attackResultInfo.result = AttackResult.RESISTANCE_DAMAGE;
            Send.SendMsg(SendType.CmdInjury, sid, _attackResultInfo, isCheckTrigger);
            return;
        }

        if (buffMgr.CheckAndRemoveHolyShield())   //圣盾
        {
            _attackResultInfo.result = AttackResult.RESISTANCE_DAMAGE;
            Send.SendMsg(SendType.CmdInjury, sid, _attackResultInfo, isCheckTrigger);
            return;
        }
        // Shields first reduce the damage. If the absorption shield turns the remainder into
        // healing, the unit is healed by that amount and the hit ends without any damage being
        // reported.
        int damagedValue = buffMgr.CheckShield(targetRestHp);
        float healValue = buffMgr.CheckAbsorptionShield(damagedValue);
        if (healValue != 0)
        {
            Heal((int)healValue, false);
            return;
        }
        if (damagedValue > 0)
        {
            // Damage multipliers from skills and the dedication buff are applied in turn, each
            // result truncated to int.
            damagedValue = (int)(damagedValue * skillInfoMng.CheckDamageMore(damagedValue, _attackResultInfo.attackerSid));
            damagedValue = (int)buffMgr.CheckDedication(damagedValue, _attackResultInfo.attackerSid);

            if (isCheckTrigger)
                skillInfoMng.CheckChanceTrigger(_attackResultInfo.attackerSid, CastConditions.ConditionNameBeHit);
            skillInfoMng.CheckDamageMoreCast(damagedValue);
            if (CheckDamageLink)
                buffMgr.CheckReturnDamage(damagedValue, _attackResultInfo.attackerSid);
        }

        // A holy shield that heals can still cancel the hit here, after triggers and return damage
        // have already run.
        if (damagedValue > 0 && buffMgr.CheckAndRemoveHolyShieldAndHeal(this, damagedValue))
        {
            return;
        }

        if (CheckDamageLink)
        {
            List<BaseFightObj> baseFightObjs = buffMgr.GetSoulLink(fightGroupType);
            if (baseFightObjs.Count > 1)
            {
                // Damage is divided evenly across every soul-linked unit, with a floor of 1.
                // Example: 300 over 3 links leaves 100; 2 over 3 gives 0, raised to 1.
                damagedValue = Mathf.Max(1, damagedValue/baseFightObjs.Count);
                buffMgr.CheckSoulLink(baseFightObjs, damagedValue, sid, _attackResultInfo.attackerSid);
            }
        }
        // Taking damage removes the hypnosis buff, which in turn releases the control flag.
        if (inHypnosis)
        {
            buffMgr.RemoveBuff(BuffType.Hypnosis);
        }

        _attackResultInfo.resultValue = damagedValue;
        Send.SendMsg(SendType.CmdInjury, sid, _attackResultInfo, isCheckTrigger);

        if (DamageLinkPer > 0 && CheckDamageLink)
        {
            buffMgr.CheckDamageLink(sid, damagedValue, fightGroupType);
        }
        // Counters are updated before HP is reduced, so the killing blow is counted as well.
        beAttackedCount++;
        hpReducedCount += damagedValue;
        // This goes through the CurHP setter, so a lethal hit calls DeadHandle here; the check
        // just below then stops the post-hit steps.
        CurHP -= damagedValue;
        buffMgr.CheckAddDamage(damagedValue);
        if (_attacker != null)
        {
            _attacker.buffMgr.CheckAttackDamage(damagedValue);
        }
        if (CurHP <= 0)
        {
            return;
        }
        skillInfoMng.CheckFixHpReduce(damagedValue);
        // Injury energy is based on the raw incoming value, not on the reduced damage actually
        // dealt.
        CheckInjuryEnergyRecovery(targetRestHp);
        if (_attacker == null)
        {
            return;
        }

        // A surviving unit hit by another unit enters battle with its attacker unless the AI is
        // already in battle; self-inflicted damage never does this.
        if (!ai.inBattle && _attacker.sid != sid)
        {
            ai.IntoBattle(_attacker);
        }
    }    

    /// <summary>
    /// Converts accumulated damage into energy in whole steps of a fixed share of MaxHP and keeps
    /// the remainder for later hits. Example: a share of 0.1 of 1000 HP gives steps of 100, so 250
    /// damage yields 2 steps, keeps 50 and adds 2 × EnergyRecoveryInjury energy.
    /// </summary>
    private void CheckInjuryEnergyRecovery(int damage)
    {
        cumulativeDamage += damage;
        float percent = PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryHpProportion * MaxHP;
        int num = (int) (cumulativeDamage/percent);
        cumulativeDamage -= (int)(num*percent);
        AddEnergy((int)(num * PluginSingleton<GeneralDefine>.Instance.EnergyRecoveryInjury));
    }


    /// <summary>
    /// Starts at 0, so the first passive energy gain comes once Time.time reaches EnergyUpdateTime.
    /// </summary>
    private float lastUpdateEnergyTime;
    /// <summary>
    /// Damage not yet turned into energy by CheckInjuryEnergyRecovery; it stays below one step
    /// after each call.
    /// </summary>
    private float cumulativeDamage;
    public int beAttackedCount;
    public float hpReducedCount;

    /// <summary>
    /// Finalizes a death: commands and buffs are cleared and the death is announced.
    /// </summary>
    public void FocusDeadHandle()
    {
        commandMng.Clear();
        buffMgr.ClearAllBuff();
        Send.SendMsg(SendType.CmdDie, sid);
        // Kill notifications and the dungeon's death check run only when CheckSelfDeadTrigger
        // returns false. The first loop covers every registered object, this one included; the
        // second covers only the enemy group.
        if (!skillInfoMng.CheckSelfDeadTrigger())
        {
            foreach (var _item in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
            {
                _item.skillInfoMng.CheckChanceTrigger(sid, CastConditions.ConditionNameDeadSomeone);
            }
            foreach (var _item in Singleton<ObjectControlMgr>.Instance.GetEnemyList(fightGroupType).Values)
            {
                _item.skillInfoMng.CheckChanceTrigger(sid, CastConditions.ConditionNameTargetDead);
            }
            Singleton<DungeonMgr>.Instance.CurDungeon.CheckDie(this);
        }

        // Gold coins drop only for monsters killed in a normal dungeon, and a missing card record
        // cancels the drop.
        if (fightGroupType == FightGroupType.MONSTER && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.NormalDungeon)
        {
            RefCard _refCard = RefCard.GetCardData(cardId);
            if (_refCard == null)
                return;
            // Unity's integer Random.Range excludes the maximum, so the coin count runs from
            // DropGoldRandomMin to one below DropGoldRandomMax.
            int onceNum = Random.Range(PluginSingleton<GeneralDefine>.Instance.DropGoldRandomMin,
                PluginSingleton<GeneralDefine>.Instance.DropGoldRandomMax);
            // Gold is split per coin by integer division, so remainders are lost. Example:
            // OneFactorGold 100 over 3 coins gives 33 each.
            int onceGold = ((NormalDungeon)(Singleton<DungeonMgr>.Instance.CurDungeon)).OneFactorGold/onceNum;
            
            // The gold message is not sent here. The callback travels with ShowGoldCoin, and
            // whoever handles that message decides when to call it.
            System.Action overCallBack = () =>
            {
                Send.SendMsg(SendType.BattleGetGold, onceGold);
            };
            Send.SendMsg(SendType.ShowGoldCoin, sid, onceNum, position, overCallBack);
        }
    }

    /// <summary>
    /// Reached from the CurHP setter once HP hits 0. It records the death with the dungeon
    /// according to the subclass, then stops any cast in progress.
    /// </summary>
    public void DeadHandle()
    {
        if (this is MobFightObj && Singleton<DungeonMgr>.Instance.CurDungeon != null)
            Singleton<DungeonMgr>.Instance.CurDungeon.AddOneMonsterCheck(this);
        if (this is PlayerFightObj && Singleton<DungeonMgr>.Instance.CurDungeon != null)
            Singleton<DungeonMgr>.Instance.CurDungeon.AddOnePlayerDeadCheck(this);
        if (InContinuedCast)
        {
            InContinuedCast = false;
        }
        skillInfoMng.CastStop();
        // A non-boss mob still moving from a knock-back or knock-fly, in a dungeon that has not
        // ended, dies through a queued Dead command. That command is ticked by the command queue
        // after this call. Every other death is finalized at once.
        if ((InKnockBack || InKnockFly) &&
            !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd() && this is MobFightObj &&
            !((MobFightObj)this).isBoss)
        {
            commandMng.Push(new Command.Dead());
        }
        else
        {
            FocusDeadHandle();
        }
    }

    //目前只支持回血不支持反向效果


    public void Heal(int healValue, bool isPlayEffect = false)
    {
        // Heals never revive: both checks ignore non-positive amounts and dead targets, and
        // ReBirth is the path for bringing a unit back.
        if (healValue <= 0)
            return;
        if (curHP <= 0)
        {
            return;
        }
        if (curHP <= 0)
        {
            return;
        }

        // Integer halving rounds down, so a heal of 7 becomes 3.
        if (inInjured)
        {
            healValue /= 2;
        }
        // The CurHP setter caps the result at maxHP, but the message still reports the requested
        // amount. Example: a 100 heal at 950 of 1000 HP reaches 1000 and reports 100.
        CurHP += healValue;
        Send.SendMsg(SendType.CmdHeal, sid, healValue, isPlayEffect);
    }

    /// <summary>
    /// Sets HP outright rather than adding to it. This works on a dead unit because the CurHP
    /// setter only blocks non-positive values at 0 HP; the value is still capped at maxHP.
    /// </summary>
    public void ReBirth(int healValue)
    {
        CurHP = healValue;
        Send.SendMsg(SendType.CmdReBirth, sid);
    }

    /// <summary>
    /// Starts a cast on the target if the unit can act. A normal attack may first be swapped for a
    /// triggered skill, possibly with a new target. The skill is then classified and handed to
    /// skillInfoMng.
    /// </summary>
    public void DoAttack(BaseFightObj _target, int skillId)
    {
        if (_target == null)
            return;
        if (!CanAttack())
            return;
        if (skillId == normalAttackId)
        {
            RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(skillId);
            // The skill manager may return a different skill id in place of the normal attack.
            skillId = skillInfoMng.CheckNormalAtkTrigger();
            if (skillId != normalAttackId)
            {
                RefSkillInfo refSkillInfo2 = RefSkillInfo.GetRefSkillInfo(skillId);
                // A replacement that does not target friends always picks its own target. A
                // friend-targeting replacement picks a new target only when its select conditions
                // differ from the normal attack's, and that friend then becomes the AI's attack
                // target.
                if (refSkillInfo2 != null && refSkillInfo2.CastTarget != CastTarget.Friend)
                {
                    _target = Singleton<ObjectControlMgr>.Instance.GetSkillTarget(this, refSkillInfo2);
                }
                else if (refSkillInfo != null && refSkillInfo2 != null &&
                    refSkillInfo.SelectConditions != refSkillInfo2.SelectConditions)
                {
                    _target = Singleton<ObjectControlMgr>.Instance.GetSkillTarget(this, refSkillInfo2);
                    if (refSkillInfo2.CastTarget == CastTarget.Friend)
                    {
                        ai.attackTarget = _target;
                    }
                }
            }
        }

        // Ids are matched in this order, so an id equal to several fields takes the first match.
        // Any id not matching a known field counts as a passive skill.
        AttackType attackType;
        if (skillId == normalAttackId)
        {
            attackType = AttackType.Normal;
        }
        else if (skillId == activeSkillId)
        {
            attackType = AttackType.ActiveSkill;
        }
        else if (skillId == extraActiveSkillId)
        {
            attackType = AttackType.ExtraActiveSkill;
        }
        else if (skillId == specAttackId)
        {
            attackType = AttackType.SpecSkill;
        }
        else
        {
            attackType = AttackType.PassiveSkill;
        }
        // A refused cast only logs an error and returns, so the unit is left without a cast this
        // call.
        if (!skillInfoMng.CanCast(skillId))
        {
            Debug.LogError("攻击被强制停止，可能会引起站着不动");
            return;
        }

        // Only the main or extra active skill shows the skill presentation; associated skills do
        // not.
        if (IsActiveSkill(skillId))
            ShowActiveSkillEffect();
        skillInfoMng.CastSkill(skillId, _target, attackType);
    }

    /// <summary>
    /// In the arena every unit uses the arena camera setting; elsewhere only heroes send the
    /// presentation message.
    /// </summary>
    private void ShowActiveSkillEffect()
    {
        if (Singleton<DungeonMgr>.Instance.IsArena())
        {
            Send.SendMsg(SendType.CmdShowActiveSkill, sid, PluginSingleton<GeneralDefine>.Instance.ArenaSkillCameraChange);
        }
        else if (fightGroupType == FightGroupType.HERO)
        {
            Send.SendMsg(SendType.CmdShowActiveSkill, sid, PluginSingleton<GeneralDefine>.Instance.NormalSkillCameraChange);
        }
    }

    /// <summary>
    /// Silence, imprisonment and blinding do not block attacks here; only death, control and a
    /// continued cast do.
    /// </summary>
    public bool CanAttack()
    {
        if (IsDeath())
            return false;
        if (inBeControlled)
            return false;
		if (inContinuedCast)
			return false;
        else
            return true;
    }

    /// <summary>
    /// Example: base 200 with atkPer 0.25 gives 250; CurDef applies defPer to baseDef the same way.
    /// </summary>
    public float CurAtk
    {
        get
        {
            return baseAtk * (1 + atkPer);
        }
    }

    public float CurDef
    {
        get
        {
            return baseDef * (1 + defPer);
        }
    }

    /// <summary>
    /// Changing the maximum does not clamp current energy; the next CurEnergy or AddEnergy call
    /// does.
    /// </summary>
    public float MaxEnergy
    {
        get
        {
            return maxEnergy;
        }
        set
        {
            maxEnergy = value;
            Send.SendMsg(SendType.EnergyChange, sid, curEnergy, maxEnergy);
        }
    }

    /// <summary>
    /// Both attack-speed setters refresh the base skill cooldown and send the increase over normal
    /// speed, 1 / CurAtkSpeed - 1.
    /// </summary>
    public float AtkSpeed
    {
        get
        {
            return atkSpeed;
        }
		
        set
        {
            atkSpeed = value;
            skillInfoMng.RefreshBaseSkillCd();
            Send.SendMsg(SendType.AtkSpeedChange, sid, 1f / CurAtkSpeed - 1f);
        }
    }

    public float AtkSpeedDown
    {
        get
        {
            return atkSpeedDown;
        }
        set
        {
            atkSpeedDown = value;
            skillInfoMng.RefreshBaseSkillCd();
            Send.SendMsg(SendType.AtkSpeedChange, sid, 1f / CurAtkSpeed - 1f);
        }
    }

    public float CurAtkSpeed
    {
        get
        {
            // The first factor equals 1 / (1 + AtkSpeed). Example: AtkSpeed 0.25 and AtkSpeedDown
            // 0 give 0.8, sent as 1 / 0.8 - 1 = 0.25. With AtkSpeedDown 0.2 the result is 0.64.
            // The result is then clamped between the GeneralDefine minimum and maximum factors.
            float curAtkSpeed = (1f - AtkSpeed / (1f + AtkSpeed)) * (1f - AtkSpeedDown);
            curAtkSpeed = Mathf.Max(curAtkSpeed, PluginSingleton<GeneralDefine>.Instance.MinAtkSpeedFactor);
            curAtkSpeed = Mathf.Min(curAtkSpeed, PluginSingleton<GeneralDefine>.Instance.MaxAtkSpeedFactor);
            return curAtkSpeed;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
            Send.SendMsg(SendType.SpeedChange, sid, CurSpeed);
        }
    }

    public float SpeedPer
    {
        get
        {
            return speedPer;
        }
        set
        {
            speedPer = value;
            Send.SendMsg(SendType.SpeedChange, sid, CurSpeed);
        }
    }

    /// <summary>
    /// Truncated to int. Example: speed 350 with speedPer 0.1 gives 385.
    /// </summary>
    public int CurSpeed
    {
        get
        {
            return (int)(speed * (1 + speedPer));
        }
    }

    /// <summary>
    /// 角色产生位移、昏睡、嘲讽等移动时除外的所有控制逻辑，被控时行为受限
    /// </summary>
    public bool InBeControlled
    {
        get
        {
            return inBeControlled;
        }
        // Any accepted write, true or false, stops the current cast, clears queued commands and
        // sends the new state, even when the flag does not change.
        set
        {
            // Gaining control always ends a continued cast.
            if (value && InContinuedCast)
            {
                InContinuedCast = false;
            }
            // Release is refused while buffMgr still reports a control effect. Example: under fear
            // and knock-down, fear ending clears inFear but leaves the unit controlled until
            // knock-down ends too.
            if (!value && buffMgr.IsCurBeControlled())
            {
                return;
            }
            inBeControlled = value;
            skillInfoMng.CastStop();
            commandMng.Clear();
            Send.SendMsg(SendType.CmdBeControlled, sid, inBeControlled);
        }
    }

    public bool InContinuedCast
    {
        get
        {
            return inContinuedCast;
        }
        set
        {
            inContinuedCast = value;
        }
    }

    /// <summary>
    /// This and the other control flags below store their own flag first and then route through
    /// InBeControlled, so their flag changes even when the release is refused.
    /// </summary>
    public bool InKnockDown
    {
        get
        {
            return inKnockDown;
        }
        set
        {
            inKnockDown = value;
            InBeControlled = value;
            Send.SendMsg(SendType.CmdKnockDown, sid, value);
        }
    }

    public bool InPull
    {
        get
        {
            return inPull;
        }
        set
        {
            inPull = value;
            InBeControlled = value;
        }
    }

    public bool InKnockBack
    {
        get
        {
            return inKnockBack;
        }
        set
        {
            inKnockBack = value;
            InBeControlled = value;
        }
    }

    public bool InKnockFly
    {
        get
        {
            return inKnockFly;
        }
        set
        {
            inKnockFly = value;
            InBeControlled = value;
        }
    }

    /// <summary>
    /// Silence only interrupts active skills; a normal attack in progress continues. The silence
    /// message is sent on every write and once more when an active cast is cut.
    /// </summary>
    public bool InSilence
    {
        get
        {
            return inSilence;
        }
        set
        {
            inSilence = value;
            Send.SendMsg(SendType.CmdBeSilence, sid, value);
            if (inSilence)
            {
                if (InContinuedCast)
                {
                    InContinuedCast = false;
                }
                // castSkillId is checked with IsActiveSkill, so an associated skill of the active
                // skill is not interrupted.
                if (IsActiveSkill(skillInfoMng.castSkillId))
                {
                    skillInfoMng.CastStop();
                    commandMng.Clear();
                    Send.SendMsg(SendType.CmdBeSilence, sid, inSilence);
                    Send.SendMsg(SendType.ChangeMove, sid);
                }
            }
        }
    }

    public bool InImprisonment
    {
        get
        {
            return inImprisonment;
        }
        set
        {
            // The stop-move message is sent on both imprisonment and release, before the flag
            // changes; CanMove reads the flag.
            Send.SendMsg(SendType.CmdStopMove, sid);
            inImprisonment = value;
        }
    }

    public bool InCharm
    {
        get
        {
            return inCharm;
        }
        set
        {
            inCharm = value;
            InBeControlled = value;
        }
    }

    /// <summary>
    /// Taunt and blinding only store their flags and do not touch InBeControlled.
    /// </summary>
    public bool InTaunt
    {
        get
        {
            return inTaunt;
        }
        set
        {
            inTaunt = value;
        }
    }

    public bool InFear
    {
        get
        {
            return inFear;
        }
        set
        {
            inFear = value;
            InBeControlled = value;
        }
    }

    public bool InBlinding
    {
        get
        {
            return inBlinding;
        }
        set
        {
            inBlinding = value;
        }
    }

    public bool InHypnosis
    {
        get
        {
            return inHypnosis;
        }
        set
        {
            inHypnosis = value;
            InBeControlled = value;
        }
    }

    public bool InNoReplyEnergy
    {
        get
        {
            return inNoReplyEnergy;
        }
        set
        {
            inNoReplyEnergy = value;
        }
    }

    public float DamageLinkPer
    {
        get
        {
            return damageLinkPer;
        }
        set
        {
            damageLinkPer = value;
        }
    }

    public float DefensePer
    {
        get
        {
            return defensePer;
        }
        set
        {
            defensePer = value;
            // Every write is raised to at least GeneralDefine's MinDefensePer, so buffs cannot
            // push defense percentage below that floor.
            defensePer = Mathf.Max(defensePer, PluginSingleton<GeneralDefine>.Instance.MinDefensePer);
        }
    }

    /// <summary>
    /// Imprisonment blocks movement here but, unlike control, does not block attacks in CanAttack.
    /// </summary>
    public bool CanMove()
    {
        if (IsDeath())
        {
            return false;
        }
        if (inBeControlled)
        {
            return false;
        }
        if (inImprisonment)
        {
            return false;
        }
		if (inContinuedCast)
		{
			return false;
		}
        return true;
    }

    /// <summary>
    /// Reads one current stat chosen by type; unlisted types log an error and return 0.
    /// </summary>
    public float GetAttributeValue(AttributeType _type)
    {
        switch (_type)
        {
            case AttributeType.MAX_HP_TYPE:
                return MaxHP;
            case AttributeType.CURRENT_HP_TYPE:
                return CurHP;
            case AttributeType.CURRENT_HP_PERCENT_TYPE:
                // A ratio rather than a percentage: 250 of 1000 HP gives 0.25.
                return CurHP/MaxHP;
            case AttributeType.CURRENT_ENERGY_TYPE:
                return CurEnergy;
            case AttributeType.CURRENT_ATTACK_TYPE:
                return CurAtk;
            case AttributeType.CURRENT_DEFENITION_TYPE:
                return CurDef;
            default:
                Debug.LogError("尚未定义的类型："+_type);
                return 0;
        }
    }

    /// <summary>
    /// Broader than IsActiveSkill because it also matches associated skills recorded in
    /// activeLinkSkillId.
    /// </summary>
    public bool IsCastActiveSkill(int castSkillId)
    {
        if (castSkillId == activeSkillId || activeLinkSkillId.ContainsKey(castSkillId))
            return true;
        return false;
    }

    public bool IsActiveSkill(int skillId)
    {
        // && binds tighter than ||, so the skillId != 0 test applies only to the extra-skill
        // comparison and stops an empty extra slot (0) from matching.
        if (activeSkillId == skillId || extraActiveSkillId == skillId && skillId != 0)
            return true;
        return false;
    }

}
