/*
 * Gives UI rows a base that holds their root object, an optional click trigger and an ID. It adds
 * helpers to reset handlers, set a single click handler and play effects on the root.
 * CombatViewGroup builds on it to show a card's portrait, quality, star level and health and
 * energy bars.
 */
using UnityEngine;

public class UIGroup
{
	public long sid = 0;

	public UIEventTrigger groupButton;

	public GameObject parent;

	public virtual void InitGroup(GameObject _parent)
	{
		parent = _parent;
	}

	public virtual void InitGroup(GameObject _parent, params object[] objs)
	{
		parent = _parent;
	}

	/// <summary>
	/// Resets sid and empties every event list of groupButton, so a recycled row keeps no old
	/// handlers.
	/// </summary>
	protected virtual void ClearGroup()
	{
		sid = 0;
		if (groupButton != null)
		{
			groupButton.onHoverOver.Clear();
			groupButton.onHoverOut.Clear();
			groupButton.onPress.Clear();
			groupButton.onRelease.Clear();
			groupButton.onSelect.Clear();
			groupButton.onDeselect.Clear();
			groupButton.onClick.Clear();
			groupButton.onDoubleClick.Clear();
		}
	}

	//添加唯一
	public virtual void SetOnClickCall(EventDelegate.Callback _callback, bool oneShot = false)
	{
		// Without groupButton the callback is dropped silently; clearing first leaves the new
		// callback as the only one.
		if (groupButton != null)
		{
			groupButton.onClick.Clear();
			EventDelegate.Add(groupButton.onClick, _callback, oneShot);
		}
	}

	//添加唯一
	public virtual void SetOnClickCall(EventDelegate _callback, bool oneShot = false)
	{
		if (groupButton != null)
		{
			groupButton.onClick.Clear();
			EventDelegate.Add(groupButton.onClick, _callback, oneShot);
		}
	}

	public virtual void PlayEffect(BaseWindow window, string _effectName, float _scale = 1f)
	{
		// The effect is attached to the row's root object, which StopEffect also targets.
		UIWidgetEffect _effect = UIWidgetEffect.BeginEffect(window, _effectName, parent);
		_effect.ScaleEffect(_scale);
	}

	public virtual void StopEffect()
	{
		UIWidgetEffect.StopEffect(parent);
	}
}

public class CombatViewGroup : UIGroup, CardGroupInterface
{
	public UILabelEx starLevel;
	public UIGrid gridBuff;
	public UISprite portrait;
	public UISprite quality;
	public UIProgressBar lifebar;
	public UIProgressBar energyBar;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		starLevel = _parent.GetChildControl<UILabelEx>("Lbl_StarLevel");
		// The root itself receives the click trigger, which is added only if it has none.
		groupButton = _parent.AddMissingComponent<UIEventTrigger>();
		gridBuff = _parent.GetChildControl<UIGrid>("Grid_Buff");
		quality = _parent.GetChildControl<UISprite>("Spt_Quality");
		portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
		lifebar = _parent.GetChildControl<UIProgressBar>("UIPrg_Hp");
		energyBar = _parent.GetChildControl<UIProgressBar>("UIPrg_Anger");
	}

	#region CardGroupInterface

	public virtual void SetCardGroupValue(CardInfo _card)
	{
		// A null card resets sid to 0, hides both bars and blanks the sprites; a card fills them
		// and sets both bars to full.
		sid = _card == null ? 0 : _card.sId;

		if(_card != null)
		{
			portrait.color = Color.white;
			if(starLevel!=null)
			starLevel.text = _card.starLevel.ToString();
			lifebar.gameObject.SetActive(true);
			energyBar.gameObject.SetActive(true);
			RefIcon.SetSprite(portrait, RefModel.GetModel(_card.cardData.ModelID).GetIconID());
			RefIcon.SetSprite(quality, PluginSingleton<GeneralDefine>.Instance.GetCardQualityColor(_card.quality));
			lifebar.value = 1;
			energyBar.value = 1;
		}
		else
		{
			lifebar.gameObject.SetActive(false);
			energyBar.gameObject.SetActive(false);
			RefIcon.SetSprite(portrait, string.Empty);
			RefIcon.SetSprite(quality, string.Empty);
		}
	}

	public void LifeProgress(int _cur, int _max)
	{
		// The float cast avoids integer division: 30 of 120 gives 0.25 rather than 0.
		lifebar.value = _cur / (float)_max;
	}

	public void EnergyProgress(float _cur, float _max)
	{
		energyBar.value = _cur  / _max;
	}

	public void AddBuff()
	{

	}

	public void DeleteBuff()
	{

	}

	#endregion
}
