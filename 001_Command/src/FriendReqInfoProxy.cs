/*
 * One row of the friend request list. InitGroup binds the player badge, the info label and three
 * buttons. SetData fills them from a request's data and keeps its cid and an ArenaInfo for the
 * handlers. Accept, check and delete act on the cid or player info from the latest SetData call.
 */
using UnityEngine;
using core;

public class FriendReqInfoProxy : UIGroup
{
    long cid;
    ArenaInfo playerInfo;

    UIPlayerGroup playerGroup = new UIPlayerGroup();
    UIButton btnAccept;
    UIButton btnCheck;
    UIButton btnDel;
    UILabelEx lblInfo;

    public FriendReqInfoProxy()
        : base()
    { 
    }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        btnAccept = _parent.GetChildControl<UIButton>("Btn_Accept");
        btnCheck = _parent.GetChildControl<UIButton>("Btn_Check");
        btnDel = _parent.GetChildControl<UIButton>("Btn_Delete");

        lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_Info");

        EventDelegate.Set(btnAccept.onClick, OnAccept);
        EventDelegate.Set(btnCheck.onClick, OnCheck);
        EventDelegate.Set(btnDel.onClick, OnDelete);
    }

    public void SetData(FriendInfo.data _info)
    {
        playerInfo = new ArenaInfo();
        playerInfo.SetData(_info);
        playerGroup.SetGroupValue(playerInfo);
        // Clears the click handlers on the badge's button after it has been filled.
        playerGroup.groupButton.onClick.Clear();
        lblInfo.text = string.Format("Lv.{0} {1}", _info.teamLevel, _info.name);
        cid = _info.cid;
        // Names the row 10000000000 minus addTime for the table's alphabetic sort. An addTime of
        // 100 gives "9999999900" and 200 gives "9999999800", so when names have equal length the
        // later request sorts first.
        parent.name = (10000000000 - _info.addTime).ToString();
    }

    void OnAccept()
    {
        PluginSingleton<FriendMgr>.Instance.Send_ResponseAddFriend(cid, 0);
    }

    void OnCheck()
    {
        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenWnd(playerInfo);
    }

    void OnDelete()
    {
        PluginSingleton<FriendMgr>.Instance.Send_DelFriendRequest(cid);
    }
}
