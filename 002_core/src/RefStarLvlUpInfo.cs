/*
 * Describes the cost of one star-level step for cards with a given initial star level.
 * GetUpgradeInfo finds a row by scanning the shared starLvUpInfo table.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefStarLvlUpInfo : RefBase
{
    public int ID;//随意
    public int InitStarLevel;//初始星级
    public int StarLevel;//当前进度级别
    public int GoldExpense;//金币消耗
    public int CardExpense;//武将魂消耗
    public int StarAdditionFactor;//星级加成系数（万分位）
    public List<int> UseItemList;//需求物品数组
    public List<int> ItemCountList;//他们各自的数量

    public static Dictionary<int, RefStarLvlUpInfo> starLvUpInfo = new Dictionary<int, RefStarLvlUpInfo>();
    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        ID = GetInt("ID");
        InitStarLevel = GetInt("InitStarLevel");
        StarLevel = GetInt("StarLevel");
        GoldExpense = GetInt("GoldExpense");
        CardExpense = GetInt("CardExpense");
        StarAdditionFactor = GetInt("StarAdditionFactor");
        UseItemList = GetList<int>("UseItemList", typeof(int));
        ItemCountList = GetList<int>("ItemCountList", typeof(int));

    }

    /// <summary>
    /// Returns the first row whose InitStarLevel and StarLevel both match; the row ID plays no
    /// part. With no match it logs an error naming both numbers and returns null, so callers must
    /// check the result.
    /// </summary>
    public static RefStarLvlUpInfo GetUpgradeInfo(int _initStartLevel, int _level)
    {
        RefStarLvlUpInfo refStarLvlInfo = null;
        foreach (RefStarLvlUpInfo refInfo in starLvUpInfo.Values)
        {
            if (refInfo.InitStarLevel == _initStartLevel && refInfo.StarLevel == _level)
            {
                refStarLvlInfo = refInfo;
                break;
            }
        }
        if (refStarLvlInfo == null)
        {
            Debug.LogError("找不到初始星级:" + _initStartLevel + ",升星：" + _level + "的消耗");
        }
        return refStarLvlInfo;
    }
}
