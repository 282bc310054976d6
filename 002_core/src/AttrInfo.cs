/*
 * Holds one attribute bonus as a buff type plus a float value, with an integer view that
 * truncates, and turns it into display text. EquipAttr adds a washed flag and an enchant index
 * filled from server wash data, and picks a text colour by that flag. AttrInfo formats a value
 * with an optional sign, and shows percent buff types as tenths of a percent.
 */
using System;
using UnityEngine;

public class AttrInfoBase
{
    public BuffType buffType;
    protected float attrValue;

    public AttrInfoBase()
    {
    }

    public float AttrValueFloat
    {
        get { return attrValue; }
    }

    public int AttrValue
    {
        // The cast truncates toward zero, so 12.9 reads as 12 and -3.7 as -3; the setter stores
        // the int as a float.
        get { return (int) attrValue; }
        set { attrValue = value; }
    }

    public void SetValue(BuffType _buffType, float _addValue)
    {
        buffType = _buffType;
        attrValue = _addValue;
    }

    /// <summary>
    /// Comparison delegate for List.Sort that orders by buffType ascending; a null argument throws.
    /// </summary>
    public static int Sort(AttrInfoBase a, AttrInfoBase b)
    {
        return a.buffType.CompareTo(b.buffType);
    }

    public string GetName()
    {
        return RefUniformItem.GetAttributeName(buffType);
    }
}


public class EquipAttr : AttrInfoBase
{
    public bool washed;
    /// <summary>
    /// 附魔索引-取第几个已锻造的词条
    /// </summary>
    public int enchantIndex;

    public EquipAttr()
    {
    }

    public void SetValue(core.EquipWashAttr.data _data)
    {
        this.buffType = (BuffType) _data.buffType;
        this.attrValue = _data.addition;
        // When chanting is off, enchantIndex keeps its previous value, which is 0 on a new
        // instance.
        if(PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            this.enchantIndex = _data.index;
        }
    }

    public string GetContent(bool _plus = true)
    {
        string content = string.Format("{0}{1}{2}", GeneralDefine.GetPropName(this.buffType),
            _plus ? "+" : string.Empty, this.AttrValue);

        // Wraps the text between a colour prefix chosen by washed and the closing [-] tag.
        return string.Format("{0}{1}[-]", washed ? PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Wash : PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_None, content);
    }
}


public class AttrInfo : AttrInfoBase
{
    public AttrInfo()
    {
    }

    public string GetValue(int _value, bool _symbol = true)
    {
        string str = string.Empty;
        string _symbol_Str = string.Empty;
        if (_symbol)
        {
            if (_value > 0)
            {
                _symbol_Str = "+";
            }
            else if (_value < 0)
            {
                _symbol_Str = "-";
            }
        }

        if (GeneralDefine.IsPercentBuff(this.buffType))
        {
            // Rounds up to a tenth before showing one decimal: 123 gives CeilToInt(12.3)=13, then
            // 1.3, so "+1.3%"; -123 gives CeilToInt(-12.3)=-12, so "-1.2%". N1 formatting follows
            // the current culture.
            int _val = Mathf.CeilToInt(_value/10f);
            float _val_Float = _val/10.0f;
            str = _symbol_Str + string.Format("{0:N1}", Mathf.Abs(_val_Float)) + "%";
        }
        else
        {
            str = _symbol_Str + Mathf.Abs(_value);
        }

        return str;
    }

    public string GetDesc()
    {
        // AttrValue truncates first, so a stored 15.8 is formatted from 15.
        return GetName() + GetValue(this.AttrValue, true);
    }
}
