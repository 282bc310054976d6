/*
 * Runs a card-flip draw activity window. The player picks a hero card and sees up to eight rewards
 * laid out as cards, then shuffles them and flips them one at a time, paying crystals when the
 * price is above zero. Most of the state lives in the ActivityMgr singleton. This window sends
 * requests through ActivityMgr, and when the server replies to the handlers registered in
 * OnPreOpen, it rebuilds its view (RefreshPanel, RefreshStatus) and plays the shuffle and flip
 * coroutines. tmpCard holds the chosen hero and gates most actions. index remembers the clicked
 * slot so that the draw reply can fill that slot.
 */
using System.Collections;
using UnityEngine;
using core;
using c2g;
using System.Collections.Generic;
using ProtoEnum = core.ProtoEnum;

public class ActivityFate : ActivitySubWindow
{
    #region Data

    /// <summary>
    /// Sizes every per-slot array and the prefab paths Reward1..Reward8. When drawNum reaches this
    /// value, every card has been flipped, so tipFinish shows and the cost label hides.
    /// </summary>
    public const int MAX_FATE_COUNT = 8;
	private UILabelEx remainTime;
    private UIButton selectBtn;
    private UISprite sptAdd;
    private GameObject tipOne, tipTwo, tipFinish;
    private UILabelEx cost;
    private UILabelEx refreshCost;
    private UIButton refreshBtn, resetBtn, goBtn;
    

    /// <summary>
    /// The arrays below run in parallel and are indexed by slot 0..7. Slot i maps to the child
    /// "Reward/Reward{i+1}".
    /// </summary>
    private BagItemGroup[] itemList = new BagItemGroup[MAX_FATE_COUNT];
    private UIPanel selectPanel;
    private UILabel mutiTip;
    private GameObject selectHero;
    private UIBaseCardGroup hero;

    private TweenRotation[] trBack = new TweenRotation[MAX_FATE_COUNT];
    private TweenRotation[] trFront = new TweenRotation[MAX_FATE_COUNT];
    private UIPlayTween[] upt = new UIPlayTween[MAX_FATE_COUNT];
    private UIPlayTween[] uptFront = new UIPlayTween[MAX_FATE_COUNT];
    private TweenTransform[] tt = new TweenTransform[MAX_FATE_COUNT];
    private UIEventTrigger[] et = new UIEventTrigger[MAX_FATE_COUNT];
    /// <summary>
    /// Set to 1 for slots that RefreshPanel has already placed as flipped, so the luck effect skips
    /// them. It is cleared to 0 at the start of each RefreshPanel.
    /// </summary>
    private int[] effectPos = new int[MAX_FATE_COUNT];

    private GameObject[] goPos = new GameObject[MAX_FATE_COUNT];

    /// <summary>
    /// These are copied from ActivityMgr when the window object is built and copied again in
    /// RefreshPanel. The other methods read the singleton directly rather than these copies.
    /// </summary>
    public long currDrawCardSid = PluginSingleton<ActivityMgr>.Instance.currDrawCardSid;
    public int drawNum = PluginSingleton<ActivityMgr>.Instance.drawNum;
    public List<RewardStruct> fateAwards = PluginSingleton<ActivityMgr>.Instance.fateAwards;
    public List<UniformItem.data> fateUniformItems = PluginSingleton<ActivityMgr>.Instance.fateUniformItems;
    public int currentRefreshNum = PluginSingleton<ActivityMgr>.Instance.currentRefreshNum;
    /// <summary>
    /// The 0-based slot clicked last, set in CanTheFlop. The draw request sends index + 1, and the
    /// S0cae reply writes the drawn reward into itemList[index].
    /// </summary>
    public int index = -1;
    public int awardIndex = -1;
    /// <summary>
    /// PlayerPrefs key for the "don't remind me" toggle, stored as 1 (on) or 0 (off).
    /// </summary>
    public static string CrystalTip_Key = "CrystalTip_Key";


    private GameObject[] rewardsGO = new GameObject[MAX_FATE_COUNT];
    private GameObject rewardGo;
    private TweenTransform mutiTween;
    private UILabelEx[] muti = new UILabelEx[MAX_FATE_COUNT];

    private UIToggle tgeCrystalTip;
    #endregion

