/*
 * Runs the defeat screen. Initialization finds the buttons and wires each shortcut button to
 * return to the city, then open its target once the resource bar's next open callback fires.
 * OpenLoseWindow rewinds the child tweens and opens the window, and OnOpen plays the title tween.
 * When that tween finishes, LevelFailedMsg uses a per-player local counter to ring one suggested
 * button. While the window is open, the launcher's return action runs OneMoreTimeEvent, which
 * sends a return-to-city message carrying the window to reopen for the current dungeon type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoseWindow : BaseWindowWrapper<LoseWindow> {
    public UIButton btn_Return;
    public UIButton btn_OneMoreTime;
    private UIButton goUpgradeLevel;
    private UIButton goUpgradeStar;
    private UIButton goUpgradeQuality;
    private UIButton goUpgradeEquip;
    private UIButton goDivination;
    private UIButton goShop;
    private UITweener firstTween;
    /// <summary>
    /// Child tweens that OpenLoseWindow rewinds; the window's own alpha and scale tweens are nulled
    /// out of this array so they are left alone.
    /// </summary>
    private UITweener[] windowTweens;
    private UIButton damageButton;

    protected override void OnInitUIControlLogic ()
    {
        btn_Return = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Return");
        btn_OneMoreTime = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");
        goUpgradeLevel = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Upgrade");
        goUpgradeStar = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Evolve");
        goUpgradeQuality = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Advance");
        goUpgradeEquip = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Equip");
        goDivination = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Divination");
        goShop = uiPrefab.GetChildControl<UIButton>("Container_Btn2/Btn_Shop");
        EventDelegate.Set(goUpgradeLevel.onClick, GotoUpdradeLevel);
        EventDelegate.Set(goUpgradeStar.onClick, GotoUpdradeStar);
        EventDelegate.Set(goUpgradeQuality.onClick, GotoUpdradeQuality);
        EventDelegate.Set(goUpgradeEquip.onClick, GotoUpdradeEquip);
        EventDelegate.Set(goDivination.onClick, GotoDivination);
        EventDelegate.Set(goShop.onClick, GotoShop);

        // Passing true also collects tweens on inactive children, so hidden parts of the prefab
        // are rewound too.
        windowTweens = uiPrefab.GetComponentsInChildren<UITweener>(true);
        Array.Clear(windowTweens, Array.IndexOf(windowTweens, uiWindow.tweenAlpha),1);
        Array.Clear(windowTweens, Array.IndexOf(windowTweens, uiWindow.tweenScale),1);
        firstTween = uiPrefab.GetChildControl<UITweener>("Tex_Title");
        // LevelFailedMsg is driven by the title tween finishing, not by opening, so the guide ring
        // appears only after the title animation.
        EventDelegate.Add(firstTween.onFinished,LevelFailedMsg);
        
        EventDelegate.Set(btn_Return.onClick, MainWindow.instance.ReturnCityMainWindow);
        EventDelegate.Set(btn_OneMoreTime.onClick, OneMoreTimeEvent);

        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        EventDelegate.Set(damageButton.onClick, ElementDamageWindow.Open);
    }

    void GotoUpdradeLevel()
    {
        MainWindow.instance.ReturnCityMainWindow();
        // The callback is added as one-shot, so the upgrade window opens on the next resource bar
        // open only, not on every later return to the city.
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, DefaultOpen.OpenUpgradeWindow, true);
    }

    void GotoUpdradeStar()
    {
        MainWindow.instance.ReturnCityMainWindow();
        // Same one-shot pattern as above, but it opens the hero window on its star level page.
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, delegate {
            MainWindow.instance.OpenHeroWindowEvent(CardDetailType.StarLevel);
        }, true);
    }

    void GotoUpdradeQuality()
    {
        MainWindow.instance.ReturnCityMainWindow();
        // Opens the hero window on the promote star level page after the city view's resource bar
        // opens.
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, delegate {
            MainWindow.instance.OpenHeroWindowEvent(CardDetailType.PromoteStarLevel);
        }, true);
    }

    void GotoUpdradeEquip()
    {
        MainWindow.instance.ReturnCityMainWindow();
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, DefaultOpen.OpenEquipWindow, true);
    }

    void GotoDivination()
    {
        MainWindow.instance.ReturnCityMainWindow();
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, DefaultOpen.OpenDivinationWindow, true);
    }

    void GotoShop()
    {
        MainWindow.instance.ReturnCityMainWindow();
        EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack, DefaultOpen.OpenMarketShopWindow, true);
    }

    protected override void OnOpen ()
    {
        base.OnOpen ();
        // Playing this tween forward ends in LevelFailedMsg through the onFinished hook set during
        // initialization.
        firstTween.PlayForward();
    }

    protected override void OnPreOpen ()
    {
        base.OnPreOpen ();
        SoundManager.instance.PlaySound("ui_fight_lose", 0);
        // While the window is open, the launcher's return action acts as the one-more-time button;
        // OnPreClose removes it again.
        EventDelegate.Add(Launch.OnClickReturn, OneMoreTimeEvent);
    }

    protected override void OnClose ()
    {
        base.OnClose();
    }

    protected override void OnPreClose ()
    {
        base.OnPreClose ();
        EventDelegate.Remove(Launch.OnClickReturn, OneMoreTimeEvent);
    }

    protected override void OnResetEvent ()
    {
        base.OnResetEvent ();
    }

    public void OpenLoseWindow()
    {
        // Null entries are the two window tweens cleared at initialization and are skipped.
        for(int i = 0,imax = windowTweens.Length;i != imax; ++i)
        {
            if(windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
            }
        }
        DoOpen();
        // The effect starts after DoOpen, so it is attached to a prefab that is already shown.
        UIWidgetEffect.BeginEffect(this,"UI_FailWindow",uiPrefab,true);
    }

    /// <summary>
    /// The counter is stored per player id. Tracing it: on the first defeat the key is missing, so
    /// 1 is stored and the equip button is ringed, then 2 is saved. Next time 2 rings the level
    /// button and 3 is saved, and after that 3 rings divination and 4 is saved. From 4 on no case
    /// matches and the counter just keeps growing.
    /// </summary>
    void LevelFailedMsg()
    {
        string preKey = "LevelFailed" + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
        int index = 1;
        
        // The message always carries 1, whatever the stored count is.
        WinMsg.SendMsg(WinMsgType.LevelFailed, new object[] { index});
        if(!LocalSave.HasKey(preKey))
        {
            LocalSave.SetInt(preKey, index);
        }
        else
        {
            index = LocalSave.GetInt(preKey);
        }
        switch (index)
        {
            case 1:
                UINormalEffect.BeginEffect(this, "UI_GuideCircle", goUpgradeEquip.gameObject, 0, 0f);
                break;
            case 2:
                UINormalEffect.BeginEffect(this, "UI_GuideCircle", goUpgradeLevel.gameObject, 0, 0f);
                break;
            case 3:
                UINormalEffect.BeginEffect(this, "UI_GuideCircle", goDivination.gameObject, 0, 0f);
                break;
            default:
                break;
        }
        index++;
        LocalSave.SetInt(preKey, index);
    }


    /// <summary>
    /// Team levels up to 6 make this a no-op, so 6 does nothing and 7 goes on.
    /// </summary>
    protected void OneMoreTimeEvent()
    {
        if(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel <= 6)
        {
            return;
        }
        switch(Singleton<CombatMgr>.Instance.dungeonType)
        {
            case DungeonType.Plot:
                // The action sent with the return-to-city message reopens the recorded combat
                // window and closes all others; only the window type differs between cases.
                Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>});
                break;
            case DungeonType.Crusade:
                Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>});
                break;
            case DungeonType.ClimbingTower:
                // Endless and non-endless tower runs reopen two different prepare windows.
                if (Singleton<CombatMgr>.Instance.isEndless)
                {
                    Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<ClimbTowerPrepareWindow>});
                }
                else
                {
                    Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<ClimbTowerPrepareEnWindow> });
                }
				break;
			case DungeonType.ChampionShip:
                    Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>});
                break;
            case DungeonType.TimeDimension:
                Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<TDTeamWindow>});
				break;
			case DungeonType.CarnivalBattle:
                    Send.SendMsg(SendType.ReturnCity, new object[] { (Action)WindowManager.Instance.OpenRecordAndCloseAll<TDStealWindow>});
				break;
            // An arena defeat sends nothing, so the player stays on this screen.
            case DungeonType.Arene:
                break;
            default:
                // Unlisted dungeon types only log an error naming the type and send no message.
                UnityEngine.Debug.LogError("未处理:" + Singleton<CombatMgr>.Instance.dungeonType);
                break;
        }
    }
}
