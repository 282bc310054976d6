/// <summary>
/// What a defending card of a mine has left from earlier raids (health and energy), as the fight
/// start reply sends it; a negative curHp means full health.
/// </summary>
public class TDDfenceHp
{
    public long sid;
    public int curHp;
    public int maxHp;
    public int curEnergy;

    public void SetData(core.TDMineInfo.tdCardInfo _data)
    {
        sid = _data.sid;
        curHp = _data.curHp;
        maxHp = _data.maxHp;
        curEnergy = _data.curEnergy;
    }
}
