/*
 * Fills and drives one row in the KakaoTalk friend list. InitGroup binds the row's child widgets
 * and buttons once. SetData then runs for each friend: it looks up the Kakao display name, user ID
 * and message permission in FriendMgr's kakaoGamePlayerInfoList, loads the avatar from a local
 * file, and sets the give/receive buttons and cooldown label. The button handlers read the fields
 * SetData left behind and send requests through FriendMgr or open windows, so SetData must run
 * before any handler. ShowDel toggles the delete button and narrows the background to fit it.
 */
using core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class KaKaoFriendInfoProxy : UIGroup
{
    /// <summary>
    /// Game-side player name from the last SetData; OnMakeFriend sends it with the add-friend
    /// request.
    /// </summary>
    private string name;

    /// <summary>
    /// Full background width, copied from the list proxy at init; ShowDel subtracts the avatar
    /// width from it.
    /// </summary>
    private int sptBgWidth;

    /// <summary>
    /// Label name: the Kakao nickname, or the Kakao name when the nickname is empty; empty when the
    /// friend has no Kakao entry.
    /// </summary>
    private string kakaoShowName;

    /// <summary>
    /// Filled from the entry's kakaoName, not its nickname, and Base64-encoded into the string
    /// OnGive passes to getSDKConfig.
    /// </summary>
    private string kakaoNickName = string.Empty;

    /// <summary>
    /// Kakao user ID used for give, receive, delete and the avatar file name; keeps its previous
    /// value if SetData finds no Kakao entry.
    /// </summary>
    public string kakaoUserID = string.Empty;

    private UISprite sptHeadIcon;

    private UISprite sptBg;

    private UIButton btnGet;

    private UIButton btnChat;

    private UIButton btnCheck;

    private UIButton btnGive;

    private UILabel leftTimeLabel;

    private UIButton btnDelete;

    private UILabelEx lblInfo;

    private UILabelEx lblLogin;

    /// <summary>
    /// Null until SetData, and OnCheck returns early while it is null.
    /// </summary>
    private FriendInfo.data info;

    /// <summary>
    /// Avatar loaded for this row; once set, later SetData calls reuse it instead of reading the
    /// file again.
    /// </summary>
    public Texture downLoadTex;

    public UITexture tex;

    /// <summary>
    /// True when the Kakao entry does not allow receiving messages; OnGive then shows a notice
    /// after sending the gift.
    /// </summary>
    private bool isIgnore;

    /// <summary>
    /// Built from the friend data in SetData and handed to the chat info window by OnCheck.
    /// </summary>
    private ArenaInfo playerInfo;

    public KaKaoFriendInfoProxy()
    {
    }

    public IEnumerator Co_LoadImg(string _shortUrl, Action<Texture, bool> _onComplete)
    {
        yield return new WaitForSeconds(2f);
        bool isSuccess = true;
        WWW www = new WWW(_shortUrl);
        yield return www;
        if (www.error != null)
        {
            UnityEngine.Debug.Log(string.Concat("-------------WWW download had an error:", www.error));
            isSuccess = false;
        }
        if (www.texture != null)
        {
            _onComplete(www.texture, isSuccess);
        }
        www.Dispose();
    }

    private void OnCheck()
    {
        if (this.info == null)
        {
            return;
        }
        BaseWindowWrapper<ChatInfoWindow>.instance.Open(this.playerInfo);
    }

    private void OnDelete()
    {
        string lang = GameMessage.GetLang("kakao_IsConfirmDelete");
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(lang, this.kakaoShowName), new EventDelegate.Callback(() =>
        {
            PluginSingleton<FriendMgr>.Instance.Send_KaKaoDelFriend(this.kakaoUserID);
        }), new EventDelegate.Callback(() =>
        {
            return;
        }), false);
    }

    private void OnGet()
    {
        // Daily activity equal to the VIP receive limit blocks the claim. Otherwise the claim is
        // sent only while the day's total sends are 50 or fewer: 50 sends still passes, 51 shows
        // the gift-limit prompt.
        if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoActivity == PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyReceiveActivityLimit)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.green, new string[] { GameMessage.GetLang("TodayPhysicalUpLimit") });
        }
        else if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoTotalSend <= 50)
        {
            PluginSingleton<FriendMgr>.Instance.Send_KaKaoReceiveActivity(this.kakaoUserID);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoSendGiftLimit"), null, null, false);
        }
    }

    private void OnGive()
    {
        List<string> strs = new List<string>()
        {
            this.kakaoUserID
        };
        // Stops once the day's total sends reach the VIP give limit; with a limit of 20 and 20
        // sends, only the full message shows, with no SDK call or request.
        if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoTotalSend >= PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyGiveGiftTimesLimit)
        {
            GameMessage.ShowMessage("GiveFriendFull1", new object[0]);
            return;
        }
        // The SDK call comes before the server request; its string carries the user ID twice and
        // the Base64 of kakaoNickName's bytes in the platform default encoding.
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(string.Concat(new string[] { "26_8_", this.kakaoUserID, "@kakao@", Convert.ToBase64String(Encoding.Default.GetBytes(this.kakaoNickName)), "@kakao@@kakao@@kakao@@kakao@", this.kakaoUserID }));
        UnityEngine.Debug.Log(string.Concat(new string[] { "-----------26_8_", this.kakaoUserID, "@kakao@@kakao@@kakao@@kakao@@kakao@", this.kakaoUserID }));
        PluginSingleton<FriendMgr>.Instance.Send_KaKaoGiveFriendshipTo(strs);
        // The gift request has already been sent even when the friend blocks messages; this branch
        // only adds a notice.
        if (this.isIgnore)
        {
            UnityEngine.Debug.Log("------------kakaoGiftDenyMsg");
            GameMessage.ShowMessage("kakaoGiftDenyMsg", new object[] { this.kakaoShowName, this.info.name });
        }
    }

    private void OnGiveConfirm()
    {
        // Asks for confirmation first; OnGive runs only on confirm, and cancel does nothing.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoGiveConfirm", new object[] { this.kakaoShowName, this.info.name }), new EventDelegate.Callback(this.OnGive), new EventDelegate.Callback(() => {
        }), false);
    }

    private void OnMakeFriend()
    {
        PluginSingleton<FriendMgr>.Instance.Send_KaKaoRequestAddFriend(this.name);
    }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Spt_LederHead is fetched both as a sprite and as the UITexture that shows the loaded
        // avatar.
        this.sptHeadIcon = _parent.GetChildControl<UISprite>("Spt_LederHead");
        this.sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        this.btnGet = _parent.GetChildControl<UIButton>("Btn_Get");
        this.btnChat = _parent.GetChildControl<UIButton>("Btn_Chat");
        this.btnCheck = _parent.GetChildControl<UIButton>("Btn_Check");
        this.btnGive = _parent.GetChildControl<UIButton>("Btn_Give");
        this.leftTimeLabel = _parent.GetChildControl<UILabel>("Btn_Give/Lbl_Time");
        this.btnDelete = _parent.GetChildControl<UIButton>("Btn_Delete");
        this.lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_Info");
        this.lblLogin = _parent.GetChildControl<UILabelEx>("Lbl_Login");
        this.tex = _parent.GetChildControl<UITexture>("Spt_LederHead");
        // Reads the width from FriendsWindow's friend list proxy, so that window must be set up
        // before any row.
        this.sptBgWidth = BaseWindowWrapper<FriendsWindow>.instance.kaKaoFriendListProxy.sptBgWidth;
        EventDelegate.Set(this.btnGet.onClick, new EventDelegate.Callback(this.OnGet));
        // The chat button sends an add-friend request rather than opening a chat.
        EventDelegate.Set(this.btnChat.onClick, new EventDelegate.Callback(this.OnMakeFriend));
        EventDelegate.Set(this.btnCheck.onClick, new EventDelegate.Callback(this.OnCheck));
        EventDelegate.Set(this.btnGive.onClick, new EventDelegate.Callback(this.OnGiveConfirm));
        EventDelegate.Set(this.btnDelete.onClick, new EventDelegate.Callback(this.OnDelete));
        // The receive button stays hidden until SetData finds recvEnable true.
        NGUITools.SetActive(this.btnGet.gameObject, false);
    }

    public void SetData(FriendInfo.data _info, bool _showDel = false)
    {
        this.playerInfo = new ArenaInfo();
        this.playerInfo.SetData(_info);
        this.kakaoShowName = string.Empty;
        // Friends without an entry here get an empty show name, while kakaoUserID, kakaoNickName
        // and isIgnore keep what an earlier call left.
        if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList.ContainsKey(_info.kakaoID))
        {
            this.kakaoShowName = (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoNickName == string.Empty ? PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoName : PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoNickName);
            this.kakaoNickName = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoName;
            this.isIgnore = !PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].isAllowToRecvMsg;
            UnityEngine.Debug.Log("-------------isIgnore" + this.isIgnore);
            UnityEngine.Debug.Log("-------------kakaofriend" + PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoName);
            this.kakaoUserID = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[_info.kakaoID].kakaoUserID;
        }
        this.info = _info;
        // With no Kakao entry the label reads " (name)", since the show name is empty.
        this.lblInfo.text = string.Format("{0} ({1})", this.kakaoShowName, _info.name);
        this.lblLogin.text = string.Format(GameMessage.GetLang("LastLoginTime"), TimeUtil.TimeStampToMaxDesc(_info.addTime, PluginSingleton<VersionMgr>.Instance.Now));
        // Each friend's row keeps its loaded avatar; a row object passed on from another friend shows none until
        // this friend's loads.
        if (this.downLoadTex != null)
        {
            this.tex.mainTexture = this.downLoadTex;
        }
        else
        {
            this.tex.mainTexture = null;
            // Reads the file named by the Kakao user ID under persistentDataPath/KaKaoImage; a
            // failed or missing load leaves the texture empty and caches nothing.
            CoDelegator.Instance.StartCoroutine(this.Co_LoadImg(string.Concat(new string[] { "file://", Application.persistentDataPath, "/KaKaoImage/", this.kakaoUserID, ".jpg" }), (Texture txt2D, bool isSuccess) => {
                if (txt2D == null || !isSuccess)
                {
                    this.tex.mainTexture = null;
                }
                else
                {
                    this.tex.mainTexture = txt2D;
                    this.downLoadTex = txt2D;
                }
            }));
        }
        this.name = _info.name;
        bool sendEnable = _info.sendEnable;
        // Give is disabled while sending is on cooldown, and the countdown label is shown exactly
        // then.
        this.btnGive.isEnabled = sendEnable;
        NGUITools.SetActive(this.leftTimeLabel.gameObject, !sendEnable);
        if (!sendEnable)
        {
            // refreshTimeOffset is used as seconds after midnight at which giving resets.
            int todayGiveTimeSec = _info.refreshTimeOffset;
            int _sec = 0;
            int now = TimeUtil.ToUTC(DateTime.Now);
            TimeSpan timeOfDay = DateTime.Now.TimeOfDay;
            // Before today's reset the wait is the rest of the time until it; after it, the wait
            // runs to tomorrow's reset. With offset 18000 and now 72000 s into the day: midnight
            // minus now is 14400, plus 18000 gives 32400 s, shown as 9 hours.
            if (timeOfDay.TotalSeconds <= todayGiveTimeSec)
            {
                _sec = todayGiveTimeSec - (int)timeOfDay.TotalSeconds;
            }
            else
            {
                int todayTimeStamp = TimeUtil.ToUTC(DateTime.Today.AddDays(1));
                _sec = todayTimeStamp - now + todayGiveTimeSec;
            }
            this.leftTimeLabel.text = TimeUtil.SecondsToTime_HourMin((double)_sec);
        }
        bool recvEnable = _info.recvEnable;
        NGUITools.SetActive(this.btnGet.gameObject, recvEnable);
        // Encodes an order into the row object's name. A later addTime gives a smaller number; a
        // row without a receivable gift adds 10^10, and a row that can still give adds 10^10.
        // addTime 400 with recv true and send false gives 9999999600; with recv false and send
        // true it gives 29999999600. The literal exceeds int, so the sum is long.
        this.parent.name = (10000000000 - _info.addTime + (recvEnable ? 0 : 10000000000) + (sendEnable ? 10000000000 : 0)).ToString();
        this.ShowDel(_showDel);
    }

    public void ShowDel(bool isShow)
    {
        this.btnDelete.gameObject.SetActive(isShow);
        if (isShow)
        {
            // Makes room for the delete button by shrinking the background by the avatar's width.
            this.sptBg.width = this.sptBgWidth - this.tex.width;
        }
        else
        {
            this.sptBg.width = this.sptBgWidth;
        }
    }
}
