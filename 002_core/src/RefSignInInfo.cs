/*
 * Describes monthly sign-in rows keyed by Month. Each row holds the daily reward item IDs, the
 * mid-month VIP reward icons, VIP levels and counts, and a card ID with its sign-in days. GetRef
 * looks a row up by month.
 */
using System.Collections.Generic;

public class RefSignInInfo : RefBase
{
    /// <summary>Key ID</summary>
    public int Month;

    /// <summary>每月天数的奖励物品ID 说明：注意根据自然月中不同天数决定一个月的天数</summary>
    public List<int> RewardList;   

    /// <summary>中途VIP奖励图标 1级VIP 和对应的11级vip图标</summary>
    public List<string> VIPRewardIconList;

    /// <summary>中途VIPid 例如：1,11</summary>
    public List<int> VIPList;

    /// <summary>中途VIP奖励数量 说明：根据vipde 需求天数已经经过的天数 得出奖励数量</summary>
    public List<int> VIPRewardCountList;

    public int CardId;

    /// <summary>注意： 根据玩家vip等级根据VIPList 获取vip天数 然后再获取VIP奖励天数表下</summary>
    public int CardSignInDays;

    public RefSignInInfo(){
    }
	
    public static Dictionary<int, RefSignInInfo> signInInfo = new Dictionary<int, RefSignInInfo>();

    public override string GetFirstKeyName(){
        return "Month";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Month = GetInt("Month");
        RewardList = GetList<int>("RewardList", typeof(int));
        // The three VIP lists are loaded independently, and nothing here checks that their lengths
        // match.
        VIPRewardIconList = GetList<string>("VIPRewardIconList", typeof(string));
        VIPList = GetList<int>("VIPList", typeof(int));
        VIPRewardCountList = GetList<int>("VIPRewardCountList", typeof(int));

        CardId = GetInt("CardId");
        CardSignInDays = GetInt("CardSignInDays");
    }
    /// <summary>
    /// 获取签到信息
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static RefSignInInfo GetRef(int _id)
    {
		RefSignInInfo _ref = null;
        // Month 0 returns null silently. Any other missing month logs before returning null, so
        // callers must check the result.
        signInInfo.TryGetValue(_id, out _ref);
        if (_ref == null && _id != 0)
        {
            UnityEngine.Debug.LogError("RefSignInInfo 表格找不到 key:" + _id + "    找数值策划");
        }

        return _ref;
    }

 
}
