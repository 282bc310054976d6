/*
 * Shows a seven-day login reward list with a preview card. GetSevenLoginRwdInfoList turns the
 * activity manager's login data into one DayLoginRwdInfo per prize day, deriving each day's button
 * state from the picked-up and can-pick-up lists. RefreshRwardList reuses or clones LoginRwdGroup
 * rows from a hidden template and fills them, and each row's button sends a pick-up request for
 * its day. Replies to both registered packets refresh the list, and a pick-up reply also opens the
 * reward window.
 */
using c2g;
using core;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;

class ActivitySevenLogin : ActivitySubWindow
{
    public class LoginRwdGroup : UIGroup
    {
        const int MAX_ITEM_COUNT = 5;      // 显示奖励
        public UILabelEx lblDay;
        public UIButton btnGet;        // 领取
        public UIButton btnTomorrowGet;   // 明日领取
        public GameObject gotDone;
        public UIButton btnGetAgain;
        public DayLoginRwdInfo rwdInfo;

        /// <summary>
        /// Slot i binds to RewardList/Reward{i+1}, and each slot's done mark is looked up inside
        /// that slot.
        /// </summary>
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
        public UISprite[] sptGotDoneMark = new UISprite[MAX_ITEM_COUNT];
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblDay = _parent.GetChildControl<UILabelEx>("Lbl_Time");
            btnGet = _parent.GetChildControl<UIButton>("Btn_Get");
            EventDelegate.Set(btnGet.onClick, OnGetSevenLoginReward);

            btnTomorrowGet = _parent.GetChildControl<UIButton>("Btn_TomorrowGet");
            gotDone = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;
            btnGetAgain = _parent.GetChildControl<UIButton>("Btn_GetAgain");

            for (int i = 0; i < itemGroupList.Length; i++)
            {
                string strName = string.Format("RewardList/Reward{0}", i + 1);
                BagItemGroup itemGroup = new BagItemGroup();
                itemGroup.InitGroup(_parent.GetChildControl<Transform>(strName).gameObject);
                itemGroupList[i] = itemGroup;
                sptGotDoneMark[i] = itemGroup.parent.GetChildControl<UISprite>("Spt_GetDone");
            }
        }

