/*
 * A window shows the first ten entries of HonorArenaMgr.recordList as rows cloned from a template
 * into an alphabetically sorted table. Rows are pooled across openings: the pool grows when
 * needed, and extra rows are hidden by binding null. The review response, 23/9, is registered on
 * pre-open and removed on pre-close. A successful response opens ArenaDamageStatisticsWindow with
 * the fight review, and a failed one shows a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core.ProtoEnum;

public class HonorArenaRecordWindow : BaseWindowWrapper<HonorArenaRecordWindow>
{
    #region variable

    UIButton btnClose;
    UITable table;
    UIPanel panel;
    GameObject prefab;

    List<HonourRecordProxy> recordList = new List<HonourRecordProxy>();

    #endregion

    #region init

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");
        table = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
        // Alphabetic sorting works with the names HonourRecordProxy gives its rows, putting newer
        // records first.
        table.sorting = UITable.Sorting.Alphabetic;
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        // Template row under the panel, cloned for each new pooled row.
        prefab = panel.gameObject.GetChildControl<Transform>("Group_Record").gameObject;

        EventDelegate.Set(btnClose.onClick, DoClose);

        subUIPanels.Add(panel);
    }
    
    #endregion

    #region overrides

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 9, ReadGloryArenaFightReview, false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 9, ReadGloryArenaFightReview);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshRecordList();
    }

    #endregion

    #region method

    void RefreshRecordList()
    {
        // Caps the shown rows at ten; for example, 14 records show 10 rows and 3 records show 3.
        int count = Mathf.Min(10, Singleton<HonorArenaMgr>.Instance.recordList.Count);

        // Only grows the pool; rows are never destroyed, only hidden.
        for (int i = recordList.Count; i < count; i++)
        {
            recordList.Add(AddGroup());
        }

        for (int i = 0; i != count; i++)
        {
            recordList[i].SetGroupValue(Singleton<HonorArenaMgr>.Instance.recordList[i]);
        }

        // Hides rows beyond the record count; for example, with a pool of 10 and 4 records, rows 4
        // to 9 are cleared.
        for (int i = Singleton<HonorArenaMgr>.Instance.recordList.Count; i < recordList.Count; i++)
        {
            recordList[i].SetGroupValue(null);
        }

        // Repositions so the table re-sorts after names and visibility change.
        table.repositionNow = true;
    }

    HonourRecordProxy AddGroup()
    {
        HonourRecordProxy proxy = new HonourRecordProxy();
        var obj = NGUITools.AddChild(table.gameObject, prefab);
        proxy.InitGroup(obj);
        return proxy;
    }

    #endregion

    #region network

    void ReadGloryArenaFightReview(CrystalNetClient.NetworkPacket _msg)
    {
        S_ReadGloryArenaFightReview.data data = _msg.GetPacketData<S_ReadGloryArenaFightReview.data>();

        // Only WSS_OK opens the statistics window; any other result shows the
        // "ReadAreanRecordFail" message.
        if (data.result == WorldServerResult.WSS_OK)
        {
            BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.
                OpenRecoredInfo(data.fightReview, true);
        }
        else
        {
            GameMessage.ShowMessage("ReadAreanRecordFail");
        }
    }
    #endregion
}
