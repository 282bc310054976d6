/*
 * Shows the result of a card quality upgrade: the card before and after, each card's power, and
 * any passive skill the new quality unlocks. SetData builds the "before" card by cloning the
 * upgraded one and lowering its quality by one, then recomputes passives and runes. The background
 * height grows only when a new skill panel is shown.
 */
using System;
using UnityEngine;

/// <summary>
/// 卡牌突破成功
/// </summary>
public class QualityUpSuccessWindow : BaseWindowWrapper<QualityUpSuccessWindow>
{
    private UIButton btnSure;
    private UISprite sptSkillIcon;
    private UILabelEx lblSkillName;
    private UILabelEx lblSkillDesc;
    private UILabelEx lblScoreBrfore;
    private UILabelEx lblScoreAfter;
    private GameObject skillGo;
    private UIWidget bgWidget;
    /// <summary>
    /// Background heights: 555 without the new-skill section, and 820 when it is shown.
    /// </summary>
    private int NormalHeight = 555;
    private int HasHeight = 555 + 265;

    UIBaseCardGroup beforeCard = new UIBaseCardGroup();
    UIBaseCardGroup afterCard = new UIBaseCardGroup();

    protected override void OnInitUIControlLogic()
    {
        beforeCard.InitGroup(uiPrefab.GetChildControl<Transform>("Before").gameObject);
        afterCard.InitGroup(uiPrefab.GetChildControl<Transform>("After").gameObject);
        lblScoreBrfore = uiPrefab.GetChildControl<UILabelEx>("Lbl_DpsBefore");
        lblScoreAfter = uiPrefab.GetChildControl<UILabelEx>("Lbl_DpsAfter");
        btnSure = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        lblSkillName = uiPrefab.GetChildControl<UILabelEx>("Container_NewSkill/Lbl_SkillName");
        lblSkillDesc = uiPrefab.GetChildControl<UILabelEx>("Container_NewSkill/Lbl_Content");
        sptSkillIcon = uiPrefab.GetChildControl<UISprite>("Container_NewSkill/Spt_Skill");
        skillGo = uiPrefab.GetChildControl<Transform>("Container_NewSkill").gameObject;
        bgWidget = uiPrefab.GetChildControl<UIWidget>("Container_Bg");
        EventDelegate.Set(btnSure.onClick, DoClose);
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        // The window's tween plays forward on each open; SetData resets it first.
        uiPrefab.BeginTween(true, false);        
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
    }
    /// <summary>
    /// 设置卡牌升招成功信息
    /// </summary>
    public void SetData(CardInfo afterCardInfo)
    {
        uiPrefab.ResetTween();
        // The pre-upgrade state is rebuilt rather than passed in. The clone has its quality
        // lowered by one, and its passives and runes are refreshed so its power reflects that
        // quality.
        CardInfo beforeCardInfo = afterCardInfo.CloneAll();
        beforeCardInfo.quality -= 1;
        beforeCardInfo.RefreshPassive();
        beforeCardInfo.RefreshRune();
        int beforePower = beforeCardInfo.GetCardPower(TeamType.Normal);
        int afterPower = afterCardInfo.GetCardPower(TeamType.Normal);
        // Min and max keep the smaller power on the left, even if the rebuilt card would score
        // higher.
        lblScoreBrfore.text = Mathf.Min(beforePower, afterPower).ToString();
        lblScoreAfter.text = Mathf.Max(beforePower, afterPower).ToString();
        beforeCard.SetCardGroupValue(beforeCardInfo);
        afterCard.SetCardGroupValue(afterCardInfo);
        // PassiveSkillNum, indexed by quality, gives how many passive skills are unlocked. Equal
        // counts mean no new skill panel.
        int beforeSkillNum = PluginSingleton<GeneralDefine>.Instance.PassiveSkillNum[(int)beforeCardInfo.quality];
        int afterSkillNum = PluginSingleton<GeneralDefine>.Instance.PassiveSkillNum[(int)afterCardInfo.quality];
        if (afterSkillNum == beforeSkillNum)
        {
            skillGo.SetActive(false);
            bgWidget.height = NormalHeight;
        }
        else//突破后有新的被动技能
        {
            skillGo.SetActive(true);
            bgWidget.height = HasHeight;
            if (afterCardInfo.cardData.PassiveSkillID.Count < afterSkillNum)
            {
                Debug.LogError("被动技能数量少于解锁数量:" + afterCardInfo.cardData.ID);
                skillGo.SetActive(false);
                return;
            }
            // The newest unlocked skill is the last one counted. Example: the count rising from 2
            // to 3 reads PassiveSkillID[2].
            int afterSkillID = afterCardInfo.cardData.PassiveSkillID[afterSkillNum - 1];
            RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(afterSkillID);
            if (refSkillInfo == null)
                return;
            lblSkillName.text = refSkillInfo.GetSkillName();
            lblSkillDesc.text = refSkillInfo.GetSkillDesc(1);
            RefIcon.SetSprite(sptSkillIcon, refSkillInfo.IconId);
        }
    }
}
