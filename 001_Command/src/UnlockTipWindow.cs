using UnityEngine;

/// <summary>
/// Notice shown when a signet has just been unlocked (opened by name through
/// WinMsgType.OpenWindow after the activate-signet reply): its quality, icon and the unlock text.
/// </summary>
public class UnlockTipWindow : BaseWindowWrapper<UnlockTipWindow>
{
    SignetBaseGroup signetGroup;
    UIButton btnOk;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
        recordClose = false;
    }

    protected override void OnInitUIControlLogic()
    {
        signetGroup = new SignetBaseGroup();
        signetGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_Signet").gameObject);
        btnOk = uiPrefab.GetChildControl<UIButton>("Btn_OK");
        EventDelegate.Set(btnOk.onClick, OnOkClick);
    }

    /// <summary>
    /// Shows the signet and opens the window.
    /// </summary>
    public void OpenWindow(SignetInfo _signet)
    {
        signetGroup.SetGroup(_signet);
        DoOpen();
    }

    void OnOkClick()
    {
        DoClose();
    }
}
