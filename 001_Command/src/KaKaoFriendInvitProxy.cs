/*
 * One row in the Kakao invite list. InitGroup binds the invite button, name label and avatar
 * texture, and SetData shows a Kakao friend and loads the avatar from a local file. OnInvite
 * checks limits, then passes an invite string to the platform SDK once the player confirms.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class KaKaoFriendInvitProxy : UIGroup
{
    private string name;

    private UIButton btnInvite;

    private UIButton btnDel;

    private UILabelEx lblInfo;

    public Texture downLoadTex;

    public UITexture tex;

    /// <summary>
    /// Set by SetData and read by OnInvite and by the list proxy's UpdateFriendInfo, so it is null
    /// until the first SetData.
    /// </summary>
    public KaKaoFriend info;

    public KaKaoFriendInvitProxy()
    {
    }

    /// <summary>
    /// Unlike the friend row's loader this starts at once; the callback fires only when WWW
    /// returned a texture, with isSuccess false on error.
    /// </summary>
    public IEnumerator Co_LoadImg(string _shortUrl, Action<Texture, bool> _onComplete)
    {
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

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.btnInvite = _parent.GetChildControl<UIButton>("Btn_Reward1");
        this.lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_info");
        this.tex = _parent.GetChildControl<UITexture>("Spt_LederHead");
        // Depth 5 draws the avatar above lower-depth widgets in the same panel.
        this.tex.depth = 5;
        EventDelegate.Set(this.btnInvite.onClick, new EventDelegate.Callback(this.OnInvite));
    }

    private void OnInvite()
    {
        // Checks run in order and the first failure shows its prompt: 30 or more invites today,
        // then the friend refusing messages, then isSupportEquip false.
        if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayInviteCount >= 30)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoInviteFull"), null, null, false);
        }
        else if (!this.info.isAllowToRecvMsg)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("friendDeny"), null, null, false);
        }
        else if (!this.info.isSupportEquip)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("friendEquipDoNotSupport"), null, null, false);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoInviteSure", new object[] { this.name }), new EventDelegate.Callback(() => {
                // Only the confirm callback calls the SDK; the string carries the user ID, the
                // Base64 of the display name in the default encoding, and the Kakao ID.
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(string.Concat(new string[] { "26_9_", this.info.kakaoUserID, "@kakao@", Convert.ToBase64String(Encoding.Default.GetBytes(this.name)), "@kakao@@kakao@@kakao@@kakao@", this.info.kakaoID }));
                UnityEngine.Debug.Log(string.Concat(new string[] { "--------------26_9_", this.info.kakaoUserID, "@kakao@", Convert.ToBase64String(Encoding.Default.GetBytes(this.name)), "@kakao@@kakao@@kakao@@kakao@", this.info.kakaoID }));
            }), new EventDelegate.Callback(() => {
            }), false);
        }
    }

    public void SetData(KaKaoFriend _info)
    {
        this.info = _info;
        // The display name falls back to kakaoName when the nickname is empty.
        this.name = (_info.kakaoNickName == string.Empty ? _info.kakaoName : _info.kakaoNickName);
        this.lblInfo.text = this.name;
        UnityEngine.Debug.Log("-------kakaoUserID  " + _info.kakaoUserID);
        UnityEngine.Debug.Log("---------kakaoUse" + _info.canNotInvite);
        UnityEngine.Debug.Log("---------isAllowToRecvMsg" + _info.isAllowToRecvMsg);
        // canNotInvite greys out the button, so OnInvite cannot run for that friend.
        this.btnInvite.isEnabled = !_info.canNotInvite;
        // A row already holding a texture reuses it; otherwise the file named by kakaoUserID is
        // loaded, and only a successful load is cached.
        if (this.downLoadTex != null)
        {
            this.tex.mainTexture = this.downLoadTex;
        }
        else
        {
            string _shortUrl = string.Concat(new string[] { "file://", Application.persistentDataPath, "/KaKaoImage/", this.info.kakaoUserID, ".jpg" });
            CoDelegator.Instance.StartCoroutine(this.Co_LoadImg(_shortUrl, (Texture txt2D, bool isSuccess) => {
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
    }
}
