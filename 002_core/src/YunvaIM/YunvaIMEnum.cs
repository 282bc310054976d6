/*
 * Holds the option enums passed to voice and chat calls. They cover network state, the recognition
 * language and output script, answers to friend requests, friend removal and blacklist operations,
 * and speech recognition modes.
 */
namespace YunvaIM {
    public enum YvNet
    {
        YvNetDisconnect,
        YvNetConnect
    }

    // 设置语言
    public enum Yvimspeech_language
    {
        /// <summary>
        /// Numbering starts at 1, so 0 matches no language.
        /// </summary>
        im_speech_zn = 1,
        im_speech_ct = 2,
        im_speech_en = 3
    }
    // 设置语音输出语言
    public enum yvimspeech_outlanguage
    {
        im_speechout_simplified = 0,	// 简体
        im_speechout_traditional = 1 	// 繁体
    }
    // 加好友请求确认
    public enum e_addfriend_affirm
    {
        af_refuse = 0,
        af_agree = 1,
        af_agree_add = 2 //同意并回拨加对方好友
    }
    // 删除好友
    public enum e_delfriend
    {
        df_exit_in_list = 0,        //保留在对方好友列表中
        df_remove_from_list = 1     //从对方好友列表中剔除
    }
    public enum e_oper_friend_act
    {
        /// <summary>
        /// These values start at 3 rather than 0.
        /// </summary>
        oper_add_blacklist = 3,		//增加黑名单
        oper_del_blacklist = 4,     //删除黑名单
    }
    public enum yvspeech
    {
        speech_file = 0,        //文件转文字
        speech_file_and_url = 1,//文件转文字，并返回语音url
        speech_url = 2,         //语音url转文字
        speech_live = 3        //语音实时识别
    }
}
