/*
 * Reveals the cards from a draw result one at a time, then shows confirm and draw-again buttons.
 * While the window is open, OnGetDrawCardResult handles a successful server packet by calling
 * PlayEffect, and the end of its intro effect calls OnGetCards. Each reveal's tween then calls
 * OnGetCards again, so cardResult.Count works as the cursor into
 * LotteryMgr.Instance.drawCardResult and drawCount until every entry is shown. In a multi-card
 * draw, a high-level card pauses this chain in the rare panel, and CloseRareView resumes it.
 * OnPreOpen and OnPreClose add and remove the same handlers as a pair, and ClearCards destroys
 * every spawned view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CrystalNetClient;
using core.ProtoEnum;
using c2g;

/// <summary>
/// Very important! When moving around objects - all values in coordinate compares should change.
/// Mainly move objects for a much buttomright coordinate, move parent object. and than move sibling and child objects!
/// </summary>		
public class DivinationResultWindow : BaseWindowWrapper<DivinationResultWindow>
{
	/// <summary>
	/// contains CardViews of all the drawn cards.
	/// </summary>
	List<ViewGroup> cardResult = new List<ViewGroup>();
	
	// control rare card's reveal
	private UIPanel rarePanel;
	/// <summary>
	/// Closes the rare panel early by calling CloseRareView, the same path the timer takes.
	/// </summary>
	private UIEventTrigger buttonReturn;
	/// <summary>
	/// RealTime deadline that CutDownTime checks every frame. OpenGetRareCard sets it six seconds
	/// ahead, and each click on the rare card resets it to three seconds from that click.
	/// </summary>
	private float viewRareTime;
    /// <summary>
    /// Set when a card at or above the rare view level is revealed. It is read and cleared only
    /// once the last card is out and enFaceBook is on.
    /// </summary>
    bool isRareCard = false;
	// extra tips for draw;
	GameObject extraTipsOne;
	GameObject extraTipsTen;
	GameObject luckyTipsOne;
	/// <summary>
	/// The two lucky labels are looked up only when jpMagicDrawRewardBtn is set, and
	/// CheckButtonState touches them only under the same flag.
	/// </summary>
	GameObject luckyTipsTen;
    GameObject rebateTips;



	// reurn continue buttons
	private UIButton buttonConfirm;
	private UIButton buttonAgain;
	private UILabelEx againSpend;
	private UISprite costIcon;

	// control card reveal
	private Transform cardsGrid;
	private UIPanel cardsPanel;
    /// <summary>
    /// Assigned only when jpMagicDraw is set, and RareEffect hides it only under that same flag.
    /// </summary>
    private GameObject tipsSpecial;
	/// <summary>
	/// Delay before a rare card's alpha fade starts, so the card fades in after the movie effect
	/// has begun.
	/// </summary>
	private float effectTime = 0.8f;	
	
	/// <summary>
	/// Grid spacing for multi-card draws: the card prefab's widget size multiplied by tenScale.
	/// </summary>
	private float cellWidth;
	private float cellHeight;
	/// <summary>
	/// IN this project it was designed for 5 cards per line, but as limits changes - can be wider!
	/// </summary>
	private int maxPerLine;
	/// <summary>
	/// Scale used both for each card in a multi-card draw and for the model preview modifier, so
	/// avatars match the small cards.
	/// </summary>
	private float tenScale = 0.5f;
	private Vector2 offset;

	/// <summary>
	/// The single enlarged card on the rare panel. Each OpenGetRareCard call replaces it, and
	/// CloseRareView or ClearCards destroys it.
	/// </summary>
	private ViewGroup cardView;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

		// Controls are found by their child path under uiPrefab, so renaming a node in the prefab
		// breaks the lookup here.
		rarePanel = uiPrefab.GetChildControl<UIPanel>("Panel_Rare");
		buttonReturn = uiPrefab.GetChildControl<Transform>("Panel_Rare/Btn_Confirm").AddMissingComponent<UIEventTrigger>();
		EventDelegate.Set(buttonReturn.onClick, CloseRareView);

		cardsGrid = uiPrefab.GetChildControl<Transform>("Panel_Cards/Cards_Grid");
		cardsPanel = uiPrefab.GetChildControl<UIPanel>("Panel_Cards");

		// Starts hidden; only OpenGetRareCard shows it.
		rarePanel.gameObject.SetActive(false);


		if (PluginSingleton<VersionMgr>.Instance.jpMagicDrawRewardBtn)
		{
			luckyTipsOne = uiPrefab.GetChildControl<Transform>("Panel_Cards/Lbl_Lucky").gameObject;
			luckyTipsTen = uiPrefab.GetChildControl<Transform>("Panel_Cards/Lbl_TenLucky").gameObject;
		}

		extraTipsOne = uiPrefab.GetChildControl<Transform>("Panel_Cards/Spt_TipsOne").gameObject;
		extraTipsTen = uiPrefab.GetChildControl<Transform>("Panel_Cards/Spt_TipsTen").gameObject;


		buttonConfirm = uiPrefab.GetChildControl<UIButton>("Panel_Cards/Btn_Confirm");
		buttonAgain = uiPrefab.GetChildControl<UIButton>("Panel_Cards/Btn_Again");
		againSpend = uiPrefab.GetChildControl<UILabelEx>("Panel_Cards/Btn_Again/Lbl_SpendOne");
		costIcon = uiPrefab.GetChildControl<UISprite>("Panel_Cards/Btn_Again/Lbl_SpendOne/Spt_Gold");
        // 日服攻城限时特供召唤
        if (PluginSingleton<VersionMgr>.Instance.jpMagicDraw)
        {
            tipsSpecial = uiPrefab.GetChildControl<Transform>("Panel_Rare/Spt_TipsSpecial").gameObject;
            tipsSpecial.gameObject.SetActive(false);
        }

		EventDelegate.Set(buttonConfirm.onClick, Confirm);
		EventDelegate.Set(buttonAgain.onClick, OnceAgain);

        rebateTips = uiPrefab.GetChildControl<Transform>("Panel_Cards/Container_DisCount").gameObject;

		// each panel's shade is control by themselves.
		subUIPanels.Add(cardsPanel);
		subUIPanels.Add(rarePanel);

		// For example, a widget of 200 by 280 gives cells of 100 by 140 at tenScale 0.5.
		UIWidget widget = CommonControlMgr.Instance.ViewCard.GetComponent<UIWidget>();
		cellWidth = widget.width * tenScale;
		cellHeight = widget.height * tenScale;
		// With five columns indexed 0 to 4, an offset.x of 2 * cellWidth puts column 2 at x = 0,
		// so each row is centred on the panel's middle.
		maxPerLine = 5;

		// The zero point is right in the middle of the panel, so we need to adjust according to the cell size
		// 5 * 100 = Grids size.Then /2.
		offset = new Vector2(2 * cellWidth, 700);
	}

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Removed in OnPreClose with the same arguments, so draw results reach this window only
        // while it is open. OnUpdateItem runs right away so the cost label is correct before any
        // update message arrives.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 34, OnGetDrawCardResult);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Add(Launch.OnClickReturn, OnEscape);
        OnUpdateItem();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
		// Must mirror OnPreOpen exactly, or handlers pile up across openings.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 34, OnGetDrawCardResult);
		WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Remove(Launch.OnClickReturn, OnEscape);
	}
	
	/// <summary>
	/// Maybe the player destroy the window shade?
	/// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        // Turns off any shade a reveal switched on but never finished.
        UIEffectControl.Instance.ShadeNGUI(false);
    }
	
	private void OnEscape()
	{
		// The return key acts only after the confirm button appears, which is when every card is
		// revealed. During the reveal it is ignored.
		if (buttonConfirm.gameObject.activeSelf) OnReturn();
	}

    private void OnUpdateItem(params object[] _objs)
    {
        // The switch picks the cost data for the current draw type. The draw-once flag then
        // chooses between the one-draw and ten-draw cost.
        RefRandomCard refCard = null;
        switch (LotteryMgr.Instance.drawType)
        {
            case 0:         // Normal one(normal)
                refCard = LotteryMgr.Instance.normalRandom;
                break;
            case 1:         // Advanced one(rare)
                refCard = LotteryMgr.Instance.rareRandom;
                break;
            case 3:
                refCard = LotteryMgr.Instance.magicRandom;
                break;
            case 4:         // ActivityOne
                refCard = LotteryMgr.Instance.activityRandom;
                break;
            case 5:
                refCard = LotteryMgr.Instance.earthRandom;
                break;
            case 6:
                refCard = LotteryMgr.Instance.waterRandom;
                break;
            case 7:
                refCard = LotteryMgr.Instance.fireRandom;
                break;
            case 8:
                refCard = LotteryMgr.Instance.windRandom;
                break;
        }

        // change rebate if rare
        int CostItemCount = LotteryMgr.Instance.once ? refCard.OneCost : refCard.TenCost;
        // The discount percent applies to drawType 1 unless the discount activity icon is always
        // shown. For example, discount 80 on a cost of 250 gives 80 * 250 / 100 = 200, and the
        // integer division truncates any fraction.
        if (LotteryMgr.Instance.drawType == 1
            && PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.ActivityTypeDiscountNormalDivination) != IconShowType.IconShowTypeAlways)
        {
            CostItemCount = PluginSingleton<ActivityMgr>.Instance.divinationRebate.discount * CostItemCount / 100;
        }
        // change rebate if jp
        if (LotteryMgr.Instance.drawType == 3 && LotteryMgr.Instance.divinationData.magicRebate < 100)
        {
            CostItemCount = LotteryMgr.Instance.divinationData.magicRebate * CostItemCount / 100;
        }

        int itemID = refCard.CostItemID;
        RefUniformItem itemref = RefUniformItem.GetRef(itemID);

        // A point-type item shows the crystal sprite; any other type shows the summon spell
        // sprite.
        costIcon.SetSprite(itemref.ItemType == PrizeType.PrizeTypePoint ? "Crystal" : "CommonSummonSpell2");
        againSpend.text = CostItemCount.ToString();
        // Yellow when the player holds enough of the cost item, red otherwise.
        againSpend.color = ItemMgr.CheckItemCount(itemref.ItemType, CostItemCount, itemref.ItemID, false) ? Color.yellow : Color.red;
    }

	public void OnGetCards()
	{
		// Lifts both panels above the window, with the rare panel five steps above the cards panel
		// so it covers them.
		cardsPanel.depth = cardsPanel.sortingOrder = Depth + 5;
		rarePanel.depth = rarePanel.sortingOrder = Depth + 10;
		CheckButtonState(false); // maybe close all other buttons less return.
		// check if this is the last card.
		if (cardResult.Count == LotteryMgr.Instance.drawCardResult.Count)
		{
			CheckButtonState(true);
            if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
            {
                if (isRareCard)
                {
                    CoDelegator.Coroutine(EnFaceBookShare());
                    isRareCard = false;
                }
            }
            WinMsg.SendMsg(WinMsgType.LogAdventureGetCard, buttonConfirm.gameObject);
			return;
		}

		// get the card out
		CardInfo cardData = LotteryMgr.Instance.drawCardResult[cardResult.Count];
		// drawCount is read with the same index as drawCardResult, so both lists must line up
		// entry for entry.
		int count = LotteryMgr.Instance.drawCount[cardResult.Count];
		// create card group object
		ViewGroup tempView = null;
		// Chip results use the chip view class and the chip prefab; full cards use the card ones.
		if (cardData.isChipData)
		{
			tempView = new ViewCardchipGroup();
		}
		else
		{
			tempView = new ViewCardGroup();
		}
		GameObject cardView = cardData.isChipData ? CommonControlMgr.Instance.ViewCardchip : CommonControlMgr.Instance.ViewCard;
		// create the view.
		GameObject cardObject = NGUITools.AddChild(cardsGrid.gameObject, cardView);
		// Starts at zero scale so the scale tween grows the card from nothing.
		cardObject.transform.localScale = Vector3.zero;
		tempView.InitGroup(cardObject);

		// StarLevel[1] is the level compared against the rare threshold below.
		int viewLevel = cardData.cardData.StarLevel[1];
		UITweener tween = null;

		// check the card count.
		if (LotteryMgr.Instance.once)
		{ // single card reveal
			// reset parent
			cardObject.transform.parent = cardsPanel.transform;
			// A single draw re-parents the card to the panel itself and centres it, instead of
			// using the grid.
			cardObject.transform.localPosition = Vector3.zero;

			SoundManager.instance.PlaySound("ui_card_appear");

			// A rare single card plays its effect in place, with no rare panel. Chips and ID 1041
			// are excluded. The chain continues through RareEffect's callback once the effect
			// ends.
			if (viewLevel >= VersionMgr.GetRareLegendCardViewLevel() && !cardData.isChipData &&
				cardData.cardData.ID != 1041)
			{
				isRareCard = true;
				cardObject.transform.localScale = Vector3.one * 1.2f;
				// Ex cards
				UINormalEffect.BeginEffect(this, "movie_Divine_2", cardsPanel.gameObject, 0f, 10000f, false);
				cardObject.GetComponent<UIWidget>().alpha = 0;
				tween = TweenAlpha.Begin(cardObject, 0.5f, 1f);
				tween.delay = effectTime;
				// Legendary cards
				string effect = viewLevel == VersionMgr.GetRareLegendCardViewLevel() ? "UI_RareEffect" : "UI_LegendEffect";
				// Shade stays on until RareEffect's finish handler turns it off.
				UIEffectControl.Instance.ShadeNGUI(true);
                EventDelegate.Add(tween.onFinished, () => { RareEffect(effect, OnGetCards); }, true);
			}
			else
			{
                // An ordinary single card spins, grows to 1.2 and moves to the centre. The
                // position tween's finish continues the chain.
                TweenEuler.Begin(cardObject, 0.25f, new Vector3(0, 0, -360f));
				TweenScale.Begin(cardObject, 0.45f, Vector3.one * 1.2f);
				tween = TweenPosition.Begin(cardObject, 0.45f, Vector3.zero);
                EventDelegate.Add(tween.onFinished, OnGetCards, true);
			}
		}
		else
		{   // mull cards reveal
			cardObject.transform.parent = cardsGrid;
			// calculate the tween position.
			int index_x = cardResult.Count % maxPerLine;
			int index_y = cardResult.Count / maxPerLine;
			Vector3 targetPos = new Vector3(index_x * cellWidth - offset.x, offset.y - index_y * cellHeight, 0);

			TweenEuler.Begin(cardObject, 0.25f, new Vector3(0, 0, -360f));
			TweenScale.Begin(cardObject, 0.3f, Vector3.one * tenScale);
			tween = TweenPosition.Begin(cardObject, 0.45f, targetPos);

			// A rare card here opens the rare panel and adds no OnGetCards to the tween, so the
			// chain waits for CloseRareView.
			if (viewLevel >= VersionMgr.GetRareLegendCardViewLevel() && !cardData.isChipData)
			{   // Legendary cards
				isRareCard = true;
				OpenGetRareCard(cardData);
			}
			else
			{
				EventDelegate.Add(tween.onFinished, OnGetCards, true);
			}
			if (viewLevel >= VersionMgr.GetRareLegendCardViewLevel() && !cardData.isChipData)
			{   // Legendary cards
                // Adds a glow to the small grid copy of a rare card; ClearCards stops it.
                UIWidgetEffect.BeginEffect(this, "UI_CardViewEffect_1", tempView.parent, false);
			}
		}
		// Sets the preview scale to match the card size used in this mode.
		if (LotteryMgr.Instance.once)
		{
			ModelPreviewManager.Instance.SetPreviewModifier();
		}
		else
		{
			ModelPreviewManager.Instance.SetPreviewModifier(tenScale);
		}

		// reveal avatar
        EventDelegate.Add(tween.onFinished, () => { ChangeAnimation(tempView, LotteryMgr.Instance.once); }, true);

		// cardResult.Add must stay after the index reads above, because Count is the index the
		// next OnGetCards call uses.
		tempView.SetCardGroupValue(cardData, this);
		tempView.SetNumber(count);
		cardResult.Add(tempView);
	}

    public void SetTipsSpecial(bool _active)
    {
        tipsSpecial.gameObject.SetActive(_active);
    }

    private IEnumerator EnFaceBookShare()
    {
        // Takes the screenshot, then yields a frame before the share window may open. Clearing
        // isNewCard means the window opens only once per new card.
        Application.CaptureScreenshot("picture0001.png");
        yield return 0;
        if (PluginSingleton<CardManualMgr>.Instance.isNewCard)
        {
            BaseWindowWrapper<ShareRewardWindow>.instance.DoOpen();
			PluginSingleton<CardManualMgr>.Instance.isNewCard = false;
            yield return null;
        }
    }

    /// <summary>
    /// Every button and tip follows _open. rebateTips uses the same discount condition that
    /// OnUpdateItem uses for the price.
    /// </summary>
    private void CheckButtonState(bool _open)
    {
		buttonConfirm.gameObject.SetActive(_open);
        buttonAgain.gameObject.SetActive(_open);
        if (rebateTips != null)
        {
            rebateTips.SetActive(_open && LotteryMgr.Instance.drawType == 1
                && PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.ActivityTypeDiscountNormalDivination) != IconShowType.IconShowTypeAlways);
        }
        extraTipsOne.SetActive(_open && LotteryMgr.Instance.once);
        extraTipsTen.SetActive(_open && !LotteryMgr.Instance.once);
        if (PluginSingleton<VersionMgr>.Instance.jpMagicDrawRewardBtn)
        {
            luckyTipsOne.SetActive(_open && LotteryMgr.Instance.isShowTip && LotteryMgr.Instance.once);
            luckyTipsTen.SetActive(_open && LotteryMgr.Instance.isShowTip && !LotteryMgr.Instance.once);
        }
    }

    /// <summary>
    /// Issues a new draw of the same type and size through LotteryMgr. A drawType not listed here
    /// makes no request.
    /// </summary>
    private void OnceAgain()
    {
        // stop shining
        UINormalEffect.StopEffect(cardsPanel.gameObject);
        if (LotteryMgr.Instance.drawType == 0)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.GoldDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.GoldDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 1)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.CrystalDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.CrystalDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 3)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.MagicDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.MagicDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 4)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.ActivityDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.ActivityTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 5)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.EarthDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.EarthDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 6)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.WaterDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.WaterDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 7)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.FireDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.FireDrawTenTimes();
            }
        }
        else if (LotteryMgr.Instance.drawType == 8)
        {
            if (LotteryMgr.Instance.once)
            {
                LotteryMgr.Instance.WindDrawOnce();
            }
            else
            {
                LotteryMgr.Instance.WindDrawTenTimes();
            }
        }
        // Cleared so the lucky tips stay hidden the next time the buttons appear.
        LotteryMgr.Instance.isShowTip = false;
    }

	private void Confirm()
	{
		// Stops the shine, restores the default preview scale and destroys all cards before
		// leaving the window.
		UINormalEffect.StopEffect(cardsPanel.gameObject);
		ModelPreviewManager.Instance.SetPreviewModifier();
		LotteryMgr.Instance.isShowTip = false;
		ClearCards();
		OnReturn();
	}

	private void OpenGetRareCard(CardInfo _card)
	{
		// The rare card is shown at 1.2 rather than tenScale, so the preview goes back to its
		// default modifier.
		ModelPreviewManager.Instance.SetPreviewModifier();

		var cardObject = NGUITools.AddChild(rarePanel.gameObject, CommonControlMgr.Instance.ViewCard);
		cardObject.transform.localScale = Vector3.one * 1.2f;
		
		cardView = new ViewCardGroup(); // not sure why, but make new object.
		cardView.InitGroup(cardObject);
		cardView.SetCardGroupValue(_card, this);

		rarePanel.gameObject.SetActive(true);

		UINormalEffect.BeginEffect(this, "movie_Divine_2", cardsPanel.gameObject, 0f, 0f, true);
		cardObject.GetComponent<UIWidget>().alpha = 0;
		var tweener = TweenAlpha.Begin(cardObject, 0.5f, 1f);
		tweener.delay = effectTime;

        // cancel all buttons and waiting show.
		viewRareTime = RealTime.time + 6f;
        // Runs CutDownTime every frame until CloseRareView removes it.
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);

        EventDelegate.Add(cardView.groupButton.onClick, () =>
        {
            viewRareTime = RealTime.time + 3f;
        });

		// reveal avatar
        EventDelegate.Add(tweener.onFinished, () => { ChangeAnimation(cardView, true); }, true);
        
		
		// Exactly the threshold level gets the rare effect; anything above it gets the legend
		// effect.
		string effect = _card.cardData.StarLevel[1] == VersionMgr.GetRareLegendCardViewLevel() ? "UI_RareEffect" : "UI_LegendEffect";

		SoundManager.instance.PlaySound("ui_card_appear");
		UIEffectControl.Instance.ShadeNGUI(true);
        // The callback does nothing because the chain resumes from CloseRareView, not from the
        // effect.
        EventDelegate.Add(tweener.onFinished, () => { RareEffect(effect, UnityEngineExtends.DoNothing); }, true);
	}

	private void RareEffect(string _effect, EventDelegate.Callback _call)
	{
		// Plays a 3.5-second effect on the rare panel. When it finishes, it runs the given
		// callback and turns the shade off.
		SoundManager.instance.PlaySound("ui_xiyoukapai");

		var tweenEffect = UINormalEffect.BeginEffect(this, _effect, rarePanel.gameObject, 0f, 3.5f, true);
		EventDelegate.Add(tweenEffect.OnFinished, _call);
		EventDelegate.Add(tweenEffect.OnFinished, () => { UIEffectControl.Instance.ShadeNGUI(false); });

        if (PluginSingleton<VersionMgr>.Instance.jpMagicDraw)
        {
            EventDelegate.Add(tweenEffect.OnFinished, () => { SetTipsSpecial(false); }, false);
        }
	}

	private void ChangeAnimation(ViewGroup _card, bool _playSound)
	{
		// Only views that have an avatar preview play its click animation.
		if (_card.preview != null)
		{
			_card.preview.ClickAvatar(_playSound);
		}
	}

	private void CutDownTime()
	{
		if (RealTime.time >= viewRareTime)
		{
			CloseRareView();
		}
	}

	private void CloseRareView()
	{
		// Removes the per-frame check first, so the timer cannot call this again after the button
		// already did.
		EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
		rarePanel.gameObject.SetActive(false);

		if (cardView != null && cardView.parent != null)
		{
			// Destroys the enlarged card and clears its data. The check skips this on a repeat
			// call.
			cardView.parent.Destroy();
			cardView.SetCardGroupValue(null, this);
		}

		UINormalEffect.StopEffect(cardsPanel.gameObject);
		UIWidgetEffect.StopEffect(rarePanel.gameObject);

		// Resumes the reveal with the next card, or shows the buttons if none remain.
		OnGetCards();
	}

	private void ClearCards()
	{
		// Tears down the rare card and every grid card, including their glow effects, and resets
		// the cursor to zero by emptying cardResult.
		UIEffectControl.Instance.ShadeNGUI(false);
		if (cardView != null && cardView.parent != null)
		{
			cardView.parent.Destroy();
			cardView.SetCardGroupValue(null, this);
		}

		for (int i = 0; i < cardResult.Count; ++i)
		{
			cardResult[i].SetCardGroupValue(null, this);
			UIWidgetEffect.StopEffect(cardResult[i].parent);
			cardResult[i].parent.Destroy();
		}
		cardResult.Clear();
	}
	
    public void PlayEffect()
    {
        // 防止协议发回慢了卡住
        ClearCards();

        // Not like the other effects. We're not destroying the panel after finished.
        // Since we're initial it using PlayEffect.
        UIEffectControl.Instance.ShadeNGUI(true);
        // A 4.5-second intro. EffectEnd then turns the shade off and starts the first reveal.
        var tweener = UINormalEffect.BeginEffect(this, "movie_Divine_1", uiPrefab, 0f, 4.5f, true);

        EventDelegate.Add(tweener.OnFinished, EffectEnd);
        EventDelegate.Add(tweener.OnFinished, tweener.StopEffect);

        CheckButtonState(false);
    }

    private void EffectEnd()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        OnGetCards();
    }

	/// <summary>
	/// Success repond for server card request.
	/// </summary>
	private void OnGetDrawCardResult(NetworkPacket _msg)
	{
		S_DrawRandomCards.data info = _msg.GetPacketData<S_DrawRandomCards.data>();
		// A failed result returns without changing any state.
		if (info.res != core.ProtoEnum.GeneralErrorResult.GeneralErrorResultSuccess)
		{
			return;
		}

		// Resets the panel depth to the window's own depth; OnGetCards raises it again for the
		// reveal.
		cardsPanel.depth = cardsPanel.sortingOrder = Depth;
		ModelPreviewManager.Instance.SetPreviewModifier();
        UIWidgetEffect.StopEffect(uiPrefab);

        PlayEffect();
	}
}
