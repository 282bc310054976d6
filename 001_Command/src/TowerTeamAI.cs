/*
 * Tracks one tower slot: it shows a circle prefab scaled to the tower range, and each Process call
 * rebuilds the list of living defenders within that horizontal range. Hero AIs read
 * inRangeMobList, towerPos and towerRange from it.
 */
using UnityEngine;
using System.Collections.Generic;
using core;

/// <summary>
/// 塔防AI
/// </summary>
public class TowerTeamAI
{
    private GameObject rangeGo;

    //9格子
    public string pos = string.Empty;
    public Vector3 towerPos = Vector3.zero;
    public List<BaseFightObj> inRangeMobList = new List<BaseFightObj>();
    /// <summary>
    /// Read from GeneralDefine when the object is created.
    /// </summary>
    public float towerRange = PluginSingleton<GeneralDefine>.Instance.TDTowerRange;

    //一个格子的英雄
    public List<BaseFightObj> teamPlayerList = new List<BaseFightObj>();


    public TowerTeamAI(string _pos, Vector3 _towerPos)
    {
        pos = _pos;
        towerPos = _towerPos;
        rangeGo = UnityEngine.Object.Instantiate(Resources.Load("Prefab/circle")) as GameObject;
        rangeGo.transform.position = _towerPos;
        // The circle is scaled to a tenth of the range, so a range of 30 gives scale 3.
        rangeGo.transform.localScale = new Vector3(towerRange / 10f, towerRange / 10f, towerRange / 10f);
    }

    public void HideRangeGo()
    {
        if (rangeGo != null)
        {
            // The reference is cleared after destroying, so later calls do nothing.
            UnityEngine.UnityEngineExtends.Destroy(rangeGo);
            rangeGo = null;
        }
    }

    public void Process()
    {
        CheckInRangeMob();
    }

    private void CheckInRangeMob()
    {
        // The list is rebuilt from scratch on each call, so it holds only this call's living
        // in-range defenders.
        inRangeMobList.Clear();
        List<BaseFightObj> mobList = new List<BaseFightObj>(ObjectControlMgr.Instance.defendObjList.Values);
        for (int i = 0; i < mobList.Count; i++)
        {
            BaseFightObj _mobObj = mobList[i];
            if (_mobObj == null || _mobObj.IsDeath()) { continue; }
            if (Vector3.Distance(towerPos.SetY(0), _mobObj.position.SetY(0)) <= towerRange)
            {
                inRangeMobList.Add(_mobObj);
            }
        }
    }

    public void AddOnePlayer(BaseFightObj playerObj)
    {
        teamPlayerList.Add(playerObj);
    }
}
