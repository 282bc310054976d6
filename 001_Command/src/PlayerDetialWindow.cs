/*
 * Drives the player detail window. On init it binds buttons from the prefab and wires optional
 * controls according to VersionMgr flags. When krKaKao is set, it hides several standard controls
 * and points the same fields at their copies under Spt_Kakao. OnPreOpen registers network
 * handlers, PlayerInforMgr events and the return hook, then fills the view through RefreshWnd;
 * OnPreClose removes exactly those registrations, so the two must stay paired. Replies for logout,
 * account move-out and border changes, plus name and icon events, flow back into handlers that
 * refresh the view or load the login stage, and moveData carries the move-out reply between its
 * prompts.
 */
using c2g;
using core;
using core.ProtoEnum;
using UnityEngine;


/// <summary>
/// BaseWindowWrapper supplies the static Open and instance access used throughout, both for this
/// window and for the other windows it opens.
/// </summary>
public class PlayerDetialWindow : BaseWindowWrapper<PlayerDetialWindow>
{

    UIProgressBarEx teamXp;
    UILabelEx lblExpPercent;
    UILabelEx lblTeamPower;
    /// <summary>
    /// Despite its name, RefreshPlayerDetail fills this label with the team level.
    /// </summary>
    UILabelEx lblLevellCap;
    /// <summary>
    /// Repointed to the Spt_Kakao label during init when krKaKao is set, so refreshes write to
    /// whichever label is active.
    /// </summary>
    UILabelEx lblPlayerID;
    UIButton btnChangedPortrait;
    UIButton btnChangeBorder;
    UIButton btnChangedName;
    UIButton btnLogOut;
    /// <summary>
    /// Only looked up when fastLogin is set; otherwise it stays null.
    /// </summary>
    UIButton btnAccountOut;
    /// <summary>
    /// Only looked up when jpHelpSys is set; otherwise it stays null.
    /// </summary>
    UIButton btnHelpSys;
	UIButton btnNotice;
	UIButton btnSetting;
    UIButton btnExchangedCode;
    /// <summary>
    /// Fetched in OnPreOpen, and only when jpMailHelp is set.
    /// </summary>
    UIButton btnReport;
    VIPGroup vipGroup = new VIPGroup();
    UIPlayerGroup playerGroup = new UIPlayerGroup();
    SettingGroup setting = new SettingGroup();
    /// <summary>
    /// These krKaKao controls are bound only under that flag; RefreshPlayerDetail reads
    /// lbkk_kakaoID under the same flag, so the flag must hold the same value at init and at
    /// refresh.
    /// </summary>
    UIButton btKK_Copy;
    UIButton btkk_Exit;
    UIButton btkk_LogOut;
    UIButton btkk_MsgNotice;
    UILabel  lbkk_kakaoID;
    UIButton btkk_NaverCafe;
    UIButton btnWeRec;

    /// <summary>
    /// Last move-out reply, read by ViewMoveOut, CopyCode and CloseMoveOutTip; OnAccountMoveOut
    /// must set it before any of them runs.
    /// </summary>
    S_AccountMoveOut.data moveData;

    /// <summary>
    /// Runs once to bind controls. Standard buttons are wired first; the krKaKao block then hides
    /// some of them and rebinds the fields, so that block must stay after the standard wiring.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        vipGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Spt_Vip").gameObject);

