/// <summary>
/// State of one day of a login prize in LoginPrizeInfo.pickedUp and canPickUp: EPS_MAKEUP (0) as
/// the first canPickUp entry means today's prize is taken already, EPS_HAD_BEEN_PICKEDUP (1) in
/// pickedUp marks a day whose prize was picked up.
/// </summary>
public enum EPostalPrizeState
{
    EPS_MAKEUP = 0,
    EPS_HAD_BEEN_PICKEDUP = 1,
}
