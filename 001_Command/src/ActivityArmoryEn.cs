/*
 * Activity sub-window that lists armory reward packages bought with crystal. Refresh reads the
 * activity info and reward list from ActivityMgr. It reuses or clones ArmoryGroup rows from a
 * prefab, fills one row per reward, hides the rest and repositions the table. RefreshTime runs on
 * every WindowManager update to show the remaining time. The SATLEQUIPMENTREWARDGET broadcast
 * reruns Refresh. Each row checks crystal before sending its buy request through ActivityMgr.
 */
using System.Collections.Generic;
using core;
using UnityEngine;

public class ActivityArmoryEn : ActivitySubWindow
{
  private UILabelEx lblTime;
  private UILabelEx lblDis;
  private GameObject listPrefab;
  private UIPanel listPanel;
  private UITable listTable;
  private SEActivityInfo.data saltEquipInfo;
  private List<SEActivityAward.data> saltEquipReward;
  private List<ActivityArmoryEn.ArmoryGroup> rewardList = new List<ActivityArmoryEn.ArmoryGroup>();

  protected override void OnInitUIControlLogic()
  {
    base.OnInitUIControlLogic();
    this.lblTime = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
    this.lblDis = this.uiPrefab.GetChildControl<UILabelEx>("Texture_Bg/Lbl_Content");
    this.listPrefab = this.uiPrefab.GetChildControl<Transform>("UISv_List/Prefab_ShopItem").gameObject;
    this.listPanel = this.uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel");
    this.listTable = this.uiPrefab.GetChildControl<UITable>("UISv_List/Panel/UIGrid");
    // Rows are renamed to their awardID, so this sorts them by the id as text: "10" comes before
    // "9".
    this.listTable.sorting = UITable.Sorting.Alphabetic;
    this.subUIPanels.Add(this.listPanel);
  }

  protected override void OnPreOpen()
  {
    base.OnPreOpen();
    // Added here and removed in OnPreClose, so the timer label updates only while the window is
    // open.
    EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
    WinMsg.RegisterMsg(WinMsgType.SATLEQUIPMENTREWARDGET, new BroadcastCallBack(this.AwardRefresh));
  }

  protected override void OnPreClose()
  {
    base.OnPreClose();
    EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
  }

  protected override void OnOpen()
  {
    base.OnOpen();
    this.Refresh();
  }

