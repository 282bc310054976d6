/*
 * Drives a card detail window: a scrolling card list, a large preview of the selected card, and
 * four tabs for hero info, detailed attributes, skills, and break/awakening. The Init methods look
 * up child widgets by path and wire NGUI callbacks, OnPreOpen registers network and window-message
 * handlers that OnPreClose removes again, and every refresh reads the shared currentCard field.
 * Selecting a card sets currentCard and calls RefreshWnd, which redraws the preview and then the
 * tab chosen by togViewType. Server replies for star up, quality up, awakening, skill upgrades and
 * breaks start effects, often with ShadeNGUI(true) blocking input until an effect's finish
 * callback lifts the shade and refreshes the affected views.
 */
using System;
using core;
using core.ProtoEnum;
using c2g;
using UnityEngine;
using CrystalNetClient;
using System.Collections;
using System.Collections.Generic;

public partial class CardDetailWindow : BaseWindowWrapper<CardDetailWindow>
{
    #region 突破觉醒
    /// <summary>
    /// The three star-up effects run as a chain: the combine effect starts in OnStarLevelUp(data),
    /// its finish starts the moving effect (also played as a sound) in
    /// OnStarLevelUpCombineEffectEnd, and the moving effect's end plays the fire effect on the new
    /// star in OnStarLevelUpEffectMoveEnd.
    /// </summary>
    const string UpgradeStarCombineEffectName = "UI_UpStar_S";//升星合并的动效
    const string UpgradeStarFireEffectName = "UI_UpStar_F";//升星火的动效
    const string UpgradeStarMoveEffectName = "UI_UpStar_M";//升星火飞向数量的动效

    /// <summary>
    /// RefreshAwakeInfo shows at most one of wakeUpFinish, wakeUpCannot and awakeView at a time;
    /// wakeUpFinish holds the three break sub-tabs driven by toggleBreak.
    /// </summary>
    GameObject wakeUpFinish;//突破觉醒完成界面
    GameObject wakeUpCannot;//不可以突破觉醒的界面

    #region 形象觉醒显示
    /// <summary>
    /// Shown only for a card that is not yet awakened and has both a ConnectionID and an AwakenID;
    /// RefreshAwakeCondition fills its widgets.
    /// </summary>
    GameObject awakeView;
    UILabelEx Lbl_Condition1;//条件1
    UILabelEx Lbl_Condition2;//条件2
    UISprite awakeBeforeSprite;//觉醒前形象
    UISprite awakeAfterSprite;//觉醒后形象
    GameObject qualityCondition;//品质条件
    GameObject starCondition;//星级条件
    /// <summary>
    /// Bound to its widget in InitAwakeShow and filled in RefreshAwakeCondition with the owned and
    /// needed count of the stone item.
    /// </summary>
    SpendItemGroup spendStone = new SpendItemGroup();//花费资源
    /// <summary>
    /// The same field feeds both the displayed stone count and the check in ConfirmAwake, so the
    /// shown and checked item always match.
    /// </summary>
    int evolutionStoneId = 100;//进化石ID

    UIButtonEx awakeButton;//觉醒按钮
    UILabelEx spendGoldLabel;//消耗元宝数量

    ElementEffect elementEffectBefore;
    ElementEffect elementEffectAfter;
    SkillGroup skillGroupBefore;
    SkillGroup skillGroupAfter;

    /// <summary>
    /// Binds every widget of the break/awake tab, so it must run before RefreshAwakeInfo or any of
    /// the three sub-tab refreshes. Child paths are relative to _parent or to the containers found
    /// first (awakeView, wakeUpFinish). Besides binding, it hooks the awake button to ConfirmAwake,
    /// the three sub-tab toggles to their refresh methods and the two skill upgrade buttons to
    /// server requests, and it creates the single next-break row from the hidden template.
    /// </summary>
    private void InitAwakeShow(GameObject _parent)
    {
        awakeView = _parent.transform.GetChildControl<Transform>("Container_Awake").gameObject;

        wakeUpFinish = _parent.transform.GetChildControl<Transform>("Spt_WakeUpFinish").gameObject;
        wakeUpCannot = _parent.transform.GetChildControl<Transform>("Spt_WakeUpCannot").gameObject;

        Lbl_Condition1 = awakeView.GetChildControl<UILabelEx>("Condition/Lbl_Condition1");
        Lbl_Condition2 = awakeView.GetChildControl<UILabelEx>("Condition/Lbl_Condition2");
        qualityCondition = awakeView.transform.GetChildControl<Transform>("Condition/Spt_Check").gameObject;
        starCondition = awakeView.transform.GetChildControl<Transform>("Condition/Spt_Check2").gameObject;
        spendStone.InitGroup(awakeView.transform.GetChildControl<Transform>("Condition/SpendItem").gameObject);

        awakeButton = awakeView.GetChildControl<UIButtonEx>("Btn_WakeUp");
        // ConfirmAwake validates locally before anything is sent; the reply comes back through
        // OnCardAwake.
        EventDelegate.Add(awakeButton.onClick, ConfirmAwake);
        spendGoldLabel = awakeView.GetChildControl<UILabelEx>("Lbl_SpendGold");

        elementEffectBefore = new ElementEffect(awakeView.transform.GetChildControl<Transform>("Effect/Spt_Before").gameObject);
        elementEffectAfter = new ElementEffect(awakeView.transform.GetChildControl<Transform>("Effect/Spt_After").gameObject);
        skillGroupBefore = new SkillGroup(awakeView.transform.GetChildControl<Transform>("Effect/Spt_SkillBefore").gameObject);
        skillGroupAfter = new SkillGroup(awakeView.transform.GetChildControl<Transform>("Effect/Spt_SkillAfter").gameObject);
        awakeBeforeSprite = awakeView.GetChildControl<UISprite>("Effect/Spt_WakeUpBefore");
        awakeAfterSprite = awakeView.GetChildControl<UISprite>("Effect/Spt_WakeUpAfter");

        // finishBg is only the anchor object for the skill upgrade effect played in
        // OnUpgradeLeaderSkill and OnUpgradeActiveSkill.
        finishBg = wakeUpFinish.GetChildControl<Transform>("Spt_BG").gameObject;

        // Index 0 is the break list, 1 the leader skill and 2 the active skill; viewBreakIndex
        // uses the same numbering, and each refresh method shows its container only while its own
        // toggle is on.
        toggleBreak[0] = wakeUpFinish.GetChildControl<UIToggle>("Tge_Breakthrough");
        EventDelegate.Add(toggleBreak[0].onChange, RefreshAwakeBreak);
        toggleBreak[1] = wakeUpFinish.GetChildControl<UIToggle>("Tge_CaptainSkill");
        EventDelegate.Add(toggleBreak[1].onChange, RefreshBreakLeader);
        toggleBreak[2] = wakeUpFinish.GetChildControl<UIToggle>("Tge_ActiveSkill");
        EventDelegate.Add(toggleBreak[2].onChange, RefreshBreakActive);

        containerBreak = wakeUpFinish.GetChildControl<Transform>("Container_Breakthrough").gameObject;

        proBreakPanel = wakeUpFinish.GetChildControl<UIPanel>("Container_Breakthrough/UISv_BG/Panel");
        proScroll = wakeUpFinish.GetChildControl<UIScrollView>("Container_Breakthrough/UISv_BG/Panel");
        proTable = wakeUpFinish.GetChildControl<UITable>("Container_Breakthrough/UISv_BG/Panel/UIGrid");
        // Alphabetic sorting orders rows by GameObject name, which RefreshAwakeBreak and
        // ShowNewBreakProGroup set so the next-break row sorts first; onReposition snaps the
        // scroll view back after each layout.
        if (proTable != null)
        {
            proTable.sorting = UITable.Sorting.Alphabetic;
            proTable.onReposition = proScroll.ResetPosition;
        }
        breakPro_Template = wakeUpFinish.GetChildControl<Transform>("Container_Breakthrough/UISv_BG/Prefab_Ability").gameObject;
        // The template stays hidden and only serves as the source for NGUITools.AddChild clones,
        // so it never shows as an extra row.
        breakPro_Template.SetActive(false);
        breakProGroupList.Clear();
        // The next-break row is created once here and reused; all recorded break rows go into
        // breakProGroupList instead.
        nextBreakProGroup = new BreakProGroup();
        nextBreakProGroup.InitGroup(NGUITools.AddChild(proTable.gameObject, breakPro_Template));

        containeLeader = wakeUpFinish.GetChildControl<Transform>("Container_CaptainSkill").gameObject;
        skillLvLeader = wakeUpFinish.GetChildControl<UILabelEx>("Container_CaptainSkill/Lbl_CaptainSkillLevel");
        currentDescLeader = wakeUpFinish.GetChildControl<UILabelEx>("Container_CaptainSkill/Lbl_CurrentSkill");
        nextDescLeader = wakeUpFinish.GetChildControl<UILabelEx>("Container_CaptainSkill/Lbl_NextSkill");
        skillEffectLeader = wakeUpFinish.GetChildControl<UILabelEx>("Container_CaptainSkill/Lbl_StageEffect");
        itemGrodLeader = wakeUpFinish.GetChildControl<UITable>("Container_CaptainSkill/Container_Cost");
        breakLeader = wakeUpFinish.GetChildControl<UIButton>("Container_CaptainSkill/Btn_UpGrade");
        tipMaxLeader = wakeUpFinish.GetChildControl<Transform>("Container_CaptainSkill/Lbl_TipMax").gameObject;
        // The lambda reads currentCard when clicked, not when wired, so it always targets the card
        // shown at that moment; the reply arrives at OnUpgradeLeaderSkill.
        EventDelegate.Add(breakLeader.onClick, () =>
        {
            PluginSingleton<CardListMgr>.Instance.Send_UpgradeLeaderSkill(currentCard.sId);
        });
        // Cost rows for both skill sub-tabs are created lazily by RefreshBreakLeader and
        // RefreshBreakActive; clearing here drops wrappers from an earlier init.
        costItemListLeader.Clear();

        containeActive = wakeUpFinish.GetChildControl<Transform>("Container_ActiveSkill").gameObject;
        skillLvActive = wakeUpFinish.GetChildControl<UILabelEx>("Container_ActiveSkill/Lbl_CaptainSkillLevel");
        currentDescActive = wakeUpFinish.GetChildControl<UILabelEx>("Container_ActiveSkill/Lbl_CurrentSkill");
        nextDescActive = wakeUpFinish.GetChildControl<UILabelEx>("Container_ActiveSkill/Lbl_NextSkill");
        skillEffectActive = wakeUpFinish.GetChildControl<UILabelEx>("Container_ActiveSkill/Lbl_StageEffect");
        itemGrodActive = wakeUpFinish.GetChildControl<UITable>("Container_ActiveSkill/Container_Cost");
        breakActive = wakeUpFinish.GetChildControl<UIButton>("Container_ActiveSkill/Btn_UpGrade");
        tipMaxActive = wakeUpFinish.GetChildControl<Transform>("Container_ActiveSkill/Lbl_TipMax").gameObject;
        EventDelegate.Add(breakActive.onClick, () =>
        {
            PluginSingleton<CardListMgr>.Instance.Send_UpgradeCardActiveSkill(currentCard.sId);
        });
        costItemListActive.Clear();

        subUIPanels.Add(proBreakPanel);
    }

    /// <summary>
    /// Picks the view from the card's awaken state. Example: an awakened card shows wakeUpFinish
    /// whatever its IDs; a non-awakened card with ConnectionID 0 or AwakenID 0 shows wakeUpCannot;
    /// a non-awakened card with both IDs set, say 12 and 3, shows awakeView and fills it through
    /// RefreshAwakeCondition. Called when the Break tab refreshes and after every awake or
    /// skill-upgrade success.
    /// </summary>
    void RefreshAwakeInfo()
    {
        bool showCannot = !currentCard.cardData.IsAwaken && (currentCard.cardData.ConnectionID == 0 || currentCard.cardData.AwakenID == 0); //是否显示“无法突破”的界面
        bool showFinish = currentCard.cardData.IsAwaken; //是否显示“觉醒完毕”的界面
        wakeUpCannot.SetActive(showCannot);
        wakeUpFinish.SetActive(showFinish);
        awakeView.SetActive(!showFinish && !showCannot);

        if (showFinish)
        {
            // Setting the remembered sub-tab toggle and then running every sub-tab's onChange list by
            // hand shows the remembered sub-tab's panel alone and refreshes it, even when no change is
            // reported (as when this runs inside the outer tab's onChange).
            toggleBreak[viewBreakIndex].value = true;
            foreach (UIToggle toggle in toggleBreak)
            {
                EventDelegate.Execute(toggle.onChange);
            }
        }
        else if (!showFinish && !showCannot)
        {
            RefreshAwakeCondition();
        }
    }

    /// <summary>
    /// Reads the RefQualityUpInfo row for the card's AwakenID and shows it as two conditions, a
    /// stone cost and a gold cost, then previews the card before and after awakening. Each
    /// condition label turns green with its check mark shown when met and grey otherwise. The after
    /// side comes from the RefCard looked up by ConnectionID, giving its icon, element and active
    /// skill.
    /// </summary>
    void RefreshAwakeCondition()
    {
        RefQualityUpInfo awake = RefQualityUpInfo.GetQualityUpInfo(currentCard.cardData.AwakenID);

        //条件1 星级
        Lbl_Condition1.text = GameMessage.GetLang("StartLevel", awake.StarLevel);
        // Met when the current star level is at least the required one: required 5 with star 5 or
        // 6 is met, with star 4 it is not.
        starCondition.gameObject.SetActive(currentCard.starLevel >= awake.StarLevel);
        if (currentCard.starLevel >= awake.StarLevel)
        {
            Lbl_Condition1.color = Color.green;
        }
        else
        {
            Lbl_Condition1.color = Color.gray;

        }
        //条件2 品质
        Lbl_Condition2.text = GameMessage.GetLang("QualityLevel", GameMessage.GetLang(awake.QualityLevel.ToString()));
        // The quality enum is compared through its int value, the same way ConfirmAwake checks it.
        qualityCondition.SetActive(currentCard.quality >= (int)awake.QualityLevel);
        if (currentCard.quality >= (int)awake.QualityLevel)
        {
            Lbl_Condition2.color = Color.green;
        }
        else
        {
            Lbl_Condition2.color = Color.gray;
        }

        //突破觉醒石
        spendStone.SetSpendGroupValue(PrizeType.Item, evolutionStoneId, PluginSingleton<ItemMgr>.Instance.GetItemCount(evolutionStoneId), awake.EvolutionStoneCount, 0, false);
        //花费
        spendGoldLabel.text = awake.GoldCount.ToString();
        // Only colours the cost label: green when the player holds enough gold, red otherwise;
        // nothing is spent here.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, awake.GoldCount, false))
        {
            spendGoldLabel.color = Color.green;
        }
        else
        {
            spendGoldLabel.color = Color.red;
        }

        //当前属性
        RefIcon.SetSprite(awakeBeforeSprite, RefModel.GetModel(currentCard.cardData.ModelID).GetIconID());
        RefCard refCardAfter = RefCard.GetCardData(currentCard.cardData.ConnectionID);
        RefIcon.SetSprite(awakeAfterSprite, RefModel.GetModel(refCardAfter.ModelID).GetIconID());

        elementEffectBefore.SetGroupValue(currentCard.cardData.ElementID);
        elementEffectAfter.SetGroupValue(refCardAfter.ElementID);

        skillGroupBefore.SetGroupValue(RefSkillInfo.GetRefSkillInfo(currentCard.cardData.ActiveSkillID), currentCard.activeSkillLv);
        // The after preview reuses the card's current activeSkillLv, so both skill previews are
        // shown at the same level.
        skillGroupAfter.SetGroupValue(RefSkillInfo.GetRefSkillInfo(refCardAfter.ActiveSkillID), currentCard.activeSkillLv);
    }

