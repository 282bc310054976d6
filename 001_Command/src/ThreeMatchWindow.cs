/*
 * Drives the three-match activity window. Init binds the board rows and gem templates into the
 * shared ThreeMatchGemMgr, then builds three RewardBox objects per color. OnPreOpen registers the
 * puzzle protocol handlers and OnPreClose removes the same set. OnOpen starts the game once, shows
 * the guardian model and panel data, and hooks SetScore into the window manager's update. A
 * successful link response starts OnBeginDisMissEffect, which plays burst and fly-to-score effects
 * for each gem, lets the manager remove or refill the gems, and re-hooks SetScore. SetScore eases
 * the shown scores toward panelInfo and unhooks itself once the rounded total equals allScore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core;
using c2g;
using core.Puzzle;
using core.ProtoEnum;
/// <summary>
///  三连游戏窗口
/// </summary>
public class ThreeMatchWindow : ActivitySubWindow
{
    /// <summary>
    /// Serves as both the number of boxes per color and the number of color rows (progressbars,
    /// lblRewardScore, effectEndPosition use index 0 blue, 1 red, 2 purple), so the two counts must
    /// stay equal.
    /// </summary>
    const int rewardCount = 3;

    #region 特效ID
    /// <summary>
    /// 白化爆炸
    /// </summary>
    const string effectWhiteBoom = "UI_ThreeMatch_B_01";
    /// <summary>
    /// 白化多点
    /// </summary>
    const string effectWhitePoint = "UI_ThreeMatch_B_02";
    /// <summary>
    /// 黄化爆炸
    /// </summary>
    const string effectYellowBoom = "UI_ThreeMatch_H_01";
    /// <summary>
    /// 黄化多点
    /// </summary>
    const string effectYellowPoint = "UI_ThreeMatch_H_02";
    /// <summary>
    /// 蓝化爆炸
    /// </summary>
    const string effectBlueBoom = "UI_ThreeMatch_L_01";
    /// <summary>
    /// 蓝化多点
    /// </summary>
    const string effectBluePoint = "UI_ThreeMatch_L_02";
    /// <summary>
    /// 紫化爆炸
    /// </summary>
    const string effectPurpleBoom = "UI_ThreeMatch_Z_01";
    /// <summary>
    /// 紫化多点
    /// </summary>
    const string effectPurplePoint = "UI_ThreeMatch_Z_02";
    #endregion

    #region  private变量
    UIButton btnOneKeyLine;
    UIButton btnRule;
    UILabel lblTime;
    UIButton btnAdd;
    UILabel lblScore;
    UIButton btnRank;
    UIButton btnRewardLog;

    UITexture avatar;
    ModelPreview preview;

    /// <summary>
    /// Each array holds one color's box buttons, with slot i taken from Btn_Reward(i+1) in that
    /// color's progress row.
    /// </summary>
    GameObject[] rewardListBlue = new GameObject[rewardCount];
    GameObject[] rewardListRed = new GameObject[rewardCount];
    GameObject[] rewardListPurple = new GameObject[rewardCount];
    /// <summary>
    /// Indexed by color row rather than box, matching UIPrg_Progress0..2.
    /// </summary>
    UIProgressBar[] progressbars = new UIProgressBar[rewardCount];
    UILabel[] lblRewardScore = new UILabel[rewardCount];

    //宝箱面板数据
    ThreeMatchPanlInfo panelInfo;

    /// <summary>
    /// SetBoxValue indexes these lists by the box index from server data, so that index must lie in
    /// 0..rewardCount-1.
    /// </summary>
    List<RewardBox> BlueboxList = new List<RewardBox>();
    List<RewardBox> RedboxList = new List<RewardBox>();
    List<RewardBox> purpleboxList = new List<RewardBox>();
    /// <summary>
    /// 领取奖励进度条结束位置
    /// </summary>
    GameObject[] effectEndPosition = new GameObject[rewardCount];
    #endregion

    UILabelEx lblNpcTip;

    #region temp计分用
    /// <summary>
    /// The displayed scores, eased toward panelInfo.scoreList by SetScore on each update; starting
    /// at 0 makes the first open count up from zero.
    /// </summary>
    float tempBlueScore = 0;
    float tempRedScore = 0;
    float tempPurpleScore = 0;
    #endregion

    //init
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        {
            // Row containers and gem templates are written into the shared manager that builds the
            // board. Gem slots 0..3 map to prefab Type1, Type3, Type2, Type0 in that order.
            PluginSingleton<ThreeMatchGemMgr>.Instance.objRows[0] = uiPrefab.GetChildControl<Transform>("Container_Map/Row0").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objRows[1] = uiPrefab.GetChildControl<Transform>("Container_Map/Row1").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objRows[2] = uiPrefab.GetChildControl<Transform>("Container_Map/Row2").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objRows[3] = uiPrefab.GetChildControl<Transform>("Container_Map/Row3").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objRows[4] = uiPrefab.GetChildControl<Transform>("Container_Map/Row4").gameObject;

            PluginSingleton<ThreeMatchGemMgr>.Instance.objGems[0] = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Type1").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objGems[1] = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Type3").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objGems[2] = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Type2").gameObject;
            PluginSingleton<ThreeMatchGemMgr>.Instance.objGems[3] = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Type0").gameObject;
        }
        btnOneKeyLine = uiPrefab.GetChildControl<UIButton>("Btn_OneKeyLine");
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        lblTime = uiPrefab.GetChildControl<UILabel>("Lbl_Time");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Lbl_Time/Btn_Add");
        lblScore = uiPrefab.GetChildControl<UILabel>("Lbl_Score");

        btnRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        btnRewardLog = uiPrefab.GetChildControl<UIButton>("Btn_RewardLog");

        avatar = uiPrefab.GetChildControl<UITexture>("Texture_Avater");
        lblNpcTip = uiPrefab.GetChildControl<UILabelEx>("Texture_Avater/Lbl_Tip");
        lblNpcTip.gameObject.SetActive(true);

        // EventDelegate.Set replaces any earlier handler. The add-times button calls the manager's
        // OnBuyTimes directly.
        EventDelegate.Set(btnOneKeyLine.onClick, OnOneKeyLink);
        EventDelegate.Set(btnRank.onClick, OnOpenRankwindow);
        EventDelegate.Set(btnRewardLog.onClick, OnOpenRewardLogwindow);
        EventDelegate.Set(btnAdd.onClick, PluginSingleton<ThreeMatchGemMgr>.Instance.OnBuyTimes);
        EventDelegate.Set(btnRule.onClick, delegate { BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.threeMatch); });

        // Each pass i fetches box i in all three colors, plus the label, icon and bar of progress
        // row i.
        for (int i = 0; i < rewardCount; i++)
        {
            rewardListBlue[i] = uiPrefab.GetChildControl<Transform>("Container_Reward/UIPrg_Progress0/Btn_Reward" + (i + 1)).gameObject;
            rewardListRed[i] = uiPrefab.GetChildControl<Transform>("Container_Reward/UIPrg_Progress1/Btn_Reward" + (i + 1)).gameObject;
            rewardListPurple[i] = uiPrefab.GetChildControl<Transform>("Container_Reward/UIPrg_Progress2/Btn_Reward" + (i + 1)).gameObject;

            // Here i picks a color row, not a box.
            lblRewardScore[i] = uiPrefab.GetChildControl<UILabel>("Container_Reward/UIPrg_Progress" + i + "/Lbl_Content");
            // These icons are the flight targets returned by GetScoreLableObj for blue, red and
            // purple gems.
            effectEndPosition[i] = uiPrefab.GetChildControl<Transform>("Container_Reward/UIPrg_Progress" + i + "/Spt_Icon").gameObject;

            progressbars[i] = uiPrefab.GetChildControl<UIProgressBar>("Container_Reward/UIPrg_Progress" + i);

            RewardBox blueBox = new RewardBox();
            blueBox.Init(rewardListBlue[i], PuzzleColor.BLUE, i);
            BlueboxList.Add(blueBox);

            RewardBox redBox = new RewardBox();
            redBox.Init(rewardListRed[i], PuzzleColor.RED, i);
            RedboxList.Add(redBox);

            RewardBox purpleBox = new RewardBox();
            purpleBox.Init(rewardListPurple[i], PuzzleColor.PURPLE, i);
            purpleboxList.Add(purpleBox);

        }

        Debug.Log("ThreeMatchWindow.OnInitUIControlLogic");
    }
    //before open register msg
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers are registered before the window opens so responses arriving during opening
        // reach it. Each (type, protocol, handler) triple must be removed again in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_Link, C1761_Puzzle_Link, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_CrystalLink, S1762_Puzzle_CrystalLink, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_GetRankList, S1764_Puzzle_GetRankList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_ScoreUpdate, S1769_Puzzle_ScoreUpdate, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_GetPrizeLogList, C1765_Puzzle_GetPrizeLogList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_OpenTreasureBox, C1766_Puzzle_OpenTreasureBox, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_LinkTimesUpdate, S1768_Puzzle_LinkTimesUpdate, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_TreasureBoxUpdate, S176a_Puzzle_TreasureBoxUpdate, false);
    }
    //after open show something
    protected override void OnOpen()
    {
        base.OnOpen();
        // The board is started only when the activity is open and only once; the flag keeps a
        // reopened window from restarting it.
        if (PluginSingleton<ThreeMatchGemMgr>.Instance.isOpen && !PluginSingleton<ThreeMatchGemMgr>.Instance.isGameObjectPoolInit)
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.GameStart();
            PluginSingleton<ThreeMatchGemMgr>.Instance.isGameObjectPoolInit = true;
        }
        SetGuardianView();
        // This must run before SetScore is hooked, because SetRewardStatue is what assigns the
        // panelInfo that SetScore reads.
        SetPanelInfo();

        //计分
        EventDelegate.Add(WindowManager.Instance.onUpdate, SetScore);
    }
    //before close unregister msg
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_Link, C1761_Puzzle_Link);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_CrystalLink, S1762_Puzzle_CrystalLink);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_GetRankList, S1764_Puzzle_GetRankList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_ScoreUpdate, S1769_Puzzle_ScoreUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_GetPrizeLogList, C1765_Puzzle_GetPrizeLogList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_OpenTreasureBox, C1766_Puzzle_OpenTreasureBox);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_LinkTimesUpdate, S1768_Puzzle_LinkTimesUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalGameMessage.GS_TO_C_CSEE_TYPE, (int)ProtocolBig.CG_Puzzle_TreasureBoxUpdate, S176a_Puzzle_TreasureBoxUpdate);
    }

    //when close
    protected override void OnClose()
    {
        base.OnClose();
        // Releases the model preview created in SetGuardianView.
        ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
        // Stops the chest glow effects that SetOpen may have started on each box.
        for (int i = 0; i < BlueboxList.Count; i++)
        {
            UIWidgetEffect.StopEffect(BlueboxList[i].parents);
        }

        for (int i = 0; i < RedboxList.Count; i++)
        {
            UIWidgetEffect.StopEffect(RedboxList[i].parents);
        }

        for (int i = 0; i < purpleboxList.Count; i++)
        {
            UIWidgetEffect.StopEffect(purpleboxList[i].parents);
        }
    }

    void SetPanelInfo()
    {
        SetRewardStatue();
        SetTimes();
    }
    /// <summary>
    /// 设置奖励领取状态
    /// </summary>
    private void SetRewardStatue()
    {
        // The manager's panel data is re-read on each refresh; SetScore, SetBoxValue, SetTimes and
        // the one-key link checks all read this field.
        panelInfo = PluginSingleton<ThreeMatchGemMgr>.Instance.panelInfo;
        // Each server box is routed by its color to the matching list. Entries of any other color,
        // such as WHITE, are skipped.
        for (int i = 0; i < panelInfo.boxList.Count; i++)
        {
            if (panelInfo.boxList[i].color == PuzzleColor.BLUE)
            {
                SetBoxValue(panelInfo.boxList[i], BlueboxList);

            }
            else if (panelInfo.boxList[i].color == PuzzleColor.RED)
            {
                SetBoxValue(panelInfo.boxList[i], RedboxList);

            }
            else if (panelInfo.boxList[i].color == PuzzleColor.PURPLE)
            {
                SetBoxValue(panelInfo.boxList[i], purpleboxList);

            }
        }
    }
    /// <summary>
    /// 计分
    /// </summary>
    private void SetScore()
    {
        // Lerp by 0.2 closes 20% of the remaining gap on each update: from 0 toward 100 the value
        // goes 20, 36, 48.8, and so on.
        tempBlueScore = Mathf.Lerp(tempBlueScore, panelInfo.scoreList[PuzzleColor.BLUE], 0.2f);
        tempRedScore = Mathf.Lerp(tempRedScore, panelInfo.scoreList[PuzzleColor.RED], 0.2f);
        tempPurpleScore = Mathf.Lerp(tempPurpleScore, panelInfo.scoreList[PuzzleColor.PURPLE], 0.2f);

        // The bar's full value is the needed score of box index 2, the last box of each color. For
        // example, a need of 300 with an eased score of 150 gives a bar value of 0.5.
        RefPuzzleBoxScore blueScore = RefPuzzleBoxScore.GetPuzzleBoxScore(PuzzleColor.BLUE, 2);
        RefPuzzleBoxScore redScore = RefPuzzleBoxScore.GetPuzzleBoxScore(PuzzleColor.RED, 2);
        RefPuzzleBoxScore purpleScore = RefPuzzleBoxScore.GetPuzzleBoxScore(PuzzleColor.PURPLE, 2);

        // Adding 0.01 before truncation lets an eased value such as 99.995 show as 100 instead of
        // 99.
        lblRewardScore[0].text = ((int)(tempBlueScore + 0.01f)).ToString();
        progressbars[0].value = tempBlueScore / blueScore.needScore;
        lblRewardScore[1].text = ((int)(tempRedScore + 0.01f)).ToString();
        progressbars[1].value = tempRedScore / redScore.needScore;
        lblRewardScore[2].text = ((int)(tempPurpleScore + 0.01f)).ToString();
        progressbars[2].value = tempPurpleScore / purpleScore.needScore;

        lblScore.text = GameMessage.GetLang("threeMatchAllScore", (int)(tempBlueScore + tempRedScore + tempPurpleScore + 0.01f));

        // The update hook is removed only when the truncated eased total equals allScore. OnOpen
        // and the final fly effect in OnBeginDisMissEffect add it again.
        if ((int)(tempBlueScore + tempRedScore + tempPurpleScore + 0.01f) == panelInfo.allScore)
        {
            EventDelegate.Remove(WindowManager.Instance.onUpdate, SetScore); //关闭tween
        }
    }
    /// <summary>
    /// 设置剩余连击次数
    /// </summary>
    private void SetTimes()
    {
        // Shows the remaining link count from panelInfo through a localized format string.
        lblTime.text = GameMessage.GetLang("threeMatchLinkTimes", panelInfo.times);
    }

    /// <summary>
    /// 设置宝箱打开状态值
    /// </summary>
    /// <param name="_box">宝箱数据</param>
    /// <param name="_boxList">box容器</param>
    void SetBoxValue(core.Puzzle.TreaureBox _box, List<RewardBox> _boxList)
    {
        // isOpen 1 marks an already claimed box. Otherwise the box's color score is compared with
        // the needed score for its index: with a need of 200, a score of 250 makes it claimable
        // and 150 keeps it locked.
        if (_box.isOpen == 1)
        {
            _boxList[_box.index].SetOpened();
        }
        else
        {
            RefPuzzleBoxScore refBox = RefPuzzleBoxScore.GetPuzzleBoxScore(_box.color, _box.index);
            if (panelInfo.scoreList[_box.color] >= refBox.needScore)
            {
                _boxList[_box.index].SetOpen();
            }
            else
            {
                _boxList[_box.index].SetClose();
            }
        }
    }
    //守护者
    void SetGuardianView()
    {
        // A temporary card record feeds the model preview, using the guardian's passive skill
        // list.
        RefCard refHero = new RefCard();
        refHero.ModelID = 1200;
        refHero.PassiveSkillID = RefGuardian.GetGuardian(1001).PassiveSkillIDList;

        preview = ModelPreviewManager.Instance.CreateModelPreview(refHero, avatar,
            null, false, false, false, null);
        // Click and drag on the avatar are wired only when a preview was created, because
        // OnBeginDisMissEffect also checks preview for null before use.
        if (preview != null)
        {
            UIEventListener.Get(avatar.gameObject).onClick = preview.ClickAvatar;
            UIEventListener.Get(avatar.gameObject).onDrag = preview.DragAvatar;
        }
    }

    /*------------------接协议之类的---------------*/
    private void C1761_Puzzle_Link(CrystalNetClient.NetworkPacket _msg)
    {
        // On success, the ordinary link effect runs over the manager's current selection; on
        // failure nothing happens.
        var Data = _msg.GetPacketData<S_Puzzle_Link.data>();
        if (Data.result == GeneralErrorResult.success)
        {
            CoDelegator.Coroutine(OnBeginDisMissEffect(Data.dropPuzzles));
        }
    }
    private void S1762_Puzzle_CrystalLink(CrystalNetClient.NetworkPacket _msg)
    {
        var Data = _msg.GetPacketData<S_Puzzle_CrystalLink.data>();
        if (Data.result == GeneralErrorResult.success)
        {
            // isPlayingEffect is raised before the full-board effect starts, and
            // OnBeginDisMissEffect clears it at the end.
            PluginSingleton<ThreeMatchGemMgr>.Instance.isPlayingEffect = true;
            CoDelegator.Coroutine(OnBeginDisMissEffect(Data.dropPuzzles, true));
        }
    }
    private void S1764_Puzzle_GetRankList(CrystalNetClient.NetworkPacket _msg)
    {
        // The packet body is not read here; the response only opens the rank window.
        BaseWindowWrapper<ThreeMatchRankWindow>.Open();
    }
    private void S1769_Puzzle_ScoreUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        SetPanelInfo();
    }
    private void C1765_Puzzle_GetPrizeLogList(CrystalNetClient.NetworkPacket _msg)
    {
        // As with the rank list, the response only opens the prize log window.
        BaseWindowWrapper<ThreeMatchLogWindow>.Open();
    }
    private void C1766_Puzzle_OpenTreasureBox(CrystalNetClient.NetworkPacket _msg)
    {
        var Data = _msg.GetPacketData<S_Puzzle_OpenTreasureBox.data>();
        if (Data.result == GeneralErrorResult.success)
        {
            // On success, the prizes go to the chest window with an empty completion callback.
            BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(Data.prizes, delegate
            {

            });
        }
    }
    private void S1768_Puzzle_LinkTimesUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        // A change in link times only refreshes the times label.
        SetTimes();
    }

    private void S176a_Puzzle_TreasureBoxUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        // A box update re-reads panelInfo and resets every box's state.
        SetRewardStatue();
    }

    //点击打开排行榜
    void OnOpenRankwindow()
    {
        PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1764_Puzzle_GetRankList();
    }
    /// <summary>
    /// 点击打开日志窗口
    /// </summary>
    void OnOpenRewardLogwindow()
    {
        PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1765_Puzzle_GetPrizeLogList();
    }
    /// <summary>
    /// 一键连击
    /// </summary>
    void OnOneKeyLink()
    {
        // The prompt shows the times and crystals needed, wrapping either value in NGUI red color
        // tags when the player is short. Confirming leads to OnekeyLinkCostCheck.
        int needTimes = RefFactor.GetRefFactor("CrystalLinkCostTimes").Value;
        int needCrystal = RefFactor.GetRefFactor("CrystalLinkCostCrystal").Value;
        string strTime = panelInfo.times < needTimes ? "[FF0033]" + needTimes + "[-]" : needTimes.ToString();
        string strCrystal = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal,
            needCrystal, false) ? needCrystal.ToString() : "[FF0033]" + needCrystal + "[-]";

        BaseWindowWrapper<SystemPromptWindow>.instance
            .OpenAndShowTooltip(GameMessage.GetLang("threeMatchOneKeyLinkNotice",
            strTime, strCrystal), delegate { OnekeyLinkCostCheck(); });
    }


    /// <summary>
    /// 一键连击次数水晶判断
    /// </summary>
    void OnekeyLinkCostCheck()
    {
        // With fewer link times than required, the buy-times flow opens and no link request is
        // sent.
        if (panelInfo.times < RefFactor.GetRefFactor("CrystalLinkCostTimes").Value)
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.OnBuyTimes();
            return;
        }
        // The crystal link request is sent only when the currency check passes.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal,
            RefFactor.GetRefFactor("CrystalLinkCostCrystal").Value, true))
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1762_Puzzle_CrystalLink();
        }
    }


    /// <summary>
    /// 奖励容器
    /// </summary>
    class RewardBox
    {
        /// <summary>
        /// The box's button object; OnClose also uses it to stop the glow effect.
        /// </summary>
        public GameObject parents;

        UISprite sptOpen;
        UISprite sptLock;
        UISprite sptOpened;
        UIButton btnOpen;

        PuzzleColor color;

        int index;

        /// <summary>
        /// Passed to the reward window on click, so that window knows whether the box is locked,
        /// claimable or claimed.
        /// </summary>
        public boxStatus status = boxStatus.CLOSE;

        public void Init(GameObject _parents, PuzzleColor _color, int _index)
        {
            parents = _parents;

            sptOpen = parents.GetChildControl<UISprite>("Spt_Open");
            sptLock = parents.GetChildControl<UISprite>("Spt_Lock");
            sptOpened = parents.GetChildControl<UISprite>("Spt_Opened");
            btnOpen = _parents.GetComponent<UIButton>();
            color = _color;
            index = _index;
            // Replaces any earlier click handler on the box button.
            EventDelegate.Set(btnOpen.onClick, OnOpen);
        }

        /// <summary>
        /// 打开奖励窗口
        /// </summary>
        private void OnOpen()
        {
            BaseWindowWrapper<ThreeMatchRewardWindow>.instance.OnShowReward(status, color, index);
        }

        /// <summary>
        /// 设置可开启状态
        /// </summary>
        public void SetOpen()
        {
            status = boxStatus.OPEN;

            // Exactly one of the three sprites is active in each state.
            sptOpen.gameObject.SetActive(true);
            sptLock.gameObject.SetActive(false);
            sptOpened.gameObject.SetActive(false);

            // The glow effect starts only while ActivityWindow is open; SetClose, SetOpened and
            // the window's OnClose stop it.
            if (BaseWindowWrapper<ActivityWindow>.instance.hasOpen)
            {
                UIWidgetEffect.BeginEffect(BaseWindowWrapper<ActivityWindow>.instance, "UI_Chest_1", parents, true);
            }
        }

        /// <summary>
        /// 设置不可开启状态
        /// </summary>
        public void SetClose()
        {
            status = boxStatus.CLOSE;

            sptOpen.gameObject.SetActive(false);
            sptLock.gameObject.SetActive(true);
            sptOpened.gameObject.SetActive(false);

            UIWidgetEffect.StopEffect(parents);
        }
        /// <summary>
        /// 设置已打开状态
        /// </summary>
        public void SetOpened()
        {
            status = boxStatus.OPENED;

            sptOpen.gameObject.SetActive(false);
            sptLock.gameObject.SetActive(false);
            sptOpened.gameObject.SetActive(true);

            UIWidgetEffect.StopEffect(parents);
        }
    }

    /// <summary>
    /// 结算消失特效
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnBeginDisMissEffect(List<PuzzleItem> _dropPuzzles, bool isCrystalLink = false)
    {
        // Runs as a coroutine started from a link response.
        if (preview != null)
            preview.ClickAvatar(true);
        // The NPC tip depends on the number of dropped gems, capped at 7: 3 drops use
        // threeMatchNPCTip3 and 9 drops use threeMatchNPCTip7.
        string notice = _dropPuzzles.Count >= 7 ? GameMessage.GetLang("threeMatchNPCTip7") : GameMessage.GetLang("threeMatchNPCTip" + _dropPuzzles.Count);
        List<Vector2> SelectedStatusArrary = new List<Vector2>();

        if (!isCrystalLink)
        {
            SelectedStatusArrary = PluginSingleton<ThreeMatchGemMgr>.Instance.SelectedStatusArrary;
        }
        else
        {
            // A crystal link covers every cell, bottom row first and left to right, with x as
            // column and y as row. The one-key button stays disabled until the refill finishes.
            for (int i = ThreeMatchGemMgr.ROW_COUNT - 1; i >= 0; i--)
            {
                for (int j = 0; j < ThreeMatchGemMgr.COLUMN_COUNT; j++)
                {
                    SelectedStatusArrary.Add(new Vector2(j, i));
                }
            }
            btnOneKeyLine.isEnabled = false;
            notice = GameMessage.GetLang("threeMatchNPCTipOneKey");
        }
        lblNpcTip.text = notice;
        // Resetting before beginning replays the tip tween from its start.
        lblNpcTip.gameObject.ResetTween(true);
        lblNpcTip.gameObject.BeginTween(true, true);
        // The first pass plays a burst effect on each selected gem, 0.05 s apart: 15 cells take
        // about 0.75 s.
        for (int i = 0; i < SelectedStatusArrary.Count; i++)
        {
            int x = (int)SelectedStatusArrary[i].x;
            int y = (int)SelectedStatusArrary[i].y;
            GameObject go = PluginSingleton<ThreeMatchGemMgr>.Instance.GetObject(x, y);
            UINormalEffect boomEffect = UINormalEffect.BeginEffect(BaseWindowWrapper<ActivityWindow>.instance,
                GetEffectColor(PluginSingleton<ThreeMatchGemMgr>.Instance.GetPuzzleItem(x, y).color), go.GetChildControl<Transform>("Spt_Icon").gameObject, 0, 1, true);
            yield return new WaitForSeconds(0.05f);
        }
        // The second pass flies a point effect from each gem to its color's score anchor over 1 s.
        for (int i = 0; i < SelectedStatusArrary.Count; i++)
        {
            int x = (int)SelectedStatusArrary[i].x;
            int y = (int)SelectedStatusArrary[i].y;
            GameObject go = PluginSingleton<ThreeMatchGemMgr>.Instance.GetObject(x, y);
            PuzzleItem gem = PluginSingleton<ThreeMatchGemMgr>.Instance.GetPuzzleItem(x, y);

            Vector3[] path = new Vector3[] { go.transform.position,GetScoreLableObj(gem.color).transform.position };
            UIPathEffect effect = UIPathEffect.BeginEffect(BaseWindowWrapper<ActivityWindow>.instance,
                GetEffectColor(gem.color, false), go.GetChildControl<Transform>("Spt_Icon").gameObject, iTween.Hash("path", path, "time", 1.0f), true);
            // Only the last flight re-hooks SetScore when it finishes. All flights last 1 s and
            // start in order, so the last one ends last.
            if (i == SelectedStatusArrary.Count - 1)
            {
                EventDelegate.Set(effect.OnFinished, delegate
                {
                    EventDelegate.Add(WindowManager.Instance.onUpdate, SetScore);
                });
            }

            yield return new WaitForSeconds(0.05f);
        }
        // After a 0.2 s pause, a normal link passes the drops to the manager. A crystal link
        // resets the board, waits, stores the drops as tempPuzzles, refills the board and
        // re-enables the button.
        yield return new WaitForSeconds(0.2f);

        if (!isCrystalLink)
            PluginSingleton<ThreeMatchGemMgr>.Instance.OnSureDismissSelectedGem(_dropPuzzles);
        else
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.Reset();
            yield return new WaitForSeconds(0.2f);
            PluginSingleton<ThreeMatchGemMgr>.Instance.tempPuzzles = _dropPuzzles;
            PluginSingleton<ThreeMatchGemMgr>.Instance.AddToFull();
            btnOneKeyLine.isEnabled = true;
        }
        // Cleared in both branches once the board has been updated.
        PluginSingleton<ThreeMatchGemMgr>.Instance.isPlayingEffect = false;
    }

    /// <summary>
    /// Maps a gem color to a burst or point effect name. RED uses the yellow effects, and any
    /// unlisted color returns an empty string.
    /// </summary>
    string GetEffectColor(core.ProtoEnum.PuzzleColor _color, bool isBoom = true)
    {
        string strColor = string.Empty;
        switch (_color)
        {
            case PuzzleColor.BLUE:
                if (isBoom)
                {
                    strColor = effectBlueBoom;
                }
                else
                {
                    strColor = effectBluePoint;
                }

                break;
            case PuzzleColor.PURPLE:
                if (isBoom)
                {
                    strColor = effectPurpleBoom;
                }
                else
                {
                    strColor = effectPurplePoint;
                }
                break;
            case PuzzleColor.RED:
                if (isBoom)
                {
                    strColor = effectYellowBoom;
                }
                else
                {
                    strColor = effectYellowPoint;
                }
                break;
            case PuzzleColor.WHITE:
                if (isBoom)
                {
                    strColor = effectWhiteBoom;
                }
                else
                {
                    strColor = effectWhitePoint;
                }
                break;
            default: break;
        }

        return strColor;
    }

    /// <summary>
    /// Blue, red and purple fly to effect end points 0, 2 and 1 in their own progress rows,
    /// matching SetScore's order. WHITE flies to the avatar's EffectPosition child, and any other
    /// color goes to the avatar itself.
    /// </summary>
    GameObject GetScoreLableObj(core.ProtoEnum.PuzzleColor _color)
    {
        switch (_color)
        {
            case PuzzleColor.BLUE:
                return effectEndPosition[0];
            case PuzzleColor.PURPLE:
                return effectEndPosition[2];
            case PuzzleColor.RED:
                return effectEndPosition[1];
            case PuzzleColor.WHITE:
                return avatar.gameObject.GetChildControl<Transform>("EffectPosition").gameObject;
            default: break;
        }

        return avatar.gameObject;
    }
}