  private void RefreshTime()
  {
    // Reads endTime from ActivityMgr each frame rather than from the cached saltEquipInfo field.
    this.lblTime.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.saltEquipInfo.endTime);
  }

  protected override void Refresh()
  {
    base.Refresh();
    this.saltEquipInfo = PluginSingleton<ActivityMgr>.Instance.saltEquipInfo;
    this.saltEquipReward = PluginSingleton<ActivityMgr>.Instance.saltEquipReward;
    // Rows form a pool that only grows. New rows are cloned only when the reward count exceeds the
    // pool size, and no row is ever destroyed.
    for (int index = 0; index < this.saltEquipReward.Count; ++index)
    {
      if (index >= this.rewardList.Count)
      {
        ActivityArmoryEn.ArmoryGroup armoryGroup = new ActivityArmoryEn.ArmoryGroup();
        armoryGroup.InitGroup(NGUITools.AddChild(this.listTable.gameObject, this.listPrefab));
        this.rewardList.Add(armoryGroup);
      }
      this.rewardList[index].parent.SetActive(true);
      // A reward with several items becomes a bundle row that opens the full list on click.
      // Otherwise the row shows its single item directly, which requires at least one item.
      if (this.saltEquipReward[index].itemList.Count > 1)
        this.rewardList[index].SetGroupValue(this.saltEquipReward[index]);
      else
        this.rewardList[index].SetGroupValueByOne(this.saltEquipReward[index]);
    }
    // Hides pooled rows left over from a longer earlier list.
    for (int index = this.saltEquipReward.Count; index < this.rewardList.Count; ++index)
      this.rewardList[index].parent.SetActive(false);
    // Re-lays the table after rows were shown, hidden or renamed.
    this.listTable.Reposition();
  }

  private void AwardRefresh(params object[] _objs)
  {
    this.Refresh();
  }

  /// <summary>
  /// One reward row. It keeps the reward data, the id used for buying and the item list shown by
  /// the detail window.
  /// </summary>
  public class ArmoryGroup : UIGroup
  {
    public BagItemGroup itemGroup;
    public UIButton btnBuy;
    public UILabelEx lblBtnDis;
    public UILabelEx lblPrice;
    public UILabelEx lblDisProce;
    public UILabelEx lblName;
    public int awardID;
    private SEActivityAward.data data;
    public List<RewardStruct> rewardlist = new List<RewardStruct>();

    public override void InitGroup(GameObject _parent)
    {
      this.parent = _parent;
      // Ensures the row has an event trigger, adding one only if missing.
      this.groupButton = (UIEventTrigger) NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
      this.btnBuy = _parent.GetChildControl<UIButton>("Btn_Buy");
      this.lblBtnDis = _parent.GetChildControl<UILabelEx>("Btn_Buy/Lbl_Content");
      this.lblPrice = _parent.GetChildControl<UILabelEx>("Lbl_Cost");
      this.lblDisProce = _parent.GetChildControl<UILabelEx>("Lbl_DisCost");
      this.lblName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
      this.itemGroup = new BagItemGroup();
      this.itemGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_Item").gameObject);
      EventDelegate.Set(this.btnBuy.onClick, new EventDelegate.Callback(this.OnBuy));
    }

    public void SetGroupValue(SEActivityAward.data _data)
    {
      this.data = _data;
      this.rewardlist.Clear();
      for (int index = 0; index < _data.itemList.Count; ++index)
      {
        RewardStruct rewardStruct = new RewardStruct(RefUniformItem.GetRef(_data.itemList[index].itemID), _data.itemList[index].count);
        this.rewardlist.Add(rewardStruct);
      }
      // A bundle shows one fixed item (id 60110, count 1) instead of its contents; clicking it
      // opens the full rewardlist through OpenDis.
      RewardStruct _item = new RewardStruct(RefUniformItem.GetRef(60110), 1);
      this.itemGroup.SetGroupValue(_item, false);
      this.itemGroup.SetOnClickCall(new EventDelegate.Callback(this.OpenDis), false);
      this.SetRewaedInfo(_data);
      this.parent.name = _data.awardID.ToString();
    }

    public void SetGroupValueByOne(SEActivityAward.data _awardData)
    {
      this.data = _awardData;
      this.rewardlist.Clear();
      // Single-item reward: the item itself is shown with a tooltip and is the only entry in
      // rewardlist.
      RewardStruct _item = new RewardStruct(RefUniformItem.GetRef(_awardData.itemList[0].itemID), _awardData.itemList[0].count);
      this.itemGroup.SetGroupValue(_item, false);
      this.itemGroup.UseItemTips(UIWidget.Pivot.Top);
      this.rewardlist.Add(_item);
      this.SetRewaedInfo(_awardData);
      this.parent.name = _awardData.awardID.ToString();
    }

    private void SetRewaedInfo(SEActivityAward.data _data)
    {
      this.data = _data;
      // Only status 2 enables buying; any other status disables the button and shows the
      // already-bought text.
      this.btnBuy.isEnabled = _data.status == (byte) 2;
      this.lblBtnDis.text = _data.status == (byte) 2 ? GameMessage.GetLang("$ActivityArmoryEn_Buy") : GameMessage.GetLang("enArmoryHadBuy");
      this.lblPrice.text = _data.price.ToString();
      this.lblDisProce.text = _data.rebatePrice.ToString();
      // Compared against the discounted price, e.g. 80 crystal against a rebatePrice of 100 turns
      // the label red.
      this.lblDisProce.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= _data.rebatePrice ? Color.white : Color.red;
      this.lblName.text = _data.describe.ToString();
      this.awardID = (int) _data.awardID;
    }

    private void OnBuy()
    {
      // Checks crystal against rebatePrice, not price, and returns without sending if the check
      // fails.
      if (!ItemMgr.CheckItemCount(PrizeType.Crystal, this.data.rebatePrice, 0, true, 0))
        return;
      PluginSingleton<ActivityMgr>.Instance.Send_EN_SaltEquipBuy(this.awardID);
    }

    private void OpenDis()
    {
      // The window is opened before SetData so the instance receives the list.
      BaseWindowWrapper<ViewItemWindow>.Open();
      BaseWindowWrapper<ViewItemWindow>.instance.SetData(this.rewardlist);
    }
  }
}
