static public class Constant
{
	/// <summary>
    /// 添加buff 添加类型
    /// </summary>
    public enum AddReplaceType
    {
        AddBuffer,              // 添加buff
		ReplaceHero,            // 换 英雄
		ReplaceBuff             // 换buff
    }

    public enum HeroState
    {
        enIdle,
        enMove,
        enDead,
    }

    /// <summary>
    /// Member order sets the codes, counting from 0 with CardNotExist. ReinforcementStoneError and
    /// EvolvestoneError are distinct codes.
    /// </summary>
    public enum CardUseErrorCode
    {/// <summary>
        /// 没有找到卡牌 
        /// </summary>
        CardNotExist,
        /// <summary>
        /// 卡牌的状态不对
        /// </summary>
        CardState,
        /// <summary>
        /// 卡牌没有技能 
        /// </summary>
        CardSkill,
        /// <summary>
        /// 卡牌技能等级不对 
        /// </summary>
        CardSkillLevel,
        /// <summary>
        /// 物品不存在 
        /// </summary>
        ItemNotExist,
        /// <summary>
        /// 物品不足 
        /// </summary>
        ItemNotEnough,
        /// <summary>
        /// 物品错误
        /// </summary>
        ItemError,
        /// <summary>
        /// 物品等级不対
        /// </summary>
        ItemLevelNotFit,
        /// <summary>
        /// 强化石的错误
        /// </summary>
        ReinforcementStoneError,
        /// <summary>
        /// 该物品已经删除
        /// </summary>
        ItemRemoved,
        /// <summary>
        /// 强化石错误
        /// </summary>
        EvolvestoneError,
        /// <summary>
        /// 卡牌达到等级上限
        /// </summary>
        CardLevelLimit,
        /// <summary>
        /// 经验值不足
        /// </summary>
        ExpNotEnough,
    }

    public enum CardAddType
    {
        /// <summary>
        /// 上限 
        /// </summary>
        Limit,
        /// <summary>
        /// 吞噬
        /// </summary>
        Erosion,
        /// <summary>
        /// 人员转生
        /// </summary>
        Rebirth
    }
    /// <summary>
    /// 装备/卡牌动态条件类型， 对应DynamicConditionInfo.cs 
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// 卡牌名字
        /// </summary>
        CARDNAME = 1,
        /// <summary>
        /// 卡牌类型
        /// </summary>
        CARDCLASS,
        /// <summary>
        /// 怪物属性
        /// </summary>
        CARDTYPE,
        /// <summary>
        /// 潜能
        /// </summary>
        MINLEVEL,
        /// <summary>
        /// 卡牌拥有某种技能
        /// </summary>
        CARDSKILL,
    }
    /// <summary>
    /// 通用的错误, 交给下面的模块去实现
    /// </summary>
    public enum ErrorCommonCode
    {
        /// <summary>
        /// 玩家的金币不够 
        /// </summary>
        GoldNotEnough,
        /// <summary>
        /// 该玩家的物品不够 
        /// </summary>
        ItemNotEnough,
        /// <summary>
        /// 没有找到卡牌 
        /// </summary>
        CardNotExist,
        /// <summary>
        /// 卡牌剥离错误
        /// </summary>
        CardRemoveError
    }
    /// <summary>
    /// Success is pinned to 0, so any nonzero code is a failure and a defaulted value reads as
    /// success.
    /// </summary>
    public enum CardMergeInfoCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        RuleError,                /* 规则错误 */
        /// <summary>
        /// 条件错误
        /// </summary>
        ConditionError,
        /// <summary>
        /// 材料错误
        /// </summary>
        MaterialError,
        /// <summary>
        /// 卡牌没找到
        /// </summary>
        CardNotFind,
        /// <summary>
        /// 卡牌状态错误
        /// </summary>
        CardStateError, /* 不在队伍中 */
        /// <summary>
        /// 等级不足
        /// </summary>
        LvNotEnough,
        /// <summary>
        /// 物品没找到
        /// </summary>
        ItemNotFind,
        /// <summary>
        /// 钱不够 
        /// </summary>
        MoneyNotEnough,
    };

    /// <summary>
    /// 产生卡牌，产生装备
    /// </summary>
    public enum ApplyErrorCode
    {
        /// <summary>
        /// 玩家不存在
        /// </summary>
        PlayerNotExist ,
        /// <summary>
        /// 卡牌不存在
        /// </summary>
        CardNotExist,
        /// <summary>
        /// 卡牌的状态不对
        /// </summary>
        CardState,
        
        /// <summary>物品不存在 </summary>
        ItemNotExist,
        /// <summary>物品不足 </summary>
        ItemNotEnough,
        /// <summary>物品错误 </summary>
        ItemError,

        /// <summary>
        /// 装备未找到
        /// </summary>
        EquipNotExist,
        /// <summary>
        /// 卡牌的部位不对
        /// </summary>
        EquipSubPosNotExist,
        /// <summary>
        /// 卡牌装备在英雄身上
        /// </summary>
        EquiOnHero,
        /// <summary>物品等级不対 </summary>
        ItemLevelNotFit,
        /// <summary>强化石的错误 </summary>
        ReinforcementStoneError,
    }
    /// <summary>
    /// Success is 3, not 0; PlayerError is 0. A defaulted UseErrorCode therefore reads as
    /// PlayerError, and success checks must compare against Success by name.
    /// </summary>
    public enum UseErrorCode
    {
        /// <summary>
        /// 玩家的数据不对
        /// </summary>
        PlayerError,      // 玩家数据不正确
        /// <summary>
        /// 物品条件错误
        /// </summary>
        ErrorLinkItemById,        // 连入的物品条件错误
        /// <summary>
        /// 强化石错误
        /// </summary>
        EvolvestoneError,         // 强化石错误
        /// <summary>
        /// 成功
        /// </summary>
        Success,                  // 成功
        /// <summary>
        /// 没找到物品
        /// </summary>
        ItemNoExist,              // 物品不存在
        /// <summary>
        /// 物品已经上限满了
        /// </summary>
        ItemLimit,                // 达到上限
        /// <summary>
        /// 条件错误
        /// </summary>
        ConditionError,
        /// <summary>
        /// 钱不够
        /// </summary>
        MoneyNotEnough,
        
        /// <summary>
        /// HeroIsFull and HeroIdError continue after MoneyNotEnough as 8 and 9.
        /// </summary>
        HeroIsFull,

        HeroIdError,

    }

    /// <summary>
    /// Success is 0, so a defaulted result reads as success.
    /// </summary>
    public enum ExchangeResultCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Error,
    };
}