    /// <summary>
    /// The selected hero. Null means no hero is chosen. It is set by the UpdateFateHero message and
    /// by RefreshPanel, and cleared by the end-draw reply.
    /// </summary>
    private CardInfo tmpCard;
    /// <summary>
    /// Set true while a shuffle or turn coroutine runs, and cleared when that coroutine's last
    /// tween finishes.
    /// </summary>
    private bool isTurn = false;

    #region override Method
    private UIButton btnRule;
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        remainTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        tipOne = uiPrefab.GetChildControl<Transform>("Lbl_Tip1").gameObject;
        tipTwo = uiPrefab.GetChildControl<Transform>("Lbl_Tip2").gameObject;
        cost = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost");
        tipFinish = uiPrefab.GetChildControl<Transform>("Lbl_TipFinish").gameObject;
        mutiTip = uiPrefab.GetChildControl<UILabel>("Lbl_TipMuti");
        tgeCrystalTip = uiPrefab.GetChildControl<UIToggle>("Tge_TipNoMore");
        // Each change of the toggle is saved right away, and RefreshStatus reads it back, so the
        // choice survives reopening the window.
        EventDelegate.Set(tgeCrystalTip.onChange, ()=>{
            PlayerPrefs.SetInt(CrystalTip_Key, tgeCrystalTip.value ? 1 : 0);
        });

        selectBtn = uiPrefab.GetChildControl<UIButton>("Btn_Select");
        refreshBtn = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Refresh");
        resetBtn = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Reset");
        goBtn = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Go");
        EventDelegate.Add(selectBtn.onClick, OnSelectHero);
		EventDelegate.Add(refreshBtn.onClick, OnRefreshFateItem);
        EventDelegate.Add(resetBtn.onClick, OnResetSelect);
		// The Go button only shuffles locally. No request is sent until a card is clicked.
		EventDelegate.Add(goBtn.onClick, ()=>{ CoDelegator.Coroutine(ShuffleTheCards()); } );

        rewardGo = uiPrefab.GetChildControl<Transform>("Reward").gameObject;

