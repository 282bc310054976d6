// Stand-in for the YunVa voice-chat SDK: the client object. No voice service is reachable from here,
// so the SDK initialises locally but every login, upload and recognition answers with a failure.
using System;

namespace YunvaIM
{
    public class YunVaImSDK
    {
        const int ResultFailed = 1;
        const string NoService = "voice service not available";

        public static readonly YunVaImSDK instance = new YunVaImSDK();

        bool recording;
        DateTime recordStart;

        /// <summary> Local start-up of the SDK; 0 means it started. </summary>
        public int YunVa_Init(int context, uint appid, string path, bool isTest, bool oversea)
        {
            return 0;
        }

        /// <summary> Third-party login to the voice service: answers not logged in. </summary>
        public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readstatus, Action<ImThirdLoginResp> response)
        {
            if (response != null)
                response(new ImThirdLoginResp { result = ResultFailed, msg = NoService });
        }

        public void YunVaLogOut()
        {
        }

        public void RecordStartRequest(string filePath, int speech)
        {
            recording = true;
            recordStart = DateTime.UtcNow;
        }

        /// <summary>
        /// Stops recording: first the length of the recording, then the upload and the speech
        /// recognition, both of which fail without the service.
        /// </summary>
        public void RecordStopRequest(Action<ImRecordStopResp> stopResponse, Action<ImUploadFileResp> uploadResponse, Action<ImSpeechStopResp> speechResponse)
        {
            uint time = recording ? (uint)(DateTime.UtcNow - recordStart).TotalMilliseconds : 0;
            recording = false;
            if (stopResponse != null)
                stopResponse(new ImRecordStopResp { time = time });
            if (uploadResponse != null)
                uploadResponse(new ImUploadFileResp { result = ResultFailed, msg = NoService });
            if (speechResponse != null)
                speechResponse(new ImSpeechStopResp { result = ResultFailed, msg = NoService });
        }

        /// <summary> Plays a voice message: nothing can be fetched, so playing ends at once. </summary>
        public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> finishResponse)
        {
            if (finishResponse != null)
                finishResponse(new ImRecordFinishPlayResp { result = ResultFailed });
        }
    }
}
