/*
 * Login screen that shows the chosen server and logs into it on confirm. Its buttons also open the
 * server list and the account-move windows. ShowSelectSever fills the labels and stores serverID,
 * which ConfirmLoginSever later uses as the index into LoginMgr.serverList. Clearing the account
 * takes two confirmation prompts before LoginMgr.AccountRemove runs.
 */
using UnityEngine;
using System;

public class JpGameLoginWindow : BaseWindowWrapper<JpGameLoginWindow>
{
    private UIButton buttonLogin;
    private UIButton buttonChange;
    private UIButton accountMove;
    private UIButton btnClear;
    private UILabelEx serverName;
    private UILabelEx recommend;

    /// <summary>
    /// This is set by ShowSelectSever and stays 0 until a server is selected.
    /// </summary>
    private int serverID = 0;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonLogin = uiPrefab.GetChildControl<UIButtonEx>("Btn_Login");
        EventDelegate.Set(buttonLogin.onClick, ConfirmLoginSever);
        buttonChange = uiPrefab.GetChildControl<UIButton>("Btn_ChangeSever");
        EventDelegate.Set(buttonChange.onClick, BaseWindowWrapper<SeverListWindow>.Open);
        accountMove = uiPrefab.GetChildControl<UIButton>("Btn_UserMove");
        EventDelegate.Set(accountMove.onClick, BaseWindowWrapper<AccountMoveInWindow>.Open);

        btnClear = uiPrefab.GetChildControl<UIButton>("Btn_Clear");
        EventDelegate.Set(btnClear.onClick, ConfirmAgain);

        serverName = uiPrefab.GetChildControl<UILabelEx>("Btn_ChangeSever/Lbl_ServerName");
        recommend = uiPrefab.GetChildControl<UILabelEx>("Btn_ChangeSever/Lbl_Status");
        // The labels stay empty until ShowSelectSever is called.
        serverName.text = string.Empty;
        recommend.text = string.Empty;
    }

    void ConfirmLoginSever()
    {
        try
        {
            // serverID is used as the list index. If the lookup or any later step throws, the
            // catch falls back to LoginMgr.ReLogin.
            ServerInfo sever = Singleton<LoginMgr>.Instance.serverList[serverID];
            // A server under repair blocks login. With an openTime still in the future, the prompt
            // shows that time; otherwise it shows the generic maintenance text.
            if (sever.status == ServerStatus.Repair)
            {
                //maintenance
                if (sever.openTime > DateTime.Now)
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ServerMaintaining", sever.openTime.ToString(GameMessage.GetLang("TimeConversion"))));
                }
                else
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$maintenance"));
                }
                return;
            }
            Singleton<LoginMgr>.Instance.LoginSever(serverID);
            DoClose();
        }
        catch
        {
            Singleton<LoginMgr>.Instance.ReLogin();
        }
    }

    public void ShowSelectSever(ServerInfo sever)
    {
        serverName.text = sever.number + "       " + sever.name;
        if (PluginSingleton<VersionMgr>.Instance.severNumberShowInShortType)
        {
            // In short mode, ids above 1000 have 1000 subtracted before formatting, so id 1005
            // shows as 5 while id 7 stays 7.
            serverName.text = string.Format(GameMessage.GetLang("SERVER_NAME"), sever.id > 1000 ? sever.id - 1000 : sever.id) + "       " + sever.name;
        }
        recommend.text = SeverListWindow.GetServerLoadStateDesc(sever.load);
        serverID = sever.id;
    }

    /// <summary>
    /// Only OK in this first prompt leads to the second prompt, and only that prompt's delete
    /// button removes the account.
    /// </summary>
    public void ConfirmAgain()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("JpGameLogin_Clear_Tip")
            , GameMessage.GetLang("Cancel")
            , GameMessage.GetLang("OK")

            , () => { }
            , () => {
                confirmAgainTwiceCheck();
            }
            );
    }

    public void confirmAgainTwiceCheck()
    {
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("JpGameLogin_Clear_Tip_TwiceCheck")
            , GameMessage.GetLang("Cancel")
            , GameMessage.GetLang("JpGameLogin_Clear_Tip_TwiceCheckDelete")

            , () => { }
            , () => {
                Singleton<LoginMgr>.Instance.AccountRemove();
            }
            );
    }
}
