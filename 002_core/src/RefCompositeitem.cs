/*
 * Describes one row of a compositing table: an item type, a quality, a success rate and a gold
 * cost. LoadByLine fills a row from named columns through RefBase getters. The static
 * compositeitems dictionary is shared by all rows, and the static lookups only read it, so it must
 * be filled before they are called. Rows can be found by key with GetRef(int), or by the first row
 * matching a type and quality pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RefCompositeitem : RefBase
{
    //ID	Type	Quality	SuccRate	CostMoney

    public static Dictionary<int, RefCompositeitem> compositeitems = new Dictionary<int, RefCompositeitem>();

    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 道具类型ID
    /// </summary>
    public PrizeType Type;
    /// <summary>
    /// 合成品质
    /// </summary>
    public CardQuality_Type Quality;
    /// <summary>
    /// 合成成功率（分母：万分之x）
    /// </summary>
    public int SuccRate;
    /// <summary>
    /// 消耗金币
    /// </summary>
    public int CostMoney;

    /// <summary>
    /// Names the column that serves as this table's key.
    /// </summary>
    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        // The base call comes first, because the Get* reads below take only a column name and so
        // depend on the row state it receives.
        base.LoadByLine(_value, _line);

        ID = GetInt("ID");
        // GetEnum returns an object, so each enum column is cast back to its enum type.
        Type = (PrizeType)GetEnum("Type", typeof(PrizeType));
        Quality = (CardQuality_Type)GetEnum("Quality", typeof(CardQuality_Type));
        // Read in ten-thousandths, so a value of 2500 means 2500/10000 = 25%.
        SuccRate = GetInt("SuccRate");
        CostMoney = GetInt("CostMoney");
    }

    /// <summary>
    /// 通过id获得一条ref数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static RefCompositeitem GetRef(int _id)
    {
        RefCompositeitem m = null;
        // On a miss TryGetValue leaves m null, so the method logs an error and returns null;
        // callers must still check the result.
        if (compositeitems.TryGetValue(_id, out m))
        {
            return m;
        }
        else
        {
            Debug.LogError(string.Format("RefCompositeitem doesn't exist key : {0}", _id));
            return m;
        }
    }

    /// <summary>
    /// Linear scan over all rows that returns the rate of the first row matching both type and
    /// quality.
    /// </summary>
    public static int GetSuccRate(PrizeType _type,CardQuality_Type _quality)
    {
        foreach (var refC in compositeitems.Values)
        {
            if (refC.Type == _type && refC.Quality == _quality)
            {
                return refC.SuccRate;
            }
        }

        // Returning 0 for no match cannot be told apart from a row whose rate is 0.
        return 0;
    }

    /// <summary>
    /// Uses the same matching as GetSuccRate but returns the whole row, or null without logging,
    /// unlike the keyed GetRef.
    /// </summary>
    public static RefCompositeitem GetRef(PrizeType _type, CardQuality_Type _quality)
    {
        foreach (var refC in compositeitems.Values)
        {
            if (refC.Type == _type && refC.Quality == _quality)
            {
                return refC;
            }
        }

        return null;
    }

}
