/*
 * Describes rune and rune-fragment rows keyed by ID, with lookups and crafting and stat queries
 * over the static rune table. A fragment finds its product by scanning every rune's material list.
 * The product rune then reports how many of that fragment it needs through its paired cost lists.
 * AddOneRuneValue adds one rune's stat bonuses into a totals dictionary that the caller passes in,
 * so calling it once per rune yields the combined stats.
 */
using System;
using System.Collections.Generic;

public class RefRune : RefBase
{

    public int ID;                                              
    /// <summary> 符文名称 </summary>                           
    public string Name;                                         
    /// <summary> 符文图标 </summary>                           
    public string Icon;                                         
    /// <summary> 类型（1装备符文，2符文碎片） </summary>       
    public RuneMaterialType RuneType;                                   
    /// <summary> 需求角色等级 </summary>                       
    public int NeedLevel;                                       
    /// <summary> 品质 </summary>                               
    public CardQuality_Type Quality;                                    
    /// <summary> 增加属性的类型 </summary>                     
    public List<BuffType> AttributeType;                        
    /// <summary> 增加属性的类型的值 </summary>                   
    public List<int> AttributeValue;                                    
    /// <summary> 合成消耗的物品类型 </summary>                 
    public List<int> CostMaterialList;                             
    /// <summary> 合成消耗的物品数量 </summary>                 
    public List<int> CostCountList;                               
    /// <summary> 升级消耗金币 </summary>                       
    public int CostGold;  
    public RefRune(){
    }
	
    public static Dictionary<int, RefRune> rune = new Dictionary<int, RefRune>();

    public override string GetFirstKeyName(){
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
      
        ID = GetInt("ID");
        Name = GetString("Name");
        Icon = GetString("Icon");
        RuneType = (RuneMaterialType)(int)GetEnum("RuneType", typeof(RuneMaterialType));
        NeedLevel = GetInt("NeedLevel");
        Quality = (CardQuality_Type)(int)GetEnum("Quality", typeof(CardQuality_Type));
        // AttributeType and AttributeValue are read as separate lists and paired by index.
        // CostMaterialList and CostCountList are paired the same way.
        AttributeType = GetList<BuffType>("AttributeType", typeof(BuffType));
        AttributeValue = GetList<int>("AttributeValue", typeof(int));
        CostMaterialList = GetList<int>("CostMaterialList", typeof(int));
        CostCountList = GetList<int>("CostCountList", typeof(int));
        CostGold = GetInt("CostGold");  
    }

    /// <summary>
    /// Returns null after logging an error when the ID is missing, so callers must check the
    /// result.
    /// </summary>
    public static RefRune GetRef(int _id)
    { 
        RefRune _ref = null;
        if (!rune.TryGetValue(_id, out _ref))
        {
            UnityEngine.Debug.LogError("符文表不存在这个ID ： " + _id);
        }
        return _ref;
    }

    //取需求等级
    public static int GetNeedLv(int _id)
    {
        RefRune _ref = null;
        if (!rune.TryGetValue(_id, out _ref))
        {
            UnityEngine.Debug.LogError("符文表不存在这个ID ： " + _id);
            // An unknown ID yields level 0 after logging, which a caller cannot tell apart from a
            // row whose NeedLevel is 0.
            return 0;
        }
        return _ref.NeedLevel;
    }

    /// <summary>
    /// 该符文是否为碎片
    /// </summary>
    /// <returns></returns>
    public bool IsChip()
    {
        return this.RuneType == RuneMaterialType.RuneChip;
    }

    /// <summary>
    /// 碎片合成某符文
    /// </summary>
    /// <returns></returns>
    public RefRune GetChipToRune()
    {
        // Returns the first rune, in dictionary enumeration order, whose material list contains
        // this row's ID, so when several runes use the same fragment only one is found. Logs and
        // returns null when no rune uses it.
        foreach (RefRune refRune in rune.Values)
        {
            int buffCount = refRune.CostMaterialList.Count;
            for (int i = 0; i < buffCount; i++)
            {
                int costId = refRune.CostMaterialList[i];
                if (costId == this.ID)
                {
                    return refRune;
                }
            }
        }
        UnityEngine.Debug.LogError("找不到该碎片合成的符文ID：" + this.ID);
        return null;
    }

    /// <summary>
    /// 取符文碎片所需数量 _runeId 被合成符文
    /// </summary>
    /// <returns></returns>
    public int GetMergeNeedCount(int _runeId)
    {
        // Finds the first position of _runeId in this rune's CostMaterialList and returns the
        // count at the same position in CostCountList. For example, materials [201,202] with
        // counts [5,3] give 3 for 202. An ID not in the list gives 0.
        int buffCount = this.CostMaterialList.Count;
        for (int i = 0; i < buffCount; i++)
        {
            int costId = this.CostMaterialList[i];
            if (costId == _runeId)
            {
                return this.CostCountList[i];
            }
        }        
        return 0;
    }

    /// <summary>
    /// 取符文名称
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        return RefLanguage.GetLang(this.Name);
    }

    public static void AddOneRuneValue(int runeId, Dictionary<BuffType, int> runeBuff)
    {
        // ID 0 returns before any lookup, so it adds nothing and logs no error.
        if (runeId == 0)
        {
            return;
        }
        RefRune runeInfo = GetRef(runeId);
        if (runeInfo == null)
        {
            return;
        }
        // Math.Min stops indexing at the end of the shorter list, so extra entries in the longer
        // list are ignored.
        int attrCount = Math.Min(runeInfo.AttributeType.Count, runeInfo.AttributeValue.Count);
        for (int i = 0; i < attrCount; i++)
        {
            BuffType buffType = runeInfo.AttributeType[i];
            int value = runeInfo.AttributeValue[i];
            // Bonuses of the same BuffType add up, within one rune or across calls: two runes
            // giving 10 and 5 leave 15 under that type.
            if (runeBuff.ContainsKey(buffType))
            {
                runeBuff[buffType] += value;
            }
            else
            {
                runeBuff.Add(buffType, value);
            }
        }
    }
}
