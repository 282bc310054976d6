using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the language table, keyed by ID: the text of one id in each language (columns named
/// after the Language members) and the message windows that show it as a notice.
/// </summary>
public class RefLanguage : RefBase
{
    public string ID;
    public string enUS;
    public string zhCN;
    public string jaJP;
    //提示出现的窗口
    public List<MessageWindowType> Windows;

    public static Dictionary<string, RefLanguage> language = new Dictionary<string, RefLanguage>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetString("ID");
        enUS = GetString("enUS");
        zhCN = GetString("zhCN");
        jaJP = GetString("jaJP");
        Windows = GetList<MessageWindowType>("Windows", typeof(MessageWindowType));
    }

    /// <summary>
    /// The text in the current language; null when that cell is empty.
    /// </summary>
    public static string GetLanguage(RefLanguage _ref)
    {
        string str = null;
        switch (PluginSingleton<GameMessage>.Instance.CurLanguage)
        {
            case Language.enUS: str = _ref.enUS; break;
            case Language.jaJP: str = _ref.jaJP; break;
            default: str = _ref.zhCN; break;
        }
        if (string.IsNullOrEmpty(str))
            return null;
        return str;
    }

    /// <summary>
    /// Text of the id, formatted with the arguments when there are any; an unknown id comes back
    /// unchanged.
    /// </summary>
    public static string GetLang(string _id, params object[] _args)
    {
        if (_args == null || _args.Length == 0)
            return GameMessage.GetLang(_id);
        return GameMessage.GetLang(_id, _args);
    }
}
