/*
 * Sits on the root of each window prefab and holds its inspector settings: group, modal and
 * close-on-blur children, open and close animation masks, start offset, per-aspect scale and open
 * sound. It also owns the three tweeners that BaseWindow plays. Their curves and default values
 * are copied from one shared template object, which the first window to initialise loads from
 * Resources.
 */
using UnityEngine;
using System;

//最外层的UIPanel的挂载组件，用于初始化UI数据
public class BaseWindowInfo : MonoBehaviour
{
    public WindowGroupType groupType = WindowGroupType.WindowGroupType_Normal;
    public bool useFakeBg = true;
    public bool closeOnBlur = false;
    public bool hasModal = true;


    public GameObject tempCloseOnBlurPrefab;
    public GameObject tempModalMaskPrefab;

    /// <summary>
    /// Default mask 1 selects only the alpha tween, since GradualChange is index 0 of
    /// BaseWindow.animationType.
    /// </summary>
    public int openAnimTypeMask = 1 << (Array.IndexOf(BaseWindow.animationType, BaseWindow.animationType[0]));
    public int closeAnimTypeMask = 1 << (Array.IndexOf(BaseWindow.animationType, BaseWindow.animationType[0]));

    public Vector3 offsetPosition = Vector3.zero;
    
    public bool useMultiRatio = false;
    [SerializeField]
    private float ratio_16_9 = 1.0f;
    [SerializeField]
    private float ratio_16_10 = 0.9f;
    [SerializeField]
    private float ratio_3_2 = 0.85f;
    [SerializeField]
    private float ratio_4_3 = 0.8f;

    public string openSound = string.Empty;
    private static GameObject animPrefab = null;
    private bool isInited = false;

    public static TweenAlpha tmp_Alpha;
    public static TweenScale tmp_Scale;
    public static TweenPosition tmp_Pos;

    public static float alpha_Duration_Im;
    public static float scale_Duration_Im;

    [NonSerialized]
    public TweenAlpha tweenAlpha;
    [NonSerialized]
    public TweenScale tweenScale;
    [NonSerialized]
    public TweenPosition tweenPositon;

    
    /// <summary>
    /// Always 1 unless useMultiRatio is set; otherwise it is picked by aspect ratio, with unknown
    /// ratios using the 16:9 value. With defaults on a 4:3 screen it is 0.8, used as the scale
    /// tween target and the window's final scale.
    /// </summary>
    public float Ratio
    {
        get
        {
            if (useMultiRatio)
            {
                switch (UICameraAdjustor.Resolution)
                {
                    case UICameraAdjustor.ResolutionRatio._16_9:
                        return ratio_16_9;
                    case UICameraAdjustor.ResolutionRatio._16_10:
                        return ratio_16_10;
                    case UICameraAdjustor.ResolutionRatio._3_2:
                        return ratio_3_2;
                    case UICameraAdjustor.ResolutionRatio._4_3:
                        return ratio_4_3;
                    default:
                        return ratio_16_9;
                }

            }
            else
            {
                return 1;
            }
        }
    }

    void InitAnimTmp()
    {
        GameObject originalAnim = Resources.Load("UIPrefab/Animation/UI_Anima") as GameObject;
        animPrefab = GameObject.Instantiate(originalAnim) as GameObject;
        animPrefab.name = "UI_Anima";
        // Kept across scene loads and held in a static, so it is created once and every later
        // window reuses it.
        DontDestroyOnLoad(animPrefab);
        tmp_Alpha = animPrefab.GetComponent<TweenAlpha>();
        tmp_Scale = animPrefab.GetComponent<TweenScale>();
        tmp_Pos = animPrefab.GetComponent<TweenPosition>();

        if (tmp_Alpha == null || tmp_Scale == null || tmp_Pos == null)
        {
            Debug.LogError("InitAnimTmp Failed");
        }
    }

    public void InitAnim()
    {
        // Guarded per component so the three tweeners are added and configured once per loaded
        // instance.
        if (isInited)
        {
            return;
        }
        isInited = true;

        if (null == animPrefab)
        {
            InitAnimTmp();
        }

        tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(gameObject);
        tweenAlpha.animationCurve = tmp_Alpha.animationCurve;
        // A zero factor and disabled state keep each tweener from playing until BaseWindow calls
        // Play.
        tweenAlpha.tweenFactor = 0;
        tweenAlpha.enabled = false;

        tweenScale = NGUITools.AddMissingComponent<TweenScale>(gameObject);
        tweenScale.animationCurve = tmp_Scale.animationCurve;
        tweenScale.tweenFactor = 0;
        tweenScale.enabled = false;

        tweenPositon = NGUITools.AddMissingComponent<TweenPosition>(gameObject);
        tweenPositon.animationCurve = tmp_Pos.animationCurve;
        tweenPositon.tweenFactor = 0;
        tweenPositon.enabled = false;

        InitAnimData();
    }

    public void InitAnimData()
    {
        tweenAlpha.from = tmp_Alpha.from;
        tweenAlpha.to = tmp_Alpha.to;
        tweenAlpha.duration = tmp_Alpha.duration;

        tweenScale.from = tmp_Scale.from;
        // Rerun before every open and close, so the scale target follows Ratio at that moment.
        tweenScale.to = new Vector3(Ratio, Ratio, Ratio);
        tweenScale.duration = tmp_Scale.duration;

        tweenPositon.duration = tmp_Pos.duration;
        // Opening moves from offsetPosition to the origin; closing plays this in reverse, back out
        // to the offset.
        tweenPositon.from = offsetPosition;
        tweenPositon.to = Vector3.zero;
    }
}
