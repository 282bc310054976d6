
/// <summary>
/// 返回Action结果
/// </summary>
public enum ActionResult
{
    /// <summary>
    /// NONE is 0 and OK is 1, so a defaulted result is NONE and must not be read as success.
    /// </summary>
    NONE,
    OK,
    LackResource,//资源不足
    LackItem,//缺少道具
    Error,
    CantAction,//不允许
    OtherUnknow,
};

/// <summary>
/// 添加buff 添加类型
/// </summary>
public enum AddReplaceType
{
    /// <summary>
    /// Has the same member names as Constant.AddReplaceType but is a separate type; the two do not
    /// convert without a cast.
    /// </summary>
    AddBuffer,                  // 添加buff
    ReplaceHero,                // 换 英雄
    ReplaceBuff                 // 换buff
}

public enum CardEquipInfoCode
{

}
