/*
 * Holds a card fragment row with two lookups: GetRefCardChip finds a fragment by its ID through
 * the cardChip dictionary, and GetRef scans all rows for the card it belongs to. The text getters
 * localize the name and insert ChipCount into the description.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCardChip : RefBase
{
	//碎片ID
	public int ID;
	//碎片名称
	public string Name;
	//ICONID
	public string IconID;
	//品质
	public int Quality;
	//Card表对应的ID
	public int CardID;
	//碎片数量
	public int ChipCount;
    //升级消耗金币
    public int CostGold;
    //分解获得魂石
    public int SoulStone;
	//描述
	public string Description;
	
	public override string GetFirstKeyName()
	{
		return "ID";
	}

	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		ID = GetInt("ID");
		Name = GetString("Name");
		IconID = GetString("IconID");
		Quality = GetInt("Quality");
		CardID = GetInt("CardID");
		ChipCount = GetInt("ChipCount");
		CostGold = GetInt("CostGold");
		SoulStone = GetInt("SoulStone");
		Description = GetString("Description");
	}

	public static Dictionary<int, RefCardChip> cardChip = new Dictionary<int, RefCardChip>();

	public static RefCardChip GetRefCardChip(int _id)
	{
		RefCardChip chip = null;
		if (!cardChip.TryGetValue(_id, out chip))
		{
			Debug.LogError("卡牌碎片表不存在这个ID ： " + _id);
		}
		return chip;
	}
    
    public static RefCardChip GetRef(int _cardId)
    {
        // Linear scan that returns the first row, in dictionary order, whose CardID matches.
        // Unlike GetRefCardChip, it returns null without logging.
        foreach (var item in cardChip.Values)
        {
			if (item.CardID == _cardId)
            {
                return item;
            }
        }

        return null;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDescription()
    {
        // The localized description is a format string whose {0} receives ChipCount.
        return string.Format(RefLanguage.GetLang(Description), ChipCount);
    }

}
