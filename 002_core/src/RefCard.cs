/*
 * Holds one card definition row: stats, skill IDs, the star range, and the fate, rune and
 * convergence lists. LoadByLine fills them from named columns, and a static dictionary lets
 * GetCardData find a card by ID. The instance helpers join this row with other tables: fate
 * entries give the needed equipment, rune configs give rune IDs, the model table gives the icon,
 * and the language tables give localized text. The star extra-attribute table gives the
 * convergence skill and its unlock level. Static comparers order cards for display and by
 * experience value.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCard : RefBase
{
	//ID
	public int ID;
	//卡牌名称
	public string Name;
	//性别类型
	public GenderType GenderType;
	//阵营类型
	public CampType CampType;
	//站位类型
	public StandType StandType;
	//卡牌等级
	public int CardLevel;
	//模型ID
	public int ModelID;
	//模型缩放比例
	public int ModelScale;
	//怪物类型
	public MonsterType MonsterType;
	//是否觉醒
	public bool IsAwaken;
	//是否需要在卡牌展示列表
	public bool IsShowCardManual;
	//BVVID
	public int ConnectionID;
	//元素类型
	public ElementType ElementID;
	//星级配置[默认星,最大星]
	public List<int> StarLevel;
	//攻击力
	public int Attack;
	//攻击力成长
	public float GrowAttack;
	//防御力
	public int Defense;
	//防御力成长
	public float GrowDefense;
	//最大生命值
	public int MaxHp;
	//最大生命值成长
	public float GrowMaxHp;
	//视野范围
	public int WatchRange;
	//移动速度
	public int MoveSpeed;
	//攻击速度
	public int AtkSpeed;
	//闪避值
	public int Dodge;
	//闪避值提升
	public int DodgeUp;
	//精准值
	public int Percision;
	//精准值提升
	public int PercisionUp;
	//格挡值
	public int Parry;
	//格挡值提升
	public int ParryUp;
	//破击值
	public int BreakParry;
	//破击值提升
	public int BreakParryUp;
	//基础技能ID
	public int BaseSkillID;
	//主动技能ID
	public int ActiveSkillID;
	//被动技能ID
	public List<int> PassiveSkillID;
	//统帅技能ID
	public int LeaderSkillID;
	//奖杯url
	public string paramOne;
	//卡牌缘分system
	public List<int> FateID;
	//符文ID(1白,2绿,3蓝,4紫,5橙)
	public List<int> QualityUpRuneList;
	//战斗类型(对拼/单挑)
	public CombatType CombatTypeID;
	//站位ID(前排，后排)
	public int StandID;
	/// <summary>
	/// 暴击率
	/// </summary>
	public int CritRate;
	/// <summary>
	/// 暴击率提升
	/// </summary>
	public int CritRateUp;
	/// <summary>
	/// 暴击防御率
	/// </summary>
	public int CritResistRate;
	/// <summary>
	/// 暴击防御率提升
	/// </summary>
	public int CritResistRateUp;
	/// <summary>
	/// 暴击伤害[*0.0001f]
	/// </summary>
	public int CriticalDamage;
	//卡牌觉醒ID
	public int AwakenID;
	//升级后给予经验
	public int CardExp;
	//熔炼后得到的魂石
	public int SoulStone;
	//描述
	public string Description;
	//卡牌掉落ID(用于关卡里表现)
	public List<int> DropId;
	//最终伤害
	public int FinalDamage;
	//最终伤害成长
	public int GrowFinalDamage;
	//最终防御
	public int FinalDefense;
	//最终防御成长
	public int GrowFinalDefense;

	//8星英雄仅有神性觉醒可达成突破(8星不可突破)
	public bool Star8Break;

	//合体技能合体卡牌id（合体技能所属）  1触发合体的目标卡牌  1的效果为主将的合体技  2以上的为副将的合体技
	public List<int> ConvergenceHeroID;
	//是否为合体技主将
	public bool major;

	public override string GetFirstKeyName()
	{
		return "ID";
	}

	//读取行数据
	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		// Runs the base load with the raw row first; every Get* call below takes only a column
		// name.
		base.LoadByLine(_value, _line);
		ID = GetInt("ID");
		Name = GetString("Name");
		GenderType = (GenderType)(int)GetEnum("GenderType", typeof(GenderType));
		CampType = (CampType)(int)GetEnum("CampType", typeof(CampType));
		StandType = (StandType)(int)GetEnum("StandType", typeof(StandType));
		CardLevel = GetInt("CardLevel");
		ModelID = GetInt("ModelID");
		ModelScale = GetInt("ModelScale");
		MonsterType = (MonsterType)(int)GetEnum("MonsterType", typeof(MonsterType));
		IsAwaken = GetBool("IsAwaken");
		IsShowCardManual = GetBool("IsShowCardManual");
		ConnectionID = GetInt("ConnectionID");
		ElementID = (ElementType)(int)GetEnum("ElementID", typeof(ElementType));
		// StarLevel index 1 is read as the max star by GetViewCardSortName and HasCardChip, so
		// those need at least two entries here.
		StarLevel = GetList<int>("StarLevel", typeof(int));
		Attack = GetInt("Attack");
		GrowAttack = GetFloat("GrowAttack");
		Defense = GetInt("Defense");
		GrowDefense = GetFloat("GrowDefense");
		MaxHp = GetInt("MaxHp");
		GrowMaxHp = GetFloat("GrowMaxHp");
		WatchRange = GetInt("WatchRange");
		MoveSpeed = GetInt("MoveSpeed");
		AtkSpeed = GetInt("AtkSpeed");
		Dodge = GetInt("Dodge");
		DodgeUp = GetInt("DodgeUp");
		Percision = GetInt("Percision");
		PercisionUp = GetInt("PercisionUp");
		Parry = GetInt("Parry");
		ParryUp = GetInt("ParryUp");
		BreakParry = GetInt("BreakParry");
		BreakParryUp = GetInt("BreakParryUp");
		BaseSkillID = GetInt("BaseSkillID");
		ActiveSkillID = GetInt("ActiveSkillID");
		PassiveSkillID = GetList<int>("PassiveSkillID", typeof(int));
		LeaderSkillID = GetInt("LeaderSkillID");
		paramOne = GetString("paramOne");
		FateID = GetList<int>("FateID", typeof(int));
		QualityUpRuneList = GetList<int>("QualityUpRuneList", typeof(int));
		CombatTypeID = (CombatType)(int)GetEnum("CombatTypeID", typeof(CombatType));
		StandID = GetInt("StandID");
		CritRate = GetInt("CritRate");
		CritRateUp = GetInt("CritRateUp");
		CritResistRate = GetInt("CritResistRate");
		CritResistRateUp = GetInt("CritResistRateUp");
		CriticalDamage = GetInt("CriticalDamage");
		AwakenID = GetInt("AwakenID");
		CardExp = GetInt("CardExp");
		SoulStone = GetInt("SoulStone");
		Description = GetString("Description");
		DropId = GetList<int>("DropId", typeof(int));
		FinalDamage = GetInt("FinalDamage");
		GrowFinalDamage = GetInt("GrowFinalDamage");
		FinalDefense = GetInt("FinalDefense");
		GrowFinalDefense = GetInt("GrowFinalDefense");
		Star8Break = GetBool("Star8Break");

		// When the convergence column has two or more entries, entry 0 is a role flag rather than
		// a card: 1 marks this card as main hero and anything else as a partner. The flag is
		// removed so the list holds only card IDs. Example: [1, 305, 306] gives major true and
		// [305, 306]; [2, 101] gives major false and [101]. With fewer entries no flag is read,
		// zeros are dropped and major keeps its current value, so [0] becomes an empty list.
		ConvergenceHeroID = GetList<int>("ConvergenceHeroID", typeof(int));
        if (ConvergenceHeroID.Count >= 2)
        {
            major = ConvergenceHeroID[0] == 1;
            ConvergenceHeroID.RemoveAt(0);
        }
        else
        {
            ConvergenceHeroID.RemoveAll(id => id == 0);
        }
    }

	//将Card表加入字典
	public static Dictionary<int, RefCard> card = new Dictionary<int, RefCard>();
	//读取在字典中的Card表信息
	public static RefCard GetCardData(int _id)
	{
		// On a missing ID it logs an error and returns null, so callers such as
		// GetConvergenceSkillDesc test for null.
		RefCard _rule = null;
		if (card.TryGetValue(_id, out _rule))
			return _rule;

		Debug.LogError(string.Format("refcard doesn't exist key : {0}", _id));
        return _rule;
    }

    public string GetViewCardSortName()
    {
        // A higher max star gives a smaller key: star 6 gives 2147483641 and star 5 gives
        // 2147483642. For small star values every key has ten digits, so comparing the strings
        // orders them like the numbers. D4 only pads values below four digits.
        return ((int.MaxValue - StarLevel[1])).ToString("D4");
    }

	public static int ComparerCard(RefCard c1, RefCard c2)
	{
		// bool.CompareTo puts false before true, so non-awakened cards come first. Ties fall back
		// to the star key, which places the higher max star first.
		int compare = c1.IsAwaken.CompareTo(c2.IsAwaken);
		if (compare == 0)
		{
            compare = string.Compare(c1.GetViewCardSortName(), c2.GetViewCardSortName());
		}
		return compare;
	}

	public static int ComparerExpCard(RefCard c1, RefCard c2)
	{
		// The arguments are swapped so an ascending sort runs by CardExp from highest to lowest.
		return c2.CardExp.CompareTo(c1.CardExp);

	}

    public List<int> GetCardFateEquipList()
    {
        // Collects the equipment IDs needed by this card's fates, each ID once, in first-seen
        // order. Fate ID 0 yields an empty fate from GetCardFate and adds nothing, and unknown IDs
        // return null and are skipped.
        List<int> result = new List<int>();
        for (int i = 0; i < FateID.Count; i++)
        {
            RefCardFate fate = RefCardFate.GetCardFate(FateID[i]);
            if (fate == null) continue;
            for (int j = 0; j < fate.NeedEquipID.Count; j++)
            {
                int equipId = fate.NeedEquipID[j];
                if (!result.Contains(equipId)) result.Add(equipId);
            }
        }
        return result;
    }

    public float GetGrowHp(int level)
    {
        // Linear growth: MaxHp 1000, GrowMaxHp 12.5 and level 10 give 1125.
        return MaxHp + GrowMaxHp * level;
    }

    /// <summary>
    /// 获取卡牌目前替换的符文ID
    /// </summary>
    /// <param name="_quality">Quality.  从1记起</param>
    /// <returns>符文ID</returns>
    public int GetNeedRuneId(int _quality, int index)
    {
        // _quality counts from 1, so quality 1 reads QualityUpRuneList[0]. Both _quality and index
        // must fall within their lists or the indexer throws. When the rune config is missing,
        // GetRef logs an error and this returns 0.
        int runeConfigId = QualityUpRuneList[_quality - 1];
        RefCardRune cardRune = RefCardRune.GetRef(runeConfigId);
        if (cardRune == null) return 0;
        return cardRune.RuneList[index];
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }

    public string GetIconId()
    {
        // Returns an empty string rather than null when the model row is missing.
        RefModel model = RefModel.GetModel(ModelID);
        if (model == null) return string.Empty;
        return model.IconID;
    }

    public bool IsElement(ElementType _elementType)
    {
        // None matches any card. Each element matches both itself and its Super form in either
        // direction, so a Fire card passes a SuperFire filter. Values outside these cases log an
        // error and return false.
        switch (_elementType)
        {
            case ElementType.None:
                {
                    return true;
                }
            case ElementType.Fire:
            case ElementType.SuperFire:
                {
                    if (ElementID == ElementType.Fire || ElementID == ElementType.SuperFire)
                        return true;
                    break;
                }
            case ElementType.Earth:
            case ElementType.SuperEarth:
                {
                    if (ElementID == ElementType.Earth || ElementID == ElementType.SuperEarth)
                        return true;
                    break;
                }
            case ElementType.Wind:
            case ElementType.SuperWind:
                {
                    if (ElementID == ElementType.Wind || ElementID == ElementType.SuperWind)
                        return true;
                    break;
                }
            case ElementType.Water:
            case ElementType.SuperWater:
                {
                    if (ElementID == ElementType.Water || ElementID == ElementType.SuperWater)
                        return true;
                    break;
                }
            default:
                {
                    Debug.LogError("未处理的元素类型：" + _elementType);
                    break;
                }
        }
        return false;
    }

    public bool IsCampType(CampType _campType)
    {
        // None matches any card, and the four listed camps need an exact match. Any other value
        // logs an error and returns false.
        switch (_campType)
        {
            case CampType.None:
                {
                    return true;
                }
            case CampType.ThreeKingdoms:
            case CampType.Eastern:
            case CampType.Western:
            case CampType.Blizzard:
                {
                    if (_campType == CampType)
                        return true;
                    break;
                }
            default:
                {
                    Debug.LogError("未处理的阵营类型：" + _campType);
                    break;
                }
        }
        return false;
    }

    //英雄是否随机获取卡牌碎片
    public bool HasCardChip()
    {
        // Cards with fewer than two star entries report false; otherwise the max star decides, so
        // [4, 6] gives true and [5, 5] gives false.
        if (StarLevel.Count < 2)
        {
            return false;
        }
        return StarLevel[1] > 5;
    }

    /// <summary>
    /// 获取附属元素属性
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public static ElementType GetAttachType(ElementType _type)
    {
        // Folds each Super element into its base element, so SuperWater becomes Water. None and
        // any unlisted value map to None.
        if (_type == ElementType.Earth || _type == ElementType.SuperEarth)
        {
            return ElementType.Earth;
        }
        if (_type == ElementType.Water || _type == ElementType.SuperWater)
        {
            return ElementType.Water;
        }
        if (_type == ElementType.Fire || _type == ElementType.SuperFire)
        {
            return ElementType.Fire;
        }
        if (_type == ElementType.Wind || _type == ElementType.SuperWind)
        {
            return ElementType.Wind;
        }
        return ElementType.None;
    }
    
	//卡牌终伤终防获取
    public int GetFinalDamage(int level)
    {
        // Integer growth: FinalDamage 100, GrowFinalDamage 20 and level 5 give 200.
        // GetFinalDefense follows the same rule.
        return FinalDamage + level * GrowFinalDamage;
    }

	public int GetFinalDefense(int level)
	{
		return FinalDefense +  level *GrowFinalDefense;		
	}

	public int GetConvergenceSkillID()
	{
		int skillID = 0;
		// Returns the ConvergenceSkillID of the first entry, in the order GetAllExtraAttr gives
		// them, whose AddType includes NewSkill, or 0 when none does.
		List<RefStarLangExtraAttr> typeList =  RefStarLangExtraAttr.GetAllExtraAttr(this);
		for (int i = 0; i < typeList.Count; i++)
		{
			for (int j = 0; j < typeList[i].AddType.Count; j++)
			{
				if (typeList[i].AddType[j] == LightenType.NewSkill)
				{
					return typeList[i].ConvergenceSkillID;
				}
			}
		}
		return skillID;
	}
    
	//主将副将合体技描述拼接string
	public string GetConvergenceSkillDesc()
	{
		string desc = string.Empty;
		string heroName = string.Empty;
	
		// Joins partner hero names with "、" and skips IDs that have no card. The local card hides
		// the static card dictionary inside this loop and in the partner branch below.
		for (int i = 0; i < ConvergenceHeroID.Count; i++)
		{
			RefCard card = GetCardData(ConvergenceHeroID[i]);
			if (card == null) continue;
			heroName += ((heroName == string.Empty) ? card.GetName() : "、" + card.GetName());
		}
		
		if (major)
		{
			int level = 0;
			
			// The break leaves only the inner loop, so when several entries carry NewSkill the
			// last one's LightenLevel is used. The level stays 0 when none does.
			List<RefStarLangExtraAttr> typeList =  RefStarLangExtraAttr.GetAllExtraAttr(this);
			for (int i = 0; i < typeList.Count; i++)
			{
				for (int j = 0; j < typeList[i].AddType.Count; j++)
				{
					if (typeList[i].AddType[j] == LightenType.NewSkill)
					{
						level = typeList[i].LightenLevel;
						break;
					}
				}
			}
			// The main hero text receives the partner names and the unlock level.
			desc = GameMessage.GetLang("MajorHeroDesc", heroName, level);
		}
		else
		{
			//目标英雄副将
			if (ConvergenceHeroID.Count > 0)
			{
				// For a partner, entry 0 is the main hero whose name fills the text. An empty list
				// leaves desc empty.
				RefCard card = GetCardData(ConvergenceHeroID[0]);
				if (card != null)
				{
					desc = GameMessage.GetLang("MinorHeroDesc", heroName, card.GetName());
				}
				else
				{
					Debug.LogError("副将卡牌合体技能描述出错！～找不到合体技的主将,refCard:  " + ConvergenceHeroID[0]);
				}
			}
		}

		return desc;
	}
}
