/*
 * Derives a card's star-language bonuses from three stored numbers: the upgrade level, the value
 * reached in it and the lighten level. SetData and Clone store those numbers and then call
 * Refresh, which rebuilds every derived field from the upgrade and extra-attribute tables for
 * refCard: attribute sums, passive skills, convergence skill, spent cost and top level. The Check
 * methods compare the same numbers with those tables to pick the next step, lighten or upgrade,
 * and to test whether the player can pay for it. Refresh is private, so derived fields change only
 * through SetData or Clone.
 */
using System.Collections.Generic;

/// <summary>
/// A card's star-language (星愿传说) state from core.CardStarLangInfo.data: the upgrade level, the
/// value reached in it (full at the level's AddLimit) and the lighten level. Full upgrade levels
/// give their attribute up to AddLimit, the current one its value; each lightened level gives its
/// extra attributes, passive skill or convergence skill (RefStarLangExtraAttr).
/// </summary>
public class CardStarLang
{
    /// <summary>
    /// Whether the star-language window has drawn its progress bar once since login.
    /// </summary>
    public static bool InitWin = false;

    public long cardSid;
    public RefCard refCard;
    public int starLangLevel;
    public int starLangValue;
    public int lightenLevel;
    /// <summary>
    /// Highest level found in the upgrade table for refCard; 0 when refCard is null.
    /// </summary>
    public int maxStarLangLvl;
    /// <summary>
    /// 0 means no convergence skill; when several lightened rows give one, the last in table order
    /// wins.
    /// </summary>
    public int convergenceSkillID;
    public List<int> passiveSkillList = new List<int>();
    public List<AttrInfo> attrList = new List<AttrInfo>();
    /// <summary>
    /// Star-language items spent so far, for the recast price.
    /// </summary>
    public float dreamChipCost;

    /// <summary>
    /// Per-attribute sums built by Add during Refresh; attrList is rebuilt from it at the end of
    /// each Refresh.
    /// </summary>
    Dictionary<BuffType, int> fixedAddition = new Dictionary<BuffType, int>();

    public void SetData(long _cardSid, RefCard _refCard, core.CardStarLangInfo.data _data)
    {
        cardSid = _cardSid;
        refCard = _refCard;
        starLangLevel = _data.starLangLevel;
        starLangValue = _data.starLangValue;
        lightenLevel = _data.lightenLevel;
        Refresh();
    }

    /// <summary>
    /// Copies only the stored numbers and recomputes, so the clone's lists and dictionary are its
    /// own new instances.
    /// </summary>
    public CardStarLang Clone()
    {
        CardStarLang clone = new CardStarLang();
        clone.cardSid = cardSid;
        clone.refCard = refCard;
        clone.starLangLevel = starLangLevel;
        clone.starLangValue = starLangValue;
        clone.lightenLevel = lightenLevel;
        clone.Refresh();
        return clone;
    }

    void Refresh()
    {
        // Everything is reset first so a repeated Refresh does not add onto old sums; with a null
        // refCard all derived values stay zero or empty.
        fixedAddition.Clear();
        attrList.Clear();
        passiveSkillList.Clear();
        convergenceSkillID = 0;
        dreamChipCost = 0;
        maxStarLangLvl = 0;
        if (refCard == null)
        {
            return;
        }
        foreach (RefStarLangUpgrade upgrade in RefStarLangUpgrade.GetUpgradeInfoList(refCard))
        {
            if (upgrade.level > maxStarLangLvl)
            {
                maxStarLangLvl = upgrade.level;
            }
            // Example: three levels with AddLimit 10, starLangLevel 2 and starLangValue 4 give
            // level 1 its full 10, level 2 its 4, and skip level 3 with 0.
            int value = 0;
            if (upgrade.level < starLangLevel)
            {
                value = upgrade.AddLimit;
            }
            else if (upgrade.level == starLangLevel)
            {
                value = starLangValue;
            }
            if (value <= 0)
            {
                continue;
            }
            Add(upgrade.AttributeType, value);
            // Cost is prorated by fill: NormalCost 20, value 4, AddLimit 10 adds 8; the float cast
            // keeps fractions (5 × 3 / 10 = 1.5), and a zero AddLimit adds nothing instead of
            // dividing.
            dreamChipCost += upgrade.AddLimit > 0 ? upgrade.NormalCost * (float)value / upgrade.AddLimit : 0;
        }
        foreach (RefStarLangExtraAttr extra in RefStarLangExtraAttr.GetAllExtraAttr(refCard))
        {
            // Rows up to and including the current lighten level count.
            if (extra.LightenLevel > lightenLevel)
            {
                continue;
            }
            foreach (LightenType addType in extra.AddType)
            {
                switch (addType)
                {
                    case LightenType.AddBuff:
                        // Attributes and values pair by index; entries beyond the shorter list are
                        // ignored.
                        for (int i = 0; i < extra.AttributeType.Count && i < extra.AddValue.Count; i++)
                        {
                            Add(extra.AttributeType[i], extra.AddValue[i]);
                        }
                        break;
                    case LightenType.PassiveSkill:
                        if (extra.PassiveSkillID != 0)
                        {
                            passiveSkillList.Add(extra.PassiveSkillID);
                        }
                        break;
                    // NewSkill and ConvergenceSkill both fill the single convergenceSkillID.
                    case LightenType.NewSkill:
                    case LightenType.ConvergenceSkill:
                        if (extra.ConvergenceSkillID != 0)
                        {
                            convergenceSkillID = extra.ConvergenceSkillID;
                        }
                        break;
                }
            }
        }
        foreach (KeyValuePair<BuffType, int> pair in fixedAddition)
        {
            AttrInfo attr = new AttrInfo();
            attr.SetValue(pair.Key, pair.Value);
            attrList.Add(attr);
        }
    }

