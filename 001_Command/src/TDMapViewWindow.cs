/*
 * Shows one guild tower-defence mine chosen by a view type, with its name, search cost, expected
 * reward, three defence teams and a timer. It also offers fight, search and rule buttons. Opening
 * the window stores the view type and then opens it next to the player resource bar, and OnOpen
 * fills the controls through RefreshWnd. Network handlers are registered in OnPreOpen and removed
 * in OnPreClose. A search disables its button until a search reply arrives. A successful
 * attack-mine search plays a two-stage effect coroutine that ends by refreshing the window. Nested
 * TeamViewGroup rows show a team portrait and a tooltip while pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

public class TDMapViewWindow : BaseWindowWrapper<TDMapViewWindow> {
    /// <summary>
    /// Decides which mine GuildTDMgr returns and how the fight button and timer behave; set by
    /// OpenWindow before the window opens.
    /// </summary>
    TDMapViewType viewType = TDMapViewType.TDMVT_CHALLENGE;

    ResourceUIButton tdActivity;
    /// <summary>
    /// Always three rows, bound to Point1..Point3 and filled from the first three defence teams of
    /// the mine.
    /// </summary>
    TeamViewGroup[] teamGroup = new TeamViewGroup[3];
    UIButtonEx btnRule;
    UIButtonEx btnFight;
    UIButtonEx btnSearch;

    UILabelEx lblSearchCost;
    UILabelEx lblRwdCount;
    UISprite sptRwdType;
    UILabelEx lblTime;
    UILabelEx lblTimeTitle;
    UILabelEx lblMineName;

    GameObject effectParent_1;
    GameObject effectParent_2;
    protected override void OnInitUIControlLogic() {
        base.OnInitUIControlLogic();
        lblMineName = uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelName");
        btnRule = uiPrefab.GetChildControl<UIButtonEx>("Btn_Rule");
        btnFight = uiPrefab.GetChildControl<UIButtonEx>("Btn_Fight");
        btnSearch = uiPrefab.GetChildControl<UIButtonEx>("Btn_Search");

        lblSearchCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Search/Lbl_Cost");
        lblRwdCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Resource");
        sptRwdType = uiPrefab.GetChildControl<UISprite>("Lbl_Resource/Spt_Icon");
        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        lblTimeTitle = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time/Lbl_T");


        // EventDelegate.Set replaces any earlier listener, so a second init would not stack click
        // handlers.
        EventDelegate.Set(btnRule.onClick, () => { 
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.TdBattle); });
        EventDelegate.Set(btnFight.onClick, OnBtnFightClick);
        EventDelegate.Set(btnSearch.onClick, OnBtnSearchClick);

        for (int i = 0; i < teamGroup.Length; i++) {
            teamGroup[i] = new TeamViewGroup();
            teamGroup[i].InitGroup(uiPrefab.GetChildControl<Transform>("Container_Point/Point" + (i + 1)).gameObject);
        }

        tdActivity = new ResourceUIButton();
        tdActivity.InitGroup(uiPrefab.GetChildControl<Transform>("Group_TDActivity").gameObject);
        // The activity tooltip is visible only while the group is held: press shows it and release
        // hides it.
        EventDelegate.Set(tdActivity.groupButton.onPress, OpenTDActivityTips);
        EventDelegate.Set(tdActivity.groupButton.onRelease, CloseTDActivityTips);

        effectParent_1 = uiPrefab.GetChildControl<Transform>("Effect_1").gameObject;
        effectParent_2 = uiPrefab.GetChildControl<Transform>("Effect_2").gameObject;        
    }

    protected override void OnPreOpen() {
        base.OnPreOpen();
        // OnReturn is added here and removed in OnPreClose so it is hooked only while the window
        // is open.
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Mask_TD);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        // Each (module, id, handler) triple must match its UnregisterHandler call in OnPreClose,
        // otherwise replies would still reach a closed window.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 17, S1211_GuildTD_UpdateFightTimes, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 23, S1217_GuildTD_SearchOpenMine, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 22, S1216_GuildTD_SearchAtkMine, false);
    }

    protected override void OnPreClose() {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 17, S1211_GuildTD_UpdateFightTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 23, S1217_GuildTD_SearchOpenMine);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 22, S1216_GuildTD_SearchAtkMine);
    }

    protected override void OnOpen() {
        base.OnOpen();
        RefreshWnd();
    }

    protected override void OnClose() {
        base.OnClose();
        // Hides a team tooltip that a row press may have left showing when the window closes.
        Singleton<TDTeamToolTips>.Instance.HideToolTips();
    }

    public void OpenWindow(TDMapViewType _viewType) {
        // Stored before opening because OnOpen calls RefreshWnd, which reads viewType.
        viewType = _viewType;
        WindowManager.Instance.OpenAndRecordAllOpen<TDMapViewWindow>(new BaseWindow[] { BaseWindowWrapper<TDMapViewWindow>.instance , BaseWindowWrapper<PlayerResourceBarWindow>.instance});
    }

    /// <summary>
    /// Rebuilds every mine-dependent control from GuildTDMgr and is run again after each successful
    /// search. The activity value is set first, so it still updates when no mine exists and the
    /// method returns early.
    /// </summary>
    private void RefreshWnd() {
        SetTDActivityValue();

        TDMineInfo mineInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(viewType);
        if (mineInfo == null) {
            return;
        }

        lblMineName.text = mineInfo.GetMineName();

        lblSearchCost.text = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice().ToString();
        RewardStruct rwdStruct = mineInfo.GetOutput();
        if (rwdStruct != null) {
            // Both rates are scaled by 10000 and the result is truncated by the int cast:
            // totalIncome 50000, TD_RobGetRate 3000 and OutputNumber 5000 give 50000*3000/10000 =
            // 15000, then 15000*5000/10000 = 7500.
            int rwdCount = (int)(mineInfo.totalIncome * PluginSingleton<GeneralDefine>.Instance.TD_RobGetRate / 10000f * mineInfo.refTDMine.OutputNumber / 10000f);
            lblRwdCount.text = rwdCount.ToString();
            RefIcon.SetSprite(sptRwdType, RefUniformItem.GetItemIconID(rwdStruct.ItemType, rwdStruct.ItemID));
        }


        for (int i = 0; i < teamGroup.Length; i++) {
            // Expects tdDefenceTeams to have at least three entries; a null entry makes that row
            // clear itself.
            teamGroup[i].SetGroupValue(mineInfo.tdDefenceTeams[i]);
        }

        // In battled mode the countdown runs to dueTime and returns from the window when it ends.
        // Otherwise the countdown is stopped, its finish listeners are cleared so an OnReturn
        // added by an earlier battled refresh cannot fire, and the label shows the mine's fixed
        // Time as text instead.
        UICutDown uiCutDown = UICutDown.Begin(lblTime, mineInfo.dueTime, "{0}");
        if (viewType == TDMapViewType.TDMVT_BATTLED) {
            uiCutDown.enabled = true;
            EventDelegate.Add(uiCutDown.onFinished, OnReturn);
            lblTimeTitle.SetActive(true);
        } else {
            uiCutDown.onFinished.Clear();
            uiCutDown.enabled = false;
            lblTime.text = TimeUtil.SecondsToTime_One(mineInfo.refTDMine.Time);
            lblTimeTitle.SetActive(true);
        }
    }

    /// <summary>
    /// Builds "activity/daily cap" with only the activity number wrapped in an NGUI color tag, one
    /// tag for above the cap, one for zero or below, and one for in between. For example, activity
    /// 3 and cap 5 give "[FFFFFF]3[-]/5".
    /// </summary>
    private void SetTDActivityValue() {
        string colorString = string.Empty;
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity > PluginSingleton<GeneralDefine>.Instance.DailyTDActivity) {
            colorString = "[00FF00]";
        } else if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity <= 0) {
            colorString = "[FF0000]";
        } else {
            colorString = "[FFFFFF]";
        }
        string val = string.Format("{0}{1}[-]/{2}", colorString, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity, PluginSingleton<GeneralDefine>.Instance.DailyTDActivity);

        tdActivity.value.SetText(val, UIAnimType.Shrink);
    }

    /// <summary>
    /// Dims the UI, plays the cloud effect for 3.6 s and waits 4 s. It then plays the new-mine
    /// effect for 0.5 s, waits 0.3 s, removes the dimming and redraws with the new mine data. The
    /// effect assets are taken from TDInfoWindow.
    /// </summary>
    private IEnumerator PlayerEffect() {
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect.BeginEffect(this, BaseWindowWrapper<TDInfoWindow>.instance.SearchEffect_Cloud_1, effectParent_1, 0f, 3.6f, true);
        yield return new WaitForSeconds(4f);
        UINormalEffect.BeginEffect(this, BaseWindowWrapper<TDInfoWindow>.instance.SearchEffect_NewMine_2, effectParent_2, 0f, 0.5f, true);
        yield return new WaitForSeconds(0.3f);
        UIEffectControl.Instance.ShadeNGUI(false);
        RefreshWnd();
    }


    void OnBtnFightClick() {
        // With no activity left the player is sent to buy more instead of fighting.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity == 0) {
            DefaultOpen.PopToBuyTDActivity();
            return;
        }

        if (viewType == TDMapViewType.TDMVT_CHALLENGE) {
            TDMineInfo mineInfo = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(viewType);
            if (mineInfo != null) {
                BaseWindowWrapper<TDTeamWindow>.instance.OpenWindow(mineInfo.refTDMine, PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp);
            }
        } else if (viewType == TDMapViewType.TDMVT_BATTLED) {
            WindowManager.Instance.OpenAndRecordAllOpen<TDStealWindow>(new BaseWindow[] { BaseWindowWrapper<TDStealWindow>.instance });
        }
    }

    void OnBtnSearchClick() {
        int costPrice = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice();
        // Stops before sending when the player cannot pay the diamond cost shown on the button.
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_DIAMOND, costPrice, true))
            return;

        PluginSingleton<GuildTDMgr>.Instance.Send_C1216_GuildTD_SearchAtkMine(false);
        // Stays disabled until an S1216 or S1217 reply re-enables it, which blocks duplicate
        // search requests.
        btnSearch.isEnabled = false;
    }

    void OpenTDActivityTips() {
        Singleton<FontToolTips>.Instance.ShowTips(tdActivity.bg.gameObject, UIWidget.Pivot.Bottom);
        // The tooltip text is rewritten on every label update so the recovery tip stays current
        // while shown; CloseTDActivityTips removes this callback again.
        EventDelegate.Add(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateTDActivityTips);
    }
    void UpdateTDActivityTips() {
        Singleton<FontToolTips>.Instance.tipsLabel.text = PluginSingleton<DailyRefreshValueMgr>.Instance.tdActivityRefreshInfo.GetRecoverTips();
    }
    void CloseTDActivityTips() {
        // Passing a null target hides the tooltip.
        Singleton<FontToolTips>.Instance.ShowTips((GameObject)null, UIWidget.Pivot.Bottom);
        EventDelegate.Remove(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateTDActivityTips);
    }

    #region SOCKET
    /// <summary>
    /// Only the activity display depends on fight times, so the rest of the window is not redrawn.
    /// </summary>
    private void S1211_GuildTD_UpdateFightTimes(CrystalNetClient.NetworkPacket _msg) {
        SetTDActivityValue();
    }

    private void S1217_GuildTD_SearchOpenMine(CrystalNetClient.NetworkPacket _msg) {
        S_GuildTD_SearchOpenMine.data data = _msg.GetPacketData<S_GuildTD_SearchOpenMine.data>();
        // Re-enabled before the result check, so a failed search still lets the player try again.
        btnSearch.isEnabled = true;

        if (data.result == ProtoEnum.GeneralErrorResult.SUCCESS) {
            RefreshWnd();
        }
    }

    private void S1216_GuildTD_SearchAtkMine(CrystalNetClient.NetworkPacket _msg) {
        S_GuildTD_SearchAtkMine.data data = _msg.GetPacketData<S_GuildTD_SearchAtkMine.data>();
        btnSearch.isEnabled = true;

        if (data.result == ProtoEnum.GeneralErrorResult.SUCCESS) {
            // Runs on uiWindow because this wrapper class starts no coroutines itself; the refresh
            // happens when the effect sequence ends.
            uiWindow.StartCoroutine(PlayerEffect());
        }
    }
    #endregion

    /// <summary>
    /// One tower slot showing the first recorded card of a defence team, with a team tooltip while
    /// pressed.
    /// </summary>
    public class TeamViewGroup : UIGroup {
        TDDefenceTeam teamData;
        UIButton button;
        UISprite sptPortrait;

        public override void InitGroup(GameObject _parent) {
            base.InitGroup(_parent);
            // Makes sure the slot has an event trigger so press and release can be bound even if
            // the prefab lacks one.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            button = _parent.GetComponent<UIButton>();
            sptPortrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
        }

        public void SetGroupValue(TDDefenceTeam _teamData) {
            // sid takes the team position, or 0 when the slot is empty.
            sid = _teamData == null ? 0 : _teamData.position;
            if (_teamData == null) {
                ClearGroup();
                return;
            }
            // Bound only for filled slots; an empty slot returns before this and gets no press
            // listeners from this call.
            EventDelegate.Set(groupButton.onPress, PressTower);
            EventDelegate.Set(groupButton.onRelease, Singleton<TDTeamToolTips>.Instance.HideToolTips);

            teamData = _teamData;
            // Only the first entry of recordBattle decides the portrait and whether the slot
            // button is enabled.
            var cardInfo = teamData.team.recordBattle[0];
            button.isEnabled = cardInfo != null;

            sptPortrait.gameObject.SetActive(cardInfo != null);
            if (cardInfo != null) {
                RefIcon.SetSprite(sptPortrait, cardInfo.cardData.ID);
            }
        }

        void PressTower() {
            Singleton<TDTeamToolTips>.Instance.ShowTeamTips(parent, UIWidget.Pivot.Top, teamData);
        }
    }
}