    /// <summary>
    /// Checks run in a fixed order (quality, star level, stones, gold) and the first one that fails
    /// stops the rest, so the player sees one reason at a time. Only when all pass is
    /// Send_CardAwake sent and lastCard set. Example: a card lacking both quality and stones gets
    /// only the quality notice.
    /// </summary>
    void ConfirmAwake()
    {
        RefQualityUpInfo awake = RefQualityUpInfo.GetQualityUpInfo(currentCard.cardData.AwakenID);
        string errorMsg = string.Empty;
        if (currentCard.quality < (int)awake.QualityLevel)
        {
            string strQuality = GameMessage.GetLang(awake.QualityLevel.ToString());
            errorMsg = GameMessage.GetLang("CARD_AWAKEN_NOT_ENOUGH_QUALITY", strQuality);
            GameMessage.ShowSystemNotice(errorMsg,( MessageWindowType.MWT_YELLOW ));
        }
        else if (currentCard.starLevel < awake.StarLevel)
        {
            errorMsg = GameMessage.GetLang("CARD_AWAKEN_NOT_ENOUGH_STARLEVEL", awake.StarLevel);
            GameMessage.ShowSystemNotice(errorMsg, ( MessageWindowType.MWT_YELLOW ));
        }
        else if (ItemMgr.GetItemCount(PrizeType.Item, evolutionStoneId) < awake.EvolutionStoneCount)
        {
            errorMsg = GameMessage.GetLang("CARD_AWAKEN_NOT_ENOUGH_EVOLUTIONSTONE");
            GameMessage.ShowSystemNotice(errorMsg, ( MessageWindowType.MWT_YELLOW ));
        }
        else if (!ItemMgr.CheckItemCount(PrizeType.Gold, awake.GoldCount,0,true))
        {
            //弹出金币不足的提示。
        }
        else
        {
            PluginSingleton<CardListMgr>.Instance.Send_CardAwake(currentCard.sId);
            // lastCard is a copy taken when the request is sent, before the server answers, so it
            // keeps the card as it was before awakening.
            lastCard = currentCard.Clone();
        }
    }

    /// <summary>
    /// On success for the displayed card, starts the awakening effect and redraws the break tab,
    /// which now shows wakeUpFinish if the card reports IsAwaken. A success for another card does
    /// nothing here; any other result shows the result's enum name as a message.
    /// OnCardAwake(NetworkPacket) refreshes the list cell either way.
    /// </summary>
    void OnCardAwake(S_CardAwaken.data _data)
    {
        switch (_data.result)
        {
            case CardAwakenResult.CARD_AWAKEN_SUCCESS:
                {
                    if (_data.sId == currentCard.sId)
                    {
                        GameObject uiRoot = NGUITools.FindCameraForLayer(Layer.NGUILayer).gameObject;
                        // The controller is added to the UI camera's GameObject only if missing,
                        // so later awakenings reuse the same component and just restart its state
                        // machine with new data.
                        CardAwakeEffectController effectController = NGUITools.AddMissingComponent<CardAwakeEffectController>(uiRoot);
                        // The before data is the RefCard found through the current card data's
                        // ConnectionID, and the after data is the card data currentCard holds now.
                        RefCard before = RefCard.GetCardData(currentCard.cardData.ConnectionID);
                        effectController.beforeAwakeCardData = before;
                        effectController.afterAwakeCardData = currentCard.cardData;
                        effectController.RestartFSM();
                        RefreshAwakeInfo();
                    }
                    break;
                }
            default:
                {
                    GameMessage.ShowMessage(_data.result.ToString());
                    break;
                }
        }
    }
    #endregion

    #region 突破
    /// <summary>
    /// A pool of recorded-break rows, grown on demand by RefreshAwakeBreak and ShowNewBreakProGroup
    /// and never shrunk; rows past the current count are hidden instead of destroyed.
    /// </summary>
    List<BreakProGroup> breakProGroupList = new List<BreakProGroup>();
    UIPanel proBreakPanel;
    UITable proTable;
    UIScrollView proScroll;
    GameObject breakPro_Template;
    BreakProGroup nextBreakProGroup;

    GameObject finishBg;

    GameObject containerBreak;


    GameObject containeLeader;
    UILabelEx skillLvLeader, currentDescLeader, nextDescLeader, skillEffectLeader;
    UITable itemGrodLeader;
    UIButton breakLeader;
    List<ItemGroup> costItemListLeader = new List<ItemGroup>();
    GameObject tipMaxLeader;

    GameObject containeActive;
    UILabelEx skillLvActive, currentDescActive, nextDescActive, skillEffectActive;
    UITable itemGrodActive;
    UIButton breakActive;
    List<ItemGroup> costItemListActive = new List<ItemGroup>();
    GameObject tipMaxActive;
    UIToggle[] toggleBreak = new UIToggle[3];
    /// <summary>
    /// Remembers which break sub-tab was last shown so RefreshAwakeInfo can reopen it; RefreshWnd
    /// and switching to any tab other than Break reset it to 0.
    /// </summary>
    int viewBreakIndex = 0;
    /// <summary>
    /// Rebuilds the break list for currentCard: an optional next-break row plus one row per
    /// recorded break, reusing pooled rows. Returns early when its toggle is off, so it can be
    /// called from every onChange without redrawing hidden content.
    /// </summary>
    void RefreshAwakeBreak()
    {
        containerBreak.SetActive(toggleBreak[0].value);
        if (!toggleBreak[0].value) { return; }
        viewBreakIndex = 0;
        // breakOrder is treated as a marker here: 0 is logged as an error and stops the refresh,
        // -1 means there is no next break, so the next row is hidden, and any other value shows
        // it.
        if (currentCard.breakOrder == 0)
        {
            Debug.LogError("出错了～currentCard.breakOrder 不应该存在为0的情况！");
            return;
        }
        List<CardBreakInfo> breakInfoList = new List<CardBreakInfo>(currentCard.cardBreakInfos.Values);
        breakInfoList.Sort(CardBreakInfo.Sort);
        if (currentCard.breakOrder != -1)
        {
            nextBreakProGroup.parent.SetActive(true);
            // Names drive the table's alphabetic order. The next row is "0_0000000000"; a recorded
            // row is "1_" plus int.MaxValue - bId padded to ten digits. Example: bId 3 gives
            // 2147483644 and bId 5 gives 2147483642, so bId 5 sorts above bId 3 and all recorded
            // rows follow the next row. int.MaxValue has ten digits, so D10 keeps every name the
            // same width.
            nextBreakProGroup.parent.name = string.Format("{0}_{1:D10}", 0, 0);
            nextBreakProGroup.SetGroupValue(currentCard, null);
        }
        else
        {
            nextBreakProGroup.parent.SetActive(false);
        }

        for (int i = 0; i < breakInfoList.Count; i++)
        {
            if (i >= breakProGroupList.Count)
            {
                BreakProGroup newGroup = new BreakProGroup();
                newGroup.InitGroup(NGUITools.AddChild(proTable.gameObject, breakPro_Template));
                breakProGroupList.Add(newGroup);
            }
            CardBreakInfo breakInfo = breakInfoList[i];

            breakProGroupList[i].parent.SetActive(true);
            // A TweenPosition left enabled by ShowNewBreakProGroup keeps writing localPosition,
            // which would fight the table layout, so it is turned off before the row is reused.
            TweenPosition tp = breakProGroupList[i].parent.GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.enabled = false;
            }
            breakProGroupList[i].SetGroupValue(currentCard, breakInfo);
            breakProGroupList[i].parent.name = string.Format("{0}_{1:D10}", 1, int.MaxValue - breakInfo.bId);
        }

