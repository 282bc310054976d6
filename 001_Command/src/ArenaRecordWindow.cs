/*
 * Lists the player's recent arena fights, up to ten rows, and lets each row open a private chat or
 * a fight replay. Before opening, the window registers handlers for messages (6, 17) and (6, 18)
 * and asks ArenaMgr for the record list. The (6, 17) reply fills the rows from ArenaMgr's
 * recordList. A row's replay button sends a review request carrying the opponent cid and fight id.
 * The (6, 18) reply then opens the damage statistics window or shows an error message. Rows are
 * pooled RecordGroup objects cloned from a template, and unused rows are hidden rather than
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;

/// <summary>
/// 竞技场记录
/// </summary>
public class ArenaRecordWindow : BaseWindowWrapper<ArenaRecordWindow>
{
    #region 成员变量
    /// <summary>
    /// 关闭按钮
    /// </summary>
    UIButton close;

    /// <summary>
    /// 表格
    /// </summary>
    UITable listGrid;

    /// <summary>
    /// 列表面板
    /// </summary>
    UIPanel listPanel;

    /// <summary>
    /// 记录选项
    /// </summary>
    GameObject recordGroup;

    /// <summary>
    /// 记录列表
    /// </summary>
    List<RecordGroup> recordList = new List<RecordGroup>();
    #endregion

    #region 继承方法
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");
        listGrid = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
        // Rows are ordered by object name. SetGroupValue names each row 1000000000000000 minus its
        // saveTime, so later fights get smaller names and come first. For example, saveTime 2000
        // gives 999999999998000, which sorts ahead of 999999999999000 for saveTime 1000, as long
        // as both names have the same number of digits.
        listGrid.sorting = UITable.Sorting.Alphabetic;

        close = uiPrefab.GetChildControl<UIButton>("Btn_Out");

        recordGroup = listPanel.gameObject.GetChildControl<Transform>("Group_Record").gameObject;

        // The close button calls OnReturn, while the global return action added in OnPreOpen calls
        // DoClose.
        EventDelegate.Set(close.onClick, OnReturn);

        subUIPanels.Add(listPanel);
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 17, OnGetRecordList, false);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        // Sent only after the (6, 17) handler is in place.
        Singleton<ArenaMgr>.Instance.Send_RequireRecordList();
        // Replay replies go to the window rather than to rows; OnPreClose removes both handlers
        // and the return delegate.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 18, OnReadArenaFightReview, false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }


    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 17, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 18, OnReadArenaFightReview);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }
    #endregion

    /// <summary>
    /// 刷新记录
    /// </summary>
    void RefreshRecordList()
    {
        // Caps the list at ten rows. With 25 stored records only the first ten are shown, and the
        // pool never grows past ten.
        int showNum = Mathf.Min(10, Singleton<ArenaMgr>.Instance.recordList.Count);
        for (int i = recordList.Count; i < showNum; ++i)
        {
            recordList.Add(AddGroup());
            listGrid.repositionNow = true;
        }
        for (int i = 0; i != showNum; ++i)
        {
            recordList[i].SetGroupValue(Singleton<ArenaMgr>.Instance.recordList[i]);
        }
        // Starts at the stored record count, not the shown count, so rows are hidden only when
        // there are fewer records than pooled rows. For example, 4 records with 10 pooled rows
        // hide rows 4 to 9.
        for (int i = Singleton<ArenaMgr>.Instance.recordList.Count; i < recordList.Count; ++i)
        {
            recordList[i].SetGroupValue(null);
            listGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// 添加记录item
    /// </summary>
    RecordGroup AddGroup()
    {
        RecordGroup ret = new RecordGroup();
        var trans = NGUITools.AddChild(listGrid.gameObject, recordGroup);
        ret.InitGroup(trans);
        return ret;
    }

    /// <summary>
    /// 收到战斗统计数据
    /// </summary>
    /// <param name="_msg"></param>
    void OnGetRecordList(NetworkPacket _msg)
    {
        RefreshRecordList();
    }

    /// <summary>
    /// 收到战报
    /// </summary>
    /// <param name="_msg"></param>
    void OnReadArenaFightReview(NetworkPacket _msg)
    {
        var cmd = _msg.GetPacketData<S_ReadArenaFightReview.data>();
        if (cmd.result == GeneralErrorResult.GENERAL_SUCCEED)
        {
            // On success, the fight review data is passed to ArenaDamageStatisticsWindow for
            // display; on any other result, the "ReadAreanRecordFail" message is shown.
            BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenRecoredInfo(cmd.fightReview, false);
        }
        else
        {
            GameMessage.ShowMessage("ReadAreanRecordFail");
        }
    }

    #region 记录组件

    /// <summary>
    /// One fight record row. The replay button sends sid (the other side's cid) and fightId, and
    /// both are reset to 0 when the row is hidden.
    /// </summary>
    public class RecordGroup : UIGroup
    {
        /// <summary>
        /// 战斗ID
        /// </summary>
        long fightId;

        /// <summary>
        /// 私聊
        /// </summary>
        UIButton buttonPrivateChat;

        /// <summary>
        /// 回播
        /// </summary>
        UIButton buttonView;

        /// <summary>
        /// 玩家段位
        /// </summary>
        UILabelEx playerGrade;
        UISprite sptPlayerGrade;

        /// <summary>
        /// 记录时间
        /// </summary>
        UILabelEx recordTime;

        /// <summary>
        /// 分数变化
        /// </summary>
        UILabelEx deltaScore;
        Color deltaScoreColor;

        /// <summary>
        /// 比赛结果（胜或者负）
        /// </summary>
        UISprite matchResult;

        /// <summary>
        /// 比赛类型（进攻或者防守）
        /// </summary>
        UISprite matchType;

        /// <summary>
        /// 玩家组件
        /// </summary>
        UIPlayerGroup playerGroup = new UIPlayerGroup();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            buttonPrivateChat = _parent.GetChildControl<UIButton>("Btn_Transmit");
            buttonView = _parent.GetChildControl<UIButton>("Btn_Playback");

            playerGrade = _parent.GetChildControl<UILabelEx>("Spt_Phase/Lbl_PhaseLevel");
            sptPlayerGrade = _parent.GetChildControl<UISprite>("Spt_Phase");
            recordTime = _parent.GetChildControl<UILabelEx>("Lbl_WhenToFight");
            deltaScore = _parent.GetChildControl<UILabelEx>("Spt_State/Lbl_Grades");
            matchResult = _parent.GetChildControl<UISprite>("Spt_State/Spt_State");
            matchType = _parent.GetChildControl<UISprite>("Spt_Action");
            // Keeps the label's original color so that a row reused for a gain after a loss can
            // drop the red.
            deltaScoreColor = deltaScore.color;

            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        }

        public void SetGroupValue(ArenaRecordInfo _record)
        {
            // A null record clears both ids and hides the row before any field is read.
            sid = _record != null ? _record.sideInfo.cid : 0;
            fightId = _record != null ? _record.fightId : 0;
            if (_record == null) { parent.SetActive(false); return; }
            parent.SetActive(true);
            playerGrade.text = ArenaMgr.ArenaGradeLabel[ArenaMgr.GetArenaGrade(_record.sideInfo.score)];
            RefIcon.SetSprite(sptPlayerGrade, ArenaMgr.ArenaGradeIcon[ArenaMgr.GetArenaGrade(_record.sideInfo.score)]);
            // saveTime is in milliseconds, so it is divided by 1000 before being described
            // relative to VersionMgr's current time.
            recordTime.text = TimeUtil.TimeStampToMaxDesc((int)(_record.saveTime / 1000), PluginSingleton<VersionMgr>.Instance.Now);

            // Result 0 counts as a win: a "+" prefix in the original color and the "ArenaWin"
            // icon. Any other result gets "-", red and "ArenaLose". For example, result 1 with
            // scoreDelta 12 shows "-12" in red. Likewise, fightType 0 picks the attack icon and
            // any other value picks the defense icon.
            bool isaddScore = _record.result == 0;
            deltaScore.text = (isaddScore ? "+" : "-") + _record.scoreDelta;
            deltaScore.color = isaddScore ? deltaScoreColor : Color.red;

            RefIcon.SetSprite(matchResult, _record.result == 0 ? "ArenaWin" : "ArenaLose");
            RefIcon.SetSprite(matchType, _record.fightType == 0 ? "ArenaAtk" : "ArenaDef");
            playerGroup.SetGroupValue(_record.sideInfo);
            // 排序规则
            parent.name = (1000000000000000 - _record.saveTime).ToString();

            // Set replaces any earlier handler, so a reused row does not stack click handlers
            // across refreshes.
            EventDelegate.Set(buttonPrivateChat.onClick, OnPrivateChateClick);
            EventDelegate.Set(buttonView.onClick, OnReviewClick);
        }


        void OnPrivateChateClick()
        {
            // Switches the chat window to a private conversation with the shown player's name,
            // then opens it.
            BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(playerGroup.playerInfo.name);
            DefaultOpen.OpenChatWindow();
        }

        void OnReviewClick()
        {
            // The reply to this request is handled by the window's OnReadArenaFightReview, not by
            // the row.
            Singleton<ArenaMgr>.Instance.Send_ReadArenaFightReview(sid, fightId);
        }
    }
    #endregion
}
