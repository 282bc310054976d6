using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A system notice: the one shown before entering the game (the center server's announcement
/// text) or the one after login (the first login message). The text is a tab-separated table,
/// column names on the first line, one row a line: ID, Title, Content, and optionally Style (a
/// SysNoticeStyle name; the first row's decides, Plain_Text when empty), Url (image of an Img
/// row), Go (the ActivityType the jump button opens) and LoginPrizeId.
/// </summary>
public class Announcement
{
    public SysNoticeStyle style = SysNoticeStyle.None;

    /// <summary>
    /// Label and title notices: the contents of the rows, one a line.
    /// </summary>
    public string text = string.Empty;

    /// <summary>
    /// Image notices: one page per row.
    /// </summary>
    public List<ImgAnnouncement> imgAnnList = new List<ImgAnnouncement>();

    /// <summary>
    /// Plain-text notices: the rows as titled entries.
    /// </summary>
    public TextNotice txtNotice = new TextNotice();

    /// <summary>
    /// Whether the notice offers the jump button (set for the after-login notice).
    /// </summary>
    public bool useGoTo;

    public bool HasNotice
    {
        get
        {
            switch (style)
            {
                case SysNoticeStyle.None:
                    return false;
                case SysNoticeStyle.Img:
                    return imgAnnList.Count > 0;
                case SysNoticeStyle.Plain_Text:
                    return txtNotice.refAnns.Count > 0;
                default:
                    return !string.IsNullOrEmpty(text);
            }
        }
    }

    public void Init(string _content)
    {
        Clear();
        if (string.IsNullOrEmpty(_content) || _content.Trim().Length == 0)
            return;

        Dictionary<string, Dictionary<string, string>> table = D2TableMgr.LoadTableByText("announcement", _content, 0, 1);
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>(table.Values);
        if (rows.Count == 0)
            return;

        style = (SysNoticeStyle)RefBase.ParseValue(Cell(rows[0], "Style"), typeof(SysNoticeStyle));
        if (style == SysNoticeStyle.None)
            style = SysNoticeStyle.Plain_Text;

        switch (style)
        {
            case SysNoticeStyle.Img:
                for (int i = 0; i < rows.Count; i++)
                {
                    ImgAnnouncement img = new ImgAnnouncement();
                    img.url = Cell(rows[i], "Url");
                    img.go = ParseGo(rows[i]);
                    img.loginPrizeId = (int)RefBase.ParseValue(Cell(rows[i], "LoginPrizeId"), typeof(int));
                    imgAnnList.Add(img);
                }
                break;
            case SysNoticeStyle.Plain_Text:
                D2TableMgr.LoadByTable<int, RefAnnouncement>(txtNotice.refAnns, table);
                txtNotice.go = ParseGo(rows[0]);
                txtNotice.loginPrizeId = (int)RefBase.ParseValue(Cell(rows[0], "LoginPrizeId"), typeof(int));
                break;
            default:
                List<string> lines = new List<string>();
                for (int i = 0; i < rows.Count; i++)
                {
                    lines.Add(Cell(rows[i], "Content"));
                }
                text = string.Join("\n", lines.ToArray());
                break;
        }
    }

    public void Clear()
    {
        style = SysNoticeStyle.None;
        text = string.Empty;
        imgAnnList.Clear();
        txtNotice = new TextNotice();
        useGoTo = false;
    }

    /// <summary>
    /// Downloads the image at the url; the callback gets the texture, or null when it failed.
    /// </summary>
    public IEnumerator Co_LoadImg(string _url, Action<Texture2D> _callback)
    {
        WWW www = new WWW(_url);
        yield return www;
        Texture2D tex = string.IsNullOrEmpty(www.error) ? www.texture : null;
        if (_callback != null)
            _callback(tex);
    }

    private static string Cell(Dictionary<string, string> _row, string _column)
    {
        string value;
        if (_row.TryGetValue(_column, out value) && value != null)
            return value.Trim();
        return string.Empty;
    }

    private static ActivityType ParseGo(Dictionary<string, string> _row)
    {
        return (ActivityType)RefBase.ParseValue(Cell(_row, "Go"), typeof(ActivityType));
    }
}

/// <summary>
/// One page of an image notice: the picture's url (and the texture once downloaded) and where its
/// jump button leads.
/// </summary>
public class ImgAnnouncement
{
    public string url = string.Empty;
    public Texture tex;
    public ActivityType go;
    public int loginPrizeId;
}

/// <summary>
/// The entries of a plain-text notice, keyed by ID, and where its jump button leads.
/// </summary>
public class TextNotice
{
    public Dictionary<int, RefAnnouncement> refAnns = new Dictionary<int, RefAnnouncement>();
    public ActivityType go;
    public int loginPrizeId;
}
