/// <summary>
/// What a WinMsgType.GemSetting message reports for the selected signet slot: a gem set into it,
/// or its gem taken out.
/// </summary>
public enum GemSettingType
{
    OnGemSetting_Equip,
    OnGemSetting_UnEquip,
}
