/*
 * Holds a card with its level and experience before and after settlement.
 */
using UnityEngine;

/// <summary>
///角色结算信息
/// </summary>
public struct ResultRoleInfo
{
    public CardInfo cardInfo;
    public int oldLv;
    public int curLv;
    public int oldExp;
    public int curExp;
}
