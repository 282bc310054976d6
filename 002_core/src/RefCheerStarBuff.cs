/*
 * Holds star amount thresholds keyed by StarAmount, each with a skill ID and the next threshold.
 * GetBuffByAmount picks a row whose threshold the given amount has reached.
 */
using System.Collections.Generic;
using UnityEngine;

//战前助威数量增益表
public class RefCheerStarBuff : RefBase
{
    //达成等级
    public int StarAmount;
    //增益
    public int SkillID;
    //下一级别
    public int NextAmount;

    public override string GetFirstKeyName()
    {
        return "StarAmount";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        StarAmount = GetInt("StarAmount");
        SkillID = GetInt("SkillID");
        NextAmount = GetInt("NextAmount");
    }

    public static Dictionary<int, RefCheerStarBuff> cheerStarBuff = new Dictionary<int, RefCheerStarBuff>();
    
    /// <summary>
    /// 根据数量获取对应的Buff数据
    /// </summary>
    /// <param name="_amount">数量</param>
    /// <returns></returns>
    public static RefCheerStarBuff GetBuffByAmount(int _amount)
    {
        // Stays null when _amount is below every StarAmount or the table is empty, so callers must
        // handle the no-buff case. Rows whose StarAmount exceeds _amount are never chosen.
        RefCheerStarBuff cheerSB = null;
        var star_amount = 0;
        foreach (var _iRefCheerStarBuff1 in cheerStarBuff.Values)
        {
            if (_amount >= _iRefCheerStarBuff1.StarAmount && _amount >= star_amount)
            {
                star_amount = _iRefCheerStarBuff1.StarAmount;
                cheerSB = _iRefCheerStarBuff1;
            }
        }
        return cheerSB;
    }
}
