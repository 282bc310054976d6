/// <summary>
/// One building of the player's guild: its level row and the donation gathered toward the next level.
/// </summary>
public class GuildBuildingInfo
{
    public RefGuildBuildingLevel buildingLevel;
    public long donate;

    public void SetData(core.GuildBuildingInfo.data _data)
    {
        RefGuildBuildingLevel.guildBuildingLevel.TryGetValue(_data.refId, out buildingLevel);
        donate = _data.donate;
    }
}
