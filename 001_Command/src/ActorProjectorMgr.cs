using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 与角色关联的特效管理
/// 圈，提示，
/// </summary>
public class ActorProjectorMgr  {

     public static int targetSid;

    #region 自动锁定
    public static GameObject targetLock = null;

    public static Shader alphaShader = Shader.Find("Custom/21-Color-ZWrite"); 

    #endregion

   

    #region 角色脚下光圈

    /// <summary>
    /// 攻击者光圈容器,实现预加载
    /// </summary>
    static GameObject attackerRingPrefab = null;

    /// <summary>
    /// 防守者光圈容器,实现预加载
    /// </summary>
    static GameObject defenderRingPrefab = null;

    static GameObjectPool attackerRingList = new GameObjectPool(10);
    static GameObjectPool defenderRingList = new GameObjectPool(10);

    /// <summary>
    /// 滚动的时候脚下的灰尘特效
    /// </summary>
    static GameObject runDustPrefab = null;
    static GameObjectPool runDustList = new GameObjectPool(10);
    #endregion

    #region 引导提示

    static GameObject bossRing = null;
    static GameObject leaderRing = null;
    static GameObject warningRange = null;
    static BaseObject lastTargetObj = null;
    static GameObject pointToBoss = null;
    #endregion



    #region 金币
    static GameObject goldCoinPrefab = null;
    public static List<GameObject> goldCoinList = new List<GameObject>();

    #endregion

    #region 红蓝药
    static GameObject bloodPrefab = null;
    public static List<GameObject> bloodList = new List<GameObject>();

    static GameObject energyPrefab = null;
    public static List<GameObject> energyList = new List<GameObject>();
    #endregion

    #region 约战箭头标示

    static GameObject arrow = null;
    static HeadUpNotice arrowNotice = null;

    #endregion

    #region Shader&Material
    static Material outlineMat = null;
    static Material stoneMat = null;
    static Material iceMat = null;
    static Material lightMat = null;

    public static Material OutlineMat {
        get {
            if (outlineMat == null) {
                outlineMat = Resources.Load("Materials/OutlineSolid2") as Material;
            }
            return outlineMat;
        }
    }
    public static Material StoneMat {
        get {
            if (stoneMat == null) {
                stoneMat = Resources.Load("Materials/Stone") as Material;
            }
            return stoneMat;
        }
    }
    public static Material IceMat {
        get {
            if (iceMat == null) {
                iceMat = Resources.Load("Materials/Ice") as Material;
            }
            return iceMat;
        }
    }
    public static Material LightMat {
        get {
            if (lightMat == null) {
                lightMat = Resources.Load("Materials/OutlineGlow1") as Material;
            }
            return lightMat;
        }
    }
    #endregion

    #region 预备技能光圈
    static GameObject preCastFlash = null;
    public static GameObject PreCastFlash {
        get {
            if (preCastFlash == null) {
                preCastFlash = GameObject.Instantiate(Resources.Load("Prefab/PreCastFlash")) as GameObject;
            }
            preCastFlash.SetActive(true);
            return preCastFlash;
        }
    }
    #endregion

#region 危险范围
    public void SetOutlineColor(Color _color)
    {
        if (OutlineMat != null)
        {
            OutlineMat.SetVector("_echoGlowColor", _color);
        }
    }
    static GameObject GetWarningRange()
    {
        if (warningRange == null)
            warningRange = GameObject.Instantiate(Resources.Load("Prefab/circle")) as GameObject;
        return warningRange;
    }
    public static GameObject SetWarningRange(GameObject actor, float range)
    {
        GameObject obj = GetWarningRange();
        obj.transform.parent = actor.transform;
        obj.transform.localScale = new Vector3(range / 10f, range / 10f, range / 10f);
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }
    public static void HideWarningRange(GameObject warningRange)
    {
        if (warningRange != null)
        {
            UnityEngineExtends.Destroy(warningRange);
            warningRange = null;
        }
    }

    #endregion

    #region 自动锁定
    /// <summary>
    /// 目标锁定
    /// </summary>
    /// <returns></returns>
    static GameObject GetTargetLock()
    {
        
        if (targetLock == null)
        {
            targetLock = GameObject.Instantiate(Resources.Load("Prefab/E_Aura_Target_1")) as GameObject;
        }
        return targetLock;
    }