        UIButton btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        teamXp = uiPrefab.GetChildControl<UIProgressBarEx>("DetialContent/UIPrg_NewName");
        lblExpPercent = uiPrefab.GetChildControl<UILabelEx>("DetialContent/UIPrg_NewName/Lbl_Content");
        lblTeamPower = uiPrefab.GetChildControl<UILabelEx>("DetialContent/Lbl_TeamBattleValue");
        lblLevellCap = uiPrefab.GetChildControl<UILabelEx>("DetialContent/Lbl_HeroMaxLevelValue");
        lblPlayerID = uiPrefab.GetChildControl<UILabelEx>("DetialContent/Lbl_PlayerIDValue");
        btnChangedPortrait = uiPrefab.GetChildControl<UIButton>("Btn_ChangeHeadPic");
        btnChangeBorder = uiPrefab.GetChildControl<UIButton>("Btn_ChangeHeadFrame");
        btnChangedName = uiPrefab.GetChildControl<UIButton>("Btn_ChangeName");
        btnLogOut = uiPrefab.GetChildControl<UIButton>("Btn_Logout");
        btnWeRec = uiPrefab.GetChildControl<UIButton>("Btn_RecordWeb");
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);


        EventDelegate.Set(btnClose.onClick, Close);
        EventDelegate.Set(btnChangedPortrait.onClick, OnChangedPortrait);
        EventDelegate.Set(btnChangeBorder.onClick, BaseWindowWrapper<PlayerChangeHeadFrameWindow>.Open);
        EventDelegate.Set(btnChangedName.onClick, OnChangedName);
        EventDelegate.Set(btnLogOut.onClick, OnLogOut);
        // Btn_UserChange is fetched and wired only under fastLogin, and AccountMoveOut checks the
        // same flag again before sending.
        if (PluginSingleton<VersionMgr>.Instance.fastLogin)
        {
            btnAccountOut = uiPrefab.GetChildControl<UIButton>("Btn_UserChange");
            EventDelegate.Set(btnAccountOut.onClick, AccountMoveOut);
        }
        if (PluginSingleton<VersionMgr>.Instance.jpHelpSys)
        {
            btnHelpSys = uiPrefab.GetChildControl<UIButton>("Btn_HelpSys");
            EventDelegate.Set(btnHelpSys.onClick, OnOpenHelpSys);
        }
        setting.OnInitUI(uiPrefab.GetChildControl<Transform>("Setting").gameObject);

        btnSetting = uiPrefab.GetChildControl<UIButton>("Btn_Setting");
        btnSetting.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.notificationSetting);

        btnExchangedCode = uiPrefab.GetChildControl<UIButton>("Btn_ExchangeGift");
        btnNotice = uiPrefab.GetChildControl<UIButton>("Btn_Notice");
        // This check runs after the notificationSetting one, so ruClosePushBtn decides the
        // button's final visibility.
        btnSetting.gameObject.SetActive(!PluginSingleton<VersionMgr>.Instance.ruClosePushBtn);

        // With krCsWindows the settings button opens a confirmation prompt whose confirm action is
        // OnBtnQuest; otherwise it opens SettingWindow.
        if (PluginSingleton<VersionMgr>.Instance.krCsWindows)
        {
            EventDelegate.Set(btnSetting.onClick, ShowSendEmailNotice);
        }
        else
        {
            EventDelegate.Set(btnSetting.onClick, BaseWindowWrapper<SettingWindow>.Open);
        }

        EventDelegate.Set(btnExchangedCode.onClick, BaseWindowWrapper<ExchangeCodeWindow>.Open);
        // When there is no after-game notice, a fade tip is shown instead of opening NoticeWindow.
        EventDelegate.Set(btnNotice.onClick, () => 
		{
			if(!PluginSingleton<VersionMgr>.Instance.notice_AfterGame.HasNotice)
			{
				BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("NoSysNotice"));
				return;
			}
			else
			{
				BaseWindowWrapper<NoticeWindow>.instance.OpenWnd((SysNoticeType)Const.NoticeTime.AfterGame);
			}
		});
        // The button is visible only when supportWeRec holds and GetCloseWeRec returns false.
        btnWeRec.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.supportWeRec && !PluginSingleton<VersionMgr>.Instance.GetCloseWeRec());
        EventDelegate.Set(btnWeRec.onClick, () =>
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(3);
        });
        // Btn_NaverCafe_R is wired in every build; the krKaKao block hides it and wires its own
        // cafe button.
        EventDelegate.Set(uiPrefab.GetChildControl<UIButton>("Btn_NaverCafe_R").onClick, OnOpenNaverCafe);

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            uiPrefab.GetChildControl<Transform>("Spt_Kakao").gameObject.SetActive(true);
            uiPrefab.GetChildControl<UILabelEx>("DetialContent/Lbl_PlayerIDValue").gameObject.SetActive(false);
            uiPrefab.GetChildControl<UILabelEx>("DetialContent/Lbl_PlayerID").gameObject.SetActive(false);
            // The original label is hidden through the field before the field is repointed, so
            // RefreshPlayerDetail then fills the Spt_Kakao label.
            lblPlayerID.gameObject.SetActive(false);
            lblPlayerID = uiPrefab.GetChildControl<UILabelEx>("Spt_Kakao/Lbl_PlayerIDValue");

            uiPrefab.GetChildControl<UIButton>("Btn_ChangeHeadPic").gameObject.SetActive(false);
            btnChangedPortrait = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_ChangeHeadPic");
            EventDelegate.Set(btnChangedPortrait.onClick, OnChangedPortrait);

            // The standard logout button is hidden here, and btkk_Exit takes over OnLogOut.
            uiPrefab.GetChildControl<UIButton>("Btn_Logout").gameObject.SetActive(false);

            uiPrefab.GetChildControl<UIButton>("Btn_Notice").gameObject.SetActive(false);
            uiPrefab.GetChildControl<UIButton>("Btn_NaverCafe_R").gameObject.SetActive(false);
            btnNotice = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_Notice");
            EventDelegate.Set(btnNotice.onClick, () =>
            {
                if (!PluginSingleton<VersionMgr>.Instance.notice_AfterGame.HasNotice)
                {
                    BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("NoSysNotice"));
                    return;
                }
                else
                {
                    BaseWindowWrapper<NoticeWindow>.instance.OpenWnd((SysNoticeType)Const.NoticeTime.AfterGame);
                }
            });

            uiPrefab.GetChildControl<UIButton>("Btn_Setting").gameObject.SetActive(false);
            btnSetting = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_Setting");
            if (PluginSingleton<VersionMgr>.Instance.krCsWindows)
            {
                // Under krKaKao the settings button calls OnBtnQuest directly, without the prompt
                // used in the standard branch.
                EventDelegate.Set(btnSetting.onClick, OnBtnQuest);
            }
            else
            {
                EventDelegate.Set(btnSetting.onClick, BaseWindowWrapper<SettingWindow>.Open);
            }

            uiPrefab.GetChildControl<UIButton>("Btn_ExchangeGift").gameObject.SetActive(false);
            btnExchangedCode = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_ExchangeGift");
            EventDelegate.Set(btnExchangedCode.onClick, BaseWindowWrapper<ExchangeCodeWindow>.Open);

            btKK_Copy = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_Copy");
            // Uses the same 16_ prefix as CopyCode, here followed by the user ID held by
            // FriendMgr.
            EventDelegate.Set(btKK_Copy.onClick, () =>
            {
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("16_" + PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoinfo.UserID);
            });
            btkk_Exit = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_Exit");
            EventDelegate.Set(btkk_Exit.onClick, OnLogOut);
            btkk_LogOut = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_Logout");
            // btkk_LogOut opens the nullify prompt, while btkk_Exit runs the ordinary logout
            // prompt.
            EventDelegate.Set(btkk_LogOut.onClick, OnNullify);
            btkk_MsgNotice = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Tge_News");
            EventDelegate.Set(btkk_MsgNotice.onClick, () =>
            {
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_10");
            });

            lbkk_kakaoID = uiPrefab.GetChildControl<UILabel>("Spt_Kakao/Lbl_PlayerKakaoIDValue");

            btkk_NaverCafe = uiPrefab.GetChildControl<UIButton>("Spt_Kakao/Btn_NaverCafe");
            EventDelegate.Set(btkk_NaverCafe.onClick, OnOpenNaverCafe);
        }
    }

    /// <summary>
    /// Cancel closes the prompt; confirm runs OnBtnQuest.
    /// </summary>
    void ShowSendEmailNotice()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ShowSendEmailNotice"),
            GameMessage.GetLang("$Win_SystemPrompt_Cancel"),
            GameMessage.GetLang("$Win_Notice_Sure"),
            BaseWindowWrapper<SystemPromptWindow>.instance.DoClose,
            OnBtnQuest);
    }

    /// <summary>
    /// Fills the support address template with the player id for both the character and account
    /// parameters, plus the last server id. Under krKaKao a localized address replaces the
    /// formatted one entirely.
    /// </summary>
    void OnBtnQuest()
   {
		string charId = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id.ToString();
		string chnlId = getLastServerId();
		string url = "http://support.example:8090/cs?charId={0}&accId={1}&chnlId={2}";
		url = string.Format(url, charId, charId, chnlId);
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            url = GameMessage.GetLang("KRCSURL");
        }
        // The address goes to the SDK with the 6_ prefix, the same prefix OnOpenNaverCafe uses.
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("6_" + url);
    }

    /// <summary>
    /// krKaKao builds get a different community page; both go through the same SDK call.
    /// </summary>
    void OnOpenNaverCafe()
    {
        string urlNaver = "http://community.example/game";
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            urlNaver = "http://community.example/game-social";
        }
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("6_" + urlNaver);
    }

    /// <summary>
    /// Returns the last entry of the comma-separated LastServerId value; for example, "3,7,12"
    /// gives "12", and a value with no comma comes back whole. Shared by OnBtnQuest and sendMail.
    /// </summary>
    public static string getLastServerId()
    {
        string strLastServerIds = LocalSave.GetString("LastServerId");
        string[] strLastServerId = strLastServerIds.Split(',');
        if (strLastServerId.Length == 0)
        {
            return string.Empty;
        }
		return strLastServerId[strLastServerId.Length - 1];
    }

    /// <summary>
    /// Runs on each open. Every registration here has a matching removal in OnPreClose, including
    /// the krKaKao-only one, so changes must be mirrored there. RefreshWnd runs last so the view
    /// shows current data.
    /// </summary>
    protected override void OnPreOpen()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleType.ACCOUNT, (uint)AccountMessageType.MSG_OUT, OnGoBackToLoginWnd);
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleType.ACCOUNT, (uint)144, OnKaKaoLogOut);
        }
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ModuleType)2, (uint)AccountMessageType.MSG_ACCOUNTMOVEOUT, OnAccountMoveOut);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleType.PLAYER, (uint)PlayerMessageType.MSG_CHANGEPLAYERICONBORDER, ChangePlayerIconBorder);

        PluginSingleton<PlayerInforMgr>.Instance.changePlayerIconEvent += OnChangePlayerIconEvent;
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerNameEvent += OnChangePlayerNameEvent;
        // While the window is open, Launch.OnClickReturn closes it.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        base.OnPreOpen();

        btnExchangedCode.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.openExchangeCode);
        // btnReport is fetched on every open under jpMailHelp; EventDelegate.Set replaces the
        // earlier binding instead of stacking a second one.
        if (PluginSingleton<VersionMgr>.Instance.jpMailHelp)
        {
            btnReport = uiPrefab.GetChildControl<UIButton>("Btn_Report");
            btnReport.gameObject.SetActive(true);
            EventDelegate.Set(btnReport.onClick, ShowNotice);
        }
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleType.ACCOUNT, (uint)AccountMessageType.MSG_OUT, OnGoBackToLoginWnd);
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleType.ACCOUNT, (uint)144, OnKaKaoLogOut);
        }
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ModuleType)2, (uint)AccountMessageType.MSG_ACCOUNTMOVEOUT, OnAccountMoveOut);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleType.PLAYER, (uint)PlayerMessageType.MSG_CHANGEPLAYERICONBORDER, ChangePlayerIconBorder);
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerIconEvent -= OnChangePlayerIconEvent;
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerNameEvent -= OnChangePlayerNameEvent;
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
        base.OnPreClose();
    }

    /// <summary>
    /// Refreshes both the detail panel and the settings group; the name, icon and border handlers
    /// all come through here.
    /// </summary>
    void RefreshWnd()
    {
        RefreshPlayerDetail();
        setting.Refresh();
    }

    void RefreshPlayerDetail()
    {
        PlayerInfo pInfo = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
        vipGroup.SetVipGroup(PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel);
        playerGroup.SetGroupValue(pInfo);

        // Progress is current exp over UpExp for the team level. For example, 300 of 1200 puts
        // 0.25 on the bar and "300/1200" in the label; the float casts avoid integer division,
        // which would give 0.
        int curExp = pInfo.exp;
        int maxExp = RefTeamexp.GetRefTeamexp(pInfo.teamLevel).UpExp;
        float value = (float)curExp / (float)maxExp;
        teamXp.value = value;
        lblExpPercent.text = curExp + "/" + maxExp;
        lblTeamPower.text = PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetTeamPower().ToString();
        lblLevellCap.text = pInfo.teamLevel.ToString();
        // Shows the id without its first seven characters; for example, 1000001234567 becomes
        // 234567.
        string id = pInfo.id.ToString();
        string sub = id.Substring(7, id.Length - 7);
        lblPlayerID.text = sub;
        // lbkk_kakaoID is assigned only in the krKaKao init block, so it is read only under the
        // same flag.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            lbkk_kakaoID.text = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoinfo.UserID;
        }

    }

    void OnChangedPortrait()
    {
		BaseWindowWrapper<PlayerChangeHeadPicWindow>.Open ();
    }

    void ShowNotice()
    {
        BaseWindowWrapper<ExplainWindow>.instance.DoOpen();
    }

    /// <summary>
    /// Builds a mailto link. The body template receives the last server id, player name and player
    /// id in that order. The subject and body are escaped with Uri.EscapeDataString so spaces and
    /// characters such as &amp; don't break the query, while the address is used as is.
    /// </summary>
    public void sendMail()
    {
        string sendmail = GameMessage.GetLang("JPQA_EMAIL");
        string mailtitle = GameMessage.GetLang("JPQA_SUBJECT");
        string mailbody = string.Format(GameMessage.GetLang("JPQA_BODY"), getLastServerId(), PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);
        mailbody = System.Uri.EscapeDataString(mailbody);
        mailtitle = System.Uri.EscapeDataString(mailtitle);
        Application.OpenURL("mailto:" + sendmail + "?subject=" + mailtitle + "&body=" + mailbody);
    }

    void OnChangedName()
    {
        BaseWindowWrapper<PlayerChangeNameWindow>.Open();
    }

    /// <summary>
    /// Cancel does nothing; confirm asks the SDK to log in again.
    /// </summary>
    void OnLogOut()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Logout")
            , GameMessage.GetLang("TakeOffAllEquipTips_No")
            , GameMessage.GetLang("TakeOffAllEquipTips_Yes")
            , UnityEngineExtends.DoNothing,
            () =>
            {
                PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(1);
            });
    }

    void OnOpenHelpSys()
    {
        BaseWindowWrapper<HelpSysWindow>.instance.DoOpen();
    }

    void AccountMoveOut()
    {
        if (PluginSingleton<VersionMgr>.Instance.fastLogin)
        {
            PluginSingleton<PlayerInforMgr>.Instance.Send_AccountMoveOut();
        }
    }

    /// <summary>
    /// On confirm, sends the logout request built with argument 1; OnKaKaoLogOut acts only on
    /// successful replies whose type is 1.
    /// </summary>
    void OnNullify()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoNullifyNotice")
            , GameMessage.GetLang("TakeOffAllEquipTips_No")
            , GameMessage.GetLang("TakeOffAllEquipTips_Yes")
            , UnityEngineExtends.DoNothing,
            () =>
            {
                Launch.session.Send(make_C0190_KaKaoLogout.Make(1));
            });
    }

    /// <summary>
    /// Handles the krKaKao logout reply. On success with type 1, it calls the SDK and then sends
    /// make_C0152_Logout; every other reply is only logged.
    /// </summary>
    void OnKaKaoLogOut(CrystalNetClient.NetworkPacket _msg)
    {
        S_KaKaoLogout.data msg = _msg.GetPacketData<S_KaKaoLogout.data>();
        Debug.Log("-------------OnKaKaoLogOut12222");
        if (msg.success)
        {
            if (msg.type == 1)
            {
                Debug.Log("-------------OnKaKaoLogOut");
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_2");
                Launch.session.Send(make_C0152_Logout.Make());
            }
        }
    }

    /// <summary>
    /// Login state, the player id, the boss inspiring time and the login cache are all cleared
    /// before LoadStage, so the login stage starts without the old session's values.
    /// </summary>
    void OnGoBackToLoginWnd(CrystalNetClient.NetworkPacket _msg)
    {
        // 回到LoginWind界面
        Account_ThirdPlatform.Instance.reLoginStyle = 1;   // 正常登录
        LoginMgr.Instance.loginStyle = LoginStyle.Logined;
        PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id = 0;
        WorldBossMgr.Instance.InspiringTime = 0;
        LoginMgr.Instance.ClearLoginCache();

        StageMgr.Instance.LoadStage(GameStage.Login);
    }

    /// <summary>
    /// Stores the reply in moveData before ViewMoveOut reads it.
    /// </summary>
    void OnAccountMoveOut(CrystalNetClient.NetworkPacket _msg)
    {
        moveData = _msg.GetPacketData<S_AccountMoveOut.data>();
        ViewMoveOut();
    }

    /// <summary>
    /// On RESULT_OK, shows the move-out password and remaining time with copy and accept actions.
    /// Any other result shows its numeric code through ShowMessage.
    /// </summary>
    void ViewMoveOut()
    {
        GeneralErrorResult ret = (GeneralErrorResult)moveData.ret;
        switch (ret)
        {
            case GeneralErrorResult.RESULT_OK:
                // CopyCode and CloseMoveOutTip are the prompt's two actions, passed in that order
                // after the two button captions.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AccountMoveOut", moveData.pwd, TimeUtil.SecondsToTime_One(moveData.remain)),
                "$Win_Activity_CallFriend_CopeId",
                "$Win_SystemPrompt_Accept",
                CopyCode,
                CloseMoveOutTip);
                break;
            default:
                GameMessage.ShowMessage(moveData.ret.ToString());
                break;
        }
    }

    /// <summary>
    /// Sends the stored password to the SDK with the 16_ prefix, then shows the CopySuccess
    /// message; the password comes from moveData, not from the prompt text.
    /// </summary>
    void CopyCode()
    {
        string cmdStr = "16_" + moveData.pwd;
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(cmdStr);
        GameMessage.ShowMessage("CopySuccess");
    }

    /// <summary>
    /// Shows a tip with the remaining time. One of its actions is ViewMoveOut, which rebuilds the
    /// code prompt from the same moveData, so remain is not updated between the two prompts.
    /// </summary>
    void CloseMoveOutTip()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AccountOutTip", TimeUtil.SecondsToTime_One(moveData.remain)),
            UnityEngineExtends.DoNothing,
            ViewMoveOut);
    }

    /// <summary>
    /// Refreshes only on RESULT_OK; a failed border change leaves the view as it was.
    /// </summary>
    void ChangePlayerIconBorder(CrystalNetClient.NetworkPacket _msg)
    {
        S_ChangePlayerIconBorder.data msg = _msg.GetPacketData<S_ChangePlayerIconBorder.data>();
        if (msg.ret == SettingResult.RESULT_OK)
        {
            RefreshWnd();
        }
    }

    /// <summary>
    /// After refreshing, also closes the rename window, since a name event means the change went
    /// through.
    /// </summary>
    void OnChangePlayerNameEvent(string _name)
    {
        RefreshWnd();
        BaseWindowWrapper<PlayerChangeNameWindow>.Close();
    }

    /// <summary>
    /// The card id is not used; any icon change triggers a full refresh.
    /// </summary>
    void OnChangePlayerIconEvent(int _cardId)
    {
        RefreshWnd();
    }
}
