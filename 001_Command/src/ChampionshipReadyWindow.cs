using UnityEngine;

/// <summary>
/// The championship's waiting screen before a match: while it is open the manager counts the
/// player in (CountdownWindow shows the last seconds). Its button closes it.
/// </summary>
public class ChampionshipReadyWindow : BaseWindowWrapper<ChampionshipReadyWindow>
{
    UIButton btnClose;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);
    }

    public void OpenWindow()
    {
        Open();
    }
}
