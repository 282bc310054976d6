/*
 * Grid cells for the card and equipment manuals. UIManualGroup finds the shared widgets and
 * provides helpers for clearing, stars and cut sprites. The card and equipment subclasses fill
 * these widgets from manual data. For unowned entries that have chips they show chip progress with
 * cut sprites, and otherwise a normal locked or owned view. UIEquipFateGroup shows a card in an
 * equipment's fate list and opens the card detail when clicked.
 */
using UnityEngine;
using System;

/// <summary>
/// 单个控件封装
/// 附带图鉴物品共有功能
/// </summary>
public class UIManualGroup : UIGroup
{
	// 显示卡牌半身像
	public UISprite portraitSprite = null;
	// 锁定图标
	public UISprite lockMask = null;
	public UISprite sptBg = null;
	// 品质
	public UISprite quality = null;
	// 显示碎片进度
	public UIProgressBarEx uiBar = null;
	// 碎片进度文本
	public UILabelEx lblProgress = null;
	// 新卡提示
	public GameObject newCardTag = null;
	// 合成标记
	public GameObject mergeTag = null;
	// 星级
	public Transform[] starGroup = new Transform[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
	// 套装标志
	public UISprite sptSuitTag = null;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

		portraitSprite = _parent.GetChildControl<UISprite>("Spt_HeadPicture");
		lockMask = _parent.GetChildControl<UISprite>("Spt_Gray");
		sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
		quality = _parent.GetChildControl<UISprite>("Spt_Quality");
		// There is one slot per possible star level, found as Spt_Star/Spt_Star1 and upward; a
		// missing child leaves a null slot, which SetStar skips.
		for (int i = 0; i < starGroup.Length; i++)
		{
			starGroup[i] = _parent.GetChildControl<Transform>("Spt_Star/Spt_Star" + (i + 1));
		}

		newCardTag = _parent.GetChildControl<UISprite>("Spt_Sign_New").gameObject;
		uiBar = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Collect");
		lblProgress = _parent.GetChildControl<UILabelEx>("UIPrg_Collect/Lbl_Content");
		mergeTag = _parent.GetChildControl<UISprite>("Spt_Sign_Merge").gameObject;
		sptSuitTag = _parent.GetChildControl<UISprite>("Spt_Suit");

		// The suit tag may be missing from the prefab, so it is null-checked here and in
		// ClearGroup.
		if (sptSuitTag != null)
		{
			sptSuitTag.gameObject.SetActive(false);
		}
	}

	// 清理界面
	protected override void ClearGroup()
	{
		base.ClearGroup();

		portraitSprite.SetSprite(string.Empty);
		lockMask.gameObject.SetActive(false);
		SetStar(0);
		newCardTag.SetActive(false);
		uiBar.gameObject.SetActive(false);
		mergeTag.SetActive(false);
		if (sptSuitTag != null)
		{
			sptSuitTag.gameObject.SetActive(false);
		}
	}

	// 显示界面状态
	public void Show(bool _show)
	{
		parent.SetActive(_show);
	}

	// 设置新卡片显示
	public void SetNewTag(bool _show)
	{
		newCardTag.SetActive(_show);
	}

	// 显示裁切的图片
	protected virtual void OnShowCutSprite(bool _cut)
	{
		// Cut mode switches the portrait, lock mask and background together between sliced and the
		// other sprite type.
		portraitSprite.type = _cut ? (UIBasicSprite.Type)6 : UIBasicSprite.Type.Sliced;
		lockMask.type = _cut ? (UIBasicSprite.Type)6 : UIBasicSprite.Type.Sliced;
		sptBg.type = _cut ? (UIBasicSprite.Type)6 : UIBasicSprite.Type.Sliced;
	}

	// 设置星级
	public void SetStar(int _starLevel)
	{
		// Stars below _starLevel are shown and the rest hidden; e.g. level 3 of 5 shows slots 0 to
		// 2.
		for (int i = 0; i < _starLevel; i++)
		{
			if (starGroup[i] != null)
			{
				starGroup[i].gameObject.SetActive(true);
			}
		}
		for (int j = _starLevel; j < starGroup.Length; j++)
		{
			if (starGroup[j] != null)
			{
				starGroup[j].gameObject.SetActive(false);
			}
		}
	}
}

/// <summary>
/// 卡牌组封装
/// </summary>
public class UIManualCardGroup : UIManualGroup
{
	public CardManualData cardData = null;

