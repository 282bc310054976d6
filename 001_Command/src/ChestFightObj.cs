/*
 * Monster for the treasure-chest stage that turns damage taken into gold. InitGoldInfo must set
 * the damage-per-coin and coin value before the first hit. Each Injured call adds the hit to the
 * dungeon score and to a running total. Once that total exceeds the threshold, the whole coins are
 * shown and the remainder is carried over.
 */
using System;
using UnityEngine;

/// <summary>
/// 在宝箱关卡内建立的怪物对象
/// </summary>
public class ChestFightObj : MobFightObj
{
    //累计伤害
    private int curDamage;
    //规定达到该计算金币的伤害值
    private int oneGoldNeedHp;
    //对应金币数值
    private int oneGoldValue;

    public ChestFightObj() : base()
    {
    }

    public void InitGoldInfo(int _needHp, int _goldValue)
    {
        oneGoldNeedHp = _needHp;
        oneGoldValue = _goldValue;
    }

    public override void Injured(AttackResultInfo _attackResultInfo, bool isCheckTrigger = true, bool CheckDamageLink = true)
    {
        base.Injured(_attackResultInfo, isCheckTrigger, CheckDamageLink);
        curDamage += _attackResultInfo.resultValue;
        //累计总伤害到金币秘境的个人Score中
        ((TrailExpDungeon)(Singleton<DungeonMgr>.Instance.CurDungeon)).Score += _attackResultInfo.resultValue;
        if (curDamage > oneGoldNeedHp)
        {
            // E.g. need 100 and a total of 250 gives two coins with 50 carried over. A total of
            // exactly 100 waits for the next hit.
            int goldNum = curDamage / oneGoldNeedHp;
            Action action = () => { Send.SendMsg(SendType.BattleGetGold, oneGoldValue); };
            Send.SendMsg(SendType.ShowGoldCoin, sid, goldNum, position, action);
            curDamage -= goldNum * oneGoldNeedHp;
        }
    }
}
