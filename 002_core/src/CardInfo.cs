/*
 * Models one card: its stored progress (level, exp, quality, star, skill levels, rune slots and
 * breakthroughs), cached bonus dictionaries built from reference tables, and the formulas that
 * turn every bonus source into final HP, attack, defense, secondary stat levels and a power score.
 * SetData copies a data record, looks up the reference card and then rebuilds the passive, rune
 * and suit caches. The stat getters only read those caches, which stay stale until the matching
 * Refresh method runs again. Stat getters also pull a team through GetTeam and equipment through
 * GetEquipedList, so results depend on singleton managers' current state. Static comparers and
 * predicates sort and filter card lists for selling, melting, recasting and choosing upgrade
 * material.
 */
using System;
using System.Collections.Generic;
using core;
using UnityEngine;

/// <summary>
/// Mutable per-card record. The private dictionaries are caches rebuilt only by RefreshPassive,
/// RefreshRune and RefreshSuitAttrs; every other getter reads them as they stand.
/// </summary>
public class CardInfo
{
    /// <summary>
    /// Per-slot offsets added to a passive skill's base level in GetSkillLimitLevel, so slot 2 at
    /// skill level 5 has a limit of 45. It is indexed by slot and needs one entry for each slot in
    /// skillLevel.
    /// </summary>
    public static int[] skillStartLevel = new []{0, 20, 40, 60};
    /// <summary>
    /// Sizes skillLevel at four entries. SetData, SetRefData and CloneAll write indices 0 to 3
    /// directly, so a smaller value would throw there. GetTotalUpgradeSkillCostGold also uses it as
    /// its loop bound.
    /// </summary>
    public static int passiveCount = 4;
    /// <summary>
    /// Sizes equipRuneId at five slots, matching the five rune fields SetData copies and the five
    /// slots SetRefData and CloneAll write.
    /// </summary>
    public static int runeCount = 5;
    
    /// <summary>
    /// Instance ID used to look up this card's equipment, team membership, the matching guardian in
    /// SetEquipPet and its team index in the sort keys.
    /// </summary>
    public long sId;
    /// <summary>
    /// Owner ID. SetData compares it with the current player's id to decide whether to fill
    /// playerName, and passes it to cardSignet.SetData.
    /// </summary>
    public long cid;
    public string playerName = string.Empty;
    public int exp;
    public int level;
    public int power;
    /// <summary>
    /// Base levels of the four passive slots, before breakthrough bonuses. It starts as four zeros;
    /// SetData raises each to at least 1 and SetRefData sets each to 1.
    /// </summary>
    protected List<int> skillLevel = new List<int>(new int[passiveCount]);
    public int leaderSkillLv = 1;
    public int activeSkillLv = 1;
    /// <summary>
    /// Rune ID per slot. 0 means empty to IsCanQualityUp and GetRuneCost. RefreshRune feeds every
    /// slot into the addition rune cache.
    /// </summary>
    public List<int> equipRuneId = new List<int>(new int[runeCount]);
    /// <summary>
    /// Passive skill bonuses per buff type, fixed and ratio. Both are filled only by RefreshPassive
    /// through RefSkillInfo.AddBirthSkill, at base skill levels.
    /// </summary>
    private Dictionary<BuffType, int> passiveFixedValueDic = new Dictionary<BuffType, int>();
    private Dictionary<BuffType, int> passiveProportionDic = new Dictionary<BuffType, int>();
    /// <summary>
    /// Rune bonuses split by source. baseRuneFixedValue holds runes granted by quality-ups and
    /// feeds the Basic stats and the rate terms. additionRuneFixedValue holds equipped runes and
    /// feeds the fixed additions.
    /// </summary>
    private Dictionary<BuffType, int>  baseRuneFixedValue = new Dictionary<BuffType, int>();
    private Dictionary<BuffType, int> additionRuneFixedValue = new Dictionary<BuffType, int>();
    public long cardHp = -2;
    public int quality;
    public int starLevel;
    public RefCard cardData;
    public bool isChipData;
    /// <summary>
    /// Breakthroughs the card has reached, keyed by bId. Their AddBuff, AddPassive and NewSkill
    /// entries feed stats, skill levels and the power score.
    /// </summary>
    public Dictionary<int, CardBreakInfo> cardBreakInfos = new Dictionary<int, CardBreakInfo>();
    /// <summary>
    /// 等待突破的进度ID
    /// </summary>
    public int breakOrder;
    /// <summary>
    /// 卡片宝石
    /// </summary>
    public CardSignetInfo cardSignet = new CardSignetInfo();
    /// <summary>
    /// 星愿传说
    /// </summary>
    public CardStarLang starLangInfo = null;
    //套装
    private Dictionary<BuffType, AttrInfo> suitAdditionFixedDic = new Dictionary<BuffType, AttrInfo>();
    /// <summary>
    /// Maps a suit ID to the ref IDs of equipped pieces of that suit. Duplicates are kept here and
    /// collapse only when parts are counted. It is rebuilt by RefreshExtraEquips and edited through
    /// Add, Remove and ReplaceCardSuitEquip.
    /// </summary>
    private Dictionary<int, List<int>> suitEquips = new Dictionary<int, List<int>>();
    //套装属性
    private Dictionary<int, RefSuitAttribute> lastSuitAttrList = new Dictionary<int, RefSuitAttribute>();
    //装备
    public List<EquipInfo> extraCardEquip   = new List<EquipInfo>();//卡片替代装备。
    /// <summary>
    /// When set, GetTeam returns this team for every TeamType, so stats can be computed against a
    /// team other than the local managers' teams.
    /// </summary>
    public CardTeamData team = null;      
    //阵营技能
    public Dictionary<CampType, CampSkillInfo> campSkillList = null;
    public GuardianInfo guardianInfo = null;
    /// <summary>
    /// Guardian whose skills feed GetGuardianSkillFixedValue and GetGuardianSkillRatioValue. Null
    /// adds nothing. It is set by SetEquipPet.
    /// </summary>
    public GuardianInfo eqipGuardian = null;
    //是否其他玩家
    public bool isOtherPlayer = false;

     #region 计算属性
    /// <summary>
    /// Breakthrough condition ID: the card ID times 100 plus breakOrder, using ConnectionID instead
    /// for awakened cards. Card 1203 at order 2 gives 120302. A breakOrder of -1 gives 0.
    /// </summary>
    public int NextCardBreakID
    {
        get
        {
            if (breakOrder == -1)
            {
                return 0;
            }
            return cardData.IsAwaken ? cardData.ConnectionID * 100 + breakOrder : cardData.ID*100+breakOrder;
        }
    }
    /// <summary>
    /// Returns the suit tier last recorded for a suit by the add and remove paths, or null when
    /// none has been recorded.
    /// </summary>
    public RefSuitAttribute GetLastSuitAttr(int _suitId)
    {
        RefSuitAttribute _suitAttr = null;
        lastSuitAttrList.TryGetValue(_suitId, out _suitAttr);
        return _suitAttr;
    }
    public void SetLastSuitAttr(int _suitId, RefSuitAttribute _suitAttr)
    {
        lastSuitAttrList[_suitId] = _suitAttr;
    }
    #endregion
    /// <summary>
    /// Rebuilds both passive caches from scratch. The slot count is the number unlocked by quality,
    /// capped by the configured skill list. Each skill, and its associated skill when
    /// AssociatedSkillId is non-zero and found, is applied at that slot's base level, so
    /// breakthrough passive bonuses never enter the cache. cardData must be set before this runs.
    /// </summary>
    public void RefreshPassive()
    {
        passiveFixedValueDic.Clear();
        passiveProportionDic.Clear();
        int passiveCount = GetPassiveSkillCount();
        // The local shadows the static passiveCount. A quality unlocking 3 slots on a card with 2
        // configured skills loops twice.
        passiveCount = Mathf.Min(passiveCount, cardData.PassiveSkillID.Count);     //可能被策划修改过不匹配的数
        for (int i = 0; i < passiveCount; i++)
        {
            RefSkillInfo _refSkill = RefSkillInfo.GetRefSkillInfo(cardData.PassiveSkillID[i]);
            if (_refSkill == null)
            {
                continue;
            }
            // The associated skill below reuses this slot's level, so both skills scale together.
            RefSkillInfo.AddBirthSkill(_refSkill, skillLevel[i], passiveFixedValueDic, passiveProportionDic);
            if (_refSkill.AssociatedSkillId == 0)
            {
                continue;
            }
            RefSkillInfo _associated = RefSkillInfo.GetRefSkillInfo(_refSkill.AssociatedSkillId);
            if (_associated == null)
            {
                continue;
            }
            RefSkillInfo.AddBirthSkill(_associated, skillLevel[i], passiveFixedValueDic, passiveProportionDic);            
        }
    }

    /// <summary>
    /// Rebuilds both rune caches. Quality N adds the rune groups of the first N-1 entries of
    /// QualityUpRuneList, at most all of them: quality 1 adds none, and quality 3 adds entries 0
    /// and 1. Every equipped slot, empty ones included, is passed to RefRune.AddOneRuneValue. A
    /// null cardData returns before clearing, so the old caches stay.
    /// </summary>
    public void RefreshRune()
    {
        if(cardData == null)
        {
            return;
        }

        baseRuneFixedValue.Clear();
        additionRuneFixedValue.Clear();

        // Loop bound is min(list count + 1, quality). With 4 entries and quality 9 it is 5, so i
        // runs 1 to 4 and never reads past the list.
        int _maxIndex = Mathf.Min(cardData.QualityUpRuneList.Count + 1, quality);
        for (int i = 1; i < _maxIndex; i++ )  //index为0的为初始拥有的基础符文。
        {
            int _refId = cardData.QualityUpRuneList[i - 1];
            RefCardRune _runes = RefCardRune.GetRef(_refId);
            if(_runes == null)
            {
                continue;
            }
            foreach(int _runeId in _runes.RuneList)
            {
                RefRune.AddOneRuneValue(_runeId, baseRuneFixedValue);
            }
        }

        foreach(int _runeId in equipRuneId)
        {
            RefRune.AddOneRuneValue(_runeId, additionRuneFixedValue);
        }
    }

