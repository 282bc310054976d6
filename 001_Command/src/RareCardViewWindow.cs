/*
 * Shows the rare cards from a reward list one at a time. OpenRareCardView queues card rewards
 * whose second star level reaches the version threshold, and opens the window only if at least one
 * qualifies. OnOpen then shows the first card. Each card fades in after an effect, and a per-frame
 * check closes it at its deadline. CloseRareView destroys the card and shows the next, until an
 * empty queue closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RareCardViewWindow : BaseWindowWrapper<RareCardViewWindow>
{
	private UIEventTrigger rareConfirm;
    private ViewCardGroup cardView;
    /// <summary>
    /// Time.time deadline; CutDownTime advances to the next card once it passes.
    /// </summary>
    private float viewRareTime;
    /// <summary>
    /// Seconds the fade-in waits, so the card appears after the opening effect.
    /// </summary>
    private float effectTime = 0.8f;

    private List<CardInfo> rareCards = new List<CardInfo>();
    private CardInfo currentViewCard;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rareConfirm = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Btn_Confirm"));
        EventDelegate.Set(rareConfirm.onClick, CloseRareView);
        subUIPanels.Add(uiPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

	protected override void OnOpen()
    {
        base.OnOpen();
        BeginGetRareCard();
	}

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 开始获取神卡
    /// </summary>
    void BeginGetRareCard()
    {
        // This is how the chain ends: after the last card, CloseRareView calls back here and the
        // window closes.
        if (rareCards.Count <= 0)
        {
            DoClose();
            return;
        }
        // Takes cards from the front, so they show in reward order.
        currentViewCard = rareCards[0];
		rareCards.RemoveAt(0);
        //实例化卡牌
        GameObject cardGroup = NGUITools.AddChild(uiPrefab, CommonControlMgr.Instance.ViewCard);
        cardGroup.transform.localScale = Vector3.one * 1.2f;
        cardView = new ViewCardGroup();
        cardView.InitGroup(cardGroup);
        cardView.SetCardGroupValue(currentViewCard, this);
        UIWidgetEffect.BeginEffect(this, "movie_Divine_2", uiPrefab, false);
        // Starts invisible. The fade reaches alpha 1 over 0.5 s after the 0.8 s delay, so the card
        // is fully shown 1.3 s in.
        cardGroup.GetComponent<UIWidget>().alpha = 0;
        var tweenAlpha = TweenAlpha.Begin(cardGroup, 0.5f, 1);
        tweenAlpha.delay = effectTime;
        //设置时间
        viewRareTime = Time.time + 6;
        // Removed in CloseRareView before the next card adds it again, so only one registration is
        // live at a time.
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
        EventDelegate.Add(cardView.groupButton.onClick, ()=> { viewRareTime = Time.time + 3; });
        // The true flag makes both fade-finished callbacks one-shot, so each fires once per card.
        EventDelegate.Add(tweenAlpha.onFinished, ()=> { cardView.preview.ClickAvatar(true); }, true);
        SoundManager.instance.PlaySound("ui_card_appear", 0);
        EventDelegate.Add(tweenAlpha.onFinished, RareEffect, true);
    }

	void RareEffect()
    {
        // A star level equal to the threshold gets the rare effect, and a higher one gets the
        // legend effect. The queue filter guarantees it is never lower. With a threshold of 5,
        // star 5 is rare and star 6 is legend.
        string effName = currentViewCard.cardData.StarLevel[1] == VersionMgr.GetRareLegendCardViewLevel() ? "UI_RareEffect" : "UI_LegendEffect";
        SoundManager.instance.PlaySound("ui_xiyoukapai", 0);
        UINormalEffect eff = UINormalEffect.BeginEffect(this, effName, uiPrefab, 0, 3.5f, true);
	}

    void CutDownTime()
    {
        if (Time.time >= viewRareTime)
        {
            CloseRareView();
        }
    }

    void CloseRareView()
    {
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        // Tears down the current card and its effects before BeginGetRareCard builds the next one.
        UnityEngineExtends.Destroy(cardView.parent);
        cardView.SetCardGroupValue(null, this);
        UINormalEffect.StopEffect(uiPrefab);
        UIWidgetEffect.StopEffect(uiPrefab);
        BeginGetRareCard();
    }

    public void OpenRareCardView(List<RewardStruct> rewardStructList)
    {
        // Drops any cards left from a previous reward list.
        rareCards.Clear();
        for (int i = 0; i < rewardStructList.Count; i++)
        {
            var reward = rewardStructList[i];
            if (reward.ItemType == PrizeType.Card)
            {//卡牌
                var cardData = RefCard.GetCardData(reward.ItemID);
                // The Count check guards the [1] index; cards without reference data are skipped.
                if (cardData != null && cardData.StarLevel.Count >= 2 && cardData.StarLevel[1] >= VersionMgr.GetRareLegendCardViewLevel())
                {//神卡
                    CardInfo cardInfo = new CardInfo();
                    cardInfo.SetRefData(reward.ItemID, 1);
                    rareCards.Add(cardInfo);
                }
            }
        }
        // With no qualifying card, the window is never opened.
        if (rareCards.Count <= 0)
        {
            return;
        }
        DoOpen();
    }
}
