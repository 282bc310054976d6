/// <summary>
/// How many times today the player has donated gold and crystal to one guild building.
/// </summary>
public class BuildingDonateTimes
{
    public GuildBuildingType buildingType;
    public int donateGoldCount;
    public int donateCrystalCount;

    public void SetData(core.BuildingDonateTimes.data _data)
    {
        buildingType = (GuildBuildingType)_data.buildingType;
        donateGoldCount = _data.donateGoldCount;
        donateCrystalCount = _data.donateCrystalCount;
    }
}
