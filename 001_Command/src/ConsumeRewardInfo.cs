/// <summary>
/// The consume-reward activity: whether it is open, its days and how much the player consumed.
/// </summary>
public class ConsumeRewardInfo
{
    public bool isOpen;
    public int beginDay;
    public int endDay;
    public string title = string.Empty;
    public int consumeValues;

    public void SetData(c2g.S_QueryComsumeActivity.data _data)
    {
        isOpen = _data.isOpen;
        beginDay = _data.beginDay;
        endDay = _data.endDay;
        title = _data.title;
        consumeValues = _data.consumeValues;
    }
}
