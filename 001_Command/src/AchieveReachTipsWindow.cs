/*
 * Shows queued achievement-reached popups one at a time. Callers enqueue tips through
 * AddLabelTips, which opens the window if needed. An Update hooked into the window manager's
 * per-frame event takes the oldest tip every half second. ShowTip clones the hidden label
 * template, plays its tweens and an effect, then destroys the clone.
 */
using System.Collections.Generic;
using UnityEngine;

//成就条件 达成飘提示条
public class AchieveReachTipsWindow:BaseWindowWrapper<AchieveReachTipsWindow>
{
	public class Tip
	{
		public string name;
		public string desc;
		public Tip(string _name, string _desc)
		{
			name = _name;
			desc = _desc;
		}
	}

	GameObject lblfadeTip;
	float currentTime;
	List<Tip> tips = new List<Tip>();
	float intervalTime = 0.5f;
	
	protected override void OnInitCfg()
	{
		base.OnInitCfg();
		sortWindow = false;
	}
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		lblfadeTip = uiPrefab.GetChildControl<Transform>("Lbl_AchieveFinish").gameObject;
		lblfadeTip.SetActive (false);
		EventDelegate.Add(WindowManager.Instance.onUpdate, Update);
	}

	protected override void OnFiniEvent()
	{
		base.OnFiniEvent();
		EventDelegate.Remove(WindowManager.Instance.onUpdate, Update);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		Depth = 1;
	}
	protected override void OnClose()
	{
		base.OnClose();
		// Tips still waiting when the window closes are dropped.
		tips.Clear();
	}

	public void Update()
	{
		// The timer keeps falling while the queue is empty, so a tip added after a pause shows on
		// the next frame, and three tips added together appear at about 0, 0.5 and 1.0 seconds.
		currentTime -= RealTime.deltaTime;
		if (tips.Count > 0 && currentTime <= 0)
		{
			Tip tip = tips[0];
			ShowTip(tip);
			currentTime = intervalTime;
			tips.RemoveAt(0);
		}
	}
	
	void ShowTip(Tip _tip)
	{
		GameObject temp=NGUITools.AddChild(this.uiPrefab,this.lblfadeTip);
		temp.SetActive(true);
		//和参考物体保持一致
		temp.transform.localPosition = this.lblfadeTip.transform.localPosition;
		temp.ResetTween(true);
		temp.BeginTween(true,true);
		UILabel _lblAchiveMsg = temp.GetComponent<UILabelEx>();
		_lblAchiveMsg.text = _tip.desc;
		UILabel _lblAchiveName = temp.GetChildControl<UILabelEx>("Lbl_Name");
		_lblAchiveName.text = _tip.name;
		//成就完成飘浮效果
		float _maxDuration = 0;
		UITweener[] _uiTweens = temp.GetComponents<UITweener>();
		foreach (UITweener _uiTween in _uiTweens)
		{
			// The effect lasts as long as the slowest tweener: delays 0.2 and 0 with durations 1
			// and 0.8 give 1.2 seconds.
			_maxDuration = Mathf.Max(_maxDuration, _uiTween.delay + _uiTween.duration);
		}
		UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Achievement", temp, 0, _maxDuration);
		EventDelegate.Add(effect.OnFinished,()=>{
			UINormalEffect.StopEffect(temp);
			temp.Destroy();
		});
	}

	public void AddLabelTips(params Tip[] _tips)
	{
		if (null == _tips || _tips.Length <= 0) return;
		for (int i = 0; i < _tips.Length; i++)
		{
			Tip _tip = _tips[i];
			tips.Add(_tip);
		}
		if (!hasOpen)
		{
			DoOpen();
		}

	}
}