    public static void SetTargetLock(BaseObject actor)
    {
        float scale = actor.actorView.GetRadius() / PluginSingleton<GeneralDefine>.Instance.RingDefaultRadius;
        GameObject obj = GetTargetLock();
        obj.SetActive(true);
        ActorProjectorMgr.targetSid = actor.sid;
        obj.transform.parent = actor.gameObject.transform;
        obj.transform.localScale = new Vector3(scale, scale, scale);
        obj.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 隐藏锁定的对象
    /// </summary>
    public static void HideTargetLock()
    {
        if (targetLock != null)
        {
            targetLock.SetActive(false);
        }
    }

    #endregion

    #region 红圈,橙圈,蓝圈等

    public static GameObject GetBossRing(GameObject actor, float actorRadius)
    {
        if (bossRing == null)
        {
            bossRing = GameObject.Instantiate(Resources.Load("Prefab/E_Aura_Boss_1")) as GameObject;
        }

        bossRing.transform.parent = actor.transform;
        bossRing.transform.localPosition = new Vector3(0, 0.1f, 0);

        float scale = actorRadius / PluginSingleton<GeneralDefine>.Instance.RingDefaultRadius;
        bossRing.transform.localScale = new Vector3(scale, scale, scale);

        return bossRing;
    }

    public static void HideBossRing()
    {
        if (bossRing == null)
            return;
        bossRing.SetActive(false);
        bossRing.transform.parent = null;
    }

    public static GameObject GetLeaderRing(GameObject actor, float actorRadius)
    {
        if (leaderRing == null)
        {
            leaderRing = GameObject.Instantiate(Resources.Load("Prefab/E_Aura_Leader_1")) as GameObject;
        }

        leaderRing.transform.parent = actor.transform;
        leaderRing.transform.localPosition = new Vector3(0, 0.1f, 0);

        float scale = actorRadius / PluginSingleton<GeneralDefine>.Instance.RingDefaultRadius;
        leaderRing.transform.localScale = new Vector3(scale, scale, scale);

        return leaderRing;
    }
    public static void HideLeaderRing(GameObject ring)
    {
        leaderRing.SetActive(false);
        leaderRing.transform.parent = null;
    }
    public static GameObject GetAttackerRing(GameObject actor, float actorRadius)
    {
        if (attackerRingPrefab == null)
        {
            attackerRingPrefab = Resources.Load("Prefab/E_Aura_Teammate_1") as GameObject;
        }

        GameObject ring = attackerRingList.Require(actor, attackerRingPrefab);
        ring.transform.localPosition = new Vector3(0, 0.1f, 0);
        float scale = actorRadius / PluginSingleton<GeneralDefine>.Instance.RingDefaultRadius;
        ring.transform.localScale = new Vector3(scale, scale, scale);
        return ring;
    }
    public static void HideAttackerRing(GameObject ring)
    {
        attackerRingList.Recycle(ring);

    }

    public static GameObject GetDefenderRing(GameObject actor, float actorRadius)
    {
        if (defenderRingPrefab == null)
        {
            defenderRingPrefab = Resources.Load("Prefab/E_Aura_Mob_1") as GameObject;
        }

        GameObject ring = defenderRingList.Require(actor, defenderRingPrefab);
        ring.transform.localPosition = new Vector3(0, 0.1f, 0);
        float scale = actorRadius / PluginSingleton<GeneralDefine>.Instance.RingDefaultRadius;
        ring.transform.localScale = new Vector3(scale, scale, scale);
        return ring;
    }

    public static void HideDefenderRing(GameObject ring)
    {
        defenderRingList.Recycle(ring);
    }

    public static GameObject GetRunDust(GameObject actor)
    {
        if (runDustPrefab == null)
        {
            runDustPrefab = Resources.Load("Prefab/E_Run_Dust") as GameObject;
          
        }

        GameObject runDust = runDustList.Require(actor, runDustPrefab);
        runDust.transform.localPosition = new Vector3(0, 0.1f, 0);
        runDust.transform.localScale = new Vector3(PluginSingleton<GeneralDefine>.Instance.ModelScale, 
            PluginSingleton<GeneralDefine>.Instance.ModelScale, PluginSingleton<GeneralDefine>.Instance.ModelScale);
        return runDust;
    }

    public static void HideRunDust(GameObject _runDust)
    {
        runDustList.Recycle(_runDust);
    }

    public static void SetPointToBoss( GameObject actor, GameObject boss)
    {
        if (pointToBoss == null)
        {
            pointToBoss = (GameObject) GameObject.Instantiate(Resources.Load("Prefab/PointToBoss"));

            pointToBoss.AddComponent<PointToBoss>();
        }

        PointToBoss ptb = pointToBoss.GetComponent<PointToBoss>();
        ptb.followTarget = actor;
        ptb.pointTarget = boss;

        
        pointToBoss.SetActive(true);

        pointToBoss.transform.localScale = new Vector3(PluginSingleton<GeneralDefine>.Instance.ModelScale,
            PluginSingleton<GeneralDefine>.Instance.ModelScale, PluginSingleton<GeneralDefine>.Instance.ModelScale);

    }

    public static void HidePointToBoss()
    {
        if (pointToBoss == null)
            return;
        pointToBoss.SetActive(false);
    }

    public static void SetArrow(GameObject _actor, GameObject _target)
    {
        if (arrow == null)
        {
            arrow = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Model/Arrow"));
            arrow.AddComponent<PointToTarget>();
        }

        PointToTarget ptt = arrow.GetComponent<PointToTarget>();
        ptt.Init(_actor, _target);

        GameObject bloccArrow = arrow.transform.Find("Bone001").gameObject;
        if (bloccArrow != null)
        {
            arrowNotice = HeadUpNoticeMgr.ShowNotice(bloccArrow, PluginSingleton<GeneralDefine>.Instance.GuideHeight);
        }
    }
    public static void HideArrow()
    {
        if (arrow != null)
        {
            PointToTarget ptt = arrow.GetComponent<PointToTarget>();
            ptt.Hide();
            arrow.transform.parent = null;
        }
#if !(UNITY_IPHONE && UNITY_ANDROID)
        if (arrowNotice != null)
        {
            HeadUpNoticeMgr.Recycle(arrowNotice);
        }
#endif
    }
    #endregion

    public static void SetTargetOutLine(BaseObject baseObj)
    {
        HideLastTargetOutLine();
        baseObj.Outline(true);
        lastTargetObj = baseObj;
    }
    public static void HideLastTargetOutLine()
    {

        if (lastTargetObj != null)
        {
            lastTargetObj.Outline(false);
        }
    }
    #region  金币
    public static GameObject GetGoldCoin()
    {
        int index = goldCoinList.Count;

        for (int i = index - 1; i >= 0; i--)
        {
            GameObject item = goldCoinList[i];
            if (item == null)
            {
                goldCoinList.Remove(item);
            }
            else if (item.activeSelf == false)
            {
                item.SetActive(true);
                return item;
            }
        }

        if (goldCoinPrefab == null)
        {
            goldCoinPrefab = Resources.Load("Prefab/Model/GoldCoin") as GameObject;
        }

        GameObject gold = GameObject.Instantiate(goldCoinPrefab) as GameObject;
        goldCoinList.Add(gold);
        return gold;
    }

    public static void HideAllGoldCoin()
    {
        foreach (GameObject item in goldCoinList)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }

        goldCoinList.Clear();
    }
    #endregion

