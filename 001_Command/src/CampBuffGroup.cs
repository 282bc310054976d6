/*
 * Shows one camp buff row. InitGroup finds the child widgets by path once, then SetGroupValue
 * fills in the icon, name, level, description and unlock progress from a RefCampSkill, and calls
 * ClearGroup instead when the data is null.
 */
using UnityEngine;

/// <summary>
/// Camp buff group.
/// </summary>
public class CampBuffGroup : UIGroup
{
	// 头像
	public UISprite sptPortrait = null;
	// 名字
	public UILabelEx lblBuffName = null;
	// 等级
	public UILabelEx lblBuffLvl = null;
	// 进度条
	public UIProgressBarEx progressBar = null;
	// 进度文本
	public UILabelEx lblProgress = null;
	// 描述
	public UILabelEx lblDesc = null;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

		sptPortrait = _parent.GetChildControl<UISprite>("Spt_Icon");
		lblBuffName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
		lblBuffLvl = _parent.GetChildControl<UILabelEx>("Lbl_Level");
		progressBar = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Level");
		lblProgress = _parent.GetChildControl<UILabelEx>("UIPrg_Level/Lbl_Content");
		lblDesc = _parent.GetChildControl<UILabelEx>("Lbl_Explain");
	}

	protected override void ClearGroup()
	{
		base.ClearGroup();

		// Only the portrait is reset on top of the base clearing; the labels keep their old text.
		sptPortrait.SetSprite(string.Empty);
	}

	// 设置数据
	public void SetGroupValue(RefCampSkill _bufData)
	{
		if (_bufData == null)
		{
			ClearGroup();
			return;
		}

		// Level 0 shows a localized not-activated message in place of the skill description.
		if (_bufData.BuffLevel == 0)
		{
			lblDesc.text = GameMessage.GetLang("CampBuffUnActivated");
		}
		else
		{
			lblDesc.text = _bufData.GetDesc();
		}

		sptPortrait.SetSprite(_bufData.GetIconId());
		lblBuffName.text = _bufData.GetName();
		lblBuffLvl.text = string.Format("LV{0}", _bufData.BuffLevel);

		int curCount = 0;
		// TryGetValue leaves curCount at 0 when the camp has no entry; e.g. 3 unlocks out of 10
		// gives a bar value of 0.3 and the text "3/10".
		PluginSingleton<CardManualMgr>.Instance.campCardUnlocks.TryGetValue(_bufData.Camp, out curCount);
		int maxCount = _bufData.ObtainedCount;
		progressBar.value = (float)curCount / maxCount;
		lblProgress.text = string.Format("{0}/{1}", curCount, maxCount);
	}

	public void Show(bool _show)
	{
		parent.gameObject.SetActive(_show);
	}
}
