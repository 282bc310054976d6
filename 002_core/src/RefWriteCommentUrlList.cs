using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WriteCommentUrlList table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWriteCommentUrlList : RefBase
{
    public string ID;
    public string Url;

    public static Dictionary<string, RefWriteCommentUrlList> writeCommentUrlList = new Dictionary<string, RefWriteCommentUrlList>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetString("ID");
        Url = GetString("Url");
    }

    public static RefWriteCommentUrlList GetRef(string _arg0)
    {
        RefWriteCommentUrlList _ref = null;
        writeCommentUrlList.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
