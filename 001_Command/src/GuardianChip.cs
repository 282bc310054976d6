/// <summary>
/// The chips of one guardian the player holds (chip id is the guardian id).
/// </summary>
public class GuardianChip
{
    public int chipId;
    public int count;
    public RefGuardianchip guardiaChip;

    public GuardianChip(int _chipId, int _count)
    {
        chipId = _chipId;
        count = _count;
        guardiaChip = RefGuardianchip.GetRefGuardianchip(_chipId);
    }

    /// <summary>
    /// For melting: chips worth more beast soul first, then larger stacks.
    /// </summary>
    public static int Sort_Recyle_Melt_Chip(GuardianChip _a, GuardianChip _b)
    {
        int soulA = _a.guardiaChip != null ? _a.guardiaChip.BeastSoul : 0;
        int soulB = _b.guardiaChip != null ? _b.guardiaChip.BeastSoul : 0;
        if (soulA != soulB)
        {
            return soulB.CompareTo(soulA);
        }
        return _b.count.CompareTo(_a.count);
    }
}
