/*
 * Turns broadcast messages into combat sessions. Each registered handler unpacks a positional
 * object array and looks up level data, then builds the matching dungeon object and runs Init (and
 * usually InitExtraSkill) on it. It stores the dungeon in DungeonMgr.nextDungeon and asks StageMgr
 * to load the combat scene named by that level data. Two other handlers load the main city or the
 * guild stage instead, handing over a callback for when that stage starts. Handlers are attached
 * only by Init and removed by Clear. Two handlers filter card lists first, dropping null slots and
 * cards whose recorded hp is zero, then choose spawn points or team splits from what remains.
 */
using core;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton with no fields of its own: every handler reads its input from the message parameters
/// and writes its results into other managers.
/// </summary>
public class DungeonCreatMgr : Singleton<DungeonCreatMgr>
{
    /// <summary>
    /// Attaches the message handlers; pair each call with Clear.
    /// </summary>
    public void Init()
    {
        this.InitMsg();
    }

    /// <summary>
    /// Detaches the same set of handlers that Init attached.
    /// </summary>
    public void Clear()
    {
        this.DestoryMsg();
    }

    /// <summary>
    /// Registers one handler for each of twenty-six message types. Each handler casts the sender's
    /// object array entries by position, so the sender must supply exactly the types and order that
    /// handler expects.
    /// </summary>
    private void InitMsg()
    {
        Send.RegisterMsg(SendType.CreatDungeon, new BroadcastCallBack(this.OnCreatDungeon));
        Send.RegisterMsg(SendType.CreatHardNormal, new BroadcastCallBack(this.OnCreatHardNormalDungeon));
        Send.RegisterMsg(SendType.CreatArena, new BroadcastCallBack(this.OnCreatArena));
        Send.RegisterMsg(SendType.CreatFriendArena, new BroadcastCallBack(this.OnCreatFriendArena));
        Send.RegisterMsg(SendType.CreatBoss, new BroadcastCallBack(this.OnCreatBoss));
        Send.RegisterMsg(SendType.CreatWorldBoss, new BroadcastCallBack(this.OnCreatWorldBoss));
        Send.RegisterMsg(SendType.CreatTrail, new BroadcastCallBack(this.OnCreatTrail));
        Send.RegisterMsg(SendType.CreatEndless, new BroadcastCallBack(this.OnCreatEndless));
        Send.RegisterMsg(SendType.CreatTeachDungeon, new BroadcastCallBack(this.OnCreatTeach));
        Send.RegisterMsg(SendType.CreatManualArena, new BroadcastCallBack(this.OnCreatManualArena));
        Send.RegisterMsg(SendType.CreatElement, new BroadcastCallBack(this.OnCreatElement));
        Send.RegisterMsg(SendType.CreateGuildDungeon, new BroadcastCallBack(this.OnCreatGuildDungeon));
        Send.RegisterMsg(SendType.CreatTDDefenseDungeon, new BroadcastCallBack(this.OnCreatTDDefense));
        Send.RegisterMsg(SendType.CreatTDAttackDungeon, new BroadcastCallBack(this.OnCreatTDAttack));
        Send.RegisterMsg(SendType.CreatTourment, new BroadcastCallBack(this.OnCreatTourment));
        Send.RegisterMsg(SendType.CreatGuildBattlePve, new BroadcastCallBack(this.OnCreatGuildBattlePve));
        Send.RegisterMsg(SendType.CreatGuildBattlePvp, new BroadcastCallBack(this.OnCreatGuildBattlePvp));
        Send.RegisterMsg(SendType.CreatGuildFinalPveOne, new BroadcastCallBack(this.OnCreatGuildFinalPveOne));
        Send.RegisterMsg(SendType.CreatGuildFinalPveMore, new BroadcastCallBack(this.OnCreatGuildFinalPveMore));
        Send.RegisterMsg(SendType.CreatGuildFinalPvp, new BroadcastCallBack(this.OnCreatGuildFinalPvp));
        Send.RegisterMsg(SendType.CreatHonorDungeon, new BroadcastCallBack(this.OnCreatHonorDungeon));
        Send.RegisterMsg(SendType.CreatLadderDungeon, new BroadcastCallBack(this.OnCreatLadderDungeon));
        Send.RegisterMsg(SendType.CreatBarrierArena, new BroadcastCallBack(this.OnCreatBarrierArena));
        Send.RegisterMsg(SendType.CreatSearch, new BroadcastCallBack(this.OnCreatSearch));
        Send.RegisterMsg(SendType.ReturnCity, new BroadcastCallBack(this.OnReturnCity));
        Send.RegisterMsg(SendType.ReturnGuild, new BroadcastCallBack(this.OnReturnGuild));
    }

