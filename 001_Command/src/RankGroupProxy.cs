/// <summary>
/// Fills one row of a damage ranking: card portrait, quality frame, level, star row, and a damage
/// bar with its label. SetData shows the card details and sets the bar to resultValue over
/// _maxValue, or blanks the row through Clear when there is no card. RefreshDamage later updates
/// the figure and the bar, but only while the row is active. Clear and RefreshDamage also rewrite
/// the GameObject's name from the damage value.
/// </summary>
public class RankGroupProxy
{
	public UnityEngine.GameObject go;

	private UISprite sptCard;

	private UISprite sptQuality;

	private UIProgressBarEx progress;

	private UILabelEx lblLv;

	private UILabelEx lblDamage;

	/// <summary>
	/// Sized from the configured maximum star level. Slot i holds child Spt_Star(i+1), looked up in
	/// the constructor.
	/// </summary>
	public UnityEngine.Transform[] starGroup = new UnityEngine.Transform[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];

	public RankGroupProxy(UnityEngine.GameObject _go)
	{
		go = _go;
		sptCard = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Prefab_OwnCard/Spt_Portrait");
		sptQuality = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Prefab_OwnCard/Spt_Quality");
		progress = UnityEngine.UnityEngineExtends.GetChildControl<UIProgressBarEx>(go, "UIPrg_AtkValue");
		lblDamage = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "UIPrg_AtkValue/Lbl_Content");
		lblLv = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Prefab_OwnCard/Lbl_Lv");
		for (int index = 0; index < starGroup.Length; index++)
		{
			starGroup[index] = UnityEngine.UnityEngineExtends.GetChildControl<UnityEngine.Transform>(go, "Prefab_OwnCard/Spt_Star/Spt_Star" + (index + 1));
		}
	}

	public void SetData(int _maxValue, DamageInfo _damageInfo)
	{
		if (_damageInfo.cardInfo == null)
		{
			Clear();
			// Clear deactivates the row, so it is switched back on here to keep an empty row
			// visible.
			go.gameObject.SetActive(true);
			return;
		}
		go.gameObject.SetActive(true);
		RefIcon.SetSprite(sptCard, _damageInfo.cardInfo.cardData.GetIconId());
		// Awakened cards use the FightAwakeIcon frame instead of the quality icon.
		RefIcon.SetSprite(sptQuality, _damageInfo.cardInfo.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(_damageInfo.cardInfo.quality));
		progress.value = (float)_damageInfo.resultValue / _maxValue;
		lblLv.text = _damageInfo.cardInfo.level.ToString();
		lblDamage.text = _damageInfo.resultValue.ToString();
		SetStar(_damageInfo.cardInfo.starLevel);
	}

	public void SetStar(int _starLevel)
	{
		// Lights the first _starLevel stars and hides the rest. Children that were not found are
		// skipped.
		for (int index = 0; index < _starLevel; index++)
		{
			if (starGroup[index] != null)
			{
				starGroup[index].gameObject.SetActive(true);
			}
		}
		for (int index = _starLevel; index < starGroup.Length; index++)
		{
			if (starGroup[index] != null)
			{
				starGroup[index].gameObject.SetActive(false);
			}
		}
	}

	public void Clear()
	{
		go.gameObject.SetActive(false);
		RefIcon.SetSprite(sptCard, string.Empty);
		RefIcon.SetSprite(sptQuality, string.Empty);
		progress.value = 0f;
		lblDamage.text = "0";
		go.name = "0";
	}

	public void RefreshDamage(int _value, float _progress)
	{
		if (!go.activeSelf)
		{
			return;
		}
		// The name gets smaller as damage grows. For example, 2500 gives 2147483647 - 2500 =
		// 2147481147.
		go.name = (int.MaxValue - _value).ToString();
		// Damage is shown in thousands with one decimal place, so 2500 becomes "2.5K".
		lblDamage.text = (_value / 1000f).ToString("F1") + "K";
		progress.value = _progress;
	}
}
