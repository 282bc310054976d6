/// <summary>
/// Fixed strings shared by the windows.
/// </summary>
public static class Define
{
    // Separates the parts of a notice message.
    public const string CHAR_NOTICE_SEPRATE = "|";
}
