/*
 * Drives a recycled scrolling grid of cards. Init hooks UpdateScrollView into the panel's
 * UIWrapItem. RefreshListView then rebuilds wrapData from the manager list chosen by viewCardType,
 * filters and sorts it, makes one T per row and resizes the grid. The grid calls UpdateScrollView
 * to bind a pooled GameObject to a row index and raise the enter, out and click events. wrapData
 * and wrapCardList share indices, so both are rebuilt together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WrapCardListViewer<T> where T : UIBaseCardGroup, new()
{
    public UIPanel cardListPanel;
	public UIScrollView scrollView;
    public UIWrapItem wrapGrid;
    public List<CardInfo> wrapData = new List<CardInfo>();
    public List<T> wrapCardList = new List<T>();

    /// <summary>
    /// Element filter, where ElementType.none shows every element; the camp filter below follows
    /// the same rules with CampType.None. Each setter rebuilds the list only when the value
    /// changes, so assigning the current value does nothing.
    /// </summary>
    private ElementType toggleElementType;
    public ElementType ToggleElementType
    {
        set
        {
            if(toggleElementType != value)
            {
                toggleElementType = value;
                RefreshListView();
            }
        }
    }

    private CampType toggleCampType;
    public CampType ToggleCampType
    {
        set
        {
            if (toggleCampType != value)
            {
                toggleCampType = value;
                RefreshListView();
            }
        }
    }

	/// <summary>
	/// Picks which manager list RefreshListView reads. Unlike the toggles, assigning it does not
	/// refresh, so call RefreshListView afterwards.
	/// </summary>
	public OwnCardType viewCardType;

    public delegate void CardGroupNotify(T _group, CardInfo _card, int _index);
    public CardGroupNotify ItemWrapOutEvent;
    public CardGroupNotify ItemWrapEnterEvent;
    public CardGroupNotify ItemClickEvent;

    /// <summary>
    /// Rows for which Predicate returns true are removed after the element and camp filters. Sort
    /// then orders what is left.
    /// </summary>
    public Predicate<CardInfo> Predicate;
    public Comparison<CardInfo> Sort;

    /// <summary>
    /// Must run before RefreshListView, which writes to wrapGrid. With a null panel it logs and
    /// returns, leaving wrapGrid unset.
    /// </summary>
    public void Init(UIPanel _panel)
    {
        if (_panel == null)
        {
            Debug.LogError("卡牌列表panel不存在或查找层级错误");
            return;
        }
        
        cardListPanel = _panel;

		wrapGrid = cardListPanel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
		scrollView = cardListPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView()
    {
        wrapData = new List<CardInfo>();
        List<CardInfo> showCardList = new List<CardInfo>();

        switch(viewCardType)
        {
            case OwnCardType.SelfCardCase:
                {
                    //拥有卡牌
                    showCardList.AddRange(PluginSingleton<CardListMgr>.Instance.cardList);
                    
                }break;
            case OwnCardType.MercenaryCardCase:
                {
                    //佣兵卡牌
                    showCardList.AddRange(PluginSingleton<GuildMercenaryMgr>.Instance.mercenaryList);
                }
                break;

            case OwnCardType.LeaderCardCase:
                {
                    //领导者卡牌
                    showCardList.AddRange(PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList);
                    showCardList.AddRange(PluginSingleton<GuildMercenaryMgr>.Instance.mercenaryList);
                }break;
            case OwnCardType.HandbookCase:
                {
	                List<int> concernCardIdList = new List<int>();
	                List<CardInfo> allusercard = new List<CardInfo>();
	                // allusercard refers to the manager's own list, so the sort below reorders
	                // CardListMgr's cardList itself.
	                allusercard = PluginSingleton<CardListMgr>.Instance.cardList;
	                allusercard.Sort(CardInfo.CompareCard);
	                // After sorting, only the first card of each cardData.ID is kept.
	                foreach (var cardInfo in allusercard)
	                {
	                    if (!concernCardIdList.Contains(cardInfo.cardData.ID))
	                    {
	                        concernCardIdList.Add(cardInfo.cardData.ID);
	                        showCardList.Add(cardInfo);
	                    } 
	                }
	                //过滤已经合成过的卡
	                foreach (var cardInfo in allusercard)
	                {
	                    // A non-awakened card is dropped when a kept card's ID equals its
	                    // ConnectionID. Example: a card with ConnectionID 20 is removed if a card
	                    // with ID 20 was kept. Remove does nothing for a duplicate that was never
	                    // added.
	                    if (!cardInfo.cardData.IsAwaken)
	                    {
	                        if (concernCardIdList.Contains(cardInfo.cardData.ConnectionID))
	                        {
	                            showCardList.Remove(cardInfo);
	                        }
	                    }
	                }
				}
                break;
            case OwnCardType.Self_Mercenary:
                {
                    showCardList.AddRange(PluginSingleton<LadderArenaMgr>.Instance.selectFreeCard);
                    showCardList.AddRange(PluginSingleton<CardListMgr>.Instance.cardList);
                }
                break;
            case OwnCardType.Self_Level_Artifice_Tower:
                {
					List<CardInfo> cardInfo = new List<CardInfo>();
					cardInfo.AddRange(PluginSingleton<CardListMgr>.Instance.cardList);

					// Copies cardHP from the tower progress entry with the same sId onto each
					// card. CardInfo is a class, so this changes the objects shared with
					// CardListMgr.
					for (int i = 0; i < cardInfo.Count; i++)
					{
					    for (int j = 0; j < Singleton<ActivityTowerMgr>.Instance.progressInfo.card.Count; j++)
					    {
					        if (Singleton<ActivityTowerMgr>.Instance.progressInfo.card[j].sId == 
                                    cardInfo[i].sId)
					        {
					            cardInfo[i].cardHp = Singleton<ActivityTowerMgr>.Instance.progressInfo.card[j].cardHP;
					        }
					    }
					}
					
                    showCardList.AddRange(cardInfo);
                }
				break;
            default:
                {
                    //默认卡牌
                    showCardList.AddRange(PluginSingleton<CardListMgr>.Instance.cardList);
                }break;
        }
        
        
        // A card is skipped only when a filter is set and its value differs. Example: with an
        // element selected and toggleCampType None, a card passes when RefCard.GetAttachType maps
        // its ElementID to that element, whatever its camp.
        foreach(var card in showCardList)
        {
            //属性选择
            if(RefCard.GetAttachType(card.cardData.ElementID) != toggleElementType && toggleElementType != ElementType.none)
                continue;

            if (card.cardData.CampType != toggleCampType && toggleCampType != CampType.None)
                continue;

            wrapData.Add(card);
        }
        
        if (Predicate != null) wrapData.RemoveAll(Predicate);
        if (Sort != null) wrapData.Sort(Sort);

        // Creates one fresh, unbound T per row and discards the earlier groups.
        wrapCardList = new List<T>();
        for (int i = 0; i < wrapData.Count; i++)
        {
            T group = new T();
            wrapCardList.Add(group);
        }
        
        wrapGrid.allItemCount = wrapData.Count;
        wrapGrid.ResetPosition();

    }

    /// <summary>
    /// Grid callback that reuses the GameObject _item for row _curIndex. It attaches the row's
    /// group, fills it with the card and rebinds the click, so the pooled object reports the card
    /// it now shows. Indices at or past wrapData.Count return early.
    /// </summary>
    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= wrapData.Count)
            return;

        T group = wrapCardList[_curIndex];
        CardInfo enterCard = wrapData[_curIndex];

        group.InitGroup(_item);
        group.SetCardGroupValue(enterCard);
        
		if(viewCardType == OwnCardType.Self_Level_Artifice_Tower)
		{
			group.SetLevelTowerCardGroupValue(enterCard);
		}


        group.SetOnClickCall(delegate
        {
            ClickItem(enterCard);

		}, false);

        // Skipped when _oldIndex no longer lies inside the list.
        if (ItemWrapOutEvent != null && _oldIndex < wrapData.Count)
		{
			 T outGroup = wrapCardList[_oldIndex];
			 CardInfo outCard = wrapData[_oldIndex];
			 ItemWrapOutEvent(outGroup, outCard, _oldIndex);
		}

        if (ItemWrapEnterEvent != null)
            ItemWrapEnterEvent(group, enterCard, _curIndex);
    }


    /// <summary>
    /// Redraws one card in place only if it is in wrapData and its index lies in wrapGrid's
    /// FirstItemIndex..LastItemIndex range, last exclusive. Other rows get new values the next time
    /// UpdateScrollView binds them. The enter event is raised again for the redrawn row.
    /// </summary>
    public void RefreshCardView(CardInfo _card)
    {
        int index = wrapData.IndexOf(_card);
        if(index < 0)
        {
            return;
        }

        if(index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            wrapCardList[index].SetCardGroupValue(_card);
            wrapCardList[index].SetOnClickCall(delegate
            {
                ClickItem(_card);
            }, false);

            if (ItemWrapEnterEvent != null)
                ItemWrapEnterEvent.Invoke(wrapCardList[index], _card, index);
        }
        
    }

    /// <summary>
    /// Searches only within the same index range and returns the group whose card field equals
    /// _card by ==. Returns null when the card is absent or out of range.
    /// </summary>
    public T GetCardGroup(CardInfo _card)
    {
        int index = wrapData.IndexOf(_card);
        if (index < 0)
        {
            return null;
        }

        if (index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            for (int i = 0; i < wrapCardList.Count; i++)
            {
                if(wrapCardList[i].card == _card)
                {
                    return wrapCardList[i];
                }
            }
        }
       
        return null;
    }

    public void SetCheckSprite(CardInfo _card, string _iconID)
    {
        var group = GetCardGroup(_card);
        if (group != null)
            group.SetCheckSprite(_iconID);
    }
    
    /// <summary>
    /// When _card is not in wrapData, index is -1 and the indexer throws. The catch leaves group
    /// null, and the event still fires with a null group and -1.
    /// </summary>
    public void ClickItem(CardInfo _card)
    {
        int index = wrapData.IndexOf(_card);
        if(ItemClickEvent != null)
        {
            T group = null;
            try { group = wrapCardList[index]; } catch { }
            ItemClickEvent(group, _card, index);
        }

	}
}
