/// <summary>
/// Kind of a crystal shop goods (CrystalGoodsInfo.activitieType[0]): plain top-up, month cards
/// (ouput), bonus-crystal and once-double offers, discounts, the one-cent gift, buy-any-amount and
/// the regional buy-any goods that only some client versions show.
/// </summary>
public enum ERechargeActivities
{
    TopUp = 0,
    ouput = 1,
    returnCrystal = 2,
    once = 3,
    discount = 4,
    oneCents = 5,
    buyAny = 6,
    필리핀 = 7,
}
