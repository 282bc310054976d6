/*
 * Lets the player assign cards to the teams that will guard a mine (RefTDMine) before the fight
 * starts. OpenWindow takes the mine and its teams and resets to the first team. Each team has four
 * slots, shown by pooled card groups, and the scrolling card list marks cards already placed in
 * any team. Clicking a list card removes it from whatever team holds it, or else places it in the
 * first free slot of the team being edited. Starting the fight checks the total member count and
 * sends a request; only a success reply sends the dungeon-creation message. Closing saves the
 * teams locally.
 */
using System.Collections.Generic;
using UnityEngine;

public class TDTeamWindow : BaseWindowWrapper<TDTeamWindow>
{
	UIButtonEx btnFight;
	UIButtonEx btnPreTowerTeam;
	UIButtonEx btnNextTowerTeam;
	UILabelEx lblLevelCondition;
	UILabelEx lblPointIdx;
	UILabelEx lblPointDesc;

	/// <summary>
	/// 当前编辑队伍的下标
	/// </summary>
	int teamIdx;

	RefTDMine refMine;
	/// <summary>
	/// Scrolling list of the player's cards; it receives PredicateTeamCard and CardInfo.CompareCard
	/// in OnInitUIControlLogic.
	/// </summary>
	WrapCardListViewer<UITDCollectTeamGroup> cardListView = new WrapCardListViewer<UITDCollectTeamGroup>();
	/// <summary>
	/// 位置节点根路径
	/// </summary>
	Transform[] battlePosition = new Transform[4];

	/// <summary>
	/// Card group shown in each slot of the team being edited; null means the slot is empty, which
	/// AddCardToTeam uses to find a free slot.
	/// </summary>
	UITeamCardGroup[] battleListView = new UITeamCardGroup[4];
	UILabelEx[] unlockBattle = new UILabelEx[4];
	/// <summary>
	/// 队伍数据
	/// </summary>
	List<CardTeamData> teamDatas = new List<CardTeamData>();
	
	/// <summary>
	/// Tower number in the header; it moves with teamIdx, so after OpenWindow it stays teamIdx + 1.
	/// </summary>
	int tower = 1;


	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		var btnReturn = uiPrefab.GetChildControl<UIButtonEx> ("Btn_Close");
		btnFight = uiPrefab.GetChildControl<UIButtonEx>("Btn_EnterFight");
		btnPreTowerTeam = uiPrefab.gameObject.GetChildControl<UIButtonEx> ("Btn_Left");
		btnNextTowerTeam = uiPrefab.gameObject.GetChildControl<UIButtonEx> ("Btn_Right");
		lblLevelCondition = uiPrefab.gameObject.GetChildControl<UILabelEx> ("Lbl_Explain");
		lblLevelCondition.text = GameMessage.GetLang("$Win_TDTeam_Tip",PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv);
		lblPointIdx = uiPrefab.gameObject.GetChildControl<UILabelEx> ("Spt_Point/Lbl_Num");
		lblPointDesc = uiPrefab.gameObject.GetChildControl<UILabelEx> ("Spt_Point/Lbl_T");
		
		EventDelegate.Set (btnReturn.onClick, CloseHandle);
		EventDelegate.Set (btnFight.onClick,OnEnterFight);
		EventDelegate.Set (btnPreTowerTeam.onClick, OnViewPre);
		EventDelegate.Set (btnNextTowerTeam.onClick, OnViewNext);

