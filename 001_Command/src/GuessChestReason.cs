/// <summary>
/// Which arena a chest guess award belongs to (the reason field of the award packet).
/// </summary>
public enum GuessChestReason
{
    GCR_Arena = 1,
    GCR_SkyArena = 2,
    GCR_Championship = 3,
    GCR_Honor = 4,
    GCR_Barrier = 5,
}
