/*
 * Drives the client side of each battle mode: a public Send method sends an enter or commit
 * request, and a handler registered in Init receives the server's reply. Enter replies open
 * CombatWindow, store the level and boss in shared fields, and post a create message through Send.
 * Commit senders read those fields back, and commit replies open a win, lose or result window.
 * Some outcomes come from what the client itself committed (endlessResult, searchResult) rather
 * than from the reply. OnReturnCity, hooked to the ReturnCity message, zeroes most of this state
 * between battles.
 */
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using c2s = c2g;
using g2c = c2g;
using GeneralErrorResult = core.ProtoEnum.GeneralErrorResult;
using EndlessResult = core.ProtoEnum.EndlessResult;
using UnityEngine;

/// <summary>
/// 战斗管理器
/// </summary>
public class CombatMgr : Singleton<CombatMgr> {

	/// <summary>
	/// Server id of the boss from the last boss-level entry reply; SendCommitBossFight sends it
	/// back, and OnReturnCity sets it to 0.
	/// </summary>
	private long currentBossSid;

	/// <summary>
	/// Set by Send_Fight only when the request is actually sent; OnReturnCity does not reset it, so
	/// it keeps the last fight's value.
	/// </summary>
	public bool useTempTeam;
    // 获得金币
	public int curGold;
    //当前伤害
	public int curTrailDamage;
	//龙都副本类型
	public DungeonType dungeonType;

	/// <summary>
	/// Trial type and difficulty from the trial entry reply. Send_CommitTrialFight sends both, and
	/// the commit reply resets both to 0 after using the type to query trial info.
	/// </summary>
	private int curTrailType;
	private int curTrailDiffculty;

	/// <summary>
	/// Level id shared across modes: set by each enter reply (and by Send_SearchLevel_EnterLevel
	/// before its request), then read by the commit senders and by the search entry handler.
	/// </summary>
	public int currentLevelID;
	/// <summary>
	/// Boss card ref id and level for the current fight. Each mode fills them from a different
	/// source; for example, boss levels take the level from the server's grade instead of from the
	/// card.
	/// </summary>
	public int bossRefID;
	public int bossLevel;

	/// <summary>
	/// Guild final mode from the begin reply, compared with GuildFinalLevelType and sent back in
	/// Send_CommitGuildFinalFight; OnReturnCity leaves it unchanged.
	/// </summary>
	public int guildFinalType = 1;
	
	/// <summary>
	/// Result the client itself submitted for an endless or tower fight. The commit reply opens the
	/// win window for 0, the lose window for 1, and nothing for any other value.
	/// </summary>
	private int endlessResult;
    public int endlessStar;

    public bool isEndlessBoss;
	/// <summary>
	/// True only after a successful endless entry reply; a failed reply sets it to false.
	/// </summary>
	public bool isEndless;
    /// <summary>
    /// Set by a successful normal level entry and cleared by every normal commit reply, even one
    /// ignored because the dungeon has not ended.
    /// </summary>
    public bool isEnterLevel;
    public int leaderSid;

    /// <summary>
    /// Palace of the current search level, set before the entry request and sent with the search
    /// commit.
    /// </summary>
    public int curPalaceId;

    /// <summary>
    /// Maze energy saved when a search level is entered, so the search commit reply can show how
    /// much the fight cost.
    /// </summary>
    public int previousEnergy;

    public bool isEndLessSingular = true;
    public bool lastAutoBattle = true;
    public bool lastAutoSkill = true;


