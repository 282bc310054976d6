/*
 * Each frame runs the OnTest hook, then ignores input during multi-touch or while StageMgr is
 * loading, and otherwise hands input handling to ThreeMatchGemMgr.
 */
using UnityEngine;

/// <summary>
/// 三消的输入监听
/// </summary>
public class ThreeMatchInputListener : MonoBehaviour
{
    protected void Start()
    {
      
    }

    void Update()
    {
     
        OnTest();

        //有多个触控直接返回
        if (Input.touchCount > 1) return;

        //当前在场景过渡中直接返回
        if (Singleton<StageMgr>.Instance.isLoading) return;

        PluginSingleton<ThreeMatchGemMgr>.Instance.InputListener();
    }

    /// <summary>
    /// 测试
    /// </summary>
    protected virtual void OnTest()
    {
      
    }
}
