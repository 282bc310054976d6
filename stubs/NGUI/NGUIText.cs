// Stand-in for the NGUI toolkit: NGUIText, the text helpers the game calls.
public static class NGUIText
{
    // Text that NGUI's markup parser shows as written: every '[' is followed by a zero-width
    // space, so no [..] in it is read as a tag.
    public static string EscapeSymbols(string text)
    {
        if (text == null) return null;
        return text.Replace("[", "[\u200B");
    }
}