        sptAdd = uiPrefab.GetChildControl<UISprite>("Btn_Select/Spt_Add");
        refreshCost = uiPrefab.GetChildControl<UILabelEx>("Container_Btn/Btn_Refresh/Lbl_Cost");
        selectHero = uiPrefab.GetChildControl<Transform>("Btn_Select/Spt_Card/Prefab_OwnCard").gameObject;
        selectPanel = uiPrefab.GetChildControl<UIPanel>("Btn_Select");
        hero = new UIBaseCardGroup();
        hero.InitGroup(selectHero);
        selectHero.SetActive(false);
		for (int i = 0; i < itemList.Length; i++) {
            itemList[i] = new BagItemGroup();
            var path = string.Format("Reward/Reward{0}", i + 1);
            rewardsGO[i] = uiPrefab.GetChildControl<Transform>(path).gameObject;
            itemList[i].InitGroup(uiPrefab.GetChildControl<Transform>(path + "/Front/Prefab_Reward").gameObject);
            trBack[i] = uiPrefab.GetChildControl<TweenRotation>(path + "/Back");
            trFront[i] = uiPrefab.GetChildControl<TweenRotation>(path + "/Front");
            upt[i] = uiPrefab.GetChildControl<UIPlayTween>(path + "/Back");
            uptFront[i] = uiPrefab.GetChildControl<UIPlayTween>(path + "/Front");
            // Both tween players start disabled, so a click on a card cannot play the flip by
            // itself. Code calls Play and then disables them again.
            upt[i].enabled = false;
            uptFront[i].enabled = false;
            tt[i] = uiPrefab.GetChildControl<TweenTransform>(path);
            et[i] = uiPrefab.GetChildControl<UIEventTrigger>(path + "/Back");
            // Copies i into a per-iteration local so each click lambda captures its own slot.
            // Capturing the loop variable would leave every card seeing the final value.
            int temp = 0;
            temp = i;
            EventDelegate.Add(et[i].onClick, ()=>{CanTheFlop(temp);});
            goPos[i] = uiPrefab.GetChildControl<Transform>(path + "/Back").gameObject;
            muti[i] = uiPrefab.GetChildControl<UILabelEx>(path + "/Front/Lbl_Muti");
        }
        subUIPanels.Add(selectPanel);
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.ActivityFate);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Server reply handlers are registered only while the window is open. OnPreClose removes
        // the same four pairs.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0xb0, S0cb0_FateDrawInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0xad, S0cad_RequestFateAwardList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0xae, S0cae_FateDrawCard);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0xaf, S0caf_EndFateDrawCard);

        WinMsg.RegisterMsg(WinMsgType.UpdateFateHero, OnSelectedCardChanged);
        WinMsg.RegisterMsg(WinMsgType.GetMutiReward, OnGetMutiReward);

        // Requests the current draw state. Its reply, S0cb0_FateDrawInfo, runs RefreshPanel.
        PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();

        // The key is the player id plus a fixed suffix, so the first-time tip shows once for each
        // player on this device.
        if (!LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "ActivityFateFirstTip"))
        {
            GameMessage.ShowMessage("ActivityFateTip");
            LocalSave.SetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "ActivityFateFirstTip", true);
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0xb0, S0cb0_FateDrawInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0xad, S0cad_RequestFateAwardList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0xae, S0cae_FateDrawCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0xaf, S0caf_EndFateDrawCard);

        WinMsg.UnregisterMsg(WinMsgType.UpdateFateHero, OnSelectedCardChanged);
        WinMsg.UnregisterMsg(WinMsgType.GetMutiReward, OnGetMutiReward);
    }

    #endregion

    #region Method

	private void RefreshStatus() {
        // Recomputes the labels and button visibility from ActivityMgr and tmpCard without
        // touching the card faces. A remaining count of 0 is wrapped in an NGUI red colour tag.
        var remainNum = PluginSingleton<ActivityMgr>.Instance.remainDrawNum == 0 ? string.Format("[FF0000]{0}[-]", PluginSingleton<ActivityMgr>.Instance.remainDrawNum) : PluginSingleton<ActivityMgr>.Instance.remainDrawNum.ToString();
        remainTime.text = GameMessage.GetLang("FateDrawRemainTime", remainNum);
        // The refresh price is looked up by currentRefreshNum and the draw price by drawNum. For
        // example, with drawNum 3 the cost label shows row 3's FateDrawAward, turned red when the
        // player's crystal count is below it.
        var refreshPrice = RefCrystalPrice.GetRefCrystalPrice(PluginSingleton<ActivityMgr>.Instance.currentRefreshNum);
        refreshCost.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= refreshPrice.FateAwardRefresh ? refreshPrice.FateAwardRefresh.ToString() : string.Format("[FF0000]{0}[-]", refreshPrice.FateAwardRefresh);
        var drawPrice = RefCrystalPrice.GetRefCrystalPrice(PluginSingleton<ActivityMgr>.Instance.drawNum);
        cost.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= drawPrice.FateDrawAward ? drawPrice.FateDrawAward.ToString() : string.Format("[FF0000]{0}[-]", drawPrice.FateDrawAward);


        // Visibility by case. With no hero, tipOne and the add sprite show, and refresh/go are
        // visible but disabled. With a hero and drawNum 0, tipTwo shows and refresh/go are
        // enabled. With drawNum 1..7, the cost label and reset button show and refresh/go are
        // hidden. With drawNum 8, tipFinish shows and the cost hides.
        var drawItem = tmpCard != null;
        var hasDrawed = PluginSingleton<ActivityMgr>.Instance.drawNum > 0;
        tipOne.SetActive(!drawItem);
        tipTwo.SetActive(drawItem && !hasDrawed);
        cost.SetActive(drawItem && hasDrawed && PluginSingleton<ActivityMgr>.Instance.drawNum < MAX_FATE_COUNT);

        refreshBtn.gameObject.SetActive(!hasDrawed);
        goBtn.gameObject.SetActive(!hasDrawed);
        refreshBtn.isEnabled = drawItem;
        goBtn.isEnabled = drawItem;
        resetBtn.gameObject.SetActive(drawItem && hasDrawed);

        sptAdd.gameObject.SetActive(!drawItem);
        tipFinish.SetActive(PluginSingleton<ActivityMgr>.Instance.drawNum == MAX_FATE_COUNT);
        tgeCrystalTip.value = PlayerPrefs.GetInt(CrystalTip_Key, 0) == 1;
        // The multiplier tip shows only while luckCardId is positive. The same id fills both
        // format arguments.
        mutiTip.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.luckCardId > 0);
        mutiTip.text = GameMessage.GetLang("$ActivityFate_TipMuti",PluginSingleton<ActivityMgr>.Instance.luckCardId,PluginSingleton<ActivityMgr>.Instance.luckCardId);
	}
    
    // 选择英雄
    private void OnSelectHero() {
        // With no hero and no draws left, the player is offered the crystal shop. With no hero and
        // draws left, the selection window opens. With a hero but no draws left, the response
        // depends on the VIP tier. With a hero and draws left, the player is asked to give up.
        // Confirming sends EndFateDrawCard, and its reply clears the state and reopens selection.
        if (tmpCard == null && PluginSingleton<ActivityMgr>.Instance.remainDrawNum == 0)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("FateDrawNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () =>
            {
            }, () => { WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance); });
            return;
        }

        if (tmpCard == null)
        {
            BaseWindowWrapper<FateSelectHeroWindow>.Open();
        }
        else if (PluginSingleton<ActivityMgr>.Instance.remainDrawNum == 0)
        {
            RefVIP _info = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
            // If the player's FateDrawCardNumAdd equals the value in the last RefVIP row, only the
            // times-out tip is shown, with no shop offer. Otherwise the crystal shop is offered.
            if(_info.FateDrawCardNumAdd == RefVIP.GetRefVIPInfo(RefVIP.vip.Count - 1).FateDrawCardNumAdd) {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$ActFate_TimesOutTip"), (EventDelegate.Callback)null, null);
            } else {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("FateDrawNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () =>
                {
                }, () => { WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance); });
            }
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("FateDrawGiveUp"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () =>
            {
            }, PluginSingleton<ActivityMgr>.Instance.Send_C0caf_EndFateDrawCard);
        }
	}
    
    private void OnResetSelect()
    {
        // Runs the same no-draws-left check as OnSelectHero before a restart is offered.
        if (PluginSingleton<ActivityMgr>.Instance.remainDrawNum == 0)
        {
            RefVIP _info = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
            if(_info.FateDrawCardNumAdd == RefVIP.GetRefVIPInfo(RefVIP.vip.Count - 1).FateDrawCardNumAdd) {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$ActFate_TimesOutTip"), (EventDelegate.Callback)null, null);
            } else {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("FateDrawNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () =>
                {
                }, () => { WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance); });
            }
            return;
        }
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$ActFate_RestartTip", GameMessage.GetLang(tmpCard.cardData.Name)), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () =>{}, () =>
        {
            // Requests a new award list for the same hero with flags (false, true).
            // OnRefreshFateItem uses (true, false). Either reply goes to
            // S0cad_RequestFateAwardList, which plays TurnTheCard.
            PluginSingleton<ActivityMgr>.Instance.Send_C0cad_RequestFateAwardList(tmpCard.sId, false, true);
        });
    }

	// 刷新抽牌的奖励
	private void OnRefreshFateItem() {
        // The price comes from currentRefreshNum. tmpCard is dereferenced here, and the refresh
        // button is only enabled when a hero is chosen. If CheckCurrency fails, this method sends
        // nothing.
        var price = RefCrystalPrice.GetRefCrystalPrice(PluginSingleton<ActivityMgr>.Instance.currentRefreshNum);
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, price.FateAwardRefresh))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0cad_RequestFateAwardList(tmpCard.sId, true, false);
        }
	}

    /// <summary>
    /// Disables the buttons, then plays every front tween one frame apart. It waits two transform
    /// durations, gathers the cards with PlayForward, waits four durations, and spreads them back
    /// with PlayReverse. It swaps in the new reward data while the cards move, waits two more
    /// durations, then flips the cards in a staggered order. All timing is based on tt[0].duration;
    /// with 0.5s, the waits are 1s, 2s and 1s.
    /// </summary>
    private IEnumerator TurnTheCard()
    {
        refreshBtn.isEnabled = false;
        goBtn.isEnabled = false;
        selectBtn.isEnabled = false;
        isTurn = true;

		for (int i = 0; i < itemList.Length; i++) {
			uptFront[i].Play(true);
			uptFront[i].enabled = false;
            muti[i].gameObject.SetActive(false);

            UINormalEffect.StopEffect(goPos[i]);
            yield return null;
		}

        yield return new WaitForSeconds(tt[0].duration * 2);
        for (int i = 0; i < itemList.Length; i++)
        {
            tt[i].PlayForward();
        }
        yield return new WaitForSeconds(tt[0].duration * 4);

        for (int i = 0; i < itemList.Length; i++)
        {
            tt[i].PlayReverse();
        }

        RefreshRewardView();

        yield return new WaitForSeconds(((UITweener)tt[0]).duration * 2);
		for (int i = 0; i < itemList.Length; i++) {
			// Staggers the flips: slot i starts after i front durations, so with 0.3s slot 7
			// starts at 2.1s. The delay is reset to 0 after Play so that later single flips start
			// at once.
			trBack[i].delay = trFront[i].duration * i;
			upt[i].Play(true);
            upt[i].enabled = false;
			trBack[i].delay = 0;
        }
        // The buttons come back only when the last slot's back tween finishes, which with the
        // stagger is the last flip to end.
        EventDelegate.Add(upt[itemList.Length - 1].onFinished, () =>
        {
            refreshBtn.isEnabled = true;
            goBtn.isEnabled = true;
            selectBtn.isEnabled = true;
            isTurn = false;
        });
    }

    /// <summary>
    /// Plays the first half of TurnTheCard without swapping rewards or flipping the cards back. It
    /// sets the buttons as if drawing has started, then clears isTurn when the last slot's
    /// transform tween finishes.
    /// </summary>
    private IEnumerator ShuffleTheCards()
    {
        refreshBtn.gameObject.SetActive(false);
        goBtn.gameObject.SetActive(false);
        resetBtn.gameObject.SetActive(true);
        tipTwo.SetActive(false);
        cost.SetActive(true);
        isTurn = true;
        for (int i = 0; i < itemList.Length; i++)
        {
            uptFront[i].Play(true);
            uptFront[i].enabled = false;
            yield return null;
        }

        yield return new WaitForSeconds(tt[0].duration * 2);
        for (int i = 0; i < itemList.Length; i++)
        {
            tt[i].PlayForward();
        }
        yield return new WaitForSeconds(tt[0].duration * 4);

        for (int i = 0; i < itemList.Length; i++)
        {
            tt[i].PlayReverse();
        }
        EventDelegate.Add(tt[itemList.Length - 1].onFinished, () =>
        {
            isTurn = false;
        });
    }

	// 是否有任何一张牌是翻出来的
	private bool CheckIsAnyTrun() {
		// Returns true as soon as any entry in fateAwardStatus is positive. An empty list gives
		// false.
		foreach (var i in PluginSingleton<ActivityMgr>.Instance.fateAwardStatus) {
			if (i > 0) return true;
		}
		return false;
	}

    // 刷新界面上道具群
	private void RefreshRewardView() {
        // Fills the slots in order from fateAwards, clearing multiplier labels and slot effects.
        // fateUniformItems is indexed in parallel for the item-ID check, so it must be at least as
        // long as fateAwards.
        for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.fateAwards.Count; i++)
        {
            itemList[i].SetData(PluginSingleton<ActivityMgr>.Instance.fateAwards[i],false);
            itemList[i].UseItemTips();
            muti[i].gameObject.SetActive(false);
            UINormalEffect.StopEffect(goPos[i]);

            // For these three item IDs, HideItemCount(false) is called on the slot.
            if (PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60002
                || PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60003
                || PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60005) {
                itemList[i].HideItemCount(false);
            }
        }
	}

    private void OnSelectedCardChanged(params object[] obj)
    {
        // The first message argument is cast with as, so a value that is not a CardInfo leaves
        // tmpCard null. The UI is not redrawn here.
        tmpCard = obj[0] as CardInfo;
    }

	#endregion

    #region Update UI
    
    /// <summary>
    /// Rebuilds the whole view after a draw-info reply, with three cases. With no current card sid,
    /// the hero is cleared and front tweens play on all slots. With a sid and drawNum 0, every
    /// award is shown and its back tween played. With a sid and drawNum above 0, only the placed
    /// entries are drawn. RefreshStatus runs in every case.
    /// </summary>
    private void RefreshPanel()
    {
        currDrawCardSid = PluginSingleton<ActivityMgr>.Instance.currDrawCardSid;
        drawNum = PluginSingleton<ActivityMgr>.Instance.drawNum;
        fateAwards = PluginSingleton<ActivityMgr>.Instance.fateAwards;
        fateUniformItems = PluginSingleton<ActivityMgr>.Instance.fateUniformItems;
        currentRefreshNum = PluginSingleton<ActivityMgr>.Instance.currentRefreshNum;
        for (int i = 0; i < MAX_FATE_COUNT; i++)
        {
            effectPos[i] = 0;
        }
        if (currDrawCardSid > 0)
        {
            tmpCard = new CardInfo();
            // The card is found by its sid in the player's card list. A null result hides the hero
            // view.
            tmpCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(currDrawCardSid);
            selectHero.SetActive(tmpCard != null);

            hero.SetCardGroupValue(tmpCard);

            if (drawNum == 0)
            {

                // Shows every reward face up before any draw.
                for (int i = 0; i < fateAwards.Count; i++)
                {
                    itemList[i].SetData(fateAwards[i], false);
                    itemList[i].UseItemTips();
                    upt[i].Play(true);
                    upt[i].enabled = false;
                    muti[i].gameObject.SetActive(false);

                    if (PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60002
                        || PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60003
                        || PluginSingleton<ActivityMgr>.Instance.fateUniformItems[i].itemID == 60005){
                        itemList[i].HideItemCount(false);
                    }
                }
            }
            else
            {
                for(int j = 0; j < fateUniformItems.Count; j++){
                    // limit is used as a 1-based slot number. Entries with limit 0 or less have no
                    // slot and are skipped. For example, limit 3 with state 2 fills slot index 2,
                    // shows the label "MutiTip2" and marks effectPos[2].
                    if(fateUniformItems[j].limit  <= 0){
                        continue;    
                    }
                    RewardStruct _data = new RewardStruct(RefUniformItem.GetRef(fateUniformItems[j].itemID),fateUniformItems[j].count);
                    itemList[fateUniformItems[j].limit - 1].SetData(_data, false);
                    itemList[fateUniformItems[j].limit - 1].UseItemTips();
                    muti[fateUniformItems[j].limit - 1].gameObject.SetActive(fateUniformItems[j].state != 0);
                    muti[fateUniformItems[j].limit - 1].text = "MutiTip" + fateUniformItems[j].state;
                    upt[fateUniformItems[j].limit - 1].Play(true);
                    effectPos[fateUniformItems[j].limit - 1] = 1;
                    if (fateUniformItems[j].itemID == 60002 
                        || fateUniformItems[j].itemID == 60003 
                        || fateUniformItems[j].itemID == 60005){
                        itemList[fateUniformItems[j].limit - 1].HideItemCount(false);
                    }
                }
                // With luckCardId positive, every slot not marked in effectPos gets the effect
                // "UI_DoubleCardX" plus the id (luckCardId 2 gives "UI_DoubleCardX2"). Otherwise
                // all slot effects are stopped.
                for (int i = 0; i < MAX_FATE_COUNT; i++)
                {
                    if(PluginSingleton<ActivityMgr>.Instance.luckCardId > 0){
                        if (effectPos[i] != 1)
                        {
                            UINormalEffect.BeginEffect(this, "UI_DoubleCardX" + PluginSingleton<ActivityMgr>.Instance.luckCardId, goPos[i], 0, 10000);
                        }
                    }else{
                        UINormalEffect.StopEffect(goPos[i]);
                    }
                }
            }
        }
        else
        {
            // Without a current card, the selection is cleared and the slots are reset through
            // their front tweens.
            tmpCard = null;
            selectHero.SetActive(false);

            for (int i = 0; i < itemList.Length; i++)
            {
                uptFront[i].Play(true);
                upt[i].enabled = false;
                uptFront[i].enabled = false;
            }
        }

        RefreshStatus();
    }
    void CanTheFlop(int _index)
    {
        // Records the clicked slot and disables every tween player, so the click itself never
        // flips a card. The visible flip happens later, in the S0cae reply.
        index = _index;
        for (int i = 0; i < MAX_FATE_COUNT; i++)
        {
            upt[i].enabled = false;
            uptFront[i].enabled = false;
        }
        if(tmpCard != null){
            // goBtn.isEnabled is true only when a hero is chosen and no TurnTheCard animation is
            // running, so clicks during that animation are ignored.
            if (goBtn.isEnabled)
            {
                // The draw price depends on drawNum. After CheckCurrency passes, a price of 0
                // sends at once. A positive price asks for confirmation unless the toggle is on.
                // The slot is sent 1-based, so clicking the third card sends 3.
                var drawPrice = RefCrystalPrice.GetRefCrystalPrice(PluginSingleton<ActivityMgr>.Instance.drawNum);
                if(PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, drawPrice.FateDrawAward)){
                    if(drawPrice.FateDrawAward > 0){
                        if(!tgeCrystalTip.value){
                            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                                string.Format(GameMessage.GetLang("IsCostCrystalFateOpen"),drawPrice.FateDrawAward),
				            GameMessage.GetLang("Cancel"),GameMessage.GetLang("OK"),() =>
				            { },
                            () =>
				            {
                                PluginSingleton<ActivityMgr>.Instance.Send_C0cae_FateDrawCard(index + 1);
				            },false);
                        }else{
                            PluginSingleton<ActivityMgr>.Instance.Send_C0cae_FateDrawCard(index + 1);
                        }                        
                    }else{
                        PluginSingleton<ActivityMgr>.Instance.Send_C0cae_FateDrawCard(index + 1);
                    }                    
                }else{
                    for (int i = 0; i < MAX_FATE_COUNT; i++)
	                {
                        upt[i].enabled = false;
                        uptFront[i].enabled = false;
                    }
                }
            }
        }else{
            // With no hero chosen, tipOne's tween is reset and replayed to point at the select
            // button.
            tipOne.gameObject.ResetTween(true);
            tipOne.gameObject.BeginTween(true,true);
        }
    }
     
    #endregion

    #region Service
    #region Service.Send
    private void S0cb0_FateDrawInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // The packet body is not read here. RefreshPanel reads everything from ActivityMgr.
        RefreshPanel();
    }

    private void S0cad_RequestFateAwardList(CrystalNetClient.NetworkPacket _msg)
	{
        var data = _msg.GetPacketData<S_RequestFateAwardList.data>();
        // On any non-OK result, this reply does nothing.
        if (data.ret == ProtoEnum.GeneralErrorResult.OK)
        {
            selectHero.SetActive(tmpCard != null);
            hero.SetCardGroupValue(tmpCard);
            RefreshStatus();
            // Starts the shuffle-and-reveal coroutine, then hides the multiplier tip and stops
            // every slot effect.
            CoDelegator.Coroutine(TurnTheCard());
            mutiTip.gameObject.SetActive(false);
            for (int i = 0; i < MAX_FATE_COUNT; i++)
            {
                UINormalEffect.StopEffect(goPos[i]);
            }
        }
	}

    private void S0cae_FateDrawCard(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_FateDrawCard.data>();
        if (data.ret == ProtoEnum.GeneralErrorResult.OK)
        {            
            // Fills the clicked slot with luckAward and updates the cost label using the current
            // drawNum, then enables that slot's players and plays its flip.
            itemList[index].SetData(PluginSingleton<ActivityMgr>.Instance.luckAward,false);
            itemList[index].UseItemTips();
            if(PluginSingleton<ActivityMgr>.Instance.luckAward.ItemID == 60002
                || PluginSingleton<ActivityMgr>.Instance.luckAward.ItemID == 60003
                || PluginSingleton<ActivityMgr>.Instance.luckAward.ItemID == 60005){
                itemList[index].HideItemCount(false);
            }

            var drawPrice = RefCrystalPrice.GetRefCrystalPrice(PluginSingleton<ActivityMgr>.Instance.drawNum);
            cost.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= drawPrice.FateDrawAward ? string.Empty + drawPrice.FateDrawAward : string.Format("[FF0000]{0}[-]", drawPrice.FateDrawAward);
            
            upt[index].enabled = true;
            uptFront[index].enabled = true;
            upt[index].Play(true);

            // There are three outcomes. With no luck card and state 0, the reward tip opens once
            // the front flip ends; the true argument removes the callback after it fires. With no
            // luck card and a nonzero state, cloned animations play on this slot and on slot
            // mutiPos (1-based). With a luck card, an effect plays after the flip and draw info is
            // requested again, so RefreshPanel rebuilds the view.
            if (PluginSingleton<ActivityMgr>.Instance.luckCardId == 0)
            {
                if (PluginSingleton<ActivityMgr>.Instance.luckAwardUnit.state == 0)
                {
                    EventDelegate.Add(trFront[index].onFinished, (()=>{
                        BaseWindowWrapper<GetRewardTipWindow>.instance.OpenWindow(index);
                        BaseWindowWrapper<GetRewardTipWindow>.instance.SetData(PluginSingleton<ActivityMgr>.Instance.luckAward,PluginSingleton<ActivityMgr>.Instance.luckAwardUnit.state);
                    }), true);
                }
                else
                {
                    PlayAni(itemList[index].parent);
                    PlayAniOther(itemList[PluginSingleton<ActivityMgr>.Instance.mutiPos - 1].parent);
                }
            }
            else
            {
                EventDelegate.Add(trFront[index].onFinished, (()=>{
                    UINormalEffect.BeginEffect(this, "UI_GetDoubleCard", itemList[index].parent, 0, 1);
                }), true);
                PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
            }
            // After the draw, tipFinish shows only when drawNum equals 8, and the cost label shows
            // only while drawNum is between 1 and 7.
            tipFinish.SetActive(PluginSingleton<ActivityMgr>.Instance.drawNum == MAX_FATE_COUNT);
			cost.SetActive(PluginSingleton<ActivityMgr>.Instance.drawNum > 0 && PluginSingleton<ActivityMgr>.Instance.drawNum < MAX_FATE_COUNT);
        }
    }

    private void S0caf_EndFateDrawCard(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_EndFateDrawCard.data>();
        if (data.ret == ProtoEnum.GeneralErrorResult.OK)
        {
            // Clears the selection window's card and resets drawNum before RefreshStatus, so the
            // status shows the no-hero starting layout before the selection window reopens.
            BaseWindowWrapper<FateSelectHeroWindow>.instance.CurrentCard = null;
            PluginSingleton<ActivityMgr>.Instance.drawNum = 0;
            tmpCard = null;
            selectHero.gameObject.SetActive(false);
            RefreshStatus();

            BaseWindowWrapper<FateSelectHeroWindow>.Open();
        }
    }

    private void PlayAni(GameObject obj){
        // Clones the slot's object at its world position under the Reward root and resets its
        // scale and rotation. The clone gets its own UIPanel, added to subUIPanels. The clone must
        // carry a TweenTransform, which is played from the start.
        GameObject go = GameObject.Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;

        go.transform.parent = rewardGo.transform;
        go.transform.localScale = Vector3.one;
        go.transform.eulerAngles = Vector3.zero;

        UIPanel newPanel = go.AddComponent<UIPanel>();
        subUIPanels.Add(newPanel);
        mutiTween = go.GetComponent<TweenTransform>();
        mutiTween.ResetToBeginning();
        mutiTween.PlayForward();
        // When the tween ends, the double-reward effect plays on the hero card and the clone is
        // destroyed. The reward tip opens from the effect's own callback, so it does not depend on
        // the clone.
        EventDelegate.Add(mutiTween.onFinished, () =>
        {
            UINormalEffect _effect = UINormalEffect.BeginEffect(this, "UI_GetDoubleReward", selectHero, 0, 0.5f);

            EventDelegate.Add(_effect.OnFinished, () =>
            {
                BaseWindowWrapper<GetRewardTipWindow>.instance.OpenWindow(index);
                BaseWindowWrapper<GetRewardTipWindow>.instance.SetData(PluginSingleton<ActivityMgr>.Instance.luckAward, PluginSingleton<ActivityMgr>.Instance.luckAwardUnit.state);
            });
            DestoryGo(go);
        });
    }

    private void PlayAniOther(GameObject obj){
        // Runs the same clone-and-tween as PlayAni for the second slot, destroying the clone when
        // its tween finishes. It plays no effect and opens no tip.
        GameObject go = GameObject.Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
        
        go.transform.parent = rewardGo.transform;
        go.transform.localScale = Vector3.one;
        go.transform.eulerAngles = Vector3.zero;
        
        UIPanel newPanel = go.AddComponent<UIPanel>();
        subUIPanels.Add(newPanel);
        TweenTransform tween;
        tween = go.GetComponent<TweenTransform>();
        tween.ResetToBeginning();
        tween.PlayForward();
        EventDelegate.Add(tween.onFinished, () =>
        {
            DestoryGo(go);
        });
    }

    private void DestoryGo(GameObject obj){
        GameObject.Destroy(obj);
    }

    private void OnGetMutiReward(params object[] obj){
        // The GetMutiReward window message only re-requests draw info. Its reply redraws the panel
        // through RefreshPanel.
        PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
    }
    #endregion
    #endregion
}
