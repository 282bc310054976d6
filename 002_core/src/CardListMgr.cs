/*
 * Keeps a client-side cache of the player's cards, cardList, in step with server packets. Init
 * registers a handler for each card-related reply and Clear removes the same handlers, so the two
 * lists must stay matching pairs. Send_ methods only build and send request packets; local changes
 * happen later, when the matching reply handler runs. Most handlers look a card up by sId and edit
 * it, or insert it through RefreshCardInfo. Query helpers read the same list, and the limit and
 * free-times fields feed the capacity check, the count label and inheritance.
 */
using core;
using c2g;
using Crystal;
using GC = Crystal.GC;

using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoEnum = core.ProtoEnum;

/// <summary>
/// Reached as PluginSingleton&lt;CardListMgr&gt;.Instance and, inside GetCardList, as
/// CardListMgr.Instance, so every caller shares one cardList.
/// </summary>
public class CardListMgr : PluginSingleton<CardListMgr>
{
	/// <summary>
	/// Entries added through RefreshCardInfo stay unique by sId, because an existing entry with the
	/// same sId is updated instead of a second one being added; order is arrival order, and
	/// GetCardList sorts a copy, not this list.
	/// </summary>
	public List<CardInfo> cardList = new List<CardInfo>();

	///<summary>
	/// 注册监听
	///</summary>
	public void Init()
	{
		// Every handler registered here has a matching UnregisterHandler call in Clear with the
		// same group, code and method; adding one here without the other leaves it attached after
		// Clear.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_LIST, OnGetCardList, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_INFO, OnGetCardInfoResult, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_DEL, OnDeleteCardResult, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_ADD, OnAddCard, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_EXP_CHANGE, OnCardExpChange, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_LEVEL_CHANGE, OnCardLevelChange, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_ACTIVE_SKILL, OnUpgradActiveSkill, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_LEADER_SKILL, OnUpgradLeaderSkill, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_PASSIVE_SKILL, OnUpgradPassiveSkill, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_BREAK, S0337_CardBreak, true);
		// Unlike the neighbouring registrations, this one passes false as the last argument.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK, S0338_CardReBreak, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK_COMPLETE, S0339_CardReBreakComplete, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK_EX, S033a_CardReBreakEx, true);

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_LIST, GC.S_CARD_INHERIT_FREE_TIMES ,S0325_InheritFreeTimes, true);

