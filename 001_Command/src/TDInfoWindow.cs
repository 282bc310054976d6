/*
 * Drives a window that lists the player's mines, shows the selected mine's output, countdown and
 * three defence points, and sends clicks on to searching, stealing, collecting rewards and
 * inviting. OnPreOpen registers network handlers and message listeners and asks GuildTDMgr for
 * fresh data, and OnPreClose removes each of them again, so the two lists must stay paired. Most
 * server replies and events lead into RefreshWnd, which rebuilds the mine list from GuildTDMgr
 * state and then decides which mine to show. The ViewMine setter is the usual way to switch the
 * shown mine. MineGroup binds one list entry and MinePointGroup binds one defence point.
 */
using core;
using core.ProtoEnum;
using CrystalNetClient;
using C2G = c2g;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TDInfoWindow : BaseWindowWrapper<TDInfoWindow>
{
    #region Public
    /// <summary>
    /// Effect names played by PlayerEffect after a successful open-mine search. They are public
    /// fields, so Unity serializes them and the prefab can override these defaults.
    /// </summary>
    public string SearchEffect_Cloud_1 = "UI_Cloud_1";
    public string SearchEffect_Cloud_2 = "UI_Cloud_2";
    public string SearchEffect_Cloud_3 = "UI_Cloud_3";
    public string SearchEffect_NewMine_1 = "UI_Mine_1";
    public string SearchEffect_NewMine_2 = "UI_Mine_2";

    /// <summary>
    /// RefreshOpenedMineDetail plays one of these on btnGet while a completed mine is shown. The
    /// gold name is used for MineType_Gold and the other name for every other type.
    /// </summary>
    public string MineReward_Gold = "UI_Gold";
    public string MineReward_ExpDust = "UI_ExperienceDust_1";
    #endregion

    #region Private
    /// <summary>
    /// Anchor objects under the Find section where PlayerEffect plays the cloud effect and the
    /// new-mine effect.
    /// </summary>
    GameObject searchEffectGo;
    GameObject searchEffectGo_2;

    ResourceUIButton tdActivity;
    UIButtonEx btnRule;
    UIButtonEx btnRecord;
    UISprite sptRecordFlag;

    UIButton btnPreMine;
    UIButton btnNextMine;

    UILabelEx lblTitle;
    UILabelEx lblLeftTime;
    UILabelEx lblRwdCount;
    UISprite sptRwdType;
    UIGrid mineGrid;

    GameObject outputParent;
    GameObject detailParent;
    GameObject mineListParent;
    GameObject searchParent;

    UIButtonEx btnSearch;
    UILabelEx lblSMIncome;
    UISprite sptSMType;

    UIButtonEx btnGet;
    UISprite sptRewardIcon;

    UIButtonEx btnSteal;
    UILabelEx lblStealCost;
    UILabelEx lblIncomeHour;
    UISprite sptIncomeHourIcon;
    UILabelEx lblContinue;

    /// <summary>
    /// Fixed five list slots. RefreshWnd fills them in mineInfoList order and hides the rest. Its
    /// guards keep the filled count at or below five.
    /// </summary>
    private MineGroup[] mineGroupList = new MineGroup[5];
    /// <summary>
    /// Three defence-point widgets, indexed against tdDefenceTeams[i]. Each opened mine shown here
    /// therefore needs at least three defence teams.
    /// </summary>
    private MinePointGroup[] pointGroupList = new MinePointGroup[3];

    UITexture texBg;

    /// <summary>
    /// The mine whose details are shown. It can be the search placeholder from
    /// GetChallengeMine(FindMine), whose isSearch switches the view to the Find section.
    /// </summary>
    private TDMineInfo viewMine = null;
    /// <summary>
    /// Sorted copy of GuildTDMgr's mines, plus the search placeholder at the end when there is
    /// room. Prev/next navigation indexes this list, and its order matches the slot order in
    /// mineGroupList.
    /// </summary>
    private List<TDMineInfo> mineInfoList = new List<TDMineInfo>();
    /// <summary>
    /// When this is set, RefreshWnd hides the list and shows only this mine. OnClose and an
    /// AddOrUpdateMine reply clear it again.
    /// </summary>
    public TDMineInfo currentInvited = null;
    /// <summary>
    /// Write-only. Setting it stops the reward effect, redraws the detail panels and ticks the
    /// matching list entry.
    /// </summary>
    public TDMineInfo ViewMine
    {
        set
        {
            viewMine = value;

            // Stopping first keeps the previous mine's reward effect from lingering.
            // RefreshOpenedMineDetail starts it again if the new mine is completed.
            StopEffect();
            RefreshMineDetail();
            if (viewMine != null)
            {
                // Looks up the list entry by mineId. When no entry matches, for example while the
                // list is hidden in invite mode, the toggles stay as they are.
                MineGroup group = GetMineGroup(viewMine.mineId);
                if (group != null)
                {
                    group.OnSelected(true);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Binds every control by its child path in the prefab and wires the click handlers. Each path
    /// must match the prefab hierarchy.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        lblTitle = uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelName");
        btnRule = uiPrefab.GetChildControl<UIButtonEx>("Btn_Rule");
        lblRwdCount = uiPrefab.GetChildControl<UILabelEx>("Container_State/Lbl_Reward");
        sptRwdType = uiPrefab.GetChildControl<UISprite>("Container_State/Lbl_Reward/Spt_Icon");

        lblIncomeHour = uiPrefab.gameObject.GetChildControl<UILabelEx>("Container_State/Lbl_RewardHour");
        sptIncomeHourIcon = uiPrefab.gameObject.GetChildControl<UISprite>("Container_State/Lbl_RewardHour/Spt_Icon");

        lblLeftTime = uiPrefab.GetChildControl<UILabelEx>("Container_State/Lbl_ClearTime");
        btnRecord = uiPrefab.GetChildControl<UIButtonEx>("MineInfo/Btn_Record");
        sptRecordFlag = uiPrefab.GetChildControl<UISprite>("MineInfo/Btn_Record/Spt_Flag");

        btnPreMine = uiPrefab.gameObject.GetChildControl<UIButton>("MineInfo/Btn_Left");
        btnNextMine = uiPrefab.gameObject.GetChildControl<UIButton>("MineInfo/Btn_Right");

        btnSteal = uiPrefab.gameObject.GetChildControl<UIButtonEx>("MineInfo/Btn_Steal");
        lblStealCost = uiPrefab.gameObject.GetChildControl<UILabelEx>("MineInfo/Btn_Steal/Lbl_Cost");
        lblContinue = uiPrefab.gameObject.GetChildControl<UILabelEx>("MineInfo/Btn_Steal/Lbl_Continue");

        btnSearch = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Find/Btn_Find");
        lblSMIncome = uiPrefab.gameObject.GetChildControl<UILabelEx>("Find/Lbl_Resource");
        sptSMType = uiPrefab.gameObject.GetChildControl<UISprite>("Find/Lbl_Resource/Spt_Icon");

        EventDelegate.Set(btnRule.onClick, delegate
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.TongDian);
        });
        EventDelegate.Set(btnPreMine.onClick, OnViewPreMine);
        EventDelegate.Set(btnNextMine.onClick, OnViewNextMine);
        EventDelegate.Set(btnRecord.onClick, OnRecordBtnClick);
        EventDelegate.Set(btnSearch.onClick, OnBtnSearchClick);
        EventDelegate.Set(btnSteal.onClick, OnBtnStealClick);

        string mineGridPath = "MineInfo/UISv_MyTower/Panel/UIGrid";
        mineGrid = uiPrefab.GetChildControl<UIGrid>(mineGridPath);
        // Alphabetic sorting works with the names set in RefreshWnd ("0000", "0001", ...). The
        // grid order then follows the index in mineInfoList and not the creation order.
        mineGrid.sorting = UIGrid.Sorting.Alphabetic;
        // Slots are looked up as Prefab_Temp_1 to Prefab_Temp_5, which is why the name uses i + 1.
        for (int i = 0; i < mineGroupList.Length; i++)
        {
            mineGroupList[i] = new MineGroup();
            mineGroupList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format(mineGridPath + "/Prefab_Temp_{0}", i + 1)).gameObject);
        }

        for (int i = 0; i < pointGroupList.Length; i++)
        {
            pointGroupList[i] = new MinePointGroup();
            // Defence points are found as Container_State/Point1 to Point3, in the same order as
            // tdDefenceTeams.
            pointGroupList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("Container_State/Point{0}", i + 1)).gameObject);
        }

        UIPanel selectPanel = uiPrefab.GetChildControl<UIPanel>("SelectParent");
        UIPanel viewMinePanel = uiPrefab.GetChildControl<UIPanel>("MineInfo/UISv_MyTower/Panel");

        // The scroll panel and the select panel are added to the base window's subUIPanels list.
        subUIPanels.Add(viewMinePanel);
        subUIPanels.Add(selectPanel);

        tdActivity = new ResourceUIButton();
        tdActivity.InitGroup(uiPrefab.GetChildControl<Transform>("Group_TDActivity").gameObject);
        // Pressing the activity widget shows its tooltip and releasing hides it.
        // OpenTDActivityTips and CloseTDActivityTips add and remove the tooltip update callback as
        // a pair.
        EventDelegate.Set(tdActivity.groupButton.onPress, OpenTDActivityTips);
        EventDelegate.Set(tdActivity.groupButton.onRelease, CloseTDActivityTips);

        outputParent = uiPrefab.GetChildControl<Transform>("OutPut").gameObject;
        // The reward-collect section stays hidden until a completed mine is shown.
        outputParent.gameObject.SetActive(false);
        detailParent = uiPrefab.GetChildControl<Transform>("Container_State").gameObject;
        mineListParent = uiPrefab.GetChildControl<Transform>("MineInfo").gameObject;
        searchParent = uiPrefab.GetChildControl<Transform>("Find").gameObject;

        btnGet = uiPrefab.GetChildControl<UIButtonEx>("OutPut/Btn_Get");
        sptRewardIcon = uiPrefab.GetChildControl<UISprite>("OutPut/Btn_Get/Spt_Icon");
        EventDelegate.Set(btnGet.onClick, OnBtnGetClick);

        searchEffectGo = uiPrefab.GetChildControl<Transform>("Find/Effect").gameObject;
        searchEffectGo_2 = uiPrefab.GetChildControl<Transform>("Find/Effect_2").gameObject;

        texBg = uiPrefab.GetChildControl<UITexture>("Texture_Bg");

        // Hides the title, continue and cost labels so nothing stale shows before the first
        // refresh.
        Clear();
    }

    /// <summary>
    /// Every registration here has a matching removal in OnPreClose. A handler added in one method
    /// must also be added to the other, or it keeps firing after the window closes.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTDInfo_16, S1210_GuildTDInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_UpdateFightTimes_17, S1211_GuildTD_UpdateFightTimes);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_BuyFightTimes_18, S1212_GuildTD_BuyFightTimes);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_MineGarrsion_21, S1215_GuildTD_MineGarrsion);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_AcceptMinePrize_24, S1218_GuildTD_AcceptMinePrize);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_AddOrUpdateMine_26, S121a_GuildTD_AddOrUpdateMine);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_SearchAtkMine_22, S1216_GuildTD_SearchAtkMine);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_SearchOpenMine_23, S1217_GuildTD_SearchOpenMine);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GetRecordList_35, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)G2C_MODULE.CURRENCY, (int)CurrencySubCmd.Update_3, OnCurrencyChange);

        WinMsg.RegisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        // The label's update callback calls RefreshLeftTime, which keeps the countdown and the
        // accumulated-income figure moving while the window is open.
        EventDelegate.Add(lblLeftTime.UpdateCallBack, RefreshLeftTime);

        // The replies arrive through OnGetRecordList and S1210_GuildTDInfo. A successful S1210
        // rebuilds the window with the new data.
        PluginSingleton<GuildTDMgr>.Instance.Send_C1223_QueryDefenceRecordList();
        PluginSingleton<GuildTDMgr>.Instance.Send_C1210_GuildTDInfo();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.TongDianWindow);
        // onMineDone is a static event, so the -= in OnPreClose is needed to stop a closed window
        // from being refreshed.
        GuildTDMgr.onMineDone += OnMineDone;
        WinMsg.RegisterMsg(WinMsgType.onTDMineInvite, OnTDMineInvite);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTDInfo_16, S1210_GuildTDInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_UpdateFightTimes_17, S1211_GuildTD_UpdateFightTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_BuyFightTimes_18, S1212_GuildTD_BuyFightTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_MineGarrsion_21, S1215_GuildTD_MineGarrsion);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_AcceptMinePrize_24, S1218_GuildTD_AcceptMinePrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_AddOrUpdateMine_26, S121a_GuildTD_AddOrUpdateMine);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_SearchAtkMine_22, S1216_GuildTD_SearchAtkMine);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GuildTD_SearchOpenMine_23, S1217_GuildTD_SearchOpenMine);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PT_Major.GUILD_TD, (int)GuildTDSubCmd.GetRecordList_35, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)G2C_MODULE.CURRENCY, (int)CurrencySubCmd.Update_3, OnCurrencyChange);

        WinMsg.UnregisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        EventDelegate.Remove(lblLeftTime.UpdateCallBack, RefreshLeftTime);
        GuildTDMgr.onMineDone -= OnMineDone;
        WinMsg.UnregisterMsg(WinMsgType.onTDMineInvite, OnTDMineInvite);
    }

    /// <summary>
    /// Draws at once from GuildTDMgr's cached data, then marks the TDMine unlock as done and sends
    /// a message so unlock icons can update.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();

        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.TDMine);
        WinMsg.SendMsg(WinMsgType.Function_Unlcok_Check_Icon, new object[] { UnlockType.TDMine.ToString() });
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Clearing this makes the next open show the normal mine list instead of the invited mine.
        currentInvited = null;
    }

    public override void OnReturn()
    {
        base.OnReturn();
    }

    #region Local Methods
    void Clear()
    {
        lblTitle.SetActive(false);
        lblContinue.SetActive(false);
        lblStealCost.SetActive(false);
        StopEffect();
    }

    /// <summary>
    /// Linear scan that skips slots with no mine bound and returns the first slot whose mineId
    /// matches, or null.
    /// </summary>
    MineGroup GetMineGroup(int _mineId)
    {
        for (int i = 0; i < mineGroupList.Length; i++)
        {
            if (mineGroupList[i].mineInfo == null)
                continue;
            if (mineGroupList[i].mineInfo.mineId == _mineId)
                return mineGroupList[i];
        }
        return null;
    }
    #endregion

    #region UI Refresh
    /// <summary>
    /// Rebuilds the whole window. It fills the activity value and either shows the invited mine
    /// alone, or refills the list slots and then keeps, refreshes or picks the shown mine.
    /// </summary>
    void RefreshWnd()
    {
        Clear();

        SetTDActivityValue();

        //如果是矿主接受了邀请、会跳过视野列表直接显示矿
        if (currentInvited != null)
        {
            // Invite mode skips all list building, so mineInfoList and the slots keep whatever the
            // last normal refresh left in them.
            mineListParent.gameObject.SetActive(false);
            ViewMine = currentInvited;
        }
        else
        {
            mineListParent.gameObject.SetActive(true);

            RefVIP vip = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
            // The slot array has five entries. A VIP limit above that makes the method log and
            // stop before touching any slot.
            if (vip.OpenMine_LimitNum > 5)
            {
                Debug.LogError("出错了～VIP配置的TD矿上限比5大,vip.OpenMine_LimitNum:  " + vip.OpenMine_LimitNum);
                return;
            }
            // The server sent more mines than the VIP limit allows, so the method logs and stops,
            // leaving the list as it was.
            if (PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count > vip.OpenMine_LimitNum)
            {
                Debug.LogError("出错了～服务器下发的数据:  " + PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count + "\t\tVIP配置的TD矿上限: " + vip.OpenMine_LimitNum);
                return;
            }

            // The steal target counts as missing when its dueTime has passed or its mineId is not
            // positive. In that case the new search cost is shown; otherwise the continue label is
            // shown. OnBtnStealClick uses the same test to choose its action.
            TDMineInfo stealMine = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.Steal);
            if (System.DateTime.Now > stealMine.dueTime || stealMine.mineId <= 0)
            {
                lblStealCost.SetActive(true);
                lblStealCost.text = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice().ToString();
                RefreshPlunderPriceColor();
            }
            else
            {
                lblContinue.SetActive(true);
            }
            // Sorting a copy leaves the order of GuildTDMgr's own list unchanged.
            mineInfoList = new List<TDMineInfo>(PluginSingleton<GuildTDMgr>.Instance.tdMineInfos);
            int realMineCnt = mineInfoList.Count;
            mineInfoList.Sort(TDMineInfo.Sort);
            // True when the VIP limit leaves a free slot. Example: limit 3 with 2 mines gives 3 -
            // 2 = 1 > 0, so the search placeholder is appended after the sort. With 3 mines
            // nothing is added.
            bool emptySearch = vip.OpenMine_LimitNum - realMineCnt > 0;
            if (emptySearch)
            {
                TDMineInfo openFindMine = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.FindMine);
                mineInfoList.Add(openFindMine);
            }
            // Recounted to include the placeholder. The mine count is at most the limit, and the
            // placeholder is added only below the limit, so the total stays at or below five and
            // fits mineGroupList.
            realMineCnt = mineInfoList.Count;
            for (int i = 0; i < realMineCnt; i++)
            {
                TDMineInfo info = mineInfoList[i];
                mineGroupList[i].parent.SetActive(true);
                mineGroupList[i].SetGroupValue(info);
                // info is declared inside the loop, so each closure keeps its own mine. The
                // reference check keeps a click on the already-shown entry from re-running the
                // setter and restarting effects.
                EventDelegate.Set(mineGroupList[i].btn.onClick, delegate
                {
                    if (!object.ReferenceEquals(viewMine, info))
                    {
                        ViewMine = info;
                    }
                });

                // Zero-padded index used by the grid's alphabetic sort.
                mineGroupList[i].parent.name = i.ToString("D4");
            }
            for (int i = realMineCnt; i < mineGroupList.Length; i++)
            {
                mineGroupList[i].parent.SetActive(false);
            }

            // NGUI lays the grid out again on its next update, after the slots above were shown or
            // hidden.
            mineGrid.repositionNow = true;

            if (viewMine == null)
            {
                AutoViewMine();
            }
            else
            {
                //如果是在搜矿界面
                if (emptySearch && viewMine.isSearch)
                {
                    // The player was on the search view and there is still room, so the
                    // placeholder is fetched again because its data may have changed.
                    ViewMine = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.FindMine);
                }
                else
                {
                    // Fetches the mine again by id to pick up fresh data. It assigns the field and
                    // repeats the setter's refresh and select steps without calling StopEffect.
                    TDMineInfo mine = PluginSingleton<GuildTDMgr>.Instance.GetMineInfo(viewMine.mineId);
                    if (mine != null)
                    {
                        viewMine = mine;
                        RefreshMineDetail();
                        if (viewMine != null)
                        {
                            MineGroup group = GetMineGroup(viewMine.mineId);
                            if (group != null)
                            {
                                group.OnSelected(true);
                            }
                        }
                    }
                    else
                    {
                        //当之前查看的矿被打没然后打到第二格去(由竖矿接受界面影响的情况),将跳到下一个有矿的界面
                        if (mineInfoList.Count > 0)
                        {
                            // The count check keeps AutoViewMine from indexing an empty list. With
                            // no entries, viewMine keeps its old value.
                            AutoViewMine();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 绑定第一个打开的矿为默认形象
    /// </summary>
    void AutoViewMine()
    {
        //优先将第一个返回空闲时间的矿作为打开的队伍
        TDMineInfo emptyMine = GetEmptyTeamMine();
        // Example: with [Mining, Empty, placeholder] the second entry is chosen. With no Empty
        // mine, the first entry is shown, which is the placeholder when it is the only item.
        if (emptyMine != null)
            ViewMine = emptyMine;
        else
            ViewMine = mineInfoList[0];
    }

    /// <summary>
    /// Returns the first mine in list order whose status is Empty. It skips the search placeholder
    /// by comparing each entry with the object GetChallengeMine(FindMine) returns.
    /// </summary>
    TDMineInfo GetEmptyTeamMine()
    {
        for (int i = 0; i < mineInfoList.Count; i++)
        {
            TDMineInfo info = mineInfoList[i];
            if (info == PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.FindMine)) continue;
            if (info.status == TDMineStatus.Empty)
            {
                return info;
            }
        }
        return null;
    }

    void StopEffect()
    {
        // Stops only the reward effect on the collect button. The search effects are not touched
        // here.
        UIWidgetEffect.StopEffect(btnGet.gameObject);
    }

    /// <summary>
    /// Toggles the sections for the shown mine. The search placeholder shows the Find section and
    /// the background texture, and an opened mine shows the title and state container. The collect
    /// section follows a Completed status.
    /// </summary>
    void RefreshMineDetail()
    {
        if (viewMine == null)
        {
            return;
        }

        lblTitle.gameObject.SetActive(!viewMine.isSearch);
        detailParent.gameObject.SetActive(!viewMine.isSearch);
        searchParent.gameObject.SetActive(viewMine.isSearch);
        outputParent.gameObject.SetActive(viewMine.status == TDMineStatus.Completed);
        texBg.gameObject.SetActive(viewMine.isSearch);


        if (viewMine.isSearch)
        {
            RefreshSearchMineDetail(viewMine);
        }
        else
        {
            RefreshOpenedMineDetail(viewMine);
        }

        SetTDActivityValue();

        //显示当前是哪个矿
        int index = mineInfoList.IndexOf(viewMine);
        // Arrows hide at the ends. Example: with 3 entries, index 0 hides Prev and index 2 hides
        // Next. Index -1, such as the invited mine in invite mode, leaves both arrows unchanged.
        if (index != -1)
        {
            btnPreMine.gameObject.SetActive(!(index == 0));
            btnNextMine.gameObject.SetActive(!(index == mineInfoList.Count - 1));
        }
    }

    void RefreshSearchMineDetail(TDMineInfo _mineInfo)
    {
        if (_mineInfo == null)
            return;

        // Income is filled only for a positive mineId. Otherwise the Find labels keep their
        // previous icon and count.
        if (_mineInfo.mineId > 0)
        {
            RewardStruct reward = _mineInfo.GetOutput();
            if (reward != null)
            {
                RefIcon.SetSprite(sptSMType, RefUniformItem.GetItemIconID(reward.ItemType, reward.ItemID));
                lblSMIncome.text = reward.count.ToString();
            }
        }
    }

    void RefreshOpenedMineDetail(TDMineInfo mineInfo)
    {
        // When GetOutput returns null, the icons and the effect are left as they were, but the
        // section toggles, timer, title and points below still refresh.
        RewardStruct reward = mineInfo.GetOutput();
        if (reward != null)
        {
            RefIcon.SetSprite(sptRwdType, RefUniformItem.GetItemIconID(reward.ItemType, reward.ItemID));
            RefIcon.SetSprite(sptIncomeHourIcon, RefUniformItem.GetItemIconID(reward.ItemType, reward.ItemID));
            if (mineInfo.status == TDMineStatus.Completed)
            {
                // The icon comes from the mine type and not from the reward item, unlike the two
                // sprites above.
                RefIcon.SetSprite(sptRewardIcon, GeneralDefine.GetTDRewardIcon(mineInfo.refTDMine.Type));

                string effName = mineInfo.refTDMine.Type == MineType.MineType_Gold ? MineReward_Gold : MineReward_ExpDust;
                UIWidgetEffect.BeginEffect(this, effName, btnGet.gameObject, true);
            }
            else
            {
                UIWidgetEffect.StopEffect(btnGet.gameObject);
            }
        }
        // The collect section and the state container are mutually exclusive, depending on
        // Completed.
        outputParent.gameObject.SetActive(mineInfo.status == TDMineStatus.Completed);
        detailParent.gameObject.SetActive(!(mineInfo.status == TDMineStatus.Completed));

        RefreshLeftTime();

        lblTitle.SetActive(true);
        lblTitle.text = mineInfo.GetMineName();
        // An ownerCid of 0 marks an unoccupied point. If all points are empty, every point is
        // Wait. On the player's own mine, empty points offer an invite and occupied ones show
        // Stationed. On another player's mine, empty points are Wait and occupied ones are
        // Stationed.
        for (int i = 0; i < pointGroupList.Length; i++)
        {
            if (mineInfo.isAllPointEmpty)
            {
                pointGroupList[i].SetGroupValue(mineInfo, MinePointStatus.Wait, mineInfo.tdDefenceTeams[i].ownerCid, i);
            }
            else if (mineInfo.ownerInfo.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
            {
                //自己的塔
                if (mineInfo.tdDefenceTeams[i].ownerCid == 0)
                {
                    pointGroupList[i].SetGroupValue(mineInfo, MinePointStatus.InvitePlayer, mineInfo.tdDefenceTeams[i].ownerCid, i);
                }
                else
                {
                    pointGroupList[i].SetGroupValue(mineInfo, MinePointStatus.Stationed, mineInfo.tdDefenceTeams[i].ownerCid, i);
                }
            }
            else
            {
                //别人的塔
                if (mineInfo.tdDefenceTeams[i].ownerCid == 0)
                {
                    pointGroupList[i].SetGroupValue(mineInfo, MinePointStatus.Wait, mineInfo.tdDefenceTeams[i].ownerCid, i);
                }
                else
                {
                    pointGroupList[i].SetGroupValue(mineInfo, MinePointStatus.Stationed, mineInfo.tdDefenceTeams[i].ownerCid, i);
                }
            }
        }
    }

    /// <summary>
    /// Called by the label's update callback and after each detail refresh. Once endTime has passed
    /// it shows zero and leaves the income labels at their last values.
    /// </summary>
    void RefreshLeftTime()
    {
        if (viewMine == null)
        {
            return;
        }
        // Seconds until endTime, truncated toward zero. It is negative once the end has passed.
        int seconds = (int)viewMine.endTime.Subtract(System.DateTime.Now).TotalSeconds;
        if (seconds <= 0)
        {
            lblLeftTime.text = TimeUtil.SecondsToTime_Twe(0d);
            return;
        }

        lblLeftTime.text = TimeUtil.SecondsToTime_Twe(seconds);
        float iph = viewMine.GetIncomePerHour();
        lblIncomeHour.text = ((int)iph).ToString();
        // The amount still to be produced in the remaining time, taken away from income plus
        // leftTotoIncome. Example: 120 per hour and 1800 s left gives 60. With income 200 and
        // leftTotoIncome 100, the label shows 300 - 60 = 240.
        float thisTimesCanGetCount = iph * seconds / 3600f;
        float shouldShowCount = viewMine.income + viewMine.leftTotoIncome - thisTimesCanGetCount;
        // The int cast truncates toward zero, so a value such as -0.5 still shows "0". Only values
        // of -1 or below clear the label.
        if ((int)shouldShowCount >= 0)
        {
            lblRwdCount.text = ((int)shouldShowCount).ToString();
        }
        else
        {
            lblRwdCount.text = string.Empty;
        }
    }

    /// <summary>
    /// A finished mine can change statuses, slots and the shown mine, so the whole window is
    /// rebuilt.
    /// </summary>
    void OnMineDone(TDMineInfo _mineInfo)
    {
        RefreshWnd();
    }

    void OnTDMineInvite(object[] objs)
    {
        RefreshWnd();
    }

    /// <summary>
    /// Picks a color tag by comparing the player's tdActivity with the daily value. Above the daily
    /// value uses one tag, zero or less uses another, and anything between uses a third. [-] closes
    /// the NGUI color tag. Example: 3 of 10 gives "[FFFFFF]3[-]/10".
    /// </summary>
    void SetTDActivityValue()
    {
        string color = string.Empty;
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity > PluginSingleton<GeneralDefine>.Instance.DailyTDActivity)
        {
            color = "[00FF00]";
        }
        else
        {
            color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity <= 0 ? "[FF0000]" : "[FFFFFF]";
        }

        string str = string.Format("{0}{1}[-]/{2}", color, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity, PluginSingleton<GeneralDefine>.Instance.DailyTDActivity);

        tdActivity.value.SetText(str);
    }

    /// <summary>
    /// Sets each slot's toggle, true only for the slot whose bound mine has the same mineId. A null
    /// argument changes nothing.
    /// </summary>
    void OnSeletedViewMine(TDMineInfo _viewMine)
    {
        if (_viewMine == null)
        {
            return;
        }

        for (int i = 0; i < mineGroupList.Length; i++)
        {
            mineGroupList[i].toggle.value = mineGroupList[i].mineInfo != null && mineGroupList[i].mineInfo.mineId == _viewMine.mineId;
        }
    }

    /// <summary>
    /// Reads the price back from the label text. A hidden label, unparsable text or a zero price
    /// leaves the color unchanged. Otherwise the color shows whether the player holds enough
    /// diamonds.
    /// </summary>
    void RefreshPlunderPriceColor()
    {
        if (!lblStealCost.gameObject.activeSelf)
            return;
        int priceValue = 0;
        int.TryParse(lblStealCost.text, out priceValue);
        if (priceValue == 0)
            return;

        bool isCurrencyEnough = ItemMgr.CheckItemCount(PrizeType.Diamond, priceValue, 0, false);
        if (!isCurrencyEnough)
        {
            lblStealCost.color = Color.red;
        }
        else
        {
            lblStealCost.color = Color.white;
        }
    }
    #endregion

    #region UI Events
    /// <summary>
    /// For FindMine, a full mine count blocks the search, judged against both the VIP limit and the
    /// five list slots. Both types then need enough diamonds for CalculateSearchCostPrice before
    /// going on.
    /// </summary>
    public void DoSearch(TDMapViewType _type)
    {
        if (_type == TDMapViewType.FindMine)
        {
            RefVIP vip = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
            if (PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count >= vip.OpenMine_LimitNum || PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count >= 5)
            {
                GameMessage.ShowMessage("TD_Mine_Reach_Max");
                return;
            }
        }

        int useDiamond = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice();

        bool roughlyVerify = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Diamond, useDiamond);
        if (!roughlyVerify)
        {
            return;
        }
        if (_type == TDMapViewType.FindMine)
        {
            btnSearch.isEnabled = false;
        }
        else
        {
            // Sends the steal search and disables the search button. S1216_GuildTD_SearchAtkMine
            // turns it back on when the reply arrives.
            PluginSingleton<GuildTDMgr>.Instance.Send_C1216_GuildTD_SearchAtkMine(false);
            btnSearch.isEnabled = false;
        }
    }

    /// <summary>
    /// The button stays disabled until the S1218 reply turns it back on, which blocks repeated
    /// collect requests for the same mine.
    /// </summary>
    void OnBtnGetClick()
    {
        PluginSingleton<GuildTDMgr>.Instance.Send_C1218_GuildTD_AcceptMinePrize(viewMine.ownerInfo.cid, viewMine.mineId);
        btnGet.isEnabled = false;
    }

    /// <summary>
    /// Does nothing when the shown mine is not in the list or is already the first entry.
    /// </summary>
    void OnViewPreMine()
    {
        int index = mineInfoList.IndexOf(viewMine);
        if (index == -1)
        {
            return;
        }
        if (index < 1)
        {
            return;
        }
        index--;
        ViewMine = mineInfoList[index];
    }

    /// <summary>
    /// Does nothing when the shown mine is not in the list or is already the last entry.
    /// </summary>
    void OnViewNextMine()
    {
        int index = mineInfoList.IndexOf(viewMine);
        if (index == -1)
        {
            return;
        }

        if (index == mineInfoList.Count - 1)
        {
            return;
        }

        index++;
        ViewMine = mineInfoList[index];
    }

    void OnRecordBtnClick()
    {
        BaseWindowWrapper<TDRecordWindow>.Open();
    }

    void OnBtnSearchClick()
    {
        BaseWindowWrapper<TDSelectWindow>.Open();
    }

    /// <summary>
    /// With no live steal target, a new paid search starts. Otherwise the map view opens on the
    /// existing target without spending.
    /// </summary>
    void OnBtnStealClick()
    {
        TDMineInfo stealMine = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.Steal);
        if (System.DateTime.Now > stealMine.dueTime || stealMine.mineId <= 0)
        {
            DoSearch(TDMapViewType.Steal);
        }
        else
        {
            BaseWindowWrapper<TDMapViewWindow>.instance.OpenWindow(TDMapViewType.Steal);
        }
    }
    #endregion

    #region Net
    /// <summary>
    /// Only a successful reply rebuilds the window. Failures leave it as it is.
    /// </summary>
    void S1210_GuildTDInfo(NetworkPacket _msg)
    {
        C2G.S_GuildTDInfo.data packetData = _msg.GetPacketData<C2G.S_GuildTDInfo.data>();

        if ((GeneralErrorResult)packetData.result == GeneralErrorResult.Succeed_1)
        {
            RefreshWnd();
        }
    }

    void S1211_GuildTD_UpdateFightTimes(NetworkPacket _msg)
    {
    }

    void S1212_GuildTD_BuyFightTimes(NetworkPacket _msg)
    {
        // On failure the numeric result code, converted to text, is passed to
        // GameMessage.ShowMessage.
        C2G.S_GuildTD_BuyFightTimes.data packetData = _msg.GetPacketData<C2G.S_GuildTD_BuyFightTimes.data>();

        if ((GeneralErrorResult)packetData.result != GeneralErrorResult.Succeed_1)
        {
            GameMessage.ShowMessage(packetData.result.ToString());
        }
    }

    void S1215_GuildTD_MineGarrsion(NetworkPacket _msg)
    {
        C2G.S_GuildTD_MineGarrsion.data packetData = _msg.GetPacketData<C2G.S_GuildTD_MineGarrsion.data>();

        if ((GeneralErrorResult)packetData.result == GeneralErrorResult.Succeed_1)
        {
            RefreshWnd();
        }
    }

    void S1218_GuildTD_AcceptMinePrize(NetworkPacket _msg)
    {
        C2G.S_GuildTD_AcceptMinePrize.data packetData = _msg.GetPacketData<C2G.S_GuildTD_AcceptMinePrize.data>();

        // The button is turned back on before the result check, so a failed collect also restores
        // it.
        btnGet.isEnabled = true;

        if ((GeneralErrorResult)packetData.result != GeneralErrorResult.Succeed_1)
        {
            return;
        }

        // The reward window opens only if at least one entry has a positive count. Example: counts
        // [0, 0] show the no-reward message instead. The window is rebuilt either way after a
        // success.
        List<RewardStruct> rewardList = RefReward.GetRewardList(packetData.prize);
        bool allCountZero = true;
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i].count > 0)
            {
                allCountZero = false;
                break;
            }
        }
        if (!allCountZero)
        {
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewardList);
        }
        else
        {
            GameMessage.ShowMessage("$TD_NoSendNoGet");
        }

        RefreshWnd();
    }

    /// <summary>
    /// Leaves invite mode and points viewMine at the updated mine without the setter. RefreshWnd
    /// then fetches that mine again by id and selects it. The packet's result field is not checked.
    /// </summary>
    void S121a_GuildTD_AddOrUpdateMine(NetworkPacket _msg)
    {
        C2G.S_GuildTD_AddOrUpdateMine.data data = _msg.GetPacketData<C2G.S_GuildTD_AddOrUpdateMine.data>();
        currentInvited = null;
        TDMineInfo mine = PluginSingleton<GuildTDMgr>.Instance.GetMineInfo(data.info.mineID);
        if (mine != null)
        {
            viewMine = mine;
        }

        RefreshWnd();
    }

    /// <summary>
    /// Turns the search button back on before the result check. Only success opens the map view on
    /// the steal target.
    /// </summary>
    void S1216_GuildTD_SearchAtkMine(NetworkPacket _msg)
    {
        C2G.S_GuildTD_SearchAtkMine.data data = _msg.GetPacketData<C2G.S_GuildTD_SearchAtkMine.data>();
        btnSearch.isEnabled = true;
        if ((GeneralErrorResult)data.result != GeneralErrorResult.Succeed_1)
        {
            return;
        }

        BaseWindowWrapper<TDMapViewWindow>.instance.OpenWindow(TDMapViewType.Steal);
    }

    /// <summary>
    /// A successful open-mine search plays PlayerEffect, which rebuilds the window when it ends.
    /// </summary>
    void S1217_GuildTD_SearchOpenMine(NetworkPacket _msg)
    {
        C2G.S_GuildTD_SearchOpenMine.data data = _msg.GetPacketData<C2G.S_GuildTD_SearchOpenMine.data>();
        btnSearch.isEnabled = true;
        if ((GeneralErrorResult)data.result != GeneralErrorResult.Succeed_1)
        {
            return;
        }

        uiWindow.StartCoroutine(PlayerEffect());
    }

    void OnGetRecordList(NetworkPacket _msg)
    {
        // The flag shows or hides according to GuildTDMgr's needShowRecordFlag.
        sptRecordFlag.gameObject.SetActive(PluginSingleton<GuildTDMgr>.Instance.needShowRecordFlag);
    }

    void OnCurrencyChange(NetworkPacket _packet)
    {
        // A currency update can change whether the player can pay the shown steal cost, so the
        // cost color is checked again.
        RefreshPlunderPriceColor();
    }

    /// <summary>
    /// Switches to the mine that GetUnGarrisonMine returns. When it returns null, the shown mine
    /// stays.
    /// </summary>
    void OnTDMineGoDefend(params object[] objs)
    {
        TDMineInfo mine = PluginSingleton<GuildTDMgr>.Instance.GetUnGarrisonMine();
        if (mine != null)
        {
            ViewMine = mine;
        }
    }
    #endregion

    void OpenTDActivityTips()
    {
        Singleton<FontToolTips>.Instance.ShowTips(tdActivity.bg.gameObject, UIWidget.Pivot.Bottom);
        // Each redraw of the tooltip label then calls UpdateTDActivityTips, so the recovery text
        // stays current while the widget is held down.
        EventDelegate.Add(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateTDActivityTips);
    }

    void UpdateTDActivityTips()
    {
        Singleton<FontToolTips>.Instance.tipsLabel.text = PluginSingleton<DailyRefreshValueMgr>.Instance.tdActivityRefreshInfo.GetRecoverTips();
    }

    void CloseTDActivityTips()
    {
        // Passing null hides the tooltip. The callback is removed so the shared tooltip label
        // stops pulling this window's text.
        Singleton<FontToolTips>.Instance.ShowTips(null, UIWidget.Pivot.Bottom);
        EventDelegate.Remove(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateTDActivityTips);
    }

    /// <summary>
    /// Timeline: the UI is shaded and the cloud effect starts. The new-mine effect starts at 0.85
    /// s, and at 1.15 s the shade lifts and the window is rebuilt to show the new mine.
    /// StartCoroutine runs it on uiWindow.
    /// </summary>
    IEnumerator PlayerEffect()
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect.BeginEffect(this, SearchEffect_Cloud_2, searchEffectGo, 0f, 1f);
        yield return new WaitForSeconds(0.85f);
        UINormalEffect.BeginEffect(this, SearchEffect_NewMine_1, searchEffectGo_2, 0f, 0.5f);
        yield return new WaitForSeconds(0.3f);
        UIEffectControl.Instance.ShadeNGUI(false);
        RefreshWnd();
    }

    /// <summary>
    /// One entry in the mine list. It keeps the bound TDMineInfo so GetMineGroup and
    /// OnSeletedViewMine can match entries by mineId.
    /// </summary>
    public class MineGroup : UIGroup
    {
        public UITexture uiTexBg;
        public UITexture uiCheckMark;

        public UISprite sptMining;//挖矿图标
        public UISprite sptCanDefend;//可以守矿
        public UISprite sptGetRewardTip;
        public UIButton btn;
        public UIToggle toggle;

        public TDMineInfo mineInfo;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            uiTexBg = _parent.GetChildControl<UITexture>("Background");
            uiCheckMark = _parent.GetChildControl<UITexture>("Checkmark");
            sptMining = _parent.GetChildControl<UISprite>("Spt_Mining");
            sptCanDefend = _parent.GetChildControl<UISprite>("Spt_CanDefend");
            sptGetRewardTip = _parent.GetChildControl<UISprite>("Spt_GetReward");
            btn = _parent.GetComponent<UIButton>();
            toggle = _parent.GetComponent<UIToggle>();
            // Entries start unticked. The ViewMine setter later ticks the one being shown.
            toggle.value = false;
        }

        /// <summary>
        /// A null mine returns early and keeps the previous binding. Otherwise the status icons
        /// match Mining, Empty or Completed, and the background material comes from a RefGeneral
        /// lookup keyed by mine type, or by MineType.All for the search placeholder.
        /// </summary>
        public void SetGroupValue(TDMineInfo _mineInfo)
        {
            if (_mineInfo == null)
            {
                return;
            }

            sptMining.gameObject.SetActive(_mineInfo.status == TDMineStatus.Mining);
            sptCanDefend.gameObject.SetActive(_mineInfo.status == TDMineStatus.Empty);
            sptGetRewardTip.gameObject.SetActive(_mineInfo.status == TDMineStatus.Completed);
            this.mineInfo = _mineInfo;

            string key = string.Empty;
            if (mineInfo.refTDMine != null && !mineInfo.isSearch)
            {
                key = "TD_Mine_" + _mineInfo.refTDMine.Type.ToString();
            }
            else if (mineInfo.isSearch)
            {
                key = "TD_Mine_" + MineType.All.ToString();
            }

            // With no key, for a mine without refTDMine that is not a search, the textures keep
            // their previous image. A material that fails to load also leaves them as they were.
            if (key != string.Empty)
            {
                key = RefGeneral.GetStringValue(key, string.Empty) + ".mat";
                Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(key);
                if (null != mat)
                {
                    uiTexBg.mainTexture = mat.mainTexture;
                    uiCheckMark.mainTexture = mat.mainTexture;
                }
            }
        }

        public void OnSelected(bool selected)
        {
            toggle.value = selected;
        }
    }

    /// <summary>
    /// One of the three defence points. It stores the mine, point index and owner id from the last
    /// SetGroupValue so its click handlers act on that point.
    /// </summary>
    public class MinePointGroup : UIGroup
    {
        UIEventTrigger buttonPortrait;
        UIButtonEx btnCallFriend;
        UIButtonEx btnStationed;
        UIButtonEx btnWait;
        UISprite portrait;
        UISprite sptInviteTag;

        int towerIdx = 0;
        long towerOwner;
        TDMineInfo viewMine;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            // Adds a UIEventTrigger to Btn_Mine if it has none. The same object serves as
            // btnStationed and carries the press and release handlers.
            buttonPortrait = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetChildControl<Transform>("Btn_Mine"));
            btnCallFriend = _parent.GetChildControl<UIButtonEx>("Btn_CallFriend");
            btnStationed = _parent.GetChildControl<UIButtonEx>("Btn_Mine");
            btnWait = _parent.GetChildControl<UIButtonEx>("Btn_Send");
            // SetGroupValue later replaces this handler with OpenDefenceWindow, because
            // EventDelegate.Set replaces the whole list.
            EventDelegate.Set(btnWait.onClick, OnBtnStationedClick);
            portrait = _parent.GetChildControl<UISprite>("Btn_Mine/Spt_Portrait");
            sptInviteTag = _parent.GetChildControl<UISprite>("Spt_Invite");
        }

        /// <summary>
        /// Exactly one of the Wait, Stationed or invite controls matches the status. For
        /// InvitePlayer, the invite button or the already-invited tag shows depending on
        /// CheckAlreadySendInvited for this mine.
        /// </summary>
        public void SetGroupValue(TDMineInfo _viewMine, MinePointStatus _status, long _teamOwner, int _towerIdx)
        {
            viewMine = _viewMine;
            towerOwner = _teamOwner;
            towerIdx = _towerIdx;

            //本身已经发放了邀请的 不能再发送对它的邀请
            bool alreadySendInvited = PluginSingleton<GuildTDMgr>.Instance.CheckAlreadySendInvited(_viewMine.mineId);
            btnCallFriend.gameObject.SetActive(_status == MinePointStatus.InvitePlayer && !alreadySendInvited);
            sptInviteTag.gameObject.SetActive(_status == MinePointStatus.InvitePlayer && alreadySendInvited);


            btnStationed.gameObject.SetActive(_status == MinePointStatus.Stationed);
            btnWait.gameObject.SetActive(_status == MinePointStatus.Wait);

            // Set replaces the earlier handlers, so calling this on every refresh does not stack
            // callbacks.
            EventDelegate.Set(buttonPortrait.onClick, OnBtnStationedClick);
            EventDelegate.Set(buttonPortrait.onPress, PressTower);
            EventDelegate.Set(buttonPortrait.onRelease, Singleton<TDTeamToolTips>.Instance.HideToolTips);

            EventDelegate.Set(btnWait.onClick, OpenDefenceWindow);

            EventDelegate.Set(btnCallFriend.onClick, InvitePlayer);

            if (_status == MinePointStatus.Stationed)
            {
                //从最近的战队里取头像
                TDDefenceTeam tdTm = _viewMine.tdDefenceTeams[_towerIdx];
                // The portrait comes from the first card of the team's recordBattle. A null card
                // leaves the previous portrait.
                CardInfo team_recordBattle_0 = tdTm.team.recordBattle[0];
                if (team_recordBattle_0 != null)
                {
                    RefIcon.SetSprite(portrait, team_recordBattle_0.cardData.ID);
                }
            }

            // The Wait button is disabled when the mine's selfGarrison is true.
            btnWait.isEnabled = !_viewMine.selfGarrison;
        }

        private void OpenDefenceWindow()
        {
            // Opens the defence window for this point, passing the mine, the zero-based index and
            // that point's team.
            TDDefenceTeam tdTeam = viewMine.tdDefenceTeams[towerIdx];

            BaseWindowWrapper<TDDefenceWindow>.instance.OpenWindow(viewMine, towerIdx, tdTeam.team);
        }

        /// <summary>
        /// Only the player's own garrison opens the team view. Presses on other players' teams show
        /// a tooltip through PressTower instead.
        /// </summary>
        void OnBtnStationedClick()
        {
            if (towerOwner == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
            {
                BaseWindowWrapper<TeamViewWindow>.instance.OpenTeamView(viewMine, towerIdx);
            }
        }

        void InvitePlayer()
        {
            // A guild sid of 0 triggers a guild info request. NGUI's oneShot flag on Add makes
            // CheckGuildWindow run once when the reply callback fires.
            if (PluginSingleton<GuildMgr>.Instance.guildInfo.sid == 0)
            {
                PluginSingleton<GuildMgr>.Instance.Send_RequireGuildInfo();
                EventDelegate.Add(PluginSingleton<GuildMgr>.Instance.GetInfoCallback, CheckGuildWindow, true);
            }
            else
            {
                // The tip window gets a one-based point number, for example index 0 becomes 1.
                BaseWindowWrapper<SystemTipWindow>.instance.OpenWindow(viewMine, towerIdx + 1);
            }
        }

        /// <summary>
        /// Runs after the guild info reply. A sid that is still 0 shows the no-guild message;
        /// otherwise the invite window opens as in InvitePlayer.
        /// </summary>
        void CheckGuildWindow()
        {
            if (PluginSingleton<GuildMgr>.Instance.guildInfo.sid == 0)
            {
                GameMessage.ShowMessage("HaveNotGuildYet");
            }
            else
            {
                BaseWindowWrapper<SystemTipWindow>.instance.OpenWindow(viewMine, towerIdx + 1);
            }
        }

        /// <summary>
        /// Shows the team tooltip only for points the player does not own. The release handler set
        /// in SetGroupValue hides it.
        /// </summary>
        void PressTower()
        {
            if (towerOwner != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
            {
                TDDefenceTeam tdTeam = viewMine.tdDefenceTeams[towerIdx];
                Singleton<TDTeamToolTips>.Instance.ShowTeamTips(this.parent, UIWidget.Pivot.Center, tdTeam);
            }
        }
    }
}
