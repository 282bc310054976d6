/*
 * Shows a head-up tip that tracks an actor in NGUI space and fades out. ShowActorNotice binds the
 * tip to an object and restarts the fade. When the fade ends, or the player returns to the city,
 * the tip hands itself back to HeadUpNoticeMgr.
 */
using UnityEngine;

/// <summary>
/// 约战提示的管理，控制层下一级别
/// </summary>
public class HeadUpNotice : FollowGameObject 
{

    private TweenAlpha tweenAlpha;
    protected override void OnAwake()
    {
        Send.RegisterMsg(SendType.ReturnCity, OnReturnCity);
        tweenAlpha = gameObject.GetComponentInChildrenFast<TweenAlpha>();
        // Cleared first so that Recycle is the only finish handler.
        tweenAlpha.onFinished.Clear();
        tweenAlpha.onFinished.Add(new EventDelegate(Recycle));
    }

    protected override void UpdateFollow()
    {
        if (followObj != null)
        {
            // Reads the followed object's current position on each update, so unlike HeadUpBlood
            // the tip moves with it.
            transform.position = UI3DWidgetManager.WorldToNgui(followObj.transform.position + offset);
            transform.localPosition += localOffset;
        }
    }

    /// <summary>
    /// 返回城镇的时候，清理所有约战的提示UI类
    /// </summary>
    /// <param name="_objs"></param>
    void OnReturnCity(params object[] _objs)
    {
        Recycle();
    }

    public void Recycle()
    {
        HeadUpNoticeMgr.Recycle(this);

    }

    protected override void OnDestroy()
    {
        Send.UnregisterMsg(SendType.ReturnCity, OnReturnCity);
        Recycle();
    }

    public void ShowActorNotice(GameObject _obj, Vector3 _offset)
    {
        followObj = _obj;
        base.name = _obj.name;
        offset = _offset;

        ResetTween();
        UpdateFollow();
    }

    /// <summary>
    /// 重新计算显示所要持续的时用
    /// </summary>
    private void ResetTween()
    {
        // The duration is reread from NoticeTime on every show, so the tip stays visible for that
        // long before Recycle fires.
        tweenAlpha.duration = PluginSingleton<GeneralDefine>.Instance.NoticeTime;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }
}
