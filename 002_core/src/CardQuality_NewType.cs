/// <summary>
/// A card's quality step (CardInfo.quality): step n shows the name suffix of step n, and its name
/// is the language key of the step's text.
/// </summary>
public enum CardQuality_NewType
{
    CardQuality_String1 = 1,
    CardQuality_String2,
    CardQuality_String3,
    CardQuality_String4,
    CardQuality_String5,
    CardQuality_String6,
    CardQuality_String7,
    CardQuality_String8,
    CardQuality_String9,
    CardQuality_String10,
    CardQuality_String11,
    CardQuality_String12,
    CardQuality_String13,
    CardQuality_String14,
}
