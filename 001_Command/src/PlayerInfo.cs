/// <summary>
/// The logged-in player's role: identity, level, currencies and VIP level. Filled from the role
/// list reply (SetData) and kept current by the currency and level messages.
/// </summary>
public class PlayerInfo
{
    public long id = 0;
    public string name = string.Empty;
    public int teamLevel = 0;
    public int exp = 0;
    public int iconId = 0;
    public int borderId = 0;

    public int money = 0;
    public int crystal = 0;
    public int activity = 0;
    public int tdActivity = 0;
    public int soulStone = 0;
    public int petSoul = 0;
    public int dreamCoins = 0;
    public int expDust = 0;
    public int skillPoint = 0;
    public int friendPoint = 0;
    public int flameGold = 0;
    public int fame = 0;
    public int evolveStone = 0;
    // Guardian training material (PrizeType.GuardianMat).
    public int guardian = 0;
    public long initCardSid = 0;
    /// <summary>Whether the world boss is fought automatically (set once the server confirms).</summary>
    public bool worldBossAutoFight = false;

    /// <summary>
    /// The VIP level's table row (level 0 until the role data arrives).
    /// </summary>
    public RefVIP vipLevel = RefVIP.GetRefVIPInfo(0);

    /// <summary>
    /// Copies the role from the server's role list.
    /// </summary>
    public void SetData(core.RoleInfo.data _data)
    {
        id = _data.id;
        name = _data.name;
        teamLevel = _data.teamLevel;
        exp = _data.exp;
        iconId = _data.iconId;
        borderId = _data.borderId;
        money = _data.money;
        crystal = _data.crystal;
        activity = _data.activity;
        tdActivity = _data.tdActivity;
        soulStone = _data.soulStone;
        petSoul = _data.petSoul;
        dreamCoins = _data.dreamCoins;
        expDust = _data.expDust;
        skillPoint = _data.skillPoint;
        friendPoint = _data.friendPoint;
        flameGold = _data.flameGold;
        fame = _data.fame;
        evolveStone = _data.evolveStone;
        guardian = _data.guardian;
        initCardSid = _data.initCardSid;
        vipLevel = RefVIP.GetRefVIPInfo(_data.vipLevel);
    }
}
