/*
 * Holds one upgrade step of a card's attribute growth, with the card and the step packed into ID.
 * LoadByLine unpacks them into cardID and level. GetRef(RefCard, int) and GetUpgradeInfoList use
 * those values to find a card's rows. GetCostItem turns the cost columns into a RewardStruct for
 * the chosen develop type.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefStarLangUpgrade : RefBase
{
    public int ID;//随便起
    public BuffType AttributeType;//加成属性类型
    public int AddLimit;//属性上限
    public int NormalCostItem;//普通消耗物品id
    public int NormalCost;//普通消耗物品数量
    public int AdvanceCost;//突破魂晶
    public int cardID;//武将id
    public int level;//升级点
    public static Dictionary<int, RefStarLangUpgrade> starLangUpgrades = new Dictionary<int, RefStarLangUpgrade>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        AttributeType = (BuffType)(int)GetEnum("AttributeType", typeof(BuffType));
        AddLimit = GetInt("AddLimit");
        NormalCostItem = GetInt("NormalCostItem");
        NormalCost = GetInt("NormalCost");
        AdvanceCost = GetInt("AdvanceCost");
        // ID packs card × 100 + step, so ID 10305 gives cardID 103 and level 5. The split only
        // works both ways while the step is below 100.
        cardID = ID / 100;
        level = ID % 100;
    }

    public static RefStarLangUpgrade GetRef(int _id)
    {
        RefStarLangUpgrade refInfo = null;
        starLangUpgrades.TryGetValue(_id, out refInfo);
        if (refInfo == null)
        {
            Debug.LogError("error RefStarLangUpgrade key:" + _id);
        }
        return refInfo;
    }

    /// <summary>
    /// 得到武将升级配置信息
    /// </summary>
    /// <param name="_refCard">武将</param>
    /// <param name="_starLangLvl">升级点</param>
    public static RefStarLangUpgrade GetRef(RefCard _refCard, int _starLangLvl)
    {
        // Rebuilds the packed ID the same way LoadByLine splits it, using ConnectionID for
        // awakened cards. A missing row returns null and logs an error.
        int id = _refCard.IsAwaken ? _refCard.ConnectionID : _refCard.ID;
        return GetRef(id * 100 + _starLangLvl);
    }

    /// <summary>
    /// Scans every row for the card and sorts the matches by level in ascending order.
    /// </summary>
    public static List<RefStarLangUpgrade> GetUpgradeInfoList(RefCard refCard)
    {
        List<RefStarLangUpgrade> refInfoList = new List<RefStarLangUpgrade>();
        int id = refCard.IsAwaken ? refCard.ConnectionID : refCard.ID;
        foreach (RefStarLangUpgrade info in starLangUpgrades.Values)
        {
            if (info.cardID == id)
            {
                refInfoList.Add(info);
            }
        }
        refInfoList.Sort(Sort);
        return refInfoList;
    }

    public static int Sort(RefStarLangUpgrade a, RefStarLangUpgrade b)
    {
        return a.level.CompareTo(b.level);
    }

    public string GetName()
    {
        return RefUniformItem.GetAttributeName(AttributeType);
    }

    /// <summary>
    /// Normal pays NormalCost of NormalCostItem, and Advance pays AdvanceCost as Crystal with item
    /// ID 0. Any other develop type returns null.
    /// </summary>
    public RewardStruct GetCostItem(StarLangDevelopType developType)
    {
        RewardStruct reward = null;
        if (developType == StarLangDevelopType.Normal)
        {
            RefUniformItem refItem = RefUniformItem.GetRef(NormalCostItem);
            reward = new RewardStruct(refItem, NormalCost);
        }
        else if (developType == StarLangDevelopType.Advance)
        {
            reward = new RewardStruct(PrizeType.Crystal, 0, AdvanceCost);
        }
        return reward;
    }

    /// <summary>
    /// 获得属性特效名
    /// </summary>
    public string GetAttrEffectName()
    {
        string EffectName = string.Empty;
        // Groups nine attributes under three effect names; any other AttributeType returns an
        // empty string.
        switch (AttributeType)
        {
            case BuffType.DodgeLevel:
            case BuffType.PercisionLevel:
            case BuffType.MaxHp:
                EffectName = "UI_Effect_EquipWash_UnknownLiquid_G";
                break;
            case BuffType.CritLevel:
            case BuffType.CritResistLevel:
            case BuffType.Attack:
                EffectName = "UI_Effect_EquipWash_UnknownLiquid_R";
                break;
            case BuffType.ParryLevel:
            case BuffType.BreakParryLevel:
            case BuffType.Defend:
                EffectName = "UI_Effect_EquipWash_UnknownLiquid_B";
                break;
        }
        return EffectName;        
    }

}
