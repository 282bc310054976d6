/*
 * Lists the player's recent guild tower-defence defence records. Opening the window registers two
 * reply handlers and asks the server for the record list. When the list reply arrives, up to ten
 * pooled row groups are filled from GuildTDMgr. Each row shows time, result, attack or defence
 * type and the other side, and can start a private chat or request fight details. The details
 * reply opens the damage statistics window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;

public class TDRecordWindow : BaseWindowWrapper<TDRecordWindow> {
    UIPanel listPanel;
    UITable listGrid;
    UIButton close;
    GameObject recordGroup;

    /// <summary>
    /// Pool of row groups that only grows; rows that are not needed are hidden, not destroyed.
    /// </summary>
    List<RecordGroup> recordList = new List<RecordGroup>();

    protected override void OnInitUIControlLogic() {
        base.OnInitUIControlLogic();

        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");
        listGrid = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
        // Rows sort alphabetically by GameObject name, and RecordGroup names rows so that newer
        // records come first.
        listGrid.sorting = UITable.Sorting.Alphabetic;

        close = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        recordGroup = listPanel.gameObject.GetChildControl<Transform>("Group_Record").gameObject;

        EventDelegate.Set(close.onClick, OnReturn);

        subUIPanels.Add(listPanel);
    }

    protected override void OnPreOpen() {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 35, OnGetRecordList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 36, S1224_QueryDefenceRecordDetail, false);
        // The request is sent only after both handlers are registered, so its reply cannot be
        // missed.
        PluginSingleton<GuildTDMgr>.Instance.Send_C1223_QueryDefenceRecordList();
    }

    protected override void OnOpen() {
        base.OnOpen();
    }

    protected override void OnPreClose() {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 35, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 36, S1224_QueryDefenceRecordDetail);
    }

    /// <summary>
    /// Shows at most ten records. With 12 records and 4 rows, six rows are added and ten filled.
    /// With 3 records and 10 rows, three are filled and rows 3..9 are hidden. Setting repositionNow
    /// makes the table re-sort after rows are added or hidden.
    /// </summary>
    void RefreshRecordList() {
        int count = Mathf.Min(10, PluginSingleton<GuildTDMgr>.Instance.recordList.Count);
        for (int i = recordList.Count; i < count; i++) {
            recordList.Add(AddGroup());
            listGrid.repositionNow = true;
        }

        for (int i = 0; i < count; i++) {
            recordList[i].SetGroupValue(PluginSingleton<GuildTDMgr>.Instance.recordList[i]);
        }

        for (int i = PluginSingleton<GuildTDMgr>.Instance.recordList.Count; i < recordList.Count; i++) {
            recordList[i].SetGroupValue(null);
            listGrid.repositionNow = true;
        }
    }

    RecordGroup AddGroup() {
        RecordGroup group = new RecordGroup();
        // Each row is a copy of the Group_Record template under the sorted table.
        GameObject obj = NGUITools.AddChild(listGrid.gameObject, recordGroup);
        group.InitGroup(obj);
        return group;
    }

    void OnGetRecordList(CrystalNetClient.NetworkPacket _msg) {
        RefreshRecordList();
    }

    void S1224_QueryDefenceRecordDetail(CrystalNetClient.NetworkPacket _msg) {
        S_GuildTD_QueryDefenceRecordDetail.data data = _msg.GetPacketData<S_GuildTD_QueryDefenceRecordDetail.data>();
        BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenRecoredInfo(data.fightDetail, false);
    }

    public class RecordGroup : UIGroup {

        long fightId;


        UIPlayerGroup playerGroup = new UIPlayerGroup();

        UIButton buttonPrivateChat;
        UIButton buttonView;
        UILabelEx recordTime;
        Color deltaScoreColor;
        UISprite matchResult;
        UISprite matchType;

        public override void InitGroup(GameObject _parent) {
            base.InitGroup(_parent);
            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
            buttonPrivateChat = _parent.GetChildControl<UIButton>("Btn_Transmit");
            buttonView = _parent.GetChildControl<UIButton>("Btn_Damage");
            recordTime = _parent.GetChildControl<UILabelEx>("Lbl_WhenToFight");
            matchResult = _parent.GetChildControl<UISprite>("Spt_State/Spt_State");
            matchType = _parent.GetChildControl<UISprite>("Spt_Action");
        }

        public void SetGroupValue(ArenaRecordInfo _record) {
            // sid and fightId are reset to 0 for a hidden row so no stale fight is kept.
            sid = _record == null ? 0 : _record.sideInfo.cid;
            fightId = _record == null ? 0 : _record.fightId;

            if (_record == null) {
                parent.SetActive(false);
                return;
            }

            parent.SetActive(true);
            // saveTime is in milliseconds and is turned into seconds for the time description.
            recordTime.text = TimeUtil.TimeStampToMaxDesc((int)(_record.saveTime / 1000), PluginSingleton<VersionMgr>.Instance.Now);

            // A result of 1 shows the win sprite; a fightType of 0 shows the attack sprite.
            RefIcon.SetSprite(matchResult, (int)_record.result == 1 ? "ArenaWin" : "ArenaLose");
            RefIcon.SetSprite(matchType, _record.fightType == 0 ? "ArenaAtk" : "ArenaDef");
            // Subtracting from 10^15 makes later saveTimes give smaller names. For example,
            // 1600000000000 gives 998400000000000, which sorts before 998500000000000 from
            // 1500000000000, because both names have the same number of digits.
            parent.name = (1000000000000000L - _record.saveTime).ToString();

            EventDelegate.Set(buttonPrivateChat.onClick, OnPrivateChateClick);
            EventDelegate.Set(buttonView.onClick, OnReviewClick);
            playerGroup.SetGroupValue(_record.sideInfo);
        }

        void OnPrivateChateClick() {
            // Uses the name that playerGroup received from the record's sideInfo in SetGroupValue.
            BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(playerGroup.playerInfo.name);
            DefaultOpen.OpenChatWindow();
        }

        void OnReviewClick() {
            // Only requests the details; the reply is handled by the window's S1224 handler, which
            // opens the statistics view.
            PluginSingleton<GuildTDMgr>.Instance.Send_C1224_QueryDefenceRecordDetail(fightId);
        }
    }
}
