/*
 * Shows the sky-arena win-count reward list and lets the player claim rewards that are ready.
 * Opening the window registers four server-packet handlers; every one of them rebuilds the list
 * from SkyArenaMgr's cached reward list and win total, and closing the window removes them. Each
 * row is a RewardItem cloned from a hidden prefab and kept in a pool, so later refreshes reuse
 * rows instead of creating new ones. A row's claim button sends a fetch request through
 * SkyArenaMgr. A successful fetch reply also opens GetRewardWindow with that gift's reward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using core;
using core.ProtoEnum;
using c2g;

public class SkyArenaRewardWindow : BaseWindowWrapper<SkyArenaRewardWindow>
{
    /// <summary>
    /// Wraps one cloned row: it caches the row's child widgets once, and Init then restyles the row
    /// for whichever gift record it is given.
    /// </summary>
    private class RewardItem
    {
        private GameObject parentGO;
        private UILabel winNumLabel;
        private UILabel rwdLabel;
        private UIButton getRwdButton;
        private UISprite noGetRwdSprite;
        private UISprite getRwdDoneSprite;

        private int id;
        public RewardItem(GameObject _parent)
        {
            parentGO = _parent;
            winNumLabel = parentGO.GetChildControl<UILabel>("Lbl_Time");
            rwdLabel = parentGO.GetChildControl<UILabel>("Lbl_Gold");
            getRwdButton = parentGO.GetChildControl<UIButton>("Btn_More");
            noGetRwdSprite = parentGO.GetChildControl<UISprite>("Spt_NoGet");
            getRwdDoneSprite = parentGO.GetChildControl<UISprite>("Spt_GetDone");
            // The lambda reads the id field when the button is clicked, not when it is created, so
            // a reused row always requests the gift from its latest Init call.
            EventDelegate.Set(getRwdButton.onClick, () => Singleton<SkyArenaMgr>.Instance.SendFetchSkyArenaReward(id));
        }

        public void SetActive(bool _value)
        {
            parentGO.SetActive(_value);
        }
        
        /// <summary>
        /// All three state widgets are hidden first so that a reused row never keeps the marker
        /// from its previous gift.
        /// </summary>
        public void Init(TJArenaGift.data _value)
        {
            id = _value.id;
            getRwdButton.gameObject.SetActive(false);
            noGetRwdSprite.gameObject.SetActive(false);
            getRwdDoneSprite.gameObject.SetActive(false); 
            // The GameObject name is a sort key for the table's alphabetic sorting: a status-rank
            // digit, six zeros, then the id padded to three digits. Status 2 (claim button) gets
            // rank 1, status 1 gets rank 2 and status 3 gets rank 3. For example, id 7 with status
            // 2 becomes "1000000007", so it sorts ahead of every status-1 or status-3 row.
            if (_value.status == 2)
            {
                getRwdButton.gameObject.SetActive(true);
                parentGO.name = string.Format("{0}000000{1:000}", 1, id);
            }
            if (_value.status == 1)
            {
                noGetRwdSprite.gameObject.SetActive(true);
                parentGO.name = string.Format("{0}000000{1:000}", 2, id);
            }
            if (_value.status == 3)
            {
                getRwdDoneSprite.gameObject.SetActive(true);
                parentGO.name = string.Format("{0}000000{1:000}", 3, id);
            }
            RefTJArenaGift refInfo = RefTJArenaGift.GetRef(id);
            // On a missing config entry the method returns early, and the labels keep the text
            // they already had.
            if (refInfo == null)
                return;
            winNumLabel.text = refInfo.Num.ToString();
            RefReward refRwdInfo = RefReward.GetReward(refInfo.Reward);
            if (refRwdInfo == null)
                return;
            // Only the count of the first entry in the reward's item list is shown.
            rwdLabel.text = refRwdInfo.ItemCountList[0].ToString();
        }
    }

    private UILabel totalWinNumLabel;
    private UIButton closeButton;
    private UITable table;
    private GameObject itemPrefab;
    /// <summary>
    /// The row pool, keyed by the row's position in the list. Rows are never removed; rows that are
    /// not needed are only hidden.
    /// </summary>
    private Dictionary<int, RewardItem> itemDict = new Dictionary<int, RewardItem>();

    public SkyArenaRewardWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        totalWinNumLabel = uiPrefab.GetChildControl<UILabel>("Lbl_WinTime");
        closeButton = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(closeButton.onClick, Close);
        table = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        table.sorting = UITable.Sorting.Alphabetic;
        itemPrefab =
            uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Container_Reward").gameObject;
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // These registrations are undone one for one in OnPreClose. Each registration must stay
        // paired with its removal, or a closed window would still rebuild on packets.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyTJArenaInfo, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyTJArenaGiftList, OnSkyAreneGiftList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyUpdateTJArena, OnUpdateSkyArenaList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_RetFetchTJArenaGift, OnFetchSkyArenaGift);

        RefreshUI();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyTJArenaInfo, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyTJArenaGiftList, OnSkyAreneGiftList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_NotifyUpdateTJArena, OnUpdateSkyArenaList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G2C_GAMEPLAY, (byte)GAMEPLAY_CMDID.CMDID_RetFetchTJArenaGift, OnFetchSkyArenaGift);
        
    }

    private void RefreshUI()
    {
        // Every pooled row is hidden first, and only the rows used by the current list are shown
        // again. If the list shrinks from 5 to 3, rows 3 and 4 stay hidden.
        foreach (KeyValuePair<int, RewardItem> kvp in itemDict)
        {
            kvp.Value.SetActive(false);
        }
        int index = 0;
        foreach (TJArenaGift.data it in Singleton<SkyArenaMgr>.Instance.skyArenaRwdList)
        {
            RewardItem item = null;
            // A row is created from the prefab only when the pool has nothing at this position;
            // otherwise the existing row is reinitialised.
            if (!itemDict.TryGetValue(index, out item))
            {
                GameObject go = NGUITools.AddChild(table.gameObject, itemPrefab);
                item = new RewardItem(go);
                item.Init(it);
                itemDict.Add(itemDict.Count, item);
            }
            else
            {
                item.Init(it);
            }
            item.SetActive(true);
            index++;
        }
        // Asks the table to lay out and re-sort its children again, so the new names set by Init
        // decide the order.
        table.repositionNow = true;
        totalWinNumLabel.text = Singleton<SkyArenaMgr>.Instance.skyArenaData.winTotal.ToString();
    }

    private void OnRefreshSkyArenaPanel(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshUI();
    }
    private void OnSkyAreneGiftList(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshUI();
    }
    private void OnUpdateSkyArenaList(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshUI();
    }
    private void OnFetchSkyArenaGift(CrystalNetClient.NetworkPacket _msg)
    {
        // The list is rebuilt for any reply. The reward popup opens only when the result is
        // success and the gift's config entry exists.
        RefreshUI();

        S_FetchTJArenaGift.data msg = _msg.GetPacketData<S_FetchTJArenaGift.data>();
        if (msg.ret == GeneralErrorResult.GENERALERRRES_SUCCESS)
        {
            RefTJArenaGift refInfo = RefTJArenaGift.GetRef(msg.id);
            if (refInfo != null)
            {
                BaseWindowWrapper<GetRewardWindow>.Open();
                BaseWindowWrapper<GetRewardWindow>.instance.SetData(refInfo.Reward);
            }
        }
    }
}