		// 卡牌天命
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_DESTINY, GC.S_STAR_LENG_LIGHTEN ,S180a_StarLangLighten, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GE.SC_CARD_DESTINY, GC.S_STAR_LENG_UPGRADE ,S180b_StarLangUpgrade, true);
    }

	///<summary>
	/// 取消监听
	///</summary>
	public void Clear()
	{
		// Mirrors Init one to one; each call must pass the same method that was registered, or
		// that handler stays attached.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_LIST, OnGetCardList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_INFO, OnGetCardInfoResult);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_DEL, OnDeleteCardResult);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.SC_CARD_ADD, OnAddCard);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_EXP_CHANGE, OnCardExpChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_LEVEL_CHANGE, OnCardLevelChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_ACTIVE_SKILL, OnUpgradActiveSkill);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_LEADER_SKILL, OnUpgradLeaderSkill);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_UPGRADE_PASSIVE_SKILL, OnUpgradPassiveSkill);

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_BREAK, S0337_CardBreak);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK, S0338_CardReBreak);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK_COMPLETE, S0339_CardReBreakComplete);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_REBREAK_EX, S033a_CardReBreakEx);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_LIST, GC.S_CARD_INHERIT_FREE_TIMES ,S0325_InheritFreeTimes);
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_DESTINY, GC.S_STAR_LENG_LIGHTEN ,S180a_StarLangLighten);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GE.SC_CARD_DESTINY, GC.S_STAR_LENG_UPGRADE ,S180b_StarLangUpgrade);
	}

	#region Send
	
	/// <summary>
	/// 请求卡牌列表
	/// </summary>
	///
	public void Send_RequireCardList()
	{ 
		// Only sends; the list arrives later in OnGetCardList, which replaces the whole cache.
		Session.session.Send(make_C0301_CardList.Make());
		
	 }

	/// <summary>
	/// /售卖卡牌
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	public void Send_DeleteCard(int _sid)
	{
		// The cache is not touched here; the card is removed only when OnDeleteCardResult sees a
		// successful reply.
		Session.session.Send(make_C0303_DelCard.Make(_sid));
	}

	/// <summary>
	/// /(单独)请求卡牌信息
	/// </summary>
	/// <param name='_sid'>
	/// _sid.卡牌sid
	/// </param>
	public void Send_GetCardInfo(int _sid)
	{
		// The reply is handled by OnGetCardInfoResult, which updates the cached card or inserts
		// it.
		Session.session.Send(make_C0302_CardInfo.Make(_sid));
	}

	/// <summary>
	/// /卡牌升阶
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	/// <param name='_sidList'>
	/// _sid list. 升阶需要的卡牌sid列表
	/// </param>
	/// <param name='_dustCount'>
	/// _dustCount. 使用的尘数量
	/// </param>
	public void Send_CardRankUp(long _sid ,List<long> _sidList, int _dustCount)
	{
		// Only sends the request; cardList is not modified here.
		Session.session.Send(make_C0311_CardRankUp.Make(_sid,_sidList,_dustCount));
	}
	
    /// <summary>
    /// 卡牌升星
    /// </summary>
    /// <param name="_sid">计划升星的卡牌长ID</param>
    /// <param name="_useID">额外的卡牌，用于吞噬的卡牌长ID</param>
    public void Send_CardStarLevelUp(long _sid, List<long> _useID)
    {
        Session.session.Send(make_C0312_CardStarLevelUp.Make(_sid, _useID));
    }


    /// <summary>
    /// //卡牌主动技能升级
    /// </summary>
    /// <param name='_sid'>
    /// _sid. 卡牌sid
    /// </param>
    public void Send_UpgradeCardActiveSkill(long _sid)
	{
		Session.session.Send(make_C0310_UpgradeCardActiveSkillLvl.Make(_sid));
	}

	/// <summary>
	/// //卡牌领导技能升级
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	public void Send_UpgradeLeaderSkill(long _sid)
	{
		Session.session.Send(make_C0313_UpgradeCardLeaderSkillLvl.Make(_sid));
	}

	/// <summary>
	/// //卡牌被动技能(1-5)升级
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	/// <param name='_passiveIdx'>
	/// _passive idx. 被动技能索引 1-5
	/// </param>
	public void Send_UpgradePassiveSkill(long _sid ,int _passiveIdx)
	{
		// _passiveIdx is passed through unchanged; OnUpgradPassiveSkill does not use it and
		// instead applies the whole list of passive levels in the reply.
		Session.session.Send(make_C0314_UpgradeCardPassiveSkillLvl.Make(_sid,_passiveIdx));
	}


	/// <summary>
	/// 卡牌觉醒
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	public void Send_CardAwake(long _sid)
	{
		Session.session.Send(make_C0316_CardAwaken.Make(_sid));
	}

	
	#region 突破
	
	/// <summary>
	/// /卡牌突破
	/// </summary>
	/// <param name='_cardSid'>
	/// _card sid. 被突破的卡牌
	/// </param>
	/// <param name='_sIdList'>
	/// _s id list. 突破需要的卡牌材料
	/// </param>
	/// <param name='_equipSIdList'>
	/// _equip s id list. 突破需要的装备卡牌
	/// </param>
	public void Send_C0337_CardBreak(long _cardSid ,List<long> _sIdList,List<long> _equipSIdList)
	{
		// On success, S0337_CardBreak replaces the card's break entry for the group id in the
		// reply and stores the returned order.
		Session.session.Send(make_C0337_CardBreak.Make(_cardSid,_sIdList,_equipSIdList));
	}

	/// <summary>
	///  卡牌重新突破洗点)
	/// </summary>
	/// <param name='_sid'>
	/// _sid.卡牌sid
	/// </param>
	/// <param name='_bid'>
	/// _bid. 突破组id
	/// </param>
	/// <param name='_isLock'>
	/// _is lock. 是否使用洗点锁
	/// </param> 
	/// <param name='_isHigh'>
	/// _is high.是否高级洗点
	/// </param>
	public void Send_C0338_CardReBreak(long _sid, int _bid ,bool _isLock ,bool _isHigh)
	{ 
		// Its success reply is ignored by S0338_CardReBreak; only failures produce a notice.
		Session.session.Send(make_C0338_CardReBreak.Make(_sid,_bid,_isLock,_isHigh));
	}

    /// <summary>
    /// 卡牌突破(全部洗点）
    /// </summary>
    /// <param name="cardSid">被突破的卡牌</param>
    /// <param name="bid">卡牌突破组id</param>
    /// <param name="cardRebreakType">突破的类型</param>
    public void Send_C033a_CardReBreakEx(long cardSid, int bid, int cardRebreakType)
    {
        // Always sends false as the last packet field, so callers cannot set it.
        Session.session.Send(make_C033a_CardReBreakEx.Make(cardSid,bid,cardRebreakType,false));
    }

	/// <summary>
	/// 完成刷取卡牌突破属性点
	/// </summary>
	/// <param name='_cardSid'>
	/// _card sid.卡牌sid
	/// </param>
	/// <param name='_bid'>
	/// _bid. 突破组id
	/// </param>
	public void Send_C0339_CardReBreakComplete(long _cardSid ,int _bid)
	{ 
		// On success, S0339_CardReBreakComplete overwrites the card's break entry for the group id
		// in the reply.
		Session.session.Send(make_C0339_CardReBreakComplete.Make(_cardSid,_bid));
	}

	#endregion

	/// <summary>
	/// //卡牌传承
	/// </summary>
	/// <param name='_fromCardSid'>
	/// _from card sid. 被传承者
	/// </param>
	/// <param name='_toCardSid'>
	/// _to card sid.接受传承者
	/// </param>
	/// <param name='_cardSidList'>
	/// _card sid list. 道具卡列表
	/// </param>
	/// <param name='_equipSidList'>
	/// _equip sid list.道具装备列表
	/// </param>
	public void Send_CardInherit( long _fromCardSid, long _toCardSid,List<long> _cardSidList, List<long> _equipSidList)
	{
		// Only sends; inheritFreeTimes changes separately, when an inherit-free-times packet
		// arrives.
		Session.session.Send(make_C0324_CardInherit.Make(_fromCardSid,_toCardSid,_cardSidList,_equipSidList));
	}



    /// <summary>
    /// 激活星魂项
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="costCardSids">卡片消耗</param>
    /// <param name="itemList">道具消耗</param>
    /// <param name="costEquipSids">装备卡消耗</param>
    public void Send_C180a_StarLangLighten(long sid, List<long> costCardSids, List<core.UniformItem.data> itemList, List<long> costEquipSids)
    {
        // The reply goes to S180a_StarLangLighten, which only reports failures; no cached card
        // data changes here or there.
        Session.session.Send(make_C180a_StarLangLighten.Make(sid, costCardSids, itemList, costEquipSids));
    }

    /// <summary>
    /// 星魂项升级
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="type"></param>
    /// <param name="times"></param>
    public void Send_C180b_StarLangUpgrade(long sid, int type, int times)
    {
        // The reply goes to S180b_StarLangUpgrade, which, like the lighten handler, changes no
        // cached data.
        Session.session.Send(make_C180b_StarLangUpgrade.Make(sid, type, times));
    }

	#endregion

	/// <summary>
	/// Returns true as soon as any cached card's StarLevel value at index 1 is 7 or higher, and
	/// false for an empty list; every card's StarLevel must have at least two elements, or the
	/// indexing throws.
	/// </summary>
	public bool CheckHasLegend()
	{
		foreach (var item in cardList)
		{
			if (item.cardData.StarLevel[1] >= 7)
			{
				return true;
			}
		}
		return false;
	}
	
	#region 返回值

	/// <summary>
	/// 刷新(添加)卡牌信息
	/// </summary>
	/// <param name='_card'>
	/// _card. 更新卡数据
	/// </param>
	public void RefreshCardInfo(core.CardInfo.data _card)
	{
		// Upsert by sId: a linear search finds the existing entry, and only when none matches is a
		// new CardInfo appended. Example: with sIds 5 and 9 cached, a packet for 9 updates the
		// second entry in place, while one for 12 appends a third.
		CardInfo newCard = null;
		for (int i=0,max=cardList.Count; i<max; ++i)
		{
			if (cardList[i].sId == _card.sId)
			{
				newCard = cardList[i];
				break;
			}
		}
		if (newCard == null)
		{
			newCard = new CardInfo();
			cardList.Add(newCard);
		}

		// An existing CardInfo object is updated rather than replaced, so references held
		// elsewhere to this card see the new data.
		newCard.SetData(_card, false);
	}
	
	/// <summary>
	/// 获取信息卡牌信息
	/// </summary>
	/// <returns>
	/// The player card info.
	/// </returns>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	public CardInfo GetPlayerCardInfo(long _sid)
	{
		// Returns the first entry whose sId equals _sid, or null; every handler below that edits a
		// card relies on this null to skip unknown sIds.
		for (int i =0 , max =cardList.Count; i<max; ++i)
		{
			if (cardList[i].sId == _sid)
			{
				return cardList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// /获取初始卡
	/// </summary>
	/// <returns>
	/// The player card info.
	/// </returns>
	
	public CardInfo GetInitCard()
	{
		// Returns null when the initial card's sId is not in the cache, for example while cardList
		// is still empty.
		return GetPlayerCardInfo(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.initCardSid);
	}

	/// <summary>
	/// /删除卡牌
	/// </summary>
	/// <param name='_sid'>
	/// _sid. 卡牌sid
	/// </param>
	public void DeleteCard(long _sid)
	{

		// Unknown sIds are ignored; only the first match is removed, which is the only one when
		// the cache was filled through RefreshCardInfo.
		CardInfo cur = GetPlayerCardInfo(_sid);
		if (cur != null)
		{
			cardList.Remove(cur);
		}
	}




	/// <summary>
	/// /获取指定refID的卡牌数量
	/// </summary>
	/// <returns>
	/// The card count.
	/// </returns>
	/// <param name='_refID'>
	/// _ref I. 卡牌refID
	/// </param>
	public int GetCardCount( int _refID) 
	{
		// Counts by template id (cardData.ID), not by sId, so copies of one card type add up:
		// three cached cards with ID 1001 give 3, and no match gives 0.
		int _cardCount =0; 
		for (int i =0 , max =cardList.Count; i<max; ++i)
		{
			if (cardList[i].cardData.ID == _refID)
			{
				_cardCount++;
			}
		}
		return _cardCount;
	}
	

	public List<CardInfo> GetRefIDList(int _refID)
	{
		// Same match rule as GetCardCount, but returns the matching CardInfo objects in cache
		// order; the new list belongs to the caller, while the objects are shared with the cache.
		List<CardInfo> outCard = new List<CardInfo>();

		for (int i =0 , max =cardList.Count; i<max; ++i)
		{
			if (cardList[i].cardData.ID == _refID)
			{
				outCard .Add(cardList[i]);
			}
		}

		return outCard;
	}




	/// <summary>
	/// /获取对应卡牌形式的集合
	/// </summary>
	/// <returns>
	/// The card list.
	/// </returns>
	/// <param name='_redicate'>
	/// _redicate.判断函数
	/// </param>
	/// <param name='_Sort'>
	/// _ sort.排序条件
	/// </param>
	public static List<CardInfo> GetCardList( Predicate<CardInfo> _redicate ,Comparison<CardInfo> _Sort)
	{
		// Copies the cache so that removing and sorting never shrink or reorder cardList itself.
		// RemoveAll drops cards for which _redicate returns true, so the predicate names cards to
		// exclude: with cards of levels 1, 5 and 10 and a predicate level < 5, the result holds
		// the level 5 and 10 cards. A null predicate or comparison skips that step.
		List<CardInfo> outCardInfoList = new List<CardInfo>(CardListMgr.Instance.cardList);
		if (_redicate != null)
		{
			outCardInfoList.RemoveAll(_redicate);
		}
		if (_Sort != null)
		{
			outCardInfoList.Sort(_Sort);
		}
		return outCardInfoList;
	}


	///<summary>
	/// 数据获取卡牌合法性
	///</summary>
	public bool CheckLimitCard(bool _pop =true)
	{
		// True only when the count is strictly above limitCardNum: 50 cards with a limit of 50
		// give false, and 51 give true. With _pop true, the default, the over-limit popup message
		// is sent before returning.
		if (cardList.Count>limitCardNum) 
		{
			if (_pop)
			{
				WinMsg.SendMsg(WinMsgType.PopupItemOutLimit,PrizeType.Card,0);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// /格式文字显示
	/// </summary>
	/// <returns>
	/// The count view.
	/// </returns>
	public string CardCountView()
	{
		int curCount= cardList.Count;
		int limitCount =limitCardNum;
		// Red tag when over the limit and green otherwise, matching CheckLimitCard's strict test;
		// only the count goes through FormatColorString, and the slash and limit are appended as
		// is. Example: 51 cards and a limit of 50 give a red 51 followed by /50.
		string color = (curCount > limitCount ? "[FF0000]" : "[00FF00]");

		return curCount.ToString().FormatColorString(color) + "/" + limitCount;
	}

	/// <summary>
	/// Capacity read by CheckLimitCard and CardCountView; it is 0 until something assigns it, so
	/// before then any non-empty list counts as over the limit.
	/// </summary>
	public int limitCardNum;

	/// <summary>
	/// Written only by S0325_InheritFreeTimes on a successful reply, so a failed reply keeps the
	/// last value.
	/// </summary>
	public int inheritFreeTimes;

	/// <summary>
	/// 数据获取是否有可装备卡
	/// </summary>
	/// <returns><c>true</c>, if has card can wear equip was checked, <c>false</c> otherwise.</returns>
	public bool CheckHasCardCanWearEquip()
	{
        // True at the first card whose IsCanWearEquipment returns true; false for an empty list.
        foreach (CardInfo item in cardList)
        {
            if (item.IsCanWearEquipment())
            {
                return true;
            }
        }
		return false;
	}

	#endregion

	#region 静态函数
        
	/// <summary>
	/// Works on the caller's list, not the cache. A null packet or sId 0 still appends a null, so
	/// each call adds exactly one entry and the output stays aligned with its input slots: inputs
	/// A, empty, B give [A, null, B]. Code reading that list must allow for null entries.
	/// </summary>
	public static CardInfo AddCard(List<CardInfo> cardList, core.CardInfo.data _card)
	{
		if (_card == null || _card.sId == 0)
		{
			cardList.Add(null);
			return null;
		}

		CardInfo newCard = new CardInfo();
		newCard.SetData(_card, false);
		cardList.Add(newCard);
		return newCard;
	}

    #endregion
	#region 接收协议

	///<summary>
	/// 处理拉取卡牌列表返回
	///</summary>
	void OnGetCardList(CrystalNetClient.NetworkPacket _msg)
	{
		// The cache is emptied before success is checked, so after a failed reply cardList stays
		// empty; on success it is rebuilt through RefreshCardInfo, which also merges any sId
		// repeated in the packet.
		S_CardList.data inMsg =_msg.GetPacketData<S_CardList.data>();
		
		cardList.Clear();
		if (inMsg.success)
		{
			for (int i =0, max=inMsg.cards.Count; i != max; i++)
			{
				core.CardInfo.data card= inMsg.cards[i];
				RefreshCardInfo(card);
			}


            // These requests and notifications run only after the whole list is rebuilt, so
            // CardListCountChanged listeners and the red-flag refresh see the final count.
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.Normal);
            WinMsg.SendMsg( WinMsgType.CardListCountChanged);
			PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();

            // 拉取命运点仿佛和本次请求卡牌并无不同，不过一些活动啥的，可能会用到，这部分属于内部请求
            PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
		}
	}


	///<summary>
	/// 请求单独卡牌结果
	///</summary>
	void OnGetCardInfoResult(CrystalNetClient.NetworkPacket _msg)
	{
		S_CardInfo.data inMsg =_msg.GetPacketData<S_CardInfo.data>();
		// No success flag is checked; the card in the reply is updated or inserted by sId.
		RefreshCardInfo(inMsg.card);
	}

	
	///<summary>
	/// 删除卡牌结果
	///</summary>
	void OnDeleteCardResult(CrystalNetClient.NetworkPacket _msg)
	{
		S_DelCard.data inMsg =_msg.GetPacketData<S_DelCard.data>();
		if (inMsg.success)
		{
			// Removal happens only on success; the same count notification and red-flag refresh as
			// OnGetCardList then run, followed by the fate info request.
			DeleteCard(inMsg.sId);
			WinMsg.SendMsg( WinMsgType.CardListCountChanged);
			PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();
            // 拉取命运点仿佛和本次请求卡牌并无不同，不过一些活动啥的，可能会用到，这部分属于内部请求
            PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
		}
	}

	///<summary>
	/// 添加卡牌("获得卡牌")
	///</summary>
	void OnAddCard(CrystalNetClient.NetworkPacket _msg)
	{
		S_AddCard.data inMsg =_msg.GetPacketData<S_AddCard.data>();

		// The check runs against the list as it was before RefreshCardInfo below adds or updates
		// this card, and moving it after that call would change what it sees; the fate info
		// request is sent only when it returns false.
		if(!CardTeamMgr.IsExistListByRefID(inMsg.card.refId, cardList))
		{
			// 拉取命运点仿佛和本次请求卡牌并无不同，不过一些活动啥的，可能会用到，这部分属于内部请求
		    PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
		}

		// Upsert, so a packet for an sId already cached updates it instead of adding a second
		// entry, and the count-changed message is still sent.
		RefreshCardInfo(inMsg.card);

		WinMsg.SendMsg(WinMsgType.CardListCountChanged);
		PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();
	}
	
	///<summary>
	/// 添加卡牌经验
	///</summary>
	void OnCardExpChange(CrystalNetClient.NetworkPacket _msg)
	{
		S_CardExpChange.data inMsg =_msg.GetPacketData<S_CardExpChange.data>();
		// Packets for sIds not in the cache are dropped silently; otherwise exp is replaced by the
		// server value, not added to.
		CardInfo cardInfo = GetPlayerCardInfo(inMsg.sId);
		if (cardInfo ==null)
		{
			return;
		}

		cardInfo.exp = inMsg.exp;
	}

	///<summary>
	/// 卡牌等级改变
	///</summary>
	void OnCardLevelChange(CrystalNetClient.NetworkPacket _msg)
	{
		S_CardLevelChange.data inMsg =_msg.GetPacketData<S_CardLevelChange.data>();
		// Same lookup rule as the exp handler; the level is overwritten with the server value.
		CardInfo cardInfo = GetPlayerCardInfo(inMsg.sId);
		if (cardInfo ==null)
		{
			return;
		}

		cardInfo.level = inMsg.lvl;
	}


	///<summary>
	/// 升级领导技能结果
	///</summary>
	void OnUpgradLeaderSkill(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_UpgradeCardLeaderSkillLvl.data PacketData =_msg.GetPacketData<c2g.S_UpgradeCardLeaderSkillLvl.data>();
		switch (PacketData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS :
				
				// The lookup runs only on success; any other result shows the enum's name as a
				// system notice.
				CardInfo CardInfo = GetPlayerCardInfo(PacketData.sId);
				if (CardInfo == null)
				{
					return;
				}
				// Clamps to at least 1, so a reply level of 0 is stored as 1 while 3 stays 3.
				CardInfo.leaderSkillLv = Mathf.Max(1,PacketData.leaderSkillLvl);
				break;
			default :
				GameMessage.ShowSystemNoticeEx(PacketData.res.ToString(),MessageWindowType.SystemPrompt);
				break;
		}
	}
	///<summary>
	/// 升级主动技能结果
	///</summary>
	void OnUpgradActiveSkill(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_UpgradeCardActiveSkillLvl.data PacketData =_msg.GetPacketData<c2g.S_UpgradeCardActiveSkillLvl.data>();
		switch (PacketData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS :
				
				CardInfo CardInfo = GetPlayerCardInfo(PacketData.sId);
				if (CardInfo == null)
				{
					return;
				}
				// Same clamp as the leader skill, so this level is never stored below 1.
				CardInfo.activeSkillLv = Mathf.Max( 1, PacketData.activeSkillLvl);
				break;
			default :
				//错误弹出提示
				GameMessage.ShowSystemNoticeEx(PacketData.res.ToString(), MessageWindowType.SystemPrompt);
				break;
		}
	}

	///<summary>
	/// 升级被动技能结果
	///</summary>
	void OnUpgradPassiveSkill(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_UpgradeCardPassiveSkillLvl.data PacketData =_msg.GetPacketData<c2g.S_UpgradeCardPassiveSkillLvl.data>();
		switch (PacketData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS :
				CardInfo CardInfo = GetPlayerCardInfo(PacketData.sId);
				if (CardInfo == null)
				{
					return;
				}

				// Copies levels pairwise and stops at the shorter of the reply list and the card's
				// passiveCount: six levels against a passiveCount of 5 apply the first five, and
				// two levels leave the slots from index 2 on unchanged. RefreshPassive then runs
				// once, after all levels are set.
				for(int i = 0; i < PacketData.passiveSkillLvls.Count && i < CardInfo.passiveCount; i++)
				{
					CardInfo.SetSkillRealLevel(i, PacketData.passiveSkillLvls[i]);
				}

				CardInfo.RefreshPassive();
				break;
			// Failure shows a fixed message key, not the result name used by the other skill
			// handlers.
			default :
				//错误弹出提示
				GameMessage.ShowMessage("PassiveUpgradeFail");
				break;

		}
	}

	#region 突破

	/// <summary>
	/// 卡牌突破
	/// </summary>
	/// <param name="msg"></param>
	private void S0337_CardBreak(CrystalNetClient.NetworkPacket msg)
    {
		var packetData = msg.GetPacketData<S_CardBreak.data>();
		switch (packetData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
				var card = GetPlayerCardInfo(packetData.cardBreakInfo.cardSid);
				if (card != null)
				{
					// Replaces the whole entry for this break group id with a new CardBreakInfo
					// built from the packet, and stores the order from the reply; an unknown card
					// sId is skipped without a log.
					card.cardBreakInfos[packetData.cardBreakInfo.bId] = new CardBreakInfo(packetData.cardBreakInfo);
					card.breakOrder = packetData.order;
				}
				break;

			default:
				GameMessage.ShowSystemNoticeEx(packetData.res.ToString(),MessageWindowType.SystemPrompt);
				break;

		}
    }

	/// <summary>
	/// 卡牌重新突破
	/// </summary>
	/// <param name="msg"></param>
	private void S0338_CardReBreak(CrystalNetClient.NetworkPacket msg)
    {
		var packetData = msg.GetPacketData<S_CardReBreak.data>();
		switch (packetData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:

				// Success needs no local change here; in this class, break data is written only by
				// the break and re-break-complete replies.
				break;
			default:
				GameMessage.ShowSystemNoticeEx(packetData.res.ToString(), MessageWindowType.SystemPrompt);
				break;

		}
	}

	private void S0339_CardReBreakComplete(CrystalNetClient.NetworkPacket msg)
    {
		var packetData = msg.GetPacketData<S_CardReBreakComplete.data>();
		switch (packetData.res)
		{
			case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
				// Unlike S0337_CardBreak, a missing card is logged as an error and breakOrder is
				// left unchanged.
				var card = GetPlayerCardInfo(packetData.cardBreakInfo.cardSid);
				if (card != null)
					card.cardBreakInfos[packetData.cardBreakInfo.bId] = new CardBreakInfo(packetData.cardBreakInfo);
				else
					Debug.LogError("找不到卡牌,SID:  " + packetData.cardBreakInfo.cardSid);
				break;
			default:
				GameMessage.ShowSystemNoticeEx(packetData.res.ToString(), MessageWindowType.SystemPrompt);
				break;

		}
	}

    private void S033a_CardReBreakEx(CrystalNetClient.NetworkPacket msg)
    {
        var packetData = msg.GetPacketData<S_CardReBreakEx.data>();
        switch (packetData.res)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                // Success changes nothing locally; only failures show a notice.
                break;
			default:
                GameMessage.ShowSystemNoticeEx(packetData.res.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

	#endregion

	/// <summary>
	/// 传承剩余次数回包
	/// </summary>
	private void S0325_InheritFreeTimes(CrystalNetClient.NetworkPacket msg)
    {
		var packetData = msg.GetPacketData<S_CardInheritFreeTimes.data>();
		// Only a successful reply updates the count; failures are ignored without a notice.
		if (packetData.res == ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			inheritFreeTimes = packetData.freeTimes;
		}
		
	}

    private void S180a_StarLangLighten(CrystalNetClient.NetworkPacket msg)
    {
        var packetData = msg.GetPacketData<S_StarLangLighten.data>();
        switch (packetData.result)
        {
            // Only the result is read: success changes no card data, and any other StarLengResult
            // is shown by name.
            case ProtoEnum.StarLengResult.STAR_LENG_RESULT_OK:
                break;

            default:
                GameMessage.ShowSystemNoticeEx(packetData.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

    private void S180b_StarLangUpgrade(CrystalNetClient.NetworkPacket msg)
    {
        var packetData = msg.GetPacketData<S_StarLangUpgrade.data>();
        switch (packetData.result)
        {
            // Same handling as the lighten reply: no local change on success, and the result name
            // is shown on failure.
            case ProtoEnum.StarLengResult.STAR_LENG_RESULT_OK:
                break;

            default:
                GameMessage.ShowSystemNoticeEx(packetData.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

	#endregion
}
