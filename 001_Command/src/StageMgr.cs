/*
 * Switches the game between stages. LoadStage starts a coroutine that waits for reconnection and
 * closes all windows. It then shows the loading window, loads an empty scene, then the target
 * scene's bundle and scene, and frees the old bundle. Last, it records the new stage and hands
 * control to the registered Stage before enabling dungeon scripts. Progress runs from 0 to 100
 * through SetProgress, which only broadcasts for Dungeon and MainCity targets, and isLoading
 * blocks a second load unless it is forced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageMgr : Singleton<StageMgr>
{
    public Stage inst;
    public bool isLoading = false;

    public GameStage toGameStage = GameStage.Invalid;

    private int progress = 0;

    private GameStage gameScene = GameStage.Launch;

    public GameStage GameScene
    {
        get { return gameScene; }
        set { gameScene = value; }
    }

    /// <summary>
    /// Returns true as soon as the coroutine starts, even if it later stops because another load is
    /// running. An empty sceneName means the stage's own name, e.g. GameStage.Dungeon loads the
    /// scene Dungeon.
    /// </summary>
    public bool LoadStage(GameStage _state, string sceneName = "", bool forceLoad = false)
    {
        if (_state == GameStage.Launch)
        {
            Debug.LogError("Can't change stage to Launch");
            return false;
        }

        if (string.Empty.Equals(sceneName))
        {
            sceneName = _state.ToString();
        }

        CoDelegator.Coroutine(LoadStage_CO(_state,sceneName, forceLoad));
        return true;
    }

    private IEnumerator LoadStage_CO(GameStage _state, string _sceneName, bool forceLoad = false)
    {
        // forceLoad skips the busy check, so two loads can overlap. toGameStage is set only
        // after this check passes.
        if (!forceLoad)
        {
            if (isLoading)
            {
                Debug.LogError(string.Format("during loading scene, try loadStage to {0} failed", _state.ToString()));
                yield break;
            }
        }

        // record the target state, avoid set it when hide old stage loading
        toGameStage = _state;

        // A one-shot debug override: clearing the flag means only this load uses the substitute
        // scene.
        if(DebugScene.isTestEnter)
        {
            _sceneName = DebugScene.UseSceneName;
            DebugScene.isTestEnter = false;
        }

        Debug.LogWarning(string.Format("LoadStage_CO {0} begin...", _sceneName));
        // isLoading goes back to false at the end, or at the early exit below when inst is
        // null.
        isLoading = true;

        //Reconnection Action Timer
        while (PluginSingleton<ReConnectTimer>.Instance.WaitListExist() != null)
        {
            // Yields one frame per check, so loading does not continue until WaitListExist returns
            // null.
            yield return null;
        }

        Debug.LogWarning(string.Format("LoadStage_CO _state = {0} !!", _state.ToString()));

        // 释放运行时内存
        if (Application.isPlaying && WindowManager.Instance != null)
        {
            if (WindowManager.Instance != null)
            {
                WindowManager.Instance.CloseAllWindow();
            }

            yield return Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        //Open Loading Window
        yield return CoDelegator.Coroutine(LoadingWindow.instance.OpenLoadingWindow(GameScene, _state));
        SetProgress(0);
        yield return null;

        float firstTime = Time.time;

        //Load Empty Scene
        AsyncOperation asyncEmpty = Unity.LoadLevel("empty", false);
        while (asyncEmpty != null && !asyncEmpty.isDone)
        {
            // Progress is estimated from elapsed time: 0.5 s in gives (int)(0.5 * 10) = 5, capped
            // at 9 until the empty scene is done, then set to 10.
            progress = Mathf.Min((int)((Time.time - firstTime) * 10), 9);
            SetProgress(progress);
            yield return null;
        }
        SetProgress(10);
        //Load Scene AssetBundle
        yield return CoDelegator.Coroutine(PluginSingleton<LocalAssetMgr>.Instance.Load_Scene(_sceneName));

		SetProgress(15);

        firstTime = Time.time;
        //Load Target Scene
        AsyncOperation async = Unity.LoadLevel(_sceneName, false);
        while (async != null && !async.isDone)
        {
            // Same estimate offset by 15: after 1.2 s it shows 15 + 12 = 27, capped at 34, then 35
            // once the scene is loaded.
            progress = Mathf.Min(15 + (int)((Time.time - firstTime) * 10), 34);
            SetProgress(progress);
            yield return null;
        }
        SetProgress(35);
        //Unload last Scene AssetBundle
        PluginSingleton<LocalAssetMgr>.Instance.UnloadScene();
        if (toGameStage == GameStage.MainCity)
        {
            // Mob assets are dropped only when the target is MainCity.
            PluginSingleton<LocalAssetMgr>.Instance.UnloadMob();
        }
        PluginSingleton<LocalAssetMgr>.Instance.CheckMobList();
        WWWDownloadUtilty.Instance.ClearByShortUrl(LocalAssetMgr.ab_refdata);

        //for Login Wait
        if ((_state == GameStage.Login && GameScene == GameStage.ServerSel) || (GameScene == GameStage.Login && _state == GameStage.ServerSel))
        {
            // The half-second pause applies only between Login and ServerSel, in either direction.
            yield return new WaitForSeconds(0.5f);
        }

        // GameScene holds the stage being left until here, which is what OpenLoadingWindow and the
        // Login check above see.
        GameScene = _state;

        yield return Resources.UnloadUnusedAssets();
        SetProgress(52);
        System.GC.Collect();

        Debug.LogWarning(string.Format("LoadStage_CO {0} end!!!", _sceneName));

        // The newly loaded scene must have called RegistInst by now; otherwise loading ends here
        // with progress at 52 and no music.
        if (null == inst)
        {
            Debug.LogError(string.Format("LoadStage {0}, but no StageInst registed to Run !!!", _sceneName));
            isLoading = false;
            LoadingWindow.Close();
            yield break;
        }

        // Waits for the Stage's Run coroutine to finish before reporting 98.
        yield return CoDelegator.Coroutine(inst.Run());

        //进度显示
        SetProgress(98);
        yield return null;

        //播放对应场景的背景音乐
        PlayMusicByScene(_state,_sceneName);
        

        //进度显示
        SetProgress(100);
        yield return null;

        // 地城处理
        if (GameStage.Dungeon == _state)
        {

            // 开启场景脚本
            GameObject dungeonStage = GameObject.Find("DungeonStage");
            // Dungeon scripts are enabled only after Run and the final progress step.
            if (dungeonStage != null)
            {
                DungeonStageEx ctrlOne = dungeonStage.GetComponent<DungeonStageEx>();
                ctrlOne.enabled = true;
                OrbitFollowCameraCtrlEx ctrlTwo = dungeonStage.GetComponent<OrbitFollowCameraCtrlEx>();
                ctrlTwo.enabled = true;
                PlayerInputListenerEx ctrlThree = dungeonStage.GetComponent<PlayerInputListenerEx>();
                ctrlThree.enabled = true;
            }
            else
            {
                Debug.LogError("找不到dungeonstage");
            }
        }

        isLoading = false;

        LoadingWindow.Close();
    }

    private void PlayMusicByScene(GameStage _state,string _sceneName)
    {
        // Login looks up its music by stage name and Dungeon by scene name, so each dungeon scene
        // can have its own track; other stages leave music untouched.
        switch(_state)
        {
            case GameStage.Login:
                SoundManager.instance.StopMusic(true);

                RefStageInfo info = RefStageInfo.GetRefStageInfo(_state.ToString());
                if (info != null)
                {
                    SoundManager.instance.PlayBgMusic(info.BgMusic, false);
                }

                break;
            case GameStage.Dungeon:
                SoundManager.instance.PauseBgMusic();

                info = RefStageInfo.GetRefStageInfo(_sceneName);
                if (info != null)
                {
                    SoundManager.instance.PlayerMusic(info.BgMusic, true);
                }
                break;
        }        
    }

    public void RegistInst(Stage _inst)
    {
        Debug.Log("setInst : " + _inst.GetType().Name);
        inst = _inst;

        // The quality handler is registered here and removed in UnRegistInst, so the two calls
        // belong in pairs.
        WinMsg.RegisterMsg(WinMsgType.SetQualityLevel, OnSetQualityLevel);
    }

    public void UnRegistInst()
    {
        Debug.Log("destroyInst : " + inst.GetType().Name);

        inst = null;

        WinMsg.UnregisterMsg(WinMsgType.SetQualityLevel, OnSetQualityLevel);
    }

    private void OnSetQualityLevel(object[] _objs)
    {
        // Acts only when the current Stage is a DungeonStage; other stages ignore quality changes.
        DungeonStage stage = (Singleton<StageMgr>.Instance.inst as DungeonStage);
        if (null != stage)
        {
            stage.CheckQuality();
        }
    }

    public void SetProgress(int _value)
    {
        // For other target stages nothing is broadcast and this method leaves progress unchanged.
        if ((toGameStage != GameStage.Dungeon) && (toGameStage != GameStage.MainCity))
        {
            return;
        }

        progress = _value;

        // 因为不能直接改这个场景下的ui而过渡场景没有loadingui，需要消消息发生出去
        WinMsg.SendMsg(WinMsgType.UpdateLoadingProgress, new object[] { progress });
    }
}
