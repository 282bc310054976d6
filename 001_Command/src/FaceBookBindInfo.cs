using System.Collections.Generic;

/// <summary>
/// The player's bound Facebook account and its friends: those who play the game and those who can
/// be invited, the names and avatars by Facebook id (mails from friends show them), the friends
/// picked in the share window, and the friends already asked or sent energy this session.
/// </summary>
public class FaceBookBindInfo
{
    public string facebookID = string.Empty;

    public List<FaceBookFriendInfo> faceBookFriendInfoList = new List<FaceBookFriendInfo>();
    public List<FaceBookFriendInfo> faceBookUnPlayerFriendInfoList = new List<FaceBookFriendInfo>();
    public Dictionary<string, string> faceBookFriendNameDic = new Dictionary<string, string>();
    public Dictionary<string, string> faceBookFriendIconURLDic = new Dictionary<string, string>();

    // What the share window lists for sending or asking energy: every friend not yet handled.
    public List<FaceBookFriendInfo> showWhenSendEnergyList = new List<FaceBookFriendInfo>();
    public List<FaceBookFriendInfo> showWhenAskEnergyList = new List<FaceBookFriendInfo>();

    // Friends picked in the share window (id for players, name otherwise; names for invites).
    public List<string> selectTempList = new List<string>();
    public int selectCount;

    List<string> hadSendList = new List<string>();
    List<string> hadAskList = new List<string>();

    /// <summary>
    /// Reads the platform's friend list, "id,name,iconUrl" entries separated by ';'.
    /// </summary>
    static List<FaceBookFriendInfo> Parse(string _text, bool _isPlayer)
    {
        List<FaceBookFriendInfo> list = new List<FaceBookFriendInfo>();
        if (string.IsNullOrEmpty(_text))
            return list;
        foreach (string entry in _text.Split(';'))
        {
            if (entry.Trim().Length == 0)
                continue;
            string[] fields = entry.Split(',');
            FaceBookFriendInfo info = new FaceBookFriendInfo();
            info.id = fields[0].Trim();
            info.name = fields.Length > 1 ? fields[1].Trim() : string.Empty;
            info.iconUrl = fields.Length > 2 ? fields[2].Trim() : string.Empty;
            info.isPlayer = _isPlayer;
            list.Add(info);
        }
        return list;
    }

    void AddToDics(List<FaceBookFriendInfo> _list)
    {
        foreach (FaceBookFriendInfo info in _list)
        {
            faceBookFriendNameDic[info.id] = info.name;
            faceBookFriendIconURLDic[info.id] = info.iconUrl;
        }
    }

    /// <summary>
    /// The friends who play the game, from the platform.
    /// </summary>
    public void SetFaceBookFriendInfo(string _text)
    {
        faceBookFriendInfoList = Parse(_text, true);
        AddToDics(faceBookFriendInfoList);
        RemoveHadDoneFriend();
    }

    /// <summary>
    /// The friends who can be invited, from the platform.
    /// </summary>
    public void SetFaceBookUnPlayerFriendInfo(string _text)
    {
        faceBookUnPlayerFriendInfoList = Parse(_text, false);
        AddToDics(faceBookUnPlayerFriendInfoList);
        RemoveHadDoneFriend();
    }

    static string Key(FaceBookFriendInfo _info)
    {
        return _info.isPlayer ? _info.id : _info.name;
    }

    /// <summary>
    /// Rebuilds the energy lists from all friends, leaving out those already sent to or asked.
    /// </summary>
    public void RemoveHadDoneFriend()
    {
        showWhenSendEnergyList = new List<FaceBookFriendInfo>();
        showWhenAskEnergyList = new List<FaceBookFriendInfo>();
        List<FaceBookFriendInfo> all = new List<FaceBookFriendInfo>(faceBookFriendInfoList);
        all.AddRange(faceBookUnPlayerFriendInfoList);
        foreach (FaceBookFriendInfo info in all)
        {
            if (!hadSendList.Contains(Key(info)))
                showWhenSendEnergyList.Add(info);
            if (!hadAskList.Contains(Key(info)))
                showWhenAskEnergyList.Add(info);
        }
    }

    /// <summary>
    /// Counts the friends picked in the share window.
    /// </summary>
    public void SetCount()
    {
        selectCount = selectTempList.Count;
    }

    /// <summary>
    /// Tells the game server what the platform did with the picked friends: 1 invited them,
    /// 2 asked them for energy, 3 sent them energy. Those asked or sent to are remembered.
    /// </summary>
    public void SendSession(int _type, int _index)
    {
        string ids = string.Join(",", selectTempList.ToArray());
        switch (_type)
        {
            case 1:
                Session.session.Send(c2g.make_C1305_FacebookInviteFriend.Make(ids, selectCount));
                break;
            case 2:
                hadAskList.AddRange(selectTempList);
                Session.session.Send(c2g.make_C1307_FacebookAskEnergy.Make(ids, selectCount));
                break;
            case 3:
                hadSendList.AddRange(selectTempList);
                Session.session.Send(c2g.make_C1306_FacebookTaskSendEnergy.Make(ids, selectCount));
                break;
        }
        RemoveHadDoneFriend();
    }
}
