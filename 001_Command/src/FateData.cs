using System.Collections.Generic;

/// <summary>
/// What a bond asks for: partner heroes in the team, or a piece of equipment worn.
/// </summary>
public enum FateType
{
    CARD,
    EQUIP,
}

/// <summary>
/// One bond (RefCardFate) of a card as the bond panels show it: its name and text, whether it is
/// open, and for each needed hero or equipment whether that part is met.
/// </summary>
public class FateData
{
    public int fateId;
    public string fateName = string.Empty;
    public string fateDetail = string.Empty;
    public bool fateOpen;
    public FateType fateType = FateType.CARD;
    public List<int> needId = new List<int>();
    public List<bool> isOpen = new List<bool>();
    /// <summary>
    /// For an equipment bond: the id of the needed piece the card wears (a red piece may stand in
    /// for the listed one).
    /// </summary>
    public int wearedEquipId;

    public FateData(int _fateId, long _cardSid, List<EquipInfo> _equips, CardTeamData _team)
    {
        fateId = _fateId;
        RefCardFate fate = RefCardFate.GetCardFate(_fateId);
        if (fate == null)
        {
            return;
        }
        fateName = fate.GetName();
        fateDetail = fate.GetFateViewString();
        if (fate.NeedEquipID.Count > 0)
        {
            fateType = FateType.EQUIP;
            foreach (int equipId in fate.NeedEquipID)
            {
                int weared = GetWearedEquip(_equips, equipId);
                needId.Add(equipId);
                isOpen.Add(weared != 0);
                if (weared != 0)
                {
                    wearedEquipId = weared;
                }
            }
        }
        else
        {
            fateType = FateType.CARD;
            for (int i = 0; i < fate.NeedCardID.Count; i++)
            {
                needId.Add(fate.NeedCardID[i]);
                // The first id is the bond's own hero, which is always there.
                isOpen.Add(i == 0 || (_team != null && _team.IsExistTeamByRefID(fate.NeedCardID[i])));
            }
        }
        fateOpen = FateOpen(_cardSid, _equips, _team, fate);
    }

    /// <summary>
    /// Whether the bond holds: every partner hero is in the team, or the card wears one of the
    /// needed pieces of equipment. A card outside the team (sid 0 or not a member) opens no hero
    /// bond.
    /// </summary>
    public static bool FateOpen(long _cardSid, List<EquipInfo> _equips, CardTeamData _team, RefCardFate _fate)
    {
        if (_fate == null || (_fate.NeedCardID.Count == 0 && _fate.NeedEquipID.Count == 0))
        {
            return false;
        }
        if (_fate.NeedEquipID.Count > 0)
        {
            foreach (int equipId in _fate.NeedEquipID)
            {
                if (GetWearedEquip(_equips, equipId) != 0)
                {
                    return true;
                }
            }
            return false;
        }
        if (_team == null || _cardSid == 0 || !_team.IsExistTeamBySid(_cardSid))
        {
            return false;
        }
        for (int i = 1; i < _fate.NeedCardID.Count; i++)
        {
            if (!_team.IsExistTeamByRefID(_fate.NeedCardID[i]))
            {
                return false;
            }
        }
        return true;
    }

    static int GetWearedEquip(List<EquipInfo> _equips, int _equipId)
    {
        if (_equips == null)
        {
            return 0;
        }
        foreach (EquipInfo equip in _equips)
        {
            if (equip == null || equip.refEquip == null)
            {
                continue;
            }
            if (equip.refEquip.EquipId == _equipId || equip.refEquip.ConnectionID == _equipId)
            {
                return equip.refEquip.EquipId;
            }
        }
        return 0;
    }
}
