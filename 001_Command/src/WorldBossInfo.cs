/*
 * Client copy of the current world boss. SetData takes a server record, turns its second-based
 * timestamps into DateTime, looks up the boss and card tables by id, and uses defaults when the
 * record is null. ServerTime then estimates the server clock from the offset measured at the last
 * non-null SetData.
 */
using System;

public class WorldBossInfo
{
    public DateTime reviveTime;
    public DateTime beginTime;
    public DateTime closeTime;
    public bool isBossDead;
    public long bossHp;
    public int bossGrade;
    public int elementType;
    public string bossKiller;

    public int weeklyHeroRefId;
    public int weeklyHeroDamageMultiple;
    public int dailyHeroRefId_1;
    public int dailyHeroRefId_2;
    public int dailyHeroRefId_3;
    public int dailyHeroDamageMultiple_1;
    public int dailyHeroDamageMultiple_2;
    public int dailyHeroDamageMultiple_3;
    public int liveDays;

    public RefWorldBoss worldBossData;
    public RefCard cardData;

    /// <summary>
    /// -1 means no boss is loaded; WorldBossMgr drops status updates while this holds -1.
    /// </summary>
    public int refId = -1;
    /// <summary>
    /// Whole seconds from the local clock to the server clock; e.g. server 12:00:30 against local
    /// 12:00:00 gives 30, and ServerTime adds those 30 seconds to DateTime.Now.
    /// </summary>
    public int timeDelta = 0;
    public DateTime ServerTime
    {
        get
        {
            return DateTime.Now.AddSeconds(timeDelta);
        }
    }

    public WorldBossInfo()
    {

    }

    public void SetData(core.WorldBossInfo.data _info)
    {
        refId = (_info != null) ? _info.refId : -1;
        // With null input every time becomes DateTime.MaxValue, so the manager's state check reads
        // the boss as waiting to open.
        reviveTime = (_info != null) ? TimeUtil.JavaTimeToDateTime(_info.reviveTimeSec) : DateTime.MaxValue;
        beginTime = (_info != null) ? TimeUtil.JavaTimeToDateTime(_info.fightBeginTimeSec) : DateTime.MaxValue;
        closeTime = (_info != null) ? TimeUtil.JavaTimeToDateTime(_info.closeFightTimeSec) : DateTime.MaxValue;
        isBossDead = (_info != null) ? _info.isBossDead : false;
        bossHp = (_info != null) ? _info.bossHp : 0;
        bossGrade = (_info != null) ? _info.bossGrade : 0;
        elementType = (_info != null) ? _info.elementType : 0;
        bossKiller = (_info != null) ? _info.bossKiller : string.Empty;
        weeklyHeroRefId = (_info != null) ? _info.weeklyHeroRefId : 0;
        dailyHeroRefId_1 = (_info != null) ? _info.dailyHeroRefId_1 : 0;
        dailyHeroRefId_2 = (_info != null) ? _info.dailyHeroRefId_2 : 0;
        dailyHeroRefId_3 = (_info != null) ? _info.dailyHeroRefId_3 : 0;
        weeklyHeroDamageMultiple = (_info != null) ? _info.weeklyHeroDmgMultiple : 1;
        dailyHeroDamageMultiple_1 = (_info != null) ? _info.dailyHeroDmgMultiple_1 : 1;
        dailyHeroDamageMultiple_2 = (_info != null) ? _info.dailyHeroDmgMultiple_2 : 1;
        dailyHeroDamageMultiple_3 = (_info != null) ? _info.dailyHeroDmgMultiple_3 : 1;
        liveDays = (_info != null) ? _info.liveDays : 1;

        // Ids of 0 or below skip the lookup; cardData is only assigned when a boss row is found
        // and otherwise keeps its earlier value.
        worldBossData = refId > 0 ? RefWorldBoss.GetWorldBoss(refId) : null;
        if (worldBossData != null) cardData = RefCard.GetCardData(worldBossData.BOSSID);

		if(_info!= null)
        {
            // The cast drops fractional seconds; a null record leaves the previous offset in
            // place.
            timeDelta = (int)(TimeUtil.JavaTimeToDateTime(_info.serverTime) - DateTime.Now).TotalSeconds;
        }
    }
}
