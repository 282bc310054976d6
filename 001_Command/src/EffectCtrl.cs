/*
 * Hides its object once stopTime seconds of active time pass. The timer restarts on each enable
 * and pauses while a current dungeon has not started, and a negative stopTime turns the auto-hide
 * off.
 */
using UnityEngine;

public class EffectCtrl : MonoBehaviour {

    float curTime = 0;
    public float stopTime = 5f;

    void OnEnable()
    {
        curTime = 0;
    }

    void Update()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && !Singleton<DungeonMgr>.Instance.CurDungeon.IsStart())
            return;

        if (stopTime < 0)
            return;

        curTime += Time.deltaTime;

        if (curTime >= stopTime)
            StopEffect();
    }

    void StopEffect()
    {
        gameObject.SetActive(false);
    }

}
