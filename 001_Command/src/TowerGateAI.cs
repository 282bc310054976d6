/*
 * Makes a gate the target of monsters that come near it. Each Process call finds living defenders
 * that have no selectTarget and stand within twice the gate's radius, and gives them the gate as
 * their target. The per-update step does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerGateAI : BaseAI
{

    public TowerGateAI(TowerGateFightObj _obj): base(_obj)
    {
       
    }

    public override void Process()
    {
        //箭塔门不会主动寻找范围内的怪
        CheckWarningRange();
    }

    public override void ProcessEveryTime()
    {
      
    }

    /// <summary>
    /// 检测怪物位置，
    /// </summary>
    protected override void CheckWarningRange()
    {
        // Works on a copy of the defenders, so changes to defendObjList during the loop do not
        // disturb it.
        List<BaseFightObj> defendList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);

        int count = defendList.Count;
        for (int i = 0; i < count; i++)
        {
            BaseFightObj defendObj = defendList[i];
            if (defendObj == null || defendObj.IsDeath())
            {
                continue;
            }

            // Defenders that already have a selected target are left alone. Others within twice
            // the gate radius, ignoring height, get the gate; a radius of 1.5 reaches 3 units.
            if(defendObj.ai.selectTarget != null)
            {
                continue;
            }
            //当前怪物距离阵门边角的距离小箭塔直径的时候吧，门的AI设置到塔的主动设置上阵门冒泡
            if (Vector3.Distance(defendObj.position.SetY(0), obj.position.SetY(0)) <= obj.radius * 2)
            {
                ((TowerMobAI)((TowerMobFightObj)defendObj).ai).SetTarget(obj);

            }
        }
    }
}
