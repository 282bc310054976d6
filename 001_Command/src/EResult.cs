/// <summary>
/// Outcome of a WWWDownloadUtilty download; Success, Successed and OK are the same result.
/// </summary>
public enum EResult
{
    Success = 0,
    Failed,

    Successed = Success,
    OK = Success,
}
