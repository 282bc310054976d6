/*
 * Shows a list of gifts unlocked by total spending. On open it registers three reply handlers,
 * hooks a per-frame countdown and asks the server for activity data; each reply runs Refresh.
 * Refresh shows the spent total, rebuilds the reward rows from the activity manager's list and
 * repositions the table on the next frame. ConsumeTable keeps a pool of rows: ClearAll hides them,
 * and AddItem reuses or creates the row for each index. Each ConsumeTableItem picks one of three
 * states and names its GameObject so the table's alphabetic sort orders rows by state and
 * threshold. ShowItemTableUI repeats the same pooling for the reward icons inside a row.
 */
using UnityEngine;
using System.Collections;
using c2g;
using CrystalNetClient;
using core;
using System.Collections.Generic;

public class ActivityConsumeGift : ActivitySubWindow
{
	UILabel time;
	UILabel diamondNumLabel;
	ConsumeTable consumeTable;
	UIButton btnRule;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic ();
		time = uiPrefab.GetChildControl<UILabel>("Information/Lbl_Time");
		diamondNumLabel = uiPrefab.GetChildControl<UILabel>("Information/Lbl_DiamondNumber");
		rewardPanel = uiPrefab.GetChildControl<UIPanel> ("UISv_Reward/Panel");
		consumeTable = new ConsumeTable(uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid"), uiPrefab.transform.Find("UISv_Reward/Panel/Prefab_Reward").gameObject);
		subUIPanels.Add (rewardPanel);
		btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		// Set replaces any click handler already attached.
		EventDelegate.Set(btnRule.onClick, OnRuleClick);
	}


	void OnRuleClick ()
	{
		BaseWindowWrapper<RuleWindow>.instance.OpenWindow (RuleType.ConsumeGiftRule);
	}