        public void SetGroupValue(DayLoginRwdInfo _rwdInfo)
        {
            if (_rwdInfo == null)
                return;
            rwdInfo = _rwdInfo;
            lblDay.text = string.Format(GameMessage.GetLang("$Win_Act_SeventLogin_DayIdx"), _rwdInfo.dayIdx);

            List<RewardStruct> itemValueList = _rwdInfo.itemList;
            // Only as many slots as there are rewards are filled, at most five; the loop below
            // hides the rest.
            int step = Mathf.Min(itemGroupList.Length, itemValueList.Count);
            for (int i = 0; i < step; ++i)
            {
                itemGroupList[i].parent.SetActive(true);
                RewardStruct itemValue = itemValueList[i];
                itemGroupList[i].SetData(itemValue, false);
                itemGroupList[i].SetCount(itemValue.count.ToString(), false);
                // Counts above 99999 use a smaller font.
                itemGroupList[i].itemNumber.fontSize = itemValue.count > 99999 ? 32 : 40;
                // The first three slots anchor their tips on the right and the others on the left.
                itemGroupList[i].UseItemTips(i <= 2 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
                sptGotDoneMark[i].gameObject.SetActive(_rwdInfo.gotDone);
                sptGotDoneMark[i].type = itemValue.IsChip() ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Simple;
            }

            for (int i = step; i < itemGroupList.Length; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
            btnGet.gameObject.SetActive(_rwdInfo.btnStatua == eLoginBtnType.Normal);
            btnTomorrowGet.gameObject.SetActive(_rwdInfo.btnStatua == eLoginBtnType.CantGet);
            gotDone.SetActive(_rwdInfo.btnStatua == eLoginBtnType.Done);
            btnGetAgain.gameObject.SetActive(_rwdInfo.btnStatua == eLoginBtnType.AgainGet);
            // The name is a sort key: unclaimed days get "a" and claimed days get "b", and
            // ten-digit padding keeps days in numeric order. Day 3 unclaimed becomes a0000000003.
            parent.name = string.Format("{0}{1}", _rwdInfo.gotDone ? "b" : "a", rwdInfo.dayIdx.ToString("D10"));
        }

        public void OnGetSevenLoginReward()
        {
            // Activity id 1 is the only id GetSevenLoginRwdInfoList accepts.
            PluginSingleton<ActivityMgr>.Instance.PickUpLoginPrize(1, rwdInfo.dayIdx);
        }
    }

    UIButton btnRule;
    GameObject rwdGroupTemplate;
    List<LoginRwdGroup> rwdGroupList = new List<LoginRwdGroup>();
    ViewCardGroup viewCard;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rwdGroupList.Clear();
        string prefix = "UISv_Login/Panel";

        rewardPanel = uiPrefab.GetChildControl<UIPanel>(prefix);
        rewardTable = uiPrefab.GetChildControl<UITable>(prefix + "/UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>(prefix);
        // The template row stays inactive and is only cloned to make new rows.
        rwdGroupTemplate = uiPrefab.GetChildControl<Transform>("Prefab_Reward_Template").gameObject;
        rwdGroupTemplate.SetActive(false);
        subUIPanels.Add(rewardPanel);

        viewCard = new ViewCardGroup();
        viewCard.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_CardView").gameObject);
        RefreshViewCard();

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RULE_ACTIVITY_SEVEN_LOGIN);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 119, OnLoginPrizeInforRet, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 120, OnPickUpLoginPrizeRet, false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 119, OnLoginPrizeInforRet);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 120, OnPickUpLoginPrizeRet);
    }

    protected override void Refresh()
    {
        base.Refresh();
        RefreshRwardList();
    }

    void RefreshViewCard()
    {
        // Falls back to card 1034 when the general table gives no value; if the card is missing,
        // the preview is left unset.
        RefCard cardRef = RefCard.GetCardData(RefGeneral.GetIntValue("SevenLoginRewardCardID", 1034));
        if (cardRef == null)
            return;

        CardInfo cardInfo = new CardInfo();
        cardInfo.level = 1;
        // The first star level is used only when the card lists at least two; otherwise the
        // default is kept.
        if (cardRef.StarLevel.Count >= 2)
            cardInfo.starLevel = cardRef.StarLevel[0];
        cardInfo.cardData = cardRef;

        viewCard.SetCardGroupValue(cardInfo, this);
    }

    void RefreshRwardList()
    {
        List<DayLoginRwdInfo> listInfo = GetSevenLoginRwdInfoList();

        for (int i = 0; i < listInfo.Count; ++i)
        {
            // Rows are created on demand and kept, so a later refresh with fewer days hides the
            // surplus rows instead of destroying them.
            if (i >= rwdGroupList.Count)
            {
                LoginRwdGroup rwdGroup = new LoginRwdGroup();
                GameObject rwdObj = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
                rwdGroup.InitGroup(rwdObj);
                rwdGroupList.Add(rwdGroup);
            }

            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(listInfo[i]);
        }

        for (int i = listInfo.Count; i < rwdGroupList.Count; ++i)
        {
            rwdGroupList[i].parent.SetActive(false);
        }
        // Asks the table to lay out again after rows were added, shown or hidden.
        rewardTable.repositionNow = true;
    }

    List<DayLoginRwdInfo> GetSevenLoginRwdInfoList()
    {
        List<DayLoginRwdInfo> retList = new List<DayLoginRwdInfo>();
        LoginPrizeInfo.data sevenLoginData = PluginSingleton<ActivityMgr>.Instance.sevenLoginData;
        // Data for any other activity id yields an empty list, which hides every row.
        if (sevenLoginData.id != 1)
            return retList;

        int nCurDayIdx = 1;
        // nCurDayIdx is the 0-based index of the first day that cannot be claimed yet. A leading 0
        // in canPickUp sets it to the picked-up count; otherwise one more day is open. With two
        // picked-up entries it is 2 or 3; with none and no leading 0 it stays 1.
        if (sevenLoginData.canPickUp.Count > 0 && sevenLoginData.canPickUp[0] == 0)
            nCurDayIdx = sevenLoginData.pickedUp.Count;
        else if (sevenLoginData.pickedUp.Count > 0)
            nCurDayIdx = sevenLoginData.pickedUp.Count + 1;
        DayLoginRwdInfo dayLoginRwdInfo = null;
        for (int i = 0; i < sevenLoginData.prizeList.Count; ++i)
        {
            dayLoginRwdInfo = new DayLoginRwdInfo();
            dayLoginRwdInfo.dayIdx = i + 1;
            dayLoginRwdInfo.itemList = RefReward.GetRewardList(sevenLoginData.prizeList[i]);
            dayLoginRwdInfo.gotDone = false;
            // Worked through with nCurDayIdx 3 and pickedUp [1,1]: days 1 and 2 are Done, day 3 is
            // Normal because pickedUp has no entry for it, day 4 is CantGet, and day 5 onward is
            // AgainGet.
            if (i >= nCurDayIdx + 1)
                dayLoginRwdInfo.btnStatua = eLoginBtnType.AgainGet;
            else if (i >= nCurDayIdx)
                dayLoginRwdInfo.btnStatua = eLoginBtnType.CantGet;
            else if (i < nCurDayIdx && sevenLoginData.pickedUp.Count > i && sevenLoginData.pickedUp[i] == 1)
            {
                dayLoginRwdInfo.btnStatua = eLoginBtnType.Done;
                dayLoginRwdInfo.gotDone = true;
            }
            else
                dayLoginRwdInfo.btnStatua = eLoginBtnType.Normal;
            retList.Add(dayLoginRwdInfo);
        }
        return retList;
    }

    private void OnLoginPrizeInforRet(NetworkPacket _msg)
    {
        Refresh();
    }

    private void OnPickUpLoginPrizeRet(NetworkPacket _msg)
    {
        // The list is refreshed before the reward window opens with the returned prize id.
        Refresh();
        S_PickUpLoginPrize.data retMsg = _msg.GetPacketData<S_PickUpLoginPrize.data>();
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(retMsg.prizeId);
    }
}

public class DayLoginRwdInfo
{
    /// <summary>
    /// 1-based day number, used in the label, the row name and the pick-up request.
    /// </summary>
    public int dayIdx;
    public bool gotDone;     // 是否已领取状态: true 已领取, false, 未领取
    public List<RewardStruct> itemList = new List<RewardStruct>();
    public eLoginBtnType btnStatua = eLoginBtnType.AgainGet;  // 根据状态显示按钮
}
