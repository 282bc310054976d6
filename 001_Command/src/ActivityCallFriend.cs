/*
 * Shows the invite-friend activity panel: the player's invite code, the invites used against the
 * normal and level-ten limits, and buttons that share the code. On open it registers a handler for
 * packet (2, 43) and then asks CallFriendMgr for the code. Both that reply and each Refresh redraw
 * the labels from CallFriendMgr. The share buttons format the "InviteFriends" text with the code
 * and the two store URLs read at init, then hand it to mail, Line, Twitter or Facebook through
 * Application.OpenURL.
 */
using UnityEngine;
using CrystalNetClient;

public class ActivityCallFriend : ActivitySubWindow
{
	/// <summary>
	/// 奖励
	/// </summary>
	UIButton		btnGetReward;
	UILabelEx		lblCallFriendNum;
	UILabelEx		lblCallFriendLevelNum;
	
	UIButton		btnCopy;
	UILabelEx		lblCode;
	UIButton		btnMsn;
	UIButton		btnLine;
	UIButton		btnTwtter;
	UIButton		btnFacebook;
	
	string 			urlIphone;
	string			urlAndroid;

	public ActivityCallFriend()
	{
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		btnGetReward = uiPrefab.GetChildControl<UIButton>("Btn_GetReward");
		lblCallFriendNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_CallFriendNum");
		lblCallFriendLevelNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_CallFriendLevelNum");
		btnCopy = uiPrefab.GetChildControl<UIButton>("Btn_CopeCode");
		lblCode = uiPrefab.GetChildControl<UILabelEx>("Lbl_Code");
		btnMsn = uiPrefab.GetChildControl<UIButton>("Btn_Msn");
		btnLine = uiPrefab.GetChildControl<UIButton>("Btn_Line");
		btnTwtter = uiPrefab.GetChildControl<UIButton>("Btn_Twtter");
		btnFacebook = uiPrefab.GetChildControl<UIButton>("Btn_FaceBook");
		// when facebook null hide
		string tmpStr1 = "JP_CALLFRIEND_FACEBOOKURL" ;
		string tmpStr2 = GameMessage.GetLang("JP_CALLFRIEND_FACEBOOKURL");
		// The button is hidden when the lookup returns the key text itself, so there is no
		// separate Facebook URL string to open.
		if(tmpStr1.Equals(tmpStr2))
		{
			btnFacebook.gameObject.SetActive(false);
		}
		
		EventDelegate.Set(btnGetReward.onClick, OnGetRewardClick);
		EventDelegate.Set(btnCopy.onClick, OnCopyClick);
		EventDelegate.Set(btnMsn.onClick, OnMsnClick);
		EventDelegate.Set(btnLine.onClick, OnLineClick);
		EventDelegate.Set(btnTwtter.onClick, OnTwtterClick);
		EventDelegate.Set(btnFacebook.onClick, OnFaceBookClick);
		
		// Read once here and reused as the {1} and {2} arguments of every invite text.
		urlIphone = RefEntertainCodeURL.GetURL(1);
		urlAndroid = RefEntertainCodeURL.GetURL(2);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// The handler is registered before the request is sent, so the reply can reach
		// OnEntertainCode.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 43, OnEntertainCode, false);
		PluginSingleton<CallFriendMgr>.Instance.Send_EntertainCode();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		// Mirrors the registration in OnPreOpen, so replies stop redrawing the panel once it is
		// closing.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 43, OnEntertainCode);
	}
	
	protected override void Refresh()
	{
		base.Refresh();
		RefreshInfo();
	}
	
	private void OnEntertainCode(NetworkPacket _msg)
	{
		RefreshInfo();
	}

	void RefreshInfo()
	{
		// Shows used over limit; for example useNum 2 with a normal limit of 5 shows "2/5".
		lblCallFriendNum.text = PluginSingleton<CallFriendMgr>.Instance.useNum + "/" +
										RefEntertainCodePrize.GetNormalLimit();
		lblCallFriendLevelNum.text = PluginSingleton<CallFriendMgr>.Instance.lvTenUseNum + "/" +
										RefEntertainCodePrize.GetLevelTenLimit();
		lblCode.text = PluginSingleton<CallFriendMgr>.Instance.code;
	}

	void OnGetRewardClick()
	{
		CallFriendRewardWindow.Open();
	}
	
	/// <summary>
	/// 复制逻辑
	/// </summary>
	private void OnCopyClick()
	{
		// The code goes to getSDKConfig with a "16_" prefix, and the success message is shown
		// without checking any result.
		string value = "16_" + lblCode.text;
		PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(value);
		GameMessage.ShowMessage("CopySuccess");
	}
	
	/// <summary>
	/// Msns the click.
	/// </summary>
	private void OnMsnClick()
	{
		sendMail(GetNeedPushContent(), GameMessage.GetLang("InviteFriendsMsnTitle"));
	}
	
	/// <summary>
	/// 各个app逻辑
	/// </summary>
	private void OnLineClick()
	{
		string lineUrl = GameMessage.GetLang("JP_CALLFRIEND_LINEURL");
		string inviteFriend = GameMessage.GetLang("InviteFriends");
		
		// The formatted invite text is URL-escaped and appended directly to the localized base
		// URL.
		Application.OpenURL(lineUrl + WWW.EscapeURL( string.Format(inviteFriend,lblCode.text,urlIphone,urlAndroid)));
	}
	
	private void OnTwtterClick()
	{
		string twitterUrl = GameMessage.GetLang("JP_CALLFRIEND_TWITTERURL");
		string inviteFriend = GameMessage.GetLang("InviteFriends");
		
		Application.OpenURL(twitterUrl + WWW.EscapeURL( string.Format(inviteFriend,lblCode.text,urlIphone,urlAndroid)));
	}
	
	private void OnFaceBookClick()
	{
		string fbUrl = GameMessage.GetLang("JP_CALLFRIEND_FACEBOOKURL");
		string inviteFriend = GameMessage.GetLang("InviteFriends");
		
		Application.OpenURL(fbUrl + WWW.EscapeURL( string.Format(inviteFriend,lblCode.text,urlIphone,urlAndroid)));
	}
	
	private string GetNeedPushContent()
	{
		// Placeholders are {0} the invite code, {1} the iPhone URL and {2} the Android URL.
		return string.Format( GameMessage.GetLang("InviteFriends") ,lblCode.text,urlIphone,urlAndroid);
	}
	
	public void sendMail(string content, string title)
	{
		string receiver = string.Empty;
		string subject = GameMessage.GetLang("JPQA_SUBJECT");
		string body = content;
		body = System.Uri.EscapeDataString(content);
		subject = System.Uri.EscapeDataString(title);
		// Builds a mailto URI with no recipient and with the escaped subject and body as query
		// values, so spaces and ampersands in the text cannot split the query.
		Application.OpenURL("mailto:"+receiver+"?subject=" + subject + "&body=" + body);
	}
}
