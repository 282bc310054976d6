using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using CrystalNetClient;

/// <summary>
/// The logged-in player's information (playerInfo) and the server chosen at login. The role list
/// reply is handled by Game, which fills playerInfo; Init registers the player messages that
/// change it afterwards (team level, VIP gift, addition buffs). onUpdate runs when windows
/// refresh the player's data.
/// </summary>
public class PlayerInforMgr : PluginSingleton<PlayerInforMgr>
{
    public PlayerInfo playerInfo = new PlayerInfo();

    public int selectServer = 0;

    public List<EventDelegate> onUpdate = new List<EventDelegate>();

    /// <summary>
    /// Facebook binding state of the account (null until the platform answers), and whether the
    /// bound account has not logged in with Facebook yet.
    /// </summary>
    public FaceBookBindInfo facebookBindInfo = null;
    public bool isCheckBindStatue = false;
    public bool isFacebookBindAndUnLogin = false;

    /// <summary>
    /// Name and portrait card chosen on the character creation screen.
    /// </summary>
    public string creatName = string.Empty;
    public int creatSelectId = 0;

    /// <summary>
    /// Push token the iOS platform reports.
    /// </summary>
    public string iosPushId = string.Empty;

    /// <summary>
    /// VIP experience (crystal bought so far) and, per VIP tier, whether its private gift was bought.
    /// </summary>
    public int vipExp = 0;
    public bool[] vipGiftState = new bool[0];

    /// <summary>
    /// Ids of the addition buffs the player has (RefPlayerAdditionBuff), from the 1/204 reply.
    /// </summary>
    public List<int> buffList = new List<int>();

    /// <summary>
    /// Set by a team level change; the level-up window clears it as it opens. upgradeData is the
    /// last team level change message.
    /// </summary>
    public bool levelChange = false;
    public S_TeamLevelChange.data upgradeData = null;

    public event Action<string> changePlayerNameEvent;
    public event Action<int> changePlayerIconEvent;

    bool faceBookBind = false;
    bool faceBookLike = false;
    bool taskShare = false;

    public bool isEnFaceBookBind
    {
        get { return faceBookBind; }
    }

