/*
 * Runs the account registration form with account, password and confirm-password fields. Each
 * field is validated when it loses focus, which sets its check sprite and warning label. A long
 * enough, unfiltered account name is sent to the server for an availability check, and the (241,
 * 96) reply updates accountSuccess. Confirm repeats every rule in a fixed order and sends
 * RegAccount only if all pass. The reply handler lives between OnPreOpen and OnPreClose, and
 * closing clears all three inputs.
 */
using UnityEngine;
using System. Text. RegularExpressions;
public class MJRegWindow : BaseWindowWrapper<MJRegWindow>
{
    private UIButton buttonClose;
    private UIButton buttonRegister;

    private UIInputEx inputAccount;
    private UISprite checkAccount;
    private UILabelEx waringAccount;

    private UIInputEx inputPassword;
    private UISprite checkPassword;
    private UILabelEx waringPassword;

    private UIInputEx inputRepassword;
    private UISprite checkRepassword;
    private UILabelEx waringRepassword;

    /// <summary>
    /// Result of the last server name check. It is reset to true on every open, so Confirm is not
    /// blocked before any reply arrives.
    /// </summary>
    private bool accountSuccess;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        destroy = true;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonClose= uiPrefab.GetChildControl<UIButton>("Btn_Close");
        buttonRegister = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        EventDelegate.Set(buttonClose.onClick, OnReturn);
        EventDelegate.Set(buttonRegister.onClick, ConfirmAccount);

        inputAccount = uiPrefab.GetChildControl<UIInputEx>("Ipt_Account");
        UIEventListener.Get(inputAccount.gameObject).onSelect = SelectAccount;
        // Requests an ASCII-capable on-screen keyboard for the account field; the two password
        // fields do the same.
        inputAccount.keyboardType = UIInput.KeyboardType.ASCIICapable;

        checkAccount= uiPrefab.GetChildControl<UISprite>("Spt_CheckAccount");
        // Blank sprite and empty warning, so no status shows before the first input.
        RefIcon.SetSprite(checkAccount, string.Empty);
        waringAccount= uiPrefab.GetChildControl<UILabelEx>("Lbl_WaringAccount");
        waringAccount.text = string.Empty;

        inputPassword = uiPrefab.GetChildControl<UIInputEx>("Ipt_Password");
        UIEventListener.Get(inputPassword.gameObject).onSelect = SelectPassword;
        inputPassword.keyboardType = UIInput.KeyboardType.ASCIICapable;
        checkPassword= uiPrefab.GetChildControl<UISprite>("Spt_CheckPassword");
        waringPassword = uiPrefab.GetChildControl<UILabelEx>("Lbl_WaringPassword");
        RefIcon.SetSprite(checkPassword, string.Empty);
        waringPassword.text = string.Empty;

