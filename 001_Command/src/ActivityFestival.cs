/*
 * Shows a festival login reward list, one row per day, with each day's claim state derived from
 * the login prize data held by ActivityMgr. While open it listens for the login prize info reply
 * and the pick-up reply; both redraw through Refresh, and the pick-up reply also opens
 * GetRewardWindow with the returned prize id. Refresh stores the activity id in a static field
 * that every row's claim button sends back, builds day entries in GetFestivalLoginRwdInfoList, and
 * fills pooled LoginRewardUI rows cloned from a hidden template.
 */
using c2g;
using core;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ActivityFestival : ActivitySubWindow
{
    #region UI Var
    private UILabelEx time;

    private GameObject rwdPrefab;
    private List<ActivityFestival.LoginRewardUI> rwdGroupList = new List<ActivityFestival.LoginRewardUI>();
    #endregion

    #region Const
    /// <summary>
    /// Static, so every row and window instance shares the id from the latest Refresh; a claim
    /// before any Refresh sends 0.
    /// </summary>
    private static int curActivityId = 0;
    #endregion

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // Empties the row pool on init, so rows are cloned again under this prefab's table.
        rwdGroupList.Clear();

        string panelPath = "UISv_Login/Panel";
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>(panelPath);
        this.rewardTable = uiPrefab.GetChildControl<UITable>(panelPath + "/UIGrid");
        this.rewardScroll = uiPrefab.GetChildControl<UIScrollView>(panelPath);

        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Login/Panel");
        rwdPrefab = uiPrefab.GetChildControl<Transform>("UISv_Login/Panel/RewardTemp").gameObject;
        // Inactive template; clones copy that state, so RefreshRwardList activates each row it
        // uses.
        rwdPrefab.gameObject.SetActive(false);
        subUIPanels.Add(rewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Both handlers are removed with the same method groups in OnPreClose.
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_POSTAL_C, (int)NET_SC2_POSTAL.SC2_POSTAL_LOGIN_PRIZE_INFO_CSS, this.OnLoginPrizeInforRet);
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_POSTAL_C, (int)NET_SC2_POSTAL.SC2_POSTAL_PICK_UP_LOGIN_PRIZE_CSS, this.OnPickUpLoginPrizeRet);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_POSTAL_C, (int)NET_SC2_POSTAL.SC2_POSTAL_LOGIN_PRIZE_INFO_CSS, this.OnLoginPrizeInforRet);
        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_POSTAL_C, (int)NET_SC2_POSTAL.SC2_POSTAL_PICK_UP_LOGIN_PRIZE_CSS, this.OnPickUpLoginPrizeRet);
    }

    protected override void Refresh()
    {
        LoginPrizeInfo.data loginPrizes = PluginSingleton<ActivityMgr>.Instance.loginPrizes;
        // Kept for OnGetSevenLoginReward, which sends it along with the day index.
        curActivityId = loginPrizes.id;

        this.time.SetText(string.Format(GameMessage.GetLang("ActivityRemainingDays"), loginPrizes.leftDays));
        RefreshRwardList(loginPrizes);
    }

    private void OnLoginPrizeInforRet(NetworkPacket _msg)
    {
        this.Refresh();
    }

    private void OnPickUpLoginPrizeRet(NetworkPacket _msg)
    {
        this.Refresh();

        // Redraws first, then reads the picked-up prize id from the reply and shows it in
        // GetRewardWindow.
        S_PickUpLoginPrize.data data = _msg.GetPacketData<S_PickUpLoginPrize.data>();
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(data.prizeId);
    }

    #region 登入奖励表格
    private void RefreshRwardList(LoginPrizeInfo.data _data)
    {
        // Scrolls back to the start on every refresh, including after a claim.
        rewardScroll.ResetPosition();

        // Same pooling as elsewhere: rows are cloned only when the day list outgrows the pool, and
        // extra rows are hidden.
        List<DayLoginRwdInfo> rwdInfoList = GetFestivalLoginRwdInfoList(_data);
        for (int i = 0; i < rwdInfoList.Count; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                var rwdGroup = new LoginRewardUI();
                GameObject g = NGUITools.AddChild(this.rewardTable.gameObject, rwdPrefab);
                rwdGroup.InitGroup(g);
                rwdGroupList.Add(rwdGroup);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(rwdInfoList[i]);
        }
        for (int i = rwdInfoList.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }
        this.rewardTable.repositionNow = true;
    }

    //活动中的至尊签到列表
    private List<DayLoginRwdInfo> GetFestivalLoginRwdInfoList(LoginPrizeInfo.data _data)
    {
        // Null data or the Normal login group yields an empty list, which hides every row.
        List<DayLoginRwdInfo> list = new List<DayLoginRwdInfo>();

        if (_data == null || _data.id == (int)LoginGroupType.Normal)
        {
            return list;
        }

        // licketUseCount is the 1-based day the states below treat as current: 1 with no history,
        // pickedUp.Count + 1 after claims, or pickedUp.Count when the first canPickUp entry is
        // EPS_MAKEUP.
        int licketUseCount = 1;
        if (_data.canPickUp.Count > 0 && _data.canPickUp[0] == (int)EPostalPrizeState.EPS_MAKEUP)
        {
            licketUseCount = _data.pickedUp.Count;
        }
        else if (_data.pickedUp.Count > 0)
        {
            licketUseCount = _data.pickedUp.Count + 1;
        }

        DayLoginRwdInfo loginInfo = null;
        for (int i = 0; i < _data.prizeList.Count; i++)
        {
            loginInfo = new DayLoginRwdInfo();
            loginInfo.dayIdx = i + 1;
            loginInfo.itemList = RefReward.GetRewardList(_data.prizeList[i], null);
            loginInfo.gotDone = false;

            // With 2 pickedUp entries and no make-up flag, licketUseCount is 3: index 4 onward is
            // CanCalu, index 3 (day 4) Tomorrow, index 2 (day 3) GetReward when isPickedUp equals
            // EGPS_BEEN_GOT and otherwise NotGet, and indexes 0 and 1 GetDone or NotGet by their
            // pickedUp entry.
            if (i >= licketUseCount + 1)
            {
                loginInfo.btnStatua = eLoginBtnType.CanCalu;
            }
            else if (i >= licketUseCount) // 明日领取
            {
                loginInfo.btnStatua = eLoginBtnType.Tomorrow;
            }
            else if (i == licketUseCount - 1 && _data.isPickedUp == (int)EGotPrizeState.EGPS_BEEN_GOT)//领取
            {
                loginInfo.btnStatua = eLoginBtnType.GetReward;
            }
            else if (_data.pickedUp.Count > i && _data.pickedUp[i] == (int)EPostalPrizeState.EPS_HAD_BEEN_PICKEDUP) // 已领取
            {
                loginInfo.btnStatua = eLoginBtnType.GetDone;
                loginInfo.gotDone = true;
            }
            else//今日漏领取
            {
                loginInfo.btnStatua = eLoginBtnType.NotGet;
                loginInfo.gotDone = true;
            }
            list.Add(loginInfo);
        }
        return list;
    }

    #region 登录奖励数据UI元素
    /// <summary>
    /// One day row: a day label, up to ActivityWindow.MAX_ITEM_NUM reward items with done marks,
    /// and five state buttons of which at most one is shown.
    /// </summary>
    public class LoginRewardUI : UIGroup
    {
        #region UI Var
        public UILabelEx dayTime;

        public BagItemGroup[] itemGroupList = new BagItemGroup[ActivityWindow.MAX_ITEM_NUM];
        public UISprite[] sptGotDoneMark = new UISprite[ActivityWindow.MAX_ITEM_NUM];
        /// <summary>
        /// Indexed by eLoginBtnType and sized by its Max member.
        /// </summary>
        public UIButtonEx[] loginPrizeBtns = new UIButtonEx[(int)eLoginBtnType.Max];
        #endregion

        public UISprite shadow;

        #region Data
        public DayLoginRwdInfo rwdInfo;
        #endregion

        #region OverRide Methods
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            this.dayTime = _parent.GetChildControl<UILabelEx>("Lbl_Time");
            UIButtonEx loginPrizeBtn = _parent.GetChildControl<UIButtonEx>("Btn_Get");
            this.loginPrizeBtns[(int)eLoginBtnType.GetReward] = loginPrizeBtn;
            this.loginPrizeBtns[(int)eLoginBtnType.Tomorrow] = _parent.GetChildControl<UIButtonEx>("Btn_TomorrowGet");
            this.loginPrizeBtns[(int)eLoginBtnType.CanCalu] = _parent.GetChildControl<UIButtonEx>("Btn_GetAgain");
            this.loginPrizeBtns[(int)eLoginBtnType.GetDone] = _parent.GetChildControl<UIButtonEx>("Btn_GetDone");
            this.loginPrizeBtns[(int)eLoginBtnType.NotGet] = _parent.GetChildControl<UIButtonEx>("Btn_NotGet");
            // Only Btn_Get gets a click handler; the other four buttons only display a state.
            EventDelegate.Set(loginPrizeBtn.onClick, OnGetSevenLoginReward);
            this.shadow = _parent.GetChildControl<UISprite>("Spt_Bg/Spt_Shadow");

            for (int i = 0; i < this.itemGroupList.Length; i++)
            {
                string path = string.Format("RewardList/Reward{0}", i + 1);
                BagItemGroup group = new BagItemGroup();
                group.InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
                this.itemGroupList[i] = group;
                this.sptGotDoneMark[i] = group.parent.GetChildControl<UISprite>("Spt_GetDone");
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Fills the row and renames it: day 3 becomes a0000000003, or b0000000003 when gotDone, so
        /// under name sorting open days come first, each group in day order.
        /// </summary>
        public void SetGroupValue(DayLoginRwdInfo _rwdInfo)
        {
            if (_rwdInfo == null)
            {
                return;
            }
            this.rwdInfo = _rwdInfo;
            this.dayTime.text = string.Format(GameMessage.GetLang("Act_DailySign_Day"), _rwdInfo.dayIdx);

            var itemList = _rwdInfo.itemList;
            int itemGroupCount = Mathf.Min(this.itemGroupList.Length, itemList.Count);
            for (int i = 0; i < itemGroupCount; i++)
            {
                this.itemGroupList[i].parent.SetActive(true);
                RewardStruct reward = itemList[i];
                this.itemGroupList[i].SetData(reward);
                this.itemGroupList[i].SetCount(reward.count.ToString());
                this.itemGroupList[i].itemNumber.fontSize = reward.count > 99999 ? 32 : 40;
                // Tips for the first three items (indexes 0 to 2) open to the right, the rest to
                // the left.
                this.itemGroupList[i].UseItemTips(i <= 2 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
                this.sptGotDoneMark[i].gameObject.SetActive(_rwdInfo.gotDone);
                this.sptGotDoneMark[i].type = reward.IsChip() ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Sliced;
            }
            for (int i = itemGroupCount; i < this.itemGroupList.Length; i++)
            {
                this.itemGroupList[i].parent.SetActive(false);
            }

            // Exactly one of the five buttons is active when btnStatua is one of these states; the
            // rest are hidden.
            NGUITools.SetActive(this.loginPrizeBtns[(int)eLoginBtnType.GetReward].gameObject, _rwdInfo.btnStatua == eLoginBtnType.GetReward);
            NGUITools.SetActive(this.loginPrizeBtns[(int)eLoginBtnType.Tomorrow].gameObject, _rwdInfo.btnStatua == eLoginBtnType.Tomorrow);
            NGUITools.SetActive(this.loginPrizeBtns[(int)eLoginBtnType.CanCalu].gameObject, _rwdInfo.btnStatua == eLoginBtnType.CanCalu);
            NGUITools.SetActive(this.loginPrizeBtns[(int)eLoginBtnType.GetDone].gameObject, _rwdInfo.btnStatua == eLoginBtnType.GetDone);
            NGUITools.SetActive(this.loginPrizeBtns[(int)eLoginBtnType.NotGet].gameObject, _rwdInfo.btnStatua == eLoginBtnType.NotGet);

            // 处理可领取与已领取的排序
            parent.name = string.Format("{0}{1}", _rwdInfo.gotDone ? "b" : "a", rwdInfo.dayIdx.ToString("D10"));
        }

        #region 领取
        public void OnGetSevenLoginReward()
        {
            // Sends the shared curActivityId with this row's day; the reply reaches
            // OnPickUpLoginPrizeRet only while the window's handler is registered.
            PluginSingleton<ActivityMgr>.Instance.PickUpLoginPrize(curActivityId, this.rwdInfo.dayIdx);
        }
        #endregion

        #endregion
    }
    #endregion

    #endregion
}