        // Pooled rows beyond the current break count are hidden, e.g. 5 pooled rows and 3 breaks
        // hide rows 3 and 4.
        for (int i = breakInfoList.Count; i < breakProGroupList.Count; i++)
        {
            breakProGroupList[i].parent.SetActive(false);
        }
        // Asks the table to lay out on its next update; its onReposition then resets the scroll
        // view.
        proTable.repositionNow = true;
    }
    /// <summary>
    /// 播放突破的动画
    /// </summary>
    IEnumerator ShowNewBreakProGroup(CardInfo _card, CardBreakInfo _breakInfo)
    {
        // Coroutine started from S0337_CardBreak. It shades the UI, plays the break effect on the
        // next row for 0.5 s, hides that row, places a row for the new break where the next row
        // stood, then, if the card has a further break, tweens the pooled rows down and slides in
        // a refreshed next row. The shade is turned off where the sequence stops early and, on the
        // full path, when the next row's tween finishes. This first check returns before shading,
        // so it needs no unshade.
        if (nextBreakProGroup == null || _breakInfo == null)
        {
            yield break;
        }
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect.BeginEffect(this, @"UI_Breach", nextBreakProGroup.parent, 0, .5f);
        yield return new WaitForSeconds(.5f);
        nextBreakProGroup.parent.SetActive(false);
        List<CardBreakInfo> breakInfos = new List<CardBreakInfo>(currentCard.cardBreakInfos.Values);
        breakInfos.Sort(CardBreakInfo.Sort);
        // IndexOf finds the new break's slot in the same sorted order RefreshAwakeBreak uses; -1
        // means it is not in currentCard's break list, so the shade is lifted and the animation
        // stops.
        int idx = breakInfos.IndexOf(_breakInfo);
        if (idx == -1)
        {
            UIEffectControl.Instance.ShadeNGUI(false);
            yield break;
        }
        BreakProGroup newProGroup = null;
        if (idx >= breakProGroupList.Count)
        {
            newProGroup = new BreakProGroup();
            newProGroup.InitGroup(NGUITools.AddChild(proTable.gameObject, breakPro_Template));
            breakProGroupList.Add(newProGroup);
        }
        else
        {
            newProGroup = breakProGroupList[idx];
        }
        newProGroup.SetGroupValue(currentCard, _breakInfo);
        newProGroup.parent.SetActive(true);
        // The new row starts exactly where the next-break row was, so it looks as if that row
        // turned into the recorded break.
        newProGroup.parent.transform.localPosition = nextBreakProGroup.parent.transform.localPosition;
        newProGroup.parent.name = string.Format("{0}_{1:D10}", 1, int.MaxValue - _breakInfo.bId);

        TweenPosition tween = newProGroup.parent.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.enabled = false;
        }
        // With breakOrder -1 the card has no further break, so no row shift and no new next row
        // are needed.
        if (_card.breakOrder == -1)
        {
            UIEffectControl.Instance.ShadeNGUI(false);

            yield break;
        }

        for (int i = 0; i < breakProGroupList.Count; i++)
        {
            BreakProGroup group = breakProGroupList[i];
            Vector3 pos = group.parent.transform.localPosition;
            UIWidget w = group.parent.GetComponent<UIWidget>();
            if (w == null)
            {
                continue;
            }
            // Each pooled row with a UIWidget gets a 0.5 s TweenPosition towards its current
            // position with y lowered by the widget height; rows without a widget keep their
            // place.
            TweenPosition.Begin(group.parent, .5f, Unity.SetY(pos, pos.y - w.height));

        }

        yield return new WaitForSeconds(.5f);
        nextBreakProGroup.parent.SetActive(true);
        nextBreakProGroup.SetGroupValue(_card, null);
        TweenPosition tp = nextBreakProGroup.parent.GetComponent<TweenPosition>();
        // ResetToBeginning and Play(true) replay the row's own tween forward from its start, so it
        // slides in every time rather than only the first.
        tp.ResetToBeginning();
        tp.Play(true);

        // The shade is lifted only when the slide-in finishes, keeping input blocked for the whole
        // animation.
        EventDelegate.Add(tp.onFinished, () =>
        {
            UIEffectControl.Instance.ShadeNGUI(false);
        });


    }
    /// <summary>
    /// Gold cost label on the skill upgrade button; ViewSkillDetail writes it and
    /// RefreshUpgradeSpendTextColor parses it back to colour it.
    /// </summary>
    UILabelEx upgradeSpend;

    /// <summary>
    /// Shows the leader skill sub-tab: level as current/max, a list of stage effects, the current
    /// and next descriptions, and the costs of the next level. Example: with levels 1 to 4 defined
    /// and leaderSkillLv 2, the label reads "2/4", stages 1 and 2 use the reached colour tag, the
    /// upgrade button and next description are shown, and the button is enabled only if every cost
    /// item is held in full. At level 4 the button hides and the max tip shows.
    /// </summary>
    void RefreshBreakLeader()
    {
        containeLeader.SetActive(toggleBreak[1].value);
        if (!toggleBreak[1].value) { return; }
        viewBreakIndex = 1;
        RefBreakSkill refCurSkill = RefBreakSkill.GetBreakSkill(currentCard.cardData.LeaderSkillID, currentCard.leaderSkillLv);
        int maxLeaderLv = 1;
        // 读取一下目前队长技能有几级吧
        List<string> skillstageList = new List<string>();
        // The loop has no bound: it probes levels 1, 2, 3 and stops at the first level with no
        // RefBreakSkill row, so maxLeaderLv ends as the last defined level, or stays 1 when none
        // is defined.
        for (int i = 1; ; i++)
        {
            RefBreakSkill refSkill = RefBreakSkill.GetBreakSkill(currentCard.cardData.LeaderSkillID, i);
            if (refSkill == null)
            {
                break;
            }
            maxLeaderLv = i;
            // Only levels that grant an ExtraSkill add a line; its text is the stage prefix for
            // level i plus the extra skill's level-1 description, tagged with the reached colour
            // when leaderSkillLv is at least i and the grey one otherwise.
            if (refSkill.ExtraSkill != 0)
            {
                RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(refSkill.ExtraSkill);
                string clr = currentCard.leaderSkillLv >= i ? "[FF4800]" : "[888888]";
                skillstageList.Add(
                    (GameMessage.GetLang("$Win_ActiveSkill_StageEffect", i) + skill.GetSkillDesc(1)).FormatColorString(clr)
                    );
            }
        }
        skillEffectLeader.text = string.Join("\n", skillstageList.ToArray());
        RefSkillInfo activeSkill = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.LeaderSkillID);
        skillLvLeader.text = string.Format("{0}/{1}", currentCard.leaderSkillLv, maxLeaderLv);
        currentDescLeader.text = GameMessage.GetLang("$Win_ActiveSkill_CurrentSkill") + activeSkill.GetSkillDesc(currentCard.leaderSkillLv);
        nextDescLeader.text = GameMessage.GetLang("$Win_ActiveSkill_NextSkill") + activeSkill.GetSkillDesc(currentCard.leaderSkillLv + 1);
        breakLeader.gameObject.SetActive(currentCard.leaderSkillLv < maxLeaderLv);
        nextDescLeader.gameObject.SetActive(currentCard.leaderSkillLv < maxLeaderLv);
        tipMaxLeader.SetActive(currentCard.leaderSkillLv >= maxLeaderLv);
        // Costs come from the RefBreakSkill row of the current level. If that row is missing, no
        // cost rows change and bCanUpgrade stays true, so the button state then depends only on
        // the max-level check.
        bool bCanUpgrade = true;
        if (refCurSkill != null)
        {
            // Uses the shorter of the two parallel lists, so mismatched data never indexes past
            // either one: 3 items with 2 counts give 2 cost rows.
            int count = Mathf.Min(refCurSkill.CostItemList.Count, refCurSkill.CostCountList.Count);
            for (int i = 0; i < count; i++)
            {
                ItemGroup itemUI = null;
                if (costItemListLeader.Count <= i)
                {
                    itemUI = new ItemGroup();
                    itemUI.InitGroup(NGUITools.AddChild(itemGrodLeader.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
                    costItemListLeader.Add(itemUI);
                }
                itemUI = costItemListLeader[i];
                RefUniformItem uItem = RefUniformItem.GetRef(refCurSkill.CostItemList[i]);
                int ExistingNum = ItemMgr.GetItemCount(uItem.ItemType, uItem.ItemID);
                itemUI.SetGroupValue(new RewardStruct(uItem, refCurSkill.CostCountList[i]), false);
                itemUI.UseItemTips(UIWidget.Pivot.Top);
                // Green when the owned count covers the need, red otherwise; a single red row is
                // enough to disable the upgrade button.
                itemUI.itemNumber.color = ExistingNum >= refCurSkill.CostCountList[i] ? Color.green : Color.red;
                if (ExistingNum < refCurSkill.CostCountList[i])
                {
                    bCanUpgrade = false;
                }
            }
            for (int i = count; i < costItemListLeader.Count; i++)
            {
                costItemListLeader[i].parent.SetActive(false);
            }
            itemGrodLeader.Reposition();
        }
        breakLeader.isEnabled = bCanUpgrade && currentCard.leaderSkillLv < maxLeaderLv;
    }
    /// <summary>
    /// Same steps as RefreshBreakLeader, but for the active skill: it uses ActiveSkillID,
    /// activeSkillLv, costItemListActive and itemGrodActive, and its maxLeaderLv variable holds the
    /// active skill's top level.
    /// </summary>
    void RefreshBreakActive()
    {
        containeActive.SetActive(toggleBreak[2].value);
        if (!toggleBreak[2].value) { return; }
        viewBreakIndex = 2;
        RefBreakSkill refCurSkill = RefBreakSkill.GetBreakSkill(currentCard.cardData.ActiveSkillID,
            currentCard.activeSkillLv);
        int maxLeaderLv = 1;
        // 读取一下目前主动技能有几级吧
        List<string> skillstageList = new List<string>();
        for (int i = 1; ; i++)
        {
            RefBreakSkill refSkill = RefBreakSkill.GetBreakSkill(currentCard.cardData.ActiveSkillID, i);
            if (refSkill == null)
            {
                break;
            }
            maxLeaderLv = i;
            if (refSkill.ExtraSkill != 0)
            {
                RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(refSkill.ExtraSkill);
                string clr = currentCard.activeSkillLv >= i ? "[FF4800]" : "[888888]";
                skillstageList.Add(
                    (GameMessage.GetLang("$Win_ActiveSkill_StageEffect", i) + skill.GetSkillDesc(1)).FormatColorString(clr)
                    );
            }
        }
        skillEffectActive.text = string.Join("\n", skillstageList.ToArray());
        RefSkillInfo activeSkill = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.ActiveSkillID);
        skillLvActive.text = string.Format("{0}/{1}", currentCard.activeSkillLv, maxLeaderLv);
        currentDescActive.text = GameMessage.GetLang("$Win_ActiveSkill_CurrentSkill") + activeSkill.GetSkillDesc(currentCard.activeSkillLv);
        nextDescActive.text = GameMessage.GetLang("$Win_ActiveSkill_NextSkill") + activeSkill.GetSkillDesc(currentCard.activeSkillLv + 1);
        breakActive.gameObject.SetActive(currentCard.activeSkillLv < maxLeaderLv);
        nextDescActive.gameObject.SetActive(currentCard.activeSkillLv < maxLeaderLv);
        tipMaxActive.SetActive(currentCard.activeSkillLv >= maxLeaderLv);
        bool bCanUpgrade = true;
        if (refCurSkill != null)
        {
            int count = Mathf.Min(refCurSkill.CostItemList.Count, refCurSkill.CostCountList.Count);
            for (int i = 0; i < count; i++)
            {
                ItemGroup itemUI = null;
                if (costItemListActive.Count <= i)
                {
                    itemUI = new ItemGroup();
                    itemUI.InitGroup(NGUITools.AddChild(itemGrodActive.gameObject,
                        Singleton<CommonControlMgr>.Instance.PrefabItem));
                    costItemListActive.Add(itemUI);
                }
                itemUI = costItemListActive[i];
                RefUniformItem uItem = RefUniformItem.GetRef(refCurSkill.CostItemList[i]);
                int ExistingNum = ItemMgr.GetItemCount(uItem.ItemType, uItem.ItemID);
                itemUI.SetGroupValue(new RewardStruct(uItem, refCurSkill.CostCountList[i]), false);
                itemUI.UseItemTips(UIWidget.Pivot.Top);
                itemUI.itemNumber.color = ExistingNum >= refCurSkill.CostCountList[i] ? Color.green : Color.red;
                if (ExistingNum < refCurSkill.CostCountList[i])
                {
                    bCanUpgrade = false;
                }
            }
            for (int i = count; i < costItemListActive.Count; i++)
            {
                costItemListActive[i].parent.SetActive(false);
            }
            itemGrodActive.Reposition();
        }
        breakActive.isEnabled = bCanUpgrade && currentCard.activeSkillLv < maxLeaderLv;
    }

    /// <summary>
    /// On OK, looks up the card named in the reply and its new break entry by bId, then starts the
    /// break animation for currentCard with that entry on the window's MonoBehaviour. A card that
    /// is not found does nothing; a missing entry is logged and dropped. Any other result just
    /// rebuilds the break list.
    /// </summary>
    void S0337_CardBreak(NetworkPacket _msg)
    {
        S_CardBreak.data data = _msg.GetPacketData<S_CardBreak.data>();

        switch (data.res)
        {
            case GeneralErrorResult.GeneralErrorResult_OK:
                {
                    CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(data.cardBreakInfo.cardSid);
                    if (card != null)
                    {
                        CardBreakInfo breakInfo = null;
                        card.cardBreakInfos.TryGetValue(data.cardBreakInfo.bId, out breakInfo);
                        if (breakInfo == null)
                        {
                            Debug.LogError("数据错误...." + "data.cardBreakInfo.bId：  " + data.cardBreakInfo.bId);
                            return;
                        }
                        uiWindow.StartCoroutine(ShowNewBreakProGroup(currentCard, breakInfo));
                    }
                    break;
                }
            default:
                RefreshAwakeBreak();
                break;
        }
    }
    /// <summary>
    /// Only an OK result rebuilds the break list; other results leave the view as it is.
    /// </summary>
    void S0339_CardReBreakComplete(NetworkPacket _msg)
    {
        S_CardReBreakComplete.data data = _msg.GetPacketData<S_CardReBreakComplete.data>();

        switch (data.res)
        {
            case GeneralErrorResult.GeneralErrorResult_OK:
                {
                    RefreshAwakeBreak();
                    break;
                }
        }
    }

    /// <summary>
    /// On OK, plays the upgrade effect on the finished view's background and reruns
    /// RefreshAwakeInfo, which reruns every sub-tab's onChange and so redraws the leader skill
    /// costs and level; other results are ignored. OnUpgradeActiveSkill below does the same for the
    /// active skill.
    /// </summary>
    void OnUpgradeLeaderSkill(NetworkPacket _msg)
    {
        S_UpgradeCardLeaderSkillLvl.data data = _msg.GetPacketData<S_UpgradeCardLeaderSkillLvl.data>();

        switch (data.res)
        {
            case GeneralErrorResult.GeneralErrorResult_OK:
                UINormalEffect.BeginEffect(this, "UI_Skillsupgrading", finishBg);
                RefreshAwakeInfo();
                break;
        }
    }
    void OnUpgradeActiveSkill(NetworkPacket _msg)
    {
        S_UpgradeCardActiveSkillLvl.data data = _msg.GetPacketData<S_UpgradeCardActiveSkillLvl.data>();

        switch (data.res)
        {
            case GeneralErrorResult.GeneralErrorResult_OK:
                UINormalEffect.BeginEffect(this, "UI_Skillsupgrading", finishBg);
                RefreshAwakeInfo();
                break;
        }
    }
    /// <summary>
    /// Unpacks the packet and hands it to the typed overload in the skills region, which plays the
    /// effect and refreshes.
    /// </summary>
    void OnUpgradePassiveSkill(NetworkPacket _msg)
    {
        S_UpgradeCardPassiveSkillLvl.data data = _msg.GetPacketData<S_UpgradeCardPassiveSkillLvl.data>();

        OnUpgradePassiveSkill(data);
    }

    #endregion

    #endregion

    #region 属性
    /// <summary>
    /// Value labels for the detail tab; each _Add label beside them shows a positive bonus as "+N"
    /// and is left empty otherwise.
    /// </summary>
    UILabelEx lblMaxHp, lblAtk, lblDef;
    UILabelEx lblGrowMaxHp, lblGrowAttack, lblGrowDefense;
    UILabelEx lblCrit, lblCritResist, lblParry, lblPenetrate, lblHit, lblDodge;

    UILabelEx lblMaxHp_Add, lblAtk_Add, lblDef_Add, lblGrowMaxHp_Add, lblGrowAttack_Add, lblGrowDefense_Add;
    UILabelEx lblCrit_Add, lblCritResist_Add, lblParry_Add, lblPenetrate_Add, lblHit_Add, lblDodge_Add;

    UILabelEx cardIntroduce;


    void InitDetailTab(GameObject _parent)
    {
        lblMaxHp = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_LiveValue");
        lblAtk = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ATKValue");
        lblDef = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DefValue");
        lblGrowMaxHp = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_LiveUpdateValue");
        lblGrowAttack = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ATKUpdateValue");
        lblGrowDefense = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DefUpdateValue");
        lblCrit = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_CritValue");
        lblCritResist = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_TenacityValue");
        lblParry = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ParryValue");
        lblPenetrate = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_PenetrateValue");
        lblHit = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_HitValue");
        lblDodge = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DodgeValue");

        lblMaxHp_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_LiveValueAdd");
        lblAtk_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ATKValueAdd");
        lblDef_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DefValueAdd");
        lblGrowMaxHp_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_LiveUpdateValueAdd");
        lblGrowAttack_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ATKUpdateValueAdd");
        lblGrowDefense_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DefUpdateValueAdd");
        // The three growth bonus labels are hidden here and RefreshCardAttributes never writes
        // them, so they stay hidden.
        lblGrowMaxHp_Add.SetActive(false);
        lblGrowAttack_Add.SetActive(false);
        lblGrowDefense_Add.SetActive(false);
        lblCrit_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_CritValueAdd");
        lblCritResist_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_TenacityValueAdd");
        lblParry_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_ParryValueAdd");
        lblPenetrate_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_PenetrateValueAdd");
        lblHit_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_HitValueAdd");
        lblDodge_Add = _parent.GetChildControl<UILabelEx>("Container_Attribute/Lbl_DodgeValueAdd");

        cardIntroduce = _parent.GetChildControl<UILabelEx>("Container_Instruction/Lbl_InstructionInfo");
    }
    #endregion

    #region 卡牌查看界面
    #region 卡牌升星功能
    /// <summary>
    /// The wrap list of all cards; CardEnterListView, CardOutListView and ClickCardGroup take its
    /// (group, card, index) callback shape.
    /// </summary>
    WrapCardListViewer<UICardGroup> cardListView = new WrapCardListViewer<UICardGroup>();
    /// <summary>
    /// lastCard is set only in ConfirmAwake, as a copy of the card before awakening; currentCard is
    /// the card every view in this window shows.
    /// </summary>
    public CardInfo lastCard;
    public CardInfo currentCard;

    UISprite cardSelect;
    UISprite heroFlag;
    UISprite skillFlag;
    UILabelEx cardAmount;
    UIButton btnRule;
    UIButton faceBookShare;
    UIButton atlas;
    UILabelEx atlasTag;
    UIButton buttonClose;
    UIButton addCardNum;

    /// <summary>
    /// The selection marker is parented to the cell of the selected card, so it is hidden when that
    /// card's cell leaves view rather than staying on the cell.
    /// </summary>
    void CardOutListView(UICardGroup _group, CardInfo _card, int _index)
    {
        if (_card == currentCard)
        {
            cardSelect.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Moves the selection marker onto the cell that now shows currentCard, and hides it when it
    /// still sits on this cell but the cell shows another card. The red tag needs both an
    /// improvement option (quality up, rune, star up or star language) and membership in the normal
    /// team.
    /// </summary>
    void CardEnterListView(UICardGroup _group, CardInfo _card, int _index)
    {
        if (_card == currentCard)
        {
            cardSelect.transform.parent = _group.parent.transform;
            cardSelect.transform.localPosition = Vector3.zero;
            cardSelect.gameObject.SetActive(true);
        }
        else if (cardSelect.transform.parent == _group.parent.transform)
        {
            cardSelect.gameObject.SetActive(false);
        }
        bool showFlag = (_card.IsCanQualityUp(false) || _card.IsCanEquipRune() || _card.IsCanStarUp(false) || _card.IsCanStarLangeUp())
            && PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistTeamBySid(_card.sId);
        _group.ShowRedTag(showFlag);
    }

    /// <summary>
    /// currentCard changes before the marker is moved and RefreshWnd runs, since every refresh
    /// reads it. The marker is shown only when _index lies in [FirstItemIndex, LastItemIndex): with
    /// 10 and 18, index 17 shows it and 18 hides it.
    /// </summary>
    void ClickCardGroup(UICardGroup _group, CardInfo _card, int _index)
    {
        currentCard = _card;
        if (_index >= cardListView.wrapGrid.FirstItemIndex && _index < cardListView.wrapGrid.LastItemIndex)
        {
            cardSelect.gameObject.SetActive(true);
            cardSelect.transform.parent = _group.parent.transform;
            cardSelect.transform.localPosition = Vector3.zero;
        }
        else
        {
            cardSelect.gameObject.SetActive(false);
        }
        RefreshWnd();
    }

    /// <summary>
    /// Starts a newly selected card on the first passive skill and the first break sub-tab, redraws
    /// the preview model, then everything else.
    /// </summary>
    void RefreshWnd()
    {
        viewSkillIndex = 0;
        viewBreakIndex = 0;
        RefreshViewCard();
        RefreshWnd_IgnoreModel();
    }

    /// <summary>
    /// Unlike the list cell's red tag, this hero flag ignores team membership. The card count label
    /// is refreshed alongside it.
    /// </summary>
    void RefreshHeroFlag()
    {
        bool showFlag = currentCard.IsCanQualityUp(false) || currentCard.IsCanEquipRune() || currentCard.IsCanStarUp(false)
            || currentCard.IsCanStarLangeUp();

        heroFlag.gameObject.SetActive(showFlag);
        cardAmount.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
    }

    /// <summary>
    /// All three must hold: the card is in the normal team, the player has the SP for one skill
    /// upgrade (checked without a notice), and SkillCanUpIndex finds a skill to raise (-1 means
    /// none).
    /// </summary>
    void RefreshSkillFlag()
    {
        bool showFlag = PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistTeamBySid(currentCard.sId);
        showFlag &= PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PrizeType_SP, PluginSingleton<GeneralDefine>.Instance.UpgradeSkillSPCost, false);
        int canIndex = currentCard.SkillCanUpIndex();
        showFlag &= canIndex == -1 ? false : true;
        skillFlag.gameObject.SetActive(showFlag);
    }
    /// <summary>
    /// Redraws everything except the preview model. Guide effects on the star, quality, rune and
    /// skill buttons are stopped first, so only those the following refreshes restart stay visible.
    /// Then the flags and tab labels update and the active tab's own refresh runs.
    /// </summary>
    void RefreshWnd_IgnoreModel()
    {
        UIWidgetEffect.StopEffect(buttonUpStar.gameObject);
        UIWidgetEffect.StopEffect(buttonQuality.gameObject);
        for (int i = 0; i < runeEquipList.Length; i++)
        {
            UIWidgetEffect.StopEffect(runeEquipList[i].tgeBall.gameObject);
        }
        UIWidgetEffect.StopEffect(upgradeSkill.gameObject);


        #region 显示提示标签
        RefreshHeroFlag();
        RefreshSkillFlag();
        CheckGuideSkill();

        foreach (var data in toggleList.Values)
        {
            data.Refresh();
        }
        #endregion

        // With help enabled, the rule button is hidden first and shown again only for the Hero,
        // Detail and Skill tabs; EventDelegate.Set replaces the previous handler, so one click
        // opens only the current tab's rules. The Break tab keeps it hidden.
        if (PluginSingleton<VersionMgr>.Instance.openhelp)
        {
            btnRule.gameObject.SetActive(false);
        }
        switch (togViewType)
        {
            case CardDetailType.Hero:
                RefreshHeroTab();
                if (PluginSingleton<VersionMgr>.Instance.openhelp)
                {
                    btnRule.gameObject.SetActive(true);
                    EventDelegate.Set(btnRule.onClick, OnHeroRuleBtnClick);
                }
                break;
            case CardDetailType.Detail:
                RefreshCardAttributes();
                if (PluginSingleton<VersionMgr>.Instance.openhelp)
                {
                    btnRule.gameObject.SetActive(true);
                    EventDelegate.Set(btnRule.onClick, OnDetailRuleBtnClick);
                }
                break;
            case CardDetailType.Skill:

                RefreshSkillInfo();
                if (PluginSingleton<VersionMgr>.Instance.openhelp)
                {
                    btnRule.gameObject.SetActive(true);
                    EventDelegate.Set(btnRule.onClick, OnSkillRuleBtnClick);
                }
                break;
            case CardDetailType.Break:
                RefreshAwakeInfo();
                break;
        }
    }

    /// <summary>
    /// Fills the detail tab. Base values are printed with no decimals. Growth values are shown
    /// either raw or relative to the base constant: growth 150 with CardHpBase 1000 gives 150 / 10
    /// = "15.00". Secondary stats are totals divided by 100 and multiplied by card level: crit 250
    /// at level 40 gives "100". Bonuses appear as "+N" only when above 0.
    /// </summary>
    void RefreshCardAttributes()
    {
        lblMaxHp.text = currentCard.GetBasicHp().ToString("F0");
        lblAtk.text = currentCard.GetBasicAtk().ToString("F0");
        lblDef.text = currentCard.GetBasicDef().ToString("F0");

        if (PluginSingleton<VersionMgr>.Instance.viewGrowthValue)
        {
            lblGrowMaxHp.text = currentCard.GetGrowthHp().ToString("F0");
            lblGrowAttack.text = currentCard.GetGrowthAtk().ToString("F0");
            lblGrowDefense.text = currentCard.GetGrowthDef().ToString("F0");
        }
        else
        {
            lblGrowMaxHp.text = string.Format("{0:F2}", currentCard.GetGrowthHp() / (PluginSingleton<GeneralDefine>.Instance.CardHpBase / 100f));
            lblGrowAttack.text = string.Format("{0:F2}", currentCard.GetGrowthAtk() / (PluginSingleton<GeneralDefine>.Instance.CardAtkBase / 100f));
            lblGrowDefense.text = string.Format("{0:F2}", currentCard.GetGrowthDef() / (PluginSingleton<GeneralDefine>.Instance.CardDefBase / 100f));
        }

        lblCrit.text = (currentCard.GetTotalCrit(TeamType.Normal) / 100f * currentCard.level).ToString("F0");
        lblCritResist.text = (currentCard.GetTotalTenacity(TeamType.Normal) / 100f * currentCard.level).ToString("F0");
        lblDodge.text = (currentCard.GetTotalDodge(TeamType.Normal) / 100f * currentCard.level).ToString("F0");
        lblHit.text = (currentCard.GetTotalHit(TeamType.Normal) / 100f * currentCard.level).ToString("F0");
        lblParry.text = (currentCard.GetTotalParry(TeamType.Normal) / 100f * currentCard.level).ToString("F0");
        lblPenetrate.text = (currentCard.GetTotalPenetrate(TeamType.Normal) / 100f * currentCard.level).ToString("F0");

        float addition;
        addition = currentCard.GetAdditionHp(TeamType.Normal);
        lblMaxHp_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionAtk(TeamType.Normal);
        lblAtk_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionDef(TeamType.Normal);
        lblDef_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionCritLevel(TeamType.Normal);
        lblCrit_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionTenacityLevel(TeamType.Normal);
        lblCritResist_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionHitLevel(TeamType.Normal);
        lblHit_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionDodgeLevel(TeamType.Normal);
        lblDodge_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionParryLevel(TeamType.Normal);
        lblParry_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;
        addition = currentCard.GetAdditionPenetrateLevel(TeamType.Normal);
        lblPenetrate_Add.text = addition > 0 ? string.Format("+{0:F0}", addition) : string.Empty;

        cardIntroduce.text = currentCard.cardData.GetDescription();

        RefreshFateInfo();
    }
    #endregion

    /// <summary>
    /// A null card falls back to the first card of the normal team's recordBattle list. The card
    /// view is snapped without animation before the window opens, and OnOpen then selects the card
    /// in the list and turns on the requested tab.
    /// </summary>
    public void OpenWindow(CardInfo _card, CardDetailType _type)
    {
        if (_card == null)
        {
            currentCard = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[0];
        }
        else
        {
            currentCard = _card;
        }
        togViewType = _type;

        ToggleCardView(false);
        WindowManager.Instance.OpenAndRecordAllOpen<CardDetailWindow>(this);
    }

    /// <summary>
    /// Every RegisterHandler pair and method here has a matching UnregisterHandler in OnPreClose,
    /// as do the WinMsg and EventDelegate subscriptions; adding a handler on one side needs the
    /// same change on the other, or it keeps firing after the window closes.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnGetCardInfoResult, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 12, OnCardLevelChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 16, OnUpgradeActiveSkill, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 18, OnStarLevelUp, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 19, OnUpgradeLeaderSkill, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 20, OnUpgradePassiveSkill, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 22, OnCardAwake, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 3, OnDeleteCard, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 99, OnPutonRune, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 100, OnCardQualityUpWithRune, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 104, OnUpdateCardRuneList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 16, OnPlayerSkillPointChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(4, 18, OnQuerySpecialMoneyRefreshInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, OnCurrencyChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 6, OnBuyGridLimit, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 55, S0337_CardBreak, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 57, S0339_CardReBreakComplete, false);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItemCout);
        WinMsg.RegisterMsg(WinMsgType.UpgradeSkill, OnGuideUpgradeSkill);
        WinMsg.RegisterMsg(WinMsgType.CardLightenSkill, OnCardLightenSkill);
        WinMsg.RegisterMsg(WinMsgType.UpdataGuardianInfo, OnUpgradeGuardianInfo);
        EventDelegate.Add(skillPoint.UpdateCallBack, RefreshSkillPointTip);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        if (PluginSingleton<VersionMgr>.Instance.openhelp)
        {
            btnRule.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The list is rebuilt before the card is selected in it. Setting the tab's toggle fires its
    /// ChangeTab, which stores the tab type and refreshes; if the toggle is already on, no change
    /// fires and nothing is set.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        cardListView.RefreshListView();
        cardListView.ClickItem(currentCard);
        if (!toggleList[togViewType].toggle.value)
        {
            toggleList[togViewType].toggle.value = true;
        }
    }

    /// <summary>
    /// Besides removing every handler added in OnPreOpen, clears the preview by passing null to the
    /// card group.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 12, OnCardLevelChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 16, OnUpgradeActiveSkill);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 18, OnStarLevelUp);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 19, OnUpgradeLeaderSkill);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 20, OnUpgradePassiveSkill);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 22, OnCardAwake);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 3, OnDeleteCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 99, OnPutonRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 100, OnCardQualityUpWithRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 104, OnUpdateCardRuneList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 16, OnPlayerSkillPointChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(4, 18, OnQuerySpecialMoneyRefreshInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 6, OnBuyGridLimit);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 55, S0337_CardBreak);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 57, S0339_CardReBreakComplete);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItemCout);
        WinMsg.UnregisterMsg(WinMsgType.UpgradeSkill, OnGuideUpgradeSkill);
        WinMsg.UnregisterMsg(WinMsgType.CardLightenSkill, OnCardLightenSkill);
        WinMsg.UnregisterMsg(WinMsgType.UpdataGuardianInfo, OnUpgradeGuardianInfo);
        EventDelegate.Remove(skillPoint.UpdateCallBack, RefreshSkillPointTip);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        ClearCardView();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// The three rule buttons differ only in the text key; RefreshWnd_IgnoreModel decides which one
    /// the shared button calls.
    /// </summary>
    void OnHeroRuleBtnClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenAndShowRule(GameMessage.GetLang("RuleWindow_Title"), GameMessage.GetLang("RuleWindow_Carddetail_HeroHelp"));
    }

    void OnDetailRuleBtnClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenAndShowRule(GameMessage.GetLang("RuleWindow_Title"), GameMessage.GetLang("RuleWindow_Carddetail_DetailHelp"));
    }

    void OnSkillRuleBtnClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenAndShowRule(GameMessage.GetLang("RuleWindow_Title"), GameMessage.GetLang("RuleWindow_Carddetail_SkillHelp"));
    }

    /// <summary>
    /// Refreshes the skill tab widgets for the displayed card, whichever tab is active; replies for
    /// other cards are ignored.
    /// </summary>
    void OnGetCardInfoResult(NetworkPacket _msg)
    {
        S_CardInfo.data data = _msg.GetPacketData<S_CardInfo.data>();

        if (currentCard.sId == data.card.sId)
        {
            RefreshSkillInfo();
        }
    }

    /// <summary>
    /// Only level changes of the displayed card trigger a redraw, without reloading the preview
    /// model.
    /// </summary>
    void OnCardLevelChange(NetworkPacket _msg)
    {
        S_CardLevelChange.data data = _msg.GetPacketData<S_CardLevelChange.data>();

        if (currentCard.sId == data.sId)
        {
            RefreshWnd_IgnoreModel();
        }
    }

    /// <summary>
    /// On OK for the displayed card, completes guide group 51 and passes the data to the typed
    /// overload, which starts the star-up effect chain. An OK for another card is ignored; any
    /// failure shows its enum name.
    /// </summary>
    void OnStarLevelUp(NetworkPacket _msg)
    {
        S_CardStarLevelUp.data data = _msg.GetPacketData<S_CardStarLevelUp.data>();

        switch (data.result)
        {
            case StarLevelUpResult.StarLevelUpResult_OK:
                if (currentCard.sId == data.sId)
                {
                    Singleton<GameGuideMgr>.Instance.FinishGuideGroup(51);
                    OnStarLevelUp(data);
                }
                break;
            default:
                GameMessage.ShowMessage(data.result.ToString());
                break;
        }
    }

    /// <summary>
    /// On success, refreshes the name, level, power and experience of the displayed card, whichever
    /// card the rune went on.
    /// </summary>
    void OnPutonRune(NetworkPacket _msg)
    {
        S_PutonRune.data data = _msg.GetPacketData<S_PutonRune.data>();

        if (data.success)
        {
            RefreshCardInfo();
        }
    }

    /// <summary>
    /// Only an OK for the displayed card starts the quality-up effect; max-level and other failures
    /// show a message by key.
    /// </summary>
    void OnCardQualityUpWithRune(NetworkPacket _msg)
    {
        S_CardQualityUpWithRune.data data = _msg.GetPacketData<S_CardQualityUpWithRune.data>();

        switch (data.result)
        {
            case QualityUpResult.QualityUpResult_OK:
                if (currentCard.sId == data.sId)
                {
                    OnCardQualityLevelUp(data);
                }
                break;
            case QualityUpResult.QualityUpResult_OutOfMaxLevel:
                GameMessage.ShowMessage("QualityUpMax");
                break;
            default:
                GameMessage.ShowMessage("QualityUpFail");
                break;
        }

    }
    /// <summary>
    /// After the typed handler runs, the displayed card's list cell is redrawn and selected again,
    /// whatever the result.
    /// </summary>
    void OnCardAwake(NetworkPacket _msg)
    {
        S_CardAwaken.data data = _msg.GetPacketData<S_CardAwaken.data>();
        OnCardAwake(data);
        cardListView.RefreshCardView(currentCard);
        cardListView.ClickItem(currentCard);
    }

    /// <summary>
    /// Rebuilds the whole list, since a deleted card changes its length.
    /// </summary>
    void OnDeleteCard(NetworkPacket _msg)
    {
        cardListView.RefreshListView();
    }
    void OnUpdateCardRuneList(NetworkPacket _msg)
    {
        RefreshRuneInfo();
    }
    void OnPlayerSkillPointChange(NetworkPacket _msg)
    {
        RefreshSkillPointTip();
    }

    void OnQuerySpecialMoneyRefreshInfo(NetworkPacket _msg)
    {
        RefreshSkillPointTip();
    }

    /// <summary>
    /// Only the skill cost colour depends on currency here.
    /// </summary>
    void OnCurrencyChange(NetworkPacket _packet)
    {
        RefreshUpgradeSpendTextColor();
    }

    void OnBuyGridLimit(NetworkPacket _packet)
    {
        cardAmount.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
    }

    /// <summary>
    /// Item counts feed flags and costs on many views, so the tab is redrawn along with every
    /// visible list cell from FirstItemIndex up to, not including, LastItemIndex.
    /// </summary>
    void OnUpdateItemCout(object[] _objs)
    {
        RefreshWnd_IgnoreModel();
        for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; i++)
        {
            cardListView.RefreshCardView(cardListView.wrapData[i]);
        }
    }

    /// <summary>
    /// Lighting a star-language skill changes only the hero flag and the star section, so just
    /// those two refresh.
    /// </summary>
    void OnCardLightenSkill(object[] _objs)
    {
        RefreshHeroFlag();
        RefreshUpgradeStarInfo();
    }

    void OnUpgradeGuardianInfo(object[] _objs)
    {
        RefreshGuardianTip();
    }
    #endregion

    #region 英雄界面
    #region 星级
    UILabelEx cardName;
    UISprite sptCardName;
    UILabelEx cardLevel;
    UILabelEx cardPower;
    UILabelEx lblExp;
    UIButtonEx buttonQuality;
    UIButtonEx btnPreView;
    UIButtonEx buttonUpgrade;
    UIEventTrigger fateEvent;
    UILabelEx fateState;
    /// <summary>
    /// Five rune slots; RefreshRuneInfo pairs slot i with currentCard.equipRuneId[i] and shows it
    /// as rune i + 1.
    /// </summary>
    RuneEquipGroup[] runeEquipList = new RuneEquipGroup[5];
    NextRuneItemGroup[] nextRuneList = new NextRuneItemGroup[5];
    UILabel lblNextRuneName;
    UIPanel runePanel;
    /// <summary>
    /// The two star arrays are sized from MaxCardStarLevel when the window object is built;
    /// RefreshCardStars indexes maxStar up to the card's max star.
    /// </summary>
    GameObject[] currentStar = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
    GameObject[] maxStar = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
    SpendItemGroup spendItem = new SpendItemGroup();
    SpendItemGroup spendCard = new SpendItemGroup();
    List<CardInfo> spendData = new List<CardInfo>();
    UILabelEx spendGold;
    /// <summary>
    /// The label's colour from the prefab, restored when gold is enough after it was turned red.
    /// </summary>
    Color initColor;
    UIButton buttonUpStar;
    UIButton buttonGoAwake;
    GameObject maxStarTip;
    GameObject containerStarInfo;

    List<UIFateGroup> fateList = new List<UIFateGroup>();             //命运格子
    UIGrid starGrid;
    UITable fateTable;
    UIPanel fatePanel;

    UILabelEx starLanguageLvl;            //0/9
    UISprite starLanguageTip;             //升级提示
    UIButtonEx btnStarLanguage;        //按钮
    UISprite starLangeLock;            //未解锁

    UIButtonEx btnGuardian;             // 打开守护界面的按钮
    UISprite sptGuardianTip;
    UISprite sptGuardianLock;           //守护界面未解锁标识


    /// <summary>
    /// Binds the hero tab. Most paths are under _parent, but the fate table and panel, the
    /// next-quality rune preview and its name label come from uiPrefab. Rune and preview groups are
    /// created once and rebound on every call; the star language lock and the guardian tip start
    /// visible until the first refresh.
    /// </summary>
    protected void InitHeroTab(GameObject _parent)
    {
        cardName = _parent.GetChildControl<UILabelEx>("Lbl_CardName");
        sptCardName = _parent.GetChildControl<UISprite>("Lbl_CardName/Spt_Quality");
        cardLevel = _parent.GetChildControl<UILabelEx>("Lbl_CardLevel");
        cardPower = _parent.GetChildControl<UILabelEx>("Lbl_CardPower");
        lblExp = _parent.GetChildControl<UILabelEx>("Lbl_CardExp");
        buttonQuality = _parent.GetChildControl<UIButtonEx>("Btn_QualityUp");
        EventDelegate.Set(buttonQuality.onClick, GotoQualityUp);
        btnPreView = _parent.GetChildControl<UIButtonEx>("Btn_PreView");
        buttonUpgrade = _parent.GetChildControl<UIButtonEx>("Btn_LevelUp");
        EventDelegate.Set(buttonUpgrade.onClick, GotoUpgrade);

        fateList.Clear();

        fateTable = uiPrefab.GetChildControl<UITable>("Container_Fate/UISv_Fate/Panel/UIGrid");
        fatePanel = uiPrefab.GetChildControl<UIPanel>("Container_Fate/UISv_Fate/Panel");

        for (int i = 0; i < runeEquipList.Length; i++)
        {
            if (runeEquipList[i] == null)
            {
                runeEquipList[i] = new RuneEquipGroup();
            }
            runeEquipList[i].InitGroup(_parent.GetChildControl<Transform>(string.Format("Container_Rune/Rune{0}", i + 1)).gameObject);
        }


        for (int i = 0; i < nextRuneList.Length; i++)
        {
            if (nextRuneList[i] == null)
            {
                nextRuneList[i] = new NextRuneItemGroup();
            }
            nextRuneList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("Container_RuneView/Container_Rune/Rune{0}", i + 1)).gameObject);
        }

        runePanel = _parent.GetChildControl<UIPanel>("Container_Rune");

        for (int i = 0; i < currentStar.Length; i++)
        {
            // Each slot pairs an outer sprite for the card's max star with an inner same-named
            // child for a reached star: i = 0 looks up ".../Spt_Star1/Spt_Star1" for currentStar
            // and ".../Spt_Star1" for maxStar.
            string pName = string.Format("Container_Evolve/StarList/Grid_StarBg/Spt_Star{0}/Spt_Star{0}", (i + 1));
            currentStar[i] = _parent.GetChildControl<Transform>(pName).gameObject;
            pName = string.Format("Container_Evolve/StarList/Grid_StarBg/Spt_Star{0}", (i + 1));
            maxStar[i] = _parent.GetChildControl<Transform>(pName).gameObject;
        }

        starGrid = _parent.GetChildControl<UIGrid>("Container_Evolve/StarList/Grid_StarBg");

        spendItem.InitGroup(_parent.GetChildControl<Transform>("Container_Evolve/Spt_MaterialOne").gameObject);
        spendCard.InitGroup(_parent.GetChildControl<Transform>("Container_Evolve/Spt_MaterialTwo").gameObject);
        spendGold = _parent.GetChildControl<UILabelEx>("Container_Evolve/Lbl_SpendGold");
        initColor = spendGold.color;
        buttonUpStar = _parent.GetChildControl<UIButton>("Container_Evolve/Btn_Upgrade");
        EventDelegate.Set(buttonUpStar.onClick, ConfirmUpStar);
        buttonGoAwake = _parent.GetChildControl<UIButton>("Btn_GoAwake");
        // Switching to the Break tab is done by turning its toggle on, so its ChangeTab does the
        // refresh.
        EventDelegate.Set(buttonGoAwake.onClick, () =>
        {
            toggleList[CardDetailType.Break].toggle.value = true;
        });
        maxStarTip = _parent.GetChildControl<Transform>("Lbl_MaxStar").gameObject;
        containerStarInfo = _parent.GetChildControl<Transform>("Container_Evolve").gameObject;

        lblNextRuneName = uiPrefab.GetChildControl<UILabel>("Container_RuneView/Lbl_Quailty");

        fateState = _parent.GetChildControl<UILabelEx>("Container_Fate/Lbl_Num");

        starLanguageLvl = _parent.GetChildControl<UILabelEx>("Container_Star/Lbl_Num");
        starLanguageLvl.gameObject.SetActive(true);
        starLanguageTip = _parent.GetChildControl<UISprite>("Container_Star/Spt_Tip");
        btnStarLanguage = _parent.GetChildControl<UIButtonEx>("Container_Star/Btn_Star");
        starLangeLock = _parent.GetChildControl<UISprite>("Container_Star/Spt_Lock");
        starLangeLock.gameObject.SetActive(true);
        EventDelegate.Set(btnStarLanguage.onClick, OnOpenStarLanguage);

        btnGuardian = _parent.GetChildControl<UIButtonEx>("Container_Guardian/Btn_Go");
        sptGuardianTip = _parent.GetChildControl<UISprite>("Container_Guardian/Spt_Tip");
        sptGuardianLock = _parent.GetChildControl<UISprite>("Container_Guardian/Spt_Lock");
        sptGuardianTip.gameObject.SetActive(true);
        EventDelegate.Set(btnGuardian.onClick, OnClickBtnGuardian);
    }

    protected void GotoUpgrade()
    {
        DefaultOpen.OpenUpgradeWindow(UpgradeType.Upgrade_Card, currentCard.sId);
    }

    /// <summary>
    /// Only sends the quality-up request when the card qualifies; the reply arrives at
    /// OnCardQualityUpWithRune.
    /// </summary>
    protected void GotoQualityUp()
    {
        if (currentCard.IsCanQualityUp(true))
        {
            PluginSingleton<ItemMgr>.Instance.Send_CardQualityUpWithRune(currentCard.sId);
        }
    }

    /// <summary>
    /// Fate, star, rune and card info refresh in turn; the rune refresh may slide the card view
    /// back when no next-quality preview exists.
    /// </summary>
    protected void RefreshHeroTab()
    {
        RefreshFateInfo();
        RefreshUpgradeStarInfo();
        RefreshRuneInfo();
        RefreshCardInfo();
        RefreshGuardianTip();
    }

    void RefreshName()
    {
        // The name is the quality colour code, the card name and the quality suffix from
        // GetCardQualityName; an awakened card shows the awaken icon instead of the quality icon.
        cardName.text = PluginSingleton<GeneralDefine>.Instance.GetCardQualityColor(currentCard.quality) +
            currentCard.cardData.GetName() + GetCardQualityName(currentCard.quality);
        RefIcon.SetSprite(sptCardName, currentCard.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(currentCard.quality));
    }
    /// <summary>
    /// 获取品质对应的名称后缀
    /// </summary>
    /// <param name="_quality"></param>
    /// <returns></returns>
    public string GetCardQualityName(int _quality = 1)
    {
        // Maps a quality level to a name suffix by casting it straight to CardQuality_NewType, so
        // the result follows that enum's values. With cardQualityName on, String1 to String14 give
        // "+1" to "+14"; any other value gives an empty string.
        string name = string.Empty;
        CardQuality_NewType qt = (CardQuality_NewType)_quality;
        if (PluginSingleton<VersionMgr>.Instance.cardQualityName)
        {
            switch (qt)
            {
                case CardQuality_NewType.CardQuality_String1:
                    name = "+1";
                    break;
                case CardQuality_NewType.CardQuality_String2:
                    name = "+2";
                    break;
                case CardQuality_NewType.CardQuality_String3:
                    name = "+3";
                    break;
                case CardQuality_NewType.CardQuality_String4:
                    name = "+4";
                    break;
                case CardQuality_NewType.CardQuality_String5:
                    name = "+5";
                    break;
                case CardQuality_NewType.CardQuality_String6:
                    name = "+6";
                    break;
                case CardQuality_NewType.CardQuality_String7:
                    name = "+7";
                    break;
                case CardQuality_NewType.CardQuality_String8:
                    name = "+8";
                    break;
                case CardQuality_NewType.CardQuality_String9:
                    name = "+9";
                    break;
                case CardQuality_NewType.CardQuality_String10:
                    name = "+10";
                    break;
                case CardQuality_NewType.CardQuality_String11:
                    name = "+11";
                    break;
                case CardQuality_NewType.CardQuality_String12:
                    name = "+12";
                    break;
                case CardQuality_NewType.CardQuality_String13:
                    name = "+13";
                    break;
                case CardQuality_NewType.CardQuality_String14:
                    name = "+14";
                    break;
                default:
                    break;
            }

        }
        else
        {
            // With cardQualityName off, the suffix restarts in groups: String1, 3, 6 and 10 give
            // "+1", String4, 7 and 11 "+2", String8 and 12 "+3", String13 "+4" and String14 "+5",
            // while String2, 5 and 9 and other values get no suffix. Example: String7 gives "+7"
            // with the flag on and "+2" with it off.
            switch (qt)
            {
                case CardQuality_NewType.CardQuality_String1:
                case CardQuality_NewType.CardQuality_String3:
                case CardQuality_NewType.CardQuality_String6:
                case CardQuality_NewType.CardQuality_String10:
                    name = "+1";
                    break;
                case CardQuality_NewType.CardQuality_String4:
                case CardQuality_NewType.CardQuality_String7:
                case CardQuality_NewType.CardQuality_String11:
                    name = "+2";
                    break;
                case CardQuality_NewType.CardQuality_String8:
                case CardQuality_NewType.CardQuality_String12:
                    name = "+3";
                    break;
                case CardQuality_NewType.CardQuality_String13:
                    name = "+4";
                    break;
                case CardQuality_NewType.CardQuality_String14:
                    name = "+5";
                    break;
                default:
                    break;
            }
        }

        return name;
    }

    protected void RefreshCardInfo()
    {
        RefreshName();
        cardLevel.text = currentCard.level.ToString();
        cardPower.text = currentCard.GetCardPower(TeamType.Normal).ToString();
        // Shows experience as current/needed for the card's level.
        lblExp.text = currentCard.exp + "/" + RefCardExp.GetUpgradeExp(currentCard.level);
    }

    /// <summary>
    /// 显示缘分信息
    /// </summary>
    protected void RefreshFateInfo()
    {
        // For each fate ID of the card, builds a FateData from the card, its equipment and the
        // normal team, counts the open ones and fills a pooled UIFateGroup. Rows are created from
        // the fate prefab when the pool is short, and surplus rows are given null. Example: 3 fate
        // IDs with 2 open give "2/3".
        List<EquipInfo> equipList = PluginSingleton<ItemMgr>.Instance.GetHeroEquip(currentCard.sId);
        int count = currentCard.cardData.FateID.Count;
        int activedCount = 0;
        for (int i = 0; i < count; i++)
        {
            CardTeamData team = PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.Normal);
            FateData fateData = new FateData(currentCard.cardData.FateID[i], currentCard.sId, equipList, team);

            if (fateData.fateOpen)
            {
                activedCount++;
            }
            if (i >= fateList.Count)
            {
                UIFateGroup newGroup = new UIFateGroup();
                newGroup.InitGroup(NGUITools.AddChild(fateTable.gameObject, PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("FateTemp.prefab")));
                fateList.Add(newGroup);
            }
            fateList[i].SetGroupValue(fateData);
        }

        for (int i = count; i < fateList.Count; i++)
        {
            fateList[i].SetGroupValue(null);
        }

        fateTable.repositionNow = true;

        fateState.text = string.Format("{0}/{1}", activedCount, count);
    }

    /// <summary>
    /// StarLevel[1] is used as the card's max star and StarLevel[0] as the key for star-up costs.
    /// At max, the evolve container and star button are replaced by the max tip and the go-awake
    /// button; below max, stars and costs are redrawn. The star language section follows.
    /// </summary>
    protected void RefreshUpgradeStarInfo()
    {
        if (currentCard == null)
        {
            return;
        }
        int cardMaxStarLevel = currentCard.cardData.StarLevel[1];
        int cardCurStarLevel = currentCard.starLevel;



        maxStarTip.SetActive(cardCurStarLevel >= cardMaxStarLevel);
        containerStarInfo.SetActive(cardCurStarLevel < cardMaxStarLevel);
        buttonUpStar.gameObject.SetActive(cardCurStarLevel < cardMaxStarLevel);
        buttonGoAwake.gameObject.SetActive(cardCurStarLevel >= cardMaxStarLevel);

        // The go-awake button's label key depends on whether the card is already awakened.
        buttonGoAwake.gameObject.GetChildControl<UILabelEx>("Lbl_Upgrade").text = currentCard.cardData.IsAwaken ? "$Win_CardDetail_BreakThrough" : "$Win_CardDetail_WakeUp";

        if (cardCurStarLevel < cardMaxStarLevel)
        {
            RefreshCardStars();
            RefreshCostCardInfo();
        }

        // The guide circle marks the star button only while a star up is possible; otherwise a
        // running one is stopped.
        if (currentCard.IsCanStarUp(false))
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonUpStar.gameObject);
        }
        else
        {
            UIWidgetEffect.StopEffect(buttonUpStar.gameObject);
        }

        // The star language count and tip show only once CheckOpenStarLanguage passes; before that
        // the lock sprite shows instead.
        if (currentCard.CheckOpenStarLanguage())
        {
            RefStarLangUpgrade upgrade = RefStarLangUpgrade.GetRef(currentCard.cardData, currentCard.starLangInfo.starLangLevel);
            // A missing upgrade row returns early and leaves the star language widgets as they
            // were.
            if (upgrade == null)
            {
                return;
            }
            // The shown level counts a level only once its value has reached AddLimit: level 3
            // with value equal to AddLimit shows "3/max", with value below shows "2/max".
            int lvshow = currentCard.starLangInfo.starLangValue == upgrade.AddLimit ? currentCard.starLangInfo.starLangLevel : currentCard.starLangInfo.starLangLevel - 1;
            starLanguageLvl.text = string.Format("{0}/{1}", lvshow, currentCard.starLangInfo.maxStarLangLvl);
            starLanguageLvl.gameObject.SetActive(true);
            starLanguageTip.gameObject.SetActive(currentCard.starLangInfo.CheckCanUpgradeOrLighten());
            starLangeLock.gameObject.SetActive(false);
        }
        else
        {
            starLanguageTip.gameObject.SetActive(false);
            starLanguageLvl.gameObject.SetActive(false);
            starLangeLock.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the star rows only while below max. Example: star 3, max 6, arrays of 7: currentStar
    /// 0 to 2 on and 3 to 6 off, maxStar 0 to 5 on and 6 off. The grid is re-laid out in every
    /// case.
    /// </summary>
    protected void RefreshCardStars()
    {
        if (currentCard == null)
        {
            return;
        }
        int cardMaxStarLevel = currentCard.cardData.StarLevel[1];
        int cardCurStarLevel = currentCard.starLevel;
        if (cardCurStarLevel < cardMaxStarLevel)
        {
            for (int i = 0; i < currentCard.starLevel; i++)
            {
                currentStar[i].SetActive(true);
            }
            for (int i = currentCard.starLevel; i < currentStar.Length; i++)
            {
                currentStar[i].SetActive(false);
            }

            for (int i = 0; i < cardMaxStarLevel; i++)
            {
                maxStar[i].SetActive(true);
            }
            for (int i = cardMaxStarLevel; i < maxStar.Length; i++)
            {
                maxStar[i].SetActive(false);
            }
        }

        starGrid.repositionNow = true;
    }

    protected void RefreshGuardianTip()
    {
        // 守护界面总按钮屏蔽判断
        sptGuardianLock.gameObject.SetActive(!PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.GuardianList));
        // The tip needs both a free guardian and no guardian already assigned to the displayed
        // card.
        sptGuardianTip.gameObject.SetActive(PluginSingleton<GuardianMgr>.Instance.IsGuardianFree() &&
            PluginSingleton<GuardianMgr>.Instance.GetGuardianInfoByCardSid(currentCard.sId) == null); //免费且当前英雄没有守护灵在出战
    }
    /// <summary>
    /// Fills the star-up costs and stores in spendData the cards ConfirmUpStar will consume, so it
    /// must run for the current card before the star button is pressed. Gold is coloured by
    /// affordability; the item cost shows only the first entry of UseItemList that has a RefItem
    /// row.
    /// </summary>
    void RefreshCostCardInfo()
    {
        if (currentCard == null)
        {
            return;
        }
        RefStarLvlUpInfo upInfo = RefStarLvlUpInfo.GetUpgradeInfo(currentCard.cardData.StarLevel[0], currentCard.starLevel);

        spendGold.text = upInfo.GoldExpense.ToString();
        spendGold.color = ItemMgr.CheckItemCount(PrizeType.Gold, upInfo.GoldExpense,0,false) ? initColor : Color.red;

        // cardSID holds the card data ID, the ID used for the card cost display.
        int cardSID = currentCard.cardData.ID;
        for (int i = 0; i < upInfo.UseItemList.Count; i++)
        {
            RefItem refItem = RefItem.GetRefItem(upInfo.UseItemList[i]);
            if (refItem == null)
            {
                continue;
            }
            spendItem.SetSpendGroupValue(PrizeType.Item, refItem.ID, PluginSingleton<ItemMgr>.Instance.GetItemCount(refItem.ID), upInfo.ItemCountList[i], 0, false);
            break;
        }

        // Cards sharing this card's data ID, minus the card itself and any that match
        // CardInfo.PredicateCard, are the ones counted and offered as material.
        spendData = PluginSingleton<CardListMgr>.Instance.GetRefIDList(currentCard.cardData.ID);
        //消耗品中，不可能是自己。
        spendData.Remove(currentCard);
        spendData.RemoveAll(CardInfo.PredicateCard);

        // When universal items exist for this star group, they are passed to the card cost display
        // as a second count with the flag set.
        int universalCount = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(currentCard.cardData.StarLevel[0]);
        if (universalCount != 0) //万能升星的卡数目不为0的话，需要优先显示 “已有XX（能量晶石）：N”。
        {
            spendCard.SetSpendGroupValue(PrizeType.Card, cardSID, spendData.Count, upInfo.CardExpense, universalCount, true); //通用卡显示在次级。
        }
        else
        {
            spendCard.SetSpendGroupValue(PrizeType.Card, cardSID, spendData.Count, upInfo.CardExpense, 0, false);
        }

    }

    /// <summary>
    /// Takes the first CardExpense cards of spendData as material. With enough cards the request
    /// goes out at once; otherwise a prompt asks to cover the shortfall with universal items.
    /// Example: CardExpense 3 and 1 matching card send 1 sid after the player accepts a prompt for
    /// 2 universal items.
    /// </summary>
    protected void ConfirmUpStar()
    {
        if (currentCard.IsCanStarUp(true))
        {
            List<long> sidList = new List<long>();

            RefStarLvlUpInfo upInfo = RefStarLvlUpInfo.GetUpgradeInfo(currentCard.cardData.StarLevel[0], currentCard.starLevel);
            for (int i = 0; i < upInfo.CardExpense; i++)
            {
                if (spendData.Count > i)
                {
                    sidList.Add(spendData[i].sId);
                }
            }
            if (spendData.Count >= upInfo.CardExpense)
            {
                PluginSingleton<CardListMgr>.Instance.Send_CardStarLevelUp(currentCard.sId, sidList);
            }
            else
            {
                int count = upInfo.CardExpense - spendData.Count;
                string name = PluginSingleton<ItemMgr>.Instance.GetUniversalName(currentCard.cardData.StarLevel[0]);
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                    GameMessage.GetLang("ConsumeUniversal", count, name),
                    GameMessage.GetLang("Cancel"),
                    GameMessage.GetLang("OK"),
                    UnityEngineExtends.DoNothing,
                    () =>
                    {
                        PluginSingleton<CardListMgr>.Instance.Send_CardStarLevelUp(currentCard.sId, sidList);
                    }
                );
            }

        }
    }

    /// <summary>
    /// Two gates with their own notices: the card data must allow the star-8 break, and the card
    /// must pass CheckOpenStarLanguage; only then does the star window open for the card.
    /// </summary>
    void OnOpenStarLanguage()
    {
        if (currentCard == null)
        {
            return;
        }

        if (!currentCard.cardData.Star8Break)
        {
            GameMessage.ShowSystemNoticeEx("HeroUnOpen8Star", MessageWindowType.MWT_YELLOW);
            return;
        }

        if (!currentCard.CheckOpenStarLanguage())
        {
            GameMessage.ShowSystemNoticeEx("StarLangOpenCondition", MessageWindowType.MWT_YELLOW);
            return;
        }

        BaseWindowWrapper<MaxStarWindow>.instance.OpenWindow(currentCard);
    }

    /// <summary>
    /// 打开守护选择界面
    /// </summary>
    void OnClickBtnGuardian()
    {
        // Does nothing while locked; RefreshGuardianTip shows the lock sprite in that case.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.GuardianList))
        {
            return;
        }
        BaseWindowWrapper<GuardianSelectWindow>.instance.OnOpenSelectWindow(currentCard.sId);
    }

    void RefreshRuneInfo()
    {
        for (int i = 0; i < runeEquipList.Length; i++)
        {
            RuneEquipGroup equip = runeEquipList[i];
            int equipRuneId = currentCard.equipRuneId[i];
            // An empty slot (ID 0) shows the rune the card needs for its current quality; a filled
            // slot shows the equipped rune.
            if (equipRuneId == 0)
            {
                equipRuneId = currentCard.cardData.GetNeedRuneId(currentCard.quality, i);
                equip.SetData(PluginSingleton<ItemMgr>.Instance.GetRuneInfo(equipRuneId), currentCard, i + 1);
            }
            else
            {
                equip.SetEquipData(equipRuneId, currentCard, i + 1);
            }
        }

        // Guide circle on the quality button when a quality up is possible below max quality; the
        // NPC prompt shows only while guide 2301 is not recorded.
        if (currentCard.IsCanQualityUp(false) && currentCard.quality != PluginSingleton<GeneralDefine>.Instance.MaxQuality)
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonQuality.gameObject);
            if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(2301))//限制功能时只弹出一次
            {
                BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("NPC_133101"); //NPC提示：进阶玩法超级重要！
            }


        }

        BeginRuneEffect();

        buttonQuality.gameObject.SetActive(currentCard.IsCanQualityUp(false));
        btnPreView.gameObject.SetActive(!currentCard.IsCanQualityUp(false));
        // The preview needs an entry for the next quality: quality 4 with a list of 5 entries
        // enables it, with 4 entries disables it.
        btnPreView.isEnabled = currentCard.cardData.QualityUpRuneList.Count >= (currentCard.quality + 1);

        if (!btnPreView.isEnabled)
        {
            lblNextRuneName.text = string.Empty;
            for (int i = 0; i < nextRuneList.Length; i++)
            {
                NextRuneItemGroup group = nextRuneList[i];
                group.parent.gameObject.SetActive(false);
            }

            // With no next quality to preview, the preview is cleared and the card view slides
            // back in before returning.
            ToggleCardView(true);
            return;
        }

        // The next-quality preview shows the name as it would read one quality higher and the five
        // runes that quality needs.
        lblNextRuneName.text = PluginSingleton<GeneralDefine>.Instance.GetCardQualityColor(currentCard.quality + 1) +
            currentCard.cardData.GetName() + GetCardQualityName(currentCard.quality + 1);
        for (int i = 0; i < nextRuneList.Length; i++)
        {
            NextRuneItemGroup nextQualityItem = nextRuneList[i];

            int nextRuneId = currentCard.cardData.GetNeedRuneId(currentCard.quality + 1, i);
            nextQualityItem.SetData(new RewardStruct(PrizeType.PrizeType_RuneMess, nextRuneId, 1), currentCard);
        }
    }

    /// <summary>
    /// Plays the rune effect on every slot whose toggle is on, and mutes the audio of all but the
    /// first, so several lit slots make one sound.
    /// </summary>
    void BeginRuneEffect()
    {
        bool bg = false;
        for (int i = 0; i < runeEquipList.Length; i++)
        {
            if (runeEquipList[i].tgeBall.value)
            {
                UIWidgetEffect eft = UIWidgetEffect.BeginEffect(this, "UI_SetStone_1", runeEquipList[i].tgeBall.gameObject, false);
                if (bg)
                {
                    AudioSource au = eft.GetComponentInChildrenFast<AudioSource>();
                    if (au != null)
                    {
                        au.mute = true;
                    }
                }
                bg = true;
            }
            else
            {
                UIWidgetEffect.StopEffect(runeEquipList[i].tgeBall.gameObject);
            }
        }
    }
    /// <summary>
    /// Last step of the star-up chain. The target is the avatar star at index starLevel - 1, the
    /// star just gained: star level 4 uses spriteAvatarStar[3]. After the shade is lifted, the fire
    /// effect plays, the star, card, list and preview refresh, and the success window opens.
    /// </summary>
    void OnStarLevelUpEffectMoveEnd()
    {
        GameObject target = BaseWindowWrapper<CardDetailWindow>.instance.cardAvatar.spriteAvatarStar[currentCard.starLevel - 1].gameObject;
        //特效结束前禁止操作
        UIEffectControl.Instance.ShadeNGUI(false);
        float wait = RefGeneral.GetFloatValue("UpgradeStarEffect_FlashTime", 0.5f);
        UINormalEffect.BeginEffect(this, UpgradeStarFireEffectName, target, 0, wait);
        //恢复刷新！
        RefreshUpgradeStarInfo();
        //刷新星级和属性
        RefreshCardInfo();
        cardListView.RefreshListView();
        RefreshViewCard();

        BaseWindowWrapper<StarUpSuccessWindow>.instance.CardStarUpSuccess(currentCard);
    }
    /// <summary>
    /// Flies the moving effect to the new star's world position over the configured fly time, then
    /// calls OnStarLevelUpEffectMoveEnd.
    /// </summary>
    void OnStarLevelUpCombineEffectEnd()
    {
        Vector3 t = BaseWindowWrapper<CardDetailWindow>.instance.cardAvatar.spriteAvatarStar[currentCard.starLevel - 1].transform.position;
        SoundManager.instance.PlaySound(UpgradeStarMoveEffectName, 0);
        UIEffectControl.Instance.PlayMovingEffect(UpgradeStarMoveEffectName, RefGeneral.GetFloatValue("UpgradeStarEffect_FlyTime", 0.4f), OnStarLevelUpEffectMoveEnd, t);
    }
    /// <summary>
    /// First step of the star-up chain: the card view snaps back, input is shaded, and the combine
    /// effect plays over the whole window for the configured time (2.2 s by default); its finish
    /// starts the flight. Only OK starts the chain.
    /// </summary>
    void OnStarLevelUp(S_CardStarLevelUp.data _data)
    {
        switch (_data.result)
        {
            case StarLevelUpResult.StarLevelUpResult_OK:
                ToggleCardView(false);
                //锁定界面，表演升星的特效
                float stime = RefGeneral.GetFloatValue("UpgradeStarEffect_TransTime", 2.2f);
                UIEffectControl.Instance.ShadeNGUI(true);
                UINormalEffect eft = UINormalEffect.BeginEffect(this, UpgradeStarCombineEffectName, uiPrefab, 0, stime);
                eft.ForceBringToFront(9);//升星时，保证一直显示在最前面
                EventDelegate.Add(eft.OnFinished, OnStarLevelUpCombineEffectEnd);
                break;
            default: break;
        }

    }

    /// <summary>
    /// While guide 2301 is not recorded and a skill can level, the Skill tab icon gets a guide
    /// circle unless that tab is open. Otherwise, if the Skill tab is open with an upgradable
    /// skill, messages point the guide at that skill's slot, and the tab circle is stopped.
    /// </summary>
    public void CheckGuideSkill()
    {
        int index = currentCard.SkillCanUpIndex();
        if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(2301) && index != -1 && togViewType != CardDetailType.Skill)
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", toggleList[CardDetailType.Skill].parent); //菜单图标的箭头提示。
        }
        else
        {
            if (togViewType == CardDetailType.Skill && index != -1)
            {
                WinMsg.SendMsg(WinMsgType.UpgradeSkill, 0); //激活技能介绍窗口里，当前选中的技能图标上的箭头。
                WinMsg.SendMsg(WinMsgType.GuideSkillTarget, skillList[index].parent);
            }
            UIWidgetEffect.StopEffect(toggleList[CardDetailType.Skill].parent);
        }
    }

    /// <summary>
    /// Reacts only when the message carries guide ID 2301, marking the upgrade button;
    /// CheckGuideSkill's message with 0 leaves it alone.
    /// </summary>
    void OnGuideUpgradeSkill(object[] _objs)
    {
        int bid = (int)_objs[0];
        if (bid == 2301)//限制功能的时候只弹出一次
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", upgradeSkill.gameObject);
        }
    }


    /// <summary>
    /// Shades input, swaps the guide circle for a 3 s effect on the quality button and redraws the
    /// runes at once; OpenQualityUpSuccessWindow runs when the effect finishes.
    /// </summary>
    void OnCardQualityLevelUp(S_CardQualityUpWithRune.data _data)
    {
        switch (_data.result)
        {
            case QualityUpResult.QualityUpResult_OK:

                UIEffectControl.Instance.ShadeNGUI(true);
                UIWidgetEffect.StopEffect(buttonQuality.gameObject);
                UINormalEffect eft = UINormalEffect.BeginEffect(this, "UI_SetStone_2", buttonQuality.gameObject, 0, 3);
                RefreshRuneInfo();
                EventDelegate.Add(eft.OnFinished, OpenQualityUpSuccessWindow);

                break;

        }
    }

    /// <summary>
    /// Ends the quality-up sequence: lifts the shade, redraws skills, the list cell and selection,
    /// then opens the success window and gives it the card.
    /// </summary>
    void OpenQualityUpSuccessWindow()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        RefreshSkillInfo();
        cardListView.RefreshCardView(currentCard);
        cardListView.ClickItem(currentCard);
        BaseWindowWrapper<QualityUpSuccessWindow>.Open();
        BaseWindowWrapper<QualityUpSuccessWindow>.instance.SetData(currentCard);
    }
    #endregion
    #endregion

    #region 技能

    /// <summary>
    /// Binds the skill tab. The active and combo skill objects get a UIEventTrigger if missing so
    /// press shows a tooltip and release hides it; the four passive slots are Tge_Skill0 to
    /// Tge_Skill3.
    /// </summary>
    protected void InitSkillTab(GameObject _parent)
    {
        activeIcon = _parent.GetChildControl<UISprite>("ActiveSkill/Spt_Skill");
        btnActiveSkill = _parent.GetChildControl<Transform>("ActiveSkill").gameObject.AddMissingComponent<UIEventTrigger>();
        activeName = _parent.GetChildControl<UILabelEx>("ActiveSkill/Lbl_SkillName");
        leaderDesc = _parent.GetChildControl<UILabelEx>("Tge_SkillLeder/Lbl_Content");
        complexParent = _parent.GetChildControl<Transform>("ComboSkill").gameObject;
        complexIcon = _parent.GetChildControl<UISprite>("ComboSkill/Spt_Skill");
        complexName = _parent.GetChildControl<UILabelEx>("ComboSkill/Lbl_SkillName");
        btnComplexSkill = _parent.GetChildControl<Transform>("ComboSkill").gameObject.AddMissingComponent<UIEventTrigger>();

        for (int i = 0; i < skillList.Length; i++)
        {
            if (skillList[i] == null)
            {
                skillList[i] = new UIToggleSkillGroup();
            }
            skillList[i].InitGroup(_parent.GetChildControl<Transform>("Tge_Skill" + i).gameObject);
        }

        skillSelect = _parent.GetChildControl<Transform>("Spt_Select").gameObject;
        upgradeSkill = _parent.GetChildControl<UIButton>("Container_Skill/Btn_Upgrade");
        EventDelegate.Set(upgradeSkill.onClick, UpgradeSkill);
        upgradeSpend = _parent.GetChildControl<UILabelEx>("Container_Skill/Btn_Upgrade/Lbl_Gold");
        skillName = _parent.GetChildControl<UILabelEx>("Container_Skill/Lbl_SkillName");
        skillLevel = _parent.GetChildControl<UILabelEx>("Container_Skill/Lbl_SkillLevel");
        skillIntro = _parent.GetChildControl<UILabelEx>("Container_Skill/Lbl_SkillInfo");
        currentDesc = _parent.GetChildControl<UILabelEx>("Container_Skill/Lbl_SkillCurrentEffect");
        skillPoint = _parent.GetChildControl<UILabelEx>("Container_Skill/Lbl_SkillPoint");

        EventDelegate.Set(btnActiveSkill.onPress, OnPressActiveSkill);
        EventDelegate.Set(btnActiveSkill.onRelease, OnReleaseActiveSkill);
        EventDelegate.Set(btnComplexSkill.onPress, OnPressComplexSkill);
        EventDelegate.Set(btnComplexSkill.onRelease, OnReleaseComplexSkill);
    }

    UISprite activeIcon;
    UIEventTrigger btnActiveSkill;
    UILabelEx activeName, leaderDesc;
    GameObject complexParent;
    UISprite complexIcon;
    UILabelEx complexName;
    UIEventTrigger btnComplexSkill;

    /// <summary>
    /// Four passive skill slots, filled by RefreshSkillInfo in the order of PassiveSkillID.
    /// </summary>
    UIToggleSkillGroup[] skillList = new UIToggleSkillGroup[4];
    /// <summary>
    /// Index of the passive slot shown in the detail pane; ViewSkillDetail sets it and
    /// RefreshSkillInfo replays that slot's click.
    /// </summary>
    int viewSkillIndex = 0;
    GameObject skillSelect;
    UIButton upgradeSkill;
    UILabelEx skillName, skillLevel, skillIntro, currentDesc;
    UILabelEx skillPoint;
    /// <summary>
    /// Tooltip with the rage cost and the introduction at the card's active skill level; no tooltip
    /// when the skill row is missing.
    /// </summary>
    void OnPressActiveSkill()
    {
        RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.ActiveSkillID);
        if (skillInfo == null)
        {
            return;
        }
        Singleton<ItemToolTips>.Instance.ShowItemTips(btnActiveSkill.gameObject,
            UIWidget.Pivot.Bottom,
            skillInfo.IconId, skillInfo.GetSkillName(),
            GameMessage.GetLang("RageCost") + ":" + skillInfo.RageCost.ToString(),
            skillInfo.GetSkillIntroduce(currentCard.activeSkillLv));

    }
    void OnReleaseActiveSkill()
    {
        Singleton<ItemToolTips>.Instance.HideToolTips();
    }
    /// <summary>
    /// A major card uses its own combo skill; any other card uses that of the first card in
    /// ConvergenceHeroID. With no source or a skill ID of 0 nothing shows. The text uses the active
    /// skill level only for a major card, level 1 otherwise, plus the card's convergence
    /// description.
    /// </summary>
    void OnPressComplexSkill()
    {
        int convegranceId = 0;
        RefCard convergerCard = null;
        if (currentCard.cardData.major)
        {
            convergerCard = currentCard.cardData;
        }
        else if (currentCard.cardData.ConvergenceHeroID.Count > 0)
        {
            convergerCard = RefCard.GetCardData(currentCard.cardData.ConvergenceHeroID[0]);
        }
        if (convergerCard != null)
        {
            convegranceId = convergerCard.GetConvergenceSkillID();
        }
        if (convegranceId == 0)
        {
            return;
        }
        RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(convegranceId);
        if (skillInfo == null)
        {
            return;
        }
        Singleton<ItemToolTips>.Instance.ShowItemTips(btnComplexSkill.gameObject,
           UIWidget.Pivot.Bottom,
           skillInfo.IconId, skillInfo.GetSkillName(),
           GameMessage.GetLang("RageCost") + ":" + skillInfo.RageCost.ToString(),
           skillInfo.GetSkillIntroduce(currentCard.cardData.major ? currentCard.activeSkillLv : 1) + currentCard.cardData.GetConvergenceSkillDesc()
           );

    }
    void OnReleaseComplexSkill()
    {
        Singleton<ItemToolTips>.Instance.HideToolTips();
    }

    /// <summary>
    /// Redraws the skill tab: active skill, leader skill at its level, the combo skill slot, then
    /// each passive slot's state, and finally the selected slot's detail pane.
    /// </summary>
    protected void RefreshSkillInfo()
    {
        RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.ActiveSkillID);
        if (skillInfo != null)
        {
            RefIcon.SetSprite(activeIcon, skillInfo.IconId);
            activeName.text = skillInfo.GetSkillName();
        }
        skillInfo = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.LeaderSkillID);
        if (skillInfo != null)
        {
            leaderDesc.text = skillInfo.GetSkillDesc(currentCard.leaderSkillLv);
        }

        // The combo slot shows only when the card lists convergence heroes; the icon and name are
        // cleared when no combo skill ID is found.
        complexParent.gameObject.SetActive(currentCard.cardData.ConvergenceHeroID.Count > 0);
        int convegranceId = 0;
        RefCard convergerCard = null;
        if (currentCard.cardData.major)
        {
            convergerCard = currentCard.cardData;
        }
        else if (currentCard.cardData.ConvergenceHeroID.Count > 0)
        {
            convergerCard = RefCard.GetCardData(currentCard.cardData.ConvergenceHeroID[0]);
        }
        if (convergerCard != null)
        {
            convegranceId = convergerCard.GetConvergenceSkillID();
        }
        if (convegranceId != 0)
        {
            skillInfo = RefSkillInfo.GetRefSkillInfo(convegranceId);
            if (skillInfo != null)
            {
                RefIcon.SetSprite(complexIcon, skillInfo.IconId);
                complexName.text = skillInfo.GetSkillName();
            }
        }
        else
        {
            RefIcon.SetSprite(complexIcon, string.Empty);
            complexName.text = string.Empty;
        }
        int activePassiveSkillCount = currentCard.GetPassiveSkillCount();
        for (int i = 0; i <= skillList.Length; i++)
        {
            if (i >= currentCard.cardData.PassiveSkillID.Count)
            {
                break;
            }
            skillInfo = RefSkillInfo.GetRefSkillInfo(currentCard.cardData.PassiveSkillID[i]);
            if (skillInfo == null)
            {
                continue;
            }
            int baselevel = currentCard.GetBaseSkillLevel(i);
            int skillAddition = currentCard.GetBreakSkillAddition(i);
            // Slots at or beyond GetPassiveSkillCount are locked; a slot can level up when its
            // base level plus its start level is below the card level: base 5, start 10, card
            // level 20 gives 15 < 20, so CanLevelUp.
            if (i >= activePassiveSkillCount)
            {
                skillList[i].SetSkillGroupValue(skillInfo, SkillState.Lock, i, baselevel, skillAddition);
                continue;
            }
            if (baselevel + CardInfo.skillStartLevel[i] < currentCard.level)
            {
                skillList[i].SetSkillGroupValue(skillInfo, SkillState.CanLevelUp, i, baselevel, skillAddition);
            }
            else
            {
                skillList[i].SetSkillGroupValue(skillInfo, SkillState.CanNotLevelUp, i, baselevel, skillAddition);
            }
        }
        // Replays the selected slot's click so ViewSkillDetail refreshes the detail pane with the
        // new data.
        EventDelegate.Execute(skillList[viewSkillIndex].groupButton.onClick);
    }

    /// <summary>
    /// Nothing is shown until the skill point refresh info exists. At or above the maximum only the
    /// count is shown; at 0 the "get one" text and the time left; otherwise the count and the time
    /// left. The time left is the refresh time minus now, in seconds, formatted by TimeUtil.
    /// </summary>
    void RefreshSkillPointTip()
    {
        if (PluginSingleton<DailyRefreshValueMgr>.Instance.skillPointRecoverRefreshInfo == null)
        {
            return;
        }
        int pointCount = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.skillPoint;
        DateTime refeshTime = PluginSingleton<DailyRefreshValueMgr>.Instance.skillPointRecoverRefreshInfo.nextRefreshTimeRemain;
        string preText = string.Format(GameMessage.GetLang("LeftTalentPoint"), pointCount);
        string remainTime = string.Format("({0})", TimeUtil.SecondsToTime_Twe(refeshTime.Subtract(DateTime.Now).TotalSeconds));

        if (pointCount >= PluginSingleton<DailyRefreshValueMgr>.Instance.Max_Skill_Point)
        {
            skillPoint.text = preText;
        }
        else if (pointCount == 0)
        {
            skillPoint.text = string.Format("{0}{1}", GameMessage.GetLang("GetOneSkillPoint"), " " + remainTime);
            if (PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
            {
                skillPoint.text = string.Format("{0} {1}", GameMessage.GetLang("GetOneSkillPoint"), remainTime);
            }
        }
        else
        {
            skillPoint.text = string.Format("{0}{1}", preText + " ", remainTime);
        }
    }

    protected void ViewSkillDetail(RefSkillInfo _skill, int _index, SkillState _state)
    {
        viewSkillIndex = _index;
        // The real level drives name, introduction and description; the slot's click handler
        // supplies skill, index and state.
        int skillLv = currentCard.GetSkillRealLevel(_index);

        skillSelect.transform.position = skillList[_index].parent.transform.position;

        upgradeSpend.text = _skill.GetUpgradeCost(currentCard.GetBaseSkillLevel(_index)).ToString();
        skillName.text = _skill.GetSkillName();
        skillLevel.text = "Lv." + skillLv;
        skillIntro.text = _skill.GetSkillIntroduce(skillLv);
        currentDesc.text = _skill.GetSkillDesc(skillLv);
        RefreshSkillFlag();
        RefreshSkillPointTip();
        RefreshUpgradeSpendTextColor();
        UIWidgetEffect.StopEffect(upgradeSkill.gameObject);
        // A locked slot hides the upgrade button; otherwise it is enabled only while the skill's
        // limit level is below the card level.
        if (_state == SkillState.Lock)
        {
            upgradeSkill.gameObject.SetActive(false);
        }
        else
        {
            upgradeSkill.gameObject.SetActive(true);
        }

        if (currentCard.GetSkillLimitLevel(_index) < currentCard.level)
        {
            upgradeSkill.isEnabled = true;
        }
        else
        {
            upgradeSkill.isEnabled = false;
        }
    }

    /// <summary>
    /// Reads the cost back from the label: empty text returns, a parse failure is logged and
    /// returns, otherwise the label turns red when gold is short and white when enough.
    /// </summary>
    public void RefreshUpgradeSpendTextColor()
    {
        if (string.IsNullOrEmpty(upgradeSpend.text))
        {
            return;
        }
        int need = 0;
        try
        {
            need = int.Parse(upgradeSpend.text);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return;
        }

        bool enough = ItemMgr.CheckItemCount(PrizeType.Gold, need ,0,false);
        if (!enough)
        {
            upgradeSpend.color = Color.red;
        }
        else
        {
            upgradeSpend.color = Color.white;
        }
    }

    /// <summary>
    /// Needs SP first (with a notice), then the limit check, then gold (with a notice). The request
    /// sends the slot as a 1-based index, so slot 0 goes out as 1, and the button is disabled until
    /// a refresh sets it again.
    /// </summary>
    void UpgradeSkill()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PrizeType_SP, PluginSingleton<GeneralDefine>.Instance.UpgradeSkillSPCost, true))
        {
            RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo((int)skillList[viewSkillIndex].sid);

            int skillLimitLv = currentCard.GetSkillLimitLevel(viewSkillIndex);

            // 技能等级已经以卡牌等级作为为大等级
            if (skillLimitLv < currentCard.level)
            {
                // The cost is that of the base level, as the label shows and the server takes; a break
                // bonus raises only the skill's effect.
                if (ItemMgr.CheckItemCount(PrizeType.Gold, skill.GetUpgradeCost(currentCard.GetBaseSkillLevel(viewSkillIndex)),0,true))
                {
                    PluginSingleton<CardListMgr>.Instance.Send_UpgradePassiveSkill(currentCard.sId, viewSkillIndex + 1);
                    upgradeSkill.isEnabled = false;
                }
            }
            else
            {
                GameMessage.ShowSystemNoticeEx("PassiveSkillMaxLev", MessageWindowType.MWT_YELLOW);
            }
        }
    }

    /// <summary>
    /// On OK, plays the upgrade effect on the selected slot, redraws the skill tab (whose
    /// ViewSkillDetail sets the button state again) and shows a notice.
    /// </summary>
    private void OnUpgradePassiveSkill(S_UpgradeCardPassiveSkillLvl.data _data)
    {
        switch (_data.res)
        {
            case GeneralErrorResult.GeneralErrorResult_OK:
                UINormalEffect.BeginEffect(this, "UI_geniuslvup", skillList[viewSkillIndex].parent, 0f, 3f);
                RefreshSkillInfo();
                GameMessage.ShowSystemNoticeEx("PassiveSkillUpgradeSucceed", MessageWindowType.MWT_YELLOW);
                break;
        }
    }


    #endregion

    #region 特效支持
    TweenPosition tweenCard;
    ViewCardGroup cardAvatar;

    UIPanel cardViewPanel;
    UIButton scaleCard;
    TweenPosition moveTween;
    TweenScale scaleTween;
    TweenEuler rotateTween;
    TweenAlpha shadeTween;
    UIEventTrigger shadeEvent;
    TweenPosition tweenFate;
    TweenPosition tweenRune;

    /// <summary>
    /// Binds the preview pane and the tweens that zoom the card: the scale button toggles the zoom
    /// and a click on the shade plays it back.
    /// </summary>
    protected void InitToggleTab()
    {

        tweenCard = uiPrefab.GetChildControl<TweenPosition>("CardViewPanel");
        cardAvatar = new ViewCardGroup();
        cardAvatar.InitGroup(uiPrefab.GetChildControl<Transform>("CardViewPanel/CardPreview").gameObject);
        cardViewPanel = uiPrefab.GetChildControl<UIPanel>("CardViewPanel");
        scaleCard = uiPrefab.GetChildControl<UIButton>("CardViewPanel/CardPreview/Btn_ScaleCard");
        moveTween = uiPrefab.GetChildControl<TweenPosition>("CardViewPanel/CardPreview");
        scaleTween = uiPrefab.GetChildControl<TweenScale>("CardViewPanel/CardPreview");
        rotateTween = uiPrefab.GetChildControl<TweenEuler>("CardViewPanel/CardPreview");
        shadeTween = uiPrefab.GetChildControl<TweenAlpha>("CardViewPanel/Spt_Shade");
        shadeEvent = shadeTween.AddMissingComponent<UIEventTrigger>();

        EventDelegate.Set(scaleCard.onClick, ToggleScaleCardView);
        EventDelegate.Set(shadeEvent.onClick, ReserveScaleCardView);


        tweenFate = uiPrefab.GetChildControl<TweenPosition>("Container_Fate");
        tweenRune = uiPrefab.GetChildControl<TweenPosition>("Container_RuneView");
    }

    protected void RefreshViewCard()
    {
        cardAvatar.SetCardGroupValue(currentCard, this);
    }

    protected void ClearCardView()
    {
        cardAvatar.SetCardGroupValue(null, this);
    }

    /// <summary>
    /// The card, fate and rune panes swap through one tween each: the chosen one plays forward and
    /// the other two in reverse. Without _smooth, tweenFactor is set to the end values so the swap
    /// shows at once. ToggleFateView and ToggleRuneView follow the same pattern.
    /// </summary>
    void ToggleCardView(bool _smooth)
    {
        tweenCard.PlayForward();
        tweenFate.PlayReverse();
        tweenRune.PlayReverse();
        if (!_smooth)
        {
            tweenCard.tweenFactor = 1;
            tweenFate.tweenFactor = 0;
            tweenRune.tweenFactor = 0;
        }
    }

    void ToggleFateView(bool _smooth)
    {
        tweenCard.PlayReverse();
        tweenFate.PlayForward();
        tweenRune.PlayReverse();
        if (!_smooth)
        {
            tweenCard.tweenFactor = 0;
            tweenFate.tweenFactor = 1;
            tweenRune.tweenFactor = 0;
        }
    }

    void ToggleRuneView(bool _smooth)
    {
        tweenRune.PlayForward();
        tweenCard.PlayReverse();
        tweenFate.PlayReverse();
        if (!_smooth)
        {
            tweenRune.tweenFactor = 1;
            tweenFate.tweenFactor = 0;
            tweenCard.tweenFactor = 0;
        }
    }

    void ForwardScaleCardView()
    {
        moveTween.PlayForward();
        scaleTween.PlayForward();
        shadeTween.PlayForward();
        rotateTween.PlayForward();
    }

    void ReserveScaleCardView()
    {
        moveTween.PlayReverse();
        scaleTween.PlayReverse();
        shadeTween.PlayReverse();
        rotateTween.PlayReverse();
    }

    /// <summary>
    /// Toggle flips each tween's direction; the four stay in step only while they share one state,
    /// which the forward and reverse methods restore.
    /// </summary>
    void ToggleScaleCardView()
    {
        moveTween.Toggle();
        scaleTween.Toggle();
        shadeTween.Toggle();
        rotateTween.Toggle();
    }
    #endregion

    #region 窗口切换区
    /// <summary>
    /// One DetailToggle per tab type; OnOpen, RefreshWnd_IgnoreModel, CheckGuideSkill and the
    /// go-awake button look tabs up here, so every CardDetailType they use needs an entry.
    /// </summary>
    Dictionary<CardDetailType, DetailToggle> toggleList = new Dictionary<CardDetailType, DetailToggle>();

    /// <summary>
    /// One tab: its toggle, two labels and the view it shows. It acts on the window through
    /// BaseWindowWrapper's instance rather than a stored reference.
    /// </summary>
    public class DetailToggle : UIGroup
    {
        public UIToggle toggle;
        public UIButton button;
        public UILabelEx content1;
        public UILabelEx content2;
        public CardDetailType toggleType;

        public GameObject controlView;

        /// <summary>
        /// ChangeTab is added to the toggle's onChange, so it runs both when the tab turns on and
        /// when it turns off.
        /// </summary>
        public void InitGroup(GameObject _parent, CardDetailType _type, GameObject _controlView)
        {
            base.InitGroup(_parent);
            toggle = _parent.GetComponent<UIToggle>();
            button = _parent.GetComponent<UIButton>();
            content1 = _parent.GetChildControl<UILabelEx>("Lbl_Content");
            content2 = _parent.GetChildControl<UILabelEx>("Checkmark1/Lbl_NewName");
            toggleType = _type;
            EventDelegate.Add(toggle.onChange, ChangeTab);
            controlView = _controlView;
        }

        /// <summary>
        /// Both labels get the same key: "$Win_CardDetail_Understand" for the Break tab of an
        /// awakened card, otherwise "$Win_CardDetail_" plus the enum name, e.g.
        /// "$Win_CardDetail_Skill".
        /// </summary>
        public void Refresh()
        {
            string key;
            if (toggleType == CardDetailType.Break && BaseWindowWrapper<CardDetailWindow>.instance.currentCard.cardData.IsAwaken)
            {
                key = "$Win_CardDetail_Understand";
                content2.text = key;
                content1.text = key;
            }
            else
            {
                key = "$Win_CardDetail_" + toggleType.ToString();
                content2.text = key;
                content1.text = key;
            }
        }

        /// <summary>
        /// Shows or hides the view with the toggle. On activation, remembered indices of other tabs
        /// reset to 0, togViewType becomes this tab, and the window redraws without reloading the
        /// model.
        /// </summary>
        public void ChangeTab()
        {
            controlView.SetActive(toggle.value);
            if (toggle.value)
            {
                if (toggleType != CardDetailType.Skill)
                {
                    BaseWindowWrapper<CardDetailWindow>.instance.viewSkillIndex = 0;
                }
                if (toggleType != CardDetailType.Break)
                {
                    BaseWindowWrapper<CardDetailWindow>.instance.viewBreakIndex = 0;
                }
                BaseWindowWrapper<CardDetailWindow>.instance.togViewType = toggleType;
                BaseWindowWrapper<CardDetailWindow>.instance.RefreshWnd_IgnoreModel();
            }
        }
    }
    /// <summary>
    /// The active tab; OpenWindow and ChangeTab set it and RefreshWnd_IgnoreModel switches on it.
    /// </summary>
    CardDetailType togViewType = CardDetailType.Hero;

    public enum SkillState
    {
        Lock,                     //等级不足
        CanLevelUp,               //可升级
        CanNotLevelUp,            //无法升级
        AlreadyMaxLevel,          //已满级
    }

    /// <summary>
    /// One passive skill slot; sid keeps the shown skill ID (0 when empty) for UpgradeSkill, and
    /// groupButton is the UIEventTrigger whose click opens the detail pane.
    /// </summary>
    public class UIToggleSkillGroup : UIGroup
    {
        public UILabelEx skillName;
        public UISprite skillIcon;
        public UILabelEx skillLevel;
        public GameObject skillLock;
        public UILabelEx evolveTip;//突破提示。

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = _parent.AddMissingComponent<UIEventTrigger>();
            skillName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            skillIcon = _parent.GetChildControl<UISprite>("Spt_Skill");
            skillLevel = _parent.GetChildControl<UILabelEx>("Lbl_Level");
            skillLock = _parent.GetChildControl<Transform>("Spt_Lock").gameObject;
            evolveTip = _parent.GetChildControl<UILabelEx>("Lbl_UpdateTip");
        }

        public void SetSkillGroupValue(RefSkillInfo _skill, SkillState _state, int _index, int _baseSkillLv, int _skillAddition)
        {
            sid = _skill == null ? 0 : _skill.SkillId;
            if (_skill == null)
            {
                ClearGroup();
                return;
            }

            evolveTip.text = string.Empty;
            skillName.text = _skill.GetSkillName();
            
            RefIcon.SetSprite(skillIcon, _skill.IconId);
            skillLock.SetActive(_state == SkillState.Lock);
            // Base level plus a green "+N" closed by "[-]" when a break bonus exists: base 5 with
            // bonus 2 shows 5 then a green +2. A locked slot clears it and shows the unlock hint
            // instead.
            skillLevel.text = _baseSkillLv.ToString() + (_skillAddition > 0 ? string.Format("{0}+{1}[-]", PluginSingleton<GeneralDefine>.Instance.GreenColor, _skillAddition) : string.Empty);
            // Every state sets the same handler, calling ViewSkillDetail with the captured skill,
            // index and state; Set replaces the handler from the last refresh.
            switch (_state)
            {
                case SkillState.Lock:
                    skillLevel.text = string.Empty;
                    evolveTip.text = GetSkillUnLockDesc(_index);
                    EventDelegate.Set(groupButton.onClick, () =>
                    {
                        BaseWindowWrapper<CardDetailWindow>.instance.ViewSkillDetail(_skill, _index, _state);
                    }
                    );
                    break;
                case SkillState.CanLevelUp:
                    EventDelegate.Set(groupButton.onClick, () =>
                    {
                        BaseWindowWrapper<CardDetailWindow>.instance.ViewSkillDetail(_skill, _index, _state);
                    }
                    );
                    break;
                case SkillState.CanNotLevelUp:
                    EventDelegate.Set(groupButton.onClick, () =>
                    {
                        BaseWindowWrapper<CardDetailWindow>.instance.ViewSkillDetail(_skill, _index, _state);
                    }
                    );
                    break;
                case SkillState.AlreadyMaxLevel:
                    EventDelegate.Set(groupButton.onClick, () =>
                    {
                        BaseWindowWrapper<CardDetailWindow>.instance.ViewSkillDetail(_skill, _index, _state);
                    }
                    );
                    break;
            }
        }

        /// <summary>
        /// Slots 0 to 3 unlock at colour index + 2 with the matching colour word: slot 1 uses
        /// colour string 3 with "Blue". Other indices get an empty string.
        /// </summary>
        string GetSkillUnLockDesc(int index)
        {
            string tip = string.Empty;
            switch (index)
            {
                case 0: tip = string.Format(GameMessage.GetLang("QualityUnLock"), PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(index + 2) + GameMessage.GetLang("Green") + "[-]"); break;
                case 1: tip = string.Format(GameMessage.GetLang("QualityUnLock"), PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(index + 2) + GameMessage.GetLang("Blue") + "[-]"); break;
                case 2: tip = string.Format(GameMessage.GetLang("QualityUnLock"), PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(index + 2) + GameMessage.GetLang("Purple") + "[-]"); break;
                case 3: tip = string.Format(GameMessage.GetLang("QualityUnLock"), PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(index + 2) + GameMessage.GetLang("Orange") + "[-]"); break;
                default:
                    break;
            }
            return tip;
        }
    }

    /// <summary>
    ///  卡牌元素显示。
    /// </summary>
    public class ElementEffect
    {
        UISprite elementSprite;
        UIEventTrigger elementTrigger;
        ElementType elementType;

        /// <summary>
        /// Takes the sprite on _parent, adds a trigger if missing, shows a tooltip on press and
        /// hides it on release, and clears the icon until SetGroupValue sets an element.
        /// </summary>
        public ElementEffect(GameObject _parent)
        {
            elementSprite = _parent.GetComponent<UISprite>();
            elementTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            EventDelegate.Set(elementTrigger.onPress, PressElementEffect);
            EventDelegate.Set(elementTrigger.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
            RefIcon.SetSprite(elementSprite, string.Empty);
        }

        private void PressElementEffect()
        {
            if (BaseWindowWrapper<CardDetailWindow>.instance.currentCard != null)
            {
                // 点击元素显示的tips设置pivot为top，调整对齐方向的目的是防止设置为bottom时，在iphone4分辨率图片溢出屏幕范围影响阅读
                Singleton<ItemToolTips>.Instance.ShowItemTips(elementTrigger.gameObject,
               UIWidget.Pivot.Top,
               PluginSingleton<GeneralDefine>.Instance.GetElementIcon(elementType), GameMessage.GetLang(elementType.ToString()),
               string.Empty, PluginSingleton<GeneralDefine>.Instance.GetElementDesc(elementType));
            }
        }

        /// <summary>
        /// Stores the element for the press tooltip and shows its icon.
        /// </summary>
        public void SetGroupValue(ElementType _type)
        {
            elementType = _type;
            RefIcon.SetSprite(elementSprite, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(elementType));
        }
    }
    #endregion
}
