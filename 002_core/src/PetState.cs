using UnityEngine;

/// <summary>
/// 卡牌状态
/// </summary>
public enum PetState
{
    /// <summary>
    /// Value 0, so a freshly defaulted pet reads as Free.
    /// </summary>
    Free,   // 空闲
    InBattle,   // 上阵
    InCard,     // 吞噬中
}
