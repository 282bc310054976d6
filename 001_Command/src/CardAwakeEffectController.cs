/*
 * Plays the card awakening presentation as a five-state machine ticked once per frame from Update.
 * The states run strictly in sequence: cache the UI camera, fade in the detail window's mask, show
 * the pre-awake model with an effect, reveal the post-awake model, then fade the mask out. Each
 * step ends by setting the one-shot trigger on the transition to the next state, from a tween
 * callback, a coroutine or a delayed Invoke. The preview, the cached camera, the mask and the
 * deltaTime counter are shared across states, and both card data fields must be assigned before
 * EffectShow begins.
 */
using UnityEngine;
using System.Collections;

//唤醒特效管理
public class CardAwakeEffectController : FSMBase
{
    /// <summary>
    /// Effect name passed to UINormalEffect.BeginEffect; that effect spans both the pre-awake and
    /// the post-awake model phases.
    /// </summary>
    const string AwakeEffectName = "cardAwakenEffect";
    const string AwakeCompleteEffectName = "cardAwakenEffect_1";

    protected CardAwakeEffectState state_MainCameraCulling;
    protected CardAwakeEffectState state_AwakeWindowHigh;
    protected CardAwakeEffectState state_EffectShow;
    protected CardAwakeEffectState state_AfterAwakeModelPreview;
    protected CardAwakeEffectState state_Over;

    /// <summary>
    /// The transitions form one chain, and each is fired by setting its trigger, which the
    /// transition clears again when it passes.
    /// </summary>
    protected CardAwakeEffectTransition toAwakeWindowHigh;
    protected CardAwakeEffectTransition toEffectShow;
    protected CardAwakeEffectTransition toAfterAwakeModelPreview;
    protected CardAwakeEffectTransition toOver;

    GameObject cardDetailWindowMask;

    TweenAlpha ui_TweenAlpha;

    /// <summary>
    /// Card whose model is shown first; EffectShow reads its ModelID, so it must be set before that
    /// state is entered.
    /// </summary>
    public RefCard beforeAwakeCardData;
    /// <summary>
    /// Card whose model replaces the first one in EffectShowCallBack.
    /// </summary>
    public RefCard afterAwakeCardData;

    /// <summary>
    /// These defaults are overwritten in Init from the configured millisecond values.
    /// </summary>
    public float BeforeAwakeModelHideTime = 3.5f;   //觉醒前模型隐藏时间
    public float AfterAwakeModelShowTime = 6.0f;    //觉醒后模型显示时间
    public float AfterAwakeModelHideTime = 6.0f;    //觉醒后模型隐藏时间

    CardAwakeModelPreview cardAwakePreview;

    /// <summary>
    /// Distance the UI camera is pulled back along local z while the previews show; EffectShow
    /// subtracts it and AwakeEffectFinished adds it back, so the two must stay paired.
    /// </summary>
    public static float uiCameraOffset = 450.0f;

    Transform uiCamera;

    void Awake()
    {
        Init();
    }

    void Update()
    {
        stateMachine.Tick();
    }

    public override void Init()
    {
        base.Init();
        // Configured values are in milliseconds, so 3500 becomes 3.5 seconds.
        BeforeAwakeModelHideTime = RefFactor.GetRefFactor("BeforeAwakeModelHideMillisecond").Value / 1000.0f;
        AfterAwakeModelShowTime = RefFactor.GetRefFactor("AfterAwakeModelShowMillisecond").Value / 1000.0f;
        AfterAwakeModelHideTime = RefFactor.GetRefFactor("AfterAwakeModelHideMillisecond").Value / 1000.0f;

        // States must exist before InitTransition links them, and initState is set only after
        // both.
        InitStatemachine();
        InitTransition();

        stateMachine.initState = state_MainCameraCulling;
    }

    protected virtual void InitStatemachine()
    {
        //如果要修改状态机流程 请修改这里
        state_MainCameraCulling = new CardAwakeEffectState("MainCameraCulling", stateMachine);
        state_MainCameraCulling.onEnter = MainCameraCullingEnter;
        state_MainCameraCulling.onAction = MainCameraCullingAction;
        state_MainCameraCulling.onExit = MainCameraCullingExit;

        state_AwakeWindowHigh = new CardAwakeEffectState("AwakeWindowHigh", stateMachine);
        state_AwakeWindowHigh.onEnter = AwakeWindowHighEnter;
        state_AwakeWindowHigh.onAction = AwakeWindowHighAction;
        state_AwakeWindowHigh.onExit = AwakeWindowHighExit;

        state_EffectShow = new CardAwakeEffectState("EffectShow", stateMachine);
        state_EffectShow.onEnter = EffectShowEnter;
        state_EffectShow.onAction = EffectShowAction;
        state_EffectShow.onExit = EffectShowExit;

        state_AfterAwakeModelPreview = new CardAwakeEffectState("AfterAwakeModelPreview", stateMachine);
        state_AfterAwakeModelPreview.onEnter = AfterAwakeModelPreviewEnter;
        state_AfterAwakeModelPreview.onAction = AfterAwakeModelPreviewAction;
        state_AfterAwakeModelPreview.onExit = AfterAwakeModelPreviewExit;

        state_Over = new CardAwakeEffectState("state_Over", stateMachine);
        state_Over.onEnter = OverEnter;
        state_Over.onAction = OverAction;
        state_Over.onExit = OverExit;
    }

