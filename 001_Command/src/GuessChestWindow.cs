/*
 * Runs a pick-one-of-three chest reveal. OnPreOpen builds one ChestGroup per chest widget. Each
 * chest's opening animation freezes at a pause point and only then accepts a click. SelectChest
 * resumes that chest, puts the obtained reward in its item and locks out every other click. The
 * chest's effect callback then plays a second effect, and when it finishes OtherChestEffect shows
 * the reward card and reveals the remaining rewards on the other chests. OpenGuessChest must
 * supply valid data before DoOpen. OnPreClose tears the groups down so the next open starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuessChestWindow : BaseWindowWrapper<GuessChestWindow> 
{
    public class ChestGroup
    {
        public UIEventTrigger selectEvent;
        public GameObject chest;
        public ControlChests chestAnim;
        public ItemGroup item;
        public TweenPosition tween;

        /// <summary>
        /// _go is the clickable chest widget and _effect the chest effect object. The reward item
        /// is built under _go, and PauseAnimation is hooked as a one-shot callback on the
        /// animation's pause point.
        /// </summary>
        public ChestGroup(GameObject _go, GameObject _effect)
        {
            selectEvent = _go.AddMissingComponent<UIEventTrigger>();
            chest = _effect;
            chestAnim = _effect.GetComponentInChildrenFast<Animation>().AddMissingComponent<ControlChests>();
            EventDelegate.Add(chestAnim.pauseCall, PauseAnimation, true);

            item = new ItemGroup();
            item.InitGroup(NGUITools.AddChild(_go, Singleton<CommonControlMgr>.Instance.PrefabItem));
            item.UseItemTips(UIWidget.Pivot.Top);

            // Both tweens play over 0.5 s after a 0.25 s delay, ignoring time scale. The item
            // rises 150 units and fades from alpha 0 to 1. BeginTween later plays them, and
            // OtherChestEffect lowers the rise to 40 for the unchosen chests.
            tween = TweenPosition.Begin(item.parent, 0.5f, new Vector3(0, 150.0f, 0));
            TweenAlpha alpha = TweenAlpha.Begin(item.parent, 0.5f, 1);
            tween.delay = alpha.delay = 0.25f;
            tween.ignoreTimeScale = alpha.ignoreTimeScale = true;
            alpha.from = 0.0f;
            item.parent.ResetTween();
        }

        private void PauseAnimation()
        {
            // Speed 0 freezes the chest at the pause point. The click handler is added one-shot
            // and only here, so a chest cannot be picked before its animation reaches this point.
            Unity.ChangeObjectAnimSpeed(chest, 0);
            EventDelegate.Add(selectEvent.onClick, delegate 
            {
                BaseWindowWrapper<GuessChestWindow>.instance.SelectChest(this);
            }, true);
        }

        public void BeginEffect()
        {
            // The window's OtherChestEffect runs once, when this second effect finishes.
            UINormalEffect effect = UINormalEffect.BeginEffect(BaseWindowWrapper<GuessChestWindow>.instance, "UI_ChestsEffect_2", item.parent, 0, 1, false);
            EventDelegate.Add(effect.OnFinished, BaseWindowWrapper<GuessChestWindow>.instance.OtherChestEffect, true);
        }

        public void SelectChest()
        {
            // Defers BeginEffect until the chest animation fires its effect callback, so the
            // second effect waits for the resumed opening to reach that point.
            EventDelegate.Add(chestAnim.effectCall, BeginEffect, true);
        }
    }

    /// <summary>
    /// Chests are kept in the order GuessChest1, GuessChest2, GuessChest3. OtherChestEffect hands
    /// out otherRewards in this order.
    /// </summary>
    private List<ChestGroup> chestList = new List<ChestGroup>();
    private UIButton buttonConfirm;

    /// <summary>
    /// Set by SelectChest and read by OtherChestEffect, which needs it to skip the chosen chest.
    /// </summary>
    private ChestGroup selectChest;
    private GuessChestData guessData;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonConfirm   = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");

        // 确认按钮
        EventDelegate.Set(buttonConfirm.onClick, delegate 
        {
            DoClose();
            BaseWindowWrapper<ArenaResultWindow>.instance.isEscape = true;
        });

        subUIPanels.Add(uiPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Groups are rebuilt on every open. OnPreClose destroys their item objects and triggers
        // and clears the list, so reopening does not duplicate them.
        AddChestGroup("GuessChest1");
        AddChestGroup("GuessChest2");
        AddChestGroup("GuessChest3");
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        for(int i = 0; i < chestList.Count; i++)
        {
            chestList[i].item.parent.Destroy();
            chestList[i].selectEvent.Destroy();
        }
        chestList.Clear();
    }

    private void AddChestGroup (string _wigetName)
    {
        GameObject obj      = uiPrefab.GetChildControl<Transform>(_wigetName).gameObject;
        GameObject chest    = UIWidgetEffect.BeginEffect(this, "UI_ChestsEffect_1", obj.gameObject).gameObject;
        chestList.Add(new ChestGroup(obj, chest));
    }

    private void SelectChest(ChestGroup _chest)
    {
        selectChest = _chest;
        Unity.ChangeObjectAnimSpeed(_chest.chest, 1);
        // Resuming at speed 1 lets the frozen animation continue toward its effect callback.
        _chest.item.SetGroupValue(guessData.obtainReward, false);
        _chest.item.parent.BeginTween();

        _chest.SelectChest();
        buttonConfirm.gameObject.SetActive(true);

        // Clearing every onClick, the chosen one included, makes the first click final. Later
        // clicks on any chest do nothing.
        for(int i = 0; i < chestList.Count; i++)
        {
            chestList[i].selectEvent.onClick.Clear();
        }
    }

    /// <summary>
    /// count walks otherRewards while skipping the chosen chest. If the second chest was picked,
    /// chest 1 gets otherRewards[0] and chest 3 gets otherRewards[1]. OpenGuessChest requires at
    /// least two entries.
    /// </summary>
    private void OtherChestEffect()
    {
        // 展示翻卡
        BaseWindowWrapper<RareCardViewWindow>.instance.OpenRareCardView(new List<RewardStruct>(){selectChest.item.itemData});

        // 播放后面两个散开的效果
        int count = 0;
        for(int i = 0; i < chestList.Count; i++)
        {
            if(chestList[i] != selectChest)
            {
                chestList[i].item.SetGroupValue(guessData.otherRewards[count], false);
                chestList[i].tween.to = new Vector3(0f, 40f, 0f);
                chestList[i].item.parent.BeginTween();
                Unity.ChangeObjectAnimSpeed(chestList[i].chest, 1);
                ++count;
            }
        }
        
    }

    // 开启窗口
    public void OpenGuessChest(GuessChestData _data)
    {
        // Nothing opens unless there is an obtained reward and at least two other rewards for the
        // two unchosen chests.
        if(_data.obtainReward == null || _data.otherRewards.Count < 2)
        {
            return;
        }

        // Confirm stays hidden until SelectChest shows it, so the window cannot be dismissed
        // before a pick.
        buttonConfirm.gameObject.SetActive(false);
        guessData = _data;
        DoOpen();
    }
}
