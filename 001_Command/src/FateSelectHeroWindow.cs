/*
 * Lets the player choose a hero card for the fate draw activity from a wrapped card list. A click
 * stores a pending choice in tempCard and moves a highlight sprite onto the clicked item. The Go
 * button commits it to CurrentCard, requests that card's award list and closes the window. Closing
 * through OnReturn asks ActivityMgr for fresh draw info instead. Go is enabled only while a card
 * is pending and draws remain.
 */
using System;

using UnityEngine;

public class FateSelectHeroWindow : BaseWindowWrapper<FateSelectHeroWindow>
{
	private UIButton btnClose;

	private WrapCardListViewer<UICardGroup> cardListViewer = new WrapCardListViewer<UICardGroup>();

	private UISprite cardSelect;
	private UIButton goBtn;
	private UILabelEx remainTime;
	private UISprite noTip;

	public CardInfo currentCard;

	public CardInfo tempCard;

	/// <summary>
	/// Broadcasts UpdateFateHero only when the reference actually changes. Setting the same card
	/// again sends nothing.
	/// </summary>
	public CardInfo CurrentCard
	{
		get
		{
			return this.currentCard;
		}
		set
		{
			bool flag = !object.ReferenceEquals(this.currentCard, value);
			if (flag)
			{
				this.currentCard = value;
				WinMsg.SendMsg(WinMsgType.UpdateFateHero, new object[] {currentCard});
			}
		}
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		this.btnClose = this.uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Set(this.btnClose.onClick, new EventDelegate.Callback(this.OnReturn));
		this.goBtn = this.uiPrefab.GetChildControl<UIButton>("Btn_Go");
		EventDelegate.Set(this.goBtn.onClick, new EventDelegate.Callback(this.OnSelectHero));
		this.remainTime = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		this.noTip = this.uiPrefab.GetChildControl<UISprite>("Spt_NoTip");
		this.cardSelect = this.uiPrefab.GetChildControl<UISprite>("UISv_CardList/Spt_Select");
		this.cardListViewer.Init(this.uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
		this.cardListViewer.viewCardType = OwnCardType.CAMP_CARD_SELECT;
		this.cardListViewer.Sort = new Comparison<CardInfo>(CardInfo.CompareCard);
		// Lists only cards whose StarLevel[1] is below 7. For example, a card at 6 is listed and
		// one at 7 is not.
		this.cardListViewer.Predicate = new Predicate<CardInfo>(this.PredicateCampCard);
		this.cardListViewer.ItemWrapOutEvent = new WrapCardListViewer<UICardGroup>.CardGroupNotify(this.CardOutListView);
		this.cardListViewer.ItemWrapEnterEvent = new WrapCardListViewer<UICardGroup>.CardGroupNotify(this.CardEnterListView);
		this.cardListViewer.ItemClickEvent = new WrapCardListViewer<UICardGroup>.CardGroupNotify(this.ClickCardGroup);
	}
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		this.cardListViewer.RefreshListView();
		// Re-clicks the committed card so that its highlight and tempCard are restored when the
		// list reopens.
		this.cardListViewer.ClickItem(this.currentCard);
		this.RefreshStatus();
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
	}

	protected override void OnClose()
	{
		base.OnClose();
	}
    public override void OnReturn()
    {
        base.OnReturn();
        PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
    }
	private void RefreshStatus()
	{
		this.goBtn.isEnabled = (this.tempCard != null && PluginSingleton<ActivityMgr>.Instance.remainDrawNum > 0);
		this.remainTime.text = GameMessage.GetLang("FateDrawRemainTime", new object[]
		{
			PluginSingleton<ActivityMgr>.Instance.remainDrawNum
		});
		// The no-card tip shows when the filtered list is empty.
		this.noTip.gameObject.SetActive(this.cardListViewer.wrapData.Count == 0);
	}
	public void OnSelectHero()
	{
		// tempCard is non-null here because Go is enabled only when it is set.
		this.CurrentCard = this.tempCard;
		PluginSingleton<ActivityMgr>.Instance.Send_C0cad_RequestFateAwardList(this.CurrentCard.sId, false, false);
		this.DoClose();
	}

	/// <summary>
	/// The highlight sprite is parented to a recycled list item. It is hidden when the pending
	/// card's item scrolls out of view.
	/// </summary>
	private void CardOutListView(UICardGroup _group, CardInfo _card, int _index)
	{
		bool flag = _card == this.tempCard;
		if (flag)
		{
			this.cardSelect.gameObject.SetActive(false);
		}
	}

	private void CardEnterListView(UICardGroup _group, CardInfo _card, int _index)
	{
		bool flag = _card == this.tempCard;
		if (flag)
		{
			this.cardSelect.transform.parent = _group.parent.transform;
			this.cardSelect.transform.localPosition = Vector3.zero;
			this.cardSelect.gameObject.SetActive(true);
		}
		else
		{
			// If the item that holds the highlight is reused for another card, the highlight is
			// hidden so it does not mark the wrong card.
			bool flag2 = this.cardSelect.transform.parent == _group.parent.transform;
			if (flag2)
			{
				this.cardSelect.gameObject.SetActive(false);
			}
		}
	}

	private void ClickCardGroup(UICardGroup _group, CardInfo _card, int _index)
	{
		// Accepts only indices from FirstItemIndex up to, but not including, LastItemIndex. For
		// example, with 0 and 8, index 8 is rejected, which clears tempCard and disables Go.
		bool flag = _index >= this.cardListViewer.wrapGrid.FirstItemIndex && _index < this.cardListViewer.wrapGrid.LastItemIndex;
		if (flag)
		{
			this.cardSelect.gameObject.SetActive(true);
			this.cardSelect.transform.parent = _group.parent.transform;
			this.cardSelect.transform.localPosition = Vector3.zero;
			this.tempCard = _card;
		}
		else
		{
			this.cardSelect.gameObject.SetActive(false);
			this.tempCard = null;
		}
		this.goBtn.isEnabled = (this.tempCard != null && PluginSingleton<ActivityMgr>.Instance.remainDrawNum > 0);
	}

	private bool PredicateCampCard(CardInfo _card)
	{
		return _card.cardData.StarLevel[1] < 7;
	}
}