	/// <summary>
	/// Must run before the matching requests are sent. Each registration here has a matching
	/// removal in Clear, and the ReturnCity listener resets the per-battle state.
	/// </summary>
	public void Init(){

		ProtolHandler.Instance.RegisterHandler(5, 5, new ProtolHandler.NetMessageHandler(OnEnterLevel), true);
		ProtolHandler.Instance.RegisterHandler(5, 16, new ProtolHandler.NetMessageHandler(OnCommitLevelResult), true);
		ProtolHandler.Instance.RegisterHandler(5, 36, new ProtolHandler.NetMessageHandler(OnEnterBossLevel), true);
		ProtolHandler.Instance.RegisterHandler(5, 37, new ProtolHandler.NetMessageHandler(OnCommitBossFight), true);
		ProtolHandler.Instance.RegisterHandler(5, 42, new ProtolHandler.NetMessageHandler(OnBossdLevelDamage), true);
		ProtolHandler.Instance.RegisterHandler(5, 80, new ProtolHandler.NetMessageHandler(OnEnterTrialLevel), true);
		ProtolHandler.Instance.RegisterHandler(5, 81, new ProtolHandler.NetMessageHandler(OnCommitTrialFight), true);	
		ProtolHandler.Instance.RegisterHandler(5, 67, new ProtolHandler.NetMessageHandler(OnS0543_EnterEndless), true);
		ProtolHandler.Instance.RegisterHandler(5, 68, new ProtolHandler.NetMessageHandler(OnS0544_CommitEndlessFight), true);
		ProtolHandler.Instance.RegisterHandler(5, 131, new ProtolHandler.NetMessageHandler(OnS0583_EnterLevelTower), true);
		ProtolHandler.Instance.RegisterHandler(5, 132, new ProtolHandler.NetMessageHandler(OnS0584_CommitLevelTowerFight), true);
		ProtolHandler.Instance.RegisterHandler(16, 181, new ProtolHandler.NetMessageHandler(S10b5_BeginFightGuildLevel), true);
		ProtolHandler.Instance.RegisterHandler(16, 182, new ProtolHandler.NetMessageHandler(S10b6_CommitGuildLevelFight), true);
        ProtolHandler.Instance.RegisterHandler(5, 97, new ProtolHandler.NetMessageHandler(S0561_EnterElemLevel), true);
        ProtolHandler.Instance.RegisterHandler(5, 98, new ProtolHandler.NetMessageHandler(S0562_CommitElemLevel), true);

		ProtolHandler.Instance.RegisterHandler(18, 38, new ProtolHandler.NetMessageHandler(S1226_GuildTD_ObtainMine), true);

		ProtolHandler.Instance.RegisterHandler(10, 87, new ProtolHandler.NetMessageHandler(S0a57_BeginGuildFinalFight), true);
		ProtolHandler.Instance.RegisterHandler(10, 88, new ProtolHandler.NetMessageHandler(S0a58_CommitGuildFinalFight), true);

		ProtolHandler.Instance.RegisterHandler(25, 7, new ProtolHandler.NetMessageHandler(S1907_SearchLevel_EnterLevel), true);
		ProtolHandler.Instance.RegisterHandler(25, 8, new ProtolHandler.NetMessageHandler(S1908_SearchLevel_CommitFight), true);

		Send.RegisterMsg(SendType.ReturnCity, OnReturnCity);
	}

	/// <summary>
	/// Removes the same message pairs with freshly created delegates, which compare equal to the
	/// registered ones by target and method.
	/// </summary>
	public void Clear(){

		ProtolHandler.Instance.UnregisterHandler(5, 5, new ProtolHandler.NetMessageHandler(OnEnterLevel));
		ProtolHandler.Instance.UnregisterHandler(5, 16, new ProtolHandler.NetMessageHandler(OnCommitLevelResult));
        ProtolHandler.Instance.UnregisterHandler(5, 36, new ProtolHandler.NetMessageHandler(OnEnterBossLevel));
		ProtolHandler.Instance.UnregisterHandler(5, 37, new ProtolHandler.NetMessageHandler(OnCommitBossFight));
        ProtolHandler.Instance.UnregisterHandler(5, 42, new ProtolHandler.NetMessageHandler(OnBossdLevelDamage));
        ProtolHandler.Instance.UnregisterHandler(5, 80, new ProtolHandler.NetMessageHandler(OnEnterTrialLevel));
        ProtolHandler.Instance.UnregisterHandler(5, 81, new ProtolHandler.NetMessageHandler(OnCommitTrialFight));
        ProtolHandler.Instance.UnregisterHandler(5, 67, new ProtolHandler.NetMessageHandler(OnS0543_EnterEndless));
        ProtolHandler.Instance.UnregisterHandler(5, 68, new ProtolHandler.NetMessageHandler(OnS0544_CommitEndlessFight));
		ProtolHandler.Instance.UnregisterHandler(5, 131, new ProtolHandler.NetMessageHandler(OnS0583_EnterLevelTower));
		ProtolHandler.Instance.UnregisterHandler(5, 132, new ProtolHandler.NetMessageHandler(OnS0584_CommitLevelTowerFight));
        ProtolHandler.Instance.UnregisterHandler(16, 181, new ProtolHandler.NetMessageHandler(S10b5_BeginFightGuildLevel));
        ProtolHandler.Instance.UnregisterHandler(16, 182, new ProtolHandler.NetMessageHandler(S10b6_CommitGuildLevelFight));
        ProtolHandler.Instance.UnregisterHandler(5, 97, new ProtolHandler.NetMessageHandler(S0561_EnterElemLevel));
        ProtolHandler.Instance.UnregisterHandler(5, 98, new ProtolHandler.NetMessageHandler(S0562_CommitElemLevel));
		ProtolHandler.Instance.UnregisterHandler(18, 38, new ProtolHandler.NetMessageHandler(S1226_GuildTD_ObtainMine));

		ProtolHandler.Instance.UnregisterHandler(10, 87, new ProtolHandler.NetMessageHandler(S0a57_BeginGuildFinalFight));
		ProtolHandler.Instance.UnregisterHandler(10, 88, new ProtolHandler.NetMessageHandler(S0a58_CommitGuildFinalFight));

		ProtolHandler.Instance.UnregisterHandler(25, 7, new ProtolHandler.NetMessageHandler(S1907_SearchLevel_EnterLevel));
		ProtolHandler.Instance.UnregisterHandler(25, 8, new ProtolHandler.NetMessageHandler(S1908_SearchLevel_CommitFight));
		
		Send.UnregisterMsg(SendType.ReturnCity, OnReturnCity);
	}