    /// <summary>
    /// Links the states in one linear chain with no branches and no way back.
    /// </summary>
    protected virtual void InitTransition()
    {
        toAwakeWindowHigh = state_MainCameraCulling.to(state_AwakeWindowHigh);
        toEffectShow = state_AwakeWindowHigh.to(state_EffectShow);
        toAfterAwakeModelPreview = state_EffectShow.to(state_AfterAwakeModelPreview);
        toOver = state_AfterAwakeModelPreview.to(state_Over);
    }

    public void MainCameraCullingEnter(fsm.State _enter, fsm.State _Exit)
    {
        // Cached because the previews are built on this transform and it is moved back and forth
        // later; setting the trigger right away moves on to AwakeWindowHigh at the next check.
        uiCamera = UICamera.mainCamera.transform;
        toAwakeWindowHigh.trigger = true;
    }

    public void MainCameraCullingAction(fsm.State _state)
    {
    }

    public void MainCameraCullingExit(fsm.State _enter, fsm.State _Exit)
    {
    }


    public void AwakeWindowHighEnter(fsm.State _enter, fsm.State _Exit)
    {
        // The mask fades from its current alpha to 1 over 0.5 s; the handler is added as one-shot
        // and advances to EffectShow when the fade ends.
        GameObject cardDetailWindow = BaseWindowWrapper<CardDetailWindow>.instance.uiWindow.gameObject;
        cardDetailWindowMask = cardDetailWindow.GetChildControl<Transform>("Mask").gameObject;
        cardDetailWindowMask.gameObject.SetActive(true);

        ui_TweenAlpha = TweenAlpha.Begin(cardDetailWindowMask, 0.5f, 1f);
        EventDelegate.Add(ui_TweenAlpha.onFinished, UIAlphaTweenComplete, true);
    }

    public void AwakeWindowHighAction(fsm.State _state)
    {
    }

    public void AwakeWindowHighExit(fsm.State _enter, fsm.State _Exit)
    {

    }

    void UIAlphaTweenComplete()
    {
        toEffectShow.trigger = true;
    }


    /// <summary>
    /// Seconds elapsed in the current state, shared by EffectShow and AfterAwakeModelPreview; each
    /// resets it on entry.
    /// </summary>
    float deltaTime = 0;
    public void EffectShowEnter(fsm.State _enter, fsm.State _Exit)
    {
        deltaTime = 0;
        // The coroutine, not the state action, decides when EffectShow ends.
        Launch.Coroutine(EffectShow());
    }

    IEnumerator EffectShow()
    {
        RefModel model = RefModel.GetModel(beforeAwakeCardData.ModelID);

        cardAwakePreview = CardAwakeModelPreview.CreatePreview(
                                                            beforeAwakeCardData,
                                                            model.ModelPreviewSize,
                                                            uiCamera);

        // Pulls the camera back by uiCameraOffset; AwakeEffectFinished undoes this.
        uiCamera.localPosition = new Vector3(uiCamera.localPosition.x, uiCamera.localPosition.y, uiCamera.localPosition.z - uiCameraOffset);
        // The effect lasts for both timed phases, e.g. 3.5 + 6.0 = 9.5 s with the default values.
        UINormalEffect effect = UINormalEffect.BeginEffect(BaseWindowWrapper<CardDetailWindow>.instance, AwakeEffectName, BaseWindowWrapper<CardDetailWindow>.instance.uiWindow.gameObject, 0, BeforeAwakeModelHideTime + AfterAwakeModelShowTime, true);

        effect.ForceBringToFront(10000);

        // Shader mode 1 with _Factor at 0; EffectShowAction raises _Factor from here.
        cardAwakePreview.render.material.SetInt("_TwneerType", 1);
        cardAwakePreview.render.material.SetFloat("_Factor", deltaTime);
        // After BeforeAwakeModelHideTime seconds the pre-awake model is swapped out.
        yield return new WaitForSeconds(BeforeAwakeModelHideTime);
        EffectShowCallBack();
    }

    public void EffectShowAction(fsm.State _state)
    {
        deltaTime += Time.deltaTime;

        // For the first second the model stays still and _Factor stays at 0.
        if (deltaTime < 1)
        {
            return;
        }

        // Rotation is per frame, so its speed follows the frame rate; _Factor lags deltaTime by
        // one second, e.g. 0.5 at 1.5 s.
        cardAwakePreview.model.transform.Rotate(Vector3.up, -6f);

        cardAwakePreview.render.material.SetFloat("_Factor", deltaTime - 1);
    }
    public void EffectShowExit(fsm.State _enter, fsm.State _Exit)
    {
    }

