using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;

public class DebugBattleCheat : MonoBehaviour {
    public static DebugBattleCheat instance;
    public static bool isOpen = false;
    float lastEnter = 0f;
    string cheatString = string.Empty;
    string recordString = string.Empty;
    Vector2 scrollValue = Vector2.zero;
    int boxHeight = 300;
    Dictionary<string, string> commandList = new Dictionary<string, string>();

    private void Awake()
    {
        instance = this;
        commandList.Add("AddBuffToLeader", "给队长加buff 参数buffId");
        commandList.Add("AddBuff", "添加buff到指定人 参数sid buffid");
        commandList.Add("DamageToLeader", "给队长造成伤害 参数sid value");
        commandList.Add("killattacktarget", "击杀当前攻击目标");
        commandList.Add("HealToLeader", "给队长治疗 参数sid value");
        commandList.Add("AllHpMax", "所有人血量变为 1000000");
        commandList.Add("SelfHpMax", "玩家角色血量变为 1000000");
        commandList.Add("ReplyRage", "回复所有怒气");
        commandList.Add("StopEnemy", "敌人停止行动 不攻击");
        commandList.Add("Win", "胜利");
        commandList.Add("Shake", "摇晃屏幕");
        commandList.Add("EnterTrail", "进入试炼模式");
        commandList.Add("EnterEndless", "进入无尽模式");
        commandList.Add("EnterTeach", "进入教学模式");
        commandList.Add("EnterDungeon", "进入副本");
        commandList.Add("EnterWorldBoss", "进入世界boss");
        commandList.Add("EnterGuildDungeon", "进入公会副本");
        commandList.Add("EnterHeroTD", "进入TD");
        commandList.Add("EnterHeroAtkTD", "进入攻击TD");
        commandList.Add("EnterGuildStage", "进入公会3D场景");
        commandList.Add("EnterGuildPve", "进入公会pve");
        commandList.Add("EnterGuildPvp", "进入公会pvp");
        commandList.Add("EnterTourment", "进入竞标赛");
        commandList.Add("RecvChatInfo", "虚拟接收聊天内容");
        commandList.Add("whosyourdaddy", "无敌");
        commandList.Add("showallvalue", "显示所有数值");
        commandList.Add("showselfallvalue", "显示己方所有数值");
        commandList.Add("showrage", "显示所有人怒气");
        commandList.Add("showselfrage", "显示己方怒气");

        recordString += "命令列表(不区分大小写)：\n";
        foreach (var item in commandList)
        {
            recordString += item.Key + " " + item.Value + "\n";
        }
    }
    private void OnGUI()
    {
        if (!isOpen)
            return;
        Show_Open();
    }
    private void Show_Open()
    {
        int toggle_x = Screen.width - 90 - 60;

        int toggle_y = 10;
        int toggle_width = 100;
        int toggle_height = (40 * Screen.height / 640);

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Close"))
        {
            isOpen = false;
        }

        toggle_y += toggle_height;

        GUILayout.BeginHorizontal();
        {
            GUILayout.Space(toggle_x - 200);
            GUILayout.BeginVertical();
            {
                GUILayout.Space(toggle_y);
                scrollValue = GUILayout.BeginScrollView(scrollValue, false, true, GUILayout.Width(toggle_width + 200), GUILayout.Height(boxHeight));
                {
                    GUILayout.TextArea(recordString);
                }
                GUILayout.EndScrollView();
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndHorizontal();

        toggle_y += boxHeight;
        GUI.Label(new Rect(toggle_x - 150, toggle_y, toggle_width, toggle_height), "命令:");
        cheatString = GUI.TextField(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), cheatString);
        toggle_y += toggle_height;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Send"))
        {
            SendCheatMessage(cheatString);
        }
#if !(UNITY_IOS || UNITY_ANDROID)
        if (Time.time - lastEnter > 0.3f && Event.current.keyCode == KeyCode.Return)
        {
            lastEnter = Time.time;
            SendCheatMessage(cheatString);
        }
#endif
    }

    public void QuickEnter()
    {
        SendCheatMessage(cheatString);
    }
    public void SendCheatMessage(string _cheat)
    {
    }

    void ShowObjValue(BaseFightObj fightObj)
    {
        if(fightObj != null && !fightObj.IsDeath())
        {
            RefCard card = RefCard.GetCardData(fightObj.cardId);
#if LOG_DEVELOP
            Debug.LogError("level:" + fightObj.level + card.GetName() + ":Rage:" + fightObj.CurEnergy + "|CurTotalAtk:" + fightObj.CurAtk + "|CurMaxHp" + fightObj.MaxHP + "|CurTotalDef" + fightObj.CurDef + "|critLevel:" + fightObj.critLevel + "|critRate:" + fightObj.critRate + "|critResistLevel:" + fightObj.critResistLevel + "|critResistRate:" + fightObj.critResistRate + "|doDgeLevel:" + fightObj.doDgeLevel + "|doDge:" + fightObj.doDge
                + "|percisionLevel:" + fightObj.percisionLevel + "|percision:" + fightObj.percision + "|parryLevel:" + fightObj.parryLevel + "|parry:" + fightObj.parry + "|breakParryLevel:" + fightObj.breakParryLevel + "|breakParry:" + fightObj.breakParry
                + "|baseAtk:" + fightObj.baseAtk + "|atkPer:" + fightObj.atkPer + "|baseDef:" + fightObj.baseDef + "|defPer:" + fightObj.defPer + "|baseMaxHP:" + fightObj.baseMaxHP + "|maxHpPer:" + fightObj.maxHpPer + "|maxHP:" + fightObj.MaxHP + "|curHP:" + fightObj.CurHP
                + "|critDamage:" + fightObj.critDamage + "|critDamageDefense:" + fightObj.critDamageDefense + "|speed:" + fightObj.speed + "|speedPer:" + fightObj.speedPer + "|atkSpeed:" + fightObj.atkSpeed + "|atkSpeedDown:" + fightObj.atkSpeedDown + "|finalDamage:" + fightObj.finalDamage + "|finalDamagePer:" + fightObj.finalDamagePer + "|finalDefense:" + fightObj.finalDefense + "|finalDefensePer:" + fightObj.finalDefensePer
                + "|damagePer:" + fightObj.damagePer + "|defensePer:" + fightObj.DefensePer + "|maxHpDamagePer:" + fightObj.maxHpDamagePer + "|curHpDamagePer:" + fightObj.curHpDamagePer + "|healNum:" + fightObj.healNum + "|healPer:" + fightObj.healPer + "|healedNum:" + fightObj.healedNum + "|healedPer:" + fightObj.healedPer + "|sunder:" + fightObj.sunder + "|sunderPer:" + fightObj.sunderPer + "|hpLeechNum:" + fightObj.hpLeechNum + "|hpLeechPer:" + fightObj.hpLeechPer
                + "|longDmgPer:" + fightObj.longDmgPer + "|longDefPer:" + fightObj.longDefPer + "|shortDmgPer:" + fightObj.shortDmgPer + "|shortDefPer:" + fightObj.shortDefPer + "|maleDmgPer:" + fightObj.maleDmgPer + "|maleDefPer:" + fightObj.maleDefPer + "|femaleDmgPer:" + fightObj.femaleDmgPer + "|femaleDefPer:" + fightObj.femaleDmgPer + "|supportDmgPer:" + fightObj.supportDmgPer + "|supportDefPer:" + fightObj.supportDefPer
                + "|atkDmgPer:" + fightObj.atkDmgPer + "|atkDefPer:" + fightObj.atkDefPer + "|defDmgPer:" + fightObj.defDmgPer + "|defDefPer:" + fightObj.defDefPer + "|activeSkillDmgPer:" + fightObj.activeSkillDmgPer + "|activeSkillDefPer:" + fightObj.activeSkillDefPer + "|normalSkillDmgPer:" + fightObj.normalSkillDmgPer + "|normalSkillDefPer:" + fightObj.normalSkillDefPer
                + "|easternDmgPer:" + fightObj.easternDmgPer + "|easternDefPer:" + fightObj.easternDefPer + "|westernDmgPer:" + fightObj.westernDmgPer + "|westernDefPer:" + fightObj.westernDefPer + "|kingdomsDmgPer:" + fightObj.kingdomsDmgPer + "|kingdomsDefPer:" + fightObj.kingdomsDefPer + "|blizzardDmgPer:" + fightObj.blizzardDmgPer + "|blizzardDefPer:" + fightObj.blizzardDefPer
                + "|parryReduceRate:" + fightObj.parryReduceRate + "|parryBackRate:" + fightObj.parryBackRate + "|noneDamagePer:" + fightObj.noneDamagePer + "|noneDefPer:" + fightObj.noneDefPer + "|earthDamagePer:" + fightObj.earthDamagePer + "|earthDefPer:" + fightObj.earthDefPer + "|fireDamgagePer:" + fightObj.fireDamgagePer + "|fireDefPer:" + fightObj.fireDefPer
                + "|windDamagePer:" + fightObj.windDamagePer + "|windDefPer:" + fightObj.windDefPer + "|waterDefPer:" + fightObj.waterDefPer + "|waterDefPer:" + fightObj.waterDefPer);
#endif
        }
    }

    void AddBuffToLeader(int buffId)
    {
        var leaders = Singleton<ObjectControlMgr>.Instance.GetObjects<PlayerFightObj>();
        PlayerFightObj leader = leaders[0];
        leader.buffMgr.AddBuff(leader.sid, leader.sid, buffId, 1, 1, false);
    }

    void AddBuff(int targetSid, int buffId)
    {
        BaseFightObj target = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        if(target == null)
        {
            Debug.LogError("不存在的对象："+targetSid);
            return;
        }
        target.buffMgr.AddBuff(target.sid, target.sid, buffId, 1, 1, false);
    }

    void DamageToLeader(int value)
    {
        var leaders = Singleton<ObjectControlMgr>.Instance.GetObjects<PlayerFightObj>();
        PlayerFightObj leader = leaders[0];
        AttackResultInfo atkResultInfo = new AttackResultInfo();
        atkResultInfo.attackerSid = leader.sid;
        atkResultInfo.result = AttackResult.eAR_CommonAttack;
        atkResultInfo.resultValue = value;
        atkResultInfo.beAttackSid = leader.cardId;
        leader.Injured(atkResultInfo, true, true);
    }

    void HealToLeader(int value)
    {
        var leaders = Singleton<ObjectControlMgr>.Instance.GetObjects<PlayerFightObj>();
        PlayerFightObj leader = leaders[0];
        leader.Heal(value, false);
    }
}