    #region 红蓝药
    public static GameObject GetBlood()
    {
        int index = bloodList.Count;

        for (int i = index - 1; i >= 0; i--)
        {
            GameObject item = bloodList[i];
            if (item == null)
            {
                bloodList.Remove(item);
            }
            else if (item.activeSelf == false)
            {
                item.SetActive(true);
                return item;
            }
        }

        if (bloodPrefab == null)
        {
            bloodPrefab = Resources.Load("Prefab/Model/Blood") as GameObject;
        }

        GameObject blood = GameObject.Instantiate(bloodPrefab) as GameObject;
        bloodList.Add(blood);
        return blood;
    }

    public static GameObject GetEnergy()
    {
        int index = energyList.Count;

        for (int i = index - 1; i >= 0; i--)
        {
            GameObject item = energyList[i];
            if (item == null)
            {
                energyList.Remove(item);
            }
            else if (item.activeSelf == false)
            {
                item.SetActive(true);
                return item;
            }
        }

        if (energyPrefab == null)
        {
            energyPrefab = Resources.Load("Prefab/Model/Energy") as GameObject;
        }

        GameObject energy = GameObject.Instantiate(energyPrefab) as GameObject;
        energyList.Add(energy);
        return energy;
    }

    public static void HideAllBlood()
    {
        foreach (GameObject item in bloodList)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }

        bloodList.Clear();

    }
    #endregion
}
