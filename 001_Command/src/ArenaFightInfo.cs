/// <summary>
/// Another player as an arena-style fight takes them: the player card plus the guild PvP building
/// and the guardian that buff their team. OtherPlayerMgr caches one per server and cid.
/// </summary>
public class ArenaFightInfo : ArenaOpponentInfo
{
    public RefGuildBuildingLevel pvpBuilding;
    public GuardianInfo guardianInfo;

    public void SetData(core.ArenaPlayerInfo.data _player, int _guildPVPLv, core.GuardianInfo.data _guardian)
    {
        SetData(_player);
        borderId = _player.borderId;
        vipLevel = _player.vipLevel;

        pvpBuilding = null;
        RefGuildBuildingLevel.guildBuildingLevel.TryGetValue(_guildPVPLv, out pvpBuilding);

        guardianInfo = null;
        if (_guardian != null)
        {
            guardianInfo = new GuardianInfo();
            guardianInfo.SetData(_guardian, teamLevel);
        }
    }
}
