/*
 * Binds one row of an activity ranking list to an ActivityRankInfo: rank text or a top-three
 * medal, portrait, name, score and a marker on the local player's own row. InitGroup must run
 * first so that the child controls exist.
 */
using UnityEngine;

public class ActivityRankGroup : UIGroup
{
	UILabelEx rank;
	UISprite rankBg;
	UISprite icon;
	UILabelEx name;
	UILabelEx score;
	UISprite sptSignMe;

	UIEventTrigger buttonPortrait;

	ActivityRankInfo info;

	public ActivityRankGroup()
	{}

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		rank = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
		rankBg = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
		icon = _parent.GetChildControl<UISprite>("Btn_OppoHeadPicture");
		// AddMissingComponent adds the trigger only if the portrait lacks one, so a repeated
		// InitGroup does not stack triggers.
		buttonPortrait = _parent.GetChildControl<Transform>("Btn_OppoHeadPicture").gameObject.AddMissingComponent<UIEventTrigger>();
		name = _parent.GetChildControl<UILabelEx>("Lbl_PlayerName");
		score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
		sptSignMe = _parent.GetChildControl<UISprite>("Spt_SignMe");
	}

	public void SetGroupValue(ActivityRankInfo _data)
	{
		// A null entry gives sid 0, hides the row and clears it.
		sid = _data != null ? _data.rank : 0;
		parent.SetActive(_data != null);
		if(_data == null)
		{
			ClearGroup();
			return;
		}

		info = _data;

		//排名
		rank.text = _data.rank <= 3? string.Empty: GeneralDefine.GetRankString(_data.rank);
		RefIcon.SetSprite(rankBg, _data.rank <= 3 ? ArenaMgr.ArenaRankIcon[_data.rank] : "ArenaRankBg");

		//其他
		RefIcon.SetSprite(icon, _data.icon);
		name.text = _data.name;
		score.text = _data.score.ToString();
		if(sptSignMe != null)
			NGUITools.SetActive(sptSignMe.gameObject, _data.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);

		//查看信息
		EventDelegate.Set(buttonPortrait.onClick, ViewOpponentData);
		// The rank is padded to ten digits, for example 42 becomes "0000000042", so sorting rows
		// by name keeps numeric rank order.
		parent.name = _data.rank.ToString("D10");
	}

	void ViewOpponentData()
	{
		if(info == null)
		{
			return;
		}
	}
}
