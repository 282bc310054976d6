// Stand-in for the NGUI toolkit: UILabel, a widget that shows text (with NGUI's [..] markup).
using System;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    // Size the text takes when printed. The stand-in has no font: a character outside ASCII is
    // fontSize wide, an ASCII one half of that, a line is fontSize high; markup takes no room.
    public Vector2 printedSize
    {
        get
        {
            string plain = StripMarkup(mText);
            string[] lines = plain.Split('\n');
            float widest = 0f;
            foreach (string line in lines)
            {
                float w = 0f;
                foreach (char ch in line) w += ch < 128 ? mFontSize * 0.5f : mFontSize;
                if (w > widest) widest = w;
            }
            return new Vector2(widest, lines.Length * mFontSize);
        }
    }

    // The link ([url=...]) under the given point. Without glyph layout the point cannot be
    // placed on a character, so the first link of the text answers; null when there is none.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int start = mText.IndexOf("[url=");
        if (start < 0) return null;
        start += 5;
        int end = mText.IndexOf(']', start);
        if (end < 0) return null;
        return mText.Substring(start, end - start);
    }

    // The text without NGUI's markup tags ([ff0000], [-], [b], [url=..], [/url], ...).
    internal static string StripMarkup(string s)
    {
        if (string.IsNullOrEmpty(s)) return "";
        StringBuilder sb = new StringBuilder(s.Length);
        int i = 0;
        while (i < s.Length)
        {
            if (s[i] == '[')
            {
                int close = s.IndexOf(']', i + 1);
                if (close > i && IsTag(s.Substring(i + 1, close - i - 1)))
                {
                    i = close + 1;
                    continue;
                }
            }
            sb.Append(s[i]);
            ++i;
        }
        return sb.ToString();
    }

    static bool IsTag(string t)
    {
        switch (t)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u":
            case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup":
            case "c": case "/c": case "/url":
                return true;
        }
        if (t.StartsWith("url=")) return true;
        if (t.Length == 6 || t.Length == 8)
        {
            foreach (char ch in t)
                if (!Uri.IsHexDigit(ch)) return false;
            return true;
        }
        return false;
    }
}
