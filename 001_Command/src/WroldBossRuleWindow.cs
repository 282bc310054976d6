/*
 * Binds the rule window's out button and the global return click to DoClose. The return handler is
 * added on open and removed on close, so it fires only while the window is open.
 */
using UnityEngine;

public class WroldBossRuleWindow : BaseWindowWrapper<WroldBossRuleWindow>
{
    UIButtonEx btn_Out;

    UIPanel panel;

    protected override void OnInitUIControlLogic()
    {
        btn_Out = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
        EventDelegate.Set(btn_Out.onClick, OnBtnOutClieck);

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        // Registers the rank list panel as a sub-panel of this window.
        subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected void OnBtnOutClieck()
    {
        DoClose();
    }
}
