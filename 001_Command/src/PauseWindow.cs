/*
 * Pause menu for a running battle. Opening freezes game time, and closing restores the speed that
 * was in effect before. It also offers music, sound and quality settings: switches are written to
 * PlayerPrefs, and volume or quality changes are applied at once through singletons. The exit
 * button submits a result that depends on the current dungeon type, then asks to return to the
 * city, which reopens a window chosen by that type. preGameSpeed is captured in OnPreOpen and used
 * again in OnPreClose, so those two steps must stay paired.
 */
using System;
using System.Collections.Generic;
using core;
using ProtoBuf;
using UnityEngine;
using FightResult = core.ProtoEnum.FightResult;

public class PauseWindow : BaseWindowWrapper<PauseWindow>
{

    private UIButton resume;
    private UIButton exit;
    private UIToggle musicToggle;
    private UIToggle soundToggle;
    private UIToggle simpleQualityToggle;
    private UIToggle fastQualityToggle;
    private UIToggle goodQualityToggle;

    /// <summary>
    /// Stored volume levels read at open. A switch toggles between the stored level and 0 without
    /// overwriting the stored level.
    /// </summary>
    private float musicVolumn;
    private float soundVolumn;
    private float preGameSpeed = 1;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        resume = uiPrefab.GetChildControl<UIButton>("UIButtonEx_Resume");
        exit = uiPrefab.GetChildControl<UIButton>("UIButtonEx_Exit");

        EventDelegate.Set(resume.onClick, DoClose);
        EventDelegate.Set(exit.onClick, new EventDelegate.Callback(Exit));

        musicToggle = uiPrefab.GetChildControl<UIToggle>("Setting/1Music/Tge_Button");
        soundToggle = uiPrefab.GetChildControl<UIToggle>("Setting/2Sound/Tge_Button");
        fastQualityToggle = uiPrefab.GetChildControl<UIToggle>("Setting/3Image/Tge_Low");
        simpleQualityToggle = uiPrefab.GetChildControl<UIToggle>("Setting/3Image/Tge_Middle");
        goodQualityToggle = uiPrefab.GetChildControl<UIToggle>("Setting/3Image/Tge_High");

        // All three quality toggles start off so OnPreOpen can turn on just the one that matches
        // the current level.
        fastQualityToggle.value = false;
        simpleQualityToggle.value = false;
        goodQualityToggle.value = false;

        EventDelegate.Set(musicToggle.onChange, () =>
        {
            PlayerPrefs.SetInt(ConstValue.MUSIC_SWITCH_KEY, musicToggle.value ? 1 : 0);
            SoundManager.instance.audioMusic_Volumn = musicToggle.value ? musicVolumn : 0;
        });
        EventDelegate.Set(soundToggle.onChange, () =>
        {
            PlayerPrefs.SetInt(ConstValue.SOUND_SWITCH_KEY, soundToggle.value ? 1 : 0);
            SoundManager.instance.audioSound_Volumn = soundToggle.value ? soundVolumn : 0;
        });
        // Each quality handler acts only when its own toggle becomes on; turning a toggle off
        // applies nothing.
        EventDelegate.Set(fastQualityToggle.onChange, () =>
        {
            if (fastQualityToggle.value)
                PluginSingleton<QualitySetting>.Instance.SetQualityLevel(GameQualityLevel.Fast);
        });
        EventDelegate.Set(simpleQualityToggle.onChange, () =>
        {
            if (simpleQualityToggle.value)
                PluginSingleton<QualitySetting>.Instance.SetQualityLevel(GameQualityLevel.Simple);
        });
        EventDelegate.Set(goodQualityToggle.onChange, () =>
        {
            if (goodQualityToggle.value)
                PluginSingleton<QualitySetting>.Instance.SetQualityLevel(GameQualityLevel.Good);
        });
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Saves the current time scale before setting it to 0, so a battle running at speed 2
        // resumes at 2 rather than 1.
        preGameSpeed = Time.timeScale;
        PauseControl.ChangeGameSpeed(0);
        Singleton<ConvergeFightMgr>.Instance.HideFocusNotices();

        EventDelegate.Add(Launch.OnClickReturn, DoClose);

        // Volumes are read before the toggle values are assigned, because assigning a toggle can
        // fire its onChange handler, and those handlers use these volumes. Music defaults to 0.2,
        // sound to 1, and both switches to on.
        musicVolumn = PlayerPrefs.GetFloat(ConstValue.MUSIC_VALUE_KEY, 0.2f);
        soundVolumn = PlayerPrefs.GetFloat(ConstValue.SOUND_VALUE_KEY, 1f);
        musicToggle.value = PlayerPrefs.GetInt(ConstValue.MUSIC_SWITCH_KEY, 1) == 1;
        soundToggle.value = PlayerPrefs.GetInt(ConstValue.SOUND_SWITCH_KEY, 1) == 1;

        var quality = PluginSingleton<QualitySetting>.Instance.GetQualityLevel();
        // A level not listed here leaves all three toggles off.
        switch(quality)
        {
            case GameQualityLevel.Fast:
                fastQualityToggle.value = true;
                break;
            case GameQualityLevel.Simple:
                simpleQualityToggle.value = true;
                break;
            case GameQualityLevel.Good:
                goodQualityToggle.value = true;
                break;
        }

