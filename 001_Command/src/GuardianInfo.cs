using System.Collections.Generic;

/// <summary>
/// A guardian of a player, built from the protocol record core.GuardianInfo.data: its table row,
/// level row, the attributes its growth and unlocked passive skills give the card it protects, and
/// the team buff it gives the members of a team when it is in battle.
/// </summary>
public class GuardianInfo
{
    public core.GuardianInfo.data data;
    public RefGuardian guardian;
    public RefGuardianLevel guardianLevel;
    public int teamLevel;
    public Dictionary<BuffType, int> growUpAttrValueDic = new Dictionary<BuffType, int>();
    public Dictionary<BuffType, int> growUpAttrProportionDic = new Dictionary<BuffType, int>();
    Dictionary<BuffType, int> skillFixedDic = new Dictionary<BuffType, int>();
    Dictionary<BuffType, int> skillRatioDic = new Dictionary<BuffType, int>();

    /// <summary>
    /// Experience gathered in the current level.
    /// </summary>
    public int exp { get { return data != null ? data.exp : 0; } }

    /// <summary>
    /// The name the player gave, or the table name.
    /// </summary>
    public string name
    {
        get
        {
            if (data != null && !string.IsNullOrEmpty(data.name))
            {
                return data.name;
            }
            return guardian != null ? guardian.GetName() : string.Empty;
        }
    }

    public void SetData(core.GuardianInfo.data _data, int _teamLevel)
    {
        data = _data;
        teamLevel = _teamLevel;
        guardian = RefGuardian.GetGuardian(_data.guardianId);
        guardianLevel = RefGuardianLevel.GetGuardianLevel(_data.level);
        growUpAttrValueDic.Clear();
        growUpAttrProportionDic.Clear();
        skillFixedDic.Clear();
        skillRatioDic.Clear();
        if (guardian == null)
        {
            return;
        }
        RefGuardiangrowup growUp = RefGuardiangrowup.getGuardiangrowupBylevel(_data.growLevel, guardian.Rating);
        int growthRate = growUp != null ? growUp.GrowthRate : 0;
        Dictionary<BuffType, int> fixedDic = guardian.GetCurGrowUpAttrDic(growthRate, _data.level);
        if (fixedDic != null)
        {
            growUpAttrValueDic = new Dictionary<BuffType, int>(fixedDic);
        }
        Dictionary<BuffType, int> ratioDic = guardian.GetCurGrowUpAttrProportionDic(growthRate, _data.level);
        if (ratioDic != null)
        {
            growUpAttrProportionDic = new Dictionary<BuffType, int>(ratioDic);
        }
        foreach (KeyValuePair<int, bool> skill in PassiveSkillList())
        {
            if (!skill.Value)
            {
                continue;
            }
            RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(skill.Key);
            if (refSkill != null)
            {
                RefSkillInfo.AddBirthSkill(refSkill, 1, skillFixedDic, skillRatioDic);
            }
        }
    }

    /// <summary>
    /// The guardian's passive skills, each with whether its level has unlocked it.
    /// </summary>
    public Dictionary<int, bool> PassiveSkillList()
    {
        Dictionary<int, bool> skills = new Dictionary<int, bool>();
        if (guardian == null || guardian.PassiveSkillIDList == null || data == null)
        {
            return skills;
        }
        for (int i = 0; i < guardian.PassiveSkillIDList.Count; i++)
        {
            int skillId = guardian.PassiveSkillIDList[i];
            if (skillId == 0 || skills.ContainsKey(skillId))
            {
                continue;
            }
            skills.Add(skillId, data.level >= RefGuardianLevel.GetSkillUnlockLevel(i + 1));
        }
        return skills;
    }

    /// <summary>
    /// Fixed attribute the guardian gives the card it protects.
    /// </summary>
    public int GetFixedValue(BuffType _type)
    {
        int grow, skill;
        growUpAttrValueDic.TryGetValue(_type, out grow);
        skillFixedDic.TryGetValue(_type, out skill);
        return grow + skill;
    }

    /// <summary>
    /// Ratio attribute (1/10000) the guardian gives the card it protects; taming adds damage
    /// reduction.
    /// </summary>
    public int GetRatioValue(BuffType _type)
    {
        int grow, skill;
        growUpAttrProportionDic.TryGetValue(_type, out grow);
        skillRatioDic.TryGetValue(_type, out skill);
        int value = grow + skill;
        if (_type == BuffType.BattleDamageReducePercent && guardian != null && data != null && data.tameLevel > 0)
        {
            RefGuardiantame tame = RefGuardiantame.OnGetGuardiantameByLv(guardian.Rating, data.tameLevel);
            if (tame != null)
            {
                value += tame.ShieldAddition;
            }
        }
        return value;
    }

    /// <summary>
    /// Team buff of the attribute: each team buff whose grade the guardian has reached gives its
    /// base value plus its growth per team level.
    /// </summary>
    public int GetTeamBuffValue(BuffType _type)
    {
        if (guardian == null || guardian.TeamValueType == null)
        {
            return 0;
        }
        int grade = guardianLevel != null ? guardianLevel.Grade : 0;
        int value = 0;
        for (int i = 0; i < guardian.TeamValueType.Count; i++)
        {
            if (guardian.TeamValueType[i] != (int)_type)
            {
                continue;
            }
            if (guardian.TeamBuffUnlockGrade != null && i < guardian.TeamBuffUnlockGrade.Count && grade < guardian.TeamBuffUnlockGrade[i])
            {
                continue;
            }
            int baseValue = guardian.TeamBaseValue != null && i < guardian.TeamBaseValue.Count ? guardian.TeamBaseValue[i] : 0;
            int growth = guardian.TeamGrowthValue != null && i < guardian.TeamGrowthValue.Count ? guardian.TeamGrowthValue[i] : 0;
            value += baseValue + growth * teamLevel;
        }
        return value;
    }

    /// <summary>
    /// Whether the guardian is at the last level of the level table.
    /// </summary>
    public bool IsMax()
    {
        return data != null && RefGuardianLevel.GetGuardianLevel(data.level + 1) == null;
    }

    /// <summary>
    /// A guardian can be recast when it has been raised and neither protects a card nor is in
    /// battle.
    /// </summary>
    public static bool PredicateRecast(GuardianInfo _info)
    {
        if (_info == null || _info.data == null)
        {
            return false;
        }
        bool raised = _info.data.level > 1 || _info.data.growLevel > 0 || _info.data.tameLevel > 0;
        return raised && _info.data.cardId == 0 && _info.data.status != 1;
    }

    /// <summary>
    /// Higher rating first, then higher level.
    /// </summary>
    public static int Sort_Recyle_Sell(GuardianInfo _a, GuardianInfo _b)
    {
        int ra = _a.guardian != null ? _a.guardian.Rating : 0;
        int rb = _b.guardian != null ? _b.guardian.Rating : 0;
        if (ra != rb)
        {
            return rb.CompareTo(ra);
        }
        return _b.data.level.CompareTo(_a.data.level);
    }
}
