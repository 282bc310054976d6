/*
 * Popup announcing a boss, with a Go button that takes the player to the boss level window and a
 * Wait button that closes it. OpenBossAppear plays the appear effect and fades in the Go button,
 * then opens the window. Closing resets BossLevelMgr.newBossCount.
 */
using System;
using System.Linq;
using UnityEngine;

public class BossAppearWindow : BaseWindowWrapper<BossAppearWindow>
{
    UIButton buttonGo;
    UIButton buttonWait;
    TweenAlpha tweenTips;
    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        destroy = true;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonGo = uiPrefab.GetChildControl<UIButton>("Btn_Go");
        buttonWait = uiPrefab.GetChildControl<UIButton>("Btn_Wait");

        EventDelegate.Set(buttonGo.onClick, GoToBossWindow);
        EventDelegate.Set(buttonWait.onClick, OnReturn);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        WinMsg.SendMsg(WinMsgType.BOSSAPPEAR_MAINWINDOWEND, 0);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        // 关闭入口
        Singleton<BossLevelMgr>.Instance.newBossCount = 0;
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void GoToBossWindow()
    {
        // Outside the main city, a boss dungeon returns to town and opens BossLevelInfoWindow. Any
        // other scene returns to town, opens the main window and opens the boss level window once
        // the resource bar reports open.
        if (Singleton<StageMgr>.Instance.GameScene != GameStage.MainCity)
        {
            if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.BOSS)
            {
                Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<BossLevelInfoWindow>));
            }
            else
            {
                EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, new EventDelegate.Callback(DefaultOpen.OpenBossLevelWindow), true);

                Send.SendMsg(SendType.ReturnCity, new System.Action(DefaultOpen.OpenMainWindow));
            }
        }
        else
        {
            // In the main city, the boss level window is queued as a one-shot callback on
            // MainWindow opening, and then the main window is opened.
            EventDelegate.Add(MainWindow.instance.OnOpenCallBack, new EventDelegate.Callback(DefaultOpen.OpenBossLevelWindow), true);
            DefaultOpen.OpenMainWindow();
        }
    }

    public void OpenBossAppear(bool _awaken)
    {
        // Go fades from alpha 0 to 1 over 0.15 seconds after a 2.5-second delay.
        tweenTips = TweenAlpha.Begin(buttonGo.gameObject, 0.15f, 1);
        tweenTips.from = 0;
        tweenTips.delay = 2.5f;

        if (_awaken)
            UIWidgetEffect.BeginEffect(this, "UI_AwakeningAppear_1", uiPrefab, false);
        else
            UIWidgetEffect.BeginEffect(this, "UI_BossAppear_1", uiPrefab, false);

        DoOpen();
    }
}