    void Add(BuffType _type, int _value)
    {
        int old;
        // A type not yet present reads as 0, so its first Add simply stores the value.
        fixedAddition.TryGetValue(_type, out old);
        fixedAddition[_type] = old + _value;
    }

    public int GetFixedAddition(BuffType _type)
    {
        int value;
        fixedAddition.TryGetValue(_type, out value);
        return value;
    }

    /// <summary>
    /// Whether the last level is reached and filled.
    /// </summary>
    public bool CheckReachMaxLevel()
    {
        // Below the top level this is always false; a missing row at the current level counts as
        // full.
        if (refCard == null || starLangLevel < maxStarLangLvl)
        {
            return false;
        }
        RefStarLangUpgrade upgrade = RefStarLangUpgrade.GetRef(refCard, starLangLevel);
        return upgrade == null || starLangValue >= upgrade.AddLimit;
    }

    /// <summary>
    /// Whether the current level is filled and has a lighten step not yet taken.
    /// </summary>
    public bool CheckLightenPremise()
    {
        if (refCard == null || lightenLevel >= starLangLevel)
        {
            return false;
        }
        RefStarLangUpgrade upgrade = RefStarLangUpgrade.GetRef(refCard, starLangLevel);
        // The value must equal AddLimit exactly, and the current level needs an extra row to
        // lighten.
        return upgrade != null && upgrade.AddLimit == starLangValue && RefStarLangExtraAttr.GetRef(refCard, starLangLevel) != null;
    }

    /// <summary>
    /// Whether the player holds what the next lighten or upgrade step costs.
    /// </summary>
    public bool CheckCanUpgradeOrLighten()
    {
        if (refCard == null)
        {
            return false;
        }
        // A pending lighten takes precedence: the answer then depends only on the lighten cost,
        // never on the upgrade cost.
        if (CheckLightenPremise())
        {
            RefStarLangExtraAttr extra = RefStarLangExtraAttr.GetRef(refCard, starLangLevel);
            foreach (RewardStruct cost in extra.GetCostItemList())
            {
                // Every cost item must be held in full; an empty cost list passes.
                if (ItemMgr.GetItemCount(cost.ItemType, cost.ItemID) < cost.count)
                {
                    return false;
                }
            }
            return true;
        }
        if (CheckReachMaxLevel())
        {
            return false;
        }
        RefStarLangUpgrade upgrade = RefStarLangUpgrade.GetRef(refCard, starLangLevel);
        // A full current level (or one with no row) means the next level's cost is checked;
        // otherwise the current level's.
        if (upgrade == null || upgrade.AddLimit == starLangValue)
        {
            upgrade = RefStarLangUpgrade.GetRef(refCard, starLangLevel + 1);
        }
        return upgrade != null && PluginSingleton<ItemMgr>.Instance.GetItemCount(upgrade.NormalCostItem) >= upgrade.NormalCost;
    }
}
