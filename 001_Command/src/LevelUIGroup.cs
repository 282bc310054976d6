/*
 * Shows one tower level node on a level-select map. The node displays the level number and one of
 * four states (done, unlocked, locked, failed) through which sprites are active, the label colour
 * and an effect. SetGroupValue applies a state at once. Co_SetGroupValue, run as a coroutine,
 * first plays a fly-up or fly-down effect when the state changes to done or unlocked and waits for
 * it to finish, and lstState holds the last applied state for that comparison. Only an unlocked
 * node gets a click action, which opens the prepare window chosen by the entrance type.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Level选关小组件
/// </summary>
public class LevelUIGroup : UIGroup
{
	public UISprite sptDone;                          // 底座盒子-闲置the done spt
	public UILabelEx lblLevel;                        // 关卡数量the level label
    public UISprite sptDoor;                          // 打开的门the open spt
	public UISprite sptLock;                          // 砖头石块the lock spt
	public UISprite sptLose;                          // 失败图标

    private UIPanel uiPanel = null;
    /// <summary>
    /// Holds the state last applied by SetLevelState. It starts as Lock, so a first
    /// Co_SetGroupValue to Unlock or Done animates.
    /// </summary>
    private EndlessLevelState lstState = EndlessLevelState.Lock;

	/// <summary>  所属窗口the base window */
	protected BaseWindow window = null;
    /// <summary>
    /// Picks which prepare window an unlocked node opens, and is passed on to
    /// ClimbTowerPrepareWindow.
    /// </summary>
    private TowerEntranceType entrance = TowerEntranceType.ET_Endless;

    public LevelUIGroup(BaseWindow _window, int _idx, TowerEntranceType _entrance)
    {
        this.window = _window;
        this.entrance = _entrance;
    }

	public override void InitGroup(GameObject _parent)
    {
		base.InitGroup(_parent);

		// The added trigger becomes groupButton, whose onClick SetLevelState rewires on every
		// state change.
		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        sptDone = _parent.GetChildControl<UISprite>("Spt_Done");
		lblLevel = _parent.GetChildControl<UILabelEx>("Lbl_Level");
        sptDoor = _parent.GetChildControl<UISprite>("Spt_Open");
        sptLock = _parent.GetChildControl<UISprite>("Spt_Lock");
		// The lock sprite may carry its own panel; when present, that panel is registered in the
		// window's subUIPanels.
		uiPanel = sptLock.GetComponent<UIPanel>();

        if (uiPanel != null)
        {
            window.subUIPanels.Add(uiPanel);
        }

        sptLose = _parent.GetChildControl<UISprite>("Spt_Lose");
        // ClearGroup touches every sprite, so it runs only after all of them are fetched.
        ClearGroup();
	}

    /// <summary> 清理界面 the clear group */
    protected override void ClearGroup()
    {
		base.ClearGroup();

        // A blank label, white colour, all sprites hidden and effects stopped make up the look for
        // a null level.
        lblLevel.text = string.Empty;
        lblLevel.color = Color.white;
        sptDone.gameObject.SetActive(false);
        sptDoor.gameObject.SetActive(false);
        sptLock.gameObject.SetActive(false);
        sptLose.gameObject.SetActive(false);

        ClearEffect();
    }

    public void SetGroupValue(LevelStateData _stateData)
    {
        if (_stateData == null)
        {
            ClearGroup();

            return;
        }

        lblLevel.text = string.Format(GameMessage.GetLang("$ClimbTowerInfoLevel"), _stateData.level);

        SetLevelState(_stateData);
    }

    /// <summary> 设置关卡状况 set the level state */
    public IEnumerator Co_SetGroupValue(LevelStateData _stateData)
    {
        if (_stateData == null)
        {
            ClearGroup();

            yield break;
        }

        lblLevel.text = string.Format(GameMessage.GetLang("$ClimbTowerInfoLevel"), _stateData.level);

        // There is no animation when the state is unchanged or the new state is Faild or Lock. For
        // example, Lock to Unlock plays UI_EndlessFlyDown and Unlock to Done plays
        // UI_EndlessFlyUp, and then the state is applied.
        if (lstState == _stateData.state || _stateData.state == EndlessLevelState.Faild || _stateData.state == EndlessLevelState.Lock)
        {
            SetLevelState(_stateData);
            yield break;
        }

        string effectName = string.Empty;
        if (_stateData.state == EndlessLevelState.Done)
        {
            effectName = "UI_EndlessFlyUp";
        }
        else if (_stateData.state == EndlessLevelState.Unlock)
        {
            effectName = "UI_EndlessFlyDown";
        }

        bool isFinish = false;
        // The effect plays on the door sprite, scaled to the node's x scale, and the coroutine
        // yields each frame until OnFinished sets isFinish.
        UINormalEffect effect = UINormalEffect.BeginEffect(window, effectName, sptDoor.gameObject, 0f, 1.5f, true);
        EventDelegate.Add(effect.OnFinished, () => { isFinish = true; });
		effect.ScaleEffect(this.parent.transform.localScale.x);

        while (!isFinish)
        {
            yield return null;
        }

        SetLevelState(_stateData);
    }

    private void SetLevelState(LevelStateData _stateData)
    {
        lstState = _stateData.state;

        // Old click handlers are cleared first, so only the Unlock case ends with a click action.
        if (groupButton != null)
        {
            groupButton.onClick.Clear();
        }

        switch (_stateData.state)
        {
            case EndlessLevelState.Done:
                ClearEffect();

                sptDone.gameObject.SetActive(true);
                sptDoor.gameObject.SetActive(false);
                sptLock.gameObject.SetActive(false);
                sptLose.gameObject.SetActive(false);
                lblLevel.color = Color.white;

                break;
            case EndlessLevelState.Unlock:
                ClearEffect();

                // The circle effects start on parent (Unlock) and on sptLock (Lock), the two
                // objects ClearEffect stops, so each state switch removes the previous effect.
                var upEffect = UIWidgetEffect.BeginEffect(window, "UI_EndlessCircle_1", this.parent.gameObject, true);
				upEffect.ScaleEffect(this.parent.transform.localScale.x);
                sptDoor.gameObject.SetActive(true);
                sptDone.gameObject.SetActive(false);
                sptLock.gameObject.SetActive(false);
                sptLose.gameObject.SetActive(false);
                lblLevel.color = Color.yellow;

                SetOnClickCall(delegate()
                {    
                    // Under the Endless entrance the click does nothing while EndlessLevelMgr
                    // reports a sweep in progress. Otherwise the matching prepare window opens and
                    // the entrance is stored on ClimbTowerPrepareWindow.
                    if (entrance == TowerEntranceType.ET_Endless)
                    {
                        if (PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.sweepStatus)
                        {
                            return; //正在扫荡
                        }

                        DefaultOpen.OpenEndlessPrepareWindow();
                    }
                    else
                    {
                        DefaultOpen.OpenActivityTowerPrepareWindow();
                    }

                    BaseWindowWrapper<ClimbTowerPrepareWindow>.instance.entranceType = entrance;
                }, false);

                break;
            case EndlessLevelState.Lock:
                ClearEffect();

                var lockEffect = UIWidgetEffect.BeginEffect(window, "UI_EndlessCircle_2", sptLock.gameObject, true);
				lockEffect.ScaleEffect(this.parent.transform.localScale.x);
                sptLock.gameObject.SetActive(true);
                sptDone.gameObject.SetActive(false);
                sptDoor.gameObject.SetActive(false);
                sptLose.gameObject.SetActive(false);
                lblLevel.color = Color.gray;

                break;
            case EndlessLevelState.Faild:
                ClearEffect();

                // A failed level shows the door with the lose mark over it and gets no click
                // action.
                sptDoor.gameObject.SetActive(true);
                sptLose.gameObject.SetActive(true);
                sptDone.gameObject.SetActive(false);
                sptLock.gameObject.SetActive(false);
                lblLevel.color = Color.white;

                break;
        }
    }

    public void ClearEffect()
    {
        UIWidgetEffect.StopEffect(parent.gameObject);
        UIWidgetEffect.StopEffect(sptLock.gameObject);
    }
}
