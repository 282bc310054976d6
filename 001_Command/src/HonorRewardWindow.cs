/*
 * Lists every tier in honourArenaRankingPrize as HonorRewardProxy rows. The rows are built once,
 * while the controls are set up, and OnOpen only asks the table to lay them out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class HonorRewardWindow : BaseWindowWrapper<HonorRewardWindow>
{
	#region member_field

	private UIButton btnClose;
	private UIPanel panel;
	private UITable table;
	private GameObject prefab;

	private List<HonorRewardProxy> proxyList = new List<HonorRewardProxy>();
	#endregion

	#region base_method

	protected override void OnInitUIControlLogic()
	{
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
		table = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
		prefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Prefab_Reward").gameObject;
		proxyList.Clear();
		EventDelegate.Set(btnClose.onClick, DoClose);
		subUIPanels.Add(panel);
		// Rows are built here once, when the controls are set up, not on each open.
		Refresh();
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		table.repositionNow = true;
	}

	/// <summary>
	/// 刷新UI表现
	/// </summary>
	public void Refresh()
	{
		List<RefHonourArenaRankingPrize> list =
			new List<RefHonourArenaRankingPrize>(RefHonourArenaRankingPrize.honourArenaRankingPrize.Values);
	
		// The loop runs from the last entry to the first and skips null entries; this only sets
		// the order in which rows are created.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			RefHonourArenaRankingPrize _ref = list[i];
			if (_ref == null)
			{
				continue;
			}
			GameObject _go = NGUITools.AddChild(table.gameObject, prefab);
			// Each clone is activated explicitly before its proxy fills it.
			_go.SetActive(true);
			HonorRewardProxy _proxy = new HonorRewardProxy(_go);
			_proxy.SetData(_ref);
		}
	}


	#endregion
}
