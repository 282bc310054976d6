/*
 * Elemental dungeon built on the normal dungeon. At start it places a NoEntry barrier and totals
 * the attackers' maximum HP. It gives players and mobs the extra element percentage, and when the
 * battle ends it stores the share of that HP still left in elementHpPer before the normal end
 * handling runs. Win and loss are both committed through ElementLevelMgr, with a pass flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ElementDungeon : NormalDungeon
{
    private const string NoEntryCreatPos = "pos_444";
    public float elementHpPer = 0f;
    float totalHeroMaxHp;
    float totalHeroCurHp;

    public ElementDungeon()
    {
        dungeonType = DungeonType.ElementLevel;
        limitTime = PluginSingleton<GeneralDefine>.Instance.ElementLimitTime;
        limitMobNum = PluginSingleton<GeneralDefine>.Instance.ElementLimitMob;
    }

    public override IEnumerator Start()
    {
        // The HP total is taken after base start finishes, from whatever attackers are registered
        // at that point.
        yield return CoDelegator.Coroutine(base.Start());
        CreatNoEntry();
        totalHeroMaxHp = 0f;
        foreach(BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            totalHeroMaxHp += fightObj.MaxHP;
        }
    }

    protected override void PlayerExtraHandle(PlayerFightObj obj)
    {
        base.PlayerExtraHandle(obj);
        obj.elementPer = PluginSingleton<GeneralDefine>.Instance.ElementExtraPer;
    }

    protected override void MobExtraHandle(MobFightObj mobObj)
    {
        base.MobExtraHandle(mobObj);
        mobObj.elementPer = PluginSingleton<GeneralDefine>.Instance.ElementExtraPer;
        // When the version flag is on, mobs are marked as element boss and take their difficulty
        // from the current element level reference.
        if (PluginSingleton<VersionMgr>.Instance.enElementBossDamageFactor)
        {
            mobObj.isElementBoss = true;
            mobObj.elementdiff = Singleton<ElementLevelMgr>.Instance.refElementLevel.Diff;
        }
    }

    protected override void SendWinMsg()
    {
        if (hasSend)
            return;
        Singleton<ElementLevelMgr>.Instance.Send_C0562_CommitElemLevel(true, checks);
    }

    protected override void SendLostMsg()
    {
        if (hasSend)
            return;
        Singleton<ElementLevelMgr>.Instance.Send_C0562_CommitElemLevel(false, checks);
    }

    private void CreatNoEntry()
    {
        
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName(NoEntryCreatPos);
        Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, NoEntryCreatPos);
        NoEntryObj portal = NoEntryObj.Create<NoEntryObj>();
        portal.gameObject.transform.position = pos;
        portal.gameObject.transform.eulerAngles = eular;
        // A carving obstacle of radius 3 cuts a hole in the NavMesh, so agents path around the
        // barrier.
        NavMeshObstacle navMeshObstacle = portal.gameObject.AddComponent<NavMeshObstacle>();
        navMeshObstacle.carving = true;
        navMeshObstacle.radius = 3;
        Singleton<GFXPlay>.Instance.Play(portal.gameObject, "E_NoEntry", string.Empty);
    }

    protected override void EndHandle()
    {
        totalHeroCurHp = 0f;
        foreach(BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            totalHeroCurHp += fightObj.CurHP;
        }
        // Current HP is capped at the starting total, so the ratio stays at most 1: with a max of
        // 1000, a current total of 1200 gives 1.0 and 400 gives 0.4.
        totalHeroCurHp = Mathf.Min(totalHeroCurHp, totalHeroMaxHp);
        elementHpPer = totalHeroCurHp / totalHeroMaxHp;
        base.EndHandle();
    }
}
