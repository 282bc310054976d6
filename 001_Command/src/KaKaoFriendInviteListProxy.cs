/*
 * Runs the Kakao invite tab. OnInitUI sets up the list viewer, four reward buttons and two
 * window-message handlers, and Refresh redraws the list, invite count and reward buttons from
 * FriendMgr's kakaoInviteInfo. Reward clicks send C1317 with the button index. Server replies
 * arrive through WinMsg at OnRefresh, with a new friend list, and at OnRefreshReward, which sets
 * button states. UpdateFriendInfo re-sets the single row that matches a Kakao ID.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class KaKaoFriendInviteListProxy : SubWindow
{
    private GameObject reqTemp;

    private UILabelEx lblNoReq;

    private UILabelEx lblInviteCount;

    private List<UIButton> btRewardList = new List<UIButton>();

    /// <summary>
    /// UpdateFriendInfo matches its wrapCardList rows by info.kakaoID.
    /// </summary>
    public KaKaoInviteListViewer itemListview = new KaKaoInviteListViewer();

    public KaKaoFriendInviteListProxy()
    {
    }

    private void GetReward(int id)
    {
        // The prompt opens right after sending, without waiting for a reply; button states change
        // only when OnRefreshReward runs.
        Launch.session.Send(make_C1317_KaKaoFriendInviteRewardList.Make(id));
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoInviteRewardTip"), null, null, false);
    }

    public void Hide()
    {
        this.parent.SetActive(false);
    }

    public override void OnInitUI(GameObject _parent, BaseWindow _widnow)
    {
        base.OnInitUI(_parent, _widnow);
        this.itemListview.Init(_parent.GetChildControl<UIPanel>("UIElsSv_FriendsList/Panel"));
        this.lblNoReq = this.parent.GetChildControl<UILabelEx>("Lbl_NoFriendTip");
        this.lblNoReq.text = GameMessage.GetLang("kakaoNoFriendTip");
        this.lblInviteCount = this.parent.GetChildControl<UILabelEx>("Lbl_FriendGift");
        this.reqTemp = this.parent.GetChildControl<Transform>("UIElsSv_FriendsList/Panel/FriendInfoTemp").gameObject;
        // The template row is hidden so it does not show as a row itself.
        this.reqTemp.gameObject.SetActive(false);
        this.btRewardList.Add(this.parent.GetChildControl<UIButton>("Btn_Reward1"));
        this.btRewardList.Add(this.parent.GetChildControl<UIButton>("Btn_Reward2"));
        this.btRewardList.Add(this.parent.GetChildControl<UIButton>("Btn_Reward3"));
        this.btRewardList.Add(this.parent.GetChildControl<UIButton>("Btn_Reward4"));
        // Each button sends its own index, 0 to 3, as the reward ID.
        EventDelegate.Set(this.btRewardList[0].onClick, () => this.GetReward(0));
        EventDelegate.Set(this.btRewardList[1].onClick, () => this.GetReward(1));
        EventDelegate.Set(this.btRewardList[2].onClick, () => this.GetReward(2));
        EventDelegate.Set(this.btRewardList[3].onClick, () => this.GetReward(3));
        // All four start disabled until reward states arrive.
        this.btRewardList[0].isEnabled = false;
        this.btRewardList[1].isEnabled = false;
        this.btRewardList[2].isEnabled = false;
        this.btRewardList[3].isEnabled = false;
        // The invite-info message drives the reward buttons, and the reward-list message carries
        // the friend list for OnRefresh.
        WinMsg.RegisterMsg(WinMsgType.M_WS1315_KAKAO_INVITE_INFO, new BroadcastCallBack(this.OnRefreshReward));
        WinMsg.RegisterMsg(WinMsgType.M_WC1319_KAKAO_INVITE_REWARD_LIST, new BroadcastCallBack(this.OnRefresh));
    }

    public void OnRefresh(params object[] _objs)
    {
        // Expects the first argument to be a List<KaKaoFriend>; any other type throws on the cast.
        List<KaKaoFriend> kaKaoFriends = (List<KaKaoFriend>)_objs[0];
        this.itemListview.SetListView(kaKaoFriends);
    }

    public void OnRefreshReward(params object[] _objs)
    {
        // A null list logs an error and leaves the buttons as they were.
        if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.invitedRewardList == null)
        {
            UnityEngine.Debug.LogError("奖励列表数据为空");
            return;
        }
        for (int i = 0; i < PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.invitedRewardList.Count; i++)
        {
            // Status 1 enables the matching button and any other value disables it. Entries map by
            // index to the four buttons, so the list may hold at most four.
            if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.invitedRewardList[i] != 1)
            {
                this.btRewardList[i].isEnabled = false;
            }
            else
            {
                this.btRewardList[i].isEnabled = true;
            }
        }
    }

    public override void Refresh()
    {
        this.itemListview.RefreshListView(PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGameInviteInfoList);
        this.RefreshInvNum();
        // Passes an empty array, since OnRefreshReward reads FriendMgr directly.
        this.OnRefreshReward(new object[0]);
    }

    public void RefreshInvNum()
    {
        int count = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGameInviteInfoList.Count;
        // With krNofriendTip set, the no-friends label is blanked; otherwise it is shown only when
        // the invite list is empty.
        if (!PluginSingleton<VersionMgr>.Instance.krNofriendTip)
        {
            this.lblNoReq.enabled = count == 0;
        }
        else
        {
            this.lblNoReq.text = string.Empty;
        }
        this.lblInviteCount.text = GameMessage.GetLang("kakaoInviteCount", new object[] { PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.invitedCount });
    }

    public void UpdateFriendInfo(KaKaoFriend info)
    {
        for (int i = 0; i < this.itemListview.wrapCardList.Count; i++)
        {
            // Only the first row whose Kakao ID matches is updated; the loop stops there.
            if (this.itemListview.wrapCardList[i].info.kakaoID == info.kakaoID)
            {
                this.itemListview.wrapCardList[i].SetData(info);
                break;
            }
            else
            {
                UnityEngine.Debug.LogError(string.Concat("无效的好友名：", info.kakaoName));
            }
        }
        // The count label is refreshed even when no row matched.
        this.RefreshInvNum();
    }
}
