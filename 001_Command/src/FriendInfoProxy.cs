/*
 * Renders one row of the friend list: avatar, level and name, last-login text, and buttons to
 * receive activity, give friendship, chat, inspect and delete. SetData fills all of these from a
 * FriendInfo entry and computes the countdown until giving is allowed again. It also writes a
 * numeric key into the row object's name. ShowDel toggles the delete button and narrows the
 * background to make room for it. Button handlers check daily counts in FriendMgr against VIP
 * limits before sending requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendInfoProxy : UIGroup
{
    private string friendName;
    private long cid;

    private int sptBgWidth;

    private UISprite sptBg;
    private UIButton btnGet;
    private UIButton btnChat;
    private UIButton btnCheck;
    private UIButton btnGive;
    private UILabel leftTimeLabel;
    private UIButton btnDelete;

    private UILabelEx lblInfo;
    private UILabelEx lblLogin;

    private ArenaInfo playerInfo;

    private UIPlayerGroup playerGroup = new UIPlayerGroup();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        btnGet = _parent.GetChildControl<UIButton>("Btn_Get");
        btnChat = _parent.GetChildControl<UIButton>("Btn_Chat");
        btnCheck = _parent.GetChildControl<UIButton>("Btn_Check");
        btnGive = _parent.GetChildControl<UIButton>("Btn_Give");
        leftTimeLabel = _parent.GetChildControl<UILabel>("Btn_Give/Lbl_Time");
        btnDelete = _parent.GetChildControl<UIButton>("Btn_Delete");

        lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_info");
        lblLogin = _parent.GetChildControl<UILabelEx>("Lbl_Login");

        // Captured once at init, so ShowDel always shrinks or restores from the original width
        // rather than from an already shrunk one.
        sptBgWidth = sptBg.width;

        EventDelegate.Set(btnGet.onClick, OnGet);
        EventDelegate.Set(btnChat.onClick, OnChat);
        EventDelegate.Set(btnCheck.onClick, OnCheck);
        EventDelegate.Set(btnGive.onClick, OnGive);
        EventDelegate.Set(btnDelete.onClick, OnDelete);

        // Hidden until SetData finds recvEnable set.
        NGUITools.SetActive(btnGet.gameObject, false);
    }

    public void SetData(core.FriendInfo.data _info, bool _showDel = false)
    {
        playerInfo = new ArenaInfo();
        playerInfo.SetData(_info);
        playerGroup.SetGroupValue(playerInfo);

        playerGroup.groupButton.onClick.Clear();
        lblInfo.text = string.Format("Lv.{0} {1}", _info.teamLevel, _info.name);
        // addTime is shown as the last-login time here, measured against VersionMgr's current
        // time.
        lblLogin.text = string.Format(GameMessage.GetLang("LastLoginTime"), TimeUtil.TimeStampToMaxDesc(_info.addTime, PluginSingleton<VersionMgr>.Instance.Now));
        friendName = _info.name;
        cid = _info.cid;
        bool giveEnable = _info.sendEnable;
        btnGive.isEnabled = giveEnable;
        NGUITools.SetActive(leftTimeLabel.gameObject, !giveEnable);

        if (!giveEnable)
        {
            // The offset is treated as seconds after local midnight at which giving becomes
            // available again.
            int refreshTimeOffset = _info.refreshTimeOffset;
            int leftTimes = 0;

            int nowSeconds = TimeUtil.ToUTC(DateTime.Now);

            TimeSpan nowSpan = DateTime.Now.TimeOfDay;
            // With an offset of 18000 (05:00): at 03:00 (10800 s) the countdown is 18000 − 10800 =
            // 7200 s. At 20:00 it is 14400 s to midnight plus 18000, giving 32400 s.
            if (nowSpan.TotalSeconds > refreshTimeOffset)
            {
                int distSeconds = TimeUtil.ToUTC(DateTime.Today.AddDays(1));
                leftTimes = distSeconds - nowSeconds + refreshTimeOffset;
            }
            else
            {
                leftTimes = refreshTimeOffset - (int)nowSpan.TotalSeconds;
            }

            leftTimeLabel.text = TimeUtil.SecondsToTime_HourMin(leftTimes);
        }

        bool canGet = _info.recvEnable;
        NGUITools.SetActive(btnGet.gameObject, canGet);

        // The key is 10000000000 − addTime, plus 1e10 when there is nothing to receive and plus
        // 1e10 when giving is possible. With addTime 1700000000, a receivable, non-givable row
        // gets 8300000000 and a non-receivable, givable row gets 28300000000.
        parent.name = (10000000000L - _info.addTime + (canGet ? 0 : 10000000000L) + (giveEnable ? 10000000000L : 0)).ToString();

        ShowDel(_showDel);
    }

    public void ShowDel(bool isShow)
    {
        btnDelete.gameObject.SetActive(isShow);

        if (isShow)
        {
            // Narrows the background by the avatar icon's width while the delete button is shown.
            sptBg.width = sptBgWidth - playerGroup.icon.width;
        }
        else
        {
            sptBg.width = sptBgWidth;
        }
    }

    #region Btns

    private void OnGet()
    {
        int todayActivityLimit = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyReceiveActivityLimit;
        // Blocks only when today's count equals the VIP limit exactly; it then shows a green fade
        // tip instead of sending.
        if (PluginSingleton<FriendMgr>.Instance.todayActivity == todayActivityLimit)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.green, GameMessage.GetLang("TodayPhysicalUpLimit"));
            return;
        }
        PluginSingleton<FriendMgr>.Instance.Send_ReceiveActivity(cid);
    }

    private void OnChat()
    {
        // Sets the private-chat target before the chat window opens.
        BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(friendName);
        DefaultOpen.OpenChatWindow();
    }

    private void OnCheck()
    {
        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenWnd(playerInfo);
    }

    private void OnGive()
    {
        // The give request takes a list of cids, so this single friend is wrapped in a one-element
        // list.
        List<long> friendsCid = new List<long>();
        friendsCid.Add(cid);

        if (PluginSingleton<FriendMgr>.Instance.todayTotalSend >= PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyGiveGiftTimesLimit)
        {
            // The message key depends on whether the VIP view is enabled.
            if (PluginSingleton<VersionMgr>.Instance.openVipView)
            {
                GameMessage.ShowMessage("GiveFriendFull");
            }
            else
            {
                GameMessage.ShowMessage("GiveFriendFull1");
            }
            return;
        }
        PluginSingleton<FriendMgr>.Instance.Send_GiveFriendshipTo(friendsCid);
    }

    private void OnDelete()
    {
        string toastMessage = string.Format(GameMessage.GetLang("IsConfirmDelete"), friendName);
        // Only the confirm callback sends the delete; cancelling does nothing.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(toastMessage,
        () =>
        {
            PluginSingleton<FriendMgr>.Instance.Send_DelFriend(cid);
        }, () =>
        {
        }, false);
    }

    #endregion
}
