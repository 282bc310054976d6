/*
 * Stores one row of the skill table per instance, filled column by column in LoadByLine, and
 * offers static lookups by skill ID through the shared skillInfo dictionary. Most per-level values
 * follow the rule base + Up × (level − 1), so level 1 yields the table value unchanged.
 * Description texts are built by scaling up to three DescNumList numbers by 1/100 and passing them
 * to RefLanguage as format arguments. GetAttackType classifies a skill by its cast condition and
 * the SkillAction of its linked RefSkillEffect. AddBirthSkill adds the buff values of
 * Birth-condition skills into dictionaries supplied by the caller.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RefSkillInfo : RefBase 
{
	///<summary>技能ID</summary>
	public int SkillId;
	///<summary>关联技能ID</summary>
	public int AssociatedSkillId;
	///<summary>技能表现ID</summary>
	public int EffectId;
	///<summary>技能升级消耗</summary>
	public int UpgradeCost;
	///<summary>技能升级消耗增加值</summary>
	public int UpgradeCostUp;
	///<summary>技能评分加成</summary>
	public int PowerScore;
	///<summary>技能每升1级评分加成增加</summary>
	public int PowerScoreUp;
	///<summary>技能名字</summary>
	public string SkillName;
	///<summary>技能简介</summary>
	public string SkillIntroduce;
	///<summary>技能描述</summary>
	public string SkillDesc = string.Empty;
	///<summary>技能数值</summary>
	public List<int> DescNumList;
	///<summary>技能每升1级技能描述数值增加</summary>
	public List<int> DescNumUpList;
	///<summary>图标ID</summary>
	public string IconId;
	///<summary>技能冷却时间（技能释放后CD时间）</summary>
	public int Skillcd;
	///<summary>技能升级冷却时间增加</summary>
	public int SkillcdUp;
	///<summary>技能进场冷却 进场CD</summary>
	public int IntoBattlecd;
	///<summary>技能升级进场冷却 进场CD 增加</summary>
	public int IntoBattlecdUp; 
	///<summary>技能消耗怒气值</summary>
	public int RageCost;
	///<summary>触发条件</summary>
	public CastConditions CastConditions;
	///<summary>条件检测类型</summary>
	public string AtkCheckType;
	///<summary>条件检测参数</summary>
	public string AtkCheckParam;
	///<summary>检测百分比或数值</summary>
	public int ConditionsParam;
	///<summary>技能升级检测百分比或数值增加</summary>
	public int ConditionsParamUp;
	///<summary>施法对象</summary>
	public CastTarget CastTarget;
	///<summary>施法对象移动距离/施法目标</summary>
	public int CastDistance;
	///<summary>移动方式</summary>
	public int MoveActor;
	///<summary>移动距离</summary>
	public int MoveDistance;
	///<summary>飞行速度</summary>
	public int FlySpeed;
	///<summary>飞行时间</summary>
	public int FlyTime;
	///<summary>伤害范围类型</summary>
	public RangeType RangeType;
	///<summary>筛选条件</summary>
	public SelectConditions SelectConditions;
	///<summary>伤害位置设定</summary>
	public SettlePos SettlePos;
	///<summary>伤害范围参数1</summary>
	public int RangeParamOne;
	///<summary>伤害范围参数2</summary>
	public string RangeParamTwo;
	///<summary>单目标最大伤害段数</summary>
	public int SingleMaxHit;
	///<summary>全范围中的最大目标数</summary>
	public int MaxHit;
	///<summary>结算类型</summary>
	public SettleType SettleType;
	///<summary>计算次数</summary>
	public int SettleCount;
	///<summary>计算间隔</summary>
	public int SettleInterval;
	///<summary>伤害来源</summary>
	public SourceType SourceType;
	///<summary>伤害系数</summary>
	public int OnceFactor;
	///<summary>升级增加伤害系数</summary>
	public int OnceFactorUp;
	///<summary>攻击强度伤害固定值</summary>
	public int OnceFixedValue;
	///<summary>升级增加攻击强度伤害固定值</summary>
	public int OnceFixedValueUp;
	///<summary>额外伤害百分比</summary>
	public int ExtraDamagePer;
	///<summary>技能升级增加额外伤害百分比</summary>
	public int ExtraDamagePerUp;
	///<summary>附加参数</summary>
	public string ExtraParameter;
	///<summary>添加BUFF数量</summary>
	public int BuffRandomNum;
	///<summary>BUFF列表</summary>
	public List<int> BuffIdList;
	///<summary>BUFF触发几率列表</summary>
	public List<int> BuffChanceList;
	///<summary>BUFF触发几率增加列表</summary>
	public List<int> BuffChanceUpList;
	///<summary>额外BUFF列表</summary>
	public List<int> ExtraBuffIdList;
	///<summary>额外BUFF触发几率列表</summary>
	public List<int> ExtraBuffChanceList;
	///<summary>额外BUFF触发几率增加列表</summary>
	public List<int> ExtraBuffChanceUpList;
	///<summary>仇恨值</summary>
	public int Hatred;

	/// <summary>
	/// Static map from skill ID to its row. GetRefSkillInfo reads from it, and GetAttackType reads
	/// it through GetRefSkillInfo.
	/// </summary>
	public static Dictionary<int, RefSkillInfo> skillInfo = new Dictionary<int, RefSkillInfo>();

	/// <summary>
	/// Names SkillId as the first key column, the same ID that GetRefSkillInfo looks rows up by.
	/// </summary>
	public override string GetFirstKeyName()
	{
		return "SkillId";
	}
	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		// The base call runs first so the column helpers below, which take only a column name,
		// have this row to read from.
		base.LoadByLine(_value, _line);
		this.SkillId = GetInt("SkillId");
		this.AssociatedSkillId = GetInt("AssociatedSkillId");
		this.EffectId = GetInt("EffectId");
		this.UpgradeCost = GetInt("UpgradeCost");
		this.UpgradeCostUp = GetInt("UpgradeCostUp");
		this.PowerScore = GetInt("PowerScore");
		this.PowerScoreUp = GetInt("PowerScoreUp");
		this.SkillName = GetString("SkillName");
		this.SkillIntroduce = GetString("SkillIntroduce");
		this.SkillDesc = GetString("SkillDesc");
		this.DescNumList = GetList<int>("DescNumList", typeof(int));
		this.DescNumUpList = GetList<int>("DescNumUpList", typeof(int));
		this.IconId = GetString("IconId");
		this.Skillcd = GetInt("Skillcd");
		this.SkillcdUp = GetInt("SkillcdUp");
		this.IntoBattlecd = GetInt("IntoBattlecd");
		this.IntoBattlecdUp = GetInt("IntoBattlecdUp");
		this.RageCost = GetInt("RageCost");
		// GetEnum returns an object, so each enum column is unboxed to int and then cast to its
		// enum type; every enum field below follows the same pattern.
		this.CastConditions = (CastConditions)(int)GetEnum("CastConditions", typeof(CastConditions));
		this.AtkCheckType = GetString("AtkCheckType");
		this.AtkCheckParam = GetString("AtkCheckParam");
		this.ConditionsParam = GetInt("ConditionsParam");
		this.ConditionsParamUp = GetInt("ConditionsParamUp");
		this.CastTarget = (CastTarget)(int)GetEnum("CastTarget", typeof(CastTarget));
		this.CastDistance = GetInt("CastDistance");
		this.MoveActor = GetInt("MoveActor");
		this.MoveDistance = GetInt("MoveDistance");
		this.FlySpeed = GetInt("FlySpeed");
		this.FlyTime = GetInt("FlyTime");
		this.RangeType = (RangeType)(int)GetEnum("RangeType", typeof(RangeType));
		this.SelectConditions = (SelectConditions)(int)GetEnum("SelectConditions", typeof(SelectConditions));
		this.SettlePos = (SettlePos)(int)GetEnum("SettlePos", typeof(SettlePos));
		this.RangeParamOne = GetInt("RangeParamOne");
		this.RangeParamTwo = GetString("RangeParamTwo");
		this.SingleMaxHit = GetInt("SingleMaxHit");
		this.MaxHit = GetInt("MaxHit");
		this.SettleType = (SettleType)(int)GetEnum("SettleType", typeof(SettleType));
		this.SettleCount = GetInt("SettleCount");
		this.SettleInterval = GetInt("SettleInterval");
		this.SourceType = (SourceType)(int)GetEnum("SourceType", typeof(SourceType));
		this.OnceFactor = GetInt("OnceFactor");
		this.OnceFactorUp = GetInt("OnceFactorUp");
		this.OnceFixedValue = GetInt("OnceFixedValue");
		this.OnceFixedValueUp = GetInt("OnceFixedValueUp");
		this.ExtraDamagePer = GetInt("ExtraDamagePer");
		this.ExtraDamagePerUp = GetInt("ExtraDamagePerUp");
		this.ExtraParameter = GetString("ExtraParameter");
		this.BuffRandomNum = GetInt("BuffRandomNum");
		this.BuffIdList = GetList<int>("BuffIdList", typeof(int));
		this.BuffChanceList = GetList<int>("BuffChanceList", typeof(int));
		this.BuffChanceUpList = GetList<int>("BuffChanceUpList", typeof(int));
		this.ExtraBuffIdList = GetList<int>("ExtraBuffIdList", typeof(int));
		this.ExtraBuffChanceList = GetList<int>("ExtraBuffChanceList", typeof(int));
		this.ExtraBuffChanceUpList = GetList<int>("ExtraBuffChanceUpList", typeof(int));
		this.Hatred = GetInt("Hatred");
	}
	
	/// <summary>
	/// Looks a skill up by ID and returns null when it is absent. An ID of 0 returns null without
	/// any log entry, while any other missing ID also writes an error to the Unity log.
	/// </summary>
	public static RefSkillInfo GetRefSkillInfo(int _skillId)
	{
		RefSkillInfo refSkillInfo = null;
		if (skillInfo.TryGetValue(_skillId, out refSkillInfo))
		{
			return refSkillInfo;
		}
		if (refSkillInfo == null && _skillId != 0)
		{
			Debug.LogError("error skillinfo key:" + _skillId);
		}
		return refSkillInfo;
	}

	/// <summary>
	/// Classifies a skill in four steps. An unknown ID gives SpecAttack, and any cast condition
	/// other than NormalAttack gives PassiveSkill. A NormalAttack skill whose RefSkillEffect is
	/// missing or has an empty SkillAction gives SpecAttack. Otherwise SkillAction is parsed as an
	/// AttackType.
	/// </summary>
	public static AttackType GetAttackType(int _skillId)
	{
		RefSkillInfo refSkillInfo = GetRefSkillInfo(_skillId);
		if(null == refSkillInfo)
		{
			return AttackType.SpecAttack;
		}
		
		if(refSkillInfo.CastConditions != CastConditions.NormalAttack)
		{
			return AttackType.PassiveSkill;
		}

		RefSkillEffect skillEffectRef = RefSkillEffect.GetSkillEffect(refSkillInfo.EffectId);
		if(null == skillEffectRef || 
		   (null != skillEffectRef && skillEffectRef.SkillAction == string.Empty))
		{
			return AttackType.SpecAttack;
		}

		AttackType atkType;
		try
		{
			// Enum.Parse accepts a member name or a numeric string and throws when neither
			// matches; the catch turns any such failure into SpecAttack so no exception leaves
			// this method.
			atkType = (AttackType)(int)System.Enum.Parse(typeof(AttackType), skillEffectRef.SkillAction);
			return atkType;
		}
		catch
		{
			return AttackType.SpecAttack;	
		}
	}
	
	//--------------------------------------------------------------------------------------------------
	public string GetSkillName()
	{
		return RefLanguage.GetLang(SkillName);
	}
	
	//--------------------------------------------------------------------------------------------------
	public string GetSkillDesc(int _lv)
	{
		// Fills up to three placeholders of the SkillDesc text. Entry k is DescNumList[k]/100 plus
		// DescNumUpList[k]/100 for each level above 1, and a missing Up entry counts as 0. For
		// example, 1500 and 250 at level 3 give 15 + 2.5 × 2 = 20, shown as "20"; at level 2 they
		// give 17.5, shown as "17.5". Whole values use F0 and all others use F1. A position past
		// the end of DescNumList becomes an empty string, and entries beyond the third are
		// ignored.
		int num1 = DescNumList.Count;
		int num2 = DescNumUpList.Count;
		
		float value1 = (num1 >= 1 ? DescNumList[0] / 100.0f : 0) + (num2 >= 1 ? DescNumUpList[0] / 100.0f : 0) * (_lv - 1);
		float value2 = (num1 >= 2 ? DescNumList[1] / 100.0f : 0) + (num2 >= 2 ? DescNumUpList[1] / 100.0f : 0) * (_lv - 1);
		float value3 = (num1 >= 3 ? DescNumList[2] / 100.0f : 0) + (num2 >= 3 ? DescNumUpList[2] / 100.0f : 0) * (_lv - 1);
		
		string desc1 = num1 >= 1 ? ((value1 % 1) == 0 ? value1.ToString("F0") : value1.ToString("F1")) : string.Empty;
		string desc2 = num1 >= 2 ? ((value2 % 1) == 0 ? value2.ToString("F0") : value2.ToString("F1")) : string.Empty;
		string desc3 = num1 >= 3 ? ((value3 % 1) == 0 ? value3.ToString("F0") : value3.ToString("F1")) : string.Empty;		
		
		return RefLanguage.GetLang(SkillDesc, desc1, desc2, desc3);
	}
	
	//--------------------------------------------------------------------------------------------------
	public bool IsNoCD(int _lv)
	{
		// True only when both the cast CD and the entry CD, each scaled as base + Up × (level −
		// 1), are zero or below. If either one is positive, the skill counts as having a cooldown.
		return Skillcd + SkillcdUp * (_lv - 1) <= 0 && IntoBattlecd + IntoBattlecdUp * (_lv - 1) <= 0;
	}
	
	//--------------------------------------------------------------------------------------------------
	public string GetSkillIntroduce(int _lv)
	{
		// Uses the same numbers and formatting as GetSkillDesc but fills the SkillIntroduce text,
		// so both texts show the same values for a given level.
		int num1 = DescNumList.Count;
		int num2 = DescNumUpList.Count;
		
		float value1 = (num1 >= 1 ? DescNumList[0] / 100.0f : 0) + (num2 >= 1 ? DescNumUpList[0] / 100.0f : 0) * (_lv - 1);
		float value2 = (num1 >= 2 ? DescNumList[1] / 100.0f : 0) + (num2 >= 2 ? DescNumUpList[1] / 100.0f : 0) * (_lv - 1);
		float value3 = (num1 >= 3 ? DescNumList[2] / 100.0f : 0) + (num2 >= 3 ? DescNumUpList[2] / 100.0f : 0) * (_lv - 1);
		
		string desc1 = num1 >= 1 ? ((value1 % 1) == 0 ? value1.ToString("F0") : value1.ToString("F1")) : string.Empty;
		string desc2 = num1 >= 2 ? ((value2 % 1) == 0 ? value2.ToString("F0") : value2.ToString("F1")) : string.Empty;
		string desc3 = num1 >= 3 ? ((value3 % 1) == 0 ? value3.ToString("F0") : value3.ToString("F1")) : string.Empty;		
		
		return RefLanguage.GetLang(SkillIntroduce, desc1, desc2, desc3);		
	}
		
	//--------------------------------------------------------------------------------------------------
	public int GetUpgradeCost(int _level)
	{
		// Each per-level getter in this class uses base + Up × (level − 1). For example,
		// UpgradeCost 100 with UpgradeCostUp 20 gives 100 at level 1 and 140 at level 3. A level
		// of 0 or below subtracts Up, and no range is checked.
		return UpgradeCost + UpgradeCostUp * (_level - 1);
	}
	
	//--------------------------------------------------------------------------------------------------
	public int GetConditionsParam(int _level)
	{
		return ConditionsParam + ConditionsParamUp * (_level - 1);
	}
	
	//--------------------------------------------------------------------------------------------------
	public List<int> GetBuffChanceList(int _level)
	{
		// Returns a new list, so callers can change it without touching BuffChanceList. Only
		// indexes present in both lists are scaled. If BuffChanceList has 3 entries and
		// BuffChanceUpList has 2, the third chance stays at its table value, and any extra Up
		// entries are ignored.
		List<int> chanceList = new List<int>(BuffChanceList);
		int minCount = Mathf.Min(chanceList.Count, BuffChanceUpList.Count);
		for (int i = 0; i < minCount; ++i)
		{
			chanceList[i] = chanceList[i] + BuffChanceUpList[i] * (_level - 1);
		}
		
		return chanceList;		
	}
	
	//--------------------------------------------------------------------------------------------------
	public List<int> GetExtraBuffChanceList(int _level)
	{
		// Same scaling as GetBuffChanceList, applied to the extra buff lists.
		List<int> chanceList = new List<int>(ExtraBuffChanceList);
		int minCount = Mathf.Min(chanceList.Count, ExtraBuffChanceUpList.Count);
		for (int i = 0; i < minCount; ++i)
		{
			chanceList[i] = chanceList[i] + ExtraBuffChanceUpList[i] * (_level - 1);
		}
		
		return chanceList;		
	}
	
	//--------------------------------------------------------------------------------------------------
	public int GetOnceFactor(int _level)
	{
		return OnceFactor + OnceFactorUp * (_level - 1);
	}
	
	//--------------------------------------------------------------------------------------------------
	public int GetOnceFixedValue(int _level)
	{
		return OnceFixedValue + OnceFixedValueUp * (_level - 1);	
	}

	//--------------------------------------------------------------------------------------------------
	public int GetExtraDamagePer(int _level)
	{
		return ExtraDamagePer + ExtraDamagePerUp * (_level - 1);	
	}
	
	//--------------------------------------------------------------------------------------------------
	public int GetPowerScore(int _level)
	{
		return PowerScore + PowerScoreUp * (_level - 1);
	}
	
	//--------------------------------------------------------------------------------------------------
	public static void AddBirthSkill(RefSkillInfo refSkillInfo, int _skillLevel, Dictionary<BuffType, int> _fixedDic, Dictionary<BuffType, int> _ratioDic)
	{
		// Only Birth-condition skills contribute; any other condition leaves both dictionaries
		// unchanged. refSkillInfo must not be null, because its field is read before any check.
		if(refSkillInfo.CastConditions != CastConditions.Birth)
			return;
		
		// For each buff ID that resolves, the fixed value and the proportion at this skill level
		// are added to the caller's totals under the buff's BuffType, so two buffs of the same
		// type accumulate into one entry. Unknown buff IDs are skipped. A found buff always
		// creates entries in both dictionaries, even when its value is 0.
		for (int j = 0; j < refSkillInfo.BuffIdList.Count; j++) 
		{
			RefBuffInfo refBuffInfo = RefBuffInfo.GetRefBuffInfo(refSkillInfo.BuffIdList[j]);
			if(null != refBuffInfo)
			{
				if(_fixedDic.ContainsKey(refBuffInfo.BuffType))
				{
					_fixedDic[refBuffInfo.BuffType] += refBuffInfo.GetFixedValue(_skillLevel);
				}
				else
				{
					_fixedDic.Add(refBuffInfo.BuffType, refBuffInfo.GetFixedValue(_skillLevel));
				}
				
				if(_ratioDic.ContainsKey(refBuffInfo.BuffType))
				{
					_ratioDic[refBuffInfo.BuffType] += refBuffInfo.GetProportion(_skillLevel);
				}
				else
				{
					_ratioDic.Add(refBuffInfo.BuffType, refBuffInfo.GetProportion(_skillLevel));
				}
			}
		}
	}
}
