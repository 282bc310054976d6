/*
 * Describes signet rows keyed by ID and turns each row's ActivationCondition text into four gem
 * conditions. Each condition is paired with the attribute bonus at the same index in
 * ActivationAttribute and ActivationValue. LoadByLine parses the text into SignetCondition objects
 * holding one SignetCondUnit per element, in Wind, Earth, Water, Fire order. GetActivationAttrs
 * compares a card's gem counts against every condition and returns a bonus for each one met.
 * FindSignetRefId maps an unlock item ID back to its signet.
 */
using System;
using System.Collections.Generic;

public class RefSignet : RefBase
{

    public int ID;                                                                      
    public string Icon;
    public string Name;
    public CardQuality_Type Quality;
    public int ActivationUniItem;
    public string ActivationCondition;
    /// <summary>
    /// Filled by LoadByLine. It stays empty when the condition text is missing or malformed, and
    /// GetActivationAttrs then returns no bonuses.
    /// </summary>
    public List<SignetCondition> conditions = new List<SignetCondition>();
    public List<BuffType> ActivationAttribute;                      
    public List<int> ActivationValue;
    public string Description;
    public bool IsDisplay;
    public bool IsUnlock;
    public RefSignet(){
    }
	
    public static Dictionary<int, RefSignet> signets = new Dictionary<int, RefSignet>();

