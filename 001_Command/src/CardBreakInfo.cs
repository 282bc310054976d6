using UnityEngine;

/// <summary>
/// What an awakening (break) property does.
/// </summary>
public enum BreakType
{
    None,
    AddBuff,
    AddPassive1,
    AddPassive2,
    AddPassive3,
    AddPassive4,
    NewSkill,
}

/// <summary>
/// Quality tiers of a re-break property; Animus is the highest.
/// </summary>
public enum RebreakPropQuality
{
    RPQ_None,
    RPQ_White,
    RPQ_Green,
    RPQ_Blue,
    RPQ_Purple,
    RPQ_Orange,
    RPQ_Animus,
}

/// <summary>
/// How a property is re-rolled (re-break); the cost lists of RefCardBreakCondition follow it.
/// </summary>
public enum CardRebreakType
{
    Normal = 0,
    RBT_Normal = 0,
    Advance = 1,
    RBT_Advanced = 1,
    Extreme = 2,
    RBT_Reserved = 2,
    Scroll = 3,
    RBT_EnSuperScroll = 3,
    ExtremeScroll = 4,
    RBT_EnSuperInheritScroll = 4,
}

/// <summary>
/// One awakening (break) property of a card, from core.CardBreakInfo.data: an attribute bonus
/// (breakPro is the BuffType), extra levels for passive skill 1-4, or a new skill (breakPro is the
/// skill id); proValue is the amount.
/// </summary>
public class CardBreakInfo
{
    static readonly Color[] qualityEffectColors = new Color[]
    {
        new Color(0f, 0f, 0f, 1f),
        new Color(0.35f, 0.35f, 0.35f, 1f),
        new Color(0.05f, 0.35f, 0.05f, 1f),
        new Color(0.05f, 0.15f, 0.45f, 1f),
        new Color(0.3f, 0.05f, 0.4f, 1f),
        new Color(0.5f, 0.25f, 0f, 1f),
        new Color(0.5f, 0.05f, 0.05f, 1f),
    };

    public long cardSid;
    public int bId;
    public int proId;
    public int proQuality;
    public BreakType breakType;
    public int breakPro;
    public int proValue;
    public RefSkillInfo refSkill;

    public CardBreakInfo(core.CardBreakInfo.data _data)
    {
        cardSid = _data.cardSid;
        bId = _data.bId;
        proId = _data.proId;
        proQuality = _data.proQuality;
        breakType = (BreakType)_data.breakType;
        breakPro = _data.breakPro;
        proValue = _data.proValue;
        refSkill = breakType == BreakType.NewSkill ? RefSkillInfo.GetRefSkillInfo(breakPro) : null;
    }

    /// <summary>
    /// Name of the property: the attribute, the passive skill or the new skill.
    /// </summary>
    public string GetBreakProName()
    {
        switch (breakType)
        {
            case BreakType.AddBuff:
                return RefUniformItem.GetAttributeName((BuffType)breakPro);
            case BreakType.AddPassive1:
            case BreakType.AddPassive2:
            case BreakType.AddPassive3:
            case BreakType.AddPassive4:
                RefSkillInfo passive = RefSkillInfo.GetRefSkillInfo(breakPro);
                return passive != null ? passive.GetSkillName() : string.Empty;
            case BreakType.NewSkill:
                return refSkill != null ? refSkill.GetSkillName() : string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Amount of the property: "+12.5%" for percent attributes, "+N" otherwise.
    /// </summary>
    public string GetBreakProDetail()
    {
        if (breakType == BreakType.AddBuff && GeneralDefine.IsPercentBuff((BuffType)breakPro))
        {
            return string.Format("+{0:N1}", proValue / 100f) + "%";
        }
        return string.Format("+{0}", proValue);
    }

    public static Color GetQualityEffectColor(int _quality)
    {
        if (_quality < 0 || _quality >= qualityEffectColors.Length)
        {
            return qualityEffectColors[0];
        }
        return qualityEffectColors[_quality];
    }

    /// <summary>
    /// In break order.
    /// </summary>
    public static int Sort(CardBreakInfo _a, CardBreakInfo _b)
    {
        return _a.bId.CompareTo(_b.bId);
    }
}
