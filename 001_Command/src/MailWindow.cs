/*
 * Runs the mailbox: a grid of mail rows built from the mail manager's list and kept in step with
 * server replies for load, new mail, pick-up, update and pick-up-all. The reply handlers are
 * registered on open, before the list request, and removed on close. Each row is a MailGroupView
 * keyed by mail sId in mailViewList. Rows are reused, added, or faded out and destroyed as replies
 * arrive. The grid orders them by the name each row builds from its claim state and send time. The
 * collect-all button is enabled only while some reward-type mail is unclaimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

public class MailWindow : BaseWindowWrapper<MailWindow>
{
    UIButton getAllReward;
    UIButton back;
    UIScrollView scrollView;
    UIPanel mailListPanel;
    UIGrid mailListGrid;
    GameObject mailPrefab;
    /// <summary>
    /// One row per displayed mail, keyed by sId; rows removed from here may still be fading out in
    /// the grid.
    /// </summary>
    Dictionary<long, MailGroupView> mailViewList = new Dictionary<long, MailGroupView>();

    public MailWindow() { }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The handlers go in first so the reply to the list request below is not missed.
        InitMsg();
        Singleton<MailMgr>.Instance.Send_LoadMailList();
    }

    protected override void OnClose()
    {
        base.OnClose();
        ClearMsg();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    public void InitMsg()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_LoadMailList, OnLoadMailList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_AddMail, OnAddMail, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_AddCustomMail, OnAddCustomMail, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_PickUpMail, OnPickUpMail, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_UpdateMail, OnUpdateMail, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_PickUpAllMail, OnPickUpAllMail, false);
    }

    public void ClearMsg()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_LoadMailList, OnLoadMailList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_AddMail, OnAddMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_AddCustomMail, OnAddCustomMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_PickUpMail, OnPickUpMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_UpdateMail, OnUpdateMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CHAT, (ushort)Pt.S_PickUpAllMail, OnPickUpAllMail);
    }

    protected override void OnInitUIControlLogic()
    {
        getAllReward = uiPrefab.GetChildControl<UIButton>("Btn_AllReceive");
        back = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        mailListPanel = uiPrefab.GetChildControl<UIPanel>("UISv_MailBox/Panel");
        subUIPanels.Add(mailListPanel);
        mailPrefab = uiPrefab.GetChildControl<Transform>("UISv_MailBox/Panel/Group_Mail").gameObject;
        mailListGrid = uiPrefab.GetChildControl<UIGrid>("UISv_MailBox/Panel/UIGrid");
        scrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_MailBox/Panel");
        EventDelegate.Set(getAllReward.onClick, OnGetAllReward);
        EventDelegate.Set(back.onClick, DoClose);
        // Rows are ordered by their GameObject names, which MailGroupView.SetData builds as a sort
        // key.
        mailListGrid.sorting = UIGrid.Sorting.Alphabetic;
    }

    void RefreshGetAllRewardState()
    {
        List<long> sIds = new List<long>();
        foreach (KeyValuePair<long, MailInfo> pair in Singleton<MailMgr>.Instance.mailInfoList)
        {
            if (pair.Value.mailType == MailType.SYSTEM_MESSAGE || pair.Value.mailType == MailType.GIFT_CODE || pair.Value.mailType == MailType.ACTIVITY_REWARD)// 获取提示或跨界邀请或应性活动
            {
                if (pair.Value.pickUpTime == 0)
                {
                    sIds.Add(pair.Key);
                }
            }
        }
        // Enabled only when at least one system, gift-code or activity-reward mail has pickUpTime
        // 0, which SetData treats as unclaimed.
        getAllReward.isEnabled = sIds.Count != 0;
    }

    void OnGetAllReward()
    {
        List<long> sIds = new List<long>();
        bool hasCard = false;
        bool hasEquip = false;
        foreach (KeyValuePair<long, MailInfo> pair in Singleton<MailMgr>.Instance.mailInfoList)
        {
            if (pair.Value.mailType == MailType.SYSTEM_MESSAGE || pair.Value.mailType == MailType.GIFT_CODE || pair.Value.mailType == MailType.ACTIVITY_REWARD)// 获取提示或跨界邀请或应性活动
            {
                if (pair.Value.pickUpTime == 0)
                {
                    sIds.Add(pair.Key);
                }
            }

            // Card and equipment presence is gathered over every mail in the list, not only the
            // claimable ones.
            if (pair.Value.HasCard())
            {
                hasCard = true;
            }

            if (pair.Value.HasEquip())
            {
                hasEquip = true;
            }
        }

        if (sIds.Count != 0)
        {
            // When either limit check returns true the request is not sent, so nothing is claimed.
            if (hasCard && PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
                return;
            if (hasEquip && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                return;
            Singleton<MailMgr>.Instance.Send_PickUpAllMail();
        }
        else
        {
            // With nothing to claim, only a message is shown.
            GameMessage.ShowMessage("NoRewardCanGet");
        }
    }

    protected void OnLoadMailList(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshMailList();
        RefreshGetAllRewardState();
    }

    private void OnAddMail(CrystalNetClient.NetworkPacket _packet)
    {
        var recv = _packet.GetPacketData<S_AddMail.data>();
        // Reads the new mail from the manager's list by sId, so the manager must already hold it;
        // the dictionary indexer throws otherwise.
        AddMail(Singleton<MailMgr>.Instance.mailInfoList[recv.sId]);
        RefreshGetAllRewardState();
    }

    private void OnAddCustomMail(CrystalNetClient.NetworkPacket _packet)
    {
        var recv = _packet.GetPacketData<S_AddCustomMail.data>();
        AddMail(Singleton<MailMgr>.Instance.mailInfoList[recv.newMail.sId]);
        RefreshGetAllRewardState();
    }

    private void OnPickUpMail(CrystalNetClient.NetworkPacket _packet)
    {
        var recv = _packet.GetPacketData<S_PickUpMail.data>();
        // A failed pick-up leaves the row and the button state as they are.
        if (!recv.success)
            return;
        MailInfo mailInfo = Singleton<MailMgr>.Instance.mailInfoList[recv.sId];
        MailGroupView mailView = mailViewList[recv.sId];
        // Reward-type mail opens the reward window with its rewards. Other types redraw the row,
        // whose name now takes the claimed prefix, and the grid is flagged to re-sort.
        if (mailInfo.mailType == MailType.SYSTEM_MESSAGE || mailInfo.mailType == MailType.GIFT_CODE || mailInfo.mailType == MailType.ACTIVITY_REWARD)  // 获取提示或跨界邀请或应性活动
        {
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(mailInfo.rewardList);
        }
        else
        {
            mailView.SetData(mailInfo);
            mailListGrid.repositionNow = true;
        }
        RefreshGetAllRewardState();
    }

    private void OnUpdateMail(CrystalNetClient.NetworkPacket _packet)
    {
        var recv = _packet.GetPacketData<S_UpdateMail.data>();
        // Only DEL changes the view; collect and any other type leave the rows alone.
        switch (recv.res)
        {
            //UPDATE_COLLECT = 2;           //收藏
            case ProtoEnum.UpdateMailType.UPDATE_COLLECT: { break; }
            //DEL = 3;                      //删除
            case ProtoEnum.UpdateMailType.DEL: { DelMail(recv.sId); break; }

        }
        RefreshGetAllRewardState();
    }

    private void OnPickUpAllMail(CrystalNetClient.NetworkPacket _packet)
    {
        var recv = _packet.GetPacketData<S_PickUpAllMail.data>();
        if (!recv.success)
            return;
        // Each claimed sId's row is faded out and dropped; DelMail ignores sIds that have no row.
        List<long> sIds = recv.sIds;
        foreach (long sid in sIds)
        {
            DelMail(sid);
        }
        RefreshGetAllRewardState();
    }

    private void DelMail(long _sid)
    {
        // Unknown sIds are skipped, so a repeated delete does nothing.
        if (mailViewList.ContainsKey(_sid))
        {
            MailGroupView mailGroupView = mailViewList[_sid];
            DelMailView(mailGroupView);
            mailViewList.Remove(_sid);
        }
    }

    private void DelMailView(MailGroupView mailGroupView)
    {
        // isDeling makes the row ignore clicks during the 0.5 s fade. The GameObject is destroyed
        // and the grid repositioned only when the tween finishes.
        mailGroupView.isDeling = true;
        TweenAlpha tweenAlpha = TweenAlpha.Begin(mailGroupView.parent, 0.5f, 0f);
        EventDelegate.Add(tweenAlpha.onFinished, () =>
        {
            UnityEngineExtends.Destroy(mailGroupView.parent);
            mailListGrid.repositionNow = true;
        });
    }

    private void RefreshMailList()
    {
        // Reuses existing rows by position: the first N mails fill the N old rows, further mails
        // get new rows, and old rows beyond the mail count are destroyed. With 5 rows and 3 mails,
        // rows 0–2 are rewritten and rows 3–4 destroyed. With 2 rows and 4 mails, two rows are
        // rewritten and two are added.
        List<MailGroupView> mailGroupList = new List<MailGroupView>(mailViewList.Values);
        mailViewList.Clear();
        int i = 0;
        int mailGroupListCount = mailGroupList.Count;
        foreach (KeyValuePair<long, MailInfo> pair in Singleton<MailMgr>.Instance.mailInfoList)
        {
            if (mailGroupListCount > i)
            {
                MailGroupView mailGroup = mailGroupList[i];
                mailGroup.SetData(pair.Value);
                // Clears the cached avatar so a reused row fetches the image for its new mail
                // instead of keeping the previous one.
                mailGroup.downLoadTex = null;
                if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend && pair.Value.facebookID != null)
                {
                    DownLoadImage(mailGroup);
                }
                mailViewList.Add(pair.Key, mailGroup);
            }
            else
            {
                AddMail(pair.Value);
            }
            ++i;
        }
        for (int j = i; j < mailGroupListCount; ++j)
        {
            MailGroupView mailGroup = mailGroupList[j];
            UnityEngineExtends.Destroy(mailGroup.parent);
        }
        // Flags the grid to re-sort by the new names and returns the scroll view to its start.
        mailListGrid.repositionNow = true;
        scrollView.ResetPosition();
    }

    private void AddMail(MailInfo mailInfo)
    {
        MailGroupView mailGroup = new MailGroupView();
        GameObject mailGroupGo = NGUITools.AddChild(mailListGrid.gameObject, mailPrefab);
        mailGroup.InitGroup(mailGroupGo);
        mailGroup.parent.SetActive(true);
        mailGroup.SetData(mailInfo);

        // The avatar download runs only when both Facebook switches are on and the mail carries a
        // facebookID.
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            Debug.Log("mailInfo.facebookID" + mailInfo.facebookID + mailInfo.senderName);
            if (mailInfo.facebookID != null)
            {
                DownLoadImage(mailGroup);
            }
        }

        mailListGrid.repositionNow = true;
        // Add throws if a row for this sId is already in the dictionary.
        mailViewList.Add(mailInfo.sId, mailGroup);
    }

    void DownLoadImage(MailGroupView _mailGroupView)
    {
        // A texture already downloaded for this row is reused without a new request.
        if (_mailGroupView.downLoadTex != null)
        {
            _mailGroupView.tex.mainTexture = _mailGroupView.downLoadTex;
            return;
        }
        // The coroutine runs on uiWindow. A null texture leaves the current image and the cache
        // untouched.
        uiWindow.StartCoroutine(_mailGroupView.Co_LoadImg(_mailGroupView.url, (Texture txt2D) =>
        {
            if (txt2D != null)
            {
                _mailGroupView.tex.mainTexture = txt2D;
                _mailGroupView.downLoadTex = txt2D;
            }
        }));
    }
}

/// <summary>
/// One mail row. It holds its widgets and MailInfo, shows the icon, title and countdown, sets a
/// sort name for the grid, and opens a detail window when clicked.
/// </summary>
public class MailGroupView : UIGroup
{
    const string MailUnreadIcon = "MailUnread";
    const string MailReadIcon = "MailRead";
    const string MailGiftIcon = "MailGift";

    /// <summary>
    /// Set when the row starts fading out; OnRevceive then does nothing.
    /// </summary>
    public bool isDeling = false;
    UIButton revceive;
    UILabelEx lblButtonDesc;
    CountDownLabel lblCountDown;
    UILabelEx explain;
    UISprite icon;
    bool isPickUp;
    bool isMessage;
    /// <summary>
    /// Hours taken from the mail, which RefreshExpireTime converts to milliseconds. Zero keeps the
    /// countdown hidden for unclaimed gift mail.
    /// </summary>
    long continueTime;
    MailInfo mailInfo;

    public UITexture tex;
    public Texture downLoadTex;
    public string url;
    public GameObject iconGo;

    public MailGroupView() { }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // The whole row is clickable as well as its button, and both lead to OnRevceive.
        groupButton = _parent.AddMissingComponent<UIEventTrigger>();
        revceive = _parent.GetChildControl<UIButton>("Btn_Function");

        lblCountDown = _parent.GetChildControl<CountDownLabel>("Lbl_Countdown");
        lblCountDown.useDayHour = true;

        explain = _parent.GetChildControl<UILabelEx>("Lbl_Explain");
        icon = _parent.GetChildControl<UISprite>("Spt_Icon");

        lblButtonDesc = _parent.GetChildControl<UILabelEx>("Btn_Function/Lbl_Content");

        // The Facebook widgets are looked up only when both switches are on, so tex and iconGo
        // stay null otherwise; the same switches guard every use of them.
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            iconGo = _parent.GetChildControl<Transform>("FaceBookInfo").gameObject;
            tex = _parent.GetChildControl<UITexture>("FaceBookInfo/Spt_Icon");
            UISprite mask = tex.gameObject.GetChildControl<UISprite>("Spt_Mask");
            mask.gameObject.SetActive(false);
        }

        EventDelegate.Set(revceive.onClick, OnRevceive);
        EventDelegate.Set(groupButton.onClick, OnRevceive);
    }

    public void SetData(MailInfo _mailInfo)
    {
        mailInfo = _mailInfo;
        // pickUpTime 0 means unclaimed; any other value is treated as the claim time.
        isPickUp = _mailInfo.pickUpTime != 0;
        isMessage = mailInfo.mailType == MailType.SERVER_INFO;

        // 时间
        RefreshExpireTime();

        // 按钮
        lblButtonDesc.text = GameMessage.GetLang("$Win_CardDetail_DetailContent");

        // 界面
        if (isMessage)
        {
            lblCountDown.enabled = false;
            RefIcon.SetSprite(icon, isPickUp ? MailReadIcon : MailUnreadIcon);
        }
        else
        {
            // This reads the continueTime set by RefreshExpireTime above, so that call must come
            // first. The countdown shows for claimed mail, or for unclaimed mail that has a time
            // limit.
            lblCountDown.enabled = isPickUp || continueTime != 0;
            RefIcon.SetSprite(icon, MailGiftIcon);
        }

        explain.text = mailInfo.title;

        // Facebook头像
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            if (mailInfo.facebookID != null)
            {
                iconGo.SetActive(true);
                // TryGetValue sets url to null when no icon URL is cached for this facebookID.
                PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.faceBookFriendIconURLDic.TryGetValue(mailInfo.facebookID, out url);
            }
        }

        // 排序参数
        long sortTime = 10000000000000L - _mailInfo.sendTime;
        // Sort key for the grid's alphabetic order. Unclaimed rows get prefix 0 and come first,
        // and a later sendTime gives a smaller number: sendTime 2000 gives 9999999998000, which
        // sorts before 1000's 9999999999000 when the digit counts match.
        parent.name = (isPickUp ? "1" : "0") + sortTime;
    }

    void RefreshExpireTime()
    {
        // Unclaimed mail counts down from sendTime by pickUpTimeLimit hours, and claimed mail from
        // pickUpTime by readRemainTime hours; 72 hours adds 259,200,000 ms.
        long dateTime = isPickUp ? mailInfo.pickUpTime : mailInfo.sendTime;
        continueTime = isPickUp ? mailInfo.readRemainTime : mailInfo.pickUpTimeLimit;
        continueTime = continueTime * 1000 * 3600;
        dateTime += continueTime;
        lblCountDown.SetExpiredTime(TimeUtil.FromUTC(dateTime));
    }

    void OnRevceive()
    {
        if (isDeling)
            return;
        // Server-info mail opens the system info window along with its claim state; any other type
        // opens the activity reward window.
        if (isMessage)
        {
            BaseWindowWrapper<SystemInforWindow>.Open();
            BaseWindowWrapper<SystemInforWindow>.instance.SetData(mailInfo.sId, isPickUp);
        }
        else
        {
            BaseWindowWrapper<ActivityRewardWindow>.Open();
            BaseWindowWrapper<ActivityRewardWindow>.instance.SetData(mailInfo.sId);
        }
    }

    public IEnumerator Co_LoadImg(string _shortUrl, Action<Texture> _onComplete)
    {
        Debug.Log("_shortUrl    " + _shortUrl);
        WWW www = new WWW(_shortUrl);
        yield return www;

        // On a download error the failure is logged and the callback is never called.
        if (www.error != null)
        {
            Debug.LogError("WWW download had an error:" + www.error);
            yield break;
        }

        if (www.texture != null)
        {
            // The callback is called only with a non-null texture.
            _onComplete(www.texture);
        }
        www.Dispose();
    }
}
