/*
 * Holds the bonus granted when a card wears a given number of pieces of one equipment suit, with
 * an extra value for red-quality parts. GetSuitAttrList gathers a suit's tiers sorted by piece
 * count, and GetSuitAttribute picks the tier reached by a given piece count. The GetAttrString
 * overloads and GetSuitAttrTip turn a tier's first attribute into text through SuitAttr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RefSuitAttribute : RefBase 
{
	///<summary>主键</summary>
	public int ID;
	///<summary>套装ID</summary>
	public int SuitID;
	///<summary>装备件数</summary>
	public int EquipedCount;
	///<summary>属性类型</summary>
	public List<BuffType> AttrType;
    ///<summary>属性数值</summary>
    public List<int> AttrValue;
    ///<summary>红卡额外属性数值</summary>
    public List<int> ExtraAttrValue;


    public static Dictionary<int, RefSuitAttribute> suitAttribute = new Dictionary<int, RefSuitAttribute>();
    public override string GetFirstKeyName()
	{
		return "ID";
	}
	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		this.ID = GetInt("ID");
		this.SuitID = GetInt("SuitID");
		this.EquipedCount = GetInt("EquipedCount");
		this.AttrType = GetList<BuffType>("AttrType", typeof(BuffType));
        this.AttrValue = GetList<int>("AttrValue", typeof(int));
        this.ExtraAttrValue = GetList<int>("ExtraAttrValue", typeof(int));
    }
	
	/// <summary>
	/// 得到属性
	/// </summary>
	/// <param name="_suitID">套装 id</param>
	/// <param name="_equipedCount">装备件数</param>
	public static RefSuitAttribute GetSuitAttribute(int _suitID, int _equipedCount)
	{
		// Picks the highest tier whose EquipedCount is at or below the given count. With tiers of
		// 2, 4 and 6 pieces, a count of 1 gives null, 5 gives the 4-piece tier and 7 gives the
		// 6-piece tier. The early return for counts at or past the last tier keeps the loop's
		// list[i + 1] within range.
		List<RefSuitAttribute> list = GetSuitAttrList(_suitID);
		RefSuitAttribute retVal = null;
		int len = list.Count;
		
		if (len == 0)
		{
			return retVal;
		}
		
		if (_equipedCount < list[0].EquipedCount)
		{
			return retVal;
		}
		
		if (_equipedCount >= list[len - 1].EquipedCount)
		{
			return list[len - 1];
		}
		
		for (int i = 0; i < len; i++)
		{
			if (_equipedCount >= list[i].EquipedCount && _equipedCount < list[i + 1].EquipedCount)
			{
				return list[i];
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// 得到套装属性列表
	/// </summary>
	/// <param name="_suitID">套装 id</param>
	public static List<RefSuitAttribute> GetSuitAttrList(int _suitID)
	{
		List<RefSuitAttribute> list = new List<RefSuitAttribute>();
		
		foreach(var item in suitAttribute.Values)
        {
            if (item.SuitID == _suitID)
            {
                list.Add(item);
            }
        }

        list.Sort(Sort);

        return list;
	}

    public static int Sort(RefSuitAttribute x, RefSuitAttribute y)
    {
    	return x.EquipedCount.CompareTo(y.EquipedCount);
    }
    
	/// <summary>
	/// Shows only the first attribute and value. The extra value is switched on only for red
	/// quality with a positive first ExtraAttrValue.
	/// </summary>
	public string GetAttrString(CardQuality_Type _quality)
	{
		string retString = RefLanguage.GetLang("SuitEquipedCount", EquipedCount);
		if( AttrType.Count == 0 || AttrValue.Count == 0 )
		{
			Debug.LogError("suitAttribute.txt 配置错！ suit:  " + SuitID);
			return retString;
		}

		SuitAttr suitAttr = new SuitAttr();
		suitAttr.SetValue(AttrType[0], AttrValue[0]);

		if (_quality == CardQuality_Type.Quality_Red && ExtraAttrValue.Count > 0 && ExtraAttrValue[0] > 0)
		{
			suitAttr.fireExtra = true;
			suitAttr.extraAttrValue = ExtraAttrValue[0];
		}
		else
		{
			suitAttr.fireExtra = false;
			suitAttr.extraAttrValue = 0;
		}

		retString += suitAttr.GetSuitDesc();

		return retString;
	}

    public string GetAttrString(CardInfo _card, int _suidId, bool _userColr)
    {
        string retString = RefLanguage.GetLang("SuitEquipedCount", EquipedCount);
        // Unlike the quality overload, this one also needs ExtraAttrValue to be non-empty;
        // otherwise it returns only the header text.
        if (AttrType.Count == 0 || AttrValue.Count == 0 || ExtraAttrValue.Count == 0)
        {
            Debug.LogError("suitAttribute.txt 配置错！ suit:  " + SuitID);
            return retString;
        }
        bool canUse = _card.GetSuitEquipedCount(_suidId) >= EquipedCount;
        bool canExtra = _card.GetSuitPartCount_Red(_suidId) >= EquipedCount && ExtraAttrValue[0] > 0;
        // Header colour is red when the red parts reach the tier's piece count and the extra value
        // is positive, green when the equipped count alone reaches it, and grey otherwise. Red
        // takes priority over green.
        if (_userColr)
        {
        	if (canExtra)
        	{
        		retString =  string.Format("[ff0000]{0}[-]", retString);
        	}
            else if (canUse)
            {
                retString = string.Format("[00ff00]{0}[-]", retString);
            }
            else
            {
                retString = string.Format("[999999]{0}[-]", retString);
            }
        }

        SuitAttr suitAttr = new SuitAttr();
        suitAttr.SetValue(AttrType[0], AttrValue[0]);

        // fireExtra and extraAttrValue are set only when the extra value is positive.
        if (ExtraAttrValue[0] > 0)
        {
        	suitAttr.fireExtra = canExtra;
            suitAttr.extraAttrValue = ExtraAttrValue[0];
        }
        
        retString += suitAttr.GetSuitAttrDesc(canUse, _userColr);
            
        return retString;
    }

    public string GetSuitAttrTip(CardInfo _card, int _suidId)
    {
        string retString = RefLanguage.GetLang("SuitEquipedCount", EquipedCount); ;
        if (AttrType.Count == 0 || AttrValue.Count == 0)
        {
            Debug.LogError("suitAttribute.txt 配置错！ suit:  " + SuitID);
            return retString;
        }
        bool canUse = _card.GetSuitEquipedCount(_suidId) >= EquipedCount;
        // Here the extra flag depends only on the red part count, not on the extra value being
        // positive, and an empty ExtraAttrValue gives 0.
        bool canExtra = _card.GetSuitPartCount_Red(_suidId) >= EquipedCount;

        SuitAttr suitAttr = new SuitAttr();
        suitAttr.SetValue(AttrType[0], AttrValue[0]);

        suitAttr.fireExtra = canExtra;
        suitAttr.extraAttrValue = ExtraAttrValue.Count > 0 ? ExtraAttrValue[0] : 0;
 
        retString += suitAttr.GetSuitDesc();

        return retString;
    }
}
