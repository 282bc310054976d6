/*
 * Builds and updates the daily sign-in day list inside a scroll view. InitGroup finds the day
 * template, the table and the scroll view. RefreshList grows a pool of SignInItemGroup rows cloned
 * from the template, fills each from the month's rewards and VIP reference data, hides leftovers
 * and flags the table for repositioning. The table's onReposition then resets the scroll position.
 * RefreshListForSigned only marks the latest signed day.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignInGroup : UIGroup
{
  public List<SignInItemGroup> signInUIList = new List<SignInItemGroup>();
  private UIPanel signInsPanel;
  private UITable signInsGrid;
  private UIScrollView signInsScrollView;
  private GameObject signInUITemplate;

  public override void InitGroup(GameObject _parent)
  {
    base.InitGroup(_parent);
    this.signInUIList.Clear();
    this.signInUITemplate = _parent.GetChildControl<Transform>("Prefab_Day").gameObject;
    // The template is hidden and used only as a clone source; clones are shown through Show(true).
    this.signInUITemplate.SetActive(false);
    this.signInsPanel = _parent.GetChildControl<UIPanel>("Panel");
    // Without a panel the method stops, leaving the table and scroll view unset.
    if (!((Object) this.signInsPanel != (Object) null))
      return;
    this.signInsGrid = this.signInsPanel.gameObject.GetComponentInChildrenFast<UITable>();
    this.signInsScrollView = this.signInsPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
    this.signInsScrollView.Press(true);
    if (!((Object) this.signInsGrid != (Object) null))
      return;
    this.signInsGrid.sorting = UITable.Sorting.Alphabetic;
    // After each reposition the scroll view snaps back to its start.
    this.signInsGrid.onReposition = new UITable.OnReposition(this.signInsScrollView.ResetPosition);
  }

  public void RefreshList(SignRwdInfo _signInInfo, RefSignInInfo refSignInfo, int _signInCount)
  {
    this.signInsScrollView.ResetPosition();
    for (int index = 0; index < _signInInfo.itemList.Count; ++index)
    {
      if (index >= this.signInUIList.Count)
      {
        GameObject gameObject = NGUITools.AddChild(this.signInsGrid.gameObject, this.signInUITemplate);
        NGUITools.AddMissingComponent<UIDragScrollView>(gameObject);
        // Zero-padded names keep alphabetic sorting in numeric order, e.g. index 12 becomes
        // "00000012".
        gameObject.name = index.ToString("D8");
        SignInItemGroup signInItemGroup = new SignInItemGroup();
        // Passes a 1-based day number, which SignInItemGroup keeps as its index.
        signInItemGroup.Init(gameObject, index + 1);
        this.signInUIList.Add(signInItemGroup);
      }
      this.signInUIList[index].Show(true);
      this.SetGroupValue(this.signInUIList[index], _signInInfo.itemList[index], refSignInfo, _signInCount, index);
    }
    for (int count = _signInInfo.itemList.Count; count < this.signInUIList.Count; ++count)
      this.signInUIList[count].Show(false);
    this.signInsGrid.repositionNow = true;
  }

  public void SetGroupValue(SignInItemGroup _signInUI, RewardStruct _item, RefSignInInfo _refSignInfo, int _signInCount, int _index)
  {
    string _vipTipText = string.Empty;
    // The VIP lists are indexed by day and must have at least as many entries as itemList.
    int vipRewardCount = _refSignInfo.VIPRewardCountList[_index];
    // One extra VIP reward passes an empty argument; a count above one passes count plus one, e.g.
    // 2 becomes 3.
    if (vipRewardCount == 1)
      _vipTipText = GameMessage.GetLang("SignInVipRewardDescription", _refSignInfo.VIPList[_index], string.Empty);
    else if (vipRewardCount > 1)
      _vipTipText = GameMessage.GetLang("SignInVipRewardDescription", _refSignInfo.VIPList[_index], vipRewardCount + 1);
    bool _isVipSigned = false;
    // With signInCount 5, days 0 to 3 count as VIP-claimed, day 4 follows isVipRewardPickedUp, and
    // later days are unclaimed.
    if (_index == _signInCount - 1)
      _isVipSigned = PluginSingleton<ActivityMgr>.Instance.isVipRewardPickedUp;
    if (_index < _signInCount - 1)
      _isVipSigned = true;
    _signInUI.vipLvHaveRwd = _refSignInfo.VIPList[_index];
    _signInUI.vipRwdTimes = _refSignInfo.VIPRewardCountList[_index];
    _signInUI.SetGroupValue(_item, _vipTipText, _refSignInfo.VIPRewardIconList[_index], _index <= _signInCount - 1, _isVipSigned, _index);
  }

  public void RefreshListForSigned(int _signInCount)
  {
    // Marks only the last signed day and ignores a zero count or one beyond the built rows.
    if (_signInCount > 0 && this.signInUIList.Count >= _signInCount)
      this.signInUIList[_signInCount - 1].SetSigned(true);
    this.signInsScrollView.ResetPosition();
  }
}
