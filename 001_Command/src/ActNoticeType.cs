/// <summary>
/// 活动公告类型,配置ID从1000+开始
/// </summary>
public enum ActNoticeType
{
	None = 0,

	/// <summary>
	/// 限时神抽
	/// </summary>
	TimeLimitDrawCard = 1012,

	/// <summary>
	/// 单笔充值 
	/// </summary>
	OnceRecharge = 1009,

	/// <summary>
	/// 充值抽奖
	/// </summary>
	RechargeLottery = 1014,

	/// <summary>
	/// 累充返利 
	/// </summary>
	AccumRecharge = 1006,

	/// <summary>
	/// 折扣商店 
	/// </summary>
	RebateStore = 1011,

    /// <summary>
    /// 消费抽奖
    /// </summary>
    ConsumeLottery = 1020,

    /// <summary>
    /// 每日消费
    /// </summary>
    PerdayConsume = 1003,

    /// <summary>
    /// 烽火金榜
    /// </summary>
    FlameGoldRank = 1021,

    /// <summary>
    /// 臭盐装备
    /// </summary>
    SaltEquip = 2018,

    /// <summary>
    /// 玛瑙
    /// </summary>
    Agate = 2017,

    /// <summary>
    /// 无尽试炼活动
    /// </summary>
    LevelTowerActivity = 2020,

    /// <summary>
    /// 黄金三叉戟
    /// </summary>
    SamTradeClubActivity = 2025,
    Null = None,
}