    //刷新套装
    public void RefreshSuitAttrs()
    {
        // Rebuilds suitAdditionFixedDic. For each suit, every tier whose EquipedCount is reached
        // by the distinct-part count adds its AttrValue, so tiers stack: with 4 parts, both a
        // 2-part and a 4-part tier apply. A second pass uses the distinct red-part count to add
        // ExtraAttrValue the same way. Both value lists are read by AttrType index, so each needs
        // at least as many entries.
        suitAdditionFixedDic.Clear();
        foreach (int suitId in suitEquips.Keys)
        {
            List<RefSuitAttribute> refSuitAttrList = RefSuitAttribute.GetSuitAttrList(suitId);
            int _suitEquipedCount = GetSuitEquipedCount(suitId);

            foreach (RefSuitAttribute _suidAttr in refSuitAttrList)
            {
                if (_suitEquipedCount < _suidAttr.EquipedCount)
                {
                    continue;
                }
                for (int i = 0; i < _suidAttr.AttrType.Count; i++)
                {
                    BuffType _attrType = _suidAttr.AttrType[i];
                    int _addition = _suidAttr.AttrValue[i];
                    // A new AttrInfo is made per entry. Only the first one for a buff type is
                    // stored, and later entries add into it, so the totals live in objects owned
                    // by this dictionary.
                    AttrInfo _info = new AttrInfo();
                    _info.SetValue(_attrType, _addition);
                    if(suitAdditionFixedDic.ContainsKey(_attrType) == false)
                    {
                        suitAdditionFixedDic.Add(_attrType, _info);
                    }
                    else
                    {
                        suitAdditionFixedDic[_attrType].AttrValue += _addition;
                    }
                }
            }

            // The red pass counts distinct ConnectionIDs among red pieces only. Tiers with no
            // extra values are skipped, and zero extra values add nothing.
            int _suitRedCount = GetSuitPartCount_Red(suitId);

            foreach(RefSuitAttribute _suitAttr in refSuitAttrList)
            {
                if( _suitRedCount < _suitAttr.EquipedCount)
                {
                    continue;
                }
                if(_suitAttr.ExtraAttrValue.Count == 0)
                {
                    continue;
                }
                for (int i = 0; i < _suitAttr.AttrType.Count; i++)
                {
                    BuffType _attrType = _suitAttr.AttrType[i];
                    int _addition = _suitAttr.ExtraAttrValue[i];
                    if(_addition == 0)
                    {
                        continue;
                    }
                    AttrInfo _info = new AttrInfo();
                    _info.SetValue(_attrType, _addition);
                    if (suitAdditionFixedDic.ContainsKey(_attrType) == false)
                    {
                        suitAdditionFixedDic.Add(_attrType, _info);
                    }
                    else
                    {
                        suitAdditionFixedDic[_attrType].AttrValue += _addition;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scans the whole pet list for an entry whose cardId equals sId, and the last match wins. With
    /// no match, eqipGuardian keeps its previous value.
    /// </summary>
    public void SetEquipPet(List<core.GuardianInfo.data> _PetList, int _teamLevel)
    {
        for (int i = 0; i < _PetList.Count; i++)
        {
            if (_PetList[i].cardId == this.sId)
            {
                GuardianInfo _info = new GuardianInfo();
                _info.SetData(_PetList[i],_teamLevel);
                eqipGuardian = _info;
            }
        }
    }
    /// <summary>
    /// Records a piece under its suit. While onActivitedNewSuitAttr has a listener, it looks up the
    /// tier for the new distinct-part count and fires the listener when that tier's EquipedCount
    /// beats the last recorded one. The recorded tier is stored even when null, so removing a part
    /// and adding it back fires again. suitAdditionFixedDic is not touched; callers must run
    /// RefreshSuitAttrs.
    /// </summary>
    public void AddCardSuitEquip(int _suitId, int _refId)
    {
        if (suitEquips.ContainsKey(_suitId) == false)
        {
            suitEquips[_suitId] = new List<int>();
        }
        suitEquips[_suitId].Add(_refId);
        if(ItemMgr.onActivitedNewSuitAttr != null)
        {
            RefSuitAttribute _suitAttr = RefSuitAttribute.GetSuitAttribute(_suitId, GetSuitEquipedCount(_suitId));
            if(_suitAttr != null)
            {
                var _lastSuitAttr = GetLastSuitAttr(_suitId);
                if (_lastSuitAttr == null || _suitAttr.EquipedCount > _lastSuitAttr.EquipedCount)
                {
                    ItemMgr.onActivitedNewSuitAttr(_suitAttr, this, _suitId);
                }
            }
            SetLastSuitAttr(_suitId, _suitAttr);
        }
    }
    /// <summary>
    /// Removes one occurrence of the ref ID and records the tier for the lower count, without
    /// firing the listener. Unknown suits or IDs are ignored. As on the add path, suit bonuses
    /// change only after RefreshSuitAttrs.
    /// </summary>
    public void RemoveCardSuitEquip(int _suitId, int _refId)
    {
        if (suitEquips.ContainsKey(_suitId) == false)
        {
            return;
        }
        int _index = suitEquips[_suitId].IndexOf(_refId);
        if (_index != -1)
        {
            suitEquips[_suitId].RemoveAt(_index);
            SetLastSuitAttr(_suitId, RefSuitAttribute.GetSuitAttribute(_suitId, GetSuitEquipedCount(_suitId)));
        }
    }
    /// <summary>
    /// Swaps one occurrence in place. The part count and recorded tier are not recomputed, so the
    /// bonus cache still needs RefreshSuitAttrs.
    /// </summary>
    public void ReplaceCardSuitEquip(int _suitId, int _orgiRefId, int _nowRefId)
    {
        if (suitEquips.ContainsKey(_suitId) == false)
        {
            return;
        }
        int _index = suitEquips[_suitId].IndexOf(_orgiRefId);
        if (_index != -1)
        {
            suitEquips[_suitId][_index] = _nowRefId;
        }
    }
    /// <summary>
    /// Installs a replacement equipment list, which GetEquipedList prefers while it is non-empty.
    /// It rebuilds the suit map from those pieces, firing tier notifications along the way, then
    /// recomputes suit bonuses. The list is stored by reference, so later edits by the caller show
    /// through.
    /// </summary>
    public void RefreshExtraEquips( List<EquipInfo> _equips )
    {
        extraCardEquip = _equips;
        suitEquips.Clear();
        for(int i = 0; i < _equips.Count; i++)
        {
            AddCardSuitEquip(_equips[i].refEquip.SuitID, _equips[i].refEquip.EquipId);
        }
        RefreshSuitAttrs();
    }

    /// <summary>
    /// Loads a data record, and order matters. cardData and quality must be set before
    /// RefreshPassive and RefreshRune read them. RefreshSuitAttrs uses the current suitEquips,
    /// which this method does not clear. Skill levels and quality are clamped to at least 1.
    /// playerName is filled only for the current player's own cards, and starLangInfo is replaced
    /// only for Star8Break cards, so other cases keep earlier values.
    /// </summary>
    public void SetData(core.CardInfo.data _data, bool _isOtherPlayer = false)
    {
        sId = _data.sId;
        cid = _data.cid;
        if (cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            playerName = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
        }
        exp = _data.exp;
        level = _data.level;
        power = _data.power;
        skillLevel[0] = Mathf.Max(1, _data.passiveSkillLv_1);
        skillLevel[1] = Mathf.Max(1, _data.passiveSkillLv_2);
        skillLevel[2] = Mathf.Max(1, _data.passiveSkillLv_3);
        skillLevel[3] = Mathf.Max(1, _data.passiveSkillLv_4);
        leaderSkillLv = Mathf.Max(1, _data.leaderSkillLv);
        activeSkillLv = Mathf.Max(1, _data.activeSkillLv);
        equipRuneId[0] = _data.rune_1;
        equipRuneId[1] = _data.rune_2;
        equipRuneId[2] = _data.rune_3;
        equipRuneId[3] = _data.rune_4;
        equipRuneId[4] = _data.rune_5;
        quality = Mathf.Max(1, _data.quality);
        starLevel = _data.starLevel;
        cardData = RefCard.GetCardData(_data.refId);
        RefreshPassive();
        RefreshRune();
        RefreshSuitAttrs();
        isChipData = false;
        isOtherPlayer = _isOtherPlayer;
        // Break infos are rebuilt from the record. A repeated bId would make Dictionary.Add throw.
        cardBreakInfos.Clear();
        for (int index = 0; index < _data.cardBreakInfo.Count; index++)
        {
            CardBreakInfo breakInfo = new CardBreakInfo(_data.cardBreakInfo[index]);
            cardBreakInfos.Add(breakInfo.bId, breakInfo);
        }
        breakOrder = _data.order;
        cardSignet.SetData(_data.cid, _data.cardGemInfo);
        // A Star8Break card without cardStarLang logs an error and keeps a new, unfilled
        // CardStarLang.
        if (cardData != null && cardData.Star8Break)
        {
            starLangInfo = new CardStarLang();
            if (_data.cardStarLang != null)
            {
                starLangInfo.SetData(_data.sId, cardData, _data.cardStarLang);
            }
            else
            {
                Debug.LogError("Error!!! _data.cardStarLang == null");
            }            
        }
    }

    /// <summary>
    /// Turns this object into a fresh template of a reference card owned by the current player. It
    /// sets sId, exp and power to zero, takes the reference level and the minimum star from
    /// StarLevel[0], sets skills to level 1 and empties the rune slots. Unlike SetData, it rebuilds
    /// none of the caches and leaves break infos, signet and star-legend data as they were. An
    /// unknown card ID returns without changing anything.
    /// </summary>
    public void SetRefData(int _cardId, int _quality = 1)
    {
        var _cardRefData = RefCard.GetCardData(_cardId);
        if(_cardRefData == null)
        {
            return;
        }
        sId = 0;
        cid = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
        playerName = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
        exp = 0;
        level = _cardRefData.CardLevel;
        power = 0;
        skillLevel[0] = 1;
        skillLevel[1] = 1;
        skillLevel[2] = 1;
        skillLevel[3] = 1;
        leaderSkillLv = 1;
        activeSkillLv = 1;
        equipRuneId[0] = 0;
        equipRuneId[1] = 0;
        equipRuneId[2] = 0;
        equipRuneId[3] = 0;
        equipRuneId[4] = 0;
        quality = _quality;
        starLevel = _cardRefData.StarLevel[0];
        cardData = _cardRefData;
        isChipData = false;
    }
    
    /// <summary>
    /// isChipData is set after SetRefData because SetRefData resets it to false; swapping the two
    /// lines would lose the flag. The flag is also set when the chip's CardID is unknown and
    /// SetRefData changed nothing.
    /// </summary>
    public void SetChipData(int _chipId)
    {
        RefCardChip _chipData = RefCardChip.GetRefCardChip(_chipId);
        if (_chipData == null)
        {
            return;
        }
        SetRefData(_chipData.CardID, 1);
        isChipData = true;
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly. Lists, dictionaries and objects such as cardSignet
    /// are shared with the original, so changing skill levels or rune slots on the clone changes
    /// the source too.
    /// </summary>
    public CardInfo Clone()
    {
        return this.MemberwiseClone() as CardInfo;
    }
    
    /// <summary>
    /// Builds a new object with its own skillLevel and equipRuneId and freshly rebuilt passive and
    /// rune caches, so level and rune edits stay local. cardBreakInfos, cardSignet and starLangInfo
    /// are shared references. cid, playerName, power, leader and active skill levels, team,
    /// guardian and suit data keep their defaults.
    /// </summary>
    public CardInfo CloneAll()
    {
        var newInfo = new CardInfo();
        newInfo.exp = this.exp;
        newInfo.level = this.level;
        newInfo.skillLevel[0] = this.skillLevel[0];
        newInfo.skillLevel[1] = this.skillLevel[1];
        newInfo.skillLevel[2] = this.skillLevel[2];
        newInfo.skillLevel[3] = this.skillLevel[3];
        newInfo.equipRuneId[0] = this.equipRuneId[0];
        newInfo.equipRuneId[1] = this.equipRuneId[1];
        newInfo.equipRuneId[2] = this.equipRuneId[2];
        newInfo.equipRuneId[3] = this.equipRuneId[3];
        newInfo.equipRuneId[4] = this.equipRuneId[4];
        newInfo.quality = this.quality;
        newInfo.sId = this.sId;
        newInfo.starLevel = this.starLevel;
        newInfo.cardData = this.cardData ;
        newInfo.RefreshPassive();
        newInfo.RefreshRune();
        newInfo.cardBreakInfos = cardBreakInfos;
        newInfo.breakOrder = breakOrder;
        newInfo.cardSignet = cardSignet;
        newInfo.starLangInfo = starLangInfo;
        return newInfo;
    }

    #region HP计算
    /// <summary>
    /// Sums flat HP bonuses. First comes HPFixed of each fate that FateData.FateOpen reports open
    /// for the current equipment and team. Then come passive skill, team cheer, equipment, suit,
    /// breakthrough, signet, star-legend, equipped rune, camp and guardian fixed values. The
    /// team-wide AdditionHP is not included; GetFixedHp and GetAdditionHp add it.
    /// </summary>
    public int GetFixedAdditionHP(TeamType _type)
    {
        int fixedValue = 0;
        var _addition3er = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, _addition3er, GetTeam(_type), refCardFate)) continue;
            fixedValue += refCardFate.HPFixed;                
        }

        fixedValue += GetSkillFixedValue(BuffType.MaxHp);
        fixedValue += GetTeam(_type).GetCheerBuffFixedValue(BuffType.MaxHp);
        fixedValue += GetEquipsAddition(BuffType.MaxHp);
        fixedValue += GetEquipSuitAddition(BuffType.MaxHp);
        fixedValue += GetBreakInfoAddition(BuffType.MaxHp);
        fixedValue += GetSignetAddition(BuffType.MaxHp);
        fixedValue += GetCardStarLangAddition(BuffType.MaxHp);
        fixedValue += GetRuneAddition(BuffType.MaxHp);
        fixedValue += GetCampSkillFixedValue(BuffType.MaxHp);
        fixedValue += GetGuardianSkillFixedValue(BuffType.MaxHp);

        return fixedValue;
    }

    /// <summary>
    /// Sums HP ratio bonuses in ten-thousandths and returns a fraction, so a total of 1500 returns
    /// 0.15. Skill, cheer and camp ratios are read with MaxHp, while suit, signet, star-legend and
    /// guardian use MaxHpPer.
    /// </summary>
    public float GetPercentAdditionHP(TeamType _type)
    {
        int _ratioValue = 0;
        var equipsAddition3er = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, equipsAddition3er, GetTeam(_type), refCardFate)) continue;
            _ratioValue += refCardFate.HPRatio;                
        }

        _ratioValue += GetSkillRatioValue(BuffType.MaxHp);
        _ratioValue += GetTeam(_type).GetCheerBuffRatioValue(BuffType.MaxHp);
        _ratioValue += GetCampSkillRatioValue(BuffType.MaxHp);
        _ratioValue += GetEquipSuitAddition(BuffType.MaxHpPer);
        _ratioValue += GetSignetAddition(BuffType.MaxHpPer);
        _ratioValue += GetCardStarLangAddition(BuffType.MaxHpPer);
        _ratioValue += GetGuardianSkillRatioValue(BuffType.MaxHpPer);
        return _ratioValue / 10000f;
    }

