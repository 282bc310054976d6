/// <summary>
/// An item stack in the bag: its table row, how many the player holds and when it was last gained
/// (seconds), from core.ItemInfo.data and the add-item push.
/// </summary>
public class ItemInfo
{
    public RefItem refItem;
    public int count;
    public long gainTime;

    public void SetData(core.ItemInfo.data _data)
    {
        refItem = RefItem.GetRefItem(_data.itemId);
        count = _data.count;
        gainTime = _data.gainTimeS;
    }
}
