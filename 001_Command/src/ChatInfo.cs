/// <summary>
/// One chat line as the chat channels show it, made from core.ChatInfo.data: content keeps the
/// text as sent (voice and invite links start with "dmyx://"), message is the text shown (ChatMgr
/// filters its blocked words).
/// </summary>
public class ChatInfo
{
    public int chatType;
    public string name = string.Empty;
    public string message = string.Empty;
    public string content = string.Empty;
    public long sendTime;
    public int vipLevel;

    public static ChatInfo CreateChatInfo(core.ChatInfo.data _data)
    {
        ChatInfo info = new ChatInfo();
        info.chatType = _data.chatType;
        info.name = _data.senderName ?? string.Empty;
        info.message = _data.message ?? string.Empty;
        info.content = info.message;
        info.sendTime = _data.sendTime;
        return info;
    }

    /// <summary>
    /// Sent by the player: the sender name is the player's.
    /// </summary>
    public bool IsSelf()
    {
        return !string.IsNullOrEmpty(name) && name == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
    }
}
