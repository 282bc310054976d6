/*
 * Describes per-card lighten rewards. Each row ties a card ID and LightenLevel to parallel lists
 * of bonus kinds, attribute types and values, plus a list of costs. Card-based lookups scan
 * starLangExtraAttrs one row at a time, using ConnectionID in place of ID when the card IsAwaken.
 * The cost helpers resolve CostItemList IDs through RefUniformItem and pair each one with the
 * CostCountList entry at the same index, skipping items that do not resolve. GetDesc joins the
 * AddType bonuses into one string, and GetAttrDescList returns them as a list.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RefStarLangExtraAttr : RefBase
{
    public int ID;//随便起
    public int CardId;//武将ID表
    public int LightenLevel;//点亮等级
    public List<LightenType> AddType;//加成类型
    public List<BuffType> AttributeType;//属性加成类型
    /// <summary>
    /// AddValue is indexed in step with AttributeType, so it must hold at least as many entries.
    /// </summary>
    public List<int> AddValue;//属性加成数值
    public int PassiveSkillID;//被动技能Id
    public int ConvergenceSkillID; //首领战武将点亮专属技能
    /// <summary>
    /// Parallel lists: the count at index i belongs to the item at index i. Every cost helper
    /// indexes CostCountList with the CostItemList index, so CostCountList must be at least as
    /// long.
    /// </summary>
    public List<int> CostItemList;//消耗物品类型
    public List<int> CostCountList;//消耗数量

    public static Dictionary<int, RefStarLangExtraAttr> starLangExtraAttrs = new Dictionary<int, RefStarLangExtraAttr>();
    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        this.ID = GetInt("ID");
        this.CardId = GetInt("CardId");
        this.LightenLevel = GetInt("LightenLevel");
        this.AddType = GetList<LightenType>("AddType", typeof(LightenType));
        this.AttributeType = GetList<BuffType>("AttributeType", typeof(BuffType));
        this.AddValue = GetList<int>("AddValue", typeof(int));
        this.PassiveSkillID = GetInt("PassiveSkillID");
        this.ConvergenceSkillID = GetInt("ConvergenceSkillID");
        this.CostItemList = GetList<int>("CostItemList", typeof(int));
        this.CostCountList = GetList<int>("CostCountList", typeof(int));
    }

    /// <summary>
    /// Direct ID lookup; a missing ID returns null and logs an error.
    /// </summary>
    public static RefStarLangExtraAttr GetRef(int _id)
    {
        RefStarLangExtraAttr refInfo = null;
        starLangExtraAttrs.TryGetValue(_id, out refInfo);
        if (refInfo == null)
        {
            Debug.LogError("error RefStarLangExtraAttr key:" + _id);
        }
        return refInfo;
    }

    /// <summary>
    /// 得到武将技能配置信息
    /// </summary>
    /// <param name="refCard">武将</param>
    /// <param name="level">点亮等级</param>
    public static RefStarLangExtraAttr GetRef(RefCard refCard, int level)
    {
        RefStarLangExtraAttr refInfo = null;
        // The first row whose card ID and LightenLevel both match is returned. With no match the
        // method returns null and logs nothing.
        int id = refCard.IsAwaken ? refCard.ConnectionID : refCard.ID;
        foreach (RefStarLangExtraAttr info in starLangExtraAttrs.Values)
        {
            if (info.CardId == id && info.LightenLevel == level)
            {
                refInfo = info;
                break;
            }
        }
        return refInfo;
    }

    /// <summary>
    /// 得到武将所有额外属性配置信息
    /// </summary>
    /// <param name="refCard">武将</param>
    public static List<RefStarLangExtraAttr> GetAllExtraAttr(RefCard refCard)
    {
        // Collects every row for the card and sorts them by LightenLevel in ascending order.
        int id = refCard.IsAwaken ? refCard.ConnectionID : refCard.ID;
        List<RefStarLangExtraAttr> refInfoList = new List<RefStarLangExtraAttr>();
        foreach (RefStarLangExtraAttr info in starLangExtraAttrs.Values)
        {
            if (info.CardId == id)
            {
                refInfoList.Add(info);
            }
        }
        refInfoList.Sort(Sort);
        return refInfoList;
    }

    /// <summary>
    /// Returns the LightenLevel of the first row for the card whose AddType contains NewSkill, or 0
    /// when no row does. The scan follows dictionary order, so if several such rows exist, the
    /// result need not be the lowest level.
    /// </summary>
    public static int GetConvergenceSkillOpenLevel(RefCard refCard)
    {
        int id = refCard.IsAwaken ? refCard.ConnectionID : refCard.ID;
        foreach (RefStarLangExtraAttr info in starLangExtraAttrs.Values)
        {
            if (info.CardId == id && info.AddType.Contains(LightenType.NewSkill))
            {
                return info.LightenLevel;
            }
        }
        return 0;
    }

    /// <summary>
    /// Converts each cost item of any type into a RewardStruct with its count, skipping IDs that
    /// RefUniformItem cannot resolve.
    /// </summary>
    public List<RewardStruct> GetAllCostList()
    {
        List<RewardStruct> rewardList = new List<RewardStruct>();
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem refInfo = RefUniformItem.GetRef(CostItemList[i]);
            if (refInfo == null)
            {
                continue;
            }
            rewardList.Add(new RewardStruct(refInfo, CostCountList[i]));

        }
        return rewardList;
    }

    /// <summary>
    /// Returns the first resolvable cost of type Card, or null when there is none;
    /// GetEquipExpenseItem does the same for Equip.
    /// </summary>
    public RewardStruct GetCardExpenseItem()
    {
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem refInfo = RefUniformItem.GetRef(CostItemList[i]);
            if (refInfo == null)
            {
                continue;
            }
            if (refInfo.ItemType == PrizeType.Card)
            {
                return new RewardStruct(refInfo, CostCountList[i]);
            }

        }
        return null;
    }

    public RewardStruct GetEquipExpenseItem()
    {
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem refInfo = RefUniformItem.GetRef(CostItemList[i]);
            if (refInfo == null)
            {
                continue;
            }
            if (refInfo.ItemType == PrizeType.Equip)
            {
                return new RewardStruct(refInfo, CostCountList[i]);
            }

        }
        return null;
    }

    /// <summary>
    /// Keeps only costs of type Item. The optional predicate then removes every entry for which it
    /// returns true, so it works as an exclusion filter rather than a selection.
    /// </summary>
    public List<RewardStruct> GetCostItemList(System.Predicate<RewardStruct> _predicate = null)
    {
        List<RewardStruct> itemList = new List<RewardStruct>();
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem refInfo = RefUniformItem.GetRef(CostItemList[i]);
            if (refInfo == null)
            {
                continue;
            }
            if (refInfo.ItemType == PrizeType.Item)
            {
                itemList.Add(new RewardStruct(refInfo, CostCountList[i]));
            }
            
        }
        if(_predicate != null)
        itemList.RemoveAll(_predicate);
        return itemList;
    }

    public static int Sort(RefStarLangExtraAttr a, RefStarLangExtraAttr b)
    {
        return a.LightenLevel.CompareTo(b.LightenLevel);
    }

    /// <summary>
    /// Builds one string from every AddType entry, joining the parts with a newline when lines is
    /// true and with a space otherwise. An AddBuff entry writes all AttributeType bonuses, and a
    /// NewSkill entry writes the localized OpenConvergenceSkill text. A PassiveSkill entry writes
    /// the name of PassiveSkillID's skill, or nothing when that skill is not found.
    /// </summary>
    public string GetDesc(bool lines = false)
    {
        string allDesc = string.Empty;
        for (int i = 0; i < AddType.Count; i++)
        {
            string desc = string.Empty;
            switch (AddType[i])
            {
                case LightenType.AddBuff:
                    for (int j = 0; j < AttributeType.Count; j++)
                    {
                        BuffType buffType = AttributeType[j];
                        string name = RefUniformItem.GetAttributeName(buffType);
                        // Percent attributes store hundredths: an AddValue of 1250 shows as
                        // "+12.5%", while a flat attribute with 300 shows as "+300".
                        string value = GeneralDefine.IsPercentBuff(buffType) ? string.Format("+{0:N1}", AddValue[j] / 100f) + "%" : string.Format("+{0}", AddValue[j]);
                        desc += desc == string.Empty ? name + value : (lines ? "\n" : " ") + name + value;
                    }
                    break;
                case LightenType.NewSkill:
                    desc += desc == string.Empty ? GameMessage.GetLang("OpenConvergenceSkill") : (lines ? "\n" : " ") + GameMessage.GetLang("OpenConvergenceSkill");
                    break;
                case LightenType.PassiveSkill:
                    RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(PassiveSkillID);
                    if (refSkill != null)
                    {
                        desc += desc == string.Empty ? refSkill.GetSkillName() : (lines ? "\n" : " ") + refSkill.GetSkillName();
                    }
                    break;
            }
            allDesc += allDesc == string.Empty ? desc : (lines ? "\n" : " ") + desc;
        }
        return allDesc;
    }

    /// <summary>
    /// Produces the same parts as GetDesc, but each attribute bonus and each skill line becomes its
    /// own list item instead of being joined into one string.
    /// </summary>
    public List<string> GetAttrDescList()
    {
        List<string> allDesc = new List<string>();
        for (int i = 0; i < AddType.Count; i++)
        {
            switch (AddType[i])
            {
                case LightenType.AddBuff:
                    for (int j = 0; j < AttributeType.Count; j++)
                    {
                        BuffType buffType = AttributeType[j];
                        string name = RefUniformItem.GetAttributeName(buffType);
                        string value = GeneralDefine.IsPercentBuff(buffType) ? string.Format("+{0:N1}", AddValue[j] / 100f) + "%" : string.Format("+{0}", AddValue[j]);
                        allDesc.Add(name + value);
                    }
                    break;
                case LightenType.NewSkill:
                    allDesc.Add(GameMessage.GetLang("OpenConvergenceSkill"));
                    break;
                case LightenType.PassiveSkill:
                    RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(PassiveSkillID);
                    if (refSkill != null)
                    {
                        allDesc.Add(refSkill.GetSkillName());
                    }
                    break;
            }
        }

        return allDesc;
    }
    public string GetOpenLevel()
    {
        return GameMessage.GetLang("ConvergenceSkillOpenLevel", LightenLevel);
    }
}
