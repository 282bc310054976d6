using System.Collections.Generic;

/// <summary>
/// Blocked-word filter for names, comments and chat. Init loads the word list from the
/// language table text "FilterWord" (one word a line); Clear drops it.
/// </summary>
public class FilterWord : PluginSingleton<FilterWord>
{
    private List<string> words = new List<string>();

    public void Init()
    {
        words.Clear();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("FilterWord") as UnityEngine.TextAsset;
        if (asset == null)
            return;
        foreach (string line in asset.text.Split('\n'))
        {
            string word = line.Trim();
            if (word.Length > 0)
                words.Add(word);
        }
    }

    public void Clear()
    {
        words.Clear();
    }

    /// <summary>
    /// True when the text holds a blocked word; with _showTip the player is told so (callers that show
    /// their own message leave it off).
    /// </summary>
    public bool CheckInvaild(string _text, bool _showTip = false)
    {
        if (string.IsNullOrEmpty(_text))
            return false;
        string lower = _text.ToLowerInvariant();
        foreach (string word in words)
        {
            if (lower.Contains(word.ToLowerInvariant()))
            {
                if (_showTip)
                    GameMessage.ShowMessage("FilterWord_Invaild");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces every blocked word by as many _mask characters.
    /// </summary>
    public string FilterContent(string _text, char _mask = '*')
    {
        if (string.IsNullOrEmpty(_text))
            return _text;
        foreach (string word in words)
        {
            int idx = _text.IndexOf(word, System.StringComparison.OrdinalIgnoreCase);
            while (idx >= 0)
            {
                _text = _text.Substring(0, idx) + new string(_mask, word.Length) + _text.Substring(idx + word.Length);
                idx = _text.IndexOf(word, idx + word.Length, System.StringComparison.OrdinalIgnoreCase);
            }
        }
        return _text;
    }
}