    /// <summary>
    /// Each fresh BroadcastCallBack built here equals, under delegate equality, the one built in
    /// InitMsg, because both wrap the same method on the same instance.
    /// </summary>
    private void DestoryMsg()
    {
        Send.UnregisterMsg(SendType.ReturnCity, new BroadcastCallBack(this.OnReturnCity));
        Send.UnregisterMsg(SendType.CreateGuildDungeon, new BroadcastCallBack(this.OnCreatGuildDungeon));
        Send.UnregisterMsg(SendType.CreatTDDefenseDungeon, new BroadcastCallBack(this.OnCreatTDDefense));
        Send.UnregisterMsg(SendType.CreatTDAttackDungeon, new BroadcastCallBack(this.OnCreatTDAttack));
        Send.UnregisterMsg(SendType.CreatFriendArena, new BroadcastCallBack(this.OnCreatFriendArena));
        Send.UnregisterMsg(SendType.CreatArena, new BroadcastCallBack(this.OnCreatArena));
        Send.UnregisterMsg(SendType.CreatBoss, new BroadcastCallBack(this.OnCreatBoss));
        Send.UnregisterMsg(SendType.CreatWorldBoss, new BroadcastCallBack(this.OnCreatWorldBoss));
        Send.UnregisterMsg(SendType.CreatTrail, new BroadcastCallBack(this.OnCreatTrail));
        Send.UnregisterMsg(SendType.CreatEndless, new BroadcastCallBack(this.OnCreatEndless));
        Send.UnregisterMsg(SendType.CreatManualArena, new BroadcastCallBack(this.OnCreatManualArena));
        Send.UnregisterMsg(SendType.CreatElement, new BroadcastCallBack(this.OnCreatElement));
        Send.UnregisterMsg(SendType.CreatTeachDungeon, new BroadcastCallBack(this.OnCreatTeach));
        Send.UnregisterMsg(SendType.CreatTourment, new BroadcastCallBack(this.OnCreatTourment));
        Send.UnregisterMsg(SendType.CreatGuildBattlePve, new BroadcastCallBack(this.OnCreatGuildBattlePve));
        Send.UnregisterMsg(SendType.CreatGuildBattlePvp, new BroadcastCallBack(this.OnCreatGuildBattlePvp));
        Send.UnregisterMsg(SendType.CreatGuildFinalPveOne, new BroadcastCallBack(this.OnCreatGuildFinalPveOne));
        Send.UnregisterMsg(SendType.CreatGuildFinalPveMore, new BroadcastCallBack(this.OnCreatGuildFinalPveMore));
        Send.UnregisterMsg(SendType.CreatGuildFinalPvp, new BroadcastCallBack(this.OnCreatGuildFinalPvp));
        Send.UnregisterMsg(SendType.CreatHonorDungeon, new BroadcastCallBack(this.OnCreatHonorDungeon));
        Send.UnregisterMsg(SendType.CreatLadderDungeon, new BroadcastCallBack(this.OnCreatLadderDungeon));
        Send.UnregisterMsg(SendType.CreatHardNormal, new BroadcastCallBack(this.OnCreatHardNormalDungeon));
        Send.UnregisterMsg(SendType.CreatBarrierArena, new BroadcastCallBack(this.OnCreatBarrierArena));
        Send.UnregisterMsg(SendType.CreatSearch, new BroadcastCallBack(this.OnCreatSearch));
        Send.UnregisterMsg(SendType.CreatDungeon, new BroadcastCallBack(this.OnCreatDungeon));
        Send.UnregisterMsg(SendType.ReturnGuild, new BroadcastCallBack(this.OnReturnGuild));
    }

