/*
 * Keeps the unlocked hero and equipment ids up to date from three server packets, with handlers
 * registered in Init and removed in Clear. After every change to the hero list it recounts
 * unlocked heroes per camp and rebuilds a CampSkillInfo for each camp. The manual lists are built
 * lazily from the tables on first use. Unlock pushes also add ids to separate "new" records, which
 * the DelNew methods drain while firing the static callbacks.
 */
using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The card and equipment manual: which heroes and equipment the player has unlocked (0x02/0x39
/// load, 0x02/0x3a and 0x02/0x3c unlock pushes), the ones unlocked since they were last looked at
/// ("new"), and the camp bonuses the unlocked heroes of each camp reach.
/// </summary>
public class CardManualMgr : PluginSingleton<CardManualMgr>
{
    /// <summary>
    /// These fire only when an id was really taken out of a new record, and they receive null when
    /// no table row or manual entry is found for that id.
    /// </summary>
    public static Action<RefCard> onDelNewCardRecord;
    public static Action<RefEquipInfo> onDelNewEquipRecord;

    public List<int> unlockCardsList = new List<int>();
    public List<int> unlockEquipsList = new List<int>();
    /// <summary>
    /// Unlocked heroes per camp (key: camp as int).
    /// </summary>
    public Dictionary<int, int> campCardUnlocks = new Dictionary<int, int>();
    /// <summary>
    /// The bonus each camp has reached; every camp has an entry.
    /// </summary>
    public Dictionary<CampType, CampSkillInfo> campSkillList = new Dictionary<CampType, CampSkillInfo>();
    /// <summary>
    /// Set when a hero is unlocked for the first time, until the share prompt has been shown.
    /// </summary>
    public bool isNewCard;

    /// <summary>
    /// Only unlock pushes add to these lists, never the full load. They keep arrival order and are
    /// emptied only by Clear or by the DelNew methods.
    /// </summary>
    List<int> newCardRecord = new List<int>();
    List<int> newEquipRecord = new List<int>();
    /// <summary>
    /// A null here means the list is not built yet; Clear sets both back to null so the next access
    /// rebuilds them from the tables.
    /// </summary>
    List<CardManualData> cardManualList;
    List<EquipManualData> equipManualList;

    public CardManualMgr()
    {
        // With an empty unlock list this gives every camp an entry built for a count of 0, so
        // campSkillList is filled before any load arrives.
        RefreshCampSkill();
    }

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x39, S0239_LoadManualData, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x3a, S023a_UnlockCard, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x3c, S023c_UnlockEquip, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x39, S0239_LoadManualData);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x3a, S023a_UnlockCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x3c, S023c_UnlockEquip);
        unlockCardsList.Clear();
        unlockEquipsList.Clear();
        newCardRecord.Clear();
        newEquipRecord.Clear();
        isNewCard = false;
        cardManualList = null;
        equipManualList = null;
        // This runs after the lists are emptied, so each camp's bonus falls back to what a count
        // of 0 reaches.
        RefreshCampSkill();
    }

    public void Send_LoadManualData()
    {
        Session.session.Send(make_C0239_LoadManualData.Make());
    }

    #region 消息
    void S0239_LoadManualData(NetworkPacket _msg)
    {
        S_LoadManualData.data data = _msg.GetPacketData<S_LoadManualData.data>();
        unlockCardsList.Clear();
        unlockCardsList.AddRange(data.unlockCards);
        unlockEquipsList.Clear();
        unlockEquipsList.AddRange(data.unlockEquips);
        // The load replaces both lists wholesale and leaves newCardRecord and isNewCard alone, so
        // loaded ids never show as new.
        RefreshCampSkill();
    }

    void S023a_UnlockCard(NetworkPacket _msg)
    {
        S_UnlockCard.data data = _msg.GetPacketData<S_UnlockCard.data>();
        // Failed or repeated unlocks are ignored, which keeps both lists free of duplicates and
        // stops an already known hero from raising isNewCard again.
        if (!data.success || unlockCardsList.Contains(data.cardId))
        {
            return;
        }
        unlockCardsList.Add(data.cardId);
        newCardRecord.Add(data.cardId);
        isNewCard = true;
        RefreshCampSkill();
    }

    void S023c_UnlockEquip(NetworkPacket _msg)
    {
        S_UnlockEquipe.data data = _msg.GetPacketData<S_UnlockEquipe.data>();
        if (!data.success || unlockEquipsList.Contains(data.equipeID))
        {
            return;
        }
        unlockEquipsList.Add(data.equipeID);
        // Equipment plays no part in camp bonuses, so no refresh is needed here.
        newEquipRecord.Add(data.equipeID);
    }
    #endregion

    #region 阵营
    void RefreshCampSkill()
    {
        campCardUnlocks.Clear();
        // Ids with no RefCard row are skipped. For example, unlocked heroes a and b of camp 1 and
        // c of camp 2 give {1: 2, 2: 1}.
        foreach (int cardId in unlockCardsList)
        {
            RefCard refCard = RefCard.GetCardData(cardId);
            if (refCard == null)
            {
                continue;
            }
            int count;
            campCardUnlocks.TryGetValue((int)refCard.CampType, out count);
            campCardUnlocks[(int)refCard.CampType] = count + 1;
        }
        campSkillList.Clear();
        // Enum.GetValues yields one entry per name, so names that share a value show up more than
        // once; the ContainsKey check keeps Add from throwing on the repeat.
        foreach (CampType camp in Enum.GetValues(typeof(CampType)))
        {
            if (campSkillList.ContainsKey(camp))
            {
                continue;
            }
            int count;
            // Camps with no unlocked hero have no key, so TryGetValue leaves count at 0.
            campCardUnlocks.TryGetValue((int)camp, out count);
            campSkillList.Add(camp, new CampSkillInfo(camp, count));
        }
    }

    /// <summary>
    /// The camp's bonus, or null when it has reached none.
    /// </summary>
    public CampSkillInfo GetCampSkill(CampType _camp)
    {
        CampSkillInfo info;
        campSkillList.TryGetValue(_camp, out info);
        // This is null only when there is no entry or no RefCampSkill row matched the camp; a camp
        // holding only its level-0 row is still returned.
        return info != null && info.campSkill != null ? info : null;
    }
    #endregion

    #region 图鉴数据
    List<CardManualData> CardManualList
    {
        get
        {
            if (cardManualList == null)
            {
                cardManualList = new List<CardManualData>();
                foreach (RefCard refCard in RefCard.card.Values)
                {
                    // Awakened variants and rows not flagged for the manual are left out, and the
                    // list is sorted once when it is built.
                    if (!refCard.IsAwaken && refCard.IsShowCardManual)
                    {
                        cardManualList.Add(new CardManualData(refCard));
                    }
                }
                cardManualList.Sort((a, b) => RefCard.ComparerCard(a.refCard, b.refCard));
            }
            return cardManualList;
        }
    }

    List<EquipManualData> EquipManualList
    {
        get
        {
            if (equipManualList == null)
            {
                equipManualList = new List<EquipManualData>();
                HashSet<int> seen = new HashSet<int>();
                foreach (RefEquipInfo refEquip in RefEquipInfo.equipInfo.Values)
                {
                    // Several rows can share an EquipId; only the first one enumerated is kept,
                    // and the list is not sorted.
                    if (seen.Add(refEquip.EquipId))
                    {
                        equipManualList.Add(new EquipManualData(refEquip));
                    }
                }
            }
            return equipManualList;
        }
    }

    /// <summary>
    /// Number of heroes in the manual.
    /// </summary>
    public int TotalHeroCard { get { return CardManualList.Count; } }

    /// <summary>
    /// Number of equipment in the manual.
    /// </summary>
    public int TotalEquip { get { return EquipManualList.Count; } }

    public CardManualData GetCardManualData(int _cardId)
    {
        // This is a linear scan of the built list, so heroes that are in the table but left out of
        // the manual return null.
        foreach (CardManualData data in CardManualList)
        {
            if (data.refCard.ID == _cardId)
            {
                return data;
            }
        }
        return null;
    }

    public EquipManualData GetEquipManualData(int _equipId)
    {
        foreach (EquipManualData data in EquipManualList)
        {
            if (data.refEquip.EquipId == _equipId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// The heroes of an element; ElementType.None (the "all elements" filter) gives every hero.
    /// </summary>
    public List<CardManualData> GetTargetElementCardList(ElementType _element)
    {
        return CardManualList.FindAll(d => _element == ElementType.None || d.refCard.ElementID == _element);
    }

    public List<CardManualData> GetTargetCampCardList(List<CardManualData> _list, CampType _camp)
    {
        return _list.FindAll(d => d.refCard.CampType == _camp);
    }

    public List<EquipManualData> GetEquipManualDataList(CardQuality_Type _quality)
    {
        // The two enum types are compared by their numeric values.
        return EquipManualList.FindAll(d => (int)d.refEquip.Quality == (int)_quality);
    }

    public List<EquipManualData> GetEquipManualDataList(List<EquipManualData> _list, EquipType _type)
    {
        return _list.FindAll(d => d.refEquip.Index == _type);
    }

    /// <summary>
    /// The heroes with a bond that needs the equipment.
    /// </summary>
    public List<CardManualData> GetEquipFateList(int _equipId)
    {
        List<CardManualData> list = new List<CardManualData>();
        foreach (CardManualData data in CardManualList)
        {
            // A hero is added once even if several of its bonds need the equipment, because of the
            // break; fate ids without a row are skipped.
            foreach (int fateId in data.refCard.FateID)
            {
                RefCardFate fate = RefCardFate.GetCardFate(fateId);
                if (fate != null && fate.NeedEquipID.Contains(_equipId))
                {
                    list.Add(data);
                    break;
                }
            }
        }
        return list;
    }
    #endregion

    #region 新记录
    /// <summary>
    /// Ids of the heroes of the element unlocked since last looked at.
    /// </summary>
    public List<int> GetNewCardRecord(ElementType _element)
    {
        return newCardRecord.FindAll(id =>
        {
            RefCard refCard = RefCard.GetCardData(id);
            // Ids with no table row never match, so they stay in the record until DelNewCardRecord
            // removes them.
            return refCard != null && refCard.ElementID == _element;
        });
    }

    /// <summary>
    /// Equipment ids of the quality unlocked since last looked at.
    /// </summary>
    public List<int> GetNewEquipRecord(CardQuality_Type _quality)
    {
        return newEquipRecord.FindAll(id =>
        {
            EquipManualData data = GetEquipManualData(id);
            // Ids missing from the manual list never match. Each id costs a linear scan through
            // GetEquipManualData.
            return data != null && data.refEquip.Quality == _quality;
        });
    }

    public void DelNewCardRecord(int _cardId)
    {
        // Remove returns false for an id that is not in the record, so the callback fires only
        // when an id is actually dropped.
        if (newCardRecord.Remove(_cardId) && onDelNewCardRecord != null)
        {
            onDelNewCardRecord(RefCard.GetCardData(_cardId));
        }
    }

    public void DelNewEquipRecord(int _equipId)
    {
        if (newEquipRecord.Remove(_equipId) && onDelNewEquipRecord != null)
        {
            EquipManualData data = GetEquipManualData(_equipId);
            // The callback receives null when the equipment is not in the manual list.
            onDelNewEquipRecord(data != null ? data.refEquip : null);
        }
    }
    #endregion
}
