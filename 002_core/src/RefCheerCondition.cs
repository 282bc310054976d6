/*
 * Holds cheer slot rows keyed by slot number: team order, required level and VIP, and unlock
 * crystal cost. GetCheerCondition never returns null, and SortTeamOrder relies on it to order slot
 * numbers by TeamOrder.
 */
using System.Collections.Generic;
using UnityEngine;

//战前助威加倍数值表
public class RefCheerCondition : RefBase
{
    //序号
    public int CheerNo;
    //出战顺序
    public int TeamOrder;
    //需要解锁的职业等级
    public int NeedLevel;
    //需要的Vip等级
    public int NeedVip;
    //解锁消耗钻石
    public int CostCrystal;

    public override string GetFirstKeyName()
    {
        return "CheerNo";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        CheerNo = GetInt("CheerNo");
        TeamOrder = GetInt("TeamOrder");
        NeedLevel = GetInt("NeedLevel");
        NeedVip = GetInt("NeedVip");
        CostCrystal = GetInt("CostCrystal");
    }

    public static Dictionary<int, RefCheerCondition> cheerCondition = new Dictionary<int, RefCheerCondition>();

    /// <summary>
    /// 根据编号获取加油位数据
    /// </summary>
    /// <param name="_number">编号</param>
    /// <returns></returns>
    public static RefCheerCondition GetCheerCondition(int _number)
    {
        RefCheerCondition cheerCon = null;
        if (!cheerCondition.TryGetValue(_number, out cheerCon))
        {
            Debug.LogError("不存在这个编号的加油位...  编号 : " + _number);
            // A missing number logs an error and yields a blank row whose fields keep their
            // defaults, so its TeamOrder is 0.
            cheerCon = new RefCheerCondition();
        }
        return cheerCon;
    }

    /// <summary>
    /// 生成排序
    /// </summary>
    public static int SortTeamOrder(int _cheerNo1, int _cheerNo2)
    {
        var _refCheerCondition1 = RefCheerCondition.GetCheerCondition(_cheerNo1);
        var _refCheerCondition2 = RefCheerCondition.GetCheerCondition(_cheerNo2);
        // Orders by ascending TeamOrder: slots with orders 2 and 1 sort as the second, then the
        // first. Unknown slot numbers count as order 0.
        return _refCheerCondition1.TeamOrder.CompareTo(_refCheerCondition2.TeamOrder);
    }
}
