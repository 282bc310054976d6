using UnityEngine;

/// <summary>
/// 卡牌book接口
/// </summary>
public interface CardGroupInterface
{
    /// <summary>
    /// 设置卡牌组ui显示
    /// </summary>
    void SetCardGroupValue(CardInfo _card);
}
