/*
 * Window listing ladder arena fight records. Before opening, it registers handlers for messages
 * 11/186 and 11/187 and requests the record list. The list reply rebuilds pooled
 * UILadderFightGroup rows from LadderArenaMgr.recordList. Each row shows both players and up to
 * three SingleFightGroup rounds. A round's playback button sends a detail query, and the detail
 * reply either opens the damage statistics window or shows the result code as a message.
 */
using UnityEngine;
using System.Collections.Generic;
using core.ProtoEnum;

public class TeamArenaLogWindow : BaseWindowWrapper<TeamArenaLogWindow>
{
    private UIButton btnClose;
    private UITable listTab;
    private UIScrollView listScroll;
    private UIPanel listPanel;
    private GameObject recordPrefab;
    /// <summary>
    /// Pool of record rows cloned from recordPrefab. It grows as needed, and unused rows are
    /// hidden.
    /// </summary>
    private List<UILadderFightGroup> fightRecordList = new List<UILadderFightGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        listTab = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
        listScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RecordList/Panel");
        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");

        fightRecordList.Clear();
        // The template is hidden and stays in place. Clones are added under the UIGrid table.
        recordPrefab = uiPrefab.GetChildControl<Transform>("UISv_RecordList/Spt_Log").gameObject;
        recordPrefab.SetActive(false);
        subUIPanels.Add(listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Both handlers are registered before the list request is sent, so they are in place
        // before the request goes out.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 186, S0bba_GetFightRecordList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 187, S0bbb_GetFightRecordDetail);

        PluginSingleton<LadderArenaMgr>.Instance.Send_QueryFightRecordList();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 186, S0bba_GetFightRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 187, S0bbb_GetFightRecordDetail);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshRecordList()
    {
        // The pool grows only when the record count passes its size. For example, 4 records with 2
        // rows makes clones for indices 2 and 3.
        for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.recordList.Count; i++)
        {
            if (i >= fightRecordList.Count)
            {
                UILadderFightGroup group = new UILadderFightGroup();
                group.InitGroup(NGUITools.AddChild(listTab.gameObject, recordPrefab));
                fightRecordList.Add(group);
            }
            fightRecordList[i].SetGroupValue(PluginSingleton<LadderArenaMgr>.Instance.recordList[i]);
        }

        // Rows past the current record count are hidden, so a shorter list keeps its extra rows
        // for later.
        for (int i = PluginSingleton<LadderArenaMgr>.Instance.recordList.Count; i < fightRecordList.Count; i++)
        {
            fightRecordList[i].parent.SetActive(false);
        }

        listTab.Reposition();
        listScroll.ResetPosition();
    }

    /// <summary>
    /// The packet body is not read here. The refresh reads LadderArenaMgr.recordList.
    /// </summary>
    void S0bba_GetFightRecordList(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshRecordList();
    }

    void S0bbb_GetFightRecordDetail(CrystalNetClient.NetworkPacket _msg)
    {
        // On success, the fight review opens with the flag true. Any other result shows the enum
        // value's name as a message.
        c2g.S_LadderArena_FightRecordDetail.data msg = _msg.GetPacketData<c2g.S_LadderArena_FightRecordDetail.data>();
        if (msg.result == GeneralErrorResult.GENERAL_ERROR_SUCCESS)
        {
            ArenaDamageStatisticsWindow.instance.OpenRecoredInfo(msg.fightReview, true);
        }
        else
        {
            GameMessage.ShowMessage(msg.result.ToString());
        }
    }
}

public class UILadderFightGroup : UIGroup
{
    private UILabelEx attcker;
    private UILabelEx defender;
    private GameObject amountTwo;
    private GameObject amountThree;

    /// <summary>
    /// Round slots bound to Single_Record1 to Single_Record3. A record never shows more than three
    /// rounds.
    /// </summary>
    private SingleFightGroup[] fightViewList = new SingleFightGroup[3];

    /// <summary>
    /// One round of a fight record: both players, a win or lose tag for each side and a playback
    /// button. When the round has no fight, it shows a placeholder instead.
    /// </summary>
    public class SingleFightGroup : UIGroup
    {
        public UILabelEx fightRound;
        public GameObject containerFight;
        public GameObject noneData;
        public UIButton viewReport;
        public UISprite attackTag;
        public UISprite defendTag;

        public UIPlayerGroup attacker = new UIPlayerGroup();
        public UIPlayerGroup defender = new UIPlayerGroup();

        /// <summary>
        /// The record and the 1-based round are stored so the click handlers act on the last values
        /// set.
        /// </summary>
        private LadderFightRecord fightRecord;
        private int round;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            fightRound = parent.GetChildControl<UILabelEx>("Lbl_Round");
            containerFight = parent.GetChildControl<Transform>("Container_Fight").gameObject;
            noneData = parent.GetChildControl<Transform>("Lbl_Off").gameObject;
            viewReport = parent.GetChildControl<UIButton>("Container_Fight/Btn_Playback");
            EventDelegate.Add(viewReport.onClick, ViewFightDetail);

