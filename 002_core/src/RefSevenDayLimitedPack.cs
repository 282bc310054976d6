/*
 * Describes seven-day limited gift pack rows keyed by Date rather than by the pack ID. Each row
 * holds a purchase limit, the original and final price and a name. The lookup returns null for any
 * missing key.
 */
using System.Collections.Generic;

public class RefSevenDayLimitedPack : RefBase
{

    /// <summary> 序号 	</summary>
    public int Date;
    /// <summary> 礼包id，同充值表和商店限时礼包表ID。显示顺序用 	</summary>
    public int ID; 
    /// <summary> 限制购买数量 	</summary>
    public int Amount;   
    /// <summary> 原价 	</summary>
    public int OriginalPrice;      
    /// <summary> 现价 	</summary>
    public int FinalPrice; 
    /// <summary> S名字 	</summary>
    public string Name;    
    public RefSevenDayLimitedPack(){
    }
	
    public static Dictionary<int, RefSevenDayLimitedPack> sevenDayLimitedPack = new Dictionary<int, RefSevenDayLimitedPack>();

    public override string GetFirstKeyName(){
        return "Date";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Date = GetInt("Date");
        ID = GetInt("ID");
        Amount = GetInt("Amount");
        OriginalPrice = GetInt("OriginalPrice");
        FinalPrice = GetInt("FinalPrice");
        Name = GetString("Name");
    }
    /// <summary>
    /// 获取七日限时礼包
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static RefSevenDayLimitedPack GetRefSevenDayLimitedPack(int _id)
    {
		RefSevenDayLimitedPack _ref = null;
        // The argument is matched against Date, the table key, not against the ID field. Key 0
        // returns null without logging, and any other missing key logs an error.
        sevenDayLimitedPack.TryGetValue(_id, out _ref);
        if (_ref == null && _id != 0)
        {
            UnityEngine.Debug.LogError("RefVipAward error key:" + _id);
        }

        return _ref;
    }

}
