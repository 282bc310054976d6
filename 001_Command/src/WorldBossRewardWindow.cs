/*
 * Shows world boss rewards in two tabs: damage-threshold rewards read from WorldBossMgr, and rank
 * rewards built from the RefWorldBoss passed to OpenWnd. OnInitUIControlLogic looks up the
 * controls once, OnPreOpen registers three packet handlers that OnPreClose removes, and OnOpen
 * draws the current tab. Both lists keep pools of row objects that are reused on every refresh,
 * with surplus rows hidden, and each row's GameObject name decides its place under the alphabetic
 * table sorting. Claim buttons send requests through WorldBossMgr, and the replies open
 * GetRewardWindow, which refreshes this window when it closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using CrystalNetClient;
using core.ProtoEnum;

public class WorldBossRewardWindow : BaseWindowWrapper<WorldBossRewardWindow>
{
#region Fields

    /// <summary>
    /// Current tab. OnPreOpen writes this field directly, so no refresh happens before OnOpen draws
    /// the window.
    /// </summary>
    ViewType view;
    UIToggle tgeDamage;
    UISprite sptRedTag;

    GameObject damageParent;
    GameObject rankParent;
    GameObject rwdGroup_Template_Week;

    UIPanel uiRewardPanel;
    UITable uiTable;
    UIScrollViewEx scroll;

    UIPanel damagePanel;
    UITable damageTable;
    UIScrollViewEx damageScroll;

    GameObject goTmp;
    UILabelEx lblDps;
    UIButton btnGetAll;

    RefWorldBoss refWorldBoss;
    /// <summary>
    /// Pooled rank rows, where slot i shows rank entry i. The pool only grows, and rows past the
    /// current data count are hidden rather than destroyed.
    /// </summary>
    List<WBRankRwdGroup> wbRankRwdGroupList = new List<WBRankRwdGroup> ();
    List<RwdGroup> damageRwdGroupList = new List<RwdGroup> ();

#endregion

#region Properties

    /// <summary>
    /// Write-only. The window refreshes only on an actual change, so clicking the tab that is
    /// already active does nothing.
    /// </summary>
    public ViewType View 
    {
        set 
        {
            if (view != value)
            {
                view = value;
                RefreshWnd ();
            }
        }
    }

#endregion

#region Overrides

    protected override void OnInitUIControlLogic() 
    {
        base.OnInitUIControlLogic ();

        wbRankRwdGroupList.Clear ();

        var btnOut = uiPrefab.GetChildControl<UIButtonEx> ("Btn_Out");
        EventDelegate.Set (btnOut.onClick, Close);

        tgeDamage = uiPrefab.GetChildControl<UIToggle> ("Tge_Daily");
        // The red tag starts hidden and is shown by RefreshWnd once WorldBossMgr reports any
        // fetchable damage reward.
        sptRedTag = uiPrefab.GetChildControl<UISprite> ("Tge_Daily/Spt_Tip");
        sptRedTag.gameObject.SetActive (false);

        var tgeDaily = uiPrefab.GetChildControl<UIButtonEx> ("Tge_Daily");
        var tgeRank = uiPrefab.GetChildControl<UIButtonEx> ("Tge_Rank");
        // The tab clicks assign View, and its setter triggers RefreshWnd. Tge_Daily is also held
        // as a UIToggle so that OnPreOpen can select it.
        EventDelegate.Set (tgeDaily.onClick, () => View = ViewType.DamageReward);
        EventDelegate.Set (tgeRank.onClick, () => View = ViewType.RankReward);

        damageParent = uiPrefab.GetChildControl<Transform> ("UISv_RewardList").gameObject;
        rankParent = uiPrefab.GetChildControl<Transform> ("UISv_RankList").gameObject;
        rwdGroup_Template_Week = uiPrefab.GetChildControl<Transform> ("UISv_RankList/Container_Rank").gameObject;
        // The template is hidden. Clones made from it by NGUITools.AddChild start inactive too, so
        // RefreshRankRewardList activates each row explicitly.
        rwdGroup_Template_Week.SetActive (false);

        var prefix = "UISv_RankList/Panel";
        uiRewardPanel = uiPrefab.GetChildControl<UIPanel> (prefix);
        uiTable = uiPrefab.GetChildControl<UITable> (prefix + "/UIGrid");
        scroll = uiPrefab.GetChildControl<UIScrollViewEx> (prefix);
        if (uiTable != null)
        {
            // Alphabetic sorting orders rows by GameObject name, which the refresh methods set to
            // zero-padded strings. After each reposition, ResetPosition scrolls the list back to
            // its start.
            uiTable.sorting = UITable.Sorting.Alphabetic;    
            uiTable.onReposition = scroll.ResetPosition;
        }
        subUIPanels.Add (uiRewardPanel);

        prefix = "UISv_RewardList/Panel";
        damagePanel = uiPrefab.GetChildControl<UIPanel> (prefix);
        damageTable = uiPrefab.GetChildControl<UITable> (prefix + "/UIGrid");
        damageScroll = uiPrefab.GetChildControl<UIScrollViewEx> (prefix);
        if (damageTable != null)
        {
            damageTable.sorting = UITable.Sorting.Alphabetic;    
            damageTable.onReposition = damageScroll.ResetPosition;
        }
        subUIPanels.Add (damagePanel);

        // Damage row template, cloned under damageTable for each pooled RwdGroup.
        goTmp = uiPrefab.GetChildControl<Transform> ("UISv_RewardList/Prefab_Reward").gameObject;
        lblDps = uiPrefab.GetChildControl<UILabelEx> ("UISv_RewardList/Lbl_Dps");
        btnGetAll = uiPrefab.GetChildControl<UIButtonEx> ("UISv_RewardList/Btn_Get");
        EventDelegate.Set (btnGetAll.onClick, OnGetAllReward);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen ();
        // The handlers exist only while the window is open. 33 redraws the panel, 34 handles a
        // single claim and 35 handles a claim-all.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 33, S1621_WorldBossDamageRewardPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 34, S1622_GetWorldBossReward, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler (22, 35, S1623_GetRewardByOneKey, false);
        
        // Each opening starts on the damage tab, with the toggle set to match.
        view = ViewType.DamageReward;
        tgeDamage.value = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose ();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 33, S1621_WorldBossDamageRewardPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 34, S1622_GetWorldBossReward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler (22, 35, S1623_GetRewardByOneKey);
    }

    protected override void OnOpen()
    {
        base.OnOpen ();
        RefreshWnd ();
    }

#endregion

#region Methods

    void RefreshWnd()
    {
        // Only the active tab's container is visible. With ViewType.None, both are hidden and
        // neither list is rebuilt, but the red tag still updates.
        damageParent.gameObject.SetActive (view == ViewType.DamageReward);
        rankParent.gameObject.SetActive (view == ViewType.RankReward);

        switch (view)
        {
            case ViewType.RankReward:
                RefreshRankRewardList ();
                break;
            case ViewType.DamageReward:
                RefreshDamageRewardList ();
                break;
        }

        sptRedTag.gameObject.SetActive (Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount () > 0);
    }

    void RefreshRankRewardList()
    {
        // If OpenWnd was never given a boss, the rank list stays as it was.
        if (refWorldBoss == null)
            return;

        var rankRwdDataList = GetWorldBossRewardList (refWorldBoss);

        for (int i = 0; i < rankRwdDataList.Count; i++)
        {
            if (i >= wbRankRwdGroupList.Count)
            {
                var currRwdGroup = new WBRankRwdGroup ();
                var parentGo = NGUITools.AddChild (uiTable.gameObject, rwdGroup_Template_Week);
                currRwdGroup.InitGroup (parentGo);
                wbRankRwdGroupList.Add (currRwdGroup);
            }

            wbRankRwdGroupList [i].parent.SetActive (true);
            wbRankRwdGroupList[i].SetData (rankRwdDataList [i]);
            // This runs after SetData, so this name is the one the alphabetic sort sees, not the
            // one SetData writes. Zero padding keeps rows in index order, for example 00000002
            // before 00000010.
            wbRankRwdGroupList[i].parent.name = i.ToString ("D8");
        }

        for (int i = rankRwdDataList.Count; i < wbRankRwdGroupList.Count; i++)
            wbRankRwdGroupList[i].parent.SetActive (false);

        // Asks the table to lay out its rows again. The layout happens on its next update, not
        // immediately.
        uiTable.repositionNow = true;
    }

    void RefreshDamageRewardList()
    {
        // This dictionary is keyed by damage threshold, as the claim handlers show. Rows are
        // filled in the order of its values, and the row names set in SetGroupValue decide the
        // display order.
        var totalDamageList = Singleton<WorldBossMgr>.Instance.damageRewardInfoList;
        var wbInfoList = new List<WBDamageRewardInfo> (totalDamageList.Values);

        int rwdCount = 0;
        for (int i = 0; i < wbInfoList.Count; i++)
        {
            var rwdInfo = wbInfoList[i];
            if (i >= damageRwdGroupList.Count)
            {
                var currGroup = new RwdGroup ();
                currGroup.InitGroup (NGUITools.AddChild (damageTable.gameObject, goTmp));
                damageRwdGroupList.Add (currGroup);
            }

            damageRwdGroupList [i].parent.SetActive (true);
            damageRwdGroupList [i].SetGroupValue (rwdInfo);

            // Rows that can be claimed are counted so that Get All is enabled only when at least
            // one exists.
            if (rwdInfo.status == FetchStatus.canFetch)
                rwdCount++;
        }

        for (int i = wbInfoList.Count; i < damageRwdGroupList.Count; i++)
            damageRwdGroupList[i].parent.SetActive (false);

        damageTable.repositionNow = true;

        lblDps.text = GameMessage.GetLang ("AmountDamageReach", Singleton<WorldBossMgr>.Instance.amountDamage);
        btnGetAll.isEnabled = rwdCount > 0;
    }

    /// <summary>
    /// The boss is stored before DoOpen, so a later switch to the rank tab can build its rows.
    /// </summary>
    public void OpenWnd(RefWorldBoss _refWorldBoss)
    {
        refWorldBoss = _refWorldBoss;
        
        base.DoOpen ();
    }
    
    /// <summary>
    /// The first entry is the kill reward, which merges the prizes of every KillRewards mail that
    /// resolves. Each further entry pairs RankingRange[i] with RankingRewards[i].
    /// </summary>
    private List<WBRankRwdInfo> GetWorldBossRewardList(RefWorldBoss _refWorldBoss)
    {
        var rankRwdInfoList = new List<WBRankRwdInfo> ();
        
        var mailBoss = new WBRankRwdInfo ();
        mailBoss.isKillRwd = true;
        var prize = new List<int> ();
        for (int i = 0; i < _refWorldBoss.KillRewards.Count; i++) 
        {  
            var refMail = RefMail.GetRef (_refWorldBoss.KillRewards [i]);
            if (refMail == null)
                continue;

            prize.Add (refMail.PrizeID);
        }

        mailBoss.itemList = RefReward.GetRewardList (prize);
        
        rankRwdInfoList.Add (mailBoss);

        for (int i = 0; i < _refWorldBoss.RankingRange.Count; i++) 
        {
            // Range entries with no matching reward entry produce no row.
            if (i >= _refWorldBoss.RankingRewards.Count)
                continue;

            var mail = new WBRankRwdInfo ();
            rankRwdInfoList.Add (mail);
            
            var refMail = RefMail.GetRef (_refWorldBoss.RankingRewards [i]);
            mail.itemList = RefReward.GetRewardList (refMail.PrizeID, null);

            mail.rankIdx = i;
            mail.rankMin = _refWorldBoss.RankingRange [i];
            // rankMax is the next boundary minus one. For example, [1,2,4,11,2001,5000] gives 1–1,
            // 2–3, 4–10, 11–2000, then 2001–5000. The last entry, or any entry starting above
            // 2001, keeps rankMax 0.
            if (i + 1 < _refWorldBoss.RankingRange.Count) 
            {
                if (mail.rankMin < 2001) 
                {
                    mail.rankMax = _refWorldBoss.RankingRange [i + 1] - 1;
                } 
                else if (mail.rankMin == 2001) 
                {
                    mail.rankMax = _refWorldBoss.RankingRange [i + 1];
                    // Stopping here keeps the boundary that closes the 2001 bracket (5000 in the
                    // example) from becoming a row of its own.
                    break;
                }
            }
        }
        return rankRwdInfoList;
    }

    void OnGetAllReward()
    {
        Singleton<WorldBossMgr>.Instance.Send_C1623_GetRewardByOneKey ();
        // The button stays disabled until the next RefreshDamageRewardList recomputes it from the
        // reward states.
        btnGetAll.isEnabled = false;
    }

#endregion

#region Delegate

    void S1621_WorldBossDamageRewardPanel (NetworkPacket _msg)
    {
        // The packet content is not read. WorldBossMgr's data is simply redrawn.
        RefreshWnd ();
    }

    void S1622_GetWorldBossReward (NetworkPacket _msg)
    {
        var rsp = _msg.GetPacketData<S_GetWorldBossReward.data>();
        // A failed claim ends here silently: no popup and no refresh.
        if (rsp.result != GeneralErrorResult.succeed)
            return;

        WBDamageRewardInfo damageRwdInfo = null;
        // The reply names the claimed threshold by damage value. If that key is missing, no popup
        // appears.
        Singleton<WorldBossMgr>.Instance.damageRewardInfoList.TryGetValue (rsp.damage, out damageRwdInfo);

        if (damageRwdInfo != null)
        {
            GetRewardWindow.Open();
            GetRewardWindow.instance.SetData(damageRwdInfo.itemList);
            // The window refreshes only after the popup closes, so the claimed row switches to its
            // done state at that point.
            EventDelegate.Add(GetRewardWindow.instance.OnCloseCallBack, () => RefreshWnd());
        }
    }

    void S1623_GetRewardByOneKey (CrystalNetClient.NetworkPacket _msg)
    {
        var rsp = _msg.GetPacketData<S_GetRewardByOneKey.data>();
        if (rsp.result != GeneralErrorResult.succeed)
            return;
    
        // Merges the items of every claimed threshold into one popup. Damage values with no
        // matching entry are logged and skipped.
        var rewardList = new List<RewardStruct> ();
        for (int i = 0; i < rsp.damages.Count; i++) 
        {
            WBDamageRewardInfo damageRwdInfo = null;
            Singleton<WorldBossMgr>.Instance.damageRewardInfoList.TryGetValue (rsp.damages[i], out damageRwdInfo);

            if (damageRwdInfo != null)
            {
                rewardList.AddRange (damageRwdInfo.itemList);
                continue;
            }
            
            Debug.LogError ("找不到伤害值对应的奖励！！ Error:  " + rsp.damages[i]);
        }

        // The popup opens even when no damage value matched and the list is empty.
        GetRewardWindow.Open();
        GetRewardWindow.instance.SetData(rewardList);
        EventDelegate.Add(GetRewardWindow.instance.OnCloseCallBack, () => RefreshWnd());
    }

#endregion

    /// <summary>
    /// Data for one rank row. isKillRwd is true only for the first entry from
    /// GetWorldBossRewardList, and rankIdx is the entry's index in RankingRange.
    /// </summary>
    public class WBRankRwdInfo 
    {
        public int rankIdx;
        public int rankMin;
        public int rankMax;
        public bool isKillRwd;
        public List<RewardStruct> itemList = new List<RewardStruct> ();
    }

    public class WBRankRwdGroup : UIGroup 
    {
        UILabelEx lblRank;
        UILabelEx lblOtherRank;
        UILabelEx lblCrystal;
        UILabelEx lblGold;
        UILabelEx lblFame;
        UISprite sptCup;
        UILabelEx lblKill;

        public override void InitGroup (GameObject _parent)
        {
            base.InitGroup (_parent);
            lblRank = _parent.GetChildControl<UILabelEx> ("Lbl_Rank");
            lblOtherRank = _parent.GetChildControl<UILabelEx> ("Lbl_Other2");
            lblCrystal = _parent.GetChildControl<UILabelEx> ("Lbl_Crystal");
            lblGold = _parent.GetChildControl<UILabelEx> ("Lbl_Gold");
            lblFame = _parent.GetChildControl<UILabelEx> ("Lbl_Coin");
            sptCup = _parent.GetChildControl<UISprite> ("Spt_Rank");
            lblKill = _parent.GetChildControl<UILabelEx> ("Lbl_Kill");
        }

        /// <summary>
        /// Hides every label, then shows one rank display. A kill reward shows the kill label.
        /// Equal bounds such as 1–1 show a cup icon indexed by rankMin. rankMax above 2000, for
        /// example 2001–5000, shows the other-rank label. Anything else, such as 4–10, shows min
        /// ArenaRank~ max.
        /// </summary>
        public void SetData(WBRankRwdInfo _rwdInfo)
        {
            lblRank.gameObject.SetActive (false);
            lblOtherRank.gameObject.SetActive (false);
            sptCup.gameObject.SetActive (false);
            lblKill.gameObject.SetActive (false);
            lblGold.gameObject.SetActive (false);
            lblCrystal.gameObject.SetActive (false);
            lblFame.gameObject.SetActive (false);

            if (_rwdInfo.isKillRwd) 
            {
                lblKill.gameObject.SetActive (true);
            } 
            else if (_rwdInfo.rankMin == _rwdInfo.rankMax) 
            {
                sptCup.gameObject.SetActive (true);
                RefIcon.SetSprite(sptCup, ArenaMgr.ArenaRankIcon[_rwdInfo.rankMin]);
            } 
            else if (_rwdInfo.rankMax > 2000) 
            {
                lblOtherRank.gameObject.SetActive (true);
            } 
            else 
            {
                lblRank.gameObject.SetActive (true);
                lblRank.text = GeneralDefine.GetRankString (_rwdInfo.rankMin) + "ArenaRank~" + GeneralDefine.GetRankString (_rwdInfo.rankMax);
            }

            // Only Gold, Crystal and arena medal items are shown, each hidden when its count is 0.
            // If several items share a type, the last one wins.
            foreach (var item in _rwdInfo.itemList)
            {
                switch (item.ItemType)
                {
                    case PrizeType.Gold:
                        lblGold.text = item.count.ToString ();
                        lblGold.gameObject.SetActive (item.count > 0);
                        break;
                    case PrizeType.Crystal:
                        lblCrystal.text = item.count.ToString ();
                        lblCrystal.gameObject.SetActive (item.count > 0);
                        break;
                    case PrizeType.arenaMedal:
                        lblFame.text = item.count.ToString ();
                        lblFame.gameObject.SetActive (item.count > 0);
                        break;
                }
            }

            // RefreshRankRewardList renames the row right after this call, so this name does not
            // survive it.
            parent.name = (10000000 + _rwdInfo.rankIdx).ToString();
        }
    }


    /// <summary>
    /// One damage-threshold row with at most MAX_ITEM_COUNT item slots, a claim button and a done
    /// marker.
    /// </summary>
    public class RwdGroup : UIGroup
    {
        const int MAX_ITEM_COUNT = 4;

        public UILabelEx lblDamage;
        public UIButton btnGet;
        public GameObject gotDone;
        public WBDamageRewardInfo rwdInfo;
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
        public UISprite[] sptGotDoneMark = new UISprite[MAX_ITEM_COUNT];

        public override void InitGroup (GameObject _parent)
        {
            base.InitGroup (_parent);
            lblDamage = _parent.GetChildControl<UILabelEx> ("Lbl_Time");
            btnGet = _parent.GetChildControl<UIButton> ("Btn_Get");
            gotDone = _parent.GetChildControl<Transform> ("Btn_GetDone").gameObject;
            EventDelegate.Set (btnGet.onClick, OnGetReward);

            // The slots are the children RewardList/Reward1 through Reward4, each with its own
            // done mark.
            for (int i = 0; i < itemGroupList.Length; i++)
            {
                var path = string.Format ("RewardList/Reward{0}", i + 1);
                var groupTmp = new BagItemGroup ();
                groupTmp.InitGroup (_parent.GetChildControl<Transform> (path).gameObject);
                itemGroupList [i] = groupTmp;
                sptGotDoneMark[i] = groupTmp.parent.GetChildControl<UISprite> ("Spt_GetDone");
            }
        }

        public void SetGroupValue(WBDamageRewardInfo _rwdInfo)
        {
            // A null entry leaves the row showing whatever it showed before.
            if (_rwdInfo == null)
                return;

            rwdInfo = _rwdInfo;

            lblDamage.text = string.Format (GameMessage.GetLang ("WBDamage_Reach"), _rwdInfo.damage);
            var itemList = _rwdInfo.itemList;
            // The capped count decides how many slots are shown. Six items fill all 4 slots, and
            // two items leave slots 3 and 4 hidden.
            var listCount = Mathf.Min (itemGroupList.Length, itemList.Count);
            for (int i = 0; i < listCount; i++)
            {
                itemGroupList [i].parent.SetActive (true);

                var rwdItem = itemList[i];
                itemGroupList [i].SetData (rwdItem, false);
                itemGroupList [i].SetCount (rwdItem.count.ToString (), false);
                // Counts of six digits or more get a smaller font, so 100000 is drawn at 32 and
                // 99999 at 40.
                itemGroupList [i].itemNumber.fontSize = (rwdItem.count > 99999 ) ? 32 : 40;
                // Tooltips open to the right for the first three slots and to the left for the
                // fourth.
                itemGroupList [i].UseItemTips (i <= 2 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
                sptGotDoneMark [i].gameObject.SetActive (_rwdInfo.status == FetchStatus.hasFetch);
                sptGotDoneMark [i].type = rwdItem.IsChip() ? (UIBasicSprite.Type)6 : UIBasicSprite.Type.Sliced;
            }

            for (int i = listCount; i < itemGroupList.Length; i++)
            {
                itemGroupList [i].parent.SetActive (false);
            }

            // A claimed row shows the done marker instead of the button. Otherwise the button is
            // visible and enabled only when the status is canFetch.
            btnGet.gameObject.SetActive (_rwdInfo.status != FetchStatus.hasFetch);
            btnGet.isEnabled = _rwdInfo.status == FetchStatus.canFetch;
            gotDone.SetActive (_rwdInfo.status == FetchStatus.hasFetch);

            // Unclaimed rows get the prefix a and claimed rows get b, so claimed rows sort last.
            // Within each group, padded damage sorts ascending; unclaimed damage 50000 becomes
            // a0000050000.
            parent.name = string.Format ("{0}{1}", _rwdInfo.status == FetchStatus.hasFetch ? "b" : "a" , rwdInfo.damage.ToString ("D10"));
        }

        public void OnGetReward()
        {
            // The threshold's damage value identifies the reward. The reply comes back to
            // S1622_GetWorldBossReward.
            Singleton<WorldBossMgr>.Instance.Send_C1622_GetWorldBossReward (rwdInfo.damage);
        }
    }

    /// <summary>
    /// None is the field default before OnPreOpen sets DamageReward, and RefreshWnd draws no list
    /// for it.
    /// </summary>
    public enum ViewType
    {
        None,
        DamageReward,
        RankReward
    }
}
