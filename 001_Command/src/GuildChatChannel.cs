/*
 * Guild chat tab that behaves like the base channel, with its voice cooldown read from
 * GuildVoiceInterval.
 */
using UnityEngine;
using core;
using ProtoEnum = core.ProtoEnum;

public class GuildChatChannel : ChatChannel
{
    public override void Init(ChatWindow _win, GameObject _uiPrefab, ProtoEnum.ChatType _chatType)
    {
        base.Init(_win, _uiPrefab, _chatType);
        voiceInterval = PluginSingleton<GeneralDefine>.Instance.GuildVoiceInterval;
    }
}
