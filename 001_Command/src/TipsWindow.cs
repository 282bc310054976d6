using UnityEngine;

/// <summary>
/// A window of tips; its button or the return action closes it.
/// </summary>
public class TipsWindow : BaseWindowWrapper<TipsWindow>
{
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        UIButton btn = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btn.onClick, DoClose);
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
