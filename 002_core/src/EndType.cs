/// <summary>
/// How a guide step (RefTeach EndType) ends: at once, on the boss's skill cast, or when a request is done.
/// </summary>
public enum EndType
{
    DONOT = 0,
    CAST = 1,
    REQ = 2,
}
