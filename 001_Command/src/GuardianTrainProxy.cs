/*
 * Drives the guardian training panel: it binds the skill, star, experience bar and two training
 * buttons, and fills them from the current guardian, the player's currency and today's training
 * counts. A button click checks the level cap, daily limits and cost, then sends an upgrade
 * request with type 1 (normal) or 2 (special). OnUpgradeGuardian takes the reply, plays effects
 * and hooks GrowthExp onto the window manager's per-frame update. GrowthExp animates cumulative
 * experience from its old to its new total, lighting stars and refreshing skills as thresholds
 * pass. When done it unhooks itself and resyncs through Refresh. The start, current and target
 * totals plus growthTime form the shared animation state.
 */
using UnityEngine;
public class GuardianTrainProxy : SubWindow
{
    /// <summary>
    /// One passive-skill slot showing name, icon, a lock overlay with its unlock level, and a
    /// tooltip while held.
    /// </summary>
    public class MonsterSkillGroup : UIGroup
    {
        public UILabelEx skillName;

        public UISprite skillIcon;

        public GameObject lockGo;

        public UILabelEx unlockLevel;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(parent);
            skillName = parent.GetChildControl<UILabelEx>("Lbl_Name");
            skillIcon = parent.GetChildControl<UISprite>("Spt_Item");
            lockGo = parent.GetChildControl<Transform>("Spt_Lock").gameObject;
            unlockLevel = parent.GetChildControl<UILabelEx>("Spt_Lock/Lbl_Name");
        }

        /// <summary>
        /// Stores the id in sid even when it is 0 or unknown, but then returns before touching
        /// labels or press handlers. A slot for an empty or missing skill keeps whatever it showed
        /// before. EventDelegate.Set replaces earlier handlers, so repeated refreshes do not stack
        /// tooltips.
        /// </summary>
        public void SetGroupValue(int _skillId, int _unlockLevel, int _currentLevel)
        {
            sid = _skillId;
            if (_skillId <= 0)
            {
                return;
            }
            RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(_skillId);
            if (refSkillInfo == null)
            {
                return;
            }
            skillName.text = refSkillInfo.GetSkillName();
            RefIcon.SetSprite(skillIcon, refSkillInfo.IconId);
            // Locked while the guardian level is below the unlock level, e.g. level 8 with unlock
            // 10 shows the lock and stops the slot's widget effect.
            lockGo.gameObject.SetActive(_currentLevel < _unlockLevel);
            if (_currentLevel < _unlockLevel)
            {
                UIWidgetEffect.StopEffect(parent);
            }
            unlockLevel.text = RefGuardianLevel.GetGuardianLevel(_unlockLevel).GetName() + GameMessage.GetLang("$UnLockTip");
            EventDelegate.Set(groupButton.onPress, PressSkill);
            EventDelegate.Set(groupButton.onRelease, ReleaseSkill);
        }

        private void PressSkill()
        {
            // Reads the skill through the sid stored by SetGroupValue, so the tip always matches
            // the last value set.
            RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo((int)sid);
            if (refSkillInfo == null)
            {
                return;
            }
            Singleton<FontToolTips>.Instance.ShowTips(parent, refSkillInfo.GetSkillIntroduce(1), UIWidget.Pivot.TopLeft);
        }

