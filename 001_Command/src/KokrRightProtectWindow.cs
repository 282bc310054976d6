/*
 * Confirmation window with two agreement toggles and a confirm button. Each toggle's change event
 * flips a local flag, and the button's enabled state is recomputed from both flags. Confirming
 * stores a local flag, starts one of two login paths depending on the version manager, and then
 * closes the window.
 */
using UnityEngine;

public class KokrRightProtectWindow : BaseWindowWrapper<KokrRightProtectWindow>
{
    private UIToggle tgeAgreeLeft;
    private UIToggle tgeAgreeRight;
    private UIButton btnEnsure;


    private bool isAgreeLeft = false;
    private bool isAgreeRight = false;


    protected override void OnInitUIControlLogic()
    {
        tgeAgreeLeft = uiPrefab.GetChildControl<UIToggle>("UISv_Rule/Tge_Agree");
        tgeAgreeRight = uiPrefab.GetChildControl<UIToggle>("UISv_Info/Tge_Agree");
        btnEnsure = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        btnEnsure.isEnabled = true;
        EventDelegate.Set(tgeAgreeLeft.onChange, OnUIToggleLeftClick);
        EventDelegate.Set(tgeAgreeRight.onChange, OnUIToggleRightClick);
        EventDelegate.Set(btnEnsure.onClick, OnEnsureButtonClick);
    }

    void OnUIToggleLeftClick()
    {
        // The flag is flipped on every change event rather than read from the toggle, so it only
        // stays in step if each change fires exactly once.
        isAgreeLeft = !isAgreeLeft;
        if (isAgreeLeft || isAgreeRight)
        {
            btnEnsure.isEnabled = false;
        }
        else
        {
            btnEnsure.isEnabled = true;
        }
    }

    void OnUIToggleRightClick()
    {
        isAgreeRight = !isAgreeRight;

        if (isAgreeLeft || isAgreeRight)
        {
            btnEnsure.isEnabled = false;
        }
        else
        {
            btnEnsure.isEnabled = true;
        }

    }

    void OnEnsureButtonClick()
    {
        // The local save under this key is written before either login path runs, so it is set
        // even if the login that follows fails.
        LocalSave.SetBool("KOKR_COPYRIGHT_SHOWED", true);
        // The version flag picks the route. One route opens the Kakao login window. The other
        // opens the game login window and then asks LoginMgr to log in straight away. Both routes
        // close this window last.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            KakaoLoginWindow.instance.DoOpen();
            DoClose();
        }
        else
        {
            GameLoginWindow.Open();
            Singleton<LoginMgr>.Instance.Login();
            DoClose();
        }

    }
}
