// Stand-in for the YunVa voice-chat SDK: the replies its callbacks carry (result 0 is success).
namespace YunvaIM
{
    public class ImThirdLoginResp
    {
        public int result;
        public string msg;
    }

    public class ImRecordStopResp
    {
        /// <summary> Length of the recording in milliseconds. </summary>
        public uint time;
    }

    public class ImUploadFileResp
    {
        public int result;
        public string msg;
        public string fileurl;
        public string fileid;
        public int percent;
    }

    public class ImSpeechStopResp
    {
        public int result;
        public string msg;
        public string text;
    }

    public class ImRecordFinishPlayResp
    {
        public int result;
    }
}
