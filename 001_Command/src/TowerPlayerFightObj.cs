/// <summary>
/// A player fighter driven by TowerPlayerAI, whose team type comes from the constructor.
/// GetTeamType is overridden to do nothing.
/// </summary>
public class TowerPlayerFightObj:PlayerFightObj {
    public TowerPlayerFightObj(TeamType _teamType) : base()
    {
        teamType = _teamType;
    }
    protected override void InitAI()
    {
        ai = new TowerPlayerAI(this);
    }
    protected override void GetTeamType()
    {
        
    }
}
