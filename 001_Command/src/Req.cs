/// <summary>
/// Request bus from the views (actors, windows, input) to the combat logic, keyed by ReqType.
/// </summary>
public class Req : MessageBus<ReqType>
{
}
