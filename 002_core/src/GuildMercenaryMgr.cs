/*
 * Keeps the guild's mercenary cards on the client in two lists: cards whose owner id equals the
 * player's id go to selfMercenaryList, and all others go to mercenaryList. Server replies for the
 * full list, an add or update, a removal and equipment details all pass through
 * RefreshMercenaryCardInfo, GetMercenaryCardInfo and DeleteCard, which keep a card's sId unique
 * within each list. The Send_ methods issue the requests, and Init and Clear register and remove
 * the same four reply handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class GuildMercenaryMgr : PluginSingleton<GuildMercenaryMgr>
{
	public List<CardInfo> selfMercenaryList = new List<CardInfo>();
	public List<CardInfo> mercenaryList = new List<CardInfo>();

	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 48, S1130_GuildMercenaryList, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 51, S1133_GuildMercenaryCardAddOrUpdate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 52, S1134_GuildMercenaryCardRemove, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 53, S1135_QueryGuildMercenaryCardEquipInfo, true);
	}

    public void Clear()
    {
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 48, S1130_GuildMercenaryList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 51, S1133_GuildMercenaryCardAddOrUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 52, S1134_GuildMercenaryCardRemove);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 53, S1135_QueryGuildMercenaryCardEquipInfo);
    }

	public void RefreshMercenaryCardInfo(core.MercenaryCardInfo.data _card)
	{
		MercenaryCard _mercenaryCard = null;
		// The owner id decides which list the card goes into; if a card's owner changes, its old
		// entry in the other list stays.
		if(_card.cid != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
		{
			for (int i = 0, count = mercenaryList.Count; i < count; i++)
			{
				if (mercenaryList[i].sId == _card.cardSid)
				{
                    // A card found by sId is updated in place; otherwise a new MercenaryCard is
                    // added to the end of the list.
                    _mercenaryCard = mercenaryList[i] as MercenaryCard;
					break;
				}
			}
			if (_mercenaryCard == null)
			{
				_mercenaryCard = new MercenaryCard();
				mercenaryList.Add(_mercenaryCard);
			}
		}
		else
		{
			for (int i = 0, count = selfMercenaryList.Count; i < count; i++)
			{
				if (selfMercenaryList[i].sId == _card.cardSid)
				{
                    _mercenaryCard = selfMercenaryList[i] as MercenaryCard;
					break;
				}
			}
			if (_mercenaryCard == null)
			{
				_mercenaryCard = new MercenaryCard();
				selfMercenaryList.Add(_mercenaryCard);
			}
		}
		_mercenaryCard.SetData(_card);
	}

	/// <summary>
	/// Searches other players' cards first, then the player's own; returns null if neither list has
	/// the sId.
	/// </summary>
	public MercenaryCard GetMercenaryCardInfo(long _sid)
	{
		for (int i = 0, count = mercenaryList.Count; i < count; i++)
		{
			if (mercenaryList[i].sId == _sid)
			{
				return mercenaryList[i] as MercenaryCard;
			}
		}
		for (int i = 0, count = selfMercenaryList.Count; i < count; i++)
		{
			if (selfMercenaryList[i].sId == _sid)
			{
				return selfMercenaryList[i] as MercenaryCard;
			}
		}
		return null;
	}
	public void DeleteCard(long _sid)
	{
		MercenaryCard _mercenaryCard = GetMercenaryCardInfo(_sid);
		if (_mercenaryCard != null)
		{
			// Removes from both lists because no record is kept of which list holds the card;
			// removing an absent item does nothing.
			mercenaryList.Remove(_mercenaryCard);
			selfMercenaryList.Remove(_mercenaryCard);
		}
	}

	public bool CheckCardMercenary(CardInfo _card)
	{
		for (int i = 0; i < selfMercenaryList.Count; i++)
		{
			// True if any of the player's own mercenaries has the same card ID as the given card,
			// or has a ConnectionID equal to that card's ID.
			if(selfMercenaryList[i].cardData.ID == _card.cardData.ID || selfMercenaryList[i].cardData.ConnectionID == _card.cardData.ID)
			{
				return true;
			}
		}
		return false;
	}

	#region Packet
	void S1130_GuildMercenaryList(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildMercenaryList.data data = _msg.GetPacketData<c2g.S_GuildMercenaryList.data>();
		// Both lists are emptied first, so cards missing from the full-list reply disappear.
		mercenaryList.Clear();
		selfMercenaryList.Clear();
		for (int i = 0; i < data.cards.Count; i++)
		{
			RefreshMercenaryCardInfo(data.cards[i]);
		}
	}

	void S1133_GuildMercenaryCardAddOrUpdate(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildMercenaryCardAddOrUpdate.data data = _msg.GetPacketData<c2g.S_GuildMercenaryCardAddOrUpdate.data>();
		RefreshMercenaryCardInfo(data.card);
	}

	void S1134_GuildMercenaryCardRemove(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildMercenaryCardRemove.data data = _msg.GetPacketData<c2g.S_GuildMercenaryCardRemove.data>();
		DeleteCard(data.cardSid);
	}

	private void S1135_QueryGuildMercenaryCardEquipInfo(CrystalNetClient.NetworkPacket _msg)
	{
        c2g.S_QueryGuildMercenaryCardEquipInfo.data data = _msg.GetPacketData<c2g.S_QueryGuildMercenaryCardEquipInfo.data>();
		MercenaryCard _mercenaryCard = GetMercenaryCardInfo(data.cardSid);
		// Equipment details apply only to a card already in one of the lists; a reply for an
		// unknown sId is ignored.
		if (_mercenaryCard != null)
		{
			_mercenaryCard.SetData(data.card, false);
			List<EquipInfo> _equipList = new List<EquipInfo>();
			foreach (core.EquipInfo.data _cardData in data.equipList)
			{
				EquipInfo _equip = new EquipInfo();
                _equip.SetData(_cardData);
				_equipList.Add(_equip);
			}
			// A new equipment list is built from each reply and then passed to the card.
			_mercenaryCard.RefreshExtraEquips(_equipList);
		}
	}

	//C1130_GuildMercenaryList
	public void Send_QueryGuildMercenaryList()
	{
		Session.session.Send(make_C1130_GuildMercenaryList.Make());
	}

	//C1131_GuildMercenaryGarrison
	public void Send_GuildMercenaryGarrison(long _sid)
	{
		Session.session.Send(make_C1131_GuildMercenaryGarrison.Make(_sid));
	}

	//C1132_GuildMercenaryGarrisonReturn
	public void Send_GuildMercenaryGarrisonReturn(long _sid)
	{
		Session.session.Send(make_C1132_GuildMercenaryGarrisonReturn.Make(_sid));
	}

    //C1135_QueryGuildMercenaryCardEquipInfo
	public void Send_QueryGuildMercenaryCardEquipInfo(long _sid, long _onwerId)
    {
        Session.session.Send(make_C1135_QueryGuildMercenaryCardEquipInfo.Make(_sid, _onwerId));
    }
	#endregion
}

public class MercenaryCard : CardInfo
{
	public int garrPastTime;
	public int income;
	public int hired;
	public int price;

	/// <summary>
	/// Each call resets experience to 0, skills 0 to 3 to level 1 and rune slots 0 to 4 to empty,
	/// then fills the remaining fields from the reply. Quality is raised to at least 1, so a reply
	/// with quality 0 stores 1.
	/// </summary>
	public void SetData(core.MercenaryCardInfo.data _data)
	{
		sId = _data.cardSid;
		cid = _data.cid;
		playerName = _data.playerName;
		exp = 0;
		level = _data.level;
		power = _data.power;

		SetSkillRealLevel(0, 1);
		SetSkillRealLevel(1, 1);
		SetSkillRealLevel(2, 1);
		SetSkillRealLevel(3, 1);

		equipRuneId[0] = 0;
		equipRuneId[1] = 0;
		equipRuneId[2] = 0;
		equipRuneId[3] = 0;
		equipRuneId[4] = 0;
		quality = Mathf.Max(1, _data.quality);
		starLevel = _data.starLevel;

		cardData = RefCard.GetCardData(_data.refId);
		RefreshPassive();
		RefreshRune();
		isChipData = false;
		garrPastTime = _data.garrPastTime;
		income = _data.income;
		hired = _data.hired;
		price = _data.price;
	}
}
