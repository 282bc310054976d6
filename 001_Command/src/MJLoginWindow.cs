/*
 * Account login form. The two input fields write straight into Account_MJ on every change, so the
 * confirm button's Account_MJ.ConfirmLogin uses whatever was typed. The register button opens
 * MJRegWindow. The return button appears only when both a saved user and a saved password exist.
 */
using UnityEngine;

/// <summary>
/// 注册页面控制
/// </summary>
public class MJLoginWindow : BaseWindowWrapper<MJLoginWindow>
{
    UIButton buttonClose;
    UIButton buttonRegister;
    UIButton buttonConfirm;

    UIInputEx inputPassword;
    UIInputEx inputAccount;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        // Set after the base call so the base defaults do not override it.
        destroy = true;
    }

    /// <summary>
    /// UI控件上的事件监听绑定
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        buttonRegister = uiPrefab.GetChildControl<UIButton>("Btn_RegUser");
        buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");

        EventDelegate.Set(buttonClose.onClick, DoClose);
        EventDelegate.Set(buttonRegister.onClick, BaseWindowWrapper<MJRegWindow>.Open);
        EventDelegate.Set(buttonConfirm.onClick, Singleton<Account_MJ>.Instance.ConfirmLogin);

        inputAccount = uiPrefab.GetChildControl<UIInputEx>("Ipt_Account");
        inputPassword = uiPrefab.GetChildControl<UIInputEx>("Ipt_Password");
        EventDelegate.Set(inputAccount.onChange, InputAccount);
        // Both fields share one handler that copies both values, so editing either keeps the
        // stored user and password in step.
        EventDelegate.Set(inputPassword.onChange, InputAccount);
        inputPassword.keyboardType = UIInput.KeyboardType.Default;
        inputAccount.keyboardType = UIInput.KeyboardType.Default;

    }



    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Without a complete saved account the return button is hidden, leaving login or
        // registration as this form's only actions.
        buttonClose.gameObject.SetActive(!string.IsNullOrEmpty(Singleton<Account_MJ>.Instance.MJPsw) && !string.IsNullOrEmpty(Singleton<Account_MJ>.Instance.MJUser));
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        //排除不同属性页面状态初始化数据互相干扰的情况
        if (inputAccount != null)
        {
            inputAccount.value = string.Empty;
        }
        if (inputPassword != null)
        {
            inputPassword.value = string.Empty;
        }
    }



    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Copies both fields on each change, so an empty field clears the stored value.
    /// </summary>
    void InputAccount()
    {
        Singleton<Account_MJ>.Instance.MJUser = inputAccount.value;
        Singleton<Account_MJ>.Instance.MJPsw = inputPassword.value;
    }


}
