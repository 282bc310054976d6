/*
 * A tower mob driven by TowerMobAI. Init runs the base setup, then passes the list of movement
 * positions to that AI.
 */
using UnityEngine;
using System.Collections.Generic;
public class TowerMobFightObj : MobFightObj {
    public TowerMobFightObj()
        : base() {

    }
    public void Init(int _sid,int _cardId, List<Vector3> movePostList)
    {
        base.Init(_sid, _cardId);
        (ai as TowerMobAI).SetMovePos(movePostList);
    }
    protected override void InitAI()
    {
        ai = new TowerMobAI(this);
    }
}