	public virtual void SetCardGroupValue(CardManualData _data, bool alreadyHas = false)
	{
		// Clearing first means a null _data leaves an empty cell, while the previous cardData
		// stays assigned.
		ClearGroup();

		if (_data == null)
		{
			return;
		}
		cardData = _data;
		sid = _data.refCard.ID;
		// Element 1 of StarLevel is used as the star count only when the list has at least two
		// entries.
		if (_data.refCard.StarLevel.Count > 1)
		{
			SetStar(_data.refCard.StarLevel[1]);
		}
		portraitSprite.SetSprite(_data.refCard.ModelID.GetModel().GetIconID());

		int tmChipCount = PluginSingleton<ItemMgr>.Instance.GetCardChipCount(_data.refCardChip == null ? 0 : _data.refCardChip.ID);
		// 碎片进度显示
		uiBar.gameObject.SetActive(!alreadyHas && _data.HasCardChip && !_data.CanMergr(tmChipCount) && _data.CurChipCount(tmChipCount) > 0);

		// Unowned cards with chips use cut sprites. They show the merge tag when they can merge
		// and the lock mask otherwise, and take their quality frame from the chip item.
		if (!alreadyHas && _data.HasCardChip)
		{
			OnShowCutSprite(true);
			mergeTag.gameObject.SetActive(_data.CanMergr(tmChipCount));
			lockMask.gameObject.SetActive(!_data.CanMergr(tmChipCount));
			uiBar.value = _data.Percent(tmChipCount);
			// The bar is made invisible when the fraction is 0.001 or less, e.g. with nothing
			// collected.
			uiBar.alpha = (_data.Percent(tmChipCount) > 0.001f) ? 1 : 0;
			if (uiBar.gameObject.activeSelf)
			{
				lblProgress.text = string.Format("[b]{0}/{1}", _data.CurChipCount(tmChipCount), _data.refCardChip.ChipCount);
			}
			quality.SetSprite(PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(((PrizeType)13).GetItemQuality(_data.refCardChip.ID)));
		}
		else
		{
			OnShowCutSprite(false);
			quality.SetSprite(_data.refCard.IsAwaken ? "FightAwakeIcon" : "FightNoneAwakeIcon");
			lockMask.gameObject.SetActive(!alreadyHas);
		}
		// New-card records are looked up by the card's ElementID, and the tag shows only for owned
		// cards.
		bool isNew = PluginSingleton<CardManualMgr>.Instance.GetNewCardRecord(_data.refCard.ElementID).Contains(_data.refCard.ID);
		newCardTag.SetActive(alreadyHas && isNew);
	}
}

/// <summary>
/// 装备组封装
/// </summary>
public class UIEquipManualGroup : UIManualGroup
{
	public EquipManualData equipData = null;

	public void SetGroupValue(EquipManualData _data, bool alreadyHas = false)
	{
		// equipData is set before the null check, so a null input clears both the cell and the
		// stored data.
		equipData = _data;
		if (_data == null)
		{
			ClearGroup();
			return;
		}
		sid = _data.refEquip.EquipId;
		portraitSprite.SetSprite(_data.refEquip.Icon);

		int chipCount = 0;
		if (_data.refEquipChip != null)
		{
			chipCount = PluginSingleton<ItemMgr>.Instance.GetEquipChipCount(_data.refEquipChip.ID);
		}
		// 碎片进度显示
		uiBar.gameObject.SetActive(!alreadyHas && _data.HasEquipChip && !_data.CanMergr(chipCount) && _data.CurChipCount(chipCount) > 0);

		sptBg.SetSprite(PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)_data.refEquip.Quality));
		sptSuitTag.gameObject.SetActive(_data.refEquip.SuitID != 0);
		// Unlike the card cell, the merge tag here is set whether or not the equipment is owned.
		mergeTag.gameObject.SetActive(_data.CanMergr(chipCount));

		if (!alreadyHas && _data.HasEquipChip)
		{
			OnShowCutSprite(true);
			lockMask.gameObject.SetActive(!_data.CanMergr(chipCount));
			uiBar.value = _data.Percent(chipCount);
			uiBar.alpha = (_data.Percent(chipCount) > 0.001f) ? 1 : 0;
			if (uiBar.gameObject.activeSelf)
			{
				lblProgress.text = string.Format("[b]{0}/{1}", _data.CurChipCount(chipCount), _data.refEquipChip.ChipCount);
			}
			quality.SetSprite(PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(((PrizeType)10).GetItemQuality(_data.refEquipChip.ID)));
		}
		else
		{
			OnShowCutSprite(false);
			quality.SetSprite(PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)_data.refEquip.Quality));
			lockMask.gameObject.SetActive(!alreadyHas);
		}
		// New-equipment records are looked up by the equipment's quality.
		bool isNew = PluginSingleton<CardManualMgr>.Instance.GetNewEquipRecord(_data.refEquip.Quality).Contains(_data.refEquip.EquipId);
		newCardTag.SetActive(alreadyHas && isNew);
	}
}



public class UIEquipFateGroup : UIManualCardGroup
{
	public override void SetCardGroupValue(CardManualData _data, bool alreadyHas = false)
	{
		ClearGroup();
		// sid is reset to 0 for null input, so the cell keeps no stale id.
		sid = (_data != null) ? _data.refCard.ID : 0;
		if (_data == null)
		{
			return;
		}
		if (_data.refCard.StarLevel.Count > 1)
		{
			SetStar(_data.refCard.StarLevel[1]);
		}
		// The delegate registered here opens the card detail window for this data.
		SetOnClickCall(delegate
		{
			BaseWindowWrapper<CardManualDetailWindow>.instance.OpenWindow(_data);
		}, false);
		portraitSprite.SetSprite(_data.refCard.ModelID.GetModel().GetIconID());
		quality.SetSprite(_data.refCard.IsAwaken ? "FightAwakeIcon" : "FightNoneAwakeIcon");
		lockMask.gameObject.SetActive(!alreadyHas);
		SetNewTag(false);
		OnShowCutSprite(false);
		// The object name is the ownership digit (0 owned, 1 not) followed by the card id; e.g. an
		// owned card 1001 is named "01001".
		parent.name = (alreadyHas ? "0" : "1") + _data.refCard.ID;
	}
}
