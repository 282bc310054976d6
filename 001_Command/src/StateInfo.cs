using System;
using UnityEngine;

public struct StateInfo
{
    /// <summary>
    /// 动画名
    /// </summary>
    public string animName;
    /// <summary>
    /// 动画状态
    /// </summary>
    public fsm.AnimState animState;
    /// <summary>
    /// 状态名
    /// </summary>
    public StateName stateName;
    /// <summary>
    /// 动画跳转函数
    /// </summary>
    public Func<bool> animTransitonFunc;
}
