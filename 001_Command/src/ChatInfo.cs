/// <summary>
/// One chat line as the chat channels show it, made from core.ChatInfo.data: the sender as a
/// player (name, icon, level, VIP level, border, guild, so the channel's player group shows it),
/// content keeps the text as sent (voice and invite links start with "dmyx://"), message is the
/// text shown (ChatMgr filters its blocked words), sendTime is in seconds since 1970.
/// </summary>
public class ChatInfo : ArenaInfo
{
    public int chatType;
    public string message = string.Empty;
    public string content = string.Empty;
    public int sendTime;

    public static ChatInfo CreateChatInfo(core.ChatInfo.data _data)
    {
        ChatInfo info = new ChatInfo();
        info.chatType = _data.chatType;
        info.name = _data.senderName ?? string.Empty;
        info.message = _data.message ?? string.Empty;
        info.content = info.message;
        info.sendTime = (int)_data.sendTime;
        info.cid = _data.senderId;
        info.icon = _data.senderIcon;
        info.teamLevel = _data.senderLevel;
        info.vipLevel = _data.senderVipLevel;
        info.borderId = _data.senderBorderId;
        info.guildName = _data.senderGuildName ?? string.Empty;
        info.serverId = _data.senderServerId;
        info.isSelf = info.cid != 0 && info.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
        return info;
    }
}
