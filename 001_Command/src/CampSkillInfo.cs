using System.Collections.Generic;

/// <summary>
/// The camp bonus a camp has reached: the highest RefCampSkill row of the camp whose unlock count
/// the player's unlocked heroes of that camp meet, or its level-0 row (not active: its count is the
/// one that activates the camp). Its skill (the row id) gives the camp's cards their attributes at
/// the row's buff level; a level-0 row has none.
/// </summary>
public class CampSkillInfo
{
    public CampType campType;
    public RefCampSkill campSkill;
    Dictionary<BuffType, int> fixedDic = new Dictionary<BuffType, int>();
    Dictionary<BuffType, int> ratioDic = new Dictionary<BuffType, int>();

    public CampSkillInfo(CampType _campType, int _unlockCount)
    {
        campType = _campType;
        foreach (RefCampSkill row in RefCampSkill.campSkill.Values)
        {
            if (row.Camp != (int)_campType || (row.BuffLevel > 0 && row.ObtainedCount > _unlockCount))
            {
                continue;
            }
            if (campSkill == null || row.BuffLevel > campSkill.BuffLevel)
            {
                campSkill = row;
            }
        }
        if (campSkill == null || campSkill.BuffLevel == 0)
        {
            return;
        }
        RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(campSkill.ID);
        if (refSkill != null)
        {
            RefSkillInfo.AddBirthSkill(refSkill, campSkill.BuffLevel, fixedDic, ratioDic);
        }
    }

    public int GetCampSkillFixedValue(BuffType _type)
    {
        int value;
        fixedDic.TryGetValue(_type, out value);
        return value;
    }

    public int GetCampSkillRatioValue(BuffType _type)
    {
        int value;
        ratioDic.TryGetValue(_type, out value);
        return value;
    }
}
