/*
 * Describes one mail template row: LoadByLine copies its columns, GetRef finds a row by id or
 * returns null, and GetTitle and GetMessageContent resolve the stored language ids into
 * current-language text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Mail table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefMail : RefBase
{
    public int ID;
    public int PrizeID;
    public int MailType;
    /// <summary>
    /// PickUpTimeLimit and ReadRemainTime are kept as the plain ints GetInt reads, with no
    /// conversion to a time type.
    /// </summary>
    public int PickUpTimeLimit;
    public int ReadRemainTime;
    public string Title;
    public string MessageContent;

    public static Dictionary<int, RefMail> mail = new Dictionary<int, RefMail>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        PrizeID = GetInt("PrizeID");
        MailType = GetInt("MailType");
        PickUpTimeLimit = GetInt("PickUpTimeLimit");
        ReadRemainTime = GetInt("ReadRemainTime");
        Title = GetString("Title");
        MessageContent = GetString("MessageContent");
    }

    public static RefMail GetRef(int _arg0)
    {
        RefMail _ref = null;
        mail.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// MessageContent is a language id; with no arguments, RefLanguage.GetLang passes it alone to
    /// GameMessage.GetLang.
    /// </summary>
    public string GetMessageContent()
    {
        return RefLanguage.GetLang(MessageContent);
    }

    public string GetTitle()
    {
        return RefLanguage.GetLang(Title);
    }
}
