/*
 * Shows the whole seconds left over the screen and closes at zero. OpenWindow sets the start
 * value, and while the window is open CountDown is hooked to the window manager's per-frame update
 * event; closing unhooks it, so a closed window stops counting.
 */
using UnityEngine;

/// <summary>
/// A big countdown of whole seconds over the screen; it closes itself when it reaches zero.
/// </summary>
public class CountdownWindow : BaseWindowWrapper<CountdownWindow>
{
    UILabelEx lblNum;
    float remain;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_Num");
    }

    public void OpenWindow(int _seconds)
    {
        remain = _seconds;
        Open();
        RefreshNum();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(WindowManager.Instance.onUpdate, CountDown);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CountDown);
    }

    void CountDown()
    {
        // The count goes down by frame time, so the window has to be open to count.
        remain -= Time.deltaTime;
        if (remain <= 0f)
        {
            remain = 0f;
            RefreshNum();
            // Zero is drawn before DoClose.
            DoClose();
            return;
        }
        RefreshNum();
    }

    void RefreshNum()
    {
        if (lblNum != null)
        {
            // Rounded up, so the number changes only when a whole second has passed: 2.3 seconds
            // left shows 3, and 0 shows only once remain reaches zero.
            lblNum.text = Mathf.CeilToInt(remain).ToString();
        }
    }
}
