/// <summary>
/// Plays a window's opening animations and closes the window by itself once the longest animation
/// has finished. Initialisation collects every tweener under the prefab, except the window's own
/// alpha and scale tweens, and parks them at their start. OnOpen plays them forward and raises
/// animationTime to the largest delay plus duration. It also hooks CutDownTime to the window
/// manager's update. CutDownTime counts that time down each frame, then closes the window and
/// unhooks itself, and OnClose rewinds and disables the tweens for the next opening.
/// </summary>
public class OpenFightWindow : BaseWindowWrapper<OpenFightWindow>
{
	public float animationTime;

	private UITweener[] windowTweens;

	public OpenFightWindow()
	{
	}

	protected override void OnInitCfg()
	{
		base.OnInitCfg();
		destroy = true;
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		// Passing true also collects tweeners on inactive children.
		windowTweens = uiPrefab.GetComponentsInChildren<UITweener>(true);
		// The window's own fade and scale tweens are nulled in place rather than removed, which is
		// why every later loop skips null slots.
		System.Array.Clear(windowTweens, System.Array.IndexOf<UITweener>(windowTweens, uiWindow.tweenAlpha), 1);
		System.Array.Clear(windowTweens, System.Array.IndexOf<UITweener>(windowTweens, uiWindow.tweenScale), 1);
		for (int index = 0, count = windowTweens.Length; index != count; index++)
		{
			if (windowTweens[index] != null)
			{
				windowTweens[index].ResetToBeginning();
				windowTweens[index].enabled = false;
			}
		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		for (int index = 0, count = windowTweens.Length; index != count; index++)
		{
			if (windowTweens[index] != null)
			{
				// For example, one tween with delay 0.2 and duration 0.5 and another with delay 0
				// and duration 0.6 give 0.7 seconds.
				animationTime = UnityEngine.Mathf.Max(animationTime, windowTweens[index].delay + windowTweens[index].duration);
				windowTweens[index].PlayForward();
			}
		}
		EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(CutDownTime));
	}

	protected override void OnClose()
	{
		base.OnClose();
		for (int index = 0, count = windowTweens.Length; index != count; index++)
		{
			if (windowTweens[index] != null)
			{
				windowTweens[index].ResetToBeginning();
				windowTweens[index].enabled = false;
			}
		}
	}

	private void CutDownTime()
	{
		animationTime -= UnityEngine.Time.deltaTime;
		if (animationTime <= 0f)
		{
			DoClose();
			// The callback is removed after the close, so the countdown acts once per opening.
			EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(CutDownTime));
		}
	}
}
