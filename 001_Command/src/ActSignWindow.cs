/*
 * Daily sign-in window. On opening it registers handlers for network messages 2/112 and 2/113 and
 * a return-click callback, and it removes them on closing. Each of those messages just redraws the
 * window from ActivityMgr's state through RefreshWnd. RefreshWnd toggles the sign button and
 * labels, writes the sign count, then looks up the current month's reference data and reward info.
 * Only when both exist does it fill the title, the card preview and the day list held by
 * SignInGroup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActSignWindow : BaseWindowWrapper<ActSignWindow>
{
  private GameObject cardPreviewParent;
  private ViewCardGroup viewCardGroup;
  private UIButton signBtn;
  private UILabelEx signedLbl;
  private UILabelEx alreadyGetLbl;
  private UILabelEx countSignNUMLbl;
  private UILabelEx titleNumLbl;
  private SignInGroup signInGroup = new SignInGroup();
  /// <summary>
  /// Stays -1 until RefreshWnd sets it from VersionMgr's current date.
  /// </summary>
  private int curMonth = -1;

  protected override void OnInitCfg()
  {
    base.OnInitCfg();
    this.destroy = true;
  }

  protected override void OnInitUIControlLogic()
  {
    base.OnInitUIControlLogic();
    this.curMonth = -1;
    this.cardPreviewParent = this.uiPrefab.GetChildControl<Transform>("Prefab_CardView").gameObject;
    this.viewCardGroup = new ViewCardGroup();
    this.viewCardGroup.InitGroup(this.cardPreviewParent);
    GameObject gameObject = this.uiPrefab.GetChildControl<Transform>("UISv_SignList").gameObject;
    this.signInGroup.InitGroup(gameObject);
    this.subUIPanels.Add(gameObject.GetChildControl<UIPanel>("Panel"));
    this.signBtn = this.uiPrefab.GetChildControl<UIButton>("Btn_Sign");
    // The click sends the sign-in request directly; the window changes only when a reply message
    // triggers RefreshWnd. Set replaces any earlier click handlers, so re-initialising does not
    // stack them.
    EventDelegate.Set(this.signBtn.onClick, new EventDelegate.Callback(PluginSingleton<ActivityMgr>.Instance.Send_SignIn));
    this.signedLbl = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Signed");
    this.alreadyGetLbl = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_AlreadyGet");
    this.countSignNUMLbl = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_CountSignNUM");
    this.titleNumLbl = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_TitleNum");
    // Placeholder title that remains when RefreshWnd returns early for lack of month data.
    this.titleNumLbl.text = "-";
  }

  protected override void OnPreOpen()
  {
    base.OnPreOpen();
    // New delegates to the same instance method compare equal, so the matching Unregister calls in
    // OnPreClose remove these registrations.
    PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) 2, (ushort) 112, new ProtolHandler.NetMessageHandler(this.OnLoadSignInList), false);
    PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) 2, (ushort) 113, new ProtolHandler.NetMessageHandler(this.OnSignIn), false);
    BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.DailySign);
    EventDelegate.Add(Launch.OnClickReturn, new EventDelegate.Callback(this.OnReturn));
    this.RefreshWnd();
  }

  protected override void OnPreClose()
  {
    base.OnPreClose();
    PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) 2, (ushort) 112, new ProtolHandler.NetMessageHandler(this.OnLoadSignInList));
    PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) 2, (ushort) 113, new ProtolHandler.NetMessageHandler(this.OnSignIn));
    EventDelegate.Remove(Launch.OnClickReturn, new EventDelegate.Callback(this.OnReturn));
  }

  protected override void OnOpen()
  {
    base.OnOpen();
    // Replaces any earlier record stack for this window with a single entry listing MainWindow and
    // PlayerResourceBarWindow.
    WindowManager.Instance.recordOpenList[this.windowName] = new Stack<List<BaseWindow>>();
    WindowManager.Instance.recordOpenList[this.windowName].Push(new List<BaseWindow>((IEnumerable<BaseWindow>) new BaseWindow[2]{ (BaseWindow) BaseWindowWrapper<MainWindow>.instance, (BaseWindow) BaseWindowWrapper<PlayerResourceBarWindow>.instance }));
  }

  protected override void OnClose()
  {
    base.OnClose();
    // Passing null clears the card preview when the window closes.
    this.viewCardGroup.SetCardGroupValue((CardInfo) null, (BaseWindow) this);
  }

  public void RefreshWnd()
  {
    this.curMonth = PluginSingleton<VersionMgr>.Instance.Now.Month;
    // The button shows only before today's sign-in; its effect is started in that case and stopped
    // otherwise.
    this.signBtn.gameObject.SetActive(!PluginSingleton<ActivityMgr>.Instance.signedToday);
    if (!PluginSingleton<ActivityMgr>.Instance.signedToday)
      UIWidgetEffect.BeginEffect((BaseWindow) this, "UI_Universalbutton_1", this.signBtn.gameObject, true);
    else
      UIWidgetEffect.StopEffect(this.signBtn.gameObject);
    this.signedLbl.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.signedToday);
    this.alreadyGetLbl.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.hasGetSignInCard);
    this.countSignNUMLbl.text = GameMessage.GetLang("HaveChance", PluginSingleton<ActivityMgr>.Instance.signInCount);
    // Overrides the text set just above by picking one of three plural keys from the count.
    if (PluginSingleton<VersionMgr>.Instance.ruPlural)
      this.countSignNUMLbl.text = GameMessage.GetLang(GameMessage.GetRuLang(PluginSingleton<ActivityMgr>.Instance.signInCount, "HaveChance", "HaveChance_2", "HaveChance_3"), PluginSingleton<ActivityMgr>.Instance.signInCount);
    RefSignInInfo refSignInfo = RefSignInInfo.GetRef(this.curMonth);
    // These early returns leave the title, card preview and day list as they were last drawn.
    if (refSignInfo == null)
      return;
    SignRwdInfo signRwdInfo = PluginSingleton<ActivityMgr>.Instance.GetSignRwdInfo(this.curMonth);
    if (signRwdInfo == null)
      return;
    // The title key is built from the month number, e.g. month 3 gives "Act_Sing_Month_3".
    this.titleNumLbl.text = GameMessage.GetLang(string.Format("Act_Sing_Month_{0}", this.curMonth));
    if (PluginSingleton<VersionMgr>.Instance.ruUIChange)
      this.titleNumLbl.text = string.Empty;
    CardInfo data = new CardInfo();
    data.SetRefData(signRwdInfo.cardId, 1);
    this.viewCardGroup.SetCardGroupValue(data, (BaseWindow) this);
    this.signInGroup.RefreshList(signRwdInfo, refSignInfo, PluginSingleton<ActivityMgr>.Instance.signInCount);
  }

  /// <summary>
  /// Both handlers ignore the packet and redraw from ActivityMgr.
  /// </summary>
  private void OnLoadSignInList(CrystalNetClient.NetworkPacket _msg)
  {
    this.RefreshWnd();
  }

  private void OnSignIn(CrystalNetClient.NetworkPacket _msg)
  {
    this.RefreshWnd();
  }
}
