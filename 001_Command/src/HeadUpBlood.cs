/*
 * Shows a floating damage or heal number over an actor in NGUI space. HeadUpBloodMgr takes an
 * instance from its pool, calls ResetObject to anchor it, then calls ResetBloodLabe to set the
 * text, size and color and to restart its alpha, scale and position tweens. When the first alpha
 * tween finishes, or the player returns to the city, the label hands itself back to
 * HeadUpBloodMgr.
 */
using UnityEngine;

/// <summary>
/// 血量弹出NGUI的自定义组件，需要经常改动调整，打了标签的,需要明确的功能
/// 1、血量的高度管理
/// 2、血量的大小管理
/// 3、血量的颜色管理
/// 4、血量的动画和弧度
/// </summary>
public class HeadUpBlood : FollowGameObject
{
    /// <summary>
    /// World position captured in ResetObject. The label stays over the spot where the actor stood
    /// at that moment and does not track later movement.
    /// </summary>
    private Vector3 anchorPos = Vector3.zero;

    #region Private Value

    private UIBloodLabel[] bloodLabel;
    private TweenPosition[] fadePosition = null;
    public TweenPosition[] FadePosition
    {
        get
        {
            // The lookup result is cached and includes inactive children. The lookup runs again
            // while the array is null or empty, and the scale and alpha getters below follow the
            // same pattern.
            if ((fadePosition == null) || (fadePosition.Length == 0))
            {
                fadePosition = gameObject.GetComponentsInChildren<TweenPosition>(true);
            }
            return fadePosition;
        }
    }

    private TweenScale[] fadeScale = null;
    public TweenScale[] FadeScale
    {
        get
        {
            if ((fadeScale == null) || (fadeScale.Length == 0))
            {
                fadeScale = gameObject.GetComponentsInChildren<TweenScale>(true);
            }
            return fadeScale;
        }
    }

    private TweenAlpha[] fadeAlpha = null;
    public TweenAlpha[] FadeAlpha
    {
        get
        {
            if ((fadeAlpha == null) || (fadeAlpha.Length == 0))
            {
                fadeAlpha = gameObject.GetComponentsInChildren<TweenAlpha>(true);
            }
            return fadeAlpha;
        }
    }
    #endregion

    #region PublicMethod
    protected override void OnAwake()
	{
        Send.RegisterMsg(SendType.ReturnCity, OnReturnCity);

        bloodLabel = gameObject.GetComponentsInChildren<UIBloodLabel>(true);

        // OnFinish fires when the first TweenAlpha found here finishes, so that tween's duration
        // decides how long a label lives before it is recycled.
        EventDelegate.Set(FadeAlpha[0].onFinished, OnFinish);
    }
    protected override void UpdateFollow()
    {
        if (followObj != null)
        {
            // Projects the anchor plus offset into NGUI space, then adds localOffset in the
            // parent's local space.
            transform.position = UI3DWidgetManager.WorldToNgui(anchorPos + offset);
            transform.localPosition += localOffset;
        }
    }

    /// <summary>
    /// Registered in OnAwake, so returning to the city sends every live label back to the pool.
    /// </summary>
    private void OnReturnCity(params object[] _objs)
    {
        HeadUpBloodMgr.Recycle(this);
    }

    /// <summary>
    /// 重新设置HeadUpBlood中的血量NGUI
    /// </summary>
    public void ResetBloodLabe(string _damage, Vector3 _offset, LabelType _type)
    {
        // Overrides the name that ResetObject set. ResetObject must run before this method because
        // UpdateFollow below reads anchorPos.
        name = "Damage_" + _damage;
        offset = _offset;
        localOffset = Vector3.zero;
        SetText(GeneralDefine.Damage2String(_damage, _type), GetSize(_type), GetColor(_type));

        // Positions the label at once, before the tweens restart.
        UpdateFollow();
        ResetTween();
    }

    /// <summary>
    /// 设置血量依附的对象
    /// </summary>
    /// <param name="_obj"></param>
    public void ResetObject(GameObject _obj)
    {
        followObj = _obj;
        anchorPos = _obj.transform.position;
        base.name = _obj.name;
    }
    
    [ContextMenu("ReStart")]
    public void ResetTween()
    {
        // Each tween is rewound before it plays forward, so a reused label replays its whole
        // animation from the start.
        for (int i = 0; i < FadeAlpha.Length; i++)
        {
            FadeAlpha[i].ResetToBeginning();
            FadeAlpha[i].PlayForward();
        }

        for (int i = 0; i < FadeScale.Length; i++)
        {
            FadeScale[i].ResetToBeginning();
            FadeScale[i].PlayForward();
        }

        for (int i = 0; i < FadePosition.Length; i++)
        {
            FadePosition[i].ResetToBeginning();
            FadePosition[i].PlayForward();
        }
    }

    #endregion


    #region PrivateMethod    
    private int GetSize(LabelType _type)
    {
        // TEAM_DAMAGE shares SELF_DAMAGE's size. Any type without a case, such as DODGE, falls
        // back to BloodSize.
        switch (_type)
        {
            case LabelType.SELF_DAMAGE: return PluginSingleton<GeneralDefine>.Instance.BloodSize;
            case LabelType.ADD_BLOOD: return PluginSingleton<GeneralDefine>.Instance.AddBloodSize;
            case LabelType.CRIT_DAMAGE: return PluginSingleton<GeneralDefine>.Instance.CritSize;
            case LabelType.TEAM_DAMAGE: return PluginSingleton<GeneralDefine>.Instance.BloodSize;
            case LabelType.ENEMY_DAMAGE: return PluginSingleton<GeneralDefine>.Instance.EnemyBloodSize;
            default: return PluginSingleton<GeneralDefine>.Instance.BloodSize;
        }
    }

    private Color GetColor(LabelType _type)
    {
        // The color is a packed uint. DODGE, IMMUNE, IMMUNE_BUFF and any unlisted type keep this
        // default of uint.MaxValue.
        uint color = uint.MaxValue;

        switch (_type)
        {
            case LabelType.SELF_DAMAGE:
                color = 0xFFB0B0FF;
                break;
            case LabelType.ADD_BLOOD:
                color = 0xB0FFB0FF;
                break;
            case LabelType.CRIT_DAMAGE:
                color = 0xFFFF00FF;
                break;
            case LabelType.TEAM_DAMAGE:
                color = 0xB0B0FFFF;
                break;
            case LabelType.ENEMY_DAMAGE:
                color = 0xFFFFFFFF;
                break;
            case LabelType.DODGE: break;
            case LabelType.IMMUNE: break;
            case LabelType.IMMUNE_BUFF: break;
        }

        return Unity.Uint2Color(color);
    }    

    private void SetText(string _text, int _fontSize , Color _color)
    {
        // Every UIBloodLabel child gets the same text, size and color.
        for (int i = 0; i < bloodLabel.Length; i++)
        {
            bloodLabel[i].SetText(_text, _fontSize, _color);
        }
    }
   
    private void OnFinish()
    {
        HeadUpBloodMgr.Recycle(this);
    }
    #endregion



    protected override void OnDestroy()
    {
        Send.UnregisterMsg(SendType.ReturnCity, OnReturnCity);
        HeadUpBloodMgr.Recycle(this);
    }
}
