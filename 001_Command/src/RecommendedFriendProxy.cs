/*
 * Shows one recommended player row. SetData wraps the friend data in a new ArenaInfo for the
 * player group, fills the label and keeps the name. OnAdd sends a friend request by that name, and
 * OnCheck opens the team view with the stored ArenaInfo, so both buttons need SetData to have run
 * first.
 */
using UnityEngine;

using core;

public class RecommendedFriendProxy : UIGroup
{
    #region 初始化
    private string friendName = string.Empty;

    private UIPlayerGroup playerGroup = new UIPlayerGroup();

	private UIButton btnAdd;

	private UIButton btnCheck;
	
	private UILabelEx lblInfo;

    private ArenaInfo playerInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
		btnAdd = _parent.GetChildControl<UIButton>("Btn_Add");
		btnCheck = _parent.GetChildControl<UIButton>("Btn_Check");
		lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_Info");
		
		EventDelegate.Set(btnAdd.onClick,OnAdd);
		EventDelegate.Set(btnCheck.onClick,OnCheck);
    }

    #endregion 初始化

    #region 刷新
    public void SetData(core.FriendInfo.data _info)
    {
        playerInfo = new ArenaInfo();
        playerInfo.SetData(_info);
        playerGroup.SetGroupValue(playerInfo);
        // The player group's own click handlers are cleared, so the row responds only to its two
        // buttons.
        playerGroup.groupButton.onClick.Clear();

		// Shows the level and name, for example Lv.25 followed by the player's name.
		lblInfo.text = string.Format("Lv.{0} {1}",_info.teamLevel,_info.name);
		
		friendName = _info.name;
    }

	private void OnAdd()
	{
		PluginSingleton<FriendMgr>.Instance.Send_RequestAddFriend(friendName);
	}
	
	private void OnCheck()
	{
		BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenWnd(playerInfo);
	}
    #endregion 刷新
}