    public void Init()
    {
        playerInfo = new PlayerInfo();
        vipGiftState = new bool[RefVIP.vip.Count + 1];
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, OnPlayerMoneyChange, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 7, OnPlayerVipChange, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 16, OnPlayerSkillPointChange, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 37, OnTeamLevelChange, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 39, OnBuyVipGift, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 204, OnGetAdditionBuffList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 28, OnPlayerNameChange, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 7, OnChangePlayerIconBorder, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, OnPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 16, OnPlayerSkillPointChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 37, OnTeamLevelChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 39, OnBuyVipGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 204, OnGetAdditionBuffList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 28, OnPlayerNameChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 7, OnChangePlayerIconBorder);
        playerInfo = new PlayerInfo();
        onUpdate.Clear();
        facebookBindInfo = null;
        isCheckBindStatue = false;
        isFacebookBindAndUnLogin = false;
        creatName = string.Empty;
        creatSelectId = 0;
        vipExp = 0;
        vipGiftState = new bool[vipGiftState.Length];
        buffList.Clear();
        levelChange = false;
        upgradeData = null;
        faceBookBind = false;
        faceBookLike = false;
        taskShare = false;
        pendingBorderId = 0;
    }

    /// <summary>
    /// A currency's new total (type is a PrizeType).
    /// </summary>
    void OnPlayerMoneyChange(NetworkPacket _msg)
    {
        S_PlayerMoneyChange.data data = _msg.GetPacketData<S_PlayerMoneyChange.data>();
        switch ((PrizeType)data.type)
        {
            case PrizeType.Gold: playerInfo.money = data.value; break;
            case PrizeType.Crystal: playerInfo.crystal = data.value; break;
            case PrizeType.Activity: playerInfo.activity = data.value; break;
            case PrizeType.Friendship: playerInfo.friendPoint = data.value; break;
            case PrizeType.DreamCoin: playerInfo.dreamCoins = data.value; break;
            case PrizeType.SkillPoint: playerInfo.skillPoint = data.value; break;
            case PrizeType.SoulStone: playerInfo.soulStone = data.value; break;
            case PrizeType.EvolveStone: playerInfo.evolveStone = data.value; break;
            case PrizeType.Fame: playerInfo.fame = data.value; break;
            case PrizeType.ExpDust: playerInfo.expDust = data.value; break;
            case PrizeType.FlameGold: playerInfo.flameGold = data.value; break;
            case PrizeType.PetSoul: playerInfo.petSoul = data.value; break;
            case PrizeType.GuardianMat: playerInfo.guardian = data.value; break;
            case PrizeType.TeamExp: playerInfo.exp = data.value; break;
            case PrizeType.VipExp: vipExp = data.value; break;
        }
        EventDelegate.Execute(onUpdate);
    }

    void OnPlayerVipChange(NetworkPacket _msg)
    {
        S_PlayerVipChange.data data = _msg.GetPacketData<S_PlayerVipChange.data>();
        playerInfo.vipLevel = RefVIP.GetRefVIPInfo(data.vipLevel);
        vipExp = data.vipExp;
        EventDelegate.Execute(onUpdate);
    }

    void OnPlayerSkillPointChange(NetworkPacket _msg)
    {
        playerInfo.skillPoint = _msg.GetPacketData<S_PlayerSkillPointChange.data>().skillPoint;
    }

    void OnTeamLevelChange(NetworkPacket _msg)
    {
        upgradeData = _msg.GetPacketData<S_TeamLevelChange.data>();
        if (upgradeData.lvl != playerInfo.teamLevel)
        {
            playerInfo.teamLevel = upgradeData.lvl;
            levelChange = true;
        }
        EventDelegate.Execute(onUpdate);
    }

    void OnBuyVipGift(NetworkPacket _msg)
    {
        S_BuyVipPrivateGift.data data = _msg.GetPacketData<S_BuyVipPrivateGift.data>();
        if (data.success && data.vipLevel >= 0 && data.vipLevel < vipGiftState.Length)
            vipGiftState[data.vipLevel] = true;
    }

    void OnGetAdditionBuffList(NetworkPacket _msg)
    {
        S_GetAdditionBuffList.data data = _msg.GetPacketData<S_GetAdditionBuffList.data>();
        buffList.Clear();
        buffList.AddRange(data.buffList);
    }

    void OnPlayerNameChange(NetworkPacket _msg)
    {
        S_PlayerNameChange.data data = _msg.GetPacketData<S_PlayerNameChange.data>();
        playerInfo.name = data.name;
        if (changePlayerNameEvent != null)
            changePlayerNameEvent(data.name);
    }

    /// <summary>
    /// The head icon the server accepted; the windows showing it are told.
    /// </summary>
    public void ChangePlayerIcon(int _iconId)
    {
        playerInfo.iconId = _iconId;
        if (changePlayerIconEvent != null)
            changePlayerIconEvent(_iconId);
    }

    // The border asked for by Send_ChangeIconBorder; applied when the server accepts it.
    int pendingBorderId = 0;

    void OnChangePlayerIconBorder(NetworkPacket _msg)
    {
        S_ChangePlayerIconBorder.data data = _msg.GetPacketData<S_ChangePlayerIconBorder.data>();
        if (data.ret == core.ProtoEnum.SettingResult.SUCCESS && pendingBorderId != 0)
            playerInfo.borderId = pendingBorderId;
    }

    /// <summary>
    /// Number of battle slots open at the player's team level (at most 4).
    /// </summary>
    public int GetTotalBattleNumber()
    {
        return GetTotalBattleNumber(playerInfo.teamLevel);
    }

    /// <summary>
    /// Number of battle slots open at a team level (at most 4), e.g. another player's.
    /// </summary>
    public static int GetTotalBattleNumber(int _teamLevel)
    {
        int count = 0;
        while (count < 4 && _teamLevel >= RefTeamexp.GetOpenBattleLevel(count + 1))
            count++;
        return count;
    }

    /// <summary>
    /// Number of reserve (little friend) slots open at the player's team level (at most 3).
    /// </summary>
    public int GetTotalLittleFriend()
    {
        return GetTotalLittleFriend(playerInfo.teamLevel);
    }

    /// <summary>
    /// Number of reserve (little friend) slots open at a team level (at most 3), e.g. another
    /// player's or the level before a level-up.
    /// </summary>
    public static int GetTotalLittleFriend(int _teamLevel)
    {
        int count = 0;
        while (count < 3 && _teamLevel >= RefTeamexp.GetOpenLittleFriendLevel(count + 1))
            count++;
        return count;
    }

    /// <summary>
    /// The energy cap of the player's team level.
    /// </summary>
    public int GetMaxActivity()
    {
        RefTeamexp refTeamexp = RefTeamexp.GetRefTeamexp(playerInfo.teamLevel);
        int max = 0;
        if (refTeamexp != null)
            int.TryParse(refTeamexp.MaxEnergy, out max);
        return max;
    }

    /// <summary>
    /// Percentage by which energy rewards are shown converted to exp.
    /// </summary>
    public int GetEnergyToExpRate()
    {
        return RefGeneral.GetIntValue("EnergyToExpRate", 100);
    }

    /// <summary>
    /// Whether the player holds _count of the currency; with _tips a shortage is shown.
    /// </summary>
    public bool CheckCurrency(PrizeType _type, int _count, bool _tips = false)
    {
        int have;
        switch (_type)
        {
            case PrizeType.Gold: have = playerInfo.money; break;
            case PrizeType.Crystal: have = playerInfo.crystal; break;
            case PrizeType.Activity: have = playerInfo.activity; break;
            case PrizeType.Friendship: have = playerInfo.friendPoint; break;
            case PrizeType.DreamCoin: have = playerInfo.dreamCoins; break;
            case PrizeType.SkillPoint: have = playerInfo.skillPoint; break;
            case PrizeType.SoulStone: have = playerInfo.soulStone; break;
            case PrizeType.EvolveStone: have = playerInfo.evolveStone; break;
            case PrizeType.Fame: have = playerInfo.fame; break;
            case PrizeType.ExpDust: have = playerInfo.expDust; break;
            case PrizeType.FlameGold: have = playerInfo.flameGold; break;
            case PrizeType.PetSoul: have = playerInfo.petSoul; break;
            case PrizeType.GuardianMat: have = playerInfo.guardian; break;
            case PrizeType.GuildDonate: have = PluginSingleton<GuildMgr>.Instance.memberInfo.leftDonate; break;
            default: have = int.MaxValue; break;
        }
        if (have >= _count)
            return true;
        if (_tips)
        {
            if (_type == PrizeType.Crystal)
                GameMessage.ShowMessage("CrystalNotEnough");
            else
                GameMessage.ShowMessage("CurrencyNotEnough", GameMessage.GetLang(_type.ToString()));
        }
        return false;
    }

    public bool CheckConsumeCrystal(int _count, bool _tips = false)
    {
        return CheckCurrency(PrizeType.Crystal, _count, _tips);
    }

    /// <summary>
    /// Whether the team level reaches _level; with _tips a shortfall is shown.
    /// </summary>
    public bool ChcekConsumeLevel(int _level, bool _tips = true)
    {
        if (playerInfo.teamLevel >= _level)
            return true;
        if (_tips)
            GameMessage.ShowMessage("TeamLevelNotEnough", _level);
        return false;
    }

    /// <summary>
    /// Whether the VIP level reaches _vipLevel; with needTips a shortfall is shown.
    /// </summary>
    public bool CheckConsumeVipLimit(int _vipLevel, bool needTips = true)
    {
        if (GetVipInfo().VIPLevel >= _vipLevel)
            return true;
        if (needTips)
            GameMessage.ShowMessage("LowVipLevel", _vipLevel);
        return false;
    }

    public bool CheckConsumeVipLevel(int _vipLevel)
    {
        return CheckConsumeVipLimit(_vipLevel, true);
    }

    /// <summary>
    /// Whether a VIP private gift of a tier the player has reached is still unbought.
    /// </summary>
    public bool CheckHasAnyFetch()
    {
        int vip = GetVipInfo().VIPLevel;
        for (int i = 0; i <= vip && i < vipGiftState.Length; i++)
        {
            if (!vipGiftState[i])
                return true;
        }
        return false;
    }

    public void SetFaceBookBind(bool _value)
    {
        faceBookBind = _value;
    }

    public void SetFaceBookLike(bool _value)
    {
        faceBookLike = _value;
    }

    public void SetTaskShare(bool _value)
    {
        taskShare = _value;
    }

    public bool GetTaskShare()
    {
        return taskShare;
    }

    public void C1301_FacebookAccountBind()
    {
        string facebookID = facebookBindInfo != null ? facebookBindInfo.facebookID : string.Empty;
        Session.session.Send(make_C1301_FacebookAccountBind.Make(facebookID));
    }

    public void C1302_GTAAccountBind()
    {
        Session.session.Send(make_C1302_GTAAccountBind.Make());
    }

    /// <summary>
    /// Sent only after the achievement row asked for a like (SetFaceBookLike(true)).
    /// </summary>
    public void C1303_FacebookOnLike()
    {
        if (!faceBookLike)
            return;
        faceBookLike = false;
        Session.session.Send(make_C1303_FacebookOnLike.Make());
    }

    public void DoSacrifice()
    {
        Session.session.Send(make_C0272_Sacrifice.Make());
    }

    public void Send_BuyActivity(int _count)
    {
        Session.session.Send(make_C0228_BuyActivity.Make(_count));
    }

    public void Send_C022a_BuySkillPoint(int _count)
    {
        Session.session.Send(make_C022a_BuySkillPoint.Make(_count));
    }

    public void Send_ChangeIconBorder(int _borderId)
    {
        pendingBorderId = _borderId;
        Session.session.Send(make_C0b07_ChangeIconBorder.Make(_borderId));
    }

    public void Send_CreateNickName(string _name, int _iconId)
    {
        creatName = _name;
        Session.session.Send(make_C0202_CreateNickName.Make(_name, _iconId));
    }

    public void Send_QueryAdditionBuff()
    {
        Session.session.Send(make_C01cc_QueryAdditionBuff.Make());
    }

    public void Send_AccountMoveOut()
    {
        Session.session.Send(make_C0253_AccountMoveOut.Make());
    }

    public RefVIP GetVipInfo()
    {
        return playerInfo.vipLevel;
    }

    /// <summary>
    /// Asks the game server for the account's roles; the reply (2/1) goes to Game.OnGetRoleList.
    /// </summary>
    public void Send_RequireRoleList()
    {
        Launch.session.Send(make_C0201_RequireRoleList.Make());
    }
}
