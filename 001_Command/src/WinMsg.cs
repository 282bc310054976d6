/// <summary>
/// Message bus between windows and managers, keyed by WinMsgType.
/// </summary>
public class WinMsg : MessageBus<WinMsgType>
{
}
