/// <summary>
/// Adds no members and inherits all behaviour from PlayerInputListener.
/// </summary>
public class PlayerInputListenerEx : PlayerInputListener
{
}