    public override string GetFirstKeyName(){
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        ID = GetInt("ID");                          //罗盘表ID
        Icon = GetString("Icon");                   //图标
        Name = GetString("Name");                   //召唤师
        Quality = (CardQuality_Type)(int)GetEnum("Quality", typeof(CardQuality_Type));         //品质
        ActivationUniItem = GetInt("ActivationUniItem");    //激活所用条件
        ActivationCondition = GetString("ActivationCondition"); //激活的镶嵌条件
        ActivationAttribute = GetList<BuffType>("ActivationAttribute", typeof(BuffType));  //激活加成的属性
        ActivationValue = GetList<int>("ActivationValue", typeof(int));         //激活加成的属性值
        Description = GetString("Description");     //描述
        IsDisplay = GetBool("IsDisplay");           //是否在opration里显示
        IsUnlock = GetBool("IsUnlock");             //是否已在unlockmodel里解锁
        // Missing text, or a segment count other than four, logs and returns before conditions is
        // touched.
        if (string.IsNullOrEmpty(ActivationCondition))
        {
            UnityEngine.Debug.LogError(string.Format("数据配置错误.RefSignet 表的字段ActivationCondition{0}", ActivationCondition));
            return;
        }
        // Empty segments are dropped before counting, so a trailing ';' does not count as a fifth
        // condition.
        var conditionStrs = ActivationCondition.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (conditionStrs.Length != 4)
        {
            UnityEngine.Debug.LogError(string.Format("策划配置错误.RefSignet 表的字段ActivationCondition{0}", ActivationCondition));
            return;
        }
        try
        {
            conditions.Clear();
            for (int i = 0; i < conditionStrs.Length; i++)
            {
                // Each segment is split on ':' into integers. For example, a segment parsing to
                // [2,0,1,0] needs at least 2 Wind and 1 Water gems.
                List<int> _condUnitData = GetList<int>(conditionStrs[i], typeof(int), ':');
                SignetCondition _condition = new SignetCondition();
                AttrInfo attr = new AttrInfo();
                // Condition i takes ActivationAttribute[i] and ActivationValue[i], so both lists
                // need four entries. A shorter list throws here, and the catch logs it while
                // keeping the conditions already added.
                attr.SetValue(this.ActivationAttribute[i], this.ActivationValue[i]);
                _condition.SetData(_condUnitData, attr);
                conditions.Add(_condition);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
            return;
        }
    }

    /// <summary>
    /// Passing _log as false lets callers probe for an ID without an error log. A miss returns null
    /// either way.
    /// </summary>
    public static RefSignet GetRef(int _refId, bool _log = true)
    {
        RefSignet _ref = null;
        if (!signets.TryGetValue(_refId, out _ref))
        {
            if(true == _log)
                UnityEngine.Debug.LogError("RefSignet,没有配置_refId：" + _refId);
        }
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

	public string GetDescription()
    {
		return RefLanguage.GetLang(Description);
    }

    /// <summary>
    /// 罗盘解锁道具itemId查找罗盘
    /// </summary>
    /// <param name="_itemId"></param>
    public static int FindSignetRefId(int _itemId)
    {
        // The item ID is offset by 60000 before comparing, so item 5 matches ActivationUniItem
        // 60005. The first match in dictionary enumeration order wins, and 0 means none was found.
        int unlockItemId = 60000 + _itemId;
        foreach (RefSignet _data in signets.Values)
        {
            if (_data.ActivationUniItem == unlockItemId)
            {
                return _data.ID;
            }
        }
        UnityEngine.Debug.LogError("罗盘解锁道具itemId反向查找罗盘,查找不到罗盘解锁道具ID为" + unlockItemId + "的罗盘, 罗盘解锁道具itemId: " + _itemId);
        return 0;
    }

    public List<AttrInfo> GetActivationAttrs(CardSignetInfo cardSignet)
    {
        List<AttrInfo> list = new List<AttrInfo>();

        // The four element counts are fetched once and reused for every condition.
        int windGemCount = cardSignet.GetElementGemCount(ElementType.Wind);
        int earthGemCount = cardSignet.GetElementGemCount(ElementType.Earth);
        int waterGemCount = cardSignet.GetElementGemCount(ElementType.Water);
        int fireGemCount = cardSignet.GetElementGemCount(ElementType.Fire);

        for (int i = 0; i < conditions.Count; i++)
        {
            var cond = conditions[i];
            bool isMatch = true;
            for (int gemIndex = 0; gemIndex < cond.condUnits.Count; gemIndex++)
            {
                SignetCondUnit condUnit = cond.condUnits[gemIndex];
                // A zero count sets no requirement, so a condition whose units are all zero always
                // matches.
                if (condUnit.count == 0)
                {
                    continue;
                }
                switch (condUnit.element)
                {
                    case ElementType.Wind:
                        isMatch = isMatch && windGemCount >= condUnit.count;
                        break;
                    case ElementType.Earth:
                        isMatch = isMatch && earthGemCount >= condUnit.count;
                        break;
                    case ElementType.Water:
                        isMatch = isMatch && waterGemCount >= condUnit.count;
                        break;
                    case ElementType.Fire:
                        isMatch = isMatch && fireGemCount >= condUnit.count;
                        break;
                    // Elements other than the four leave isMatch unchanged.
                    default:
                        break;
                }
            }
            if (isMatch == true)
            {
                AttrInfo attr = new AttrInfo();
                // A new AttrInfo is built from the paired lists rather than reusing the
                // condition's stored attr.
                attr.SetValue(this.ActivationAttribute[i], this.ActivationValue[i]);
                list.Add(attr);
            }
        }
        return list;
    }
}

public class SignetCondition
{
    public List<SignetCondUnit> condUnits = new List<SignetCondUnit>();

    /// <summary>
    /// 满足条件时加成的属性
    /// </summary>
    public AttrInfo attr = new AttrInfo();

    /// <summary>
    /// Values map by position to Wind, Earth, Water and Fire. Values past the fourth are ignored,
    /// and fewer values create fewer units. Units are appended without clearing, so calling SetData
    /// twice on one object doubles them.
    /// </summary>
    public void SetData(List<int> _condUnitData, AttrInfo _attr)
    {
        attr = _attr;
        for (int i = 0; i < _condUnitData.Count; i++)
        {
            switch (i)
            {
                case 0:
                    condUnits.Add(new SignetCondUnit(ElementType.Wind, _condUnitData[i]));
                    break;
                case 1:
                    condUnits.Add(new SignetCondUnit(ElementType.Earth, _condUnitData[i]));
                    break;
                case 2:
                    condUnits.Add(new SignetCondUnit(ElementType.Water, _condUnitData[i]));
                    break;
                case 3:
                    condUnits.Add(new SignetCondUnit(ElementType.Fire, _condUnitData[i]));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same rule as GetActivationAttrs: every unit with a non-zero count must be met,
    /// checked one element at a time against the card.
    /// </summary>
    public bool IsMatch(CardSignetInfo _cardSignet)
    {
        foreach (SignetCondUnit condUnit in condUnits)
        {
            if (condUnit.count == 0)
            {
                continue;
            }
            if (!(_cardSignet.GetElementGemCount(condUnit.element) >= condUnit.count))
            {
                return false;
            }
        }
        return true;
    }
}

public class SignetCondUnit
{
    public ElementType element;
    public int count;

    public SignetCondUnit(ElementType _type, int _count)
    {
        element = _type;
        count = _count;
    }

    /// <summary>
    /// Unlike IsMatch, this does not skip a zero count; it compares the count directly.
    /// </summary>
    public bool IsMatchUnit(CardSignetInfo _cardSignet)
    {
        return _cardSignet.GetElementGemCount(element) >= count;
    }
}
