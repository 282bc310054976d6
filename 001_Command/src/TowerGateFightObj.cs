/*
 * A tower gate fighter driven by TowerGateAI. After base.Injured applies each hit, it sends its
 * current and max HP as a gate HP update.
 */
using UnityEngine;

public class TowerGateFightObj : BaseFightObj {
    public TowerGateFightObj() :base()
    {

    }
    public override void Injured(AttackResultInfo _attackResultInfo, bool isCheckTrigger = true, bool CheckDamageLink = true)
    {
        base.Injured(_attackResultInfo, isCheckTrigger, CheckDamageLink);
        Send.SendMsg(SendType.UpdateGateHp,CurHP,MaxHP);
    }
    protected override void InitAI()
    {
        ai = new TowerGateAI(this);
    }
}
