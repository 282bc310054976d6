using System.Collections.Generic;

/// <summary>
/// One goods of the crystal shop, built from the server's CrystalGoodsInfo. The month cards are
/// remembered by goods id: the super card (month-and-week card, bought once) and the general card
/// (month card, bought again once its remaining days fall to buyAgainRemainDays).
/// </summary>
public class RechargeInfo
{
    public static int superCardGoodsID = -1;
    public static int generalCardGoodsID = -1;
    // The last general card seen, re-added to the shop when an update brings it back.
    public static RechargeInfo generalCard;
    public static int generalCardRemainDays;

    public static readonly IComparer<RechargeInfo> ComparerInstance = new Comparer();

    public int ID;
    public int activity;
    public ERechargeActivities rechargeType;
    public MonthCardType monthCardType;
    public string title;
    public string activiteName;
    public string activitieContent;
    public string limitDescription;
    public int rechargeIcon;
    public int amount;
    public int price;
    // Discount percentage.
    public int account;
    public int quota;
    public int buyedCount;
    public int remainDays;
    public int buyAgainRemainDays;
    public int monthCardRemainDay;
    public int dailyCrystals;
    // Seconds the offer still runs at the server time of the list; -1 when it is not timed.
    public int eventRemainTime;
    // Seconds left of a timed offer (counted down by the shop row).
    public long fiexed;
    public int eventAddition;
    public int doubleCount;
    public int popupGiftID;
    public int ExchangeRate;
    public int sortId;

    public void SetData(core.CrystalGoodsInfo.data _info, long _serverTime)
    {
        ID = _info.goodsId;
        activity = _info.activity;
        rechargeType = _info.activitieType.Count > 0 ? (ERechargeActivities)_info.activitieType[0] : ERechargeActivities.TopUp;
        monthCardType = (MonthCardType)_info.monthCardType;
        title = _info.title;
        activiteName = _info.activiteName;
        activitieContent = _info.activitieContent;
        limitDescription = _info.limitDescription;
        rechargeIcon = _info.rechargeIcon;
        amount = _info.amount;
        price = _info.price;
        account = _info.account;
        quota = _info.quota;
        buyedCount = _info.buyedCount;
        remainDays = _info.remainDays;
        buyAgainRemainDays = _info.buyAgainRemainDays;
        monthCardRemainDay = _info.monthCardRemainDay;
        dailyCrystals = _info.dailyCrystals;
        eventRemainTime = _info.eventRemainTime;
        fiexed = eventRemainTime == -1 ? 0 : System.Math.Max(0L, _info.eventEndTime - _serverTime);
        eventAddition = _info.eventAddition;
        doubleCount = _info.doubleCount;
        popupGiftID = _info.popupGiftID;
        ExchangeRate = _info.exchangeRate;
        sortId = _info.sortId;

        if (monthCardType == MonthCardType.MonthAndWeekCard || monthCardType == MonthCardType.SuperCard)
        {
            superCardGoodsID = ID;
        }
        else if (monthCardType == MonthCardType.MonthCard || monthCardType == MonthCardType.GeneralCard)
        {
            generalCardGoodsID = ID;
            generalCard = this;
            generalCardRemainDays = remainDays;
        }
    }

    /// <summary>
    /// Shop order of the goods bought without limit: by sort id, then by price, then by id.
    /// </summary>
    class Comparer : IComparer<RechargeInfo>
    {
        public int Compare(RechargeInfo _a, RechargeInfo _b)
        {
            if (_a.sortId != _b.sortId)
                return _a.sortId.CompareTo(_b.sortId);
            if (_a.price != _b.price)
                return _a.price.CompareTo(_b.price);
            return _a.ID.CompareTo(_b.ID);
        }
    }
}
