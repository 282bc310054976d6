/*
 * One day cell in the sign-in list, showing its reward item, an optional VIP tip, the day label
 * and signed marks. SetGroupValue counts the rewards taken from the normal and VIP sign-in flags
 * and sets the marks. It also wires press, drag and release to tooltips. Pressing today's signed
 * cell while a VIP reward remains sends another sign-in if the VIP level suffices, or else offers
 * recharging. Any other press shows the item tooltip.
 */
using UnityEngine;

public class SignInItemGroup : UIGroup
{
  public UISprite vipTipSprite;
  public UILabel vipTipLbl;
  public UILabelEx lblDay;
  public UISprite sptGetable;
  public ItemGroup itemGroup;
  public UISprite getRwdBgSprite;
  public UISprite getRwdRightMarkSprite;
  public UILabel signedLabel;
  /// <summary>
  /// 1-based day number set by SignInGroup.
  /// </summary>
  private int index;
  private RewardStruct item;
  public int vipLvHaveRwd;
  public int vipRwdTimes;
  /// <summary>
  /// Rewards taken for this day: 0, 1 or 2, from the normal and VIP flags.
  /// </summary>
  public int getRwdCnt;

  public void Init(GameObject _parent, int i)
  {
    this.InitGroup(_parent);
    this.index = i;
    this.groupButton = (UIEventTrigger) NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
    this.vipTipSprite = _parent.GetChildControl<UISprite>("Spt_VipTip");
    this.vipTipLbl = _parent.GetChildControl<UILabel>("Spt_VipTip/Lbl_Content");
    this.lblDay = _parent.GetChildControl<UILabelEx>("Lbl_Day");
    this.sptGetable = _parent.GetChildControl<UISprite>("Spt_Getable");
    this.getRwdBgSprite = _parent.GetChildControl<UISprite>("Spt_BlackBg");
    this.getRwdRightMarkSprite = _parent.GetChildControl<UISprite>("Spt_SignEd");
    this.signedLabel = _parent.GetChildControl<UILabel>("Lbl_SignEd");
    this.itemGroup = new ItemGroup();
    this.itemGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_Item").gameObject);
  }

  public void SetGroupValue(RewardStruct _item, string _vipTipText, string _vipTipID, bool _signed, bool _isVipSigned, int _dayIndex)
  {
    this.parent.SetActive(true);
    this.item = _item;
    this.itemGroup.SetGroupValue(_item, false);
    ((UILabel) this.itemGroup.itemNumber).fontSize = _item.count > 99999 ? 32 : 40;
    bool flag = _item.IsChip();
    if ((Object) this.getRwdBgSprite != (Object) null)
      this.getRwdBgSprite.type = flag ? (UIBasicSprite.Type) 6 : UIBasicSprite.Type.Sliced;
    // The tip shows only with non-empty text and openVipView on; its icon changes only when an id
    // is given.
    if (!string.IsNullOrEmpty(_vipTipText) && PluginSingleton<VersionMgr>.Instance.openVipView)
    {
      this.vipTipSprite.gameObject.SetActive(true);
      this.vipTipLbl.text = _vipTipText;
      if (!string.IsNullOrEmpty(_vipTipID))
        RefIcon.SetSprite(this.vipTipSprite, _vipTipID);
    }
    else
      this.vipTipSprite.gameObject.SetActive(false);
    if ((Object) this.lblDay != (Object) null)
      this.lblDay.text = string.Format(GameMessage.GetLang("Act_DailySign_Day"), _dayIndex + 1);
    this.getRwdCnt = 0;
    if (_signed)
      ++this.getRwdCnt;
    if (_isVipSigned)
      ++this.getRwdCnt;
    // SetSigned shows the right mark with the other marks, and the block below then narrows when
    // it stays visible.
    this.SetSigned(this.getRwdCnt > 0);
    if ((Object) null != (Object) this.getRwdRightMarkSprite)
    {
      this.getRwdRightMarkSprite.type = flag ? (UIBasicSprite.Type) 6 : UIBasicSprite.Type.Sliced;
      if (this.getRwdCnt > 0)
        this.getRwdRightMarkSprite.gameObject.SetActive(this.vipRwdTimes > 0 && this.getRwdCnt >= this.vipRwdTimes && _isVipSigned || this.getRwdCnt > 0 && this.vipRwdTimes == 0);
      else
        this.getRwdRightMarkSprite.gameObject.SetActive(false);
    }
    // Set replaces earlier handlers, so repeated refreshes do not stack callbacks.
    EventDelegate.Set(this.groupButton.onPress, new EventDelegate.Callback(this.OpenItemTip));
    EventDelegate.Set(this.groupButton.onDragStart, new EventDelegate.Callback(Singleton<ItemToolTips>.Instance.HideToolTips));
    EventDelegate.Set(this.groupButton.onRelease, new EventDelegate.Callback(Singleton<ItemToolTips>.Instance.HideToolTips));
  }

  /// <summary>
  /// Each widget is checked for null because the prefab may lack it.
  /// </summary>
  public void SetSigned(bool _signed)
  {
    if ((Object) null != (Object) this.getRwdBgSprite)
      this.getRwdBgSprite.gameObject.SetActive(_signed);
    if ((Object) null != (Object) this.signedLabel)
      this.signedLabel.gameObject.SetActive(_signed);
    if ((Object) null != (Object) this.lblDay)
      this.lblDay.gameObject.SetActive(!_signed);
    if (!((Object) null != (Object) this.getRwdRightMarkSprite))
      return;
    this.getRwdRightMarkSprite.gameObject.SetActive(_signed);
  }

  /// <summary>
  /// Also hides the background and right mark when the group is cleared.
  /// </summary>
  protected override void ClearGroup()
  {
    base.ClearGroup();
    if ((Object) null != (Object) this.getRwdBgSprite)
      this.getRwdBgSprite.gameObject.SetActive(false);
    if (!((Object) null != (Object) this.getRwdRightMarkSprite))
      return;
    this.getRwdRightMarkSprite.gameObject.SetActive(false);
  }

  public void Show(bool _show)
  {
    this.parent.SetActive(_show);
  }

  public void OpenItemTip()
  {
    // index is 1-based, so index equal to signInCount is the latest signed day. For example, with
    // signInCount 3, vipRwdTimes 1 and getRwdCnt 1, cell 3 takes the claim path.
    if (PluginSingleton<ActivityMgr>.Instance.signedToday && this.index == PluginSingleton<ActivityMgr>.Instance.signInCount && this.vipRwdTimes > 0 && this.getRwdCnt < this.vipRwdTimes + 1 && PluginSingleton<VersionMgr>.Instance.openVipView)
    {
      // A high enough VIP level sends a second sign-in; a lower one opens a prompt whose second
      // action opens recharging.
      if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel >= this.vipLvHaveRwd)
        PluginSingleton<ActivityMgr>.Instance.Send_SignIn();
      else
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(GameMessage.GetLang("Sign_Vip_DoubleTimes"), this.vipLvHaveRwd), GameMessage.GetLang("TakeOffAllEquipTips_No"), GameMessage.GetLang("TakeOffAllEquipTips_Yes"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), new EventDelegate.Callback(DefaultOpen.OpenRechargeWindow), false);
    }
    else
      Singleton<ItemToolTips>.Instance.ShowItemTips(this.parent, this.index % 5 <= 2 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left, this.item);
  }
}
