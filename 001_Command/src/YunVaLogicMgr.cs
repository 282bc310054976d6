using System;
using UnityEngine;
using YunvaIM;

/// <summary>
/// The game's wrapper of the YunVa voice-chat SDK: it logs the player in to the voice service
/// once, records a voice message (upload + speech-to-text on stop) and plays one back. The SDK
/// itself (YunvaIM) is an outside library; its calls bind to it.
/// </summary>
public class YunVaLogicMgr : PluginSingleton<YunVaLogicMgr>
{
    // Voice application id of the game on the YunVa service.
    const uint appId = 0;

    bool inited = false;
    bool logined = false;
    string recordPath = string.Empty;

    public void Init()
    {
        if (inited)
            return;
        inited = YunVaImSDK.instance.YunVa_Init(0, appId, Application.persistentDataPath, false, false) == 0;
    }

    /// <summary>
    /// Logs in with the game account; when already logged in the callback is not called again.
    /// </summary>
    public void Login(long _userId, string _userName, int _serverId, Action<ImThirdLoginResp> _callBack)
    {
        if (logined)
            return;
        string tt = "{\"nickname\":\"" + _userName + "\",\"uid\":\"" + _userId + "\"}";
        string[] wildCard = new string[] { "0x001", _serverId.ToString() };
        YunVaImSDK.instance.YunVaOnLogin(tt, _serverId.ToString(), wildCard, 0, (ImThirdLoginResp resp) =>
        {
            logined = resp.result == 0;
            if (logined && _callBack != null)
                _callBack(resp);
        });
    }

    public void StartAudioRecord()
    {
        recordPath = Application.persistentDataPath + "/" + DateTime.Now.ToFileTime() + ".amr";
        YunVaImSDK.instance.RecordStartRequest(recordPath, 1);
    }

    /// <summary>
    /// Stops recording: _time gets the length, _upload the upload result (file url), _speech
    /// the recognised text. Null callbacks just stop.
    /// </summary>
    public void StopAudioRecord(Action<uint> _time, Action<ImUploadFileResp> _upload, Action<ImSpeechStopResp> _speech)
    {
        YunVaImSDK.instance.RecordStopRequest((ImRecordStopResp resp) =>
        {
            if (_time != null)
                _time(resp.time);
        }, _upload, _speech);
    }

    public void PlayAudio(string _url, string _ext, Action<ImRecordFinishPlayResp> _finish)
    {
        YunVaImSDK.instance.RecordStartPlayRequest(string.Empty, _url, _ext, _finish);
    }

    public void Clear()
    {
        if (logined)
            YunVaImSDK.instance.YunVaLogOut();
        logined = false;
    }
}
