/// <summary>
/// Helpers for callbacks: an empty one, for prompts whose button needs no action.
/// </summary>
public static class DelegateExtends
{
    public static void DoNothing()
    {
    }
}
