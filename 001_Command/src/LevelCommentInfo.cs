/// <summary>
/// One player's note on a level, as the server lists it (core.LevelNote), with the level it belongs to.
/// </summary>
public class LevelCommentInfo
{
    public int levelId;
    public core.LevelNote.data comment;

    public LevelCommentInfo(int _levelId, core.LevelNote.data _comment)
    {
        levelId = _levelId;
        comment = _comment;
    }

    /// <summary>Most agreed notes first.</summary>
    public static int SortByAgreeNum(LevelCommentInfo _a, LevelCommentInfo _b)
    {
        return _b.comment.agreeNum.CompareTo(_a.comment.agreeNum);
    }

    /// <summary>Newest notes first.</summary>
    public static int Sort(LevelCommentInfo _a, LevelCommentInfo _b)
    {
        return _b.comment.time.CompareTo(_a.comment.time);
    }
}
