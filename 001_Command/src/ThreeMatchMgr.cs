using UnityEngine;

/// <summary>
/// 三消的基础管理器
/// </summary>
public class ThreeMatchMgr : PluginSingleton<ThreeMatchMgr>
{

}
