/*
 * Shows a short NPC line, either from a language key or as a raw message, and closes itself when a
 * real-time countdown runs out. OnOpen sets the countdown to five seconds and hooks CutDownTime to
 * the window-manager update, and OnPreClose unhooks it.
 */
using UnityEngine;

public class NpcGuideWindow : BaseWindowWrapper<NpcGuideWindow>
{

    private UILabelEx dialogue;

    private float displayTime;
    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
        recordClose = true;
        sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        dialogue = uiPrefab.GetChildControl<UILabelEx>("Lbl_Dialogue");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        displayTime = 5.0f;
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
    }



    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void CutDownTime()
    {
        // RealTime.deltaTime keeps the countdown running when the game time scale is 0.
        displayTime -= RealTime.deltaTime;
        if (displayTime <= 0)
        {
            DoClose();
        }
    }

    public void OpenNpcGuide(string _language)
    {
        dialogue.text = GameMessage.GetLang(_language);
        displayTime = 5.0f;
        DoOpen();
    }

    public void OpenNpcPrompt(string _msg)
    {
        dialogue.text = _msg;
        displayTime = 3.0f;
        DoOpen();
    }
}
