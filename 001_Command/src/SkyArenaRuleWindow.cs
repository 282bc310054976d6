/*
 * Shows a rules panel whose close button closes it; while the panel is open, the global return
 * action also closes it, hooked in OnPreOpen and removed in OnPreClose.
 */
using UnityEngine;

public class SkyArenaRuleWindow : BaseWindowWrapper<SkyArenaRuleWindow>
{
    UIButton closeBtn;

    public SkyArenaRuleWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        closeBtn = uiPrefab.GetChildControl<UIButton>("Btn_Out");

        EventDelegate.Set(closeBtn.onClick, Close);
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
}