    /// <summary>
    /// Per-level HP growth: GeneralDefine's star multiplier for the minimum and current star, times
    /// GrowMaxHp.
    /// </summary>
    public float GetGrowthHp()
    {
        return PluginSingleton<GeneralDefine>.Instance.GetStarAddition(cardData.StarLevel[0], starLevel) * cardData.GrowMaxHp;
    }

    /// <summary>
    /// HP before bonuses: base MaxHp, plus growth times level, plus quality-up rune HP. MaxHp 500
    /// with growth 12 at level 30 and no rune gives 860.
    /// </summary>
    public float GetBasicHp()
    {
        return cardData.MaxHp + GetGrowthHp() * level + GetRuneBaseValue(BuffType.MaxHp);
    }

    /// <summary>
    /// Basic HP plus flat bonuses, plus team AdditionHP only when this card is in the chosen team.
    /// Ratio bonuses are not applied here.
    /// </summary>
    public float GetFixedHp(TeamType _type)
    {
        float teamAdition = GetFixedAdditionHP(_type);
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            teamAdition += GetTeam(_type).AdditionHP();
        }
        return GetBasicHp() + teamAdition;
    }

    /// <summary>
    /// Bonus HP on top of basic: ratio times (basic + flat), plus flat, plus team AdditionHP when
    /// the card is in the team. The team bonus is not scaled by the ratio. Basic 1000, flat 200,
    /// ratio 0.1 and team 50 give 120 + 200 + 50 = 370.
    /// </summary>
    public float GetAdditionHp(TeamType _type)
    {
        //原本数值溢出现象
        float teamAdition = GetFixedAdditionHP(_type);
        float cheerBuff = 0;
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            cheerBuff += GetTeam(_type).AdditionHP();
        }
        
        float total = ( GetPercentAdditionHP(_type) * (GetBasicHp() + teamAdition) + teamAdition)+ cheerBuff;
        return total;
    }

    /// <summary>
    /// Final HP. With the figures above it is 1000 + 370 = 1370. GetCardPower weights this value.
    /// </summary>
    public float GetCardHp(TeamType _type)
    {
        return GetBasicHp() + GetAdditionHp(_type);
    }
    #endregion

    #region 攻击计算
    /// <summary>
    /// Flat attack bonuses from the same sources as GetFixedAdditionHP, read with the Attack buff
    /// type and ATKFixed of open fates.
    /// </summary>
    public int GetFixedAdditionATK(TeamType _type)
    {
        int fixedValue = 0;
        List<EquipInfo> _addition = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, _addition, GetTeam(_type), refCardFate)) continue;
            fixedValue += refCardFate.ATKFixed;
        }
        fixedValue += GetSkillFixedValue(BuffType.Attack);
        fixedValue += GetTeam(_type).GetCheerBuffFixedValue(BuffType.Attack);
        fixedValue += GetEquipsAddition(BuffType.Attack);
        fixedValue += GetEquipSuitAddition(BuffType.Attack);
        fixedValue += GetBreakInfoAddition(BuffType.Attack);
        fixedValue += GetSignetAddition(BuffType.Attack);
        fixedValue += GetCardStarLangAddition(BuffType.Attack);
        fixedValue += GetRuneAddition(BuffType.Attack);
        fixedValue += GetCampSkillFixedValue(BuffType.Attack);
        fixedValue += GetGuardianSkillFixedValue(BuffType.Attack);
        return fixedValue;
    }
    /// <summary>
    /// Attack ratio in ten-thousandths, returned as a fraction. Suit, signet, star-legend and
    /// guardian are read with AttackPer, and the other sources with Attack.
    /// </summary>
    public float GetPercentAdditionATK(TeamType _type)
    {
        int _ratioValue = 0;
        List<EquipInfo> _additions = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, _additions, GetTeam(_type), refCardFate)) continue;
            _ratioValue += refCardFate.ATKRatio;
        }
        _ratioValue += GetSkillRatioValue(BuffType.Attack);
        _ratioValue += GetTeam(_type).GetCheerBuffRatioValue(BuffType.Attack);
        _ratioValue += GetCampSkillRatioValue(BuffType.Attack);
        _ratioValue += GetEquipSuitAddition(BuffType.AttackPer);
        _ratioValue += GetSignetAddition(BuffType.AttackPer);
        _ratioValue += GetCardStarLangAddition(BuffType.AttackPer);
        _ratioValue += GetGuardianSkillRatioValue(BuffType.AttackPer);
        return _ratioValue/10000f;
    }

    /// <summary>
    /// Per-level attack growth: the same star multiplier as HP, times GrowAttack.
    /// </summary>
    public float GetGrowthAtk()
    {
        return PluginSingleton<GeneralDefine>.Instance.GetStarAddition(cardData.StarLevel[0], starLevel) * cardData.GrowAttack;
    }
    /// <summary>
    /// Base attack, plus growth times level, plus quality-up rune attack.
    /// </summary>
    public float GetBasicAtk()
	{
		return cardData.Attack + GetGrowthAtk() * level + GetRuneBaseValue(BuffType.Attack);
	}
	
	/// <summary>
	/// Basic attack plus flat bonuses, plus team AdditionATK when the card is in the chosen team.
	/// </summary>
	public float GetFixedAtk(TeamType _type)
	{
        float teamAdition = GetFixedAdditionATK(_type);
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            teamAdition += GetTeam(_type).AdditionATK();
        }
        return GetBasicAtk() + teamAdition;
    }
	
	/// <summary>
	/// Same shape as GetAdditionHp: ratio times (basic + flat), plus flat, plus the team bonus,
	/// which is not scaled.
	/// </summary>
	public float GetAdditionAtk(TeamType _type)
	{
        float teamAdition = GetFixedAdditionATK(_type);
        float cheerBuff = 0;
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            cheerBuff += GetTeam(_type).AdditionATK();
        }
        return GetPercentAdditionATK(_type) * (GetBasicAtk() + teamAdition) + teamAdition + cheerBuff;//原本数值溢出现象
    }
	
	/// <summary>
	/// Final attack, weighted in GetCardPower.
	/// </summary>
	public float GetCardAtk(TeamType _type)
	{
		return GetBasicAtk() + GetAdditionAtk(_type);
	}
    #endregion
	#region 防御计算
	/// <summary>
	/// Flat defense bonuses from the same sources as HP and attack, read with Defend and DEFFixed.
	/// </summary>
	public int GetFixedAdditionDEF(TeamType _type)
	{
		int fixedvalue = 0;
        var equips = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {    
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, equips, GetTeam(_type), refCardFate)) continue;
            fixedvalue += refCardFate.DEFFixed;
        }

        //技能
        fixedvalue += GetSkillFixedValue(BuffType.Defend);
        fixedvalue += GetTeam(_type).GetCheerBuffFixedValue(BuffType.Defend);
        //装备
        fixedvalue += GetEquipsAddition(BuffType.Defend);
        //套装
        fixedvalue += GetEquipSuitAddition(BuffType.Defend);
        fixedvalue += GetBreakInfoAddition(BuffType.Defend);
        fixedvalue += GetSignetAddition(BuffType.Defend);
        fixedvalue += GetCardStarLangAddition(BuffType.Defend);
        fixedvalue += GetRuneAddition(BuffType.Defend);
        fixedvalue += GetCampSkillFixedValue(BuffType.Defend);
        fixedvalue += GetGuardianSkillFixedValue(BuffType.Defend);
        return fixedvalue; 
	}

    /// <summary>
    /// Defense ratio in ten-thousandths as a fraction. Suit, signet, star-legend and guardian use
    /// DefendPer.
    /// </summary>
    public float GetPercentAdditionDEF(TeamType _type)
    {
        int _ratioValue = 0;
        List<EquipInfo> _additions = GetEquipedList();
        for (int index = 0; index != cardData.FateID.Count; ++index)
        {    
            RefCardFate refCardFate = RefCardFate.GetCardFate(cardData.FateID[index]);
            if (!FateData.FateOpen(sId, _additions, GetTeam(_type), refCardFate)) continue;
            _ratioValue += refCardFate.DEFRatio;                
        }

        //技能
        _ratioValue += GetSkillRatioValue(BuffType.Defend);
        _ratioValue += GetTeam(_type).GetCheerBuffRatioValue(BuffType.Defend);
        _ratioValue += GetCampSkillRatioValue(BuffType.Defend);
        //装备
        _ratioValue += GetEquipSuitAddition(BuffType.DefendPer);
        _ratioValue += GetSignetAddition(BuffType.DefendPer);
        _ratioValue += GetCardStarLangAddition(BuffType.DefendPer);
        _ratioValue += GetGuardianSkillRatioValue(BuffType.DefendPer);
        return _ratioValue / 10000f;
    }

    /// <summary>
    /// Per-level defense growth from the star multiplier and GrowDefense.
    /// </summary>
    public float GetGrowthDef()
    {
        return PluginSingleton<GeneralDefine>.Instance.GetStarAddition(cardData.StarLevel[0], starLevel) * cardData.GrowDefense;
    }
    /// <summary>
    /// Base defense, plus growth times level, plus quality-up rune defense.
    /// </summary>
    public float GetBasicDef()
    {
        return cardData.Defense + GetGrowthDef() * level + GetRuneBaseValue(BuffType.Defend);
    }

    /// <summary>
    /// Basic defense plus flat bonuses, plus team AdditionDEF when the card is in the chosen team.
    /// </summary>
    public float GetFixedDef(TeamType _type)
    {
        float teamAdition = GetFixedAdditionDEF(_type);
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            teamAdition += GetTeam(_type).AdditionDEF();
        }
        return GetBasicDef() + teamAdition;
    }

    /// <summary>
    /// Ratio times (basic + flat), plus flat, plus the team bonus. Assigning instead of adding is
    /// equivalent here because cheerBuff starts at 0.
    /// </summary>
    public float GetAdditionDef(TeamType _type)
    {
        float teamAdition = GetFixedAdditionDEF(_type);
        float cheerBuff = 0;
        if (GetTeam(_type).IsExistTeamBySid(sId))
        {
            cheerBuff = GetTeam(_type).AdditionDEF();
        }
        return GetPercentAdditionDEF(_type) * (GetBasicDef() + teamAdition) + teamAdition + cheerBuff;//原本数值溢出现象
    }

    /// <summary>
    /// Final defense, weighted in GetCardPower.
    /// </summary>
    public float GetCardDef(TeamType _type)
    {
        return GetBasicDef() + GetAdditionDef(_type);
    }
    #endregion

    #region 暴击
    /// <summary>
    /// Flat crit levels. Equipment, suit, breakthrough, signet, star-legend and equipped runes add
    /// their CritLevel values. Skills, team cheer and camp add their fixed CritRate values.
    /// </summary>
    public int GetAdditionCritLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.CritLevel) + 
            GetEquipSuitAddition(BuffType.CritLevel) +
            GetBreakInfoAddition(BuffType.CritLevel) +
            GetSignetAddition(BuffType.CritLevel) +
            GetCardStarLangAddition(BuffType.CritLevel) +
            GetRuneAddition(BuffType.CritLevel) +
            GetSkillFixedValue(BuffType.CritRate) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.CritRate) +
            GetCampSkillFixedValue(BuffType.CritRate);
    }
    
    /// <summary>
    /// Crit rate: the card's base rate, plus the quality-up rune crit level converted to a rate
    /// (times 100 over level), plus ratio sources. A rune value of 50 at level 100 adds 50 here,
    /// and GetCardCritLevel turns it back into 50 levels. Level 0 makes the rune term infinite, or
    /// NaN when the rune value is also 0.
    /// </summary>
    public float GetTotalCrit(TeamType _type)
    {
        return cardData.CritRate + 
            GetRuneBaseValue(BuffType.CritLevel) * 100f / level+
            GetSkillRatioValue(BuffType.CritRate) +
            GetEquipSuitAddition(BuffType.CritRate) +
            GetSignetAddition(BuffType.CritRate) +
            GetCardStarLangAddition(BuffType.CritRate) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.CritRate) +
            GetCampSkillRatioValue(BuffType.CritRate);
    }

    /// <summary>
    /// Crit level is rate times level over 100, plus flat levels. Rate 30 at level 80 gives 24
    /// before flat sources.
    /// </summary>
    public float GetCardCritLevel(TeamType _type)
    {
        var value = GetTotalCrit(_type);
        float critLevel = value * level / 100f + GetAdditionCritLevel(_type);
        
        return critLevel;
    }
    #endregion
    
    #region 坚韧
    /// <summary>
    /// Flat tenacity levels. Level sources use CritResistLevel, and skill, cheer and camp use
    /// CritResistRate fixed values.
    /// </summary>
    public int GetAdditionTenacityLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.CritResistLevel)+ 
            GetEquipSuitAddition(BuffType.CritResistLevel)+
            GetBreakInfoAddition(BuffType.CritResistLevel) +
            GetSignetAddition(BuffType.CritResistLevel) +
            GetCardStarLangAddition(BuffType.CritResistLevel) +
            GetRuneAddition(BuffType.CritResistLevel) +
            GetSkillFixedValue(BuffType.CritResistRate) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.CritResistRate) +
            GetCampSkillFixedValue(BuffType.CritResistRate);
    }
    
    /// <summary>
    /// Tenacity rate, built like GetTotalCrit from CritResistRate and the quality-up rune
    /// CritResistLevel over level.
    /// </summary>
    public float GetTotalTenacity(TeamType _type)
    {
        return cardData.CritResistRate + 
            GetRuneBaseValue(BuffType.CritResistLevel) * 100f / level +
            GetSkillRatioValue(BuffType.CritResistRate) +
            GetEquipSuitAddition(BuffType.CritResistRate) +
            GetSignetAddition(BuffType.CritResistRate) +
            GetCardStarLangAddition(BuffType.CritResistRate) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.CritResistRate) +
            GetCampSkillRatioValue(BuffType.CritResistRate);
    }

    /// <summary>
    /// Tenacity level is rate times level over 100, plus flat levels.
    /// </summary>
    public float GetCardTenacityLevel(TeamType _type)
    {
        var value = GetTotalTenacity(_type);
        float tenacityLevel = value * level / 100f + GetAdditionTenacityLevel(_type);
        return tenacityLevel;
    }
    #endregion
    
    #region 命中
    /// <summary>
    /// Flat hit levels. Level sources use PercisionLevel, and skill, cheer and camp use Percision
    /// fixed values.
    /// </summary>
    public int GetAdditionHitLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.PercisionLevel)+ 
            GetEquipSuitAddition(BuffType.PercisionLevel) +
            GetBreakInfoAddition(BuffType.PercisionLevel) +
            GetSignetAddition(BuffType.PercisionLevel) +
            GetCardStarLangAddition(BuffType.PercisionLevel) +
            GetRuneAddition(BuffType.PercisionLevel) +
            GetSkillFixedValue(BuffType.Percision) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.Percision) +
            GetCampSkillFixedValue(BuffType.Percision);
    }
    
    /// <summary>
    /// Hit rate from the card's Percision, the quality-up rune PercisionLevel converted over level,
    /// and ratio sources.
    /// </summary>
    public float GetTotalHit(TeamType _type)
    {
        return cardData.Percision + 
            GetRuneBaseValue(BuffType.PercisionLevel) * 100f / level +
            GetSkillRatioValue(BuffType.Percision) +
            GetEquipSuitAddition(BuffType.Percision) +
            GetSignetAddition(BuffType.Percision) +
            GetCardStarLangAddition(BuffType.Percision) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.Percision) +
            GetCampSkillRatioValue(BuffType.Percision);
    }
    
    /// <summary>
    /// Hit level is rate times level over 100, plus flat levels.
    /// </summary>
    public float GetCardHitLevel(TeamType _type)
    {
        var value = GetTotalHit(_type);
        float hitLevel = value * level / 100f + GetAdditionHitLevel(_type);
        return hitLevel;
    }
    #endregion
    
    #region 闪避
    /// <summary>
    /// Flat dodge levels from DodgeLevel sources and Dodge fixed values of skill, cheer and camp.
    /// </summary>
    public int GetAdditionDodgeLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.DodgeLevel)+ 
            GetEquipSuitAddition(BuffType.DodgeLevel) +
            GetBreakInfoAddition(BuffType.DodgeLevel) +
            GetSignetAddition(BuffType.DodgeLevel) +
            GetCardStarLangAddition(BuffType.DodgeLevel) +
            GetRuneAddition(BuffType.DodgeLevel) +
            GetSkillFixedValue(BuffType.Dodge) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.Dodge) +
            GetCampSkillFixedValue(BuffType.Dodge);
    }
    
    /// <summary>
    /// Dodge rate from base Dodge, the converted quality-up rune DodgeLevel and ratio sources.
    /// </summary>
    public float GetTotalDodge(TeamType _type)
    {
        return cardData.Dodge + 
            GetRuneBaseValue(BuffType.DodgeLevel) * 100f / level +
            GetSkillRatioValue(BuffType.Dodge) +
            GetEquipSuitAddition(BuffType.Dodge) +
            GetSignetAddition(BuffType.Dodge) +
            GetCardStarLangAddition(BuffType.Dodge) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.Dodge) +
            GetCampSkillRatioValue(BuffType.Dodge);
    }

    /// <summary>
    /// Dodge level is rate times level over 100, plus flat levels.
    /// </summary>
    public float GetCardDodgeLevel(TeamType _type)
    {
        var value = GetTotalDodge(_type);
        float dodgeLevel = value * level / 100f + GetAdditionDodgeLevel(_type);
        return dodgeLevel;
    }
    #endregion
    
    #region 格挡
    /// <summary>
    /// Flat parry levels from ParryLevel sources and Parry fixed values of skill, cheer and camp.
    /// </summary>
    public int GetAdditionParryLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.ParryLevel)+ 
            GetEquipSuitAddition(BuffType.ParryLevel)  +
            GetBreakInfoAddition(BuffType.ParryLevel) +
            GetSignetAddition(BuffType.ParryLevel) +
            GetCardStarLangAddition(BuffType.ParryLevel) +
            GetRuneAddition(BuffType.ParryLevel) +
            GetSkillFixedValue(BuffType.Parry) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.Parry) +
            GetCampSkillFixedValue(BuffType.Parry);
    }
    
    /// <summary>
    /// Parry rate from base Parry, the converted quality-up rune ParryLevel and ratio sources.
    /// </summary>
    public float GetTotalParry(TeamType _type)
    {
        return cardData.Parry + 
            GetRuneBaseValue(BuffType.ParryLevel) * 100f / level +
            GetSkillRatioValue(BuffType.Parry) +
            GetEquipSuitAddition(BuffType.Parry) +
            GetSignetAddition(BuffType.Parry) +
            GetCardStarLangAddition(BuffType.Parry) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.Parry) +
            GetCampSkillRatioValue(BuffType.Parry);
    }

    /// <summary>
    /// Parry level is rate times level over 100, plus flat levels.
    /// </summary>
    public float GetCardParryLevel(TeamType _type)
    {
        var value = GetTotalParry(_type);
        float parryLevel = value * level / 100f + GetAdditionParryLevel(_type);
        return parryLevel;
    }
    #endregion
    
    #region 穿透
    /// <summary>
    /// Flat penetration levels, read with the BreakParryLevel and BreakParry buff types.
    /// </summary>
    public int GetAdditionPenetrateLevel(TeamType _type)
    {
        return GetEquipsAddition(BuffType.BreakParryLevel)+ 
            GetEquipSuitAddition(BuffType.BreakParryLevel) +
            GetBreakInfoAddition(BuffType.BreakParryLevel) +
            GetSignetAddition(BuffType.BreakParryLevel) +
            GetCardStarLangAddition(BuffType.BreakParryLevel) +
            GetRuneAddition(BuffType.BreakParryLevel) +
            GetSkillFixedValue(BuffType.BreakParry) +
            GetTeam(_type).GetCheerBuffFixedValue(BuffType.BreakParry) +
            GetCampSkillFixedValue(BuffType.BreakParry);
    }
    
    /// <summary>
    /// Penetration rate from the card's BreakParry, the converted quality-up rune BreakParryLevel
    /// and ratio sources.
    /// </summary>
    public float GetTotalPenetrate(TeamType _type)
    {
        return cardData.BreakParry + 
            GetRuneBaseValue(BuffType.BreakParryLevel) * 100f / level +
            GetSkillRatioValue(BuffType.BreakParry) +
            GetEquipSuitAddition(BuffType.BreakParry) +
            GetSignetAddition(BuffType.BreakParry) +
            GetCardStarLangAddition(BuffType.BreakParry) +
            GetTeam(_type).GetCheerBuffRatioValue(BuffType.BreakParry) +
            GetCampSkillRatioValue(BuffType.BreakParry);
    }
    
    /// <summary>
    /// Penetration level is rate times level over 100, plus flat levels.
    /// </summary>
    public float GetCardPenetrateLevel(TeamType _type)
    {
        var value = GetTotalPenetrate(_type);
        float penetrateLevel = value * level / 100f + GetAdditionPenetrateLevel(_type);
        return penetrateLevel;
    }
    #endregion
    #region 攻速
    /// <summary>
    /// Only equipped runes add attack speed; GetCardPower adds the passive skill ratio on top.
    /// </summary>
    public int GetTotalAtkSpeed()
    {
        return GetRuneAddition(BuffType.AtkSpeed);
    }
    #endregion
    #region 暴击伤害
    /// <summary>
    /// Crit damage from both rune caches, breakthroughs and signet.
    /// </summary>
    public int GetTotalCritDamage()
    {
        return GetRuneBaseValue(BuffType.CritDamage) +
            GetRuneAddition(BuffType.CritDamage) +
            GetBreakInfoAddition(BuffType.CritDamage) +
            GetSignetAddition(BuffType.CritDamage);
    }
    #endregion
    #region 吸血
    /// <summary>
    /// Leech from equipped runes, breakthroughs and signet; GetCardPower adds the passive skill
    /// ratio.
    /// </summary>
    public int GetTotalHpLeech()
    {
        return GetRuneAddition(BuffType.HpLeech) + 
            GetBreakInfoAddition(BuffType.HpLeech) +
            GetSignetAddition(BuffType.HpLeech);
    }
    #endregion
    #region 伤害结果的伤害比例
    /// <summary>
    /// Damage percent from camp ratio, suit, signet, star legend and guardian ratio.
    /// </summary>
    public int GetCardDamagePer()
    {
        return GetCampSkillRatioValue(BuffType.DamagePer) +
            GetEquipSuitAddition(BuffType.DamagePer) +
            GetSignetAddition(BuffType.DamagePer) +
            GetCardStarLangAddition(BuffType.DamagePer) +
            GetGuardianSkillRatioValue(BuffType.DamagePer);
    }
    #endregion
    #region 伤害结果的减伤比例
    /// <summary>
    /// Damage reduction percent from the same five sources as GetCardDamagePer.
    /// </summary>
    public int GetCardDefensePer()
    {
        return GetCampSkillRatioValue(BuffType.DefensePer)+
            GetEquipSuitAddition(BuffType.DefensePer) +
            GetSignetAddition(BuffType.DefensePer) +
            GetCardStarLangAddition(BuffType.DefensePer) +
            GetGuardianSkillRatioValue(BuffType.DefensePer);
    }
    #endregion
    #region 最终伤害固定值
    /// <summary>
    /// Flat final damage from equipment, suit, breakthrough and signet, plus the reference card's
    /// value at the current level.
    /// </summary>
    public int GetFinalDamage()
    {
        return GetEquipsAddition(BuffType.FinalDamage) +
                GetEquipSuitAddition(BuffType.FinalDamage) +
            GetBreakInfoAddition(BuffType.FinalDamage) +
            GetSignetAddition(BuffType.FinalDamage) +
            cardData.GetFinalDamage(level);
    }
    #endregion
    #region 最终减伤固定值
    /// <summary>
    /// Flat final defense, built the same way as GetFinalDamage.
    /// </summary>
    public int GetFinalDefense()
    {
        return GetEquipsAddition(BuffType.FinalDefense)+ 
            GetEquipSuitAddition(BuffType.FinalDefense) +
            GetBreakInfoAddition(BuffType.FinalDefense) +
            GetSignetAddition(BuffType.FinalDefense) +
            cardData.GetFinalDefense(level);
    }
    #endregion

    #region 附加属性
    #region 装备
    /// <summary>
    /// Sums each equipped item's fixed addition for one buff type. Items come from extraCardEquip
    /// when non-empty, otherwise from the manager's list for sId.
    /// </summary>
    public int GetEquipsAddition(BuffType _type)
    {
        int _addtionValue = 0;
        var equips = GetEquipedList();
        foreach (var _equip in equips)
        {
            _addtionValue += _equip.GetFixedAddition(_type);
        }
        return _addtionValue;
    }
    #endregion
    #region 套装
    /// <summary>
    /// Reads the cache built by RefreshSuitAttrs and returns 0 when the type has no entry.
    /// </summary>
    public int GetEquipSuitAddition(BuffType _type)
    {
        int _addtionValue = 0;
        AttrInfo _attrInfo = null;
        suitAdditionFixedDic.TryGetValue(_type, out _attrInfo);
        if(_attrInfo != null)
        {
            _addtionValue = _attrInfo.AttrValue;
        }
        return _addtionValue;
    }
    #endregion
    #region 突破
    /// <summary>
    /// Adds proValue of each AddBuff breakthrough whose breakPro equals the buff type's integer
    /// value. Other break types feed GetBreakSkillAddition and GetBreakInfoNewSkills instead.
    /// </summary>
    public int GetBreakInfoAddition(BuffType _type)
    {
        int _addtionValue = 0;
        foreach (var _breakInfo in cardBreakInfos.Values)
        {
            if (_breakInfo.breakType == BreakType.AddBuff && _breakInfo.breakPro == (int)_type)
            {
                _addtionValue += _breakInfo.proValue;
            }
        }
        return _addtionValue;
    }
    #endregion
    #region 卡片宝石
    public int GetSignetAddition(BuffType _type)
    {
        return cardSignet.GetAddition(_type);
    }
    #endregion
    #region 星愿传说
    /// <summary>
    /// Returns 0 when the card has no star-legend data, which SetData creates only for Star8Break
    /// cards.
    /// </summary>
    public int GetCardStarLangAddition(BuffType _type)
    {
        if (starLangInfo == null)
        {
            return 0;
        }
        return starLangInfo.GetFixedAddition(_type);
    }
    #endregion
    #region 符文
    /// <summary>
    /// Equipped-rune bonus from the cache RefreshRune builds; a missing type leaves 0.
    /// </summary>
    public int GetRuneAddition(BuffType _type)
    {
        int value = 0;
        additionRuneFixedValue.TryGetValue(_type, out value);
        return value;
    }
    /// <summary>
    /// Quality-up rune bonus. It feeds the Basic stats, and the rate getters convert it by level.
    /// </summary>
    public int GetRuneBaseValue(BuffType _type)
    {
        int value = 0;
        baseRuneFixedValue.TryGetValue(_type, out value);
        return value;
    }
    #endregion
    #region 常规技能
    /// <summary>
    /// Passive fixed bonus at base skill levels from the RefreshPassive cache.
    /// </summary>
    public int GetSkillFixedValue(BuffType _type)
    {
        int value = 0;
        passiveFixedValueDic.TryGetValue(_type, out value);
        return value;
    }

    /// <summary>
    /// Passive ratio bonus from the same cache. The main stats divide it by 10000, while
    /// GetCardPower uses it raw for attack speed and leech.
    /// </summary>
    public int GetSkillRatioValue(BuffType _type)
    {
        int value = 0;
        passiveProportionDic.TryGetValue(_type, out value);
        return value;
    }
    #endregion

    #region 神兽技能
    /// <summary>
    /// Guardian fixed bonus, or 0 with no guardian equipped.
    /// </summary>
    public int GetGuardianSkillFixedValue(BuffType _type)
    {
        if(eqipGuardian != null)
        {
            return eqipGuardian.GetFixedValue(_type);
        }
        return 0;
    }
    /// <summary>
    /// Guardian ratio bonus, or 0 with no guardian equipped.
    /// </summary>
    public int GetGuardianSkillRatioValue(BuffType _type)
    {
        if (eqipGuardian != null)
        {
            return eqipGuardian.GetRatioValue(_type);
        }
        return 0;
    }
    #endregion
    #region 阵营
    /// <summary>
    /// Uses the card's own campSkillList when set, otherwise the shared list in CardManualMgr. Both
    /// are read with the indexer, so the card's CampType must be a key or a KeyNotFoundException is
    /// thrown.
    /// </summary>
    public int GetCampSkillFixedValue(BuffType _type)
    {
        if (this.campSkillList != null)
        {
            return this.campSkillList[this.cardData.CampType].GetCampSkillFixedValue(_type);
        }
        return PluginSingleton<CardManualMgr>.Instance.campSkillList[this.cardData.CampType].GetCampSkillFixedValue(_type);
    }
    /// <summary>
    /// Same source choice as GetCampSkillFixedValue, returning the ratio value.
    /// </summary>
    public int GetCampSkillRatioValue(BuffType _type)
    {
        if (this.campSkillList != null)
        {
            return this.campSkillList[this.cardData.CampType].GetCampSkillRatioValue(_type);
        }
        return PluginSingleton<CardManualMgr>.Instance.campSkillList[this.cardData.CampType].GetCampSkillRatioValue(_type);
    }
    #endregion
    #endregion
    
    #region 是否能各种升
    /// <summary>
    /// True only when all five rune slots are filled and quality is below the QualityUpRuneList
    /// count. pop shows the reason. Empty slots are checked first, so a maxed card with an empty
    /// slot reports QualityUpLimit.
    /// </summary>
    public bool IsCanQualityUp(bool pop = false)
    {
        foreach (var _rune in equipRuneId)
        {
            if (_rune == 0)
            {
                if (pop)
                {
                    GameMessage.ShowMessage("QualityUpLimit");
                }
                return false;
            }
        }

        if (quality >= cardData.QualityUpRuneList.Count)
        {
            if (pop)
            {
                GameMessage.ShowMessage("QualityUpMax");
            }
            return false;
        }

        return true;
    }
    /// <summary>
    /// Checks in order: star below the maximum, gold, each item, then spare copies. Each check
    /// returns false at its first shortfall, so pop shows only that one prompt. Spare copies are
    /// other cards of the same ref ID that PredicateCard does not exclude, plus universal materials
    /// for the minimum star; 2 copies and 1 universal meet a CardExpense of 3.
    /// </summary>
    public bool IsCanStarUp(bool pop = false)
    {
        // The maximum star is StarLevel[1]; a list with fewer than two entries gives 1, which
        // blocks any card already at star 1 or above.
        var maxLevel = cardData.StarLevel.Count >= 2 ? cardData.StarLevel[1] : 1;
        if (starLevel >= maxLevel )
        {
            if (pop)
            {
                GameMessage.ShowMessage("$Win_CardDetail_MaxStar");
            }
            return false;
        }

        // Costs are looked up by minimum star and current star, so the same step costs differ
        // between card lines.
        var costInfo = RefStarLvlUpInfo.GetUpgradeInfo(cardData.StarLevel[0], starLevel);
        if (!ItemMgr.CheckItemCount(PrizeType.Gold, costInfo.GoldExpense, 0, pop, cardData.StarLevel[0]))
        {
            return false;
        }

        for (int i = 0; i < costInfo.UseItemList.Count; i++)
        {
            var _refItem = RefItem.GetRefItem(costInfo.UseItemList[i]);
            if (!ItemMgr.CheckItemCount(PrizeType.Item, costInfo.ItemCountList[i], _refItem.ID, pop, 0))
            {
                return false;
            }
        }

        var _sameExpenseCards = PluginSingleton<CardListMgr>.Instance.GetRefIDList(cardData.ID);
        _sameExpenseCards.Remove(this); //删除自己
        // Removes starter, team, guild, ladder and already raised cards, leaving only bare copies
        // as material.
        _sameExpenseCards.RemoveAll(PredicateCard); //筛选满足条件的卡片
        var _universalExpenseCount =
            PluginSingleton<ItemMgr>.Instance.GetUniversalCount(cardData.StarLevel[0]); //万能卡片升级材料数量
        if (_sameExpenseCards.Count + _universalExpenseCount < costInfo.CardExpense)
        {

            if(pop)
            {
                WinMsg.SendMsg(WinMsgType.PopupItemProduce, new object[]
                {
                    PrizeType.Card, cardData.ID
                });
            }                      

            return false;
        }

        return true;
    }

    public bool IsCanEquipRune()
    {
        return PluginSingleton<ItemMgr>.Instance.HasRuneToHero(this);
    }
    
    /// <summary>
    /// 星愿传说是否可以点亮
    /// </summary>
    public bool IsCanStarLangeUp()
    {
        return this.starLangInfo != null && starLangInfo.CheckCanUpgradeOrLighten();
    }

    /// <summary>
    /// Returns the first of the four passive slots that is unlocked by quality, has a found skill,
    /// has a limit below the card level, and whose upgrade is affordable in gold and skill points;
    /// otherwise -1. It stops at the end of the configured list. Slot 1 at skill level 5 has limit
    /// 25, so it qualifies on a level 30 card if affordable.
    /// </summary>
    public int SkillCanUpIndex()
    {
        int _skills = GetPassiveSkillCount();
        for (int i = 0; i < 4; ++i)
        {
            if (i + 1 > cardData.PassiveSkillID.Count)
            {
                break;
            }
            RefSkillInfo _skillData = RefSkillInfo.GetRefSkillInfo(cardData.PassiveSkillID[i]);
            if (_skillData == null)
            {
                continue;
            }
            if (_skills < i + 1)
            {
                continue;
            }
            int _maxLevel = GetSkillLimitLevel(i);
            if (_maxLevel < level)
            {
                // Gold cost is looked up at the limit level rather than the base skill level. Both
                // checks pass false, so no prompt appears.
                if (ItemMgr.CheckItemCount(PrizeType.Gold, _skillData.GetUpgradeCost(_maxLevel), 0, false, 0) && PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.SkillPoint, PluginSingleton<GeneralDefine>.Instance.UpgradeSkillSPCost, false))
                {
                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Writes a base level without refreshing the passive cache; RefreshPassive must run for stats
    /// to follow.
    /// </summary>
    public void SetSkillRealLevel(int _idx, int _value)
    {
        skillLevel[_idx] = _value;
    }
    /// <summary>
    /// 技能加成
    /// </summary>
    public int GetBreakSkillAddition( int _idx )
    {
        // Sums proValue of breakthroughs whose type is the AddPassive type for slots 0 to 3. Any
        // other index keeps BreakType.None and sums breakthroughs typed None.
        int addition = 0;
        var _seekType = BreakType.None;
        switch( _idx )
        {
            case 0:
                _seekType = BreakType.AddPassive1;
                break;
            case 1:
                _seekType = BreakType.AddPassive2;
                break;
            case 2:
                _seekType = BreakType.AddPassive3;
                break;
            case 3:
                _seekType = BreakType.AddPassive4;
                break;
        }

        foreach (var _breakInfo in cardBreakInfos.Values)
        {
            if (_breakInfo.breakType == _seekType)
            {
                addition += _breakInfo.proValue;
            }
        }
        return addition;
    }
    /// <summary>
    /// Stored level without breakthroughs; it indexes skillLevel, so valid indices are 0 to 3.
    /// </summary>
    public int GetBaseSkillLevel(int _idx)
    {
        return this.skillLevel[_idx];
    }
    /// <summary>
    /// 技能等级（基础-index~3 + 突破-几率）
    /// </summary>
    public int GetSkillRealLevel(int _idx)
    {
        // Level scored in GetCardPower: base 6 with breakthroughs worth 2 gives 8.
        return this.GetBaseSkillLevel(_idx) + GetBreakSkillAddition(_idx);
    }
    /// <summary>
    /// 技能等级上限
    /// </summary>
    public int GetSkillLimitLevel(int _index)
    {
        // Base level plus the slot offset, so slot 3 at level 2 gives 62. SkillCanUpIndex allows
        // upgrades while this stays below the card level.
        return skillLevel[_index] + CardInfo.skillStartLevel[_index];
    }

    //获得突破里的新技能
    public List<CardBreakInfo> GetBreakInfoNewSkills()
    {
        // Collects NewSkill breakthroughs that have a skill reference; GetCardPower scores each at
        // its proValue.
        var _ret = new List<CardBreakInfo>();
        foreach (var _breakInfo in cardBreakInfos.Values)
        {
            if (_breakInfo.breakType == BreakType.NewSkill
                && _breakInfo.refSkill != null)
            {
                _ret.Add(_breakInfo);
            }
        }
        return _ret;
    }

    /// <summary>
    /// Unlocked slot count, read from GeneralDefine.PassiveSkillNum by quality. Any quality at or
    /// past the table's end gives 4, so with a table of length 6, quality 6 returns 4.
    /// </summary>
    public int GetPassiveSkillCount()
    {
        if (quality >= PluginSingleton<GeneralDefine>.Instance.PassiveSkillNum.Length)
        {
            return 4;
        }
        return PluginSingleton<GeneralDefine>.Instance.PassiveSkillNum[quality];
    }

    public bool IsCanWearEquipment()
    {
        // Level gate from GeneralDefine; a card exactly at the limit may wear equipment.
        return level >= PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit;
    }

    public bool IsShowInEquipWnd()
    {
        // Shows cards that meet the level gate or already hold equipment in the manager.
        // extraCardEquip is not consulted here.
        var _equipList = PluginSingleton<ItemMgr>.Instance.GetHeroEquip(sId);
        return IsCanWearEquipment() || _equipList.Count > 0;
    }

    /// <summary>
    /// Replacement equipment, as installed by RefreshExtraEquips, wins while non-empty; otherwise
    /// the manager's list for sId is used. Callers receive the list itself.
    /// </summary>
    public List<EquipInfo> GetEquipedList()
    {
        if (extraCardEquip.Count > 0)
        {
            return extraCardEquip;
        }
        return PluginSingleton<ItemMgr>.Instance.GetHeroEquip(sId);
    }
    /// <summary>
    /// 返回大招新增技能的SkillId列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetLeaderExtraSkill()
    {
        // Empty for cards that are not awakened. Otherwise collects the non-zero ExtraSkill of
        // break-skill levels 1 through leaderSkillLv, so leaderSkillLv 3 checks levels 1, 2 and 3.
        // Missing levels are skipped.
        var _ret = new List<int>();
        if(cardData.IsAwaken == false)
        {
            return _ret;
        }
        for(int i = 1; i <= leaderSkillLv; i++)
        {
            var  _breakSkill = RefBreakSkill.GetBreakSkill(cardData.LeaderSkillID, i);
            if(_breakSkill == null)
            {
                continue;
            }
            if(_breakSkill.ExtraSkill != 0)
            {
                _ret.Add(_breakSkill.ExtraSkill);
            }
        }
        return _ret;
    }
    /// <summary>
    /// 返回秘技新增技能的SkillId列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetActiveExtraSkill()
    {
        // Same walk as GetLeaderExtraSkill over the active skill's break levels up to
        // activeSkillLv.
        var _ret = new List<int>();
        if (cardData.IsAwaken == false)
        {
            return _ret;
        }
        for (int i = 1; i <= activeSkillLv; i++)
        {
            var _breakSkill = RefBreakSkill.GetBreakSkill(cardData.ActiveSkillID, i);
            if (_breakSkill == null)
            {
                continue;
            }
            if (_breakSkill.ExtraSkill != 0)
            {
                _ret.Add(_breakSkill.ExtraSkill);
            }
        }
        return _ret;
    }

    /// <summary>
    /// Returns the EquipId of the last equipped item that is the part itself, or a red item whose
    /// ConnectionID is that part; 0 if none.
    /// </summary>
    public int GetWearedSuitEquipId(int partEquipId)
    {
        int _ret = 0;
        var equipList = GetEquipedList();
        foreach (var _equip in equipList)
        {
            if(_equip.refEquip.EquipId == partEquipId 
                || ( _equip.refEquip.Quality == CardQuality_Type.Quality_Red && _equip.refEquip.ConnectionID == partEquipId ) )
            {
                _ret = _equip.refEquip.EquipId;
            }
        }
        return _ret;
    }
    /// <summary>
    /// The threshold is the EquipedCount of the first tier in the list. An empty tier list gives 0,
    /// so the result is true.
    /// </summary>
    public bool IsEnoughSuit(int _suidId)
    {
        int _enoughEquipCount = 0;
        List<RefSuitAttribute> refSuitAttrList = RefSuitAttribute.GetSuitAttrList(_suidId);
        foreach (RefSuitAttribute _suidAttr in refSuitAttrList)
        {
            _enoughEquipCount = _suidAttr.EquipedCount;
            break;
        }
        return GetSuitEquipedCount(_suidId) >= _enoughEquipCount;
    }
    /// <summary>
    /// Counts distinct parts, mapping red items to their ConnectionID, so a red piece and a piece
    /// whose EquipId equals that ConnectionID count once: A, a red piece connected to A, and B give
    /// 2. RefEquipInfo.GetRefEquip must find each stored ID, because the result is dereferenced.
    /// </summary>
    public int GetSuitEquipedCount(int suitId)
    {
        if (!suitEquips.ContainsKey(suitId))
        {
            return 0; 
        }
        var equipList = suitEquips[suitId];
        List<int> equipIdList = new List<int>();
        for (int i = 0; i < equipList.Count; i++)
        {
            RefEquipInfo refEquip = RefEquipInfo.GetRefEquip(equipList[i]);
            int equipId = refEquip.EquipId;
            if (refEquip.Quality == CardQuality_Type.Quality_Red)
            {
                equipId = refEquip.ConnectionID;
            }
            if (!equipIdList.Contains(equipId))
            {
                equipIdList.Add(equipId);
            }
        }
        return equipIdList.Count;
    }
    /// <summary>
    /// Counts distinct ConnectionIDs among red pieces only. Non-red pieces are ignored, so three
    /// red pieces sharing one connection give 1.
    /// </summary>
    public int GetSuitPartCount_Red(int suitId)
    {
        if (!suitEquips.ContainsKey(suitId))
        {
            return 0;
        }
        List<int> equipIdList = new List<int>();
        var _suitEquips = suitEquips[suitId];
        for(int i = 0; i < _suitEquips.Count; i++)
        {
            var _refEquip = RefEquipInfo.GetRefEquip(_suitEquips[i]);
            if(_refEquip.Quality != CardQuality_Type.Quality_Red)
            {
                continue;
            }
            if (!equipIdList.Contains(_refEquip.ConnectionID))
            {
                equipIdList.Add(_refEquip.ConnectionID);
            }
        }
        return equipIdList.Count;
    }
    /// <summary>
    /// 战力计算。
    /// </summary>
    public int GetCardPower(TeamType _type)
    {
        // Each stat is weighted by its GeneralDefine factor. Attack speed and leech are ratio sums
        // scaled by level. Each call recomputes every stat getter, and each of those walks fates
        // and equipment again.
        float _powerValue =
            PluginSingleton<GeneralDefine>.Instance.AtkPowerFactor * GetCardAtk(_type) +
            PluginSingleton<GeneralDefine>.Instance.DefPowerFactor * GetCardDef(_type) +
            PluginSingleton<GeneralDefine>.Instance.HpPowerFactor * GetCardHp(_type) +
            PluginSingleton<GeneralDefine>.Instance.DodgePowerFactor * GetCardDodgeLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.HitPowerFactor * GetCardHitLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.CritPowerFactor * GetCardCritLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.TenacityPowerFactor * GetCardTenacityLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.ParryPowerFactor * GetCardParryLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.BreakParryPowerFactor * GetCardPenetrateLevel(_type) +
            PluginSingleton<GeneralDefine>.Instance.FinalDamageFactor * GetFinalDamage() +
            PluginSingleton<GeneralDefine>.Instance.FinalDefenseFactor * GetFinalDefense() +
            //攻速：GetAttackSpeedFactor*（GetTotalAtkSpeed()+GetSkillRatioValue(BuffType.AtkSpeed))*level
            PluginSingleton<GeneralDefine>.Instance.AttackSpeedFactor * (this.GetTotalAtkSpeed() + GetSkillRatioValue(BuffType.AtkSpeed))*level +
            //吸血：GetHealthLeechPercentFactor*（GetTotalHpLeech()+GetSkillRatioValue(BuffType.HpLeech))*level           
            PluginSingleton<GeneralDefine>.Instance.HealthLeechPercentFactor * (GetTotalHpLeech() + GetSkillRatioValue(BuffType.HpLeech))*level;
        // Each breakthrough-only buff adds value times factor times level through PowerPerScore.
        _powerValue += PowerPerScore(GetTotalCritDamage(), PluginSingleton<GeneralDefine>.Instance.CritDamageFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.HealAddition), PluginSingleton<GeneralDefine>.Instance.HealAdditionFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.HealedAddition), PluginSingleton<GeneralDefine>.Instance.HealedAdditionFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.CritDamageDefense), PluginSingleton<GeneralDefine>.Instance.CritDamageDefenseFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.LongDmgPer), PluginSingleton<GeneralDefine>.Instance.LongDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.LongDefPer), PluginSingleton<GeneralDefine>.Instance.LongDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.ShortDmgPer), PluginSingleton<GeneralDefine>.Instance.ShortDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.ShortDefPer), PluginSingleton<GeneralDefine>.Instance.ShortDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.MaleDmgPer), PluginSingleton<GeneralDefine>.Instance.MaleDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.MaleDefPer), PluginSingleton<GeneralDefine>.Instance.MaleDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.FemaleDmgPer), PluginSingleton<GeneralDefine>.Instance.FemaleDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.FemaleDefPer), PluginSingleton<GeneralDefine>.Instance.FemaleDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.SupportDmgPer), PluginSingleton<GeneralDefine>.Instance.SupportDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.SupportDefPer), PluginSingleton<GeneralDefine>.Instance.SupportDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.AtkDmgPer), PluginSingleton<GeneralDefine>.Instance.AtkDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.AtkDefPer), PluginSingleton<GeneralDefine>.Instance.AtkDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.DefDmgPer), PluginSingleton<GeneralDefine>.Instance.DefDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.DefDefPer), PluginSingleton<GeneralDefine>.Instance.DefDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.ActiveSkillDmgPer), PluginSingleton<GeneralDefine>.Instance.ActiveSkillDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.ActiveSkillDefPer), PluginSingleton<GeneralDefine>.Instance.ActiveSkillDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.NormalSkillDmgPer), PluginSingleton<GeneralDefine>.Instance.NormalSkillDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.NormalSkillDefPer), PluginSingleton<GeneralDefine>.Instance.NormalSkillDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.EasternDmgPer), PluginSingleton<GeneralDefine>.Instance.EasternDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.EasternDefPer), PluginSingleton<GeneralDefine>.Instance.EasternDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.WesternDmgPer), PluginSingleton<GeneralDefine>.Instance.WesternDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.WesternDefPer), PluginSingleton<GeneralDefine>.Instance.WesternDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.KingdomsDmgPer), PluginSingleton<GeneralDefine>.Instance.KingdomsDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.KingdomsDefPer), PluginSingleton<GeneralDefine>.Instance.KingdomsDefPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.BlizzardDmgPer), PluginSingleton<GeneralDefine>.Instance.BlizzardDmgPerFactor);
        _powerValue += PowerPerScore(GetBreakInfoAddition(BuffType.BlizzardDefPer), PluginSingleton<GeneralDefine>.Instance.BlizzardDefPerFactor);

        // Parallel lists, where skillIdList[i] is scored at skillLevelList[i]. Awakened extra
        // skills enter at level 1, breakthrough new skills at their proValue, unlocked passives at
        // base plus breakthrough level, and the active skill at activeSkillLv. The leader skill's
        // own ID is not added.
        List<int> skillIdList = new List<int>();
        List<int> skillLevelList = new List<int>();
        skillIdList.AddRange(GetActiveExtraSkill());
        skillIdList.AddRange(GetLeaderExtraSkill()); 
        for (int i = 0; i < skillIdList.Count; i ++ )
        {
            skillLevelList.Add(1);
        }
        List<CardBreakInfo> _breakInfoSkills = GetBreakInfoNewSkills();
        for (int i = 0; i < _breakInfoSkills.Count; i++)
        {
            CardBreakInfo _breakInfo = _breakInfoSkills[i];
            if (_breakInfo == null)
                continue;
            skillIdList.Add(_breakInfo.refSkill.SkillId);
            skillLevelList.Add(_breakInfo.proValue);
        }
        int passiveCount = GetPassiveSkillCount();
        passiveCount = Mathf.Min(new int[3] { passiveCount, cardData.PassiveSkillID.Count, GetPassiveSkillCount() });        //可能被策划修改过不匹配的数
        for (int i = 0; i < passiveCount; i++)
        {
            RefSkillInfo _refSkill = RefSkillInfo.GetRefSkillInfo(cardData.PassiveSkillID[i]);
            if (_refSkill != null)
            {
                skillIdList.Add(_refSkill.SkillId);
                skillLevelList.Add(GetSkillRealLevel(i));
            }
        }
        skillIdList.Add(cardData.ActiveSkillID);
        skillLevelList.Add(activeSkillLv);
        for (int i = 0; i < skillIdList.Count; i++)
        {
            int skillId = skillIdList[i];
            int skillLevel = skillLevelList[i];
            // Unknown skill IDs score nothing.
            var _skillRef = RefSkillInfo.GetRefSkillInfo(skillId);
            if (_skillRef == null)
            {
                continue;
            }
            _powerValue += _skillRef.GetPowerScore(skillLevel);
        }

        // Mathf.RoundToInt rounds halves to even, so 10.5 gives 10 and 11.5 gives 12.
        return Mathf.RoundToInt(_powerValue);
    }

    /// <summary>
    /// Value times factor times level: 200, 0.01 and level 50 give 100.
    /// </summary>
    public float PowerPerScore(float per, float factor )
    {
        return per * factor * level;
    }

    /// <summary>
    /// 获取当前卡的总经验
    /// </summary>
    /// <returns></returns>
    public int GetTotalExp()
    {
        // Cumulative experience the table reports for the current level, plus experience within
        // it.
        return RefCardExp.GetTotalExp(level) + exp;
    }

    /// <summary>
    /// 该卡被吞噬后获得的经验
    /// </summary>
    public int GetSpendExp()
    {
        // The cast truncates toward zero after scaling: CardExp 100, total 1000 and factor 0.5
        // give 600.
        return (int)(cardData.CardExp + GetTotalExp() * PluginSingleton<GeneralDefine>.Instance.EatCardExpFactor);
    }

    /// <summary>
    /// 卡牌名排序规则
    /// </summary>
    public string SortCardName()
    {
        // Concatenates segments so that string order follows team index ascending, then quality,
        // star, level and card ID descending. Subtracting from int.MaxValue inverts each value,
        // and for small non-negative values the result has ten digits, so the inverted segments
        // line up and higher values sort first. The index segment is four digits for indices 0 to
        // 9999.
        string sortName = CardTeamMgr.GetCardIndex(sId).ToString("D4") +
                          (int.MaxValue - quality).ToString("D2") +
                          (int.MaxValue - starLevel).ToString("D2") +
                          (int.MaxValue - this.level).ToString("D4") +
                          (int.MaxValue - cardData.ID).ToString("D8");
        return sortName;
    }

    /// <summary>
    /// 卡牌被吞噬的排序规则
    /// </summary>
    public string GetSpendSortName()
    {
        // Orders by team index descending, then quality and star ascending (each padded to four
        // digits), then level descending. The inverted index is ten digits and the inverted level
        // is padded to fifteen.
        string sortName = (int.MaxValue - CardTeamMgr.GetCardIndex(sId)).ToString("D4") +
                          quality.ToString("D4") +
                          starLevel.ToString("D4") +
                          (int.MaxValue - this.level).ToString("D15");
        return sortName;
    }

    public bool CheckUpgradeMax()
    {
        // True once total experience reaches one less than the cumulative value RefCardExp reports
        // for the player's team level plus one.
        return GetTotalExp() >= RefCardExp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel + 1) - 1;
    }

    /// <summary>
    /// Lists every rune ID invested: the quality-up groups over the same range RefreshRune uses,
    /// then non-empty equipped slots. Duplicates are kept.
    /// </summary>
    public List<int> GetRuneCost()
    {
        var costRuneIdList = new List<int>();
        int _maxIndex = Mathf.Min(cardData.QualityUpRuneList.Count + 1, quality);
        for (int i = 1; i < _maxIndex; i++)  //index为0的为初始拥有的基础符文。
        {
            int _refId = cardData.QualityUpRuneList[i - 1];
            RefCardRune _runes = RefCardRune.GetRef(_refId);
            if (_runes == null)
            {
                continue;
            }
            costRuneIdList.AddRange(_runes.RuneList);
        }

        for(int i = 0; i < equipRuneId.Count; i++)
        {
            if(equipRuneId[i] == 0)
            {
                continue;
            }
            costRuneIdList.Add(equipRuneId[i] );
        }

        return costRuneIdList;
    }
    /// <summary>
    /// 消耗进化石的数量
    /// </summary>
    /// <returns></returns>
    public int GetEvolveStoneCost()
    {
        // Adds all item quantities for each star step from the minimum star to the current one, so
        // star 5 on a card starting at 3 sums steps 3 and 4. Awakened cards also add the base
        // card's awaken stone count and, for leader and active break levels below the current
        // ones, costs of items with ItemID 100. A missing base card returns before that skill
        // part.
        var ret = 0;
        for (int i = cardData.StarLevel[0]; i < starLevel; ++i)
        {
            for (int j = 0; j < RefStarLvlUpInfo.GetUpgradeInfo(cardData.StarLevel[0], i).UseItemList.Count; ++j)
            {
                ret += RefStarLvlUpInfo.GetUpgradeInfo(cardData.StarLevel[0], i).ItemCountList[j];
            }
        }

        if (cardData.IsAwaken)
        {
            RefCard _baseCard = RefCard.GetCardData(cardData.ConnectionID);
            if (_baseCard == null)
                return ret;
            var _qualityUpInfo = RefQualityUpInfo.GetQualityUpInfo(_baseCard.AwakenID );
            if (_qualityUpInfo != null)
            {                
                ret += _qualityUpInfo.EvolutionStoneCount;
            }
        }

        if( cardData.IsAwaken )
        {
            // Levels 1 to lv-1 are counted, so a skill level of 1 adds nothing.
            // RefBreakSkill.GetBreakSkill must return a value for each of these levels, as the
            // result is dereferenced.
            for( int i = 1; i < leaderSkillLv; i++ )
            {
                RefBreakSkill _refSkill = RefBreakSkill.GetBreakSkill(cardData.LeaderSkillID, i);
                for( int j = 0; j < _refSkill.CostItemList.Count; j++ )
                {
                    var _refItem = RefUniformItem.GetRef(_refSkill.CostItemList[j]);
                    if (_refItem.ItemType == PrizeType.Item && _refItem.ItemID == 100 )
                    {
                        ret += _refSkill.CostCountList[j];
                    }
                }
            }
            for( int i = 1; i < activeSkillLv; i++ )
            {
                RefBreakSkill _refSkill = RefBreakSkill.GetBreakSkill(cardData.ActiveSkillID, i);
                for( int j = 0; j < _refSkill.CostItemList.Count; j++ )
                {
                    var _refItem = RefUniformItem.GetRef(_refSkill.CostItemList[j]);
                    if (_refItem.ItemType == PrizeType.Item && _refItem.ItemID == 100 )
                    {
                        ret += _refSkill.CostCountList[j];
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// 卡片技能升级消耗的信仰点
    /// </summary>
    /// <returns></returns>
    public int GetBeanCost()
    {
        // Same traversal as the skill part of GetEvolveStoneCost, counting items with ItemID 91
        // instead. Cards that are not awakened give 0.
        int ret = 0;
        if (cardData.IsAwaken)
        {
            for (int i = 1; i < leaderSkillLv; i++)
            {
                RefBreakSkill _refSkill = RefBreakSkill.GetBreakSkill(cardData.LeaderSkillID, i);
                for (int j = 0; j < _refSkill.CostItemList.Count; j++)
                {
                    var _refItem = RefUniformItem.GetRef(_refSkill.CostItemList[j]);
                    if (_refItem.ItemType == PrizeType.Item && _refItem.ItemID == 91)
                    {
                        ret += _refSkill.CostCountList[j];
                    }
                }
            }
            for (int i = 1; i < activeSkillLv; i++)
            {
                RefBreakSkill _refSkill = RefBreakSkill.GetBreakSkill(cardData.ActiveSkillID, i);
                for (int j = 0; j < _refSkill.CostItemList.Count; j++)
                {
                    var _refItem = RefUniformItem.GetRef(_refSkill.CostItemList[j]);
                    if (_refItem.ItemType == PrizeType.Item && _refItem.ItemID == 91)
                    {
                        ret += _refSkill.CostCountList[j];
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// 提升星愿传说需要的不朽之证数量
    /// </summary>
    /// <returns></returns>
    public int GetLightenCostMythScrolls()
    {
        // Walks the extra attributes in list order and stops at the first whose LightenLevel
        // exceeds the current lighten level, so the list must be in ascending level order. Each
        // earlier entry adds the count of the first item GetCostItemList returns for the predicate
        // built from MythScrollId. starLangInfo must be non-null.
        int ret = 0;
        int mythScrollId = RefFactor.GetRefFactor("MythScrollId").Value;
        var refs = RefStarLangExtraAttr.GetAllExtraAttr(this.cardData);
        for (int i = 0; i < refs.Count; ++i)
        {
            var _refInfo = refs[i];
            if (_refInfo.LightenLevel > starLangInfo.lightenLevel)
            {
                break;
            }
            var items =
                _refInfo.GetCostItemList(item => !(item.ItemID == mythScrollId));//这是不朽之证
            if (items.Count > 0)
            {
                ret += items[0].count;
            }
        }
        return ret;
    }
    /// <summary>
    /// 返回突破需求列表
    /// </summary>
    /// <returns></returns>
    public List<RewardStruct> GetAllBreakCostItems()
    {
        // Merges cost items of every reached breakthrough by UniformID, adding counts of repeats
        // into the first entry seen. The condition ID is built from ConnectionID times 100 plus
        // bId for every card. Missing conditions are skipped.
        var _retDic = new Dictionary<int, RewardStruct>();
        foreach (int bId in this.cardBreakInfos.Keys)
        {
            int breakId = cardData.ConnectionID * 100 + bId;
            var _refData = RefCardBreakCondition.GetRef(breakId);
            if(_refData == null)
            {
                continue;
            }
            var _breakInfos = _refData.GetBreakCostItems();
            for(int i = 0; i < _breakInfos.Count; i++)
            {
                var _breakInfo = _breakInfos[i];
                if(_retDic.ContainsKey(_breakInfo.UniformID) == false)
                {
                    _retDic.Add(_breakInfo.UniformID, _breakInfo);
                }
                else
                {
                    _retDic[_breakInfo.UniformID].count += _breakInfo.count;
                }                
            }        
        }
        return new List<RewardStruct>(_retDic.Values);
    }
    /// <summary>
    /// Total count, across the merged breakthrough costs, of entries with one PrizeType.
    /// </summary>
    public int GetBreakInfoCost(PrizeType _itemType)
    {
        int _ret = 0;

        var _costs = GetAllBreakCostItems();

        for(int i = 0; i < _costs.Count; i++)
        {
            var _costInfo = _costs[i];
            if(_costInfo.ItemType == _itemType)
            {
                _ret += _costInfo.count;
            }
        }
        return _ret;
    }
    /// <summary>
    /// Gold spent raising each passive from level 1, summing costs for levels 1 to level-1. A skill
    /// at level 4 sums GetUpgradeCost(1), (2) and (3), and a skill at level 1 adds nothing.
    /// </summary>
    public int GetTotalUpgradeSkillCostGold()
    {
        int _ret = 0;
        // Uses the static slot count of 4, capped by the configured skill list, not the quality-unlocked count.
        for (int i = 0; i < passiveCount && i < cardData.PassiveSkillID.Count; ++i)
        {
            int _passiveSkillRefId = cardData.PassiveSkillID[i];
            RefSkillInfo _refSkillInfo = RefSkillInfo.GetRefSkillInfo(_passiveSkillRefId);
            if (_refSkillInfo == null)
            {
                continue;
            }
            for (int j = 1; j < this.skillLevel[i]; j++)
            {
                _ret += _refSkillInfo.GetUpgradeCost(j);
            }
        }
        return _ret;
    }
    #endregion
    #region 排序方法
    /// <summary>
    /// Ascending by SortCardName, so cards earlier in the team and with higher quality, star and
    /// level come first.
    /// </summary>
    public static int CompareCard(CardInfo c1, CardInfo c2)//默认排序
    {
        return String.Compare(c1.SortCardName(), c2.SortCardName());
    }

    /// <summary>
    /// Descending by the stored power field, since c2 is compared to c1. It does not call
    /// GetCardPower.
    /// </summary>
    public static int ComparePower( CardInfo c1, CardInfo c2 )
    {
        return c2.power.CompareTo( c1.power );
    }

    //回收时的排序
    public static int CompareSpendCard(CardInfo c1, CardInfo c2)
    {
        // Ascending by GetSpendSortName, which puts low quality and low star cards first.
        return string.Compare(c1.GetSpendSortName(), c2.GetSpendSortName());
    }
    
    /// <summary>
    /// Ascending by star, then computed normal-team power, then card ID. Power is recomputed for
    /// both cards on every star tie.
    /// </summary>
    public static int Sort_Recyle_Sell(CardInfo c1,CardInfo c2)
    {
        var value = c1.starLevel.CompareTo(c2.starLevel);
        if (value == 0)
        {
            value = c1.GetCardPower(TeamType.Normal).CompareTo(c2.GetCardPower(TeamType.Normal));
            if (value == 0)
            {
                value = c1.cardData.ID.CompareTo(c2.cardData.ID);
            }
        }

        return value;
    }

    //删除/消耗/回炉等界面的排序
    public static int SordCard_Recyle_Melt(CardInfo x,CardInfo y)
    {
        // Ascending by quality, star, computed normal-team power, then card ID, so the least
        // developed cards come first.
        int value = x.quality.CompareTo(y.quality);
        if (value == 0)
        {
            value = x.starLevel.CompareTo(y.starLevel);
            if (value == 0)
            {
                value = x.GetCardPower(TeamType.Normal).CompareTo(y.GetCardPower(TeamType.Normal));
                if (value == 0)
                {
                    value = x.cardData.ID.CompareTo(y.cardData.ID);
                }
            }
        }

        return value;
    }
    #endregion

    #region 定义卡牌筛选规则
    /// <summary>
    /// True for cards that must not be consumed: cards in a CardTeamMgr team, guild defence team,
    /// mercenary slot, guild war or ladder team, or already raised in level, quality or star.
    /// </summary>
    public static bool PredicateConsume(CardInfo _card)
    {
        return PluginSingleton<CardTeamMgr>.Instance.IsExistTeamBySid(_card.sId) || 
                PluginSingleton<GuildTDMgr>.Instance.IsExistTDDefenceTeamBySid(_card.sId) || 
                PluginSingleton<GuildMercenaryMgr>.Instance.GetMercenaryCardInfo(_card.sId) != null || 
                PluginSingleton<GuildWarMgr>.Instance.IsExistCardInGuildWar(_card.sId) || 
                PluginSingleton<LadderArenaMgr>.Instance.IsExistTeamBySid(_card.sId) ||
                _card.level > 1 || 
                _card.quality > 1 || 
                _card.starLevel > _card.cardData.StarLevel[0];
    }

    public static bool PredicateCard(CardInfo _card)
    {
        // PredicateConsume plus the player's initial card. IsCanStarUp removes every match from
        // its material list.
        return _card.sId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.initCardSid || 
               PluginSingleton<CardTeamMgr>.Instance.IsExistTeamBySid(_card.sId) || 
               PluginSingleton<GuildTDMgr>.Instance.IsExistTDDefenceTeamBySid(_card.sId) || 
               PluginSingleton<GuildMercenaryMgr>.Instance.GetMercenaryCardInfo(_card.sId) != null || 
               PluginSingleton<GuildWarMgr>.Instance.IsExistCardInGuildWar(_card.sId) || 
               PluginSingleton<LadderArenaMgr>.Instance.IsExistTeamBySid(_card.sId) ||
               _card.level > 1 ||
               _card.quality > 1 || 
               _card.starLevel > _card.cardData.StarLevel[0];
    }
    //凑星炼化规则
    public static bool PredicateCard_Melt(CardInfo _card)
    {
        // Also excludes cards whose star list lacks a maximum entry or whose maximum star is below
        // 6.
        return PredicateConsume(_card)|| _card.cardData.StarLevel.Count < 2 || _card.cardData.StarLevel[1] < 6;
    }

    public static bool PredicateCard_Recast(CardInfo _card)
    {
        // True for cards in the normal, arena or honor-defense team, or not raised at all: level
        // 1, quality at most 1 and minimum star.
        return PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistTeamBySid(_card.sId) ||
               PluginSingleton<CardTeamMgr>.Instance.arenaTeam.IsExistTeamBySid(_card.sId) ||
               PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.IsExistTeamBySid(_card.sId) ||
               !(_card.level > 1 || _card.quality > 1 || _card.starLevel > _card.cardData.StarLevel[0]);
    }

    //出售的规则
    public static bool PredicateCard_Sell(CardInfo _card)
    {
        // Also excludes cards whose maximum star entry is missing or at least 6, the reverse of
        // the melt cutoff on that entry.
        return PredicateConsume(_card) || _card.cardData.StarLevel.Count < 2 || !(_card.cardData.StarLevel[1] < 6);
    }
    #endregion

    /// <summary>
    /// The card's own team wins over the type. Otherwise the type maps to a manager's team; tower
    /// and ladder types index lists at 0 to 2, and unlisted types fall back to the normal team.
    /// </summary>
    public CardTeamData GetTeam(TeamType _type)
    {
        if (team != null)
        {
            return team;
        }

        switch (_type)
        {
            case TeamType.Normal:
                return (PluginSingleton<CardTeamMgr>.Instance.normalTeam); 
            case TeamType.Arena:
                return (PluginSingleton<CardTeamMgr>.Instance.arenaTeam);
            case TeamType.EndLess:
                return (PluginSingleton<CardTeamMgr>.Instance.endlessTeam);
            case TeamType.LevelTower:
                return (PluginSingleton<CardTeamMgr>.Instance.towerTeam);
            case TeamType.Guild:
                return (PluginSingleton<CardTeamMgr>.Instance.guildTeam);
            case TeamType.GloryAttack:
                return (PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam);
            case TeamType.GloryDefense:
                return (PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam);
            case TeamType.TDTower_1:
                return (PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[0]);
            case TeamType.TDTower_2:
                return (PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[1]);
            case TeamType.TDTower_3:
                return (PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp[2]);
            case TeamType.Ladder_1:
                return (PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[0]);
            case TeamType.Ladder_2:
                return (PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[1]);
            case TeamType.Ladder_3:
                return (PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[2]);
            case TeamType.GuildWar:
                return (PluginSingleton<GuildWarMgr>.Instance.viewTeamData);
            case TeamType.BarrierArena:
                return (PluginSingleton<CardTeamMgr>.Instance.barrierArenaTeam);
            default:
                return (PluginSingleton<CardTeamMgr>.Instance.normalTeam);
        }
    }

    //是否是可以升星语的
    public bool CheckOpenStarLanguage()
    {
        // True only at star exactly 7 on Star8Break cards.
        return cardData.Star8Break && starLevel == 7; //8星，并且8 星没有突破到后才显示
    }
    /// <summary>
    /// 返回触发合体技的卡片ID
    /// </summary>
    /// <param name="refIdlist"></param>
    /// <returns></returns>
    public int CheckFireConvergenceSkill( List<int> refIdlist , bool log = false)
    {
        // Returns 0 unless the card can break star 8, lists convergence heroes, and has
        // star-legend data with a non-zero convergence skill. It then maps the given ref IDs to
        // base IDs and returns the first ConvergenceHeroID, in that list's order, found among
        // them. With log set, each step writes through Debug.LogError.
        if(log)
        {
            Debug.LogError("======== CheckFireConvergenceSkill  ====="+cardData.GetName());
        }        

        if (cardData.Star8Break == false)
        {
            if (log)
            {
                Debug.LogError("cardData.Star8Break == false");
            }                

            return 0;
        }
        if( cardData.ConvergenceHeroID.Count == 0 )
        {
            if (log)
            {
                Debug.LogError("cardData.ConvergenceHeroID.Count == 0" );
            }                
            return 0;
        }
        if(starLangInfo == null)
        {
            if (log)
            {
                Debug.LogError("starLangInfo == null" );
            }                
            return 0;
        }
        if(starLangInfo.convergenceSkillID == 0)
        {
            if (log)
            {
                Debug.LogError("starLangInfo.convergenceSkillID == 0");
            }                

            return 0;
        }
        List<int> _refIds = new List<int>();

        for (int i = 0; i < refIdlist.Count; i++)
        {
            RefCard _card = RefCard.GetCardData(refIdlist[i]);
            if (_card == null)
                continue;
            // Awakened cards count as their ConnectionID, so an awakened teammate matches a hero
            // listed by its base ID; unknown IDs are skipped.
            _refIds.Add(_card.IsAwaken ? _card.ConnectionID : _card.ID);
        }
        
        for( int i = 0; i < cardData.ConvergenceHeroID.Count; i++ )
        {
            var _refId  = cardData.ConvergenceHeroID[i];
            if( _refIds.Contains( _refId ) )
            {
                if (log)
                {
                    Debug.LogError("== 触发合体技 ==" + starLangInfo.convergenceSkillID);
                }                

                return _refId;
            }
            else
            {
                if (log)
                {
                    Debug.LogError( "refIdlist.Contains(refId) == false, refId:  " + _refId );
                }                
            }
                
            
        }

        return 0;

    }

}
