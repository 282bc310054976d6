/*
 * Describes one row of a price table, indexed by how many times something has been bought. Each
 * row holds the diamond, gold or point costs for many paid actions at that count. LoadByLine
 * copies each field from the column of the same name. The static crystalPrice dictionary is shared
 * by all rows and read by the static helpers. GetRefCrystalPrice falls back to a row even for
 * counts beyond the table, and GetMaxIndex reports the largest Index loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RefCrystalPrice : RefBase
{
    /// <summary>
    /// GetRefCrystalPrice treats the keys of this dictionary as the purchase count index.
    /// </summary>
    public static Dictionary<int, RefCrystalPrice> crystalPrice = new Dictionary<int, RefCrystalPrice>();

    /// <summary>
    /// 次数索引
    /// </summary>
    public int Index;
    /// <summary>
    /// 购买体力可得体力点数
    /// </summary>
    public int BuyEnergy;
    /// <summary>
    /// 购买体能价格
    /// </summary>
    public int BuyEnergyPrice;
    /// <summary>
    /// 购买精英关卡次数消耗钻石
    /// </summary>
    public int BuyEliteLevelChallengeCost;
    /// <summary>
    /// 神秘商店刷新消耗钻石
    /// </summary>
    public int RefreshSecretStore;
    /// <summary>
    /// 商城货币刷新
    /// </summary>
    public int RefreshShopCrystalCost;
    /// <summary>
    /// 金币商店刷新
    /// </summary>
    public int RefreshGoldStorePrice;
    /// <summary>
    /// 联盟战功商店刷新
    /// </summary>
    public int RefreshGuildStorePrice;
    /// <summary>
    /// 购买挑战副本次数消耗钻石
    /// </summary>
    public int BuyChallengeCrystalCost;
    /// <summary>
    /// 神秘商店刷新消耗钻石
    /// </summary>
    public int RefreshMagicBoxStorePrice;
    /// <summary>
    /// 竞技场商店刷新消耗钻石
    /// </summary>
    public int RefreshArenaStorePrice;
    /// <summary>
    /// 世界商店刷新消耗钻石
    /// </summary>
    public int RefreshWorldStorePrice;
    /// <summary>
    /// 消除CD时间
    /// </summary>
    public int RefreshArenaFightCDPrice;
    /// <summary>
    /// 购买竞技场挑战次数
    /// </summary>
    public int RefreshArenaFightCountPrice;
    /// <summary>
    /// 世界BOSS立即复活价格
    /// </summary>
    public int WorldBossInstantlyRevivePrice;
    /// <summary>
    /// 世界BOSS立即一键复活价格
    /// </summary>
    public int WorldBossInstantlyMassRevivePrice;
    /// <summary>
    /// 世界BOSS鼓舞价格
    /// </summary>
    public int WorldBossInspiringPrice;
    /// <summary>
    /// 消耗多少钻石进行全关卡扫荡
    /// </summary>
    public int BuyLevelSweep;
    /// <summary>
    /// 购买英灵点数
    /// </summary>
    public int BuySkillPoint;
    /// <summary>
    /// 购买英灵点数价格
    /// </summary>
    public int BuySkillPointPrice;
    /// <summary>
    /// 购买卡牌上限
    /// </summary>
    public int BuyOwnLimitCard;
    /// <summary>
    /// 购买装备上限
    /// </summary>
    public int BuyOwnLimitEquip;
    /// <summary>
    /// 购买魂石上限
    /// </summary>
    public int BuyOwnLimitGem;
    /// <summary>
    /// 购买塔防活动次数
    /// </summary>
    public int BuyTdActivityPrice;
    /// <summary>
    /// 命运歯轮刷新次数消耗
    /// </summary>
    public int FateAwardRefresh;
    /// <summary>
    /// 命运歯轮抽奖消耗
    /// </summary>
    public int FateDrawAward;
    /// <summary>
    /// 荣誉竞技场消除CD时间
    /// </summary>
    public int RefreshGloryArenaFightCD;
    /// <summary>
    /// 荣誉竞技场购买次数
    /// </summary>
    public int BuyGloryArenaFight;
    /// <summary>
    /// 联盟守护 神殿守护 金币
    /// </summary>
    public int NormalGuardianCostGold;
    /// <summary>
    /// 联盟守护 根基守护 钻石
    /// </summary>
    public int SpecialGuardianCostCrystal;
    /// <summary>
    /// 联盟最强战购买PVP次数价格
    /// </summary>
    public int GuildFinalPVPResetPrice;
    /// <summary>
    /// 购买炼狱次数
    /// </summary>
    public int BuyHellLevelChallengeCost;
    /// <summary>
    /// 大富翁购买投骰子次数
    /// </summary>
    public int BuyRichRiskDicePrice;
    /// <summary>
    /// 搜寻关卡领取宝箱花费
    /// </summary>
    public int SearchLevelFetchTreasurePrice;
    /// <summary>
    /// 搜寻关卡领取奖励进度花费
    /// </summary>
    public int SearchLevelFetchRewardPrice;
    /// <summary>
    /// 进化之路购买闯关次数
    /// </summary>
    public int BuyPuzzleLinkTimes;
    /// <summary>
    /// 寄宿系统刷新召唤兽
    /// </summary>
    public int RefreshPetStorePrice;

    public override string GetFirstKeyName()
    {
        // The key column is the purchase count index, not an item ID.
        return "Index";
    }

	public override void LoadByLine(System.Collections.Generic.Dictionary<string, string> _value, int _line)
	{
		// Runs before the column reads so that the GetInt calls below have the row's values to
		// read from.
		base.LoadByLine(_value,_line);

		// Each field reads the column with its own name, so a new price needs both a field and a
		// matching read here.
		Index = GetInt("Index");
		// Paired columns hold the amount gained and its price; BuyEnergy is the points received
		// and BuyEnergyPrice their cost.
		BuyEnergy = GetInt("BuyEnergy");
		BuyEnergyPrice = GetInt("BuyEnergyPrice");
		BuyEliteLevelChallengeCost = GetInt("BuyEliteLevelChallengeCost");
		RefreshSecretStore = GetInt("RefreshSecretStore");
		RefreshShopCrystalCost = GetInt("RefreshShopCrystalCost");
		RefreshGoldStorePrice = GetInt("RefreshGoldStorePrice");
        RefreshGuildStorePrice = GetInt("RefreshGuildStorePrice");
		BuyChallengeCrystalCost = GetInt("BuyChallengeCrystalCost");
		RefreshMagicBoxStorePrice = GetInt("RefreshMagicBoxStorePrice");
		RefreshArenaStorePrice = GetInt("RefreshArenaStorePrice");
		RefreshWorldStorePrice = GetInt("RefreshWorldStorePrice");
		RefreshArenaFightCDPrice = GetInt("RefreshArenaFightCDPrice");
		RefreshArenaFightCountPrice = GetInt("RefreshArenaFightCountPrice");
		WorldBossInstantlyRevivePrice = GetInt("WorldBossInstantlyRevivePrice");
		WorldBossInstantlyMassRevivePrice = GetInt("WorldBossInstantlyMassRevivePrice");
		WorldBossInspiringPrice = GetInt("WorldBossInspiringPrice");
		BuyLevelSweep = GetInt("BuyLevelSweep");
		// The same pairing applies here: BuySkillPoint is the amount granted and
		// BuySkillPointPrice its cost at this count.
		BuySkillPoint = GetInt("BuySkillPoint");
		BuySkillPointPrice = GetInt("BuySkillPointPrice");
		BuyOwnLimitCard = GetInt("BuyOwnLimitCard");
		BuyOwnLimitEquip = GetInt("BuyOwnLimitEquip");
		BuyOwnLimitGem = GetInt("BuyOwnLimitGem");
		BuyTdActivityPrice = GetInt("BuyTdActivityPrice");
        FateAwardRefresh = GetInt("FateAwardRefresh");
        FateDrawAward = GetInt("FateDrawAward");
        RefreshGloryArenaFightCD = GetInt("RefreshGloryArenaFightCD");
        BuyGloryArenaFight = GetInt("BuyGloryArenaFight");
        NormalGuardianCostGold = GetInt("NormalGuardianCostGold");
        SpecialGuardianCostCrystal = GetInt("SpecialGuardianCostCrystal");
        GuildFinalPVPResetPrice = GetInt("GuildFinalPVPResetPrice");
        BuyHellLevelChallengeCost = GetInt("BuyHellLevelChallengeCost");
        BuyRichRiskDicePrice = GetInt("BuyRichRiskDicePrice");
        SearchLevelFetchTreasurePrice = GetInt("SearchLevelFetchTreasurePrice");
        SearchLevelFetchRewardPrice = GetInt("SearchLevelFetchRewardPrice");
        BuyPuzzleLinkTimes = GetInt("BuyPuzzleLinkTimes");
        RefreshPetStorePrice = GetInt("RefreshPetStorePrice");
	}

    /// <summary>
    /// 获得指定次数的价格
    /// </summary>
    /// <returns>RefCrystalPrice.</returns>
    /// <param name="_index">Index.</param>
    public static RefCrystalPrice GetRefCrystalPrice(int _index)
    {
        RefCrystalPrice price = null;
        // TryGetValue leaves price null on a miss, and that null drives the fallback below.
        crystalPrice.TryGetValue(_index, out price);
        if (price == null)
        {
            // Dictionary values cannot be indexed, so they are copied into a list to reach the
            // last one.
            List<RefCrystalPrice> list = new List<RefCrystalPrice>(crystalPrice.Values);
            int count = list.Count;
            if (count > 0)
            {
                // A count beyond the table reuses the last row in enumeration order. With rows 1
                // to 10, a request for 15 gets whichever row enumerates last, which is row 10 only
                // when enumeration follows load order.
                price = list[count-1];
            }
            else
            {
                // The error is logged only when the table is empty, and null is returned then.
                Debug.LogError("RefCrystalPrice 表格找不到 key:" + _index + "    找数值策划");
            }
        }
        return price;
    }

    public static int GetMaxIndex()
    {
        // Copies the values into a list and scans every row, so the result does not depend on key
        // or enumeration order.
        List<RefCrystalPrice> list = new List<RefCrystalPrice>(crystalPrice.Values);
        // Starting at 0 means an empty table, or one with only negative indices, yields 0.
        int index = 0;
        foreach (var item in list)
        {
            // Keeps the larger value; for indices 1, 2 and 5 the running value goes 1, 2, 5, so
            // the method returns 5.
            index = (index > item.Index) ? index : item.Index;
        }
        return index;
    }
}
