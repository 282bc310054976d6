/// <summary>
/// Release language (nation) of the client, chosen from the "nation" row of the VersionFeatures
/// table. Member order is the column order of RefVersionFeatures.STRING_LANGUAGE.
/// </summary>
public enum ENUM_LANGUAGE
{
    zhCN,
    enUS,
    jaJP,
    koKR,
    ruRU,
}
