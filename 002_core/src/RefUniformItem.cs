/*
 * Describes one row of a table that pairs a PrizeType and an item ID with a price, an icon and
 * other fields, and collects the rows in the static uniformItem dictionary. LoadByLine fills a
 * row's fields from one row's column values. GetRef and the ID and price helpers search that
 * dictionary, either by key or by scanning for a matching ItemType and ItemID pair. The other
 * static helpers take a (PrizeType, id) pair and switch on the type to build display text,
 * quality, icon, short info and descriptions. Table-backed types are looked up in their own Ref*
 * tables, while currency-like types use fixed localization keys or GeneralDefine fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the table; ItemType together with ItemID is the pair that the PrizeType-based lookups
/// below match on.
/// </summary>
public class RefUniformItem : RefBase
{
    //---------Origin-------------------
    public int UniformID;
    public PrizeType ItemType;
    public int ItemID;
    public int Price;
    /// <summary>
    /// Besides being a per-row field, this is where GetItemIconID gets the icons for PrizeType.None
    /// ids 15 and 16, read from the rows keyed 15 and 16.
    /// </summary>
    public string IconID;

    public List<int> ProduceIdList;
    public int ConvertGuildDonate;

    /// <summary>
    /// Holds the rows keyed by an int that GetRef(int) looks up directly; the PrizeType-based
    /// helpers instead walk its Values, and when two rows share the same ItemType and ItemID, the
    /// first one enumerated wins.
    /// </summary>
    public static Dictionary<int, RefUniformItem> uniformItem = new Dictionary<int, RefUniformItem>();

    /// <summary>
    /// Names UniformID as this table's first key column, matching the int key of uniformItem.
    /// </summary>
    public override string GetFirstKeyName()
    {
        return "UniformID";
    }
    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        // The Get* calls below take only a column name, so the base call with this row's values
        // has to run first.
        base.LoadByLine(_value, _line);
        UniformID = GetInt("UniformID");
        ItemType = (PrizeType)(int)GetEnum("ItemType", typeof(PrizeType));
        ItemID = GetInt("ItemID");
        Price = GetInt("Price");
        IconID = GetString("IconID");
        ProduceIdList = GetList<int>("ProduceIdList", typeof(int));
        ConvertGuildDonate = GetInt("ConvertGuildDonate");
    }

    /// <summary>
    /// Direct key lookup in uniformItem; on a miss it logs an error containing the key and returns
    /// null, so callers must handle a null result.
    /// </summary>
    public static RefUniformItem GetRef(int _id)
    {
        RefUniformItem refItem = null;
        uniformItem.TryGetValue(_id, out refItem);
        if (refItem == null)
            Debug.LogError("总表里面没有配置这个ID啊,大哥....error UniformItem key:" + _id);
        return refItem;
    }

    /// <summary>
    /// 通过ItemType和ItemID去获取RefUniformItem，在道具数据等凡是牵扯道具ID和类型的地方使用这个，以便于查询配置问题
    /// </summary>
    public static RefUniformItem GetRef(PrizeType _type, int _itemID, bool _errorlog = true)
    {
        // Linear scan of every row, so each call costs time proportional to the table size; null
        // entries are skipped and the first row with both a matching ItemType and ItemID is
        // returned. With _errorlog false a miss returns null silently.
        foreach (RefUniformItem iter in uniformItem.Values)
        {
            if (iter == null)
                continue;
            if (iter.ItemType == _type && iter.ItemID == _itemID)
                return iter;
        }
        if (_errorlog)
            Debug.LogError("找不到对应的RefUniformItem,PrizeType：  " + _type + "\t\t\titemID:  " + _itemID);
        return null;
    }

    /// <summary>
    /// Same scan as the PrizeType overload of GetRef but with no error log; returns the matching
    /// row's UniformID, or 0 when nothing matches, so callers treat 0 as not found.
    /// </summary>
    public static int GetUniformItemId(PrizeType _type, int _itemID)
    {
        foreach (RefUniformItem item in uniformItem.Values)
        {
            if (item == null)
                continue;
            if (item.ItemType == _type && item.ItemID == _itemID)
                return item.UniformID;
        }
        return 0;
    }

    /// <summary>
    /// Same scan again, returning the matching row's Price; a missing pair also gives 0, so callers
    /// cannot tell an unlisted item from one priced at 0.
    /// </summary>
    public static int GetItemSell(PrizeType _itemType, int _itemId)
    {
        foreach (RefUniformItem item in uniformItem.Values)
        {
            if (item == null)
                continue;
            if (item.ItemType == _itemType && item.ItemID == _itemId)
                return item.Price;
        }
        return 0;
    }

	/// <summary>
	/// Returns a localized display name for a (type, id) pair: fixed language keys for
	/// currency-like types, the row's own GetName for table-backed types, and the empty string when
	/// a lookup finds nothing.
	/// </summary>
	public static string GetItemName(PrizeType _type, int _id)
    {
        switch (_type)
        {
            case PrizeType.None:
                // For PrizeType.None only ids 15 and 16 are handled; the same two ids get special
                // handling in GetItemQuality, GetItemIconID, GetItemInfo and GetItemDescribe, and
                // any other None id gives an empty result.
                if (_id == 15)
                    return GameMessage.GetLang("FullPondName");
                else if (_id == 16)
                    return GameMessage.GetLang("RatePondName");
                else
                    return string.Empty;
            case PrizeType.Dollar:
                return string.Empty;
            case PrizeType.Gold:
                return GameMessage.GetLang("$Win_BossLevelResult_Gold");
            case PrizeType.Friendship:
                return string.Empty;
            case PrizeType.Crystal:
                return GameMessage.GetLang("$crystal");
            case PrizeType.Activity:
                return GameMessage.GetLang("$activity");
            case PrizeType.TeamExp:
                return string.Empty;
            case PrizeType.ExpDust:
                return GameMessage.GetLang("ExpDust");
            case PrizeType.GuildDonate:
                return GameMessage.GetLang("GuildDonate");
            // Each table-backed case follows the same pattern: look up the row in its own table
            // and return its name, or the empty string if the row is missing.
            case PrizeType.Item:
                {
                    RefItem _item = RefItem.GetRefItem(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetName();
                }
            case PrizeType.Card:
                {
                    RefCard _item = RefCard.GetCardData(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetName();
                }
            case PrizeType.Equip:
                {
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetName();
                }
            case PrizeType.Equipchip:
                {
                    RefEquipChip _item = RefEquipChip.GetRef(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetName();
                }
            case PrizeType.Cardchip:
                {
                    RefCardChip _item = RefCardChip.GetRefCardChip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetName();
                }
            case PrizeType.EvolveStone:
                return GameMessage.GetLang("EvolveStone");
            case PrizeType.DreamCoin:
                return GameMessage.GetLang("DreamCoin");
            case PrizeType.Fame:
                return GameMessage.GetLang("Fame");
            case PrizeType.SoulStone:
                return GameMessage.GetLang("SoulStone");
            case PrizeType.GuardianMat:
                return GameMessage.GetLang("GuardianMat");
            case PrizeType.Rune:
                {
                    RefRune rune = RefRune.GetRef(_id);
                    if (rune == null)
                        return string.Empty;
                    else
                        return rune.GetName();
                }
            case PrizeType.Gem:
                {
                    RefGem gem = RefGem.GetRef(_id, true);
                    if (gem == null)
                        return string.Empty;
                    else
                        return gem.GetName();
                }
            case PrizeType.Other:
                return string.Empty;
            case PrizeType.IconBorder:
                {
                    RefBorder _border = RefBorder.GetBorder(_id);
                    if(_border == null)
                        return string.Empty;
                    else
                        return _border.GetName();
                }
            case PrizeType.ConfReward:
                {
                    // ConfReward names come from the ActivityMgr singleton's reward info, not from
                    // a Ref* table.
                    ConfRewardInfo confInfo = PluginSingleton<ActivityMgr>.Instance.GetConfRewardInfo(_id);
                    if (confInfo == null)
                        return string.Empty;
                    else
                        return confInfo.rewardName;
                }
            case PrizeType.PetSoul:
                return GameMessage.GetLang("PetSoul");
            case PrizeType.GuardianChip:
                return RefGuardianchip.GetRefGuardianchip(_id).GetGuardianChipName();
            case PrizeType.Guardian:
                return RefGuardian.GetGuardian(_id).GetName();
            // Types with no case in this switch, such as FlameGold, VipExp and SkillPoint, get the
            // empty string.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns an integer quality tier. Currency-like types give 0, and GuardianMat plus None ids
    /// 15 and 16 give 5. Table-backed types use their row's value, and a failed lookup usually
    /// breaks out to the final return of 1.
    /// </summary>
    public static int GetItemQuality(PrizeType _type, int _id)
    {
        switch (_type)
        {
            case PrizeType.None:
                if (_id == 15)
                    return 5;
                else if (_id == 16)
                    return 5;
                else
                    return 0;
            // Only these types return 0; Fame, FlameGold, VipExp and PetSoul have no case here and
            // reach the final return of 1.
            case PrizeType.Dollar:
            case PrizeType.Gold:
            case PrizeType.Friendship:
            case PrizeType.Crystal:
            case PrizeType.Activity:
            case PrizeType.TeamExp:
            case PrizeType.DreamCoin:
            case PrizeType.SoulStone:
            case PrizeType.EvolveStone:
            case PrizeType.ExpDust:
            case PrizeType.GuildDonate:
            case PrizeType.IconBorder:
                return 0;
            case PrizeType.GuardianMat:
                return 5;
            case PrizeType.Item:
                {
                    RefItem _item = RefItem.GetRefItem(_id);
                    if (_item != null)
                        return _item.Quality;
                    // A missing item row breaks out of the switch, so the result becomes the
                    // fallback 1.
                    break;
                }
            case PrizeType.Card:
                {
                    // The highest star value is 8 when openMaxStarAight is set and 7 otherwise;
                    // the tiers below are measured down from it.
                    int lastStar = PluginSingleton<VersionMgr>.Instance.openMaxStarAight ? 8 : 7;

                    RefCard _item = RefCard.GetCardData(_id);
                    // StarLevel needs at least two entries because index 1 is the value compared;
                    // a missing card or a shorter list breaks out and yields 1.
                    if (_item != null && _item.StarLevel.Count >= 2)
                    {
                        if (PluginSingleton<VersionMgr>.Instance.openMaxStarAight)
                        {
                            // Worked case with the flag on (lastStar 8): StarLevel[1] of 8 or 7
                            // gives 5, 6 gives 4, and any other value gives 3.
                            if (_item.StarLevel[1] == lastStar || _item.StarLevel[1] == lastStar - 1)
                                return 5;
                            else if (_item.StarLevel[1] == lastStar - 2)
                                return 4;
                            else
                                return 3;
                        }
                        else
                        {
                            // Worked case with the flag off (lastStar 7): StarLevel[1] of 7 gives
                            // 5, 6 gives 4, and anything else, such as 5, gives 3.
                            if (_item.StarLevel[1] == lastStar)
                                return 5;
                            else if (_item.StarLevel[1] == lastStar - 1)
                                return 4;
                            else
                                return 3;
                        }
                    }
                    break;
                }
            case PrizeType.Equip:
                {
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(_id);
                    if (_item != null)
                        return (int)_item.Quality;
                    break;
                }
            case PrizeType.Equipchip:
                {
                    RefEquipChip _item = RefEquipChip.GetRef(_id);
                    if (_item != null)
                        return _item.Quality;
                    break;
                }
            case PrizeType.Cardchip:
                {
                    RefCardChip _item = RefCardChip.GetRefCardChip(_id);
                    if (_item != null)
                        return _item.Quality;
                    break;
                }
            case PrizeType.Rune:
            {
                RefRune rune = RefRune.GetRef(_id);
                // Unlike Item or Equip, a missing rune returns 1 directly instead of breaking; the
                // result is the same fallback value.
                if (rune == null)
                    return 1;
                else
                    return (int)rune.Quality;
            }
            case PrizeType.Gem:
                {
                    // Gems use their Level as the quality tier; a missing gem gives 1.
                    RefGem gem = RefGem.GetRef(_id, true);
                    if (gem == null)
                        return 1;
                    else
                        return gem.Level;
                }
            case PrizeType.Guardian:
            case PrizeType.GuardianChip:
                {
                    // Both Guardian and GuardianChip read RefGuardian with the same _id, so a
                    // chip's quality is the Rating of the guardian that has that id.
                    return (int)RefGuardian.GetGuardian(_id).Rating;
                }
            case PrizeType.Other:
                break;
            default:
                break;
        }
        // Reached by Other, by default, and by failed lookups in the Item, Card, Equip, Equipchip
        // and Cardchip cases.
        return 1;
    }

    /// <summary>
    /// Returns the icon ID for a (type, id) pair. Currency-like types take a fixed field from the
    /// GeneralDefine singleton, and table-backed types take the icon from their row. Missing rows
    /// and unhandled types give the empty string.
    /// </summary>
    public static string GetItemIconID(PrizeType _type, int _id)
    {
        switch (_type)
        {
            case PrizeType.None:
                {
                    // Ids 15 and 16 go back through GetRef(int) on this table, which logs an error
                    // when the row with that key is absent.
                    if (_id == 15)
                        return GetRef(15).IconID;
                    else if (_id == 16)
                        return GetRef(16).IconID;
                    else
                        return string.Empty;
                }
            case PrizeType.Dollar:
                return PluginSingleton<GeneralDefine>.Instance.DollarIcon;
            case PrizeType.Gold:
                return PluginSingleton<GeneralDefine>.Instance.GoldIcon;
            case PrizeType.Friendship:
                return PluginSingleton<GeneralDefine>.Instance.Friendshipcon;
            case PrizeType.Crystal:
                return PluginSingleton<GeneralDefine>.Instance.CrystalIcon;
            case PrizeType.Activity:
                return PluginSingleton<GeneralDefine>.Instance.ActivityIcon;
            case PrizeType.TeamExp:
                return PluginSingleton<GeneralDefine>.Instance.TeamExpIcon;
            case PrizeType.EvolveStone:
                return PluginSingleton<GeneralDefine>.Instance.EvolveStone;
            case PrizeType.Fame:
                return PluginSingleton<GeneralDefine>.Instance.FameIcon;
            case PrizeType.DreamCoin:
                return PluginSingleton<GeneralDefine>.Instance.DreamCoin;
            case PrizeType.SoulStone:
                return PluginSingleton<GeneralDefine>.Instance.SoulStoneIcon;
            case PrizeType.ExpDust:
                return PluginSingleton<GeneralDefine>.Instance.ExpDustIcon;
            case PrizeType.GuildDonate:
                return PluginSingleton<GeneralDefine>.Instance.GuildDonate;
            case PrizeType.FlameGold:
                return PluginSingleton<GeneralDefine>.Instance.FlameGold;
            case PrizeType.VipExp:
                return PluginSingleton<GeneralDefine>.Instance.VipExp;
            case PrizeType.GuardianMat:
                return PluginSingleton<GeneralDefine>.Instance.GuardianMat;
            case PrizeType.PetSoul:
                return PluginSingleton<GeneralDefine>.Instance.PetSoul;
            case PrizeType.Item:
                {
                    RefItem _item = RefItem.GetRefItem(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.IconID;
                }
            case PrizeType.Card:
                {
                    RefCard _item = RefCard.GetCardData(_id);
                    if (_item == null)
                        return string.Empty;
                    // A card's icon is not stored on the card row; it comes from the model the
                    // card refers to through ModelID.
                    return RefModel.GetModel(_item.ModelID).GetIconID();
                }
            case PrizeType.Equip:
                {
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.Icon;
                }
            case PrizeType.Equipchip:
                {
                    RefEquipChip _item = RefEquipChip.GetRef(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.Icon;
                }
            case PrizeType.Cardchip:
                {
                    RefCardChip _item = RefCardChip.GetRefCardChip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.IconID;
                }
            case PrizeType.Rune:
                {
                    RefRune rune = RefRune.GetRef(_id);
                    if (rune == null)
                        return string.Empty;
                    return rune.Icon;
                }
            case PrizeType.Gem:
                {
                    RefGem gem = RefGem.GetRef(_id, true);
                    if (gem == null)
                        return string.Empty;
                    return gem.Icon;
                }
            // Other, and every type without a case, such as Guardian and GuardianChip, falls
            // through to the final empty string.
            case PrizeType.Other:
                break;
            case PrizeType.IconBorder:
                {
                    RefBorder _border = RefBorder.GetBorder(_id);
                    if(_border == null)
                        return string.Empty;
                    return _border.IconID;
                }
            case PrizeType.ConfReward:
                {
                    ConfRewardInfo confInfo = PluginSingleton<ActivityMgr>.Instance.GetConfRewardInfo(_id);
                    if (confInfo == null)
                        return string.Empty;
                    return confInfo.iconId;
                }
            default:
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds a short detail line: an amount for stackable types, a level for cards, and up to two
    /// attribute bonuses for equipment and equipment chips.
    /// </summary>
    public static string GetItemInfo(PrizeType _type, int _id, int _count)
    {
        switch (_type)
        {
            case PrizeType.None:
                if (_id == 15)
                    return GameMessage.GetLang("FullPondName");
                else if (_id == 16)
                    return GameMessage.GetLang("RatePondName") + ":" + ((float)_count / 100).ToString("P1");
                else
                    return string.Empty;
            case PrizeType.Dollar:
            case PrizeType.Gold:
            case PrizeType.Friendship:
            case PrizeType.Crystal:
            case PrizeType.Activity:
            case PrizeType.TeamExp:
            case PrizeType.DreamCoin:
            case PrizeType.SoulStone:
            case PrizeType.EvolveStone:
            case PrizeType.ExpDust:
            case PrizeType.GuildDonate:
            case PrizeType.Fame:
            case PrizeType.SkillPoint:
            case PrizeType.Item:
            case PrizeType.Cardchip:
            case PrizeType.Rune:
            case PrizeType.Other:
            case PrizeType.IconBorder:
            case PrizeType.GuardianMat:
            case PrizeType.Guardian:
            case PrizeType.GuardianChip:
            case PrizeType.PetSoul:
                {
                    // A zero count gives no text at all; otherwise the localized Number label is
                    // followed directly by the count, e.g. 5 gives the label then "5", with no
                    // separator added here.
                    if (_count == 0)
                        return string.Empty;
                    else
                        return GameMessage.GetLang("Number") + _count;
                }
            case PrizeType.Card:
                {
                    // Cards show the localized Level label followed by the card row's CardLevel
                    // instead of the count.
                    return GameMessage.GetLang("Level") + RefCard.GetCardData(_id).CardLevel;
                }
            case PrizeType.Equip:
                {
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(_id);
                    List<string> strs = new List<string>();
                    // Takes at most the first two attributes and stops early if the equipment has
                    // fewer. BaseValue is read with the same index as AttributeType. Entries are
                    // joined by three spaces, so names A and B with values 10 and 5 give "A+10
                    // B+5".
                    for(int i = 0; i < 2; ++i)
                    {
                        if(i >= _item.AttributeType.Count)
                            break;
                        BuffType _type1 = _item.AttributeType[i];
						strs.Add(string.Format("{0}+{1}", GeneralDefine.GetPropName(_type1), _item.BaseValue[i]));
                    }
                    return string.Join("   ", strs.ToArray());
                }
            case PrizeType.Equipchip:
                {
                    RefEquipChip chip = RefEquipChip.GetRef(_id);
                    // An equipment chip shows the attributes of the equipment named by its
                    // EquipID, formatted in the same way as the Equip case.
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(chip.EquipID);
                    List<string> strs = new List<string>();
                    for (int i = 0; i < 2; ++i)
                    {
                        if (i >= _item.AttributeType.Count)
                            break;
                        BuffType _type1 = _item.AttributeType[i];
						strs.Add(string.Format("{0}+{1}", GeneralDefine.GetPropName(_type1), _item.BaseValue[i]));
                    }
                    return string.Join("   ", strs.ToArray());
                }
            // Types not listed, such as Gem, ConfReward, FlameGold and VipExp, give no info text.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Describes a rune in one of two forms. A rune chip gets a merge sentence naming how many are
    /// needed and the rune they make. Any other rune gets one "name+value" line per attribute. A
    /// missing rune or missing merge target gives the empty string.
    /// </summary>
    public static string GetRuneDesc(int _id)
    {
        RefRune rune = RefRune.GetRef(_id);
        if (rune == null)
            return string.Empty;
        string _desc = string.Empty;
        if(rune.IsChip())
        {
            RefRune _runeTemp = rune.GetChipToRune();
            if (_runeTemp == null)
                return string.Empty;
            // The MergeGet pattern receives the needed count as {0} and the target rune's name as
            // {1}; the count is asked for with this chip's _id.
            _desc = string.Format(RefLanguage.GetLang("MergeGet"), _runeTemp.GetMergeNeedCount(_id), _runeTemp.GetName());
        }
        else
        {
            // AttributeValue is read in step with AttributeType by index. For example, Attack 50
            // and CritDamage 1500 give the Attack name plus "+50", a line break, then the
            // CritDamage name plus "+15%".
            int _count = rune.AttributeType.Count;
            for (int i = 0; i < _count; ++i)
            {
                BuffType _type = rune.AttributeType[i];
                int _value = rune.AttributeValue[i];
                _desc += GetAttributeName(_type) + "+" + GetRuneAttributeValue(_type, _value);
                // The separator is added only between entries, so the text has no trailing line
                // break.
                if (i != _count - 1)
                    _desc += "\r\n";
            }
        }
        return _desc;
    }

    /// <summary>
    /// Returns a localized description for a (type, id) pair, with the same table lookups and
    /// empty-string results as GetItemName; runes use GetRuneDesc.
    /// </summary>
    public static string GetItemDescribe(PrizeType _type, int _id)
    {
        switch (_type)
        {
            case PrizeType.None:
                if (_id == 15)
                    return GameMessage.GetLang("FullPondDesc");
                else if (_id == 16)
                    return GameMessage.GetLang("RatePondDesc");
                else
                    return string.Empty;
            case PrizeType.Dollar:
                return string.Empty;
            case PrizeType.Gold:
                return GameMessage.GetLang("GoldDesc");
            case PrizeType.Friendship:
                return string.Empty;
            case PrizeType.Crystal:
                return GameMessage.GetLang("CrystalDesc");
            case PrizeType.Activity:
                return GameMessage.GetLang("ActivityDesc");
            case PrizeType.TeamExp:
                return string.Empty;
            case PrizeType.ExpDust:
                return GameMessage.GetLang("ExpDustDesc");
            case PrizeType.GuildDonate:
                return GameMessage.GetLang("GuildDonateDesc");
            case PrizeType.Item:
                {
                    RefItem _item = RefItem.GetRefItem(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetDescription();
                }
            case PrizeType.Card:
                {
                    RefCard _item = RefCard.GetCardData(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetDescription();
                }
            case PrizeType.Equip:
                {
                    RefEquipInfo _item = RefEquipInfo.GetRefEquip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetDescription();
                }
            case PrizeType.Equipchip:
                {
                    RefEquipChip _item = RefEquipChip.GetRef(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetDescription();
                }
            case PrizeType.Cardchip:
                {
                    RefCardChip _item = RefCardChip.GetRefCardChip(_id);
                    if (_item == null)
                        return string.Empty;
                    return _item.GetDescription();
                }
            case PrizeType.EvolveStone:
                return GameMessage.GetLang("EvolveStoneDesc");
            case PrizeType.DreamCoin:
                return GameMessage.GetLang("DreamCoinDesc");
            case PrizeType.Fame:
                return GameMessage.GetLang("FameDesc");
            case PrizeType.SoulStone:
                return GameMessage.GetLang("SoulStoneDesc");
            case PrizeType.GuardianMat:
                return GameMessage.GetLang("GuardianMatDesc");
            case PrizeType.Rune:
                return GetRuneDesc(_id);
            case PrizeType.Gem:
                {
                    RefGem gem = RefGem.GetRef(_id, true);
                    if(gem == null)
                        return string.Empty;
                    return gem.GetDesc();
                }
            case PrizeType.Other:
                return string.Empty;
            case PrizeType.IconBorder:
                {
                    RefBorder _border = RefBorder.GetBorder(_id);
                    if (_border == null)
                        return string.Empty;
                    return _border.GetDesc();
                }
            case PrizeType.ConfReward:
                {
                    ConfRewardInfo confInfo = PluginSingleton<ActivityMgr>.Instance.GetConfRewardInfo(_id);
                    if (confInfo == null)
                        return string.Empty;
                    return confInfo.rewardDesc;
                }
            case PrizeType.PetSoul:
                return GameMessage.GetLang("PetSoulDesc");
            case PrizeType.Guardian:
                // The guardian's Description field is used as a language key, not as finished
                // text.
                return GameMessage.GetLang(RefGuardian.GetGuardian(_id).Description);
            case PrizeType.GuardianChip:
                // The chip's Description key is localized with the Fragment value of the guardian
                // that has the same _id passed as an extra argument.
                return GameMessage.GetLang(RefGuardianchip.GetRefGuardianchip(_id).Description, RefGuardian.GetGuardian(_id).Fragment);
            default:
                return string.Empty;
        }
    }

	/// <summary>
	/// Builds the language key from the enum member's name, e.g. BuffType.Attack becomes the key
	/// "BreakSkill_Attack".
	/// </summary>
	public static string GetBreakSkillAttName(BuffType buffType)
	{
		return GameMessage.GetLang(string.Format("BreakSkill_{0}",buffType.ToString()));
	}

    /// <summary>
    /// Formats a rune attribute value: flat stats print as the plain integer, while HpLeech,
    /// AtkSpeed and CritDamage are stored in hundredths of a percent. Any other type gives the
    /// empty string, so GetRuneDesc would print the name and "+" with nothing after.
    /// </summary>
    public static string GetRuneAttributeValue(BuffType buffType, int Value)
    {
        switch (buffType)
        {
            case BuffType.CritLevel:
            case BuffType.CritResistLevel:
            case BuffType.DodgeLevel:
            case BuffType.PercisionLevel:
            case BuffType.ParryLevel:
            case BuffType.BreakParryLevel:
            case BuffType.MaxHp:
            case BuffType.Attack:
            case BuffType.Defend:
                {
                    return Value.ToString();
                }
            case BuffType.HpLeech:
            case BuffType.AtkSpeed:
            case BuffType.CritDamage:
                {
                    // Worked values: 250 gives 2.5 and prints "2.5%", 1500 prints "15%"; the
                    // decimal separator follows the current culture.
                    return (Value / 100f) + "%";
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Maps a stat type to its localized name. Rate and Level variants of the same stat share one
    /// key, e.g. CritRate and CritLevel both use Prop_CritLevel.
    /// </summary>
    public static string GetAttributeName(BuffType buffType)
    {
        switch (buffType)
        {
            case BuffType.MaxHp:
                return GameMessage.GetLang("Prop_MaxHp");
            case BuffType.MaxHpPer:
                return GameMessage.GetLang("Prop_MaxHpPer");
            case BuffType.Percision:
            case BuffType.PercisionLevel:
                return GameMessage.GetLang("Prop_PercisionLevel");
            case BuffType.CritResistRate:
            case BuffType.CritResistLevel:
                return GameMessage.GetLang("Prop_CritResistLevel");
            case BuffType.Parry:
            case BuffType.ParryLevel:
                return GameMessage.GetLang("Prop_ParryLevel");
            case BuffType.Dodge:
            case BuffType.DodgeLevel:
                return GameMessage.GetLang("Prop_DodgeLevel");
            case BuffType.CritRate:
            case BuffType.CritLevel:
                return GameMessage.GetLang("Prop_CritLevel");
            case BuffType.Defend:
                return GameMessage.GetLang("Prop_Defend");
            case BuffType.DefendPer:
                return GameMessage.GetLang("Prop_DefendPer");
            case BuffType.Attack:
                return GameMessage.GetLang("Prop_Attack");
            case BuffType.AttackPer:
                return GameMessage.GetLang("Prop_AttackPer");
            // DamagePer and DefensePer read the team-skill keys rather than keys built from their
            // own names.
            case BuffType.DamagePer:
                return GameMessage.GetLang("Prop_TeamSkillDamagePer");
            case BuffType.DefensePer:
                return GameMessage.GetLang("Prop_TeamSkillDefensePer");
            case BuffType.BreakParry:
            case BuffType.BreakParryLevel:
                return GameMessage.GetLang("Prop_BreakParryLevel");
            case BuffType.CritDamage:
                return GameMessage.GetLang("Prop_CritDamage");
            case BuffType.HpLeech:
                return GameMessage.GetLang("Prop_HpLeech");
            case BuffType.AtkSpeed:
                return GameMessage.GetLang("Prop_AtkSpeed");
            case BuffType.Energy:
		    case BuffType.CritDamageDefense:
            case BuffType.FinalDamage:
            case BuffType.FinalDefense:
            case BuffType.HealAddition:
            case BuffType.HealedAddition:
            case BuffType.LongDmgPer:
            case BuffType.LongDefPer:
            case BuffType.ShortDmgPer:
            case BuffType.ShortDefPer:
            case BuffType.MaleDmgPer:
            case BuffType.MaleDefPer:
            case BuffType.FemaleDmgPer:
            case BuffType.FemaleDefPer:
            case BuffType.SupportDmgPer:
            case BuffType.SupportDefPer:
            case BuffType.AtkDmgPer:
            case BuffType.AtkDefPer:
            case BuffType.DefDmgPer:
            case BuffType.DefDefPer:
            case BuffType.ActiveSkillDmgPer:
            case BuffType.ActiveSkillDefPer:
            case BuffType.NormalSkillDmgPer:
            case BuffType.NormalSkillDefPer:
            case BuffType.EasternDmgPer:
            case BuffType.EasternDefPer:
            case BuffType.WesternDmgPer:
            case BuffType.WesternDefPer:
            case BuffType.KingdomsDmgPer:
            case BuffType.KingdomsDefPer:
            case BuffType.BlizzardDmgPer:
            case BuffType.BlizzardDefPer:
                // The key is "Prop_" plus the enum member name, e.g. FinalDamage becomes
                // "Prop_FinalDamage", so a type added to this group needs a language entry with
                // exactly that key.
                return GameMessage.GetLang("Prop_" + buffType.ToString());
			
            // Stat types not listed, such as Energy's neighbours outside this group, give no name.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Equipchip, Cardchip and GuardianChip are always chips; a rune is a chip only if its row says
    /// so, and a missing rune or any other type counts as not a chip.
    /// </summary>
    public static bool IsChip(PrizeType _type, int _id)
    {
        switch (_type)
        {
            case PrizeType.Equipchip:
            case PrizeType.Cardchip:
            case PrizeType.GuardianChip:
                return true;
            case PrizeType.Rune:
                {
                    RefRune _r = RefRune.GetRef(_id);
                    if (_r == null)
                        return false;
                    return _r.IsChip();
                }
            default:
                return false;
        }
    }
}
