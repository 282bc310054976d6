/*
 * Drives the main-screen button for the online reward. It starts hidden and opens the online time
 * window when clicked. Between OnPreOpen and OnPreClose it is subscribed to the per-second timer.
 * Each tick reads the server switch and the reward manager to choose one of three states: hidden,
 * a countdown, or a ready-to-claim state with a spinning background and an effect.
 */
using UnityEngine;

public class OnlineRewardButtonUI
{
	private GameObject parentGO;

	private UIButton enterButton;

	private UISprite redTipSprite;

	private UILabel leftTimeLabel;

	private UILabel getLabel;

	private UINormalEffect hadRwdEffect;

	private TweenRotation tweenRotation;

	public OnlineRewardButtonUI(GameObject _parentGO)
	{
		parentGO = _parentGO;
		parentGO.SetActive(false);
		enterButton = _parentGO.GetComponent<UIButton>();
		EventDelegate.Set(enterButton.onClick, new EventDelegate.Callback(BaseWindowWrapper<OnlineTimeWindow>.Open));

		redTipSprite = _parentGO.GetChildControl<UISprite>("Spt_Tip");
		leftTimeLabel = _parentGO.GetChildControl<UILabel>("Lbl_Time");
		getLabel = _parentGO.GetChildControl<UILabel>("Lbl_Get");
		tweenRotation = _parentGO.GetChildControl<TweenRotation>("Spt_Bg");
		tweenRotation.enabled = false;
	}

	public void OnPreOpen()
	{
		Launch.TimerInSecond += UpdateInSecond;
	}

	public void PlayeMoveAnim()
	{
		UnityEngineExtends.BeginTween(enterButton.gameObject, true, true);
	}

	public void OnPreClose()
	{
		Launch.TimerInSecond -= UpdateInSecond;
	}

	void UpdateInSecond()
	{
		string onlinePackOpen = Singleton<ServerConstMgr>.Instance.GetValue(DBConstGameType._CT_ONLINE_PACKAGE_OPEN);
		// A missing value or "0" means the feature is switched off, so the button is hidden.
		if (string.IsNullOrEmpty(onlinePackOpen) || onlinePackOpen.Equals("0"))
		{
			parentGO.SetActive(false);
			return;
		}

		// A next reward id of zero or less also hides the button.
		if (Singleton<OnlineRewardMgr>.Instance.GetNextRwdId() <= 0)
		{
			parentGO.SetActive(false);
			return;
		}
		
		parentGO.SetActive(true);

		int leftSeconds = Singleton<OnlineRewardMgr>.Instance.GetRemainSeconds();
		if (leftSeconds <= 0)
		{
			leftTimeLabel.text = string.Empty;
			getLabel.gameObject.SetActive(true);
			tweenRotation.enabled = true;
			// The effect is created once and cached, so repeated ticks at zero do not stack
			// effects. The else branch stops it and clears the field when a countdown starts
			// again.
			if (null == hadRwdEffect)
			{
				hadRwdEffect = UINormalEffect.BeginEffect(MainWindow.instance, "UI_Onlinepackage", parentGO);
			}
		}
		else
		{
			redTipSprite.gameObject.SetActive(0 == leftSeconds);
			leftTimeLabel.text = TimeUtil.SecondsToTime_Twe(leftSeconds);
			getLabel.gameObject.SetActive(false);
			tweenRotation.enabled = false;
			if (null != hadRwdEffect)
			{
				UINormalEffect.StopEffect(parentGO);
				hadRwdEffect = null;
			}
		}
	}
}