            attacker.InitGroup(parent.GetChildControl<Transform>("Container_Fight/Container_Attacker").gameObject);
            attackTag = parent.GetChildControl<UISprite>("Container_Fight/Spt_StateAttacker");
            defender.InitGroup(parent.GetChildControl<Transform>("Container_Fight/Container_Defender").gameObject);
            defendTag = parent.GetChildControl<UISprite>("Container_Fight/Spt_StateDefender");
        }

        public void SetGroupValue(LadderFightRecord _fightRecord, int _round)
        {
            fightRecord = _fightRecord;
            round = _round;
            // hasView is true when there is no fight to show. That happens when the record has
            // fewer results than the round number, for example round 3 with 2 results, or when the
            // round's result is INVALID.
            bool hasView = (_fightRecord.roundResult.Count < _round || _fightRecord.roundResult[_round - 1] == (int)LadderFightResult.LADDER_ARENA_FIGHT_RESULT_INVALID);
            noneData.SetActive(hasView); //比赛结果为0， 表示轮空

            containerFight.SetActive(!hasView);
            parent.SetActive(_fightRecord != null);
            if (hasView)
            {
                return;
            }

            attacker.SetGroupValue(_fightRecord.attacker);
            // Clicking a player opens TeamArenaDetailsWindow for that side. The own-player check
            // in OpenDetail makes a click on oneself do nothing.
            attacker.SetOnClickCall(ViewAttacker, false);
            // Each side gets ArenaWin only when the result equals that side's own value. For a
            // result equal to ATTACKER, the attacker gets ArenaWin and the defender gets
            // ArenaLose.
            RefIcon.SetSprite(attackTag, _fightRecord.roundResult[_round - 1] == (int)LadderFightResult.LADDER_ARENA_FIGHT_RESULT_ATTACKER ? "ArenaWin" : "ArenaLose");
            defender.SetGroupValue(_fightRecord.defender);
            defender.SetOnClickCall(ViewDefender, false);
            RefIcon.SetSprite(defendTag, _fightRecord.roundResult[_round - 1] == (int)LadderFightResult.LADDER_ARENA_FIGHT_RESULT_DEFENDER ? "ArenaWin" : "ArenaLose");
        }

        void ViewAttacker()
        {
            TeamArenaDetailsWindow.instance.OpenDetail(fightRecord.attacker);
        }

        void ViewDefender()
        {
            TeamArenaDetailsWindow.instance.OpenDetail(fightRecord.defender);
        }

        public void ViewFightDetail()
        {
            // The detail query sends the fight id and the 1-based round. The window's 11/187
            // handler opens the reply.
            PluginSingleton<LadderArenaMgr>.Instance.Send_QueryFightRecordDetail(fightRecord.fightId, round);
        }
    }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        attcker = parent.GetChildControl<UILabelEx>("Round_Record/Lbl_Me");
        defender = parent.GetChildControl<UILabelEx>("Round_Record/Lbl_Rival");
        amountTwo = parent.GetChildControl<Transform>("Spt_Bg2").gameObject;
        amountThree = parent.GetChildControl<Transform>("Spt_Bg3").gameObject;

        for (int i = 0; i < fightViewList.Length; i++)
        {
            fightViewList[i] = new SingleFightGroup();
            fightViewList[i].InitGroup(parent.GetChildControl<Transform>("Single_Record" + (i + 1)).gameObject);
        }
    }

    public void SetGroupValue(LadderFightRecord _fightRecord)
    {
        // sid is the fight id, or 0 when no record is given.
        sid = _fightRecord != null ? _fightRecord.fightId : 0;
        parent.SetActive(_fightRecord != null);
        if (_fightRecord == null)
        {
            ClearGroup();
            return;
        }

        attcker.text = _fightRecord.attacker.name;
        defender.text = _fightRecord.defender.name;

        // Rounds are capped at the three slots. A roundAmount of 5 shows 3 rounds, and a
        // roundAmount of 2 fills slots 1 and 2 and hides slot 3.
        int amount = Mathf.Min(_fightRecord.roundAmount, fightViewList.Length);
        for (int i = 0; i < amount; i++)
        {
            fightViewList[i].SetGroupValue(_fightRecord, i + 1);
        }
        for (int i = amount; i < fightViewList.Length; i++)
        {
            fightViewList[i].parent.SetActive(false);
        }
        // The two backgrounds are exclusive: Spt_Bg2 for two rounds or fewer, Spt_Bg3 for more
        // than two.
        amountTwo.SetActive(_fightRecord.roundAmount <= 2);
        amountThree.SetActive(_fightRecord.roundAmount > 2);

        // The row is renamed so that later saves give smaller numbers. For example, a saveTime of
        // 100 gives "2147483547".
        parent.name = (int.MaxValue - _fightRecord.saveTime).ToString();
    }
}