	protected override void OnPreOpen() {
		base.OnPreOpen ();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_QueryComsumeActivity,OnQueryConsumeActivity);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_NotifyComsumeValue,OnNotifyConsumeValue);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_RequestConsumeActivity,OnRequestConsumeActivity);
		EventDelegate.Add (WindowManager.Instance.onUpdate, RefreshTime);
		// The query is sent after the handlers are registered, so its reply reaches
		// OnQueryConsumeActivity.
		PluginSingleton<ActivityMgr>.Instance.Send_QueryConsumeActivity ();
	}

	protected override void OnPreClose ()
	{
		base.OnPreClose ();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_QueryComsumeActivity,OnQueryConsumeActivity);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_NotifyComsumeValue,OnNotifyConsumeValue);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_RequestConsumeActivity,OnRequestConsumeActivity);
		EventDelegate.Remove (WindowManager.Instance.onUpdate, RefreshTime);
	}

	protected override void Refresh ()
	{
		ConsumeRewardInfo data = PluginSingleton<ActivityMgr> .Instance.consumeRwdInfo;
		diamondNumLabel.text = data.consumeValues.ToString();
		consumeTable.RefreshTableWithData(PluginSingleton<ActivityMgr>.Instance.consumeActivityList);

		// The table's RepositionNow runs one frame later through a coroutine instead of
		// immediately.
		CoDelegator.Coroutine (WaitRefresh ());
	}

	void RefreshTime()
	{
		time.text = TimeUtil.GetActivityTime (PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.endDay);
	}

	IEnumerator WaitRefresh ()
	{
		yield return null;
		consumeTable.RepositionNow ();
	}

	void OnQueryConsumeActivity(NetworkPacket _msg)
	{
		Refresh ();
	}

	void OnNotifyConsumeValue(NetworkPacket _msg)
	{
		Refresh ();
	}

	void OnRequestConsumeActivity(NetworkPacket _msg)
	{
		S_RequestConsumeActivity.data packetData = _msg.GetPacketData<S_RequestConsumeActivity.data>();
		if (packetData.success) 
		{
			BaseWindowWrapper<GetRewardWindow>.Open ();
			// The popup appears only on success, but Refresh runs either way so the rows reflect
			// the new state.
			BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData (RefReward.GetRewardList (packetData.info.rewards));
		}
		Refresh ();
	}

	#region consume reward table
	public class ConsumeTable
	{
		UITable table;
		GameObject itemPrefab;
		/// <summary>
		/// Rows are keyed by list position. They are hidden, never removed, so the pool grows to
		/// the largest list shown.
		/// </summary>
		Dictionary<int, ConsumeTableItem> itemDict = new Dictionary<int, ConsumeTableItem>();

		public ConsumeTable(UITable _table, GameObject _itemPrefab)
		{
			// If either argument is null, it logs and returns, leaving table and prefab unset.
			if(null==_table || null==_itemPrefab)
			{
				Debug.Log("pass param contains null");
				return ;
			}

			table = _table;
			_itemPrefab.SetActive(false);
			itemPrefab = _itemPrefab;
			// Alphabetic sorting is what makes the row names set in ConsumeTableItem.Init decide
			// the display order.
			table.sorting = UITable.Sorting.Alphabetic;
		}

		public void RefreshTableWithData(List<ConsumeActivityInfo.data> _list)
		{
			this.ClearAll();
			for(int ii=0; ii<_list.Count; ++ii)
			{
				this.AddItem(ii, _list[ii]);
			}
		}

		public void RefreshTableWithData(Dictionary<int, ConsumeActivityInfo.data> _dict)
		{
			this.ClearAll();
			int idx = 0;
			foreach(var kvp in _dict)
			{
				this.AddItem(idx, kvp.Value);
				++idx;
			}
		}


		/// <summary>
		/// Rows are hidden, not destroyed. Rows beyond the new list's length stay hidden, and the
		/// others are re-shown by AddItem.
		/// </summary>
		public void ClearAll()
		{
			foreach(var kvp in itemDict)
			{
				kvp.Value.SetActive(false);
			}
		}

		void AddItem(int _idx, ConsumeActivityInfo.data _value)
		{
			ConsumeTableItem tempItem = null;
			// An existing row at this index is reinitialized; otherwise a new child is created
			// from the template. The new key is itemDict.Count, which equals _idx because the
			// Refresh methods add indices in order from 0.
			if(false==itemDict.TryGetValue(_idx, out tempItem) )
			{
				var obj = NGUITools.AddChild(table.gameObject, itemPrefab);
				tempItem = new ConsumeTableItem(obj);
				tempItem.Init(_value);
				itemDict.Add(itemDict.Count, tempItem);
			}
			else
			{
				tempItem.Init(_value);
			}
			tempItem.SetActive(true);
			table.repositionNow = true;
		}

		public void RepositionNow()
		{
			table.repositionNow = true;
			table.Reposition();
		}
	}
	#endregion


	class ConsumeTableItem
	{
		protected GameObject parentGO;
		UILabel itemDescLabel;
		UIButton getRwdButton;
		UILabel getBtnLabel;
		UISprite haveRwdSprite;
		ShowItemTableUI itemTableUI;
		
		public ConsumeTableItem(GameObject _parent)
		{
			parentGO = _parent;
			itemDescLabel = parentGO.GetChildControl<UILabel>("Lbl_Text");
			getRwdButton = parentGO.GetChildControl<UIButton>("Btn_Get");
			getBtnLabel = parentGO.GetChildControl<UILabel>("Btn_Get/Lbl_Content");
			haveRwdSprite = parentGO.GetChildControl<UISprite>("Btn_GetDone");
			itemTableUI = new ShowItemTableUI(parentGO.GetChildControl<UITable>("RewardList"));
		}
		

		public void Init(ConsumeActivityInfo.data _value)
		{
			// Any nonzero achieved value means the reward has already been claimed.
			bool achieved = _value.achieved == 0 ? false : true;
			// A row is claimable when the spent total has reached its threshold and it is not yet
			// claimed.
			if(PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.consumeValues >= _value.consumeLimit && false == achieved)
			{
				getRwdButton.gameObject.SetActive(true);
				getRwdButton.isEnabled = true;
				getBtnLabel.text = GameMessage.GetLang("$Win_Act_Spend_Get");
				haveRwdSprite.gameObject.SetActive(false);
				// The lambda captures this row's current _value. Because Set replaces the earlier
				// handler, a reused row requests only its new id.
				EventDelegate.Set(getRwdButton.onClick, () => {PluginSingleton<ActivityMgr>.Instance.Send_RequestConsumeActivity(_value.id);});
				// State 1 with a limit of 500 gives "001000500". Sorted alphabetically, claimable
				// (001) comes before locked (002) and claimed (003), with ascending limits within
				// each state while a limit fits in six digits.
				parentGO.name = string.Format("{0:000}{1:000000}", 1, _value.consumeLimit);
			}
			else if(true == achieved)
			{
				getRwdButton.gameObject.SetActive(false);
				haveRwdSprite.gameObject.SetActive(true);
				// The click handler is replaced with an empty action, so a reused row no longer
				// sends its old request.
				EventDelegate.Set(getRwdButton.onClick, () => {});
				parentGO.name = string.Format("{0:000}{1:000000}", 3, _value.consumeLimit);
			}
			else
			{
				getBtnLabel.text = GameMessage.GetLang("$Win_Act_Spend_NotGet");
				getRwdButton.gameObject.SetActive(true);
				getRwdButton.isEnabled = false;
				haveRwdSprite.gameObject.SetActive(false);
				parentGO.name = string.Format("{0:000}{1:000000}", 2, _value.consumeLimit);
			}

			itemDescLabel.text = string.Format(GameMessage.GetLang("$Win_Act_Spend_SpengMoneyTip"), _value.consumeLimit);
			List<RewardStructProxy> rwdList = new List<RewardStructProxy>();
				List<RewardStruct> tempRwdList = RefReward.GetRewardList (_value.rewards);
				foreach(var rwdInfo in tempRwdList)
				{
					RewardStructProxy newProxy = new RewardStructProxy();
					newProxy.rewardStruct = rwdInfo;
					// Each icon carries the row's claimed flag, so TableItem can show its done
					// mark.
					newProxy.achieved = achieved;
					rwdList.Add(newProxy);
				}
			itemTableUI.RefreshTableWithData(rwdList);
		}
		
		public void SetActive(bool _value)
		{
			parentGO.SetActive(_value);
		}
		
		
		public class RewardStructProxy
		{
			public RewardStruct rewardStruct;
			public bool achieved;
		}
		
		// show item table ui
		public class ShowItemTableUI
		{
			RewardTable table;
			public ShowItemTableUI(UITable _table)
			{
				// The icon template is the child named RewardTemplate under the given table.
				table = new RewardTable(_table, _table.gameObject.GetChildControl<Transform>("RewardTemplate").gameObject);
			}
			public void RefreshTableWithData(List<RewardStructProxy> _list)
			{
				table.RefreshTableWithData(_list);
			}
			
			class TableItem
			{
				protected GameObject parentGO;
				ItemGroup itemGroup;
				UISprite itemGetDone;

				public TableItem(GameObject _parent)
				{
					parentGO = _parent;
					itemGetDone = parentGO.GetChildControl<UISprite>("Spt_GetDone");

					itemGroup = new ItemGroup();
					itemGroup.InitGroup(_parent);
					itemGroup.UseItemTips(UIWidget.Pivot.Top);
				}
				
				public void Init(RewardStructProxy _value)
				{
					itemGroup.SetGroupValue(_value.rewardStruct, false);
					itemGetDone.gameObject.SetActive(_value.achieved);
					// Every icon gets the same name, so the name does not set the icons' order
					// within a row.
					parentGO.name = "1";
				}

				public void SetActive(bool _value)
				{
					parentGO.SetActive(_value);
				}
			}
			
			/// <summary>
			/// Pools the icon items the same way ConsumeTable pools rows: ClearAll hides them and
			/// AddItem reuses or creates one per index.
			/// </summary>
			class RewardTable
			{
				UITable table;
				GameObject itemPrefab;
				Dictionary<int, TableItem> itemDict = new Dictionary<int, TableItem>();
				
				public RewardTable(UITable _table, GameObject _itemPrefab)
				{
					if(null==_table || null==_itemPrefab)
					{
						Debug.Log("pass param contains null");
						return ;
					}
					
					table = _table;
					_itemPrefab.SetActive(false);
					itemPrefab = _itemPrefab;
					table.sorting = UITable.Sorting.Alphabetic;
				}
				public void RefreshTableWithData(List<RewardStructProxy> _list)
				{
					this.ClearAll();
					for(int ii=0; ii<_list.Count; ++ii)
					{
						this.AddItem(ii, _list[ii]);
					}
				}
				
				public void RefreshTableWithData(Dictionary<int, RewardStructProxy> _dict)
				{
					this.ClearAll();
					int idx = 0;
					foreach(var kvp in _dict)
					{
						this.AddItem(idx, kvp.Value);
						++idx;
					}
				}
				
				public void ClearAll()
				{
					foreach(var kvp in itemDict)
					{
						kvp.Value.SetActive(false);
					}
				}
				
				void AddItem(int _idx, RewardStructProxy _value)
				{
					TableItem tempItem = null;
					if(false==itemDict.TryGetValue(_idx, out tempItem) )
					{
						var obj = NGUITools.AddChild(table.gameObject, itemPrefab);
						tempItem = new TableItem(obj);
						tempItem.Init(_value);
						// As in ConsumeTable, itemDict.Count equals _idx here because indices
						// arrive in order from 0.
						itemDict.Add(itemDict.Count, tempItem);
					}
					else
					{
						tempItem.Init(_value);
					}
					tempItem.SetActive(true);
					table.repositionNow = true;
				}
				
				public void RepositionNow()
				{
					// Setting the flag and calling Reposition lays out the table now, while
					// AddItem only sets the flag.
					table.repositionNow = true;
					table.Reposition();
				}
			}
		}
	}
}
