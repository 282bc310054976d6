/*
 * Holds the combat window's fields and two nested widget groups. HeroControlGroup binds one skill
 * button to an actor sid, shows its skill and hero icons, energy, hp and cooldown fill, and passes
 * clicks and auto casts to the window's CastSkill through the window singleton. UIRankGroup draws
 * one row of a damage ranking, with rank, name and damage share.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CombatWindow : BaseWindowWrapper<CombatWindow>
{
    /// <summary>
    /// MaxConditionShow caps the condition labels in RefreshCondition. WarningTime is how long, in
    /// seconds, the wave banner stays up, and CheckDelay is the number of seconds between auto-cast
    /// sweeps.
    /// </summary>
    const int MaxConditionShow = 3;  //副本最多显示的condition数
    const float WarningTime = 1.5f;
    const float CheckDelay = 1.0f;

    //金币
    public UISprite sptGoldIcon;  //金币图标
    //控制
    UIButton pauseButton;  //暂停按钮
    UIButton btnManualArenaPause;  //manualArena 暂停按钮
    UIWidget containerGold;  //金币
    UILabelEx lblGold;  //金币值
    UILabelEx lblTime;  //时间
    UILabelEx lblScoreName;//分数名称
    UILabelEx lblScore;    //分数(试炼副本用）
    UIGrowthValue scoreGrowth; //分数增长组件
    UILabelEx lblWave;  //波数
    UIWidget containWarning;   //警告提示
    GameObject warningBoss;  //boss来啦
    GameObject warningWave;  //当前波数
    UILabelEx lblWarning;  //警告提示
    float endWarningTime;
    TweenAlpha warningAlphaTween;
    TweenAlpha timeAlphaTween;
    Color timeColor;

    //技能
    UIGrid skillGrid;  //技能网格
    /// <summary>
    /// Remaining public cooldown in milliseconds, counted down by OnCutDownTime; 0 means buttons
    /// can cast.
    /// </summary>
    int skillCD = 0;  //技能CD
    /// <summary>
    /// Sid recorded by CastSkill, whose SkillSuccess will start the countdown; 0 means none is
    /// pending.
    /// </summary>
    int castSid = 0;  //正在放技能的Sid
    /// <summary>
    /// Pre-sized with four null entries so that OnInitUIControlLogic can assign slots by index.
    /// </summary>
    public List<HeroControlGroup> skillView = new List<HeroControlGroup>(new HeroControlGroup[4]);  //技能图标
    /// <summary>
    /// Only the sids in this map receive energy, hp, cooldown and death updates.
    /// </summary>
    Dictionary<int, HeroControlGroup> skillList = new Dictionary<int, HeroControlGroup>();  //Sid对应序列的技能图标

    /// <summary>
    /// Set by OnCreatMobView for a boss; OnHPChangeView sends hp for this sid to the boss bar.
    /// </summary>
    int bossSid = 0;
    GameObject bossLifebar;  //bosslifebar的UI
    UIPanel shadePanel;
    UISprite bossIcon;  //bossicon
    UIProgressBar bossBlood;  //boss失血条
    UIProgressBar bossBloodFade;  //渐退显示道具
    UIProgressBar bossBloodShade;  //渐消显示道具
    UILabelEx bossBloodValue;  //当前血量值
    UILabelEx bossLevel;  //boss等级
    UILabelEx bossName;  //boss名字

    //聊天
    UIButton btnChat;
    UILabelEx lblChatNum;
    /// <summary>
    /// Time of the last auto-cast sweep in UpdateAutoSkill.
    /// </summary>
    float lastCheckTime = 0f;

    //自动战斗
    public UISprite autoCombat;  //自动战斗
    bool isAutoBattle = false;  //是否自动战斗
    bool inBattle = false;  //是否在战斗中
    bool guideAutoBattle = false;  //引导特效标应
    /// <summary>
    /// Seconds of idle time counted by GuideAutoBattle; at 2 the hint appears.
    /// </summary>
    float waitTime = 0f;
    public GameObject firstClick;  //自动战斗引导按钮

    TweenAlpha shade;  //阴影
    /// <summary>
    /// True while the gold icon pulse plays, which skips extra sounds and pulses.
    /// </summary>
    bool isInGoldScale = false;

    //后备英雄
    List<UISprite> attackReserveView = new List<UISprite>(new UISprite[3]);  //后备英雄头像
    /// <summary>
    /// Filled in OnInitUIControlLogic, with index i matching attackReserveView[i].
    /// </summary>
    List<GameObject> attackReserveGoList = new List<GameObject>();  //后备英雄UI集合

    UIToggle autoCastSkillToggle;
    TweenPosition autoCastSkillToggelTween;

    //三星条件
    GameObject conditionGo;
    UILabelEx lblConditionOne = null;  //condition01
    UILabelEx lblConditionTwo = null;  //condition02
    UILabelEx lblConditionThree = null;  //condition03

    //输出统计界面
    GameObject damageRank;

    UILabelEx playerName;  //castle pvp
    UILabelEx percentDamage;   //castle pvp
    UILabelEx rankValue;   //castle pvp

    //世界Boss
    UILabelEx lblGuildDamage;   //公会伤害
    UILabelEx lblGuildBuff;     //增幅
    UIButton btnOverFight;  //战斗结束（世界Boss）
    UILabelEx lblOverFightTip;  //个人输出满后自动下线倒计时（世界boss）
    UILabelEx lblGuildWarTime;     //公会战结束倒计时
    TweenPosition tweenPos;

    //底部无双条
    EndlessStarProxy endlessStarProxy;
    EndlessHpProxy endlessHpProxy;
    ManualArenaPorxy manualArenaPorxy;
    SelectLeaderProxy selectLeaderProxy;
    TweenPosition selectLeaderTween;
    public UIToggle selectLeadertoggle;
    /// <summary>
    /// Lets the leader toggle skip the "no other hero" message on its first change.
    /// </summary>
    bool is_FirstInCome = true;  //首次进入
    UISprite sptBg;

    #region 对战回放
    UIButton btnWeRecStart;
    UIButton btnWeRecEnd;
    #endregion

    //生存条 
    UILabelEx lblSearchValue;
    UIProgressBarEx pgsSearchValue;
    #region UIGroup
    /// <summary>
    /// 技能图标组件
    /// </summary>
    public class HeroControlGroup : UIGroup
    {
        #region UI
        public UISprite skillSprite;  //技能图标选中框
        public UISprite skillCDSprite;  //技能CD图标
        public UISprite heroIcon;  //头像
        public UIProgressBarEx skillEnergy;  //技能能量读条
        public UIProgressBarEx hpProgress;  //血量进度条
        public UISprite sptDanger;  //危险提示
        public TweenAlpha tweenDanger;  //危险提示动画
        public UISprite leaderSprite;  //队长图标
        public UISprite awakeIcon;  //觉醒标记
        #endregion
        /// <summary>
        /// Sid of the fight object that owns this button, passed to the window's CastSkill.
        /// </summary>
        public int actorSid = 0;  //技能拥有者Sid
        public GameObject searching;  //寻找目标特效组件
        public GameObject maxEnergy;  //能量满时的蒙光

        /// <summary>
        /// Cached icon ids that SetEnergyPercent swaps into the cooldown sprite at and below full
        /// energy.
        /// </summary>
        string skillIconID = string.Empty;  //技能图标ID
        string heroIconID = string.Empty;  //头像图标ID

        /// <summary>
        /// Adds a click trigger to the group root and finds child widgets by name, so a prefab must
        /// contain every listed child.
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetComponent<Transform>());
            skillSprite = _parent.GetChildControl<UISprite>("Spt_SkillIcon");
            heroIcon = _parent.GetChildControl<UISprite>("Spt_HeroIcon");
            skillEnergy = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Skill");
            hpProgress = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Hp");
            skillCDSprite = _parent.GetChildControl<UISprite>("Spt_SkillCD");
            sptDanger = _parent.GetChildControl<UISprite>("Spt_Danger");
            tweenDanger = _parent.GetChildControl<TweenAlpha>("Spt_Danger");
            leaderSprite = _parent.GetChildControl<UISprite>("Spt_LeaderIcon");
            searching = _parent.GetChildControl<Transform>("Lbl_Searching").gameObject;
            awakeIcon = _parent.GetChildControl<UISprite>("Spt_Bg");
        }

        /// <summary>
        /// Empties the skill icon and leaves the slot with zero cooldown and energy, full hp and no
        /// leader badge.
        /// </summary>
        protected override void ClearGroup()
        {
            base.ClearGroup();
            RefIcon.SetSprite(skillSprite, string.Empty);
            SetCDPercent(0);
            SetEnergyPercent(0);
            SetHpProgress(1);
            leaderSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置该技能图标组件的技能与英雄
        /// </summary>
        /// <param name="skill"></param>
        /// <param name="_card"></param>
        public void SetGroupValue(RefSkillInfo skill, CardInfo _card)
        {
            // A null skill sets sid to 0 and clears the group. Otherwise the card must not be
            // null, because its model supplies the hero icon.
            sid = skill != null ? skill.SkillId : 0;
            skillEnergy.value = 0;
            if (skill == null)
            {
                ClearGroup();
                return;
            }

            parent.SetActive(true);
            RefIcon.SetSprite(leaderSprite, "captainicon");
            // A new full-energy effect is created each time a skill is set, and it stays hidden
            // until energy is full.
            maxEnergy = UIWidgetEffect.BeginEffect(BaseWindowWrapper<CombatWindow>.instance, "UI_MaxEnergy", parent, true).gameObject;
            maxEnergy.SetActive(false);

            skillIconID = skill.IconId;
            heroIconID = RefModel.GetModel(_card.cardData.ModelID).GetIconID();

            RefIcon.SetSprite(skillSprite, skillIconID);
            // Below full energy, the cooldown sprite shows the hero portrait; SetEnergyPercent
            // swaps in the skill icon at full.
            RefIcon.SetSprite(skillCDSprite, heroIconID);
            RefIcon.SetSprite(heroIcon, heroIconID);
            RefIcon.SetSprite(awakeIcon, _card.cardData.IsAwaken ? "FightAwakeIcon" : "FightNoneAwakeIcon");

            SetOnClickCall(CastSkill, false);
        }

        /// <summary>
        /// 变身改变技能
        /// </summary>
        /// <param name="skill"></param>
        public void SetSkill(RefSkillInfo skill)
        {
            // Replaces only the skill and its icon. Energy, hp and portrait stay, and a null skill
            // clears the group.
            sid = skill != null ? skill.SkillId : 0;
            if (skill == null)
            {
                ClearGroup();
                return;
            }

            skillIconID = skill.IconId;
            RefIcon.SetSprite(skillSprite, skillIconID);

        }

        /// <summary>
        /// 释放技能
        /// </summary>
        void CastSkill()
        {
            // World boss clicks are ignored, and no cast happens before the battle starts.
            if (DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.WorldBoss)
            {
                return;
            }

            if (!DungeonMgr.Instance.CurDungeon.IsStart())
            {
                return;
            }

            // A cast needs energy at exactly 1 and an empty cooldown fill.
            if (skillEnergy.value == 1 && skillCDSprite.fillAmount == 0)
            {
                BaseWindowWrapper<CombatWindow>.instance.CastSkill(actorSid, (int)sid);
            }
        }
        /// <summary>  技能CD     </summary>
        /// <param name="_percent"></param>
        public void SetCDPercent(float _percent)
        {
            // Any value other than 1 hides the searching effect and shows the cooldown sprite. A
            // value of 1 leaves both as they are.
            if (_percent != 1f)
            {
                searching.SetActive(false);
                skillCDSprite.gameObject.SetActive(true);
            }

            skillCDSprite.fillAmount = _percent;
        }

        /// <summary>  更新技能能量     </summary>
        /// <param name="_percent"></param>
        public void SetEnergyPercent(float _percent)
        {
            // Acts only on the step into full energy: the icons cross-fade, the effect and sound
            // play, the value is stored, and auto cast may fire. Another 1 while already full does
            // nothing, and values above 1 are ignored.
            if (skillEnergy.value != 1 && _percent == 1f)
            {
                TweenAlpha.Begin(skillSprite.gameObject, 0.25f, 1f);
                TweenAlpha.Begin(heroIcon.gameObject, 0.25f, 0f);
                RefIcon.SetSprite(skillCDSprite, skillIconID);
                if (maxEnergy != null)
                {
                    maxEnergy.SetActive(true);
                    maxEnergy.transform.position = parent.transform.position;
                    WinMsg.SendMsg(WinMsgType.Combat_Skill_Max_Energy, parent);  //播声音
                    // The value is stored only inside this branch, so without a full-energy effect
                    // the bar stays below 1.
                    skillEnergy.value = _percent;
                    if (BaseWindowWrapper<CombatWindow>.instance.IsAutoCastSkill())
                    {
                        CastSkill();
                    }
                }
            }
            else if (_percent < 1)
            {
                if (maxEnergy != null)
                {
                    maxEnergy.SetActive(false);
                }
                RefIcon.SetSprite(skillCDSprite, heroIconID);
                TweenAlpha.Begin(skillSprite.gameObject, 0.25f, 0f);
                TweenAlpha.Begin(heroIcon.gameObject, 0.25f, 1f);
                skillEnergy.value = _percent;
            }
        }
        /// <summary>
        /// 技能自动释放的检查
        /// </summary>
        public void TryCastSkill()
        {

            // Same energy and cooldown test as a click, but missing, dead or controlled actors are
            // skipped.
            if (skillEnergy.value == 1 && skillCDSprite.fillAmount == 0)
            {
                BaseFightObj fightObj = ObjectControlMgr.Instance.GetObject(actorSid);
                if (fightObj == null || fightObj.IsDeath())
                {
                    return;
                }
                if (fightObj.InBeControlled)
                {
                    return;
                }

                BaseWindowWrapper<CombatWindow>.instance.CastSkill(actorSid, (int)sid);
            }
        }

        /// <summary>  血量进度条与技能范围提示     </summary>
        /// <param name="_percent"></param>
        public void SetHpProgress(float _percent)
        {
            // The danger marker shows at or below HpDangerShowPer but never at 0. With a threshold
            // of 0.3, 0.25 shows it and 0 hides it.
            hpProgress.value = _percent;
            sptDanger.enabled = _percent <= PluginSingleton<GeneralDefine>.Instance.HpDangerShowPer && _percent != 0;
            tweenDanger.enabled = _percent <= PluginSingleton<GeneralDefine>.Instance.HpDangerShowPer && _percent != 0;
        }

        /// <summary>
        /// 设置点击技能获得的角色SID
        /// </summary>
        /// <param name="_sid">角色SID</param>
        public void SetClickSkill(int _sid)
        {
            // CastSkill and TryCastSkill send this sid to the window.
            actorSid = _sid;
        }
    }
    /// <summary>
    /// 输出排名
    /// </summary>
    UIRankGroup[] rankGroup = new UIRankGroup[5];

    /// <summary>
    /// One damage ranking row: rank label, player name and a bar of damage over boss hp.
    /// </summary>
    public class UIRankGroup : UIGroup
    {
        public UILabelEx rankValue;    //排名
        public UILabelEx name;         //排名名称
        public UIProgressBarEx progress;//血量百分比

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            rankValue = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
            name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            progress = _parent.GetChildControl<UIProgressBarEx>("UIPrg_AtkValue");
        }

        public void SetGroupValue(core.BossLevelDamageInfo.data _data, int _rank, float _maxHp)
        {
            // Null data hides and clears the row. Otherwise the rank shows as "n." and the bar is
            // damage / maxHp; for example, 200 of 1000 gives 0.2.
            parent.SetActive(_data != null);
            if (_data == null)
            {
                ClearGroup();
                return;
            }

            rankValue.text = _rank.ToString() + ".";
            name.text = _data.playername;
            progress.value = _data.damage / _maxHp;
        }

        public void SetWorldBoss(WorldBossMgr.WorldBossDamageInfo _data, int _rank, float _maxHp)
        {
            // Same layout as SetGroupValue, but for world-boss damage entries.
            parent.SetActive(_data != null);
            if (_data == null)
            {
                ClearGroup();
                return;      
            }
            rankValue.text = _rank.ToString() + ".";
            name.text = _data.playerName;
            progress.value = _data.damage / _maxHp;
        }
    }
    #endregion
}
