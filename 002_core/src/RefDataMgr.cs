/*
 * Fills each listed Ref class's static dictionary from text assets, in two stages. InitBasic loads
 * a small set of tables once, guarded by basicInited. Init is an iterator that first runs
 * InitBasic, then loads the remaining tables in batches separated by yield return null, and
 * finally sets inited. Load is the single path for every table: it reads the asset and skips the
 * table when the asset is missing or empty. Otherwise it clears the target dictionary and hands
 * the text to D2TableMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the reference tables. Each table is the text asset Data/<class name> (read with
/// Resources.Load, see D2TableMgr for the format); each row becomes one Ref object in the
/// static dictionary of its class, under the column that GetFirstKeyName names. InitBasic loads
/// what the start needs before the UI (language, icons, settings); Init loads the rest. A table
/// with no data file stays empty.
/// </summary>
public class RefDataMgr
{
    /// <summary>
    /// Prefixed to the table name to form the Resources path, so "RefCard" becomes "Data/RefCard".
    /// </summary>
    public const string DataPath = "Data/";
    /// <summary>
    /// Set only at the end of InitBasic, so later calls return at once, including the call inside
    /// Init.
    /// </summary>
    public bool basicInited = false;
    /// <summary>
    /// Becomes true only after the last table of Init has loaded, so the caller must step the
    /// iterator that far.
    /// </summary>
    public bool inited = false;

    public void InitBasic()
    {
        // Without this guard a second call would load all ten basic tables again.
        if (basicInited)
            return;
        // Each Load call passes the table's class name and that class's static dictionary; the
        // dictionary's field name varies from class to class.
        Load("RefClientVersion", RefClientVersion.clientVersion);
        Load("RefDownloadTip", RefDownloadTip.downloadTip);
        Load("RefFactor", RefFactor.factor);
        Load("RefGeneral", RefGeneral.general);
        Load("RefIcon", RefIcon.icon);
        // Language rows load here, ahead of the later tables whose Name and Description keys are
        // resolved through RefLanguage.GetLang.
        Load("RefLanguage", RefLanguage.language);
        Load("RefMusic", RefMusic.music);
        Load("RefPlatformZone", RefPlatformZone.platformZone);
        Load("RefRandomLoadingTips", RefRandomLoadingTips.randomLoadingTips);
        Load("RefVersionFeatures", RefVersionFeatures.versionFeatures);
        basicInited = true;
    }

    /// <summary>
    /// As an iterator, its body does not run until the enumerator is advanced, for example as a
    /// Unity coroutine. Each resume runs up to the next yield return null, so the seven yields
    /// split the work into batches, one batch per resume.
    /// </summary>
    public IEnumerator Init()
    {
        // Lets Init be used on its own: the basic tables load here unless InitBasic has already
        // run.
        InitBasic();
        // Each Load here reads only its own asset. RefBossLevel.BossLevelName, for instance, reads
        // RefCard only when it is called, so loading RefBossLevel before RefCard does no harm.
        Load("RefAchievement", RefAchievement.achievement);
        Load("RefActNotice", RefActNotice.actNotice);
        Load("RefActivity", RefActivity.activity);
        Load("RefAnimationEventStats", RefAnimationEventStats.animationEventStats);
        Load("RefAnnouncement", RefAnnouncement.announcement);
        Load("RefAppStoreId", RefAppStoreId.appStoreId);
        Load("RefArenaRankingPrize", RefArenaRankingPrize.arenaRankingPrize);
        Load("RefArenaScoreGrade", RefArenaScoreGrade.arenascoregrade);
        Load("RefBorder", RefBorder.borderMap);
        Load("RefBossAI", RefBossAI.bossAI);
        Load("RefBossLevel", RefBossLevel.bossLevel);
        Load("RefBreakSkill", RefBreakSkill.breakSkill);
        Load("RefBuffInfo", RefBuffInfo.buffInfo);
        Load("RefCampSkill", RefCampSkill.campSkill);
        Load("RefCard", RefCard.card);
        Load("RefCardBreak", RefCardBreak.cardBreaks);
        Load("RefCardBreakCondition", RefCardBreakCondition.cardBreakConditions);
        Load("RefCardBreakPreview", RefCardBreakPreview.cardBreakPreviews);
        Load("RefCardChip", RefCardChip.cardChip);
        Load("RefCardExp", RefCardExp.cardexp);
        // Ends the first batch of twenty tables; the next batch runs on the following resume.
        yield return null;
        Load("RefCardFate", RefCardFate.cardFate);
        Load("RefCardRune", RefCardRune.cardrune);
        Load("RefCardrebirthfactor", RefCardrebirthfactor.cardRebirthFactor);
        Load("RefCheerCondition", RefCheerCondition.cheerCondition);
        Load("RefCheerStarBuff", RefCheerStarBuff.cheerStarBuff);
        Load("RefChip", RefChip.chip);
        Load("RefCompositeitem", RefCompositeitem.compositeitems);
        Load("RefCrystalPrice", RefCrystalPrice.crystalPrice);
        Load("RefDecomposition", RefDecomposition.decomposition);
        Load("RefDialogue", RefDialogue.dialogue);
        Load("RefElementDiff", RefElementDiff.elementDiff);
        Load("RefElementLevel", RefElementLevel.elementLevels);
        Load("RefElementRestrain", RefElementRestrain.elementRestrain);
        Load("RefEnchantCost", RefEnchantCost.enchantCost);
        Load("RefEnchantInfo", RefEnchantInfo.enchantInfo);
        Load("RefEnchantValue", RefEnchantValue.enchantValue);
        Load("RefEndlessLevel", RefEndlessLevel.endlessLevels);
        Load("RefEndlessPrize", RefEndlessPrize.endlessPrizes);
        Load("RefEndlessStarSkill", RefEndlessStarSkill.endlessStarSkill);
        Load("RefEntertainCodePrize", RefEntertainCodePrize.entertainCodePrize);
        // Ends the second batch, also twenty tables.
        yield return null;
        Load("RefEntertainCodeURL", RefEntertainCodeURL.entertainCodeURL);
        Load("RefEquipChip", RefEquipChip.equipChip);
        Load("RefEquipInfo", RefEquipInfo.equipInfo);
        Load("RefEquipRefine", RefEquipRefine.equipRefine);
        Load("RefEquipSuit", RefEquipSuit.equipSuit);
        Load("RefEquipUp", RefEquipUp.equipUp);
        Load("RefEquipWashConditions", RefEquipWashConditions.equipWashConditions);
        Load("RefEquipWashCost", RefEquipWashCost.eqwashcost);
        Load("RefEquipWashUpLimit", RefEquipWashUpLimit.equipWashUpLimit);
        Load("RefFaceBookReward", RefFaceBookReward.faceBookReward);
        Load("RefGem", RefGem.gem);
        Load("RefGoodsInfo", RefGoodsInfo.goodsInfo);
        Load("RefGuardian", RefGuardian.guardian);
        Load("RefGuardianLevel", RefGuardianLevel.guardianLevelMap);
        Load("RefGuardianTrainingCrit", RefGuardianTrainingCrit.trainExpMap);
        Load("RefGuardianchip", RefGuardianchip.guardianchip);
        Load("RefGuardiangrowup", RefGuardiangrowup.guardiangrowup);
        Load("RefGuardiantame", RefGuardiantame.guardiantame);
        Load("RefGuide", RefGuide.guide);
        Load("RefGuildBuildingLevel", RefGuildBuildingLevel.guildBuildingLevel);
        // Ends the third batch of twenty tables.
        yield return null;
        Load("RefGuildDungeon", RefGuildDungeon.guildDungeon);
        Load("RefGuildDungeonLevel", RefGuildDungeonLevel.guildDungeonLevel);
        Load("RefGuildFinalGuildPrize", RefGuildFinalGuildPrize.guildPrizeMap);
        Load("RefGuildFinalSinglePrize", RefGuildFinalSinglePrize.singlePrizeMap);
        Load("RefGuildJobInfo", RefGuildJobInfo.guildJobInfo);
        Load("RefGuildLevel", RefGuildLevel.guildLevel);
        Load("RefGuildSingleRankPrize", RefGuildSingleRankPrize.guildSingleRankPrize);
        Load("RefGuildStrongHold", RefGuildStrongHold.strongHold);
        Load("RefGuildStrongHoldQuality", RefGuildStrongHoldQuality.strongHoldQuality);
        Load("RefGuildWarRankPrize", RefGuildWarRankPrize.guildWarRankPrize);
        Load("RefHelpSystem", RefHelpSystem.helpsystem);
        Load("RefHonourArenaRankingPrize", RefHonourArenaRankingPrize.honourArenaRankingPrize);
        Load("RefInvest", RefInvest.invest);
        Load("RefInvestmentreward", RefInvestmentreward.investmentreward);
        Load("RefItem", RefItem.item);
        Load("RefLadderGrade", RefLadderGrade.ladderGrade);
        Load("RefLadderSeasonPrize", RefLadderSeasonPrize.seasonPrizeMap);
        Load("RefLevel", RefLevel.level);
        Load("RefLevelCondition", RefLevelCondition.levelCondition);
        Load("RefLevelTower", RefLevelTower.towerLevels);
        Load("RefMail", RefMail.mail);
        Load("RefModel", RefModel.model);
        Load("RefMonsterDrop", RefMonsterDrop.monsterDrop);
        // Ends the fourth batch, of twenty-three tables.
        yield return null;
        Load("RefNotification", RefNotification.notification);
        Load("RefNpcGuide", RefNpcGuide.npcGuide);
        Load("RefOnlineAward", RefOnlineAward.onlineAward);
        Load("RefPlayerAdditionBuff", RefPlayerAdditionBuff.playerAdditionBuff);
        Load("RefProduce", RefProduce.produce);
        Load("RefPuzzleBoxScore", RefPuzzleBoxScore.puzzleBoxScore);
        Load("RefPuzzlerankingprize", RefPuzzlerankingprize.puzzlerankingprize);
        Load("RefQualityUpInfo", RefQualityUpInfo.qualityUpInfo);
        Load("RefRandomCard", RefRandomCard.randomCard);
        Load("RefRandomCount", RefRandomCount.randomCount);
        Load("RefRankSystem", RefRankSystem.rankSystemMap);
        Load("RefRefreshMob", RefRefreshMob.refreshMob);
        Load("RefReward", RefReward.reward);
        Load("RefRichRiskBuff", RefRichRiskBuff.richRiskBuff);
        Load("RefRichRiskChapter", RefRichRiskChapter.richRiskChapter);
        Load("RefRichRiskEvent", RefRichRiskEvent.richRiskEvent);
        Load("RefRichRiskReward", RefRichRiskReward.richRiskReward);
        Load("RefRoleName", RefRoleName.roleName);
        Load("RefRune", RefRune.rune);
        Load("RefSacrificeInfo", RefSacrificeInfo.sacrificeInfo);
        // Ends the fifth batch of twenty tables.
        yield return null;
        Load("RefScene", RefScene.scene);
        Load("RefSearchLevel", RefSearchLevel.searchLevel);
        Load("RefSearchLevelReward", RefSearchLevelReward.searchLevelReward);
        Load("RefSevenDayLimitedPack", RefSevenDayLimitedPack.sevenDayLimitedPack);
        Load("RefSignInInfo", RefSignInInfo.signInInfo);
        Load("RefSignet", RefSignet.signets);
        Load("RefSkillEffect", RefSkillEffect.skillEffect);
        Load("RefSkillInfo", RefSkillInfo.skillInfo);
        Load("RefStageInfo", RefStageInfo.stageInfo);
        Load("RefStarLangExtraAttr", RefStarLangExtraAttr.starLangExtraAttrs);
        Load("RefStarLangUpgrade", RefStarLangUpgrade.starLangUpgrades);
        Load("RefStarLvlUpInfo", RefStarLvlUpInfo.starLvUpInfo);
        Load("RefStorylineData", RefStorylineData.storyline);
        Load("RefSuitAttribute", RefSuitAttribute.suitAttribute);
        Load("RefTDMine", RefTDMine.tDMine);
        Load("RefTask", RefTask.task);
        Load("RefTJArenaGift", RefTJArenaGift.tJArenaGift);
        Load("RefTJArenaGrade", RefTJArenaGrade.tJArenaGrade);
        Load("RefTeach", RefTeach.teach);
        Load("RefTeamexp", RefTeamexp.teamexp);
        Load("RefTreasureCount", RefTreasureCount.treasureCount);
        // Ends the sixth batch, of twenty-one tables.
        yield return null;
        Load("RefTreasureHunt", RefTreasureHunt.treasurehunt);
        Load("RefTrial", RefTrial.trial);
        Load("RefTrialScoreRankPrize", RefTrialScoreRankPrize.trialScoreRankPrize);
        Load("RefTrialStarAddition", RefTrialStarAddition.trialStarAddition);
        Load("RefUniformItem", RefUniformItem.uniformItem);
        Load("RefUnlockFunction", RefUnlockFunction.unlockFunction);
        Load("RefVIP", RefVIP.vip);
        Load("RefVipAward", RefVipAward.vipAward);
        Load("RefWorldBoss", RefWorldBoss.worldBoss);
        Load("RefWorldBossDamageReward", RefWorldBossDamageReward.worldBossDamageReward);
        Load("RefWorldChannel", RefWorldChannel.refWorldChannel);
        Load("RefWorshipCost", RefWorshipCost.worshipCost);
        Load("RefWriteCommentUrlList", RefWriteCommentUrlList.writeCommentUrlList);
        // Set before the final yield, so inited is already true when the caller's last resume
        // returns. The last batch holds thirteen tables.
        inited = true;
        yield return null;
    }

    /// <summary>
    /// Fills _dict from Data/<_name>, replacing what it held.
    /// </summary>
    public static void Load<K, T>(string _name, Dictionary<K, T> _dict) where T : RefBase, new()
    {
        // Resources.Load returns null when no asset exists at the path.
        TextAsset asset = Resources.Load<TextAsset>(DataPath + _name);
        // For a missing or empty asset the method logs and returns before Clear. The dictionary
        // keeps whatever it held, which is nothing on the first load.
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            Debug.Log("RefDataMgr: no data for " + _name);
            return;
        }
        // Clearing first means a reload drops rows that are absent from the new text instead of
        // mixing old and new rows.
        _dict.Clear();
        // LoadTableByText parses the text, receiving the table name with it. LoadByTable then
        // turns each parsed row into a T stored in _dict.
        D2TableMgr.LoadByTable(_dict, D2TableMgr.LoadTableByText(_name, asset.text));
    }
}
