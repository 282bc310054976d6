/// <summary>
/// A guardian's state as the server sends it in GuardianInfo.status: free, in battle (set on the
/// team), or protecting a card.
/// </summary>
public enum GuardianStatus
{
    None = 0,
    Equip = 1,
    Protect = 2,
}
