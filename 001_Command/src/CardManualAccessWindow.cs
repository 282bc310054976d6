using UnityEngine;

public class CardManualAccessWindow : BaseWindowWrapper<CardManualAccessWindow>
{
	private GameObject ACCESS_GROUP_TEMPLATE;
	/// <summary>
	/// One slot per possible star level, filled in order from the children Spt_Star1 upward;
	/// SetStar shows the first n slots and hides the rest, skipping any slot left null.
	/// </summary>
	private Transform[] starGroup = new Transform[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
	private UIButton btnClose;
	private UIButton merge;
	private UISprite sptPortrait;
	private UILabelEx lblname;
	private UILabelEx lblNum;
	private UILabelEx lblTip;
	private UIPanel panel;
	private UITable table;
	private UIScrollView scrollView;
	private RefCard card;
	private RefGuardian guardianInfo;
	private UISprite sptTip;
	/// <summary>
	/// Rows currently built in the table, one per way of obtaining the item; SetData reuses these
	/// before it clones new ones from the template.
	/// </summary>
	private System.Collections.Generic.List<ProduceProxy> approachList = new System.Collections.Generic.List<ProduceProxy>();
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		// Starting empty keeps the row pool in step with the freshly looked-up table children.
		this.approachList.Clear();
		this.btnClose = this.uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(this.btnClose.onClick, new EventDelegate.Callback(BaseWindowWrapper<CardManualAccessWindow>.Close));
		this.merge = this.uiPrefab.GetChildControl<UIButton>("Btn_Merge");
		EventDelegate.Add(this.merge.onClick, new EventDelegate.Callback(this.OpenMerge));
		this.ACCESS_GROUP_TEMPLATE = this.uiPrefab.GetChildControl<Transform>("UISv_Activity/Panel/ActivityOne").gameObject;
		// The template row stays hidden and serves only as the source that AddItem clones.
		this.ACCESS_GROUP_TEMPLATE.SetActive(false);
		this.sptPortrait = this.uiPrefab.GetChildControl<UISprite>("Role_Head/Spt_Portrait");
		for (int i = 0; i < this.starGroup.Length; i++)
		{
			this.starGroup[i] = this.uiPrefab.GetChildControl<Transform>("Role_Head/Spt_Star/Spt_Star" + (i + 1));
		}
		this.lblname = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_RoleName");
		this.lblNum = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_RoleName/Lbl_FragmentNumber");
		// The tip label is looked up only when this UI flag is set; otherwise lblTip stays null.
		if (PluginSingleton<VersionMgr>.Instance.ruUIChange)
		{
			this.lblTip = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
		}
		this.panel = this.uiPrefab.GetChildControl<UIPanel>("UISv_Activity/Panel");
		this.table = this.panel.gameObject.GetComponentInChildrenFast<UITable>();
		this.scrollView = this.panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		if (this.table != null)
		{
			this.table.sorting = UITable.Sorting.Alphabetic;
		}
		this.sptTip = this.uiPrefab.GetChildControl<UISprite>("Spt_IfNo");
		this.sptTip.gameObject.GetChildControl<UILabel>("Lbl_Tip").text = GameMessage.GetLang("$Win_AccessDetial_NoWay");
		this.subUIPanels.Add(this.panel);
	}
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// The return action is added here and removed in OnPreClose, so the back action closes
		// this window only while it is open.
		EventDelegate.Add(Launch.OnClickReturn, new EventDelegate.Callback(this.DoClose));
	}
	protected override void OnPreClose()
	{
		base.OnPreClose();
		EventDelegate.Remove(Launch.OnClickReturn, new EventDelegate.Callback(this.DoClose));
	}
	protected override void OnOpen()
	{
		base.OnOpen();
	}
	/// <summary>
	/// A null card returns before anything opens; RefreshWnd calls Clear, which nulls guardianInfo,
	/// so OpenMerge then takes the card branch.
	/// </summary>
	public void OpenTheWindow(RefCard _refCard)
	{
		if (_refCard == null)
		{
			return;
		}
		this.card = _refCard;
		this.DoOpen();
		this.RefreshWnd();
	}
	/// <summary>
	/// The card field is not reset here, but OpenMerge checks guardianInfo first, so the guardian
	/// branch wins.
	/// </summary>
	public void OpenTheWindow(RefGuardian _guardianInfo)
	{
		if (_guardianInfo == null)
		{
			return;
		}
		this.guardianInfo = _guardianInfo;
		this.DoOpen();
		this.RefreshGuardianWnd();
	}
	private void RefreshGuardianWnd()
	{
		RefIcon.SetSprite(this.sptPortrait, this.guardianInfo.icon);
		this.lblname.text = this.guardianInfo.GetName();
		int guardianChipCount = PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(this.guardianInfo.ID).count;
		int fragment = this.guardianInfo.Fragment;
		// Example: 3 chips of 10 gives "([FF0000]3[-]/10)" in red with merge disabled; 10 of 10
		// shows green and enables it.
		this.merge.isEnabled = (guardianChipCount >= fragment);
		string arg = (guardianChipCount < fragment) ? string.Format("[FF0000]{0}[-]", guardianChipCount) : string.Format("[00FF00]{0}[-]", guardianChipCount);
		this.lblNum.text = string.Format("({0}/{1})", arg, fragment);
		// Pressing and then resetting the scroll view returns the list to its start before the
		// rows are rebuilt.
		this.scrollView.Press(true);
		this.scrollView.ResetPosition();
		// Guardians show no stars.
		this.SetStar(0);
		int uniformItemId = RefUniformItem.GetUniformItemId(PrizeType.Guardian, this.guardianInfo.ID);
		this.SetData(uniformItemId);
	}
	private void RefreshWnd()
	{
		this.Clear();
		if (this.card == null)
		{
			return;
		}
		// StarLevel[1] is read only when there are at least two entries; with fewer, the header
		// keeps the blank state from Clear and only the list is filled.
		if (this.card.StarLevel.Count >= 2)
		{
			// Example: a value of 6 shows the chip's icon, name and owned count; a value of 4
			// shows the card's model icon, its name and 4 stars.
			if (this.card.StarLevel[1] > 5)
			{
				RefCardChip refCardChip = RefCardChip.GetRef(this.card.ID);
				if (refCardChip != null)
				{
					RefIcon.SetSprite(this.sptPortrait, refCardChip.IconID);
					this.lblname.text = refCardChip.GetName();
					int cardChipCount = PluginSingleton<ItemMgr>.Instance.GetCardChipCount(refCardChip.ID);
					int chipCount = refCardChip.ChipCount;
					this.merge.isEnabled = (cardChipCount >= chipCount);
					string arg = (cardChipCount < chipCount) ? string.Format("[FF0000]{0}[-]", cardChipCount) : string.Format("[00FF00]{0}[-]", cardChipCount);
					this.lblNum.text = string.Format("({0}/{1})", arg, chipCount);
				}
			}
			else
			{
				RefIcon.SetSprite(this.sptPortrait, RefModel.GetModel(this.card.ModelID).GetIconID());
				this.lblname.text = this.card.GetName();
				this.SetStar(this.card.StarLevel[1]);
			}
		}
		this.scrollView.Press(true);
		this.scrollView.ResetPosition();
		int uniformItemId = RefUniformItem.GetUniformItemId(PrizeType.Card, this.card.ID);
		this.SetData(uniformItemId);
	}
	private void Clear()
	{
		this.SetStar(0);
		RefIcon.SetSprite(this.sptPortrait, string.Empty);
		this.lblname.text = string.Empty;
		this.lblNum.text = string.Empty;
		// Clearing the guardian here makes the window treat later actions as being about the card.
		this.guardianInfo = null;
	}
	private void OpenMerge()
	{
		// A guardian sends a synthesis request and closes; a card closes first and opens the merge
		// window only in the chip case, passing the owned chip count.
		if (this.guardianInfo != null)
		{
			PluginSingleton<GuardianMgr>.Instance.Send_C11a4_SynthesisPet(this.guardianInfo.ID);
			this.DoClose();
		}
		else
		{
			this.DoClose();
			if (this.card.StarLevel[1] > 5)
			{
				RefCardChip refCardChip = RefCardChip.GetRef(this.card.ID);
				if (refCardChip != null)
				{
					BaseWindowWrapper<BagMergeWindow>.Open();
					BaseWindowWrapper<BagMergeWindow>.instance.SetData(new RewardStruct(PrizeType.Cardchip, refCardChip.ID, PluginSingleton<ItemMgr>.Instance.GetCardChipCount(refCardChip.ID)));
				}
			}
		}
	}
	/// <summary>
	/// Example: with 5 slots and _starLevel 3, slots 0 to 2 are shown and 3 to 4 hidden; 0 hides
	/// every slot.
	/// </summary>
	private void SetStar(int _starLevel)
	{
		for (int i = 0; i < _starLevel; i++)
		{
			if (this.starGroup[i] != null)
			{
				this.starGroup[i].gameObject.SetActive(true);
			}
		}
		for (int j = _starLevel; j < this.starGroup.Length; j++)
		{
			if (this.starGroup[j] != null)
			{
				this.starGroup[j].gameObject.SetActive(false);
			}
		}
	}
	private void SetData(int _uniformItemId)
	{
		// All old rows are hidden first, so a missing item or one with no ways leaves the list
		// empty.
		foreach (ProduceProxy current in this.approachList)
		{
			current.go.SetActive(false);
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(_uniformItemId);
		if (refUniformItem == null)
		{
			return;
		}
		// Zero ids are removed from the referenced item's list itself, so later reads of that list
		// see them gone.
		refUniformItem.ProduceIdList.RemoveAll((int f) => f == 0);
		this.sptTip.gameObject.SetActive(refUniformItem.ProduceIdList.Count == 0);
		if (refUniformItem.ProduceIdList.Count == 0)
		{
			return;
		}
		// A snapshot of the old rows lets approachList be rebuilt in the order of the produce ids.
		System.Collections.Generic.List<ProduceProxy> list = new System.Collections.Generic.List<ProduceProxy>(this.approachList);
		this.approachList.Clear();
		int num = 0;
		int count = list.Count;
		foreach (int current2 in refUniformItem.ProduceIdList)
		{
			// Example: with 3 old rows and 5 ids, rows 0 to 2 are given new data and 2 rows are
			// cloned; with 5 old rows and 3 ids, rows 3 and 4 are destroyed below.
			if (count > num)
			{
				ProduceProxy current3 = list[num];
				current3.SetData(current2, refUniformItem);
				this.approachList.Add(current3);
			}
			else
			{
				this.AddItem(current2, refUniformItem);
			}
			num++;
		}
		for (int i = num; i < count; i++)
		{
			ProduceProxy produceProxy = list[i];
			produceProxy.go.Destroy();
		}
		// The table lays its rows out again on its next update, after rows have been added or
		// removed.
		this.table.repositionNow = true;
	}
	private void AddItem(int produceId, RefUniformItem _uniformItem)
	{
		// Each new row is a copy of the hidden template placed under the table, and it joins
		// approachList so later calls can reuse it.
		GameObject go = NGUITools.AddChild(this.table.gameObject, this.ACCESS_GROUP_TEMPLATE);
		ProduceProxy produceProxy = new ProduceProxy(go);
		produceProxy.SetData(produceId, _uniformItem);
		this.table.repositionNow = true;
		this.approachList.Add(produceProxy);
	}
}
