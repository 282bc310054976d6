/// <summary>
/// PlayerPrefs keys of the player's local settings: music and sound switches and volumes, the
/// marquee switch, and the switch of each push notification (formatted with its id).
/// </summary>
public static class ConstValue
{
    public const string MUSIC_SWITCH_KEY = "MusicSwitch";
    public const string MUSIC_VALUE_KEY = "MusicValue";
    public const string SOUND_SWITCH_KEY = "SoundSwitch";
    public const string SOUND_VALUE_KEY = "SoundValue";
    public const string MARQUEE_SWITCH_KEY = "MarqueeSwitch";
    public const string NOTI_SWITCH_KEY = "NotiSwitch_{0}";
}