    void EffectShowCallBack()
    {
        // The angles are copied before DestroyPreview so the post-awake model starts at the same
        // angle as the model it replaces.
        Vector3 localEulerAnglesOld = new Vector3(cardAwakePreview.model.transform.localEulerAngles.x,
                                                  cardAwakePreview.model.transform.localEulerAngles.y,
                                                  cardAwakePreview.model.transform.localEulerAngles.z);

        // Destroying first matters, because CreatePreview only builds a model when the component
        // on the camera holds none.
        CardAwakeModelPreview.DestroyPreview(uiCamera);

        RefModel model = RefModel.GetModel(afterAwakeCardData.ModelID);

        cardAwakePreview = CardAwakeModelPreview.CreatePreview(
                                                            afterAwakeCardData,
                                                            model.ModelPreviewSize,
                                                            uiCamera);

        cardAwakePreview.model.transform.localEulerAngles = localEulerAnglesOld;
        // Kept hidden until AfterAwakeModelPreviewAction reveals it.
        cardAwakePreview.model.SetActive(false);
        toAfterAwakeModelPreview.trigger = true;
    }
    public void AfterAwakeModelPreviewEnter(fsm.State _enter, fsm.State _Exit)
    {
        deltaTime = 0;
        // Shader mode 2 starts at factor 0 for the reveal.
        if (cardAwakePreview.render != null)
        {
            cardAwakePreview.render.material.SetInt("_TwneerType", 2);
            cardAwakePreview.render.material.SetFloat("_Factor", deltaTime);
        }
    }

    public void AfterAwakeModelPreviewAction(fsm.State _state)
    {
        deltaTime += Time.deltaTime;

        // Reveals the model once the elapsed time passes AfterAwakeModelShowTime minus
        // BeforeAwakeModelHideTime, e.g. 6.0 - 3.5 = 2.5 s; the activeSelf check keeps this from
        // repeating.
        if (deltaTime > AfterAwakeModelShowTime - BeforeAwakeModelHideTime && !cardAwakePreview.model.activeSelf)
        {
            cardAwakePreview.model.SetActive(true);
            // Invoke finds the method by name, so renaming AfterAwakePrivewComplete means changing
            // this string too.
            Invoke("AfterAwakePrivewComplete", AfterAwakeModelHideTime);
            // Restarting the clock makes _Factor ramp up from 0 once the model is visible.
            deltaTime = 0;
        }

        if (cardAwakePreview.model.activeSelf)
        {
            if (cardAwakePreview.render != null)
            {
                cardAwakePreview.render.material.SetFloat("_Factor", deltaTime);
            }
           
            cardAwakePreview.model.transform.Rotate(Vector3.up, -6f);
        }
    }

    public void AfterAwakeModelPreviewExit(fsm.State _enter, fsm.State _Exit)
    {
        // Picks the target by which half of the circle the current y angle lies in, e.g. y = 90
        // tweens toward -180 and y = 270 toward 180, over one second.
        if (cardAwakePreview.model.transform.localEulerAngles.y >= 0 && cardAwakePreview.model.transform.localEulerAngles.y < 180)
        {
            TweenEuler.Begin(cardAwakePreview.model, 1.0f, new Vector3(0, -180, 0));
        }
        else
        {
            TweenEuler.Begin(cardAwakePreview.model, 1.0f, new Vector3(0, 180, 0));
        }
    }

    void AfterAwakePrivewComplete()
    {
        toOver.trigger = true;
    }

    public void OverEnter(fsm.State _enter, fsm.State _Exit)
    {
        // Fades the mask back to 0 over one second; the one-shot handler then finishes the
        // sequence.
        ui_TweenAlpha = TweenAlpha.Begin(cardDetailWindowMask.gameObject, 1f, 0);
        EventDelegate.Add(ui_TweenAlpha.onFinished, AwakeEffectFinished, true);
    }

    public void OverAction(fsm.State _state)
    {
    }

    public void OverExit(fsm.State _enter, fsm.State _Exit)
    {
    }

    void AwakeEffectFinished()
    {
        cardDetailWindowMask.gameObject.SetActive(false);
        // Restores the camera offset applied in EffectShow.
        uiCamera.localPosition = new Vector3(uiCamera.localPosition.x, uiCamera.localPosition.y, uiCamera.localPosition.z + uiCameraOffset);

        CardAwakeModelPreview.DestroyPreview(uiCamera);
        BaseWindowWrapper<WakeUpSuccessWindow>.instance.OpenWindow(
                                            BaseWindowWrapper<CardDetailWindow>.instance.lastCard,
                                            BaseWindowWrapper<CardDetailWindow>.instance.currentCard);
        // Clears every trigger so a later run of the machine starts with no stale pending
        // transition.
        toAfterAwakeModelPreview.trigger = false;
        toAwakeWindowHigh.trigger = false;
        toEffectShow.trigger = false;
        toOver.trigger = false;
        stateMachine.Stop();
    }
}
