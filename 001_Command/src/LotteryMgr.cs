/*
 * Drives the card-draw screens: it checks costs locally, sends draw requests, and stores the
 * server's draw state and results. OnGetDrawCardInfo loads DivinationData from the server packet,
 * recomputes the free-draw flags, and hooks the three Update*Free methods onto Session.onUpdate so
 * the flags and timer callbacks keep refreshing; GetInfoCallback listeners run last. Each draw
 * method picks a numeric draw type (0 gold, 1 crystal, 3 magic, 4 activity, 5 to 8 element) and
 * goes through Send_RequireDrawCard. The reply lands in OnGetDrawCardResult as drawCardResult and
 * drawCount. Init must run first, so that handlers and the normal, rare, magic and activity
 * configs exist.
 */
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LotteryMgr : Singleton<LotteryMgr>
{
	/// <summary>
	/// Client copy of the server's draw state. Timers are kept as absolute DateTime deadlines
	/// computed when SetData runs, so the Update*Free methods can compare them with DateTime.Now
	/// without more server traffic.
	/// </summary>
	public class DivinationData
	{
		public int alreadyGoldFree;

		public int alreadyCrystalFree;

		public DateTime normalCompleteTime = DateTime.Now;

		public DateTime rareCompleteTime = DateTime.Now;

		public int rareSurplusTime;

		public int legendRate;

		public bool hasFirstTenCrystalDraw;

		public int magicRebate = 100;

		public DateTime specialBeginDate = DateTime.Now;

		public DateTime specialEndDate = DateTime.Now;

		public int specialRate;

		public bool specialOpen;

		public List<CardInfo> drawCards = new List<CardInfo>();

		public bool elementOpen;

		public DateTime elementBeginDate = DateTime.Now;

		public DateTime elementEndDate = DateTime.Now;

		public int elementRate;

		public int alreadyElementFree;

		public DateTime elementCompleteTime = DateTime.Now;

		public void SetData(core.RandomCardInfo.data _data)
		{
			alreadyGoldFree = _data.goldFreeDraw;
			// Remaining seconds become a local deadline: a goldFreeDrawRemainTime of 300 received
			// now gives a deadline five minutes ahead, while 0 or a negative value gives a
			// deadline already reached.
			normalCompleteTime = DateTime.Now.AddSeconds((double)_data.goldFreeDrawRemainTime);
			alreadyCrystalFree = _data.crystalFreeDraw;
			rareCompleteTime = DateTime.Now.AddSeconds((double)_data.crystalFreeDrawRemainTime);
			rareSurplusTime = _data.nextDrawRareCardTimes;
			legendRate = _data.crystalDrawCardRate;
			specialRate = _data.magicDrawCardRate;
			// The magic event dates arrive as numbers that are scaled by 1000 before
			// TimeUtil.FromUTC turns them into DateTime values.
			specialBeginDate = TimeUtil.FromUTC(_data.magicDrawBeginDate * 1000L);
			specialEndDate = TimeUtil.FromUTC(_data.magicDrawEndDate * 1000L);
			specialOpen = _data.isMagicDrawOpen;
			// elementOpen is not read from _data here. Under the jpElementDraw flag, if it is
			// already true while the magic draw is open, it is forced off so that only the magic
			// draw stays open.
			if (PluginSingleton<VersionMgr>.Instance.jpElementDraw && elementOpen && specialOpen)
			{
				Debug.LogError("不能同时开启魔神占卜和元素占卜，如果开启，默认开启魔神");
				elementOpen = false;
			}
			// drawCards is rebuilt from scratch on each call; entries whose ID has no
			// RefUniformItem are logged and skipped.
			drawCards.Clear();
			for (int i = 0; i < _data.magicDrawCards.Count; i++)
			{
				CardInfo cardInfo = new CardInfo();
				RefUniformItem refUniformItem = RefUniformItem.GetRef(_data.magicDrawCards[i]);
				if (refUniformItem == null)
				{
					Debug.LogError("魔神占卜配置奖励卡牌请配置总表ID");
					continue;
				}
				cardInfo.SetRefData(refUniformItem.ItemID, 1);
				// With enSpecialDivLegendCardShowOne, a card is added and then removed again if
				// its card ID now appears twice, so each ID is listed once: entries resolving to
				// cards A, B, A give [A, B]. Without the flag, every resolved entry is kept,
				// duplicates included.
				if (PluginSingleton<VersionMgr>.Instance.enSpecialDivLegendCardShowOne)
				{
					drawCards.Add(cardInfo);
					int num = 0;
					for (int j = 0; j < drawCards.Count; j++)
					{
						if (drawCards[j].cardData.ID == cardInfo.cardData.ID)
						{
							num++;
						}
					}
					if (num >= 2)
					{
						drawCards.Remove(cardInfo);
					}
				}
				else
				{
					drawCards.Add(cardInfo);
				}
			}
			hasFirstTenCrystalDraw = _data.hasFirstTenCrystalDraw;
			// magicRebate is a percentage used by the magic draws; its field default of 100 means
			// full price until a packet sets it.
			magicRebate = _data.magicDiscount;
		}
	}

	/// <summary>
	/// normalFree, rareFree and elementFree are recomputed by the Update*Free methods. The
	/// single-draw methods read them to send a free request without an item check, and elementFree
	/// is shared by all four element draws.
	/// </summary>
	public bool normalFree;

	public bool rareFree;

	public bool elementFree;

	/// <summary>
	/// drawType and once hold the draw type and the single-or-ten flag of the last successful draw
	/// reply.
	/// </summary>
	public int drawType;

	public int elementType;

	public RefRandomCard normalRandom;

	public RefRandomCard rareRandom;

	public RefRandomCard magicRandom;

	public RefRandomCard activityRandom;

	public RefRandomCard earthRandom;

	public RefRandomCard waterRandom;

	public RefRandomCard fireRandom;

	public RefRandomCard windRandom;

	public bool once = true;

	public DivinationData divinationData = new DivinationData();

	/// <summary>
	/// drawCardResult and drawCount are filled side by side from the last successful reply;
	/// drawCount gets an entry for every prize, whether or not it became a card.
	/// </summary>
	public List<CardInfo> drawCardResult = new List<CardInfo>();

	public List<int> drawCount = new List<int>();

	/// <summary>
	/// isShowTip is raised by the lucky-value packet and lowered by either magic draw method once
	/// its cost check has run.
	/// </summary>
	public bool isShowTip;

	/// <summary>
	/// GetInfoCallback runs after each info packet. The three TimeOver lists run on every update in
	/// which their deadline has passed, not just once.
	/// </summary>
	public List<EventDelegate> GetInfoCallback = new List<EventDelegate>();

	public List<EventDelegate> NormalTimeOverCall = new List<EventDelegate>();

	public List<EventDelegate> RareTimeOverCall = new List<EventDelegate>();

	public List<EventDelegate> ElementTimeOverCall = new List<EventDelegate>();

	/// <summary>
	/// Filled only under jpMagicDraw while the magic draw is open, using entries 1 and 2 of the
	/// packet's magicDrawCards.
	/// </summary>
	public List<int> magicDrawCards = new List<int>();

	public Dictionary<int, SpecialRewardInfo> specialRewardList = new Dictionary<int, SpecialRewardInfo>();

	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 32, OnGetDrawCardInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 34, OnGetDrawCardResult, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 192, OnShowRewardInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 193, OnShowLuckyValueTip, true);
		// The draw methods dereference these configs, so Init must run before any of them is
		// called.
		normalRandom = RefRandomCard.GetRandomCardInfo(RandomCard_Type.RCT_Normal);
		rareRandom = RefRandomCard.GetRandomCardInfo(RandomCard_Type.RCT_Rare);
		magicRandom = RefRandomCard.GetRandomCardInfo(RandomCard_Type.RCT_Special);
		activityRandom = RefRandomCard.GetRandomCardInfo(RandomCard_Type.RCT_Activity);
	}

	public void Clear()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 32, OnGetDrawCardInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 34, OnGetDrawCardResult);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 192, OnShowRewardInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 193, OnShowLuckyValueTip);
	}

	private void UpdateGoldFree()
	{
		// The remaining time is truncated to whole seconds, so a deadline 0.6 s away already
		// counts as 0 and is treated as reached.
		int num = (int)divinationData.normalCompleteTime.Subtract(DateTime.Now).TotalSeconds;
		if (num <= 0)
		{
			EventDelegate.Execute(NormalTimeOverCall);
			// The draw is free only if the deadline has passed and fewer free draws were used than
			// the config allows: with FreeTimes 5, an alreadyGoldFree of 4 gives true and 5 gives
			// false. Every other path resets the flag to false.
			if (divinationData.alreadyGoldFree < normalRandom.FreeTimes)
			{
				normalFree = true;
				return;
			}
		}
		normalFree = false;
	}

	private void UpdateCrystalFree()
	{
		int num = (int)divinationData.rareCompleteTime.Subtract(DateTime.Now).TotalSeconds;
		if (num <= 0)
		{
			EventDelegate.Execute(RareTimeOverCall);
			if (divinationData.alreadyCrystalFree < rareRandom.FreeTimes)
			{
				rareFree = true;
				return;
			}
		}
		rareFree = false;
	}

	private void UpdateElmentFree()
	{
		int num = (int)divinationData.elementCompleteTime.Subtract(DateTime.Now).TotalSeconds;
		if (num <= 0)
		{
			EventDelegate.Execute(ElementTimeOverCall);
			RefRandomCard refRandomCard = null;
			// elementType selects the element config: 1 earth, 2 water, 3 fire, 4 wind. Any other
			// value, or a null config, returns early and leaves elementFree at its previous value
			// instead of clearing it.
			switch (Singleton<LotteryMgr>.Instance.elementType)
			{
			case 1:
				refRandomCard = Singleton<LotteryMgr>.Instance.earthRandom;
				break;
			case 2:
				refRandomCard = Singleton<LotteryMgr>.Instance.waterRandom;
				break;
			case 3:
				refRandomCard = Singleton<LotteryMgr>.Instance.fireRandom;
				break;
			case 4:
				refRandomCard = Singleton<LotteryMgr>.Instance.windRandom;
				break;
			default:
				return;
			}
			if (refRandomCard == null)
			{
				return;
			}
			if (divinationData.alreadyElementFree < refRandomCard.FreeTimes)
			{
				elementFree = true;
				return;
			}
		}
		elementFree = false;
	}

	public void GoldDrawOnce()
	{
		RefUniformItem refUniformItem = RefUniformItem.GetRef(normalRandom.CostItemID);
		// A free draw skips the item check; otherwise the request is sent only if the player holds
		// OneCost of the config's cost item.
		if (normalFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, normalRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(0, normalFree);
		}
	}

	public void GoldDrawTenTimes()
	{
		RefUniformItem refUniformItem = RefUniformItem.GetRef(normalRandom.CostItemID);
		// Ten-draws never use the free flag and pass _once as false.
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, normalRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(0, false, false);
		}
	}

	public void CrystalDrawOnce()
	{
		RefUniformItem refUniformItem = RefUniformItem.GetRef(rareRandom.CostItemID);
		// When the Divination activity icon is in any state other than IST_Forever, the activity
		// discount percentage applies: a discount of 80 with OneCost 300 gives 240. The cast to
		// int truncates, so OneCost 299 gives 239.
		bool flag = PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.Divination) != IconShowType.IST_Forever;
		float num = (!flag) ? ((float)rareRandom.OneCost) : ((float)((float)PluginSingleton<ActivityMgr>.Instance.divinationRebate.discount / 100f) * rareRandom.OneCost);
		if (rareFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, (int)num, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(1, rareFree);
		}
	}

	public void CrystalDrawTenTimes()
	{
		RefUniformItem refUniformItem = RefUniformItem.GetRef(rareRandom.CostItemID);
		bool flag = PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.Divination) != IconShowType.IST_Forever;
		float num = (!flag) ? ((float)rareRandom.TenCost) : ((float)((float)PluginSingleton<ActivityMgr>.Instance.divinationRebate.discount / 100f) * rareRandom.TenCost);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, (int)num, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(1, false, false);
		}
	}

	public void MagicDrawOnce()
	{
		if (!divinationData.specialOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(magicRandom.CostItemID);
		// magicRebate is a percentage of the config cost: 100 keeps OneCost unchanged and 50
		// halves it, and the int cast below truncates any fraction.
		float num = (float)((float)divinationData.magicRebate / 100f) * magicRandom.OneCost;
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, (int)num, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(3);
		}
		// The tip flag is cleared whenever the event is open, whether or not the cost check let
		// the request go out.
		isShowTip = false;
	}

	public void MagicDrawTenTimes()
	{
		if (!divinationData.specialOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(magicRandom.CostItemID);
		float num = (float)((float)divinationData.magicRebate / 100f) * magicRandom.TenCost;
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, (int)num, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(3, false, false);
		}
		isShowTip = false;
	}

	public void ActivityDrawOnce()
	{
		if (PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.CollectExchange) == IconShowType.IST_Forever)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		// The end time is scaled by 1000 before conversion and compared with VersionMgr's clock
		// rather than DateTime.Now; any negative remainder means the event is over.
		DateTime dateTime = TimeUtil.FromUTC((long)PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.endTime * 1000L);
		TimeSpan t = dateTime - PluginSingleton<VersionMgr>.Instance.Now;
		if (t.TotalHours < 0.0)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		// A pending free try sends a free request with no item check.
		if (PluginSingleton<ActivityMgr>.Instance.HasFreeTry == 1)
		{
			Send_RequireDrawCard(4, true);
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(activityRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, activityRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(4, false);
		}
	}

	public void ActivityTenTimes()
	{
		if (PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.CollectExchange) == IconShowType.IST_Forever)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		DateTime dateTime = TimeUtil.FromUTC((long)PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.endTime * 1000L);
		TimeSpan t = dateTime - PluginSingleton<VersionMgr>.Instance.Now;
		if (t.TotalHours < 0.0)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(activityRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, activityRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(4, false, false);
		}
	}

	public void EarthDrawOnce()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		// All four element draws share elementFree, which is computed from whichever config
		// elementType selects.
		RefUniformItem refUniformItem = RefUniformItem.GetRef(earthRandom.CostItemID);
		if (elementFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, earthRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(5, elementFree);
		}
	}

	public void EarthDrawTenTimes()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(earthRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, earthRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(5, false, false);
		}
	}

	public void WaterDrawOnce()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(waterRandom.CostItemID);
		if (elementFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, waterRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(6, elementFree);
		}
	}

	public void WaterDrawTenTimes()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(waterRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, waterRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(6, false, false);
		}
	}

	public void FireDrawOnce()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(fireRandom.CostItemID);
		if (elementFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, fireRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(7, elementFree);
		}
	}

	public void FireDrawTenTimes()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(fireRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, fireRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(7, false, false);
		}
	}

	public void WindDrawOnce()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(windRandom.CostItemID);
		if (elementFree || ItemMgr.CheckItemCount(refUniformItem.ItemType, windRandom.OneCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(8, elementFree);
		}
	}

	public void WindDrawTenTimes()
	{
		if (!divinationData.elementOpen)
		{
			GameMessage.ShowMessage("ActivityTimeOut");
			return;
		}
		RefUniformItem refUniformItem = RefUniformItem.GetRef(windRandom.CostItemID);
		if (ItemMgr.CheckItemCount(refUniformItem.ItemType, windRandom.TenCost, refUniformItem.ItemID))
		{
			Send_RequireDrawCard(8, false, false);
		}
	}

	private void OnGetDrawCardInfo(NetworkPacket _msg)
	{
		S_DrawRandomCardInfo.data packetData = _msg.GetPacketData<S_DrawRandomCardInfo.data>();
		divinationData.SetData(packetData.randomCardInfo);
		if (PluginSingleton<VersionMgr>.Instance.jpMagicDraw && packetData.randomCardInfo.isMagicDrawOpen)
		{
			magicDrawCards.Clear();
			// Reads entries 1 and 2 of magicDrawCards and skips entry 0, so the packet list needs
			// at least three entries.
			magicDrawCards.Add(packetData.randomCardInfo.magicDrawCards[1]);
			magicDrawCards.Add(packetData.randomCardInfo.magicDrawCards[2]);
		}
		// Running the updates once here sets the free flags immediately instead of waiting for the
		// next Session.onUpdate tick, so GetInfoCallback listeners see current values.
		UpdateGoldFree();
		UpdateCrystalFree();
		UpdateElmentFree();
		EventDelegate.Add(Session.onUpdate, UpdateGoldFree);
		EventDelegate.Add(Session.onUpdate, UpdateCrystalFree);
		EventDelegate.Add(Session.onUpdate, UpdateElmentFree);
		EventDelegate.Execute(GetInfoCallback);
	}

	private void OnGetDrawCardResult(NetworkPacket _msg)
	{
		S_DrawRandomCards.data packetData = _msg.GetPacketData<S_DrawRandomCards.data>();
		switch (packetData.res)
		{
		case GeneralErrorResult.Result_OK:
			drawType = packetData.type;
			once = packetData.once;
			drawCardResult.Clear();
			drawCount.Clear();
			for (int i = 0; i != packetData.cards.Count; i++)
			{
				FightPrize.data data = packetData.cards[i];
				// Prize type 8 becomes a full card via SetRefData and type 13 a chip via
				// SetChipData. Other types add no CardInfo but still add to drawCount, so the two
				// lists can differ in length and in index.
				if (data.prizeType == 8)
				{
					CardInfo cardInfo = new CardInfo();
					cardInfo.SetRefData(data.prizeID, 1);
					drawCardResult.Add(cardInfo);
				}
				else if (data.prizeType == 13)
				{
					CardInfo cardInfo2 = new CardInfo();
					cardInfo2.SetChipData(data.prizeID);
					drawCardResult.Add(cardInfo2);
				}
				drawCount.Add(data.amount);
			}
			break;
		default:
			// On any error, the draw info is requested again so that local free flags and timers
			// resync, and the name of the result enum is passed to ShowMessage.
			Send_RequireDrawCardInfo();
			GameMessage.ShowMessage(packetData.res.ToString());
			break;
		}
	}

	private void OnShowRewardInfo(NetworkPacket _msg)
	{
	}

	private void OnShowLuckyValueTip(NetworkPacket _msg)
	{
		isShowTip = true;
	}

	public void Send_RequireDrawCardInfo()
	{
		Session.session.Send(make_C0320_DrawRandomCardInfo.Make());
	}

	public void Send_RequireDrawCard(int _type, bool _free = false, bool _once = true)
	{
		// The request goes out only when CardListMgr.CheckLimitCard(true) returns false; otherwise
		// nothing is sent.
		if (!PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
		{
			Session.session.Send(make_C0322_DrawRandomCards.Make(_type, _free, _once));
		}
	}

	public void Send_RequireSpeicalRewardInfo()
	{
	}
}
