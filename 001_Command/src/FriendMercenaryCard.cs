/// <summary>
/// A friend's card offered as a hired team leader: the card itself (cid is the friend's id), the
/// friend's name, the hire price, the share of it the friend receives (percent) and the cooldown
/// before the friend can be hired again (seconds).
/// </summary>
public class FriendMercenaryCard : CardInfo
{
    public string friendName = string.Empty;
    public int price;
    public int givePer;
    public int cd;

    /// <summary>
    /// Fills the card from the mercenary record; the card keeps the friend's id as cid.
    /// </summary>
    public void SetData(core.MercenaryCardInfo.data _data, int _givePer, int _cd)
    {
        SetRefData(_data.refId, _data.quality);
        sId = _data.cardSid;
        cid = _data.cid;
        playerName = _data.playerName;
        friendName = _data.playerName;
        level = _data.level;
        power = _data.power;
        starLevel = _data.starLevel;
        isOtherPlayer = true;
        price = _data.price;
        givePer = _givePer;
        cd = _cd;
    }
}
