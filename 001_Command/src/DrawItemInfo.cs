/// <summary>
/// One grid of a lottery (recharge, consume, crystal or turntable draw): its reward, the pond
/// (round) it belongs to and whether it was drawn.
/// </summary>
public class DrawItemInfo
{
    public int grid;
    public bool isFullPond;
    public int pondNum;
    public int state;
    public RewardStruct reward;

    public DrawItemInfo(core.DrawItem.data _data)
    {
        grid = _data.gridNo;
        isFullPond = _data.isFullPond;
        pondNum = _data.pondNum;
        state = _data.state;
        reward = _data.item != null ? ActivityMgr.ToReward(_data.item) : new RewardStruct();
    }
}
