using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's KaKao side of the friend screens: the own KaKao account, the KaKao friends who play
/// the game (by KaKao id) and those who can be invited, invite counts and rewards, and today's
/// KaKao gift counters. FriendMgr holds one; the KaKao friend proxies read it.
/// </summary>
public class KaKaoInviteInfo
{
    /// <summary>
    /// The player's own KaKao account.
    /// </summary>
    public class KaKaoInfo
    {
        public string UserID = string.Empty;
        public string NickName = string.Empty;
    }

    public KaKaoInfo kakaoinfo = new KaKaoInfo();

    // KaKao friends who play the game, by KaKao id, and those who can still be invited.
    public Dictionary<string, KaKaoFriend> kakaoGamePlayerInfoList = new Dictionary<string, KaKaoFriend>();
    public List<KaKaoFriend> kakaoGameInviteInfoList = new List<KaKaoFriend>();

    public int invitedCount;
    public int todayInviteCount;
    // State of each invite reward: 1 can be claimed.
    public List<int> invitedRewardList = new List<int>();

    // Energy received from and gifts sent to KaKao friends today.
    public int todayKaKaoActivity;
    public int todayKaKaoTotalSend;

    // Set once the platform was asked for the KaKao friend lists.
    public bool isDownLoad;

    /// <summary>
    /// The game friends whose KaKao id is one of the player's KaKao friends.
    /// </summary>
    public List<core.FriendInfo.data> kakaoGamePlayerList
    {
        get
        {
            List<core.FriendInfo.data> list = new List<core.FriendInfo.data>();
            foreach (core.FriendInfo.data info in PluginSingleton<FriendMgr>.Instance.friendList)
            {
                if (!string.IsNullOrEmpty(info.kakaoID) && kakaoGamePlayerInfoList.ContainsKey(info.kakaoID))
                    list.Add(info);
            }
            return list;
        }
    }

    /// <summary>
    /// Dims the screen and blocks input while the platform answers, for at most 15 seconds.
    /// </summary>
    public IEnumerator SDKDownLoadTimer()
    {
        PluginSingleton<ReConnectTimer>.Instance.isOtherFunctionUsingConnectingWindow = true;
        WinMsg.SendMsg(WinMsgType.OPEN_WINDOW, "ConnectingWindow");
        yield return new WaitForSeconds(15);
        PluginSingleton<ReConnectTimer>.Instance.isOtherFunctionUsingConnectingWindow = false;
        WinMsg.SendMsg(WinMsgType.CLOSE_WINDOW, "ConnectingWindow");
    }
}
