/// <summary>
/// Timer message bus, keyed by OnTimeMsgType: Launch sends the second, minute, hour and day ticks.
/// </summary>
public class OnTimeMsg : MessageBus<OnTimeMsgType>
{
}
