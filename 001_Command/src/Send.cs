/// <summary>
/// Message bus of combat and stage code, keyed by SendType.
/// </summary>
public class Send : MessageBus<SendType>
{
}