        inputRepassword = uiPrefab.GetChildControl<UIInputEx>("Ipt_Repassword");
        UIEventListener.Get(inputRepassword.gameObject).onSelect = SelectRepassword;
        inputRepassword.keyboardType = UIInput.KeyboardType.ASCIICapable;
        checkRepassword= uiPrefab.GetChildControl<UISprite>("Spt_CheckRepassword");
        waringRepassword= uiPrefab.GetChildControl<UILabelEx>("Lbl_WaringRepassword");
        RefIcon.SetSprite(checkRepassword, string.Empty);
        waringRepassword.text = string.Empty;

    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 96, OnReceiverCheck);
        accountSuccess = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 96, OnReceiverCheck);
        // Chained assignment clears all three inputs, so a reopened form starts empty.
        inputPassword.value = inputRepassword.value = inputAccount.value = string.Empty;
    }

    private void SelectAccount(GameObject _ob, bool _state)
    {
        // Checks run only on deselect (_state false), that is, when focus leaves the field.
        if (!_state)
        {
            // Length > 5 means at least six characters. Only such names go to the word filter and
            // then to the server check.
            if (inputAccount.value.Length > 5)
            {
                if (PluginSingleton<FilterWord>.Instance.CheckInvaild(inputAccount.value,true))
                {
                    // A filtered name gets a warning and is not sent, so checkAccount and
                    // accountSuccess keep their previous values.
                    waringAccount.text = "$namenotpass";
                }
                else
                {
                    Singleton<Account_MJ>.Instance.Send_ChenckName(inputAccount.value);
                }
            }
            else
            {
                RefIcon.SetSprite(checkAccount, "RegUserError");
                waringAccount.text = GameMessage.GetLang("AccountLessSixChar");
            } 
        }         
    }

    private void SelectPassword(GameObject _ob, bool _state)
    {
        if (!_state)
        {
            // With six or more characters, the two fields are compared if the confirm field is
            // also long enough; otherwise only this field is marked OK. An empty field clears its
            // status, and 1 to 5 characters shows the too-short warning.
            if (inputPassword.value.Length>=6)
            {
                if (inputRepassword.value.Length>=6)
                {
                    MatchPassword();
                }
                else
                {
                    RefIcon.SetSprite(checkPassword, "RegUserOk");
                    waringPassword.text = string.Empty;
                } 
            }
            else
            {
                if (inputPassword.value.Length==0)
                {
                    RefIcon.SetSprite(checkPassword, string.Empty);
                    waringPassword.text = string.Empty;
                }
                else
                {
                    RefIcon.SetSprite(checkPassword, "RegUserError");
                    waringPassword.text = GameMessage.GetLang("PasswordLessSixChar");
                }
            }             
        }
    }

    private void SelectRepassword(GameObject _ob, bool _state)
    {
        if (!_state)
        {
            // Mirrors SelectPassword with the roles swapped, so whichever field is left last
            // triggers the comparison once both reach six characters.
            if (inputRepassword.value.Length >= 6)
            {
                if (inputPassword.value.Length >= 6)
                {
                    MatchPassword();
                }
                else
                {
                    RefIcon.SetSprite(checkRepassword, "RegUserOk");
                    waringRepassword.text = string.Empty;
                }
            }
            else
            {
                if (inputRepassword.value.Length == 0)
                {
                    RefIcon.SetSprite(checkRepassword, string.Empty);
                    waringRepassword.text = string.Empty;
                }
                else
                {
                    RefIcon.SetSprite(checkRepassword, "RegUserError");
                    waringRepassword.text = GameMessage.GetLang("PasswordLessSixChar");
                }
            }           
        }
    }

    /// <summary>
    /// An empty string hides the sprite and label and counts as passing. A string containing any
    /// character from the class shows the OnlyUseEnAndNumber error and returns false. Anything else
    /// shows the OK sprite with the label hidden and returns true.
    /// </summary>
    private bool CheckMatch(UISprite _sprite,UILabel _label,string _str)
    {
        if (_str.Equals(string.Empty))
        {
            _sprite.enabled = false;
            _label.enabled = false;
            return true;
        }
        else
        {
            if (Regex.IsMatch(_str, @"[~`!@#$%\^&\*()-+_=<>?\\\.:'""{}\[\]]"))
            {
                RefIcon.SetSprite(_sprite, "RegUserError");
                _label.text = GameMessage.GetLang("OnlyUseEnAndNumber");
                _sprite.enabled = true;
                _label.enabled = true;
                return false;
            }
            else
            {
                RefIcon.SetSprite(_sprite, "RegUserOk");
                _label.enabled = false;
                _sprite.enabled = true;
                return true;
            }
        }
    }

    private void MatchPassword()
    {
        // Equal values mark both fields OK and clear both warnings; otherwise both show the error
        // sprite and the PasswordDifferent text.
        if (inputPassword.value.Equals(inputRepassword.value))
        {

            RefIcon.SetSprite(checkPassword, "RegUserOk");
            RefIcon.SetSprite(checkRepassword, "RegUserOk");
            waringPassword.text = string.Empty;
            waringRepassword.text = string.Empty;
        }
        else
        {
            RefIcon.SetSprite(checkPassword, "RegUserError");
            RefIcon.SetSprite(checkRepassword, "RegUserError");
            waringPassword.text = GameMessage.GetLang("PasswordDifferent");
            waringRepassword.text = GameMessage.GetLang("PasswordDifferent");
        }
    }

    /// <summary>
    /// The first failing rule shows a tooltip and stops, so only one message appears. For example,
    /// an empty account with mismatched passwords reports the mismatch, because that rule comes
    /// first.
    /// </summary>
    private void ConfirmAccount()
    {
        string account = inputAccount.value;
        string password = inputPassword.value;
        string rePassword = inputRepassword.value;


        // Only a server reply with available false makes this fail; a name check still in flight
        // is not waited for.
        if (!accountSuccess)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("RepeatAccount")+".");
            return;
        }
        if (!password.Equals(rePassword))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PasswordDifferent") + ".");
            return;
        }
        if (account.Equals(string.Empty))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AccountEmpty"));
            return;
        }

        if (account.Length < 6)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("AccountLessSixChar")+".");
            return;
        }
        if (password.Equals(string.Empty)||rePassword.Equals(string.Empty))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PasswordNoEmpty"));
            return;
        }
        // The equality check above already passed, so here the two passwords share one length.
        if (password.Length<6||rePassword.Length<6)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PasswordLessSixChar")+".");
            return;
        }
        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(account, true))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$namenotpass")+".");
            return;
        }

        if (Regex.IsMatch(inputAccount.value, @"[~`!@#$%\^&\*()-+_=<>?\\\.:'""{}\[\]]")||
            Regex.IsMatch(inputPassword.value, @"[~`!@#$%\^&\*()-+_=<>?\\\.:'""{}\[\]]")||
            Regex.IsMatch(inputRepassword.value, @"[~`!@#$%\^&\*()-+_=<>?\\\.:'""{}\[\]]"))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("InvalidChar"));
            return;
        }

        // Reached only when every rule above has passed.
        Singleton<Account_MJ>.Instance.RegAccount(inputAccount.value, inputPassword.value);
    }

    private void OnReceiverCheck(CrystalNetClient.NetworkPacket _msg)
    {
        // The reply's available flag alone drives the account sprite, the warning and
        // accountSuccess.
        c2a.R_UsernameCheck.data data = _msg.GetPacketData<c2a.R_UsernameCheck.data>();
        if (!data.available)
        {
            RefIcon.SetSprite(checkAccount, "RegUserError");
            waringAccount.text = GameMessage.GetLang("RepeatAccount");
            accountSuccess = false;
        }
        else
        {
            waringAccount.text = string.Empty;
            RefIcon.SetSprite(checkAccount, "RegUserOk");
            accountSuccess = true;
        }
    }

}
