using UnityEngine;

/// <summary>
/// One label of a head-up blood number: HeadUpBlood sets its text, size and colour together.
/// </summary>
public class UIBloodLabel : UILabel
{
    public void SetText(string _text, int _fontSize, Color _color)
    {
        text = _text;
        fontSize = _fontSize;
        color = _color;
    }
}
