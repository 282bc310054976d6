/*
 * Lets the player type a password to move an account in. Confirming opens a prompt, and only its
 * OK button sends the password through LoginMgr. The server reply arrives in OnAccountMoveIn,
 * which is registered in OnPreOpen and removed in OnPreClose, so replies are handled only while
 * the window is open. A successful reply restarts login and closes the window; any other result
 * shows an error message.
 */
using UnityEngine;
using core;
using core.ProtoEnum;
using CrystalNetClient;

public class AccountMoveInWindow : BaseWindowWrapper<AccountMoveInWindow> {
    private UIButton buttonClose;
    private UIInputEx inputPassword;
    private UIButton buttonConfirm;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();

        this.destroy = true;
    }

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(buttonClose.onClick, OnReturn);
        buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        EventDelegate.Set(buttonConfirm.onClick, ConfirmAccount);
        inputPassword = uiPrefab.GetChildControl<UIInputEx>("Ipt_Password");
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

        // This must pair with the UnregisterHandler call in OnPreClose, using the same two numbers
        // and callback, or a closed window could still receive replies.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 82, OnAccountMoveIn, false);
    }

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 82, OnAccountMoveIn);
    }

	protected override void OnClose()
	{
		base.OnClose();
	}

	void ConfirmAccount()
	{
        string password = inputPassword.value;
        // An empty password stops here with a tooltip, and nothing is sent.
        if (string.IsNullOrEmpty(password))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PasswordNoEmpty"));
            return;
        }
		// The send happens only in the OK callback of the confirmation prompt; Cancel does
		// nothing.
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AccountMoveTip", password), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, ()=>
        {
            Singleton<LoginMgr>.Instance.Send_AccountMoveIn(password);
        });
	}

    private void OnAccountMoveIn(NetworkPacket _msg)
    {
        c2a.R_AccountMoveIn.data msg = _msg.GetPacketData<c2a.R_AccountMoveIn.data>();
        GeneralErrorResult ret = msg.ret;
        switch (ret)
        {
            case GeneralErrorResult.ENUM_GE_SUCCESS:
                {
					Singleton<LoginMgr>.Instance.StartLogin();
					DoClose();
                }
                break;
            default:
                {
                    GameMessage.ShowMessage("AccountMoveError");
                }
				break;
        }
    }
}