	/// <summary>
	/// Zeroes the per-battle fields. useTempTeam, isEnterLevel, isEndless, isSearchLevel,
	/// guildFinalType, previousEnergy and bossDamage are not reset here, and isEndLessSingular goes
	/// back to true, its initial value.
	/// </summary>
	void OnReturnCity(params object[] _objs){
		currentBossSid = 0;
		curGold = 0;
		curTrailDamage = 0;
        curTrailType = 0;
        curTrailDiffculty = 0;
        curPalaceId = 0;
        currentLevelID = 0;
        bossRefID = 0;
        bossLevel =0;
        towerBossLevel = 0;
        endlessResult = 0;
        endlessStar = 0;
        searchResult = 0;
		isEndlessBoss = false;
        isEndLessSingular = true;
	}

	void OnEnterLevel(NetworkPacket _msg){
        S_EnterLevel.data data = _msg.GetPacketData<S_EnterLevel.data>();
        switch (data.res)
        {
            case GeneralErrorResult.SUCCESS:
                // On success the combat window opens first; then the dungeon starts and the shared
                // level and boss fields are filled from the level and card tables.
                WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();

                // With this version flag, the record kept under CombatWindow is replaced by a
                // single entry holding LevelInfoWindow and PlayerResourceBarWindow, discarding
                // whatever was recorded there.
                if (PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader)
                {
                    WindowManager.Instance.recordOpenList["CombatWindow"].Clear();
                    WindowManager.Instance.recordOpenList["CombatWindow"].Push(new List<BaseWindow> {
                        LevelInfoWindow.instance,
                        PlayerResourceBarWindow.instance
                    });
                }

				Singleton<DungeonMgr>.Instance.StartDungeon(data.levelID);
                currentLevelID = data.levelID;
                // The boss id comes from the level table, and the boss level from that boss's
                // card.
                bossRefID = RefLevel.GetRefLevel(data.levelID).BossID;
                var refCard = RefCard.GetCardData(bossRefID);
                bossLevel = refCard.CardLevel;

                isEnterLevel = true;
                break;
            default:
				// On failure, the result code's name is used as the language key for the tooltip.
				SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang(data.res.ToString()));
                break;
        }
	}

	public void OnCommitLevelResult(NetworkPacket _packet){
		S_CommitFight.data data = _packet.GetPacketData<S_CommitFight.data>();

        // Cleared before the check below, so a reply that arrives before the dungeon ends still
        // ends the entered state.
        isEnterLevel = false;

        // In that case no window opens, but isEnterLevel has already become false.
        if (Singleton<DungeonMgr>.Instance.CurDungeon == null || !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }
		// sucess tells whether the commit was accepted; res 0 then means a win and any other value
		// a loss. A rejected commit shows an error whose close action returns to the city.
		if(data.sucess){
			if(data.res == 0)
				WinWindow.instance.OpenWinWindow(data);
			else
				LoseWindow.instance.OpenLoseWindow();
		} else {
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), MainWindow.instance.ReturnCityMainWindow);
		}

	}

	protected void OnEnterBossLevel(NetworkPacket _packet){
		 S_EnterBossLevel.data data = _packet.GetPacketData<S_EnterBossLevel.data>();
		// Stored before the result check, so even a failed entry replaces the boss id later sent
		// by SendCommitBossFight.
		currentBossSid = data.sId;
		switch (data.res){
        case GeneralErrorResult.SUCCESS:
                WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
			BossLevelInfo info = Singleton<BossLevelMgr>.Instance.GetBossInfo(data.sId);
            // Posts a create-boss message with the level id and the server's hp and grade, so the
            // boss starts at the hp the server reports.
            Send.SendMsg(SendType.CreatBoss, info.refData.ID, data.bossHp, data.bossGrade);
                currentLevelID = info.refData.ID;
                bossRefID = info.refData.BOSSID;
                bossLevel = info.bossGrade;
                break;
		default:
			// Failure shows the result name through GameMessage.ShowMessage, unlike the tooltip
			// used by OnEnterLevel.
			GameMessage.ShowMessage(data.res.ToString());	
			break;
		}
	}

	protected void OnCommitBossFight(NetworkPacket _packet){
		S_CommitBossFight.data data = _packet.GetPacketData<S_CommitBossFight.data>();
        // Shown only for a fight that ended here: not while it goes on, nor for the loss the pause window's exit sent (hasSend),
        // whose boss the way to the city has reset.
        if (Singleton<DungeonMgr>.Instance.CurDungeon == null || !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd()
            || (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).hasSend)
        {
            return;
        }
		// An accepted commit with bossHp 0 means the boss was killed: this sends a win message and
		// opens the result window with the true flag. Any remaining hp sends the failed message
		// and opens the same window without the flag.
		if (data.success) {
            if (data.bossHp == 0) {
                WinMsg.SendMsg(WinMsgType.BossLevelWin, bossRefID);
                BossLevelResultWindow.instance.OpenBossLevelResult(data, true);
            } else{
                WinMsg.SendMsg(WinMsgType.BossLevelFailed, bossRefID);
                BossLevelResultWindow.instance.OpenBossLevelResult(data);
            }
		} else {
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CommitBossFailed"), MainWindow.instance.ReturnCityMainWindow);
		}
	}

	/// <summary>
	/// Display level of the tower floor, read from RefLevelTower.ShowLevel on tower entry and
	/// zeroed by OnReturnCity.
	/// </summary>
	public int towerBossLevel;
	/// <summary>
	/// 开启试练关卡
	/// </summary>
	/// <param name="_msg">Message.</param>
	void OnEnterTrialLevel(NetworkPacket _msg){
        S_EnterTrialLevel.data data = _msg.GetPacketData<S_EnterTrialLevel.data>();
		if(data.res == GeneralErrorResult.SUCCESS){
            // Type and difficulty are saved before the window opens, because the commit sends them
            // back.
            curTrailType = data.trialTypeId;
            curTrailDiffculty = data.difficulty;
            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
            var info = ChallengeMgr.Instance.GetTrialLevelType((TrialLevelType)curTrailType);
            if (info != null)
            {
                // Difficulty is 1-based: difficulty 1 picks LevelIDList[0], and difficulty 3 picks
                // LevelIDList[2].
                var level = info.refInfo.LevelIDList[curTrailDiffculty - 1];

                Send.SendMsg(SendType.CreatTrail, level, info.type);
                var refLevel = RefLevel.GetRefLevel(level);
                currentLevelID = refLevel.LevelID;
                bossRefID = refLevel.BossID;
                // A bossRefID of 0 means no boss, and bossLevel then keeps its old value; the same
                // holds when the card is not found.
                if (bossRefID != 0)
                {
                    var refCard = RefCard.GetCardData(bossRefID);
                    if( refCard != null )
                        bossLevel = refCard.CardLevel;
                }
            }
		} else {
			GameMessage.ShowMessage("EnterTrailFail");
		}
	}

    void OnCommitTrialFight(NetworkPacket _msg){
		// Trial info is queried with the stored type before the next line resets it; swapping
		// these lines would query type 0.
		ChallengeMgr.Instance.Query_TrialInfo((TrialLevelType)curTrailType);
		S_CommitTrialFight.data data = _msg.GetPacketData<S_CommitTrialFight.data>();
		curTrailType = curTrailDiffculty = 0;
		// Unlike the other commit replies, this one does not check that the dungeon has ended
		// before opening its window.
		if (data.sucess) {
			if (data.res == 2) { //战斗失败特殊处理
				return;
			}
			TrailEndWindow.instance.OpenWinWindow(data);
		} else {
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), MainWindow.instance.ReturnCityMainWindow);
		}
	}

	protected void OnBossdLevelDamage(NetworkPacket _packet){
		S_BossLevelDamageList.data data = _packet.GetPacketData<S_BossLevelDamageList.data>();
		// The server's list replaces the stored one and is sorted in place by CompareDamage,
		// lowest damage first.
		bossDamage = data.infos;
		bossDamage.Sort(CompareDamage);
	}

	/// <summary>
	/// Ascending comparison: for damages 300 and 120 it returns a positive value, so 120 sorts
	/// before 300.
	/// </summary>
	public static int CompareDamage(BossLevelDamageInfo.data c1, BossLevelDamageInfo.data c2){
		return c1.damage.CompareTo(c2.damage);
	}

	/// <summary>
	/// Damage list for the boss level, filled by the reply to Send_BossdLevelDamage.
	/// </summary>
	public List<BossLevelDamageInfo.data> bossDamage = new List<BossLevelDamageInfo.data>();

	private void OnS0543_EnterEndless(NetworkPacket _msg)
	{
		var data = _msg.GetPacketData<S_EnterEndless.data>();
		if (data.res == EndlessResult.SUCCESS)
		{
            // The level comes from the reply and goes back later in Send_CommitEndlessFight.
            currentLevelID = data.level;

            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();

			// Endless and level tower share the CreatEndless message; the TowerEntranceType
			// argument tells them apart.
			Send.SendMsg(SendType.CreatEndless, currentLevelID, TowerEntranceType.Endless);
		}
		else
		{
			GameMessage.ShowMessage("EndlessEnterFail");
		}
		isEndless = data.res == EndlessResult.SUCCESS;
		
	}
	
	private void OnS0544_CommitEndlessFight(NetworkPacket _msg)
	{
		// The reply is ignored unless the current dungeon exists and has ended; otherwise no
		// window opens.
		if (Singleton<DungeonMgr>.Instance.CurDungeon == null || !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }

		var data = _msg.GetPacketData<S_CommitEndlessFight.data>();
		if (data.success)
		{
			// endlessResult and endlessStar were stored by Send_CommitEndlessFight, so the outcome
			// shown is the one the client submitted, not one read from the reply.
			if (endlessResult == 0)
				WinWindow.instance.OpenWinWindow(data,endlessStar, TowerEntranceType.Endless);
			else if(endlessResult == 1)
				LoseWindow.instance.OpenLoseWindow();
		}
		else
		{
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), MainWindow.instance.ReturnCityMainWindow);
		}

		
	}

	void OnS0583_EnterLevelTower(NetworkPacket _msg){
        S_EnterLevelTower.data data = _msg.GetPacketData<S_EnterLevelTower.data>();
        if (data.res == EndlessResult.SUCCESS)
        {
            currentLevelID = data.level;

            // The floor's display level comes from the tower table, keyed by the level id in the
            // reply.
            towerBossLevel = RefLevelTower.GetRef(currentLevelID).ShowLevel;
            
            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();

            Send.SendMsg(SendType.CreatEndless, currentLevelID, TowerEntranceType.LevelTower);
        }
        else
        {
            GameMessage.ShowMessage("TowerEnterFail");
        }
	}

	void OnS0584_CommitLevelTowerFight(NetworkPacket _msg){
		if (Singleton<DungeonMgr>.Instance.CurDungeon == null || !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }
		var data = _msg.GetPacketData<S_CommitLevelTowerFight.data>();
        
		if (data.success)
		{
			// Same decision as the endless reply, reading the result and stars saved by
			// Send_CommitTowerFight.
			if (endlessResult == 0)
				WinWindow.instance.OpenWinWindow(data,endlessStar, TowerEntranceType.LevelTower);
			else if(endlessResult == 1)
				LoseWindow.instance.OpenLoseWindow();
		}
		else
		{
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), MainWindow.instance.ReturnCityMainWindow);
		}
	}

    void S10b5_BeginFightGuildLevel(NetworkPacket _msg)
    {
        S_BeginFightGuildLevel.data data = _msg.GetPacketData<S_BeginFightGuildLevel.data>();

        switch (data.result)
        {
            case GeneralErrorResult.SUCCESS:
                // Mob lists from every group of the guild level are flattened into one list, which
                // is passed with the create message.
                GuildLevelInfo info = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonLevelInfo(data.levelId);
                List<GuildLevelMobInfo> alllist = new List<GuildLevelMobInfo>();
                foreach (List<GuildLevelMobInfo> singleInfolist in info.mobList.Values)
                {
                    alllist.AddRange(singleInfolist);
                }

                currentLevelID = data.levelId;
                bossRefID = info.levelData.BossID;
                var refCard = RefCard.GetCardData(bossRefID);
                // bossLevel changes only when the boss card is found; otherwise it keeps its
                // previous value.
                if( refCard != null )
                    bossLevel = refCard.CardLevel;

                Send.SendMsg(SendType.CreateGuildDungeon, info.levelData.LevelID, info.isBossLevel, alllist);
                break;
            default:    
                GameMessage.ShowMessage(data.result.ToString());
                break;
        }
    }

    void S10b6_CommitGuildLevelFight(NetworkPacket _msg)
    {
        S_CommitFightResult.data data = _msg.GetPacketData<S_CommitFightResult.data>();

        // Success opens the guild result window with the reply; any other result shows its name as
        // a tooltip whose close returns to the city.
        switch (data.result)
        {
            case GeneralErrorResult.SUCCESS:
                GuildLevelResultWindow.instance.OpenWindow(data);
                break;
            default:
                SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang(data.result.ToString()), MainWindow.instance.ReturnCityMainWindow);
                break;
        }
    }

	private void S0561_EnterElemLevel(NetworkPacket _packet){
        S_EnterElemLevel.data data = _packet.GetPacketData<S_EnterElemLevel.data>();
        // A failed entry only shows a fading tip and leaves ElementLevelMgr unchanged.
        if (!data.success)
        {
            CenterTipsWindow.instance.AddFadeTips(Color.white, GameMessage.GetLang("FaildToEnterElementLevel"));
            return;  
        }
        // The element level id and its table row are stored in ElementLevelMgr even when the row
        // is missing; only a found row starts the battle.
        Singleton<ElementLevelMgr>.Instance.curElementLevelID = data.id;
        var refElementLevel = RefElementLevel.GetRef(data.id);
        Singleton<ElementLevelMgr>.Instance.refElementLevel = refElementLevel;

        if (refElementLevel != null)
        {
            var refLevelData = RefLevel.GetRefLevel(refElementLevel.LevelID);

            // Only bossRefID is set here; currentLevelID and bossLevel keep whatever an earlier
            // mode left.
            Singleton<CombatMgr>.Instance.bossRefID = refLevelData.BossID;

            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
            Send.SendMsg(SendType.CreatElement, refLevelData);
            
        }
    }

    private void S0562_CommitElemLevel(NetworkPacket _packet){
        S_CommitElemLevel.data data = _packet.GetPacketData<S_CommitElemLevel.data>();
        // The reply is stored in ElementLevelMgr before anything else, whatever its outcome.
        Singleton<ElementLevelMgr>.Instance.elementResData = data;
		// With the rank flag on, a rank query for the current element level is sent and the score
		// from the reply is saved.
		if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
		{
			Singleton<ElementLevelMgr>.Instance.Send_C0567_QueryElemLevelRank(Singleton<ElementLevelMgr>.Instance.curElementLevelID);
            Singleton<ElementLevelMgr>.Instance.mySingleScore = data.score;
		}
	
		if (data.success)
		{
			// elementLevelRes uses 1 for a win and 0 for a loss, the reverse of endlessResult,
			// where 0 is a win.
			if (Singleton<ElementLevelMgr>.Instance.elementLevelRes == 1)
				WinWindow.instance.OpenWinWindow(data);
			else if (Singleton<ElementLevelMgr>.Instance.elementLevelRes == 0)
				LoseWindow.instance.OpenLoseWindow();
		}
		else
		{
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), MainWindow.instance.ReturnCityMainWindow);
			// After a rejected commit, with the jpElement flag on, the pending selection list is
			// replaced by the items in toSelectEx.
			if (PluginSingleton<VersionMgr>.Instance.jpElement)
			{
                Singleton<ElementLevelMgr>.Instance.commitToSelectItemList.Clear();
                foreach (UniformItem.data var in data.toSelectEx)
                {
                    Singleton<ElementLevelMgr>.Instance.commitToSelectItemList.Add(var);
                }
			}
		}
    }

    private void S1226_GuildTD_ObtainMine(NetworkPacket _msg)
    {
        S_GuildTD_ObtainMine.data data = _msg.GetPacketData<S_GuildTD_ObtainMine.data>();
        if (data.result == GeneralErrorResult.SUCCESS)
        {
			// The current collection's mine id is cleared before the win window opens with the
			// reply's mine id, the last ref mine id and the prizes.
			PluginSingleton<GuildTDMgr>.Instance.currentCollect.mineId = 0;
            TDWinWindow.instance.OpenWindow(data.mineId, PluginSingleton<GuildTDMgr>.Instance.lastRefMineId, data.prizeList);
        }
        else
        {
            // On failure, closing the tooltip posts ReturnCity with OpenRecordAndCloseAll for
            // TDTeamWindow as its action argument.
            SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang(data.result.ToString()), delegate { Send.SendMsg(SendType.ReturnCity, (System.Action)WindowManager.Instance.OpenRecordAndCloseAll<TDTeamWindow>); });
        }
    }

    private void S0a57_BeginGuildFinalFight(NetworkPacket _msg)
    {
        S_GuildFinals_BeginPVEFight.data data = _msg.GetPacketData<S_GuildFinals_BeginPVEFight.data>();
        // Only a success acts, opening the combat window and creating the multi or single level
        // from GeneralDefine. A failed reply, or a type that matches neither, creates nothing.
        if (data.res == GeneralErrorResult.SUCCESS)
        {
            
            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();
            guildFinalType = data.type;
            if (guildFinalType == (int)GuildFinalLevelType.Multi)
            {
                Send.SendMsg(SendType.CreatGuildFinalPveMore, PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiLevelID);
            }
            else if (guildFinalType == (int)GuildFinalLevelType.Single)
            {
                Send.SendMsg(SendType.CreatGuildFinalPveOne, PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleLevelID);
            }
        }

        

    }

    private void S0a58_CommitGuildFinalFight(NetworkPacket _msg)
    {
        S_GuildFinals_CommitPVEFight.data data = _msg.GetPacketData<S_GuildFinals_CommitPVEFight.data>();
        // Success shows the kill count with the previous and new score; any other result shows its
        // name and returns to the city on close.
        if (data.ret == GeneralErrorResult.SUCCESS)
        {
            GuildLevelResultWindow.instance.OpenGuildFinalResult(data.killCount, data.preScore, data.nowScore);
        }
        else
        {
            SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang(data.ret.ToString()), MainWindow.instance.ReturnCityMainWindow);
        }
    }

    private void S1907_SearchLevel_EnterLevel(NetworkPacket _msg){
		S_SearchLevel_EnterLevel.data data = _msg.GetPacketData<S_SearchLevel_EnterLevel.data>();

		if(data.result == GeneralErrorResult.SUCCESS){

            WindowManager.Instance.OpenAndRecordAllOpen<CombatWindow>();

            // Energy is saved before the fight so the commit reply can compute the energy spent.
            previousEnergy = PluginSingleton<MazeMgr>.Instance.mazeInfo.curEnergy;

			// The maze level at the current levelPos supplies the mob list. The level id comes
			// from currentLevelID, set by Send_SearchLevel_EnterLevel, not from this reply.
			MazeLevelInfo mazeLevelInfo = PluginSingleton<MazeMgr>.Instance.levelInfos[PluginSingleton<MazeMgr>.Instance.mazeInfo.levelPos];

			Send.SendMsg(SendType.CreatSearch, currentLevelID, mazeLevelInfo.allMoblist, PluginSingleton<MazeMgr>.Instance.mazeInfo.curEnergy, PluginSingleton<MazeMgr>.Instance.mazeInfo.sumEnergy);
		}
		else{
			GameMessage.ShowMessage(data.result.ToString());
		}
	}

	/// <summary>
	/// Outcome the client passed to Send_SearchFight, shown by the search result window.
	/// </summary>
	private int searchResult;

    public bool isSearchLevel;
    private void S1908_SearchLevel_CommitFight(NetworkPacket _msg)
    {
        S_SearchLevel_CommitFight.data data = _msg.GetPacketData<S_SearchLevel_CommitFight.data>();
        // Set on every search commit reply, success or not; nothing here clears it.
        isSearchLevel = true;

        if (data.result == GeneralErrorResult.SUCCESS){
			// Energy spent is the saved energy minus the reply's: 50 before and 42 now gives
			// lostEnergy 8.
			int lostEnergy = previousEnergy - data.curEnergy;

			SearchLevelResultWindow.instance.OpenWindow(searchResult, data.curEnergy, lostEnergy, data.prizeList);
		}    
		else{
			SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang(data.result.ToString()), delegate { Send.SendMsg(SendType.ReturnCity, (System.Action)WindowManager.Instance.OpenRecordAndCloseAll<TDTeamWindow>); });
		}

    }

    /// <summary>
    /// Does nothing when CheckLimitCard(true) returns true. Otherwise it records whether a
    /// temporary team is used and sends the enter request, which OnEnterLevel answers.
    /// </summary>
    public  void Send_Fight(int _level, bool _useTempTeam = false)
    {
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
            return;
        useTempTeam = _useTempTeam;
        Launch.session.Send(make_C0505_EnterLevel.Make(_level));
    }
    
    public  void Send_CommitLevelFight(int _res, int _star, int _time, List<FightCheck.data> checks, List<long> teams, int bossId, int bossHp, List<int> _placeholder = null)
    {
        _placeholder = new List<int>();
        // Sends the result for the currentLevelID set by OnEnterLevel; OnCommitLevelResult handles
        // the reply.
        Launch.session.Send(make_C0510_CommitFight.Make(currentLevelID, _res, _star, _time, _placeholder, checks, teams, bossId, bossHp));
    }

    /// <summary>
    /// Sends the entry request and, right after it, a damage-list request for the same boss id, so
    /// both OnEnterBossLevel and OnBossdLevelDamage receive replies.
    /// </summary>
    public void SendEnterBossLevel(long _sid)
    {
        Launch.session.Send(make_C0524_EnterBossLevel.Make(_sid));
		Send_BossdLevelDamage(_sid);	
    }
    
    public void SendCommitBossFight(int _damage, List<FightCheck.data> checks, int bossId, int bossHp)
    {
        // The boss is identified by currentBossSid from the last entry reply, not by a parameter.
        Launch.session.Send(make_C0525_CommitBossFight.Make(currentBossSid, _damage, checks, bossId, bossHp));
    }
	
	public void Send_BossdLevelDamage(long _sid)
	{
		Launch.session.Send(make_C052a_BossLevelDamageList.Make(_sid));
	}
	
	public void Send_EnterTrialLevel(TrialLevelType trialLevelType, int diffculty){
		Launch.session.Send(make_C0550_EnterTrialLevel.Make((int)trialLevelType, diffculty));
	}

    /// <summary>
    /// Sends the trial type and difficulty stored on entry; result defaults to 0.
    /// </summary>
    public void Send_CommitTrialFight(int useTime, int score, List<FightCheck.data> checks, int result=0){
		Launch.session.Send(make_C0551_CommitTrialFight.Make(curTrailType, curTrailDiffculty, result, useTime, score, checks));
	}

	public void Send_EnterEndlesslevel()
	{
        Launch.session.Send(make_C0543_EnterEndless.Make());
	}
	
	public void Send_CommitEndlessFight(int _res, int _combatTime, List<FightCheck.data> checks, int star, int bossId, int bossHp)
	{
        
		// The result and stars are stored before sending so the reply handler can pick the window.
		// Empty lists fill four list parameters of the request.
		endlessResult = _res;
        endlessStar = star;

        Launch.session.Send(make_C0544_CommitEndlessFight.Make(_res, currentLevelID, _combatTime, new List<long>(), new List<int>(), new List<int>(), new List<int>(), star, checks, bossId, bossHp));
	}

	public void Send_EnterTowerlevel()
	{
        Launch.session.Send(make_C0583_EnterLevelTower.Make());
	}

	public void Send_CommitTowerFight(int _res, int _combatTime, List<long> _sidList, List<int> _hpList, List<int> _ragList, List<FightCheck.data> checks, int star, int bossId, int bossHp)
	{
		// Same as Send_CommitEndlessFight, but _sidList, _hpList and _ragList are passed through,
		// followed by one empty list.
		endlessResult = _res;
        endlessStar = star;
        
        Launch.session.Send(make_C0584_CommitLevelTowerFight.Make(_res, currentLevelID, _combatTime, _sidList, _hpList, _ragList, new List<int>(), star, checks, bossId, bossHp));
	}

    public void Send_SelectFightReward(int levelId, int skillId)
    {
        Launch.session.Send(make_C0545_SelectFightReward.Make(levelId, skillId));
    }

    public void Send_SelectLevelTowerReward(int levelId, int skillId)
    {
        Launch.session.Send(make_C0585_SelectLevelTowerReward.Make(levelId, skillId));
    }

    public void Send_BeginFightGuildLevel(int _levelId, MercenaryCard mercenaryCard)
    {
        // With a mercenary, its equipment info is queried first; the begin request carries its
        // sId, or 0 when there is none.
        if (mercenaryCard != null)
            PluginSingleton<GuildMercenaryMgr>.Instance.Send_QueryGuildMercenaryCardEquipInfo(mercenaryCard.sId, mercenaryCard.cid);
        Launch.session.Send(make_C10b5_BeginFightGuildLevel.Make(_levelId, mercenaryCard !=null ? mercenaryCard.sId : 0));
    }

    public  void Send_CommitGuildDungeonFight(List<BaseFightObj> battleMobList, List<FightCheck.data> checks)
    {
        // Builds one mob record for each mob in every group of the current guild level: its
        // refresh id, maxHp from the level data, and curHp from the matching battle object.
        List<core.GuildLevelInfo.mobInfo> info = new List<core.GuildLevelInfo.mobInfo>();
        GuildLevelInfo levelData = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonLevelInfo(currentLevelID);
        foreach (List<GuildLevelMobInfo> singleInfolist in levelData.mobList.Values)
        {
            for (int i = 0; i < singleInfolist.Count; i++)
            {
                core.GuildLevelInfo.mobInfo mobinfo = new core.GuildLevelInfo.mobInfo();
                mobinfo.refreshId = singleInfolist[i].refreshData.ID;
                mobinfo.curHp = GetMobCurHp(battleMobList, mobinfo.refreshId);
                mobinfo.maxHp = singleInfolist[i].maxHp;
                info.Add(mobinfo);
            }
        }

        MercenaryCard mercenaryCard = PluginSingleton<CardTeamMgr>.Instance.guildTeam.IsExistMercenaryCard();
        long mercenarySid = mercenaryCard != null ? mercenaryCard.sId : 0;

        List<long> teams = new List<long>();
        // Team ids are the guild team's battle list followed by its reserve list.
        teams.AddRange(PluginSingleton<CardTeamMgr>.Instance.guildTeam.GetBattle());
        teams.AddRange(PluginSingleton<CardTeamMgr>.Instance.guildTeam.GetReserve());
        Launch.session.Send(make_C10b6_CommitFightResult.Make(currentLevelID, mercenarySid, teams, checks, info));
    }

    public int GetMobCurHp(List<BaseFightObj> battleMobList, int refreshMobId)
    {
        // A linear search that skips null entries and returns the first match's CurHP cast to int.
        // A mob with no matching battle object counts as 0 hp.
        for (int i = 0; i < battleMobList.Count; i++)
        {
            BaseFightObj baseMobInfo = battleMobList[i];
            if (baseMobInfo == null)
                continue;

            if (baseMobInfo.RefreshId == refreshMobId)
                return (int)(baseMobInfo.CurHP);
        }
        return 0;
    }

    public void Send_BeginGuildFinalFight(int _type)
    {
        Launch.session.Send(make_C0a57_GuildFinals_BeginPVEFight.Make(_type));
    }

    public void Send_CommitGuildFinalFight(int _killCount, int _score)
    {
        
        // Sends the type saved by the begin reply with the kill count and score.
        Launch.session.Send(make_C0a58_GuildFinals_CommitPVEFight.Make(guildFinalType, _killCount, _score));
    }

    public void Send_SearchLevel_EnterLevel(int palaceId, int levelId)
    {
           // Palace and level are stored before sending, because the entry reply reads
           // currentLevelID and the commit sends both.
           curPalaceId = palaceId;
           currentLevelID = levelId;
           Launch.session.Send(make_C1907_SearchLevel_EnterLevel.Make(palaceId, levelId));
    }

    public void Send_SearchFight(int res, int remainHp, List<BaseFightObj> battleMobList, List<FightCheck.data> checks)
    {
		// Saves res for the result window, then builds mob records as Send_CommitGuildDungeonFight
		// does, but from the maze level at levelPos.
		searchResult = res;

        List<core.SearchLevelInfo.mobInfo> info = new List<core.SearchLevelInfo.mobInfo>();
        MazeLevelInfo levelData = PluginSingleton<MazeMgr>.Instance.levelInfos[PluginSingleton<MazeMgr>.Instance.mazeInfo.levelPos];
        foreach (List<GuildLevelMobInfo> singleInfolist in levelData.mobList.Values)
        {
            for (int i = 0; i < singleInfolist.Count; i++)
            {
                core.SearchLevelInfo.mobInfo mobinfo = new core.SearchLevelInfo.mobInfo();
                mobinfo.refreshId = singleInfolist[i].refreshData.ID;
                mobinfo.curHp = GetMobCurHp(battleMobList, mobinfo.refreshId);
                mobinfo.maxHp = singleInfolist[i].maxHp;
                info.Add(mobinfo);
            }
        }

        List<long> teams = new List<long>();

        // Sends the normal team's battle ids, then its reserve ids, together with the remaining hp
        // and the mob records.
        teams.AddRange(PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetBattle());
        teams.AddRange(PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetReserve());


        Launch.session.Send(make_C1908_SearchLevel_CommitFight.Make(curPalaceId, currentLevelID, remainHp, checks, teams, info));
    }

}
