/*
 * Shows one defence team of a mine and lets the player replace it. OpenTeamView stores the mine
 * info and tower, then opens the window. On open, and whenever a mine add-or-update packet arrives
 * while the window is open, RefreshTeam reads that tower's entry. It then fills the owner name,
 * team level and up to four card groups.
 */
using System.Linq;
using UnityEngine;

public class TeamViewWindow : BaseWindowWrapper<TeamViewWindow>
{
	UIButton buttonBack;
	UIButton buttonReplace;
	
	UILabelEx lblName;
	UILabelEx lblTeamLvl;
	
	UILabelEx[] unlockBattle = new UILabelEx[4];
	UITeamCardGroup[] battleGroups = new UITeamCardGroup[4];
	
	int tower;

	TDMineInfo mineInfo=new TDMineInfo();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonBack = uiPrefab.GetChildControl<UIButton> ("Btn_Close");
		buttonReplace = uiPrefab.GetChildControl<UIButton> ("Btn_Replace");
		EventDelegate.Set (buttonBack.onClick, Close);
		EventDelegate.Set (buttonReplace.onClick, OnButtonReplaceClick);

		lblName = uiPrefab.GetChildControl<UILabelEx> ("Container_PlayerInfo/Lbl_Name");
		lblTeamLvl = uiPrefab.GetChildControl<UILabelEx> ("Container_PlayerInfo/Lbl_Lv");

		for (int i = 0; i < 4; i++) {

			var teamItemPath = string.Format("TeamInfor{0}", i + 1);
			GameObject _teamItem=uiPrefab.GetChildControl<Transform>(teamItemPath).gameObject;
			battleGroups[i]=new UITeamCardGroup();
			// The four card groups are taken from the pool once at init and reused on every
			// refresh.
			battleGroups[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(_teamItem, true));

			teamItemPath = string.Format("TeamInfor{0}/Lbl_OpenLevel", i + 1);
			unlockBattle[i] = uiPrefab.GetChildControl<UILabelEx>(teamItemPath);
			unlockBattle[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));

			// Lock labels are hidden for good; this window never shows them again.
			unlockBattle[i].gameObject.SetActive(false);

		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 26, S121a_GuildTD_AddOrUpdateMine);
	}



	protected override void OnOpen()
	{
		base.OnOpen();
		RefreshTeam();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 26, S121a_GuildTD_AddOrUpdateMine);
	}

	protected override void OnClose()
	{
		base.OnClose();
	
	}
	void RefreshTeam(){

	
		var _defenceTeam = mineInfo.tdDefenceTeams [tower];


		// A tower entry without a team returns early, so whatever was shown before stays on
		// screen.
		if (_defenceTeam.team == null)
			return;

		lblName.text = _defenceTeam.ownerName;
		lblTeamLvl.text = _defenceTeam.owenerTeamLvl.ToString ();

		var _battleTeams=_defenceTeam.team.recordBattle;

		for (int i = 0; i !=4; i++) {

			// Slots past the team's recorded count are hidden; a team recording two cards shows
			// slots 0 and 1 only.
			if(i<_battleTeams.Count){
				CardInfo _card = _battleTeams[i];
				battleGroups[i].parent.SetActive(true);
				battleGroups[i].SetCardGroupValue(_card);

			}
			else{
				battleGroups[i].parent.SetActive(false);
			}
			
		}
	}

	void OnButtonReplaceClick(){

		var _defenceTeam = mineInfo.tdDefenceTeams [tower];

		if (_defenceTeam.team == null)
			return;


		// The replace window gets the same mine info, tower and team object shown here.
		BaseWindowWrapper<TDDefenceWindow>.instance.OpenWindow (mineInfo, tower, _defenceTeam.team);
	}

	public void OpenTeamView(TDMineInfo _mineInfo,int _tower){
		this.mineInfo = _mineInfo;
		this.tower = _tower;

		BaseWindowWrapper<TeamViewWindow>.Open();
	}


	void S121a_GuildTD_AddOrUpdateMine(CrystalNetClient.NetworkPacket _msg){
		RefreshTeam ();
	}
}