		for (int i = 0; i < 4; i++) {

			var teamItemPath = string.Format("Team/TeamInfor{0}", i + 1);
			battlePosition[i] = uiPrefab.GetChildControl<Transform>(teamItemPath);

			teamItemPath = string.Format("Team/TeamInfor{0}/Lbl_OpenLevel", i + 1);
			unlockBattle[i] = uiPrefab.GetChildControl<UILabelEx>(teamItemPath);
			unlockBattle[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
		}
		cardListView.Init(uiPrefab.GetChildControl<UIPanel> ("UISv_CardList/Panel"));
		cardListView.ItemClickEvent = AddCardToTeam;
		cardListView.ItemWrapEnterEvent=EnterListView;
		cardListView.ItemWrapOutEvent=OutListView;

		cardListView.Sort = CardInfo.CompareCard;
		cardListView.Predicate = PredicateTeamCard;

		subUIPanels.Add (cardListView.cardListPanel);
		subUIPanels.Add (uiPrefab.GetChildControl<UIPanel> ("TeamPanel"));
	}
	protected override void OnPreOpen()
	{
		// Handlers live only between OnPreOpen and OnPreClose, so card changes and the start reply
		// reach this window only while it is open.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnGetCardInfoResult);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 3, OnDeleteCardResult);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 4, OnAddCard);

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler (18, 39, S1227_GuildTD_BeginObtainMine);

		EventDelegate.Add(Launch.OnClickReturn, CloseHandle);

		base.OnPreOpen();
	}
	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnGetCardInfoResult);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 4, OnAddCard);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 3, OnDeleteCardResult);

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler (18, 39, S1227_GuildTD_BeginObtainMine);

		EventDelegate.Remove(Launch.OnClickReturn, CloseHandle);
	}
	protected override void OnOpen()
	{
		base.OnOpen ();
		cardListView.RefreshListView ();
		RefreshWnd ();
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	public void OpenWindow(RefTDMine _refMine, params CardTeamData[] _teamDatas)
	{
		refMine = _refMine;
		// The same CardTeamData objects are edited in place and later saved or sent.
		this.teamDatas.Clear ();
		this.teamDatas.AddRange (_teamDatas);
		teamIdx = 0;
		tower = 1;
		WindowManager.Instance.OpenAndRecordAllOpen<TDTeamWindow>(instance);
	}
	void RefreshTeam(){
		btnPreTowerTeam.gameObject.SetActive (this.teamIdx != 0&&teamDatas.Count>1);
		btnNextTowerTeam.gameObject.SetActive (this.teamIdx != 2&&teamDatas.Count>1);
		CardInfo _card = null;
		for (int i = 0; i != 4; i++) {
			// The edited team's slots are redrawn first. Then every team's cards are marked in the
			// list, so a card placed in another team still shows as selected.
			_card = teamDatas[this.teamIdx].recordBattle[i];
			SetBattleView(i,_card);
			// Every slot is treated as unlocked here, so the open-level labels set during init
			// stay hidden.
			unlockBattle[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < teamDatas.Count; i++) {
			CardTeamData _data = teamDatas[i];
			for (int j = 0; j < 4; j++) {
				_card = _data.recordBattle[j];

				if (_card==null)
					continue;

				UITeamCardGroup _group = cardListView.GetCardGroup (_card);
				if (_group != null) {
					_group.SetCheckSprite ("SelectIcon");
				}
			}
		}
	}

	private void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
	{
		// The team data is written before the view changes, so data and view agree whether a card
		// is placed or removed.
		teamDatas [teamIdx].recordBattle [_index] = _card;

		UITeamCardGroup _teamCardGroup = battleListView[_index];
		if (_card!=null)
		{
			if (_teamCardGroup == null)
			{
				// 创建新的
				_teamCardGroup = new UITeamCardGroup();
				_teamCardGroup.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosition[_index].gameObject, true));
			}
			if(_group!=null){
				_group.SetCheckSprite("SelectIcon");
			}
			_teamCardGroup.SetCardGroupValue(_card);
			// Clicking a filled slot calls this method with null, which empties the slot.
			_teamCardGroup.SetOnClickCall(()=>{
				SetBattleView(_index,null);
			},false);
		}
		else
		{
			if (_teamCardGroup != null)
			{
				// 回收之前的
				bool _isExistTeam=IsExistTeamBySid(_teamCardGroup.card.sId);
				//自身可能在不是编辑队伍中
				if(!_isExistTeam){
					// The list check mark is cleared only when no team still holds the card by
					// sId.
					cardListView.SetCheckSprite(_teamCardGroup.card,string.Empty);
				}
				Singleton<CardPoolManager>.Instance.Recycle(_teamCardGroup.parent);
				_teamCardGroup.SetCardGroupValue(null);
				_teamCardGroup = null;
			}
		}
		// 记录当前操作（回收 &&  创建）的队伍
		battleListView[_index] = _teamCardGroup;

		CheckTeamMembers ();
	}

	void CheckTeamMembers(){
		// Grays each visible list item whose card matches a member of any team, and whitens the
		// rest.
		for (int i = cardListView.wrapGrid.FirstItemIndex; i < cardListView.wrapGrid.LastItemIndex; i++) {
			UITeamCardGroup _group = cardListView.wrapCardList [i];
			_group.portraitSprite.color = CheckSameMembers(_group.card) ? Color.gray : Color.white;
		}
	}

	bool IsExistTeamBySid(long _sid){
		for (int i = 0; i < teamDatas.Count; i++) {
			if(teamDatas[i].IsExistTeamBySid(_sid)){
				return true;
			}
		}
		return false;
	}

	bool CheckSameMembers(CardInfo _card){
		for (int i = 0; i < teamDatas.Count; i++) {
			CardTeamData _teamData = teamDatas [i];
			if (_card != null && _teamData.CheckSameMembers (_card)) {
				return true;
			}
		}
		return false;
	}

	bool IsExistTeamByRefID(CardInfo _card){

		for (int i = 0; i < teamDatas.Count; i++) {
			CardTeamData _teamData = teamDatas [i];
			if (_teamData.IsExistTeamByRefID (_card.cardData.ID)) {
				return true;
			}
		}
		return false;
	}


	private void AddCardToTeam(UITDCollectTeamGroup _cardGroup, CardInfo _card, int _index)
	{
		// A card already in any team works as a toggle: it is removed from that team and nothing
		// else happens.
		for (int i = 0; i < teamDatas.Count; i++) {
			CardTeamData _teamData=teamDatas [i];
			for (int j = 0; j < _teamData.recordBattle.Count; j++) {
				if (_teamData.recordBattle [j] != null && _teamData.recordBattle [j].sId == _card.sId) {
					_teamData.recordBattle [j] = null;
					cardListView.SetCheckSprite(_card,string.Empty);
					CheckTeamMembers();
					// The slot view is cleared only when the card sat in the team being edited;
					// for another team only its data changes.
					if(i==teamIdx && battleListView[j]!=null && battleListView[j].sid==_card.sId){
						SetBattleView(j,null);
					}
					return;
				}
			}
		}

		// A different card with the same ref ID already in some team is refused with a warning.
		if(IsExistTeamByRefID(_card)){
			GameMessage.ShowMessage("WaringSameCard");
			return;
		}

		
		// Places the card in the first empty slot of the edited team, checked from 0 to 3.
		for (int i = 0; i != 4; i++) {
			if(battleListView[i]==null){
				SetBattleView(i,_card,_cardGroup);
				return;
			}
		}


		// All four slots are full. Below the configured maximum, the view moves to the next team,
		// which does nothing on the last team; at the maximum, the slots shake instead.
		bool isTeamFull=GetMemberCount()==PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardMaxNum;
		if(!isTeamFull && teamIdx<=teamDatas.Count-1){
			OnViewNext();
		}else{
			for (int i = 0; i != 4; i++) {
				iTween.ShakePosition(battlePosition[i].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0), "time", 0.5f));
			}
		}

	}

	void OutListView(UITDCollectTeamGroup _group,CardInfo _card,int _index){
		
	}
	void EnterListView(UITDCollectTeamGroup _group,CardInfo _card,int _index){
		// Only cards not in the edited team send the Card_Enter message.
		if(!teamDatas[teamIdx].IsExistTeamBySid(_card.sId)){
			WinMsg.SendMsg(WinMsgType.Card_Enter,_group.parent);
		}
	}

	void OnDeleteCardResult(CrystalNetClient.NetworkPacket _msg)
	{
		var _packetData = _msg.GetPacketData<c2g.S_DelCard.data>();
		if (_packetData.success)
		{
			cardListView.RefreshListView();
		}
	}

	void OnAddCard(CrystalNetClient.NetworkPacket _msg)
	{
		cardListView.RefreshListView();
	}

	void OnGetCardInfoResult(CrystalNetClient.NetworkPacket _msg)
	{
		var _packetData = _msg.GetPacketData<c2g.S_CardInfo.data>();
		var _cardSId = _packetData.card.sId;
		var _newCardInfo=PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_cardSId);
		cardListView.RefreshCardView(_newCardInfo);
		// The slots are redrawn only when the updated card belongs to the edited team.
		if (teamDatas[teamIdx].IsExistTeamBySid(_cardSId))
		{
			RefreshTeam();
		}
	}

	void S1227_GuildTD_BeginObtainMine(CrystalNetClient.NetworkPacket _msg)
	{
		// OnEnterFight disabled the button until this reply; any result enables it again.
		btnFight.isEnabled=true;
		var _packetData = _msg.GetPacketData<c2g.S_GuildTD_BeginObtainMine.data>();
		switch (_packetData.result) {
		case core.ProtoEnum.GeneralErrorResult.SUCCESS :
			// Passes the mine and all teams, including empty slots, to the dungeon creation.
			Send.SendMsg(SendType.CreatTDDefenseDungeon,refMine,teamDatas.ToArray());
			break;
		default:
			GameMessage.ShowMessage(_packetData.result.ToString());
			break;
		}
	}

	bool PredicateTeamCard(CardInfo _card){
		// True when the card's level is below the configured garrison level.
		return _card.level < PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardLv;
	}
	string GetTDTowerIdxString(int _tower){
		return string.Format ("TD{0}", _tower);
	}

	void RefreshWnd(){


		lblPointIdx.text = GetTDTowerIdxString (tower);
		lblPointDesc.text = GameMessage.GetLang ("$Win_TDMapView_Point",tower);

		RefreshTeam ();
	}

	//关闭之前保存编队
	void CloseHandle(){
		OnReturn ();
		// The teams are saved locally after the window is returned from, on every close.
		PluginSingleton<GuildTDMgr>.Instance.LocalSaveTeam (teamDatas.ToArray ());
	}

	int GetMemberCount(){
		int _count = 0;
		for (int i = 0; i < teamDatas.Count; i++) {
			_count += teamDatas [i].GetMembersCount ();
		}
		return _count;
	}
	void OnEnterFight()
	{
		int memberCount=GetMemberCount();
		// The minimum counts filled slots across all teams, not only the edited team.
		if (memberCount < PluginSingleton<GeneralDefine>.Instance.TD_MineGarrison_CardMinNum) {
			GameMessage.ShowMessage("TD_Fight_Member_Count_Tip");
			return;
		}

		// Stays disabled until S1227_GuildTD_BeginObtainMine handles the reply.
		btnFight.isEnabled = false;

		PluginSingleton<GuildTDMgr>.Instance.Send_C1227_GuildTD_BeginObtainMine (refMine.ID);
		PluginSingleton<GuildTDMgr>.Instance.LocalSaveTeam (teamDatas.ToArray ());
	}

	void OnViewPre(){

		// Both arrows stop at the ends of teamDatas, changing teamIdx and tower together.
		if (teamIdx < 1)
			return;
		teamIdx--;
		tower--;
		RefreshWnd ();
	}

	void OnViewNext(){

		if (teamIdx >= this.teamDatas.Count - 1)
			return;
		teamIdx++;
		tower++;
		RefreshWnd ();
	}
}