    /// <summary>
    /// Expects _params[0] to be a RefLevel the sender has already resolved; the dungeon takes that
    /// level's id, static position and birth position, then its extra skills from the same level.
    /// </summary>
    private void OnCreatDungeon(object[] _params)
    {
        RefLevel refLevel = (RefLevel)_params[0];
        NormalDungeon dungeon = new NormalDungeon();
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        // nextDungeon is assigned before LoadStage is called, so the dungeon object is in place
        // when the combat stage load is requested; every combat handler below keeps this order.
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName,false);
    }

    /// <summary>
    /// Same flow as OnCreatDungeon, building a HardNormalDungeon instead.
    /// </summary>
    private void OnCreatHardNormalDungeon(object[] _params)
    {
        RefLevel refLevel = (RefLevel)_params[0];
        HardNormalDungeon dungeon = new HardNormalDungeon();
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Parameter layout shared by the arena-style handlers: indexes 0 and 1 are card lists and
    /// index 2 a RefGuildBuildingLevel for the first side. Indexes 3 and 4 are the second side's
    /// card lists and index 5 its building level. The lists are not copied here, unlike in the
    /// guild-battle and tower-defense handlers below.
    /// </summary>
    private void OnCreatArena(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        // The level is not taken from the message: every arena-style handler uses the fixed
        // RefLevel id 100000 for position data, extra skills and scene name.
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        ArenaDungeon dungeon = new ArenaDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Same six-entry layout and fixed level as OnCreatArena; only the dungeon type differs.
    /// </summary>
    private void OnCreatBarrierArena(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        BarrierArenaDungeon dungeon = new BarrierArenaDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }
    /// <summary>
    /// Same six-entry layout and fixed level as OnCreatArena, building a GuildFinalPvpDungeon.
    /// </summary>
    private void OnCreatGuildFinalPvp(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>)_params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>)_params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>)_params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>)_params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        GuildFinalPvpDungeon dungeon = new GuildFinalPvpDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Same six-entry layout and fixed level as OnCreatArena, building a HonorArenaDungeon.
    /// </summary>
    private void OnCreatHonorDungeon(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        HonorArenaDungeon dungeon = new HonorArenaDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Adds a seventh entry: _params[6] is a boxed int rank position passed to LadderArenaDungeon.
    /// A boxed value of another numeric type, such as a long, makes the unbox cast throw
    /// InvalidCastException.
    /// </summary>
    private void OnCreatLadderDungeon(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];

        int rankPos = (int) _params[6];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        LadderArenaDungeon dungeon = new LadderArenaDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1,rankPos);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }
    /// <summary>
    /// Same six-entry layout and fixed level as OnCreatArena, building a TournamentDungeon.
    /// </summary>
    private void OnCreatTourment(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>)_params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>)_params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>)_params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>)_params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        TournamentDungeon dungeon = new TournamentDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }
    /// <summary>
    /// Indexes 0 to 5 follow the arena layout, _params[6] is the level id, and _params[7] maps card
    /// sId to recorded hp for the second side. The four card lists are copied first, so the null
    /// stripping and dead-card removal below change only these local copies, never the sender's
    /// lists.
    /// </summary>
    private void OnCreatGuildBattlePvp(object[] _params)
    {
        List<CardInfo> cardInfos = new List<CardInfo>((List<CardInfo>)_params[0]);
        List<CardInfo> cardInfos1 = new List<CardInfo>((List<CardInfo>)_params[1]);
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = new List<CardInfo>((List<CardInfo>)_params[3]);
        List<CardInfo> cardInfos4 = new List<CardInfo>((List<CardInfo>)_params[4]);
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        int levelID = (int)_params[6];
        Dictionary<long, core.TDMineInfo.tdCardInfo> hpInfos = (Dictionary<long, core.TDMineInfo.tdCardInfo>)_params[7];
        // Unlike the arena handlers, the level id comes from the message rather than being fixed.
        RefLevel refLevel = RefLevel.GetRefLevel(levelID);

        // The first pass drops null slots already present in the input, so the counts taken next
        // count actual cards only.
        cardInfos.RemoveAll(Predicate);
        cardInfos1.RemoveAll(Predicate);
        cardInfos2.RemoveAll(Predicate);
        cardInfos4.RemoveAll(Predicate);

        // These counts are taken before dead cards are dropped; cardCount0 and cardCount2 later
        // serve as the split points when the combined lists are divided again.
        int cardCount0 = cardInfos.Count;
        int cardCount1 = cardInfos1.Count;
        int cardCount2 = cardInfos2.Count;
        int cardCount3 = cardInfos4.Count;

        // The first side's teams are checked against GuildWarMgr.teamHpList, and the second side's
        // against the hp map from the message; dead cards become null in place.
        RemoveDeadCard(cardInfos, PluginSingleton<GuildWarMgr>.Instance.teamHpList);
        RemoveDeadCard(cardInfos1, PluginSingleton<GuildWarMgr>.Instance.teamHpList);
        RemoveDeadCard(cardInfos2, hpInfos);
        RemoveDeadCard(cardInfos4, hpInfos);

        // The second pass removes the nulls that RemoveDeadCard just wrote.
        cardInfos.RemoveAll(Predicate);
        cardInfos1.RemoveAll(Predicate);
        cardInfos2.RemoveAll(Predicate);
        cardInfos4.RemoveAll(Predicate);


        // Both first-side teams are joined in order, then split at index cardCount0: entries
        // before it go to pvp1MyCard and the rest to pvp2MyCard. When no card was dropped as dead,
        // this rebuilds the two original teams; for example, teams of 3 and 2 join into 5 entries
        // split at 3.
        List<CardInfo> myCard = new List<CardInfo>();
        myCard.AddRange(cardInfos);
        myCard.AddRange(cardInfos1);
        List<CardInfo> pvp1MyCard = new List<CardInfo>();
        List<CardInfo> pvp2MyCard = new List<CardInfo>();

        for (int i = 0; i < myCard.Count; i++)
        {
            if (i < cardCount0)
            {
                pvp1MyCard.Add(myCard[i]);
            }
            else
            {
                pvp2MyCard.Add(myCard[i]);
            }
        }

        // The second side is joined and split the same way, at cardCount2.
        List<CardInfo> enemyCard = new List<CardInfo>();
        enemyCard.AddRange(cardInfos2);
        enemyCard.AddRange(cardInfos4);
        List<CardInfo> pvp1EnemyCard = new List<CardInfo>();
        List<CardInfo> pvp2EnemyCard = new List<CardInfo>();

        for (int i = 0; i < enemyCard.Count; i++)
        {
            if (i < cardCount2)
            {
                pvp1EnemyCard.Add(enemyCard[i]);
            }
            else
            {
                pvp2EnemyCard.Add(enemyCard[i]);
            }
        }

        // The hp map is handed to the dungeon along with the re-split teams.
        GuildBattlePvpDungeon dungeon = new GuildBattlePvpDungeon(pvp1MyCard, pvp2MyCard, refGuildBuildingLevel0, pvp1EnemyCard, pvp2EnemyCard, refGuildBuildingLevel1,hpInfos);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    //阵亡的人死人不上了
    private void RemoveDeadCard(List<CardInfo> cardInfoList, Dictionary<long, core.TDMineInfo.tdCardInfo> hpInfoList)
    {
        // Writes null into dead slots instead of removing them, so indices stay stable while the
        // loop runs; callers strip the nulls afterwards with RemoveAll(Predicate).
        for (int i = 0; i < cardInfoList.Count; i++)
        {
            CardInfo temp = cardInfoList[i];
            if (temp == null)
            {
                continue;
            }


            core.TDMineInfo.tdCardInfo hpInfo = null;
            // TryGetValue leaves hpInfo null when the sId is missing, so a card with no hp entry
            // keeps its slot.
            hpInfoList.TryGetValue(temp.sId, out hpInfo);

            if (hpInfo == null)
            {
                continue;
            }

            // Only a curHp of exactly 0 counts as dead; any other value leaves the card in the
            // list.
            if (hpInfo.curHp == 0)
            {
                cardInfoList[i] = null;
            }

        }
    }

    /// <summary>
    /// Same layout and fixed level as OnCreatArena; the local is named refLevel2 but holds that
    /// same level.
    /// </summary>
    private void OnCreatFriendArena(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel2 = RefLevel.GetRefLevel(100000);
        FriendArenaDungeon dungeon = new FriendArenaDungeon(cardInfos, cardInfos1,
            refGuildBuildingLevel0, cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel2.LevelID, refLevel2.StaticPos, refLevel2.BirthPos);
        dungeon.InitExtraSkill(refLevel2);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel2.SceneName, false);
    }

    /// <summary>
    /// Expects three boxed ints: the boss level ref id, then hp and card type, which go straight to
    /// BossDungeon. Position and scene data come from RefBossLevel rather than RefLevel, and no
    /// InitExtraSkill call is made.
    /// </summary>
    private void OnCreatBoss(object[] _params)
    {
        int refID = (int) _params[0];
        int hp = (int) _params[1];
        int cardType = (int) _params[2];
        RefBossLevel refBossLevel = RefBossLevel.GetRefBossLevel(refID);
        BossDungeon dungeon = new BossDungeon(hp, cardType);

        dungeon.Init(refBossLevel.ID, refBossLevel.StaticPos, refBossLevel.BirthPos);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refBossLevel.SceneName, false);
    }

    /// <summary>
    /// _params[1] must be a boxed float; a boxed double or int makes the unbox cast throw
    /// InvalidCastException.
    /// </summary>
    private void OnCreatWorldBoss(object[] _params)
    {
        int refID = (int) _params[0];
        float bossHpPercentage = (float) _params[1];
        RefWorldBoss refWorldBoss = RefWorldBoss.GetWorldBoss(refID);
        WorldBossDungeon dungeon = new WorldBossDungeon(bossHpPercentage);
        dungeon.Init(refWorldBoss.ID, refWorldBoss.StaticPos, refWorldBoss.BirthPos);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        // CombatMgr receives the boss id from the world-boss table and a boss level read from
        // WorldBossMgr.worldBossInfo.bossGrade, which falls back to 1 when no world-boss info is
        // loaded.
        Singleton<CombatMgr>.Instance.bossRefID = refWorldBoss.BOSSID;
        Singleton<CombatMgr>.Instance.bossLevel = Singleton<WorldBossMgr>.Instance.worldBossInfo == null? 1: Singleton<WorldBossMgr>.Instance.worldBossInfo.bossGrade;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refWorldBoss.SceneName, false);
    }

    /// <summary>
    /// _params[0] is the level id and _params[1] a boxed int converted to TrialLevelType, which
    /// picks the dungeon kind.
    /// </summary>
    private void OnCreatTrail(object[] _params)
    {
        int refID = (int) _params[0];
        TrialLevelType trialLevelType = (TrialLevelType)(int) _params[1];
        RefLevel refLevel = RefLevel.GetRefLevel(refID);
        TrailExpDungeon trailExpDungeon;

        // Only hefei_level_exp yields a TrailExpDungeon; every other value produces a
        // TrailGoldDungeon, which the variable's type shows is a TrailExpDungeon subtype.
        if (trialLevelType == TrialLevelType.hefei_level_exp)
        {
            trailExpDungeon = new TrailExpDungeon();
        }
        else
        {
            trailExpDungeon = new TrailGoldDungeon();
        }

        trailExpDungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        trailExpDungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = trailExpDungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// The only parameter is the level id; the level's BossID is stored in CombatMgr before the
    /// dungeon is built.
    /// </summary>
    private void OnCreatGuildBattlePve(object[] _params)
    {
        int _battleID = (int) _params[0];
        RefLevel refLevel = RefLevel.GetRefLevel(_battleID);
        Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
        GuildBattlePveDungeon guildBattlePveDungeon = new GuildBattlePveDungeon();
        guildBattlePveDungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        guildBattlePveDungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = guildBattlePveDungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Same flow as OnCreatGuildBattlePve, building a GuildFinalPveOne.
    /// </summary>
    private void OnCreatGuildFinalPveOne(object[] _params)
    {
        int _battleID = (int)_params[0];
        RefLevel refLevel = RefLevel.GetRefLevel(_battleID);
        Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
        GuildFinalPveOne guildBattlePveDungeon = new GuildFinalPveOne();
        guildBattlePveDungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        guildBattlePveDungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = guildBattlePveDungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Same flow as OnCreatGuildBattlePve, building a GuildFinalPveMore.
    /// </summary>
    private void OnCreatGuildFinalPveMore(object[] _params)
    {
        int _battleID = (int)_params[0];
        RefLevel refLevel = RefLevel.GetRefLevel(_battleID);
        Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
        GuildFinalPveMore guildBattlePveDungeon = new GuildFinalPveMore();
        guildBattlePveDungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        guildBattlePveDungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = guildBattlePveDungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// _params[0] is an id whose table depends on _params[1]: for TowerEntranceType.Normal it
    /// indexes RefEndlessLevel, otherwise RefLevelTower.
    /// </summary>
    private void OnCreatEndless(object[] _params)
    {
        int refLevelID = (int) _params[0];
        TowerEntranceType type = (TowerEntranceType)(int) _params[1];
        if (type == TowerEntranceType.Normal)
        {
            RefEndlessLevel refEndlessLevel = RefEndlessLevel.Get(refLevelID);

            // An unknown id returns without setting nextDungeon or requesting any stage load.
            if (refEndlessLevel == null)
            {
                return;
            }

            RefLevel refLevel = RefLevel.GetRefLevel(refEndlessLevel.LevelID);
            EndlessDungeon dungeon;
            // The endless type, derived from the entry's ID and Group, selects the dungeon
            // subclass; any type not listed falls to CombinationDungeon.
            EndlessType _endlessType = RefEndlessLevel.GetEndlessType(refEndlessLevel.ID, refEndlessLevel.Group);
            switch (_endlessType)
            {
                case EndlessType.EndlessType_Cruse:
                    dungeon = new CurseDungeon();
                    break;
                case EndlessType.EndlessType_Fierce:
                    dungeon = new HuntDungeon();
                    break;
                case EndlessType.EndlessType_Gender:
                    dungeon = new GenderDungeon();
                    break;
                case EndlessType.EndlessType_Protect:
                    dungeon = new ProtectDungeon();
                    break;
                default:
                    dungeon = new CombinationDungeon();
                    break;
            }

            dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
            dungeon.InitExtraSkill(refLevel);
            // The entry's condition id list is applied after Init and InitExtraSkill, tagged with
            // the Normal entrance type.
            dungeon.SetCondition(refEndlessLevel.ConditionIDList, TowerEntranceType.Normal);
            Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
            Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
            // bossLevel changes only when the level has a nonzero BossID and its card data is
            // found; otherwise CombatMgr keeps the boss level it already held.
            if (refLevel.BossID != 0)
            {
                RefCard refCard = RefCard.GetCardData(Singleton<CombatMgr>.Instance.bossRefID);
                if (refCard != null)
                {
                    Singleton<CombatMgr>.Instance.bossLevel = refCard.CardLevel;
                }
            }

            // Both endless flags come from the endless entry and are set before the stage load is
            // requested.
            Singleton<CombatMgr>.Instance.isEndlessBoss = refEndlessLevel.IsBoss;
            Singleton<CombatMgr>.Instance.isEndLessSingular =
                RefEndlessLevel.GetIsSingular(refEndlessLevel.ID, refEndlessLevel.Group);
            Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
        }
        else if (VersionMgr.Instance.enActivityTowerBossImmunity)
        {
            // This path runs only when VersionMgr.enActivityTowerBossImmunity is true; with the
            // flag off, a non-Normal request does nothing at all.
            RefLevelTower refLevelTower = RefLevelTower.Get(refLevelID);

            if (refLevelTower == null)
            {
                return;
            }

            RefLevel refLevel = RefLevel.GetRefLevel(refLevelTower.LevelID);
            EndlessDungeon dungeon;
            EndlessType _endlessType = RefLevelTower.GetEndlessType(refLevelTower.ID, refLevelTower.Group);
            // This path always builds a CombinationDungeon, whatever endless type was computed,
            // and tags its conditions with the activity-tower entrance type.
            dungeon = new CombinationDungeon();
            dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
            dungeon.InitExtraSkill(refLevel);
            dungeon.SetCondition(refLevelTower.ConditionIDList, TowerEntranceType.TowerEntranceType_ActivityTower);
            Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
            // Unlike the Normal path, bossLevel is not touched here, so CombatMgr keeps its
            // previous value.
            Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
            Singleton<CombatMgr>.Instance.isEndlessBoss = refLevelTower.IsBoss;
            Singleton<CombatMgr>.Instance.isEndLessSingular =
                RefLevelTower.GetIsSingular(refLevelTower.ID, refLevelTower.Group);
            Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
        }
    }

    /// <summary>
    /// Reports a statistics record before the level lookup, so it is sent even when the lookup
    /// below fails. The record joins a fixed leading field, the account user id, the selected
    /// server and the server name with semicolons.
    /// </summary>
    private void OnCreatTeach(object[] _params)
    {
        string combat = string.Format("16;{0};{1};{2}", Singleton<Account_ThirdPlatform>.Instance.UserID,
            Singleton<LoginMgr>.Instance.selectServer, Singleton<LoginMgr>.Instance.serverName);
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(combat);

        // _params[0] is the level id and _params[1] an index handed to TeachDungeon.
        int levelID = (int)_params[0];
        int index = (int)_params[1];
        RefLevel refLevel = RefLevel.GetRefLevel(levelID);
        // A missing level ends the handler quietly, with nothing stored in DungeonMgr and no stage
        // load.
        if (refLevel == null)
        {
            return;
        }
        TeachDungeon dungeon = new TeachDungeon(index);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Same layout and fixed level as OnCreatArena, building a ManualArenaDungeon.
    /// </summary>
    private void OnCreatManualArena(object[] _params)
    {
        List<CardInfo> cardInfos = (List<CardInfo>) _params[0];
        List<CardInfo> cardInfos1 = (List<CardInfo>) _params[1];
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> cardInfos2 = (List<CardInfo>) _params[3];
        List<CardInfo> cardInfos4 = (List<CardInfo>) _params[4];
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[5];
        RefLevel refLevel = RefLevel.GetRefLevel(100000);
        ManualArenaDungeon dungeon = new ManualArenaDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            cardInfos2, cardInfos4, refGuildBuildingLevel1);

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Like OnCreatDungeon, it takes an already resolved RefLevel as its only parameter.
    /// </summary>
    private void OnCreatElement(object[] _params)
    {
        RefLevel refLevel = (RefLevel)_params[0];
        ElementDungeon dungeon = new ElementDungeon();

        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// _params[0] is the level id, _params[1] a flag choosing the battle type, and _params[2] the
    /// list of mob infos whose groups decide the spawn point.
    /// </summary>
    private void OnCreatGuildDungeon(object[] _params)
    {
        int num = (int) _params[0];
        bool flag = (bool) _params[1];
        List<GuildLevelMobInfo> list = (List<GuildLevelMobInfo>) _params[2];
        RefLevel refLevel = RefLevel.GetRefLevel(num);
        // true selects BattleType_GuildFarewellDungeon; false selects BattleType_NormalDungeon.
        BattleType battleType = !flag ? BattleType.BattleType_NormalDungeon : BattleType.BattleType_GuildFarewellDungeon;
        // BirthPos may hold several spawn positions separated by ';'; a single entry is used as it
        // is.
        string[] array = refLevel.BirthPos.Split(new char[]
        {
            ';'
        });
        string newPos = string.Empty;
        if (array.Length == 1)
        {
            newPos = array[0];
        }
        else
        {
            // The minimum starts at 100, so with no living mob it stays at 100, and the range
            // check below then falls back to the first position.
            int min = 100;
            for (int i = 0; i < list.Count; i++)
            {
                GuildLevelMobInfo guildLevelMobInfo = list[i];
                if (guildLevelMobInfo == null)
                {
                    continue;
                }

                // Only mobs with curHp other than 0 count, and the lowest group among them picks
                // the spawn point.
                if (guildLevelMobInfo.curHp != 0)
                {

                    min = Mathf.Min(guildLevelMobInfo.refreshData.Group, min);
                }

            }
            // Clamps a group of 0 or below to 1, so the index min - 1 is never negative.
            min = Mathf.Max(min, 1);

            // Groups map to positions counting from 1. Example: BirthPos "a;b;c" with living mobs
            // in groups 2 and 3 gives min 2 and position "b". With no living mob, min stays 100,
            // which is out of range, so "a" is used.
            newPos = min - 1 < array.Length ? array[min - 1] : array[0];
        }

        Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
        GuildDungeon dungeon = new GuildDungeon(battleType, list);
        // The chosen position replaces refLevel.BirthPos in Init, and the mob list is handed to
        // the dungeon.
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, newPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// _params[0] is the mine definition and _params[1] an array of team data whose first three
    /// entries supply recorded battles, so the array must hold at least three elements.
    /// </summary>
    private void OnCreatTDDefense(object[] _params)
    {
        RefTDMine _mine = (RefTDMine)_params[0];
        CardTeamData[] _cardTeamDatas = (CardTeamData[])_params[1];

        // A null mine logs an error and returns before any manager state is changed.
        if (_mine == null)
        {
            Debug.LogError("矿洞信息为空，无法正常开始");
            return;
        }

        // The mine id is recorded in GuildTDMgr before the stage load is requested.
        PluginSingleton<GuildTDMgr>.Instance.lastRefMineId = _mine.ID;

        // The level comes from the mine's Level field, not from the message.
        RefLevel refLevel = RefLevel.GetRefLevel(_mine.Level);

        DefenseTDDungeon dungeon = new DefenseTDDungeon(_mine.Gate, _cardTeamDatas[0].recordBattle, _cardTeamDatas[1].recordBattle, _cardTeamDatas[2].recordBattle, _mine.ID);
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;

        // The combat window is opened before the stage load is requested.
        WindowManager.Instance.OpenAndRecordAllOpen<TDCombatWindow>();
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Indexes 0 to 2 are the first side's two card lists and building level. Indexes 3 to 5 are
    /// three defending teams, index 6 the defenders' building level, and index 7 a map from card
    /// sId to defender hp. All five lists are copied, so the filtering below leaves the sender's
    /// lists unchanged.
    /// </summary>
    private void OnCreatTDAttack(object[] _params)
    {
        List<CardInfo> cardInfos = new List<CardInfo>((List<CardInfo>)_params[0]);
        List<CardInfo> cardInfos1 = new List<CardInfo>((List<CardInfo>)_params[1]);
        RefGuildBuildingLevel refGuildBuildingLevel0 = (RefGuildBuildingLevel)_params[2];
        List<CardInfo> _cardInfos2 = new List<CardInfo>((List<CardInfo>)_params[3]);
        List<CardInfo> _cardInfos4 = new List<CardInfo>((List<CardInfo>)_params[4]);
        List<CardInfo> _cardInfos6 = new List<CardInfo>((List<CardInfo>)_params[5]);
        RefGuildBuildingLevel refGuildBuildingLevel1 = (RefGuildBuildingLevel)_params[6];
        Dictionary<long, TDDfenceHp> _hpInfos = (Dictionary<long, TDDfenceHp>)_params[7];
        // Uses the fixed RefLevel id 70011 whatever the mine.
        RefLevel refLevel = RefLevel.GetRefLevel(70011);

        // The three loops null out defenders whose hp entry exists with curHp 0, the same rule as
        // RemoveDeadCard but against the TDDfenceHp map; defenders with no entry stay.
        for (int i = 0; i < _cardInfos2.Count; i++)
        {
            CardInfo temp = _cardInfos2[i];
            if (temp == null)
            {
                continue;
            }


            TDDfenceHp hpInfo = null;
            _hpInfos.TryGetValue(temp.sId, out hpInfo);

            if (hpInfo == null)
            {
                continue;
            }

            if (hpInfo == null || hpInfo.curHp == 0)
            {
                _cardInfos2[i] = null;
            }

        }

        for (int i = 0; i < _cardInfos4.Count; i++)
        {
            CardInfo temp = _cardInfos4[i];
            if (temp == null)
            {
                continue;
            }


            TDDfenceHp hpInfo = null;
            _hpInfos.TryGetValue(temp.sId, out hpInfo);

            if (hpInfo == null)
            {
                continue;
            }

            if (hpInfo == null || hpInfo.curHp == 0)
            {
                _cardInfos4[i] = null;
            }

        }

        for (int i = 0; i < _cardInfos6.Count; i++)
        {
            CardInfo temp = _cardInfos6[i];
            if (temp == null)
            {
                continue;
            }


            TDDfenceHp hpInfo = null;
            _hpInfos.TryGetValue(temp.sId, out hpInfo);

            if (hpInfo == null)
            {
                continue;
            }

            if (hpInfo.curHp == 0)
            {
                _cardInfos6[i] = null;
            }

        }


        // Nulls, whether marked dead or already in the input, are removed only after all three
        // loops, so indices stay stable while marking.
        _cardInfos2.RemoveAll(Predicate);
        _cardInfos4.RemoveAll(Predicate);
        _cardInfos6.RemoveAll(Predicate);
        // The spawn position follows the first defending team that still has a card: team one
        // gives pos_100, otherwise team two gives pos_200, otherwise team three gives pos_300. For
        // example, if team one is wiped out and team two has two survivors, pos_200 is used.
        string pos = "pos_100";
        if (_cardInfos2.Count > 0)
        {
            pos = "pos_100";
        }
        else if (_cardInfos4.Count > 0)
        {
            pos = "pos_200";
        }
        else if (_cardInfos6.Count > 0)
        {
            pos = "pos_300";
        }
        else
        {
            // With all three teams empty, MineCannotFight is shown and the handler returns,
            // leaving nextDungeon as it was and loading nothing.
            GameMessage.ShowMessage("MineCannotFight");
            return;
        }

        // The dungeon receives the filtered defending teams and the first side's copied lists,
        // which are not filtered.
        AttackTDDungeon dungeon = new AttackTDDungeon(cardInfos, cardInfos1, refGuildBuildingLevel0,
            _cardInfos2, _cardInfos4, _cardInfos6, refGuildBuildingLevel1, _hpInfos);
        // The chosen position replaces the level's birth position.
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, pos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);
    }

    /// <summary>
    /// Match function passed to List.RemoveAll to strip null slots, including those written for
    /// dead cards.
    /// </summary>
    protected bool Predicate(CardInfo _card)
    {
        return _card == null;
    }

    /// <summary>
    /// _params[0] is the level id, _params[1] the mob infos, and _params[2] and _params[3] boxed
    /// ints for task progress and task type, all passed to SearchDungeon; the level's boss id goes
    /// to CombatMgr first.
    /// </summary>
    private void OnCreatSearch(object[] _params)
    {
        int refId = (int)_params[0];
        List<GuildLevelMobInfo> infos = (List<GuildLevelMobInfo>)_params[1];
        int taskProcess = (int)_params[2];
        int taskType = (int)_params[3];
        RefLevel refLevel = RefLevel.GetRefLevel(refId);
        Singleton<CombatMgr>.Instance.bossRefID = refLevel.BossID;
        SearchDungeon dungeon = new SearchDungeon(infos, taskProcess, taskType);
        dungeon.Init(refLevel.LevelID, refLevel.StaticPos, refLevel.BirthPos);
        dungeon.InitExtraSkill(refLevel);
        Singleton<DungeonMgr>.Instance.nextDungeon = dungeon;
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Combat, refLevel.SceneName, false);

    }

    /// <summary>
    /// The callback in _params[0], if any, is not run now; it is stored in CityStage.OnStartCity
    /// for when the city stage starts.
    /// </summary>
    private void OnReturnCity(object[] _params)
    {
        // With a friend's mercenary selected, the stored action is wrapped: it runs the caller's
        // callback, if one was given and is not null, and then offers to add that friend.
        if (PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo != null)
        {
            CityStage.OnStartCity = new Action(() =>
            {
                // The lambda captures _params, so its contents are read when the city starts, not
                // when the message arrives.
                if (_params.Length > 0)
                {
                    Action cityCallback = (Action)_params[0];
                    if (cityCallback != null)
                    {
                        cityCallback();
                    }
                }

                ShowAddFriendTip();
            });
        }
        else
        {
            // Without a selected mercenary, the caller's callback is stored directly; with no
            // parameter, OnStartCity keeps whatever it held before.
            if (_params.Length > 0)
            {
                CityStage.OnStartCity = (Action)_params[0];
            }
        }

        // The main city scene name is fixed here rather than read from level data.
        Singleton<StageMgr>.Instance.LoadStage(GameStage.MainCity, "TileSet097_Prefab00", false);
    }

    /// <summary>
    /// Stores the optional callback for the guild stage start, then loads the guild scene; without
    /// a parameter, GuildStage.OnStartGuild keeps its previous value.
    /// </summary>
    private void OnReturnGuild(object[] _params)
    {
        if (_params.Length > 0)
        {
            GuildStage.OnStartGuild = (Action) _params[0];
        }

        Singleton<StageMgr>.Instance.LoadStage(GameStage.Guild, "TileSet098_Prefab00", false);
    }

    //系统发出添加好友的邀请
    private void ShowAddFriendTip()
    {

        // Checked again because this runs from the deferred city-start action, when the selection
        // may already have been cleared.
        if (PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo == null)
        {
            return;
        }

        // An existing friend gets no prompt, and in that case selectHireInfo is not cleared here.
        if (PluginSingleton<FriendMgr>.Instance.IsFriend(PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo.cid))
        {
            return;
        }

        // The prompt text is the AddFriendCard language string formatted with the friend's name
        // and level.
        string text = string.Format(GameMessage.GetLang("AddFriendCard"),PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo.friendName,PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo.level);

        // The first callback only clears the selection; the second sends an add-friend request
        // with the friend's name, read before it is cleared, and then clears it. Either way
        // selectHireInfo ends null.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(text, GameMessage.GetLang("FriendLeader_ApplyFriend_Cancel"), GameMessage.GetLang("FriendLeader_ApplyFriend_Sure"), delegate
        {
            PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo = null;
        }, delegate
        {
            PluginSingleton<FriendMgr>.Instance.Send_RequestAddFriend(PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo.friendName);
            PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo = null;
        }, false);
    }

}