        // Exit is re-enabled on every open, then disabled again while the current dungeon is an
        // arena.
        exit.isEnabled = true;
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.IsArena())
        {
            exit.isEnabled = false;
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PauseControl.ChangeGameSpeed(preGameSpeed);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);       
    }

    private void Exit()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null)
        {
            // Ends recording through the platform interface when it is supported and not switched
            // off, before the result is sent.
            if(PluginSingleton<VersionMgr>.Instance.supportWeRec && !PluginSingleton<VersionMgr>.Instance.GetCloseWeRec())
            {
                PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(4);
                CoDelegator.Coroutine(Singleton<DungeonMgr>.Instance.CurDungeon.EndWeRec());
            }

            switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
            {
                // Both tower types mark the result as sent, then commit a loss. Checkpoint entries
                // send only boss progress; other entries also send each attacker's card id and HP.
                case DungeonType.Endless_Tower:
                case DungeonType.Tower:
                    (Singleton<DungeonMgr>.Instance.CurDungeon as EndlessDungeon).hasSend = true;
                    if ((Singleton<DungeonMgr>.Instance.CurDungeon as EndlessDungeon).entrance == TowerEntranceType.CHECK_POINT)
                    {
                        Singleton<CombatMgr>.Instance.Send_CommitEndlessFight((int)FightResult.FIGHT_LOSS,
                                                                   (int)Singleton<DungeonMgr>.Instance.CurDungeon.battleTime,
                                                                   Singleton<DungeonMgr>.Instance.CurDungeon.checks, 0,
                                                                   Singleton<DungeonMgr>.Instance.CurDungeon.checkBossId,
                                                                   Singleton<DungeonMgr>.Instance.CurDungeon.checkBossHp);
                    }
                    else
                    {
                        List<long> cards = new List<long>();
                        List<int> cardMaxHps = new List<int>();
                        List<int> cardCurHps = new List<int>();
                        List<BaseFightObj> botObjs = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
                        // All three lists are filled in one loop, so index i refers to the same
                        // attacking unit in each list.
                        foreach (BaseFightObj botObj in botObjs)
                        {
                            cards.Add((botObj as PlayerFightObj).GetCardSid());
                            cardCurHps.Add((int)botObj.CurHP);
                            cardMaxHps.Add((int)botObj.CurEnergy);
                        }
                        Singleton<CombatMgr>.Instance.Send_CommitTowerFight((int)FightResult.FIGHT_LOSS,
                                                                  (int)Singleton<DungeonMgr>.Instance.CurDungeon.battleTime,
                                                                  cards, cardCurHps, cardMaxHps,
                                                                  Singleton<DungeonMgr>.Instance.CurDungeon.checks, 0,
                                                                  Singleton<DungeonMgr>.Instance.CurDungeon.checkBossId,
                                                                  Singleton<DungeonMgr>.Instance.CurDungeon.checkBossHp);
                    }
                    break;
                case DungeonType.Endless_Trial:
                    Singleton<CombatMgr>.Instance.Send_CommitTrialFight((int)Singleton<DungeonMgr>.Instance.CurDungeon.battleTime, 0,
                                                              Singleton<DungeonMgr>.Instance.CurDungeon.checks,(int)FightResult.FIGHT_LOSS);
                    break;
                case DungeonType.Normal:
                    (Singleton<DungeonMgr>.Instance.CurDungeon as NormalDungeon).hasSend = true;
                    Singleton<CombatMgr>.Instance.Send_CommitLevelFight((int)FightResult.FIGHT_WIN, 0, 0, Singleton<DungeonMgr>.Instance.CurDungeon.checks,
                                                             (Singleton<DungeonMgr>.Instance.CurDungeon as NormalDungeon).hireBattleTeam,
                                                             Singleton<DungeonMgr>.Instance.CurDungeon.checkBossId,
                                                             Singleton<DungeonMgr>.Instance.CurDungeon.checkBossHp,null);
                    break;
                case DungeonType.Boss:
                    (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).hasSend = true;
                    Singleton<CombatMgr>.Instance.SendCommitBossFight(0,
                                                            Singleton<DungeonMgr>.Instance.CurDungeon.checks,
                                                            Singleton<DungeonMgr>.Instance.CurDungeon.checkBossId,
                                                             Singleton<DungeonMgr>.Instance.CurDungeon.checkBossHp);
                    break;
                case DungeonType.Arena:
                    Singleton<ArenaCombatMgr>.Instance.SendCommitSkyArenaFightResult(core.ProtoEnum.TJArenaFightResult.FIGHT_WIN,
                                                                            Singleton<DungeonMgr>.Instance.CurDungeon.checks);
                    break;
                case DungeonType.Elemental_Level:
                    (Singleton<DungeonMgr>.Instance.CurDungeon as ElementDungeon).hasSend = true;
                    Singleton<ElementLevelMgr>.Instance.Send_C0562_CommitElemLevel(false, Singleton<DungeonMgr>.Instance.CurDungeon.checks);
                    break;
                // Doom sends no result and still returns to the city through the shared call at
                // the end.
                case DungeonType.Doom:
                    break;
                // These three cases send their own ReturnCity with a target window and return
                // early, so the CombatWindow return at the end is skipped.
                case DungeonType.SkyArenaForTD:
                    Singleton<ArenaCombatMgr>.Instance.Send_CommitTDPlunderFightResult(core.ProtoEnum.FightResult.FIGHT_LOSS, Singleton<DungeonMgr>.Instance.CurDungeon.checks,
                        (Singleton<DungeonMgr>.Instance.CurDungeon as AttackTDDungeon).GetCardHpList());
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<TDMapViewWindow>));
                    return;
                case DungeonType.PveTD:
                    // Resets preGameSpeed to 1, so the speed restored in OnPreClose is normal
                    // speed rather than the speed saved before pausing.
                    preGameSpeed = 1;
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<TDTeamWindow>));
                    return;
                case DungeonType.BloodBattle:
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                    return;
                default:
                    break;
            }
        }
        // Shared return for every other case, and for the case where no dungeon is active.
        Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
        
    }

}
