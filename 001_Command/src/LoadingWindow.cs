/*
 * Loading screen shown between game stages. OpenLoadingWindow uses the stage being left and the
 * stage being entered to choose between showing nothing, a short guild-style notice, or a full
 * screen with a random tip, a random background and a progress bar. While the window is open it
 * listens for UpdateLoadingProgress messages and shows the percentage on both the label and the
 * slider. Closing it drops the background texture and the listener.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LoadingWindow : BaseWindowWrapper<LoadingWindow>
{
    UILabelEx loadingTips;
    UITexture loadingTexture;
    UISliderEx sldProgress;
    UILabel lblProgress;

    GameObject guildLoading;
    UILabelEx guildLoadingTips;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();

        recordOpen = false;
        recordClose = false;
        sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        loadingTips = uiPrefab.GetChildControl<UILabelEx>("Loading_BG/Spt_LoadingTip");
        loadingTexture = uiPrefab.GetChildControl<UITexture>("Loading_BG");
        sldProgress = uiPrefab.GetChildControl<UISliderEx>("UIPrg_LoadingProgress");
        lblProgress = uiPrefab.GetChildControl<UILabelEx>("UIPrg_LoadingProgress/Lbl_Content");

        guildLoading = uiPrefab.GetChildControl<Transform>("Lbl_Guild").gameObject;
        guildLoadingTips = uiPrefab.GetChildControl<UILabelEx>("Lbl_Guild");

        Depth = 1;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        lblProgress.text = 0 + "%";
        sldProgress.value = 0;
        // Registered on open and removed in OnClose, so progress updates only reach the window
        // while it is open.
        WinMsg.RegisterMsg(WinMsgType.UpdateLoadingProgress, OnUpdateProgress);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();

        loadingTexture.mainTexture = null;
    }

    protected override void OnClose()
    {
        base.OnClose();
        WinMsg.UnregisterMsg(WinMsgType.UpdateLoadingProgress, OnUpdateProgress);
    }

    void OnUpdateProgress(object[] _objs)
    {
        // The first argument must be a boxed int percentage; 45 shows "45%" and sets the slider to
        // 0.45.
        int progress = (int)_objs[0];
        lblProgress.text = progress + "%";
        sldProgress.value = progress / 100.0f;
    }

    public IEnumerator OpenLoadingWindow(GameStage _out, GameStage _enter)
    {
        // Going from role selection into Play opens no loading window at all.
        if (_out == GameStage.GameStage_Role && _enter == GameStage.Play)
        {
            yield break;
        }

        // Moving between Play and Bush, or from Combat to Combat, shows only the guild label and
        // effect, with no bar and no background.
        if ((_out == GameStage.Play && _enter == GameStage.Bush)
            || (_enter == GameStage.Play && _out == GameStage.Bush)
            || (_enter == GameStage.Combat && _out == GameStage.Combat))
        {
            sldProgress.gameObject.SetActive(false);
            loadingTexture.gameObject.SetActive(false);
            guildLoading.SetActive(true);
            UIWidgetEffect.BeginEffect(this, "UI_Guild", uiPrefab);


            DoOpen();
            yield break;
        }

        // Entering role selection or the lobby map from any other stage opens nothing; every
        // remaining case builds the full screen.
        if (_enter != GameStage.GameStage_Role && _enter != GameStage.LobbyMap)
        {
            // The bar is shown only when StageMgr's target stage is Combat or Ready.
            sldProgress.gameObject.SetActive(Singleton<StageMgr>.Instance.toGameStage == GameStage.Combat
                || Singleton<StageMgr>.Instance.toGameStage == GameStage.Ready);
            loadingTexture.gameObject.SetActive(true);
            guildLoading.SetActive(false);
            RefRandomLoadingTips tip = RefRandomLoadingTips.RandomTips();
            if (tip == null)
            {
                loadingTips.text = "Tips数据表还没配置，请在LoadingTips表中配置loadingtips";
                // Without a tip row the window is not opened, and only the placeholder text is
                // set.
                yield break;
            }
            else
                loadingTips.text = GameMessage.GetLang(tip.GetTips());

            // Random.Range with ints excludes the upper bound, so with loadingPicNum 3 the id is
            // 1, 2 or 3, giving for example "LoadingBg_2.mat".
            int id = Random.Range(1, PluginSingleton<GeneralDefine>.Instance.loadingPicNum + 1);

            Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>("LoadingBg_" + id + ".mat");

            // When krKaKao is set, the kakao-named material replaces the default one; if no
            // material loads, the texture is left as it was.
            if (PluginSingleton<VersionMgr>.Instance.krKaKao)
                mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>("LoadingBg_kakao_" + id + ".mat");

            if (mat != null)
            {
                loadingTexture.mainTexture = mat.mainTexture;
            }
            DoOpen();
        }
    }

}