        private void ReleaseSkill()
        {
            // Passes a null anchor and null text in place of the values PressSkill gave.
            Singleton<FontToolTips>.Instance.ShowTips(null, null, UIWidget.Pivot.Bottom);
        }
    }

    /// <summary>
    /// Five slots bound to Prefab_Skill1..5; RefreshGuardianGrade indexes PassiveSkillIDList with
    /// the same indices.
    /// </summary>
    private MonsterSkillGroup[] skillList = new MonsterSkillGroup[5];

    private GameObject starGo;

    /// <summary>
    /// Ten star objects; RefreshGuardianLevel and GrowthExp index this by StarLevel, so a StarLevel
    /// above 10 would run past the array.
    /// </summary>
    private UnityEngine.GameObject[] starList = new UnityEngine.GameObject[10];

    private UIProgressBar expProgress;

    private UILabelEx expValue;

    private UIButton btnNormal;

    private UILabelEx normalPrice;

    private UISprite normalType;

    private UILabelEx normalExp;

    private UILabelEx normalTimes;

    private UIButton btnSpecial;

    private UILabelEx specialPrice;

    private UISprite specialType;

    private UILabelEx specialExp;

    private UILabelEx specialTimes;

    private GameObject critGo;

    private UILabelEx critPower;

    /// <summary>
    /// Animation progress from 0 to 1; 1 means idle and makes GrowthExp do nothing.
    /// OnUpgradeGuardian sets it to -0.25, giving a quarter-second pause before the bar moves.
    /// </summary>
    private float growthTime = 1f;

    /// <summary>
    /// The three totals are cumulative experience: the total needed to reach the level plus
    /// experience within it. GrowthExp lerps current from start to target.
    /// </summary>
    private float startTotalExp;

    private float currentTotalExp;

    private float targetTotalExp;

    /// <summary>
    /// Last upgrade reply, kept so GrowthExp can open the level-up window once the animation ends.
    /// </summary>
    private c2g.S_UpgradeGuardian.data upgradeInfo;

    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        for (int i = 0; i < skillList.Length; i++)
        {
            skillList[i] = new MonsterSkillGroup();
            string path = string.Format("Spt_Skill/Prefab_Skill{0}", i + 1);
            skillList[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
        }
        for (int j = 0; j < starList.Length; j++)
        {
            string path2 = string.Format("Spt_Star/Spt_Star{0}/Spt_Star", j + 1);
            starList[j] = _parent.GetChildControl<Transform>(path2).gameObject;
        }
        starGo = _parent.GetChildControl<Transform>("Spt_Star").gameObject;
        expProgress = _parent.GetChildControl<UIProgressBar>("UIPrg_Progress");
        expValue = _parent.GetChildControl<UILabelEx>("UIPrg_Progress/Lbl_Content");
        btnNormal = _parent.GetChildControl<UIButton>("Btn_Normal");
        normalPrice = _parent.GetChildControl<UILabelEx>("Btn_Normal/Lbl_Cost");
        normalType = _parent.GetChildControl<UISprite>("Btn_Normal/Lbl_Cost/Spt_Icon");
        normalExp = _parent.GetChildControl<UILabelEx>("Btn_Normal/Lbl_Exp");
        normalTimes = _parent.GetChildControl<UILabelEx>("Btn_Normal/Lbl_Limit/Lbl_Limit1");
        btnSpecial = _parent.GetChildControl<UIButton>("Btn_Expert");
        specialPrice = _parent.GetChildControl<UILabelEx>("Btn_Expert/Lbl_Cost");
        specialType = _parent.GetChildControl<UISprite>("Btn_Expert/Lbl_Cost/Spt_Icon");
        specialExp = _parent.GetChildControl<UILabelEx>("Btn_Expert/Lbl_Exp");
        specialTimes = _parent.GetChildControl<UILabelEx>("Btn_Expert/Lbl_Limit/Lbl_Limit1");
        EventDelegate.Add(btnNormal.onClick, NormalTrain);
        EventDelegate.Add(btnSpecial.onClick, SpecialTrain);
        critGo = _parent.GetChildControl<Transform>("Spt_Crit").gameObject;
        critGo.SetActive(true);
        // Rests the crit popup at its tween start so it only appears when OnUpgradeGuardian
        // replays the tween.
        critGo.ResetTween(true);
        critPower = _parent.GetChildControl<UILabelEx>("Spt_Crit/Lbl_Num");
    }

    /// <summary>
    /// Refresh runs first so the animation totals match the guardian before anything is drawn.
    /// OnDailyRefreshEvent ends by calling OnUpdateItem again.
    /// </summary>
    public void OnSetValue()
    {
        GuardianInfo guardianInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo;
        Refresh();
        RefreshGuardianGrade();
        RefreshGuardianLevel(guardianInfo.guardianLevel, (int)guardianInfo.exp);
        OnUpdateItem();
        OnDailyRefreshEvent();
    }

    public void Refresh()
    {
        GuardianInfo guardianInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo;
        growthTime = 1f;
        // Setting all three totals equal and growthTime to 1 stops any animation in progress. E.g.
        // 40 experience at a level whose total is 500 gives 540.
        startTotalExp = (currentTotalExp = (targetTotalExp = guardianInfo.exp + (float)RefGuardianLevel.GetTotalExp(guardianInfo.guardianLevel.Level)));
    }

    public void RefreshGuardianGrade()
    {
        GuardianInfo guardianInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo;
        for (int i = 0; i < skillList.Length; i++)
        {
            // Skill slot i unlocks at the level RefGuardianLevel gives for slot number i + 1.
            skillList[i].SetGroupValue(guardianInfo.guardian.PassiveSkillIDList[i], RefGuardianLevel.GetSkillUnlockLevel(i + 1), guardianInfo.guardianLevel.Level);
        }
    }

    public void OnUpdateItem()
    {
        normalExp.text = GameMessage.GetLang("NormalTrainExp", RefGuardianTrainingCrit.trainExpMap[TrainingType.TT_Normal].BaseExp);
        specialExp.text = GameMessage.GetLang("SpecialTrainExp", RefGuardianTrainingCrit.trainExpMap[TrainingType.TT_Cost].BaseExp);
        RefIcon.SetSprite(normalType, RefUniformItem.GetItemIconID(PrizeType.PT_Money, 0));
        int dailyRefreshValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRValue_NormalTrainCount);
        // The normal price comes from a price row indexed by how many normal trainings were done
        // today, so the cost can change after each one.
        int normalGuardianCostGold = RefCrystalPrice.GetRefCrystalPrice(dailyRefreshValue).NormalGuardianCostGold;
        normalPrice.text = normalGuardianCostGold.ToString();
        normalPrice.color = ((PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money < normalGuardianCostGold) ? Color.red : Color.white);
        RefIcon.SetSprite(specialType, RefUniformItem.GetItemIconID(PrizeType.Guardian, 0));
        // The special button shows the player's guardian material count rather than a price. The
        // button is enabled only when that count reaches SpecialGuardianCostMat.
        specialPrice.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian.ToString();
        specialPrice.color = Color.white;
        btnSpecial.isEnabled = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian >= PluginSingleton<GeneralDefine>.Instance.SpecialGuardianCostMat;
    }

    public void GrowthExp()
    {
        // Runs every frame while hooked on onUpdate; after the animation finishes it removes
        // itself.
        if (!(growthTime >= 1f))
        {
            // Level before this frame's step, compared below with the level after it to detect
            // grade or star changes.
            RefGuardianLevel guardianLevel = RefGuardianLevel.GetGuardianLevel(RefGuardianLevel.GetLevelByExp((int)currentTotalExp));
            growthTime += RealTime.deltaTime;
            growthTime = Mathf.Min(growthTime, 1f);
            // While growthTime is still negative only the delay advances, e.g. -0.25 reaches 0
            // after about 0.25 s.
            if (!(growthTime < 0f))
            {
                // E.g. start 1200, target 1500 at growthTime 0.5 gives 1350.
                currentTotalExp = Mathf.Lerp(startTotalExp, targetTotalExp, growthTime);
                RefGuardianLevel guardianLevel2 = RefGuardianLevel.GetGuardianLevel(RefGuardianLevel.GetLevelByExp((int)currentTotalExp));
                // Experience within the reached level, e.g. 1350 total with 1200 needed for that
                // level gives 150 for the bar.
                int num2 = (int)currentTotalExp - RefGuardianLevel.GetTotalExp(guardianLevel2.Level);
                // A grade rise plays the grade effect and refreshes skill locks. Otherwise each
                // newly reached star index from old StarLevel up to new StarLevel - 1 gets its own
                // effect.
                if (guardianLevel2.Grade > guardianLevel.Grade)
                {
                    UINormalEffect.BeginEffect(BaseWindowWrapper<GuardianWindow>.instance, "UI_Shouhushou_06", starGo);
                    RefreshGuardianGrade();
                }
                else
                {
                    for (int i = guardianLevel.StarLevel; i < guardianLevel2.StarLevel; i++)
                    {
                        UINormalEffect.BeginEffect(BaseWindowWrapper<GuardianWindow>.instance, "UI_Shouhushou_01", starList[i]);
                    }
                }
                RefreshGuardianLevel(guardianLevel2, num2);
                if (growthTime >= 1f)
                {
                    // Resyncs the totals from the guardian manager and sets growthTime back to 1,
                    // ending the animation.
                    Refresh();
                    if (upgradeInfo.nowLevel > upgradeInfo.preLevel)
                    {
                        BaseWindowWrapper<UpgradeGuardianUpWindow>.instance.OpenUpgradeWindow(upgradeInfo.preLevel, upgradeInfo.nowLevel);
                    }
                    EventDelegate.Remove(WindowManager.Instance.onUpdate, GrowthExp);
                }
            }
        }
    }

    public void OnDailyRefreshEvent()
    {
        int dailyRefreshValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRValue_NormalTrainCount);
        int dailyNormalTrainCount = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyNormalTrainCount;
        // Clamped at zero so extra use shows 0, e.g. limit 5 and 7 used gives red "0/5" in NGUI
        // color tags.
        int num = Mathf.Max(0, dailyNormalTrainCount - dailyRefreshValue);
        string str = ((num <= 0) ? "[FF0000]" : "[FFFFFF]");
        normalTimes.text = string.Format("{0}{1}[-]/{2}", str, num, dailyNormalTrainCount);
        dailyRefreshValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRValue_SpecialTrainCount);
        dailyNormalTrainCount = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailySpecialTrainCount;
        num = Mathf.Max(0, dailyNormalTrainCount - dailyRefreshValue);
        str = ((num <= 0) ? "[FF0000]" : "[FFFFFF]");
        specialTimes.text = string.Format("{0}{1}[-]/{2}", str, num, dailyNormalTrainCount);
        OnUpdateItem();
    }

    public void RefreshGuardianLevel(RefGuardianLevel _level, int _exp)
    {
        for (int i = 0; i < _level.StarLevel; i++)
        {
            starList[i].gameObject.SetActive(true);
        }
        for (int j = _level.StarLevel; j < starList.Length; j++)
        {
            starList[j].gameObject.SetActive(false);
        }
        // Fraction of the current level filled, e.g. 30 of 120 gives 0.25.
        expProgress.value = (float)_exp / (float)_level.UpgradeExp;
        // A level at or above the number of entries in the level map counts as the last level and
        // shows the full-level text instead of numbers.
        if (_level.Level >= RefGuardianLevel.guardianLevelMap.Count)
        {
            expValue.text = GameMessage.GetLang("FullLevel");
        }
        else
        {
            expValue.text = string.Format("{0}/{1}", _exp, _level.UpgradeExp);
        }
    }

    private void NormalTrain()
    {
        if (PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.IsMax())
        {
            GameMessage.ShowMessage("GuardianMaxLevel");
            return;
        }
        int dailyRefreshValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRValue_NormalTrainCount);
        // Daily normal trainings are used up. A player at max VIP level only gets a message, and
        // others get a prompt whose confirm button opens the recharge window.
        if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyNormalTrainCount <= dailyRefreshValue)
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().IsMaxLv)
            {
                GameMessage.ShowMessage("TrainGuardianUseMax");
            }
            else
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TrainGuardianNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
            }
        }
        else
        {
            // Price looked up with today's count, as in OnUpdateItem, so the charged amount
            // matches the displayed price.
            int normalGuardianCostGold = RefCrystalPrice.GetRefCrystalPrice(dailyRefreshValue).NormalGuardianCostGold;
            if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PT_Money, normalGuardianCostGold, true))
            {
                PluginSingleton<GuardianMgr>.Instance.Send_UpgradeGuardian(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid, 1);
            }
        }
    }

    private void SpecialTrain()
    {
        if (PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.IsMax())
        {
            GameMessage.ShowMessage("GuardianMaxLevel");
            return;
        }
        int dailyRefreshValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRValue_SpecialTrainCount);
        // The limit prompt appears only when material is short and the daily special count is used
        // up. With enough material the request goes straight to the currency check.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian < PluginSingleton<GeneralDefine>.Instance.SpecialGuardianCostMat && PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailySpecialTrainCount <= dailyRefreshValue)
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().IsMaxLv)
            {
                GameMessage.ShowMessage("TrainGuardianUseMax");
            }
            else
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TrainGuardianNotEnough"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
            }
        }
        else if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Guardian, PluginSingleton<GeneralDefine>.Instance.SpecialGuardianCostMat, false))
        {
            PluginSingleton<GuardianMgr>.Instance.Send_UpgradeGuardian(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid, 2);
        }
    }

    public void OnUpgradeGuardian(c2g.S_UpgradeGuardian.data data)
    {
        upgradeInfo = data;
        // Any result other than OK only shows the result name as a message; the reply is still
        // kept in upgradeInfo.
        if (data.result == core.ProtoEnum.GeneralErrorResult.OK)
        {
            // A crit of 2 or more shows its value and replays the crit popup tween from the start.
            if (data.critPower >= 2)
            {
                critPower.text = GeneralDefine.Damage2String(data.critPower.ToString(), LabelType.CriticalHit);
                critGo.ResetTween(true);
                critGo.BeginTween(true, true);
            }
            // Type 1, the value NormalTrain sends, plays the effect on the normal button; any
            // other type uses the special button.
            if (data.type == 1)
            {
                UINormalEffect.BeginEffect(BaseWindowWrapper<GuardianWindow>.instance, "UI_Shouhushou_04", btnNormal.gameObject, 0f, 2f, true);
            }
            else
            {
                UINormalEffect.BeginEffect(BaseWindowWrapper<GuardianWindow>.instance, "UI_Shouhushou_04", btnSpecial.gameObject, 0f, 2f, true);
            }
            growthTime = -0.25f;
            // Starting from the displayed value lets a reply that arrives mid-animation continue
            // smoothly instead of jumping back.
            startTotalExp = currentTotalExp;
            targetTotalExp = (float)RefGuardianLevel.GetTotalExp(data.nowLevel) + data.nowExp;
            UINormalEffect.BeginEffect(BaseWindowWrapper<GuardianWindow>.instance, "UI_Shouhushou_05", expProgress.gameObject);
            // GrowthExp now runs every frame until growthTime reaches 1 and it unhooks itself.
            EventDelegate.Add(WindowManager.Instance.onUpdate, GrowthExp);
        }
        else
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
    }
}
