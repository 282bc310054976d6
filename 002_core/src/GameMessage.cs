/*
 * Turns language-table ids into display text and routes it to message windows. GetLang and GetDesc
 * resolve ids through RefLanguage, and GetSystemMessage and WallpaperInfo fill placeholders with
 * arguments that may themselves be ids. Every display goes through ShowSystemNotice as a WinMsg
 * message carrying the text and the window type. Server broadcasts reach On_RecvServerMsg once
 * Init has registered it, and Clear removes that handler. The chosen language is kept in LocalSave
 * under "Language" and restored by the constructor.
 */
using UnityEngine;
using c2g;
using System.Collections.Generic;

public class GameMessage : PluginSingleton<GameMessage>
{

    public GameMessage()
    {
        // The constructor body runs after the field initializer, so the stored name replaces the
        // zhCN default; when nothing is stored, zhCN is saved first. A stored name that is not a
        // Language member makes Enum.Parse throw.
        if (LocalSave.GetString("Language").Equals(string.Empty))
        {
            LocalSave.SetString("Language", Language.zhCN.ToString());
        }
        
        curLanguage = (Language)System.Enum.Parse(typeof(Language), LocalSave.GetString("Language"));
    }

    //当前语言
    private Language curLanguage = Language.zhCN;

    //真人cc消息类型
    public static int universeMessageType = 0;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 5, On_RecvServerMsg, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 5, On_RecvServerMsg);
    }

    void On_RecvServerMsg(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_SendUniverse.data>();

        // Packets missing a key or a message list are dropped.
        if (data.key == null || data.messages == null)
            return;
        //运营网页消息        
        if (string.Compare("webGmAnnouncement", data.key, true) == 0)
        {
            if (data.clientType == 1)
                return;

            universeMessageType = data.messageType;

            string des = data.messages[0].Replace("&nbsp;", " ");
            ShowSystemNotice(des, MessageWindowType.Wallpaper);
            return;
        }

        //其他消息
        var _key = data.key;
        var _messages = data.messages;
        universeMessageType = data.messageType;
        // Any other key is a language id, and each message is passed as an argument that
        // WallpaperInfo itself tries as an id.
        WallpaperInfo(_key, _messages.ToArray());
    }

    //当前语言  
    public Language CurLanguage
    {
        get { return curLanguage; }
        set
        {
            // Setting the current value only logs; a new value is stored at once so the next start
            // restores it.
            if (value == curLanguage)
            {
                Debug.Log("Language version is the same:" + curLanguage.ToString());
                return;
            }

            Debug.Log("Language changed from\"" + curLanguage.ToString() + "\"to\"" + value.ToString() + "\"");
            curLanguage = value;
            LocalSave.SetString("Language", value.ToString());
    }
}

    public static string GetLang(string _id)
    {
        RefLanguage r;
        // The lookup uses the trimmed id but returns the id untrimmed when no entry exists, so
        // unknown ids pass through as literal text.
        if (string.IsNullOrEmpty(_id) || !RefLanguage.language.TryGetValue(_id.Trim(), out r))
            return _id;

        string str = RefLanguage.GetLanguage(r);

        if (str != null)
        {
            // A text beginning with '*' resolves to an empty string, and for ids beginning with
            // '*' every '/ ' is collapsed to a single space.
            if (str.StartsWith("*"))
                return string.Empty;
            
            if(_id.StartsWith("*"))
                str = str.Replace("/ "," ");

            return str;
        }
        else
            return _id;
    }

    public static string GetLang(string _id, params object[] _obj)
    {
        RefLanguage r;
        if (string.IsNullOrEmpty(_id) || !RefLanguage.language.TryGetValue(_id.Trim(), out r))
        {
            Debug.LogError("GetLang can not find id : " + _id);
            return _id;
        }
        // Unlike the one-argument overload, a missing id is logged; a null text is returned as
        // null, and a format error from string.Format is not caught here.
        string str = RefLanguage.GetLanguage(r);
        if (str == null)
            return str;
        return string.Format(str, _obj);
    }

    public static string GetSystemMessage(string _id, params object[] _obj)
    {
        // A null id means the first argument is already display text: it is shown as a system
        // prompt and an empty string is returned, which makes ShowMessage stop there.
        if (_id == null)
        {
            ShowSystemNotice(_obj[0].ToString(), MessageWindowType.SystemPrompt);
            return string.Empty;
        }

        RefLanguage r;
        if (string.IsNullOrEmpty(_id) || !RefLanguage.language.TryGetValue(_id, out r))
        {
            Debug.LogError("ShowMessage can not find id : " + _id);
            return string.Empty;
        }

        string str = RefLanguage.GetLanguage(r);

        if (string.IsNullOrEmpty(str))
            return string.Empty;

        if (_obj != null && _obj.Length > 0)
        {
            for (int i = 0; i < _obj.Length; i++)
            {
                // Only arguments containing '@' are translated, and they are written back into the
                // caller's array.
                if (_obj[i].ToString().Contains("@"))
                    _obj[i] = GetLang(_obj[i].ToString());
            }
            // A template that does not fit the arguments is returned unformatted instead of
            // throwing.
            try
            {
               str = string.Format(str, _obj);
            }
            catch
            {
               
            }
        }

        return str; 
    }

    public static void WallpaperInfo(string _id, params object[] _obj)
    {
       
        if (_id == null)
        {
            ShowSystemNotice(_obj[0].ToString(), MessageWindowType.Wallpaper);
            return;
        }

        RefLanguage r;
        if (string.IsNullOrEmpty(_id) || !RefLanguage.language.TryGetValue(_id, out r))
        {
            Debug.LogError("ShowMessage can not find id : " + _id);
            return;
        }

        string str = RefLanguage.GetLanguage(r);

        if (string.IsNullOrEmpty(str))
            return;

        if (_obj != null && _obj.Length > 0)
        {
            for (int i = 0; i < _obj.Length; i++)
            {       
                    // Unlike GetSystemMessage, every argument is tried as an id; unknown ones come
                    // back unchanged, so plain values survive.
                    _obj[i] = GetLang(_obj[i].ToString());
            }
            try
            {
                
                str = string.Format(str, _obj);
            }
            catch
            {

            }
        }
               

        if (string.IsNullOrEmpty(str))
            return;

        // The same text is shown once in each window type listed by the entry.
        List<MessageWindowType> lstMessage = r.Windows;
        foreach (MessageWindowType window in lstMessage)
        {
            ShowSystemNotice(str, window);
        }  
    }

    //客户端飘字使用
    public static void ShowMessage(string _id, params object[] _obj)
    {
        string str = GetSystemMessage(_id, _obj);
        if (string.IsNullOrEmpty(str))
            return;

        RefLanguage r;
        if (string.IsNullOrEmpty(_id) || !RefLanguage.language.TryGetValue(_id, out r))
        {
            Debug.LogError("ShowMessage can not find id : " + _id);
            return;
        }
        // Client-raised messages set universeMessageType to 1, overwriting whatever the last
        // server message set.
        universeMessageType = 1;
        List<MessageWindowType> lstMessage = r.Windows;
        foreach (MessageWindowType window in lstMessage)
        {
            ShowSystemNotice(str, window);
        }
    }

    /// <summary>
    /// 在各个窗口中出飘字，目前用来处理服务器的字符串
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="messageType"></param>
    public static void ShowSystemNotice(string msg, MessageWindowType messageType = MessageWindowType.PopupNotice)
    {
        // The window receives a two-element payload: the text, then the window type.
        WinMsg.SendMsg(WinMsgType.ShowMessage, new object[] {msg, messageType });
    }

    /// <summary>
    /// 经过返回的msg如果含有@开头的需要特殊格式，则先通过GetLang之后再转。否则直接传入
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="messageType"></param>
    public static void ShowSystemNoticeEx(string msg, MessageWindowType messageType = MessageWindowType.PopupNotice)
    {
        // Ids are resolved first; text that is not an id is shown as given.
        ShowSystemNotice(GameMessage.GetLang(msg), messageType);
    }

    //俄语使用
    public static string GetRuLang(int n, string form1, string form2, string form3)
    {
        // Chooses the Russian plural form from the last two digits: 11 to 19 take form3, a last
        // digit of 2 to 4 takes form2, a last digit of 1 takes form1, and everything else takes
        // form3. Examples: 21 gives form1, 23 gives form2, and 112 becomes 12 and gives form3. A
        // negative n keeps a negative remainder and falls through to form3.
        n %= 100;

        int gi = n % 10;
        if (n > 10 && n < 20)
        {
            return form3;
        }

        if (gi > 1 && gi < 5)
        {
            return form2;
        }

        if (gi == 1)
        {
            return form1;
        }

        return form3;
    }

    public static string GetDesc(string key, int num, PluralUnit plural = PluralUnit.None, bool isColor = false)
    {
        RefLanguage r;
        if (string.IsNullOrEmpty(key) || !RefLanguage.language.TryGetValue(key.Trim(), out r))
        {
            Debug.LogError("GetLang can not find id : " + key);
            return key;
        }

        string str = RefLanguage.GetLanguage(r);
        if (str == null)
            return str;

        // With Russian plurals on, the unit word is looked up in three forms, and number plus word
        // fill the template's single argument; otherwise the bare number does.
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
        {
            string form1 = string.Empty;
            string form2 = string.Empty;
            string form5 = string.Empty;
            
            switch (plural)
            {
                case PluralUnit.Times:
                    {
                        form1 = GameMessage.GetLang("Times_Ru1");
                        form2 = GameMessage.GetLang("Times_Ru2");
                        form5 = GameMessage.GetLang("Times_Ru5");
                    }
                    break;
                case PluralUnit.Diamonds:
                    {
                        form1 = GameMessage.GetLang("Diamonds_Ru1");
                        form2 = GameMessage.GetLang("Diamonds_Ru2");
                        form5 = GameMessage.GetLang("Diamonds_Ru5");
                    }
                    break;
                case PluralUnit.TalentPoints:
                    {
                        form1 = GameMessage.GetLang("TalentPoints_Ru1");
                        form2 = GameMessage.GetLang("TalentPoints_Ru2"); 
                        form5 = GameMessage.GetLang("TalentPoints_Ru5");
                    }
                    break;
                case PluralUnit.Challenges:
                    {
                        form1 = GameMessage.GetLang("Challenges_Ru1");
                        form2 = GameMessage.GetLang("Challenges_Ru2");
                        form5 = GameMessage.GetLang("Challenges_Ru5");
                    }
                    break;
                case PluralUnit.Seconds:
                    {
                        form1 = GameMessage.GetLang("Seconds_Ru1");
                        form2 = GameMessage.GetLang("Seconds_Ru2");
                        form5 = GameMessage.GetLang("Seconds_Ru5");
                    }
                    break;
                case PluralUnit.Minutes:
                    {
                        form1 = GameMessage.GetLang("Minutes_Ru1");
                        form2 = GameMessage.GetLang("Minutes_Ru2");
                        form5 = GameMessage.GetLang("Minutes_Ru5");
                    }
                    break;
                case PluralUnit.Hours:
                    {
                        form1 = GameMessage.GetLang("Hours_Ru1");
                        form2 = GameMessage.GetLang("Hours_Ru2");
                        form5 = GameMessage.GetLang("Hours_Ru5");
                    }
                    break;
                case PluralUnit.Days:
                    {
                        form1 = GameMessage.GetLang("Days_Ru1");
                        form2 = GameMessage.GetLang("Days_Ru2");
                        form5 = GameMessage.GetLang("Days_Ru5");
                    }
                    break;
                case PluralUnit.Purchase:
                    {
                        form1 = GameMessage.GetLang("Purchase_Ru1");
                        form2 = GameMessage.GetLang("Purchase_Ru2");
                        form5 = GameMessage.GetLang("Purchase_Ru5");
                    }
                    break;
                case PluralUnit.Race:
                    {
                        form1 = GameMessage.GetLang("Race_Ru1");
                        form2 = GameMessage.GetLang("Race_Ru2");
                        form5 = GameMessage.GetLang("Race_Ru5");
                    }
                    break;
                // A unit with no case here leaves all forms empty, so only the number and a
                // trailing space are inserted.
                default:
                  break;
            }
            
            if(isColor)
            {
                string assistString = string.Empty;
                // The number is wrapped in NGUI colour markup; for example, 3 Diamonds gives the
                // coloured 3 followed by the Diamonds_Ru2 text.
                assistString = string.Format("[ffde00]{0}[-] ",num);
                return GameMessage.GetLang(key,assistString + GetRuLang(num, form1, form2, form5));
            }
            else
            {
                return GameMessage.GetLang(key, num.ToString() + " " + GetRuLang(num, form1, form2, form5));
            }

        }
        else
        {
            // isColor has no effect on this path.
            return  GameMessage.GetLang(key, num); 
        }
    }
}
