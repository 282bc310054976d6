/*
 * Activity sub-window for buying the current agate award with crystal. Between pre-open and
 * pre-close it listens for messages 12/247 and 12/248 and updates a countdown every frame. Both
 * messages call Refresh. Refresh looks up the price of the award ActivityMgr marks as current and
 * colours it by the player's crystal. The buy button checks crystal and then sends that award's
 * aid.
 */
using System.Collections.Generic;
using core;
using UnityEngine;

public class ActivityBuy : ActivitySubWindow
{
  private UILabelEx lblTime;
  private UILabelEx lblCost;
  private UILabelEx lblActivityEnd;
  private UIButton btnOneMoreTime;
  private UISprite sprCanNotBuy;
  private int nowPrice;

  protected override void OnInitUIControlLogic()
  {
    this.lblTime = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
    this.lblCost = this.uiPrefab.GetChildControl<UILabelEx>("Btn_Buy/Lbl_Cost");
    this.lblActivityEnd = this.uiPrefab.GetChildControl<UILabelEx>("Btn_Buy/Lbl_one");
    this.btnOneMoreTime = this.uiPrefab.GetChildControl<UIButton>("Btn_Buy");
    this.sprCanNotBuy = this.uiPrefab.GetChildControl<UISprite>("Spt_Finish");
    EventDelegate.Set(this.btnOneMoreTime.onClick, new EventDelegate.Callback(this.OnSureBuy));
  }

  protected override void OnPreOpen()
  {
    base.OnPreOpen();
    PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) 12, (ushort) 247, new ProtolHandler.NetMessageHandler(this.S0cf7_AgateActivityPanel), false);
    PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) 12, (ushort) 248, new ProtolHandler.NetMessageHandler(this.S0cf8_AgateActivityBuy), false);
    EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
  }

  protected override void OnPreClose()
  {
    base.OnPreClose();
    PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) 12, (ushort) 247, new ProtolHandler.NetMessageHandler(this.S0cf7_AgateActivityPanel));
    PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) 12, (ushort) 248, new ProtolHandler.NetMessageHandler(this.S0cf8_AgateActivityBuy));
    EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
  }

  protected override void OnOpen()
  {
    base.OnOpen();
  }

  protected override void Refresh()
  {
    // flag is set true on every non-matching entry and false on a match. It ends true only when
    // the list is non-empty and has no match. For example, with aids [5, 7], awardAid 7 takes the
    // price of 7 and leaves flag false, while awardAid 9 shows the finished sprite. An empty list
    // leaves flag false, and without a match nowPrice keeps its previous value.
    List<AgateActivityAward.data> agateAwardList = PluginSingleton<ActivityMgr>.Instance.agateAwardList;
    bool flag = false;
    for (int index = 0; index < agateAwardList.Count; ++index)
    {
      if (agateAwardList[index].aid == PluginSingleton<ActivityMgr>.Instance.agatePanel.awardAid)
      {
        this.nowPrice = agateAwardList[index].price;
        flag = false;
        break;
      }
      flag = true;
    }
    this.sprCanNotBuy.gameObject.SetActive(flag);
    this.lblCost.text = this.nowPrice.ToString();
    // White when the player's crystal covers nowPrice, red otherwise.
    this.lblCost.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= this.nowPrice ? Color.white : Color.red;
  }

  private void RefreshTime()
  {
    this.lblTime.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.agatePanel.endTime);
  }

  private void OnSureBuy()
  {
    // Returns without sending when the crystal check on nowPrice fails.
    if (!ItemMgr.CheckItemCount(PrizeType.Crystal, this.nowPrice, 0, true, 0))
      return;
    // The request carries the award aid; the price is only used for the local check.
    PluginSingleton<ActivityMgr>.Instance.Send_C0cf8_AgateActivityBuy(PluginSingleton<ActivityMgr>.Instance.agatePanel.awardAid);
  }

  private void S0cf7_AgateActivityPanel(CrystalNetClient.NetworkPacket _msg)
  {
    this.Refresh();
  }

  private void S0cf8_AgateActivityBuy(CrystalNetClient.NetworkPacket _msg)
  {
    this.Refresh();
  }
}
