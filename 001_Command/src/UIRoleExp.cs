/*
 * Animates a card's experience gain after a team update. SetGroupValue shows the old level and
 * bar, and turns the old and new exp into cumulative totals by adding RefCardExp.GetTotalExp of
 * each level. BeginAddExp then hooks UpgradeExp into the level label's update callback, which
 * eases the total toward the target and works out the level and bar again on each call.
 * SetGroupValue must run before BeginAddExp.
 */
using UnityEngine;

public class UIRoleExp : UIGroup
{
    private UISprite portrait;      //头像
    private UISprite quality;       //品质
    private UILabelEx labelLevel;   //等级
    private UIProgressBarEx expProgress; //进度条
    private UILabelEx expValue;     //进度条数值
    private UILabelEx addExp;       //增加了的经验值
    private UILabelEx cardName;     //卡片的名字

    private float targetExp;       //目标值
    private float currentExp;      //当前值
    private int totalAddExp;        //一共添加的经验
    private int targetLevel;        //目标等级
    private int oldLevel;       //原来的等级
    private float threshold = 0;    //差值

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
        quality = _parent.GetChildControl<UISprite>("Spt_Quality");
        labelLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
        expProgress = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Exp");
        expValue = _parent.GetChildControl<UILabelEx>("UIPrg_Exp/Lbl_Num");
        addExp = _parent.GetChildControl<UILabelEx>("UIPrg_Exp/Lbl_Content");
        cardName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
    }

    /// <summary>
    /// 设置卡片属性
    /// </summary>
    /// <param name="_data"></param>
    public void SetGroupValue(core.CardTeamUpdateInfo.msg _data = null)
    {
        sid = _data != null ? _data.sId : 0;
        parent.SetActive(_data != null);

        if (_data == null)
        {
            ClearGroup();
            return;
        }

        // Expects the card with this sid to be in the player's card list.
        var card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid);
        RefIcon.SetSprite(portrait, RefModel.GetModel(card.cardData.ModelID).GetIconID());
        RefIcon.SetSprite(quality, card.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(card.quality));

        //exp
        labelLevel.text = "[b]" + _data.oldGrade;
        oldLevel = _data.oldGrade;
        var getTotalExpOld = RefCardExp.GetTotalExp(oldLevel);
        var getUpgradeExp = RefCardExp.GetUpgradeExp(oldLevel);

        // Exp within a level is made cumulative so the animation can cross levels. Old level 5
        // with 30 exp and GetTotalExp(5) = 400 gives 430.
        currentExp = _data.oldExp + getTotalExpOld;
        expProgress.value = (float)_data.oldExp / (float)getUpgradeExp;
        expValue.text = string.Format("{0}/{1}", _data.oldExp, getUpgradeExp);
        cardName.text = card.cardData.GetName();

        targetLevel = _data.currGrade;
        targetExp = _data.currExp + RefCardExp.GetTotalExp(targetLevel);
        // Equals targetExp minus the old cumulative total; going from 430 to 520 shows +90.
        totalAddExp = RefCardExp.GetTotalExp(targetLevel) + _data.currExp - (RefCardExp.GetTotalExp(oldLevel) + _data.oldExp);
        addExp.text = string.Empty;
        // threshold restarts at 0 so the next animation begins from the old value.
        threshold = 0;
        addExp.gameObject.SetActive(false);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        EventDelegate.Remove(labelLevel.UpdateCallBack, UpgradeExp);
    }

    public void BeginAddExp()
    {
        EventDelegate.Add(labelLevel.UpdateCallBack, UpgradeExp);
        addExp.gameObject.SetActive(true);
    }

    private void UpgradeExp()
    {
        // threshold grows by real elapsed seconds, is capped at 1, and serves as the lerp factor.
        // Each call closes a growing share of the remaining gap, so the total reaches the target
        // within about a second.
        threshold += RealTime.deltaTime;
        threshold = Mathf.Min(threshold, 1f);
        currentExp = Mathf.Lerp(currentExp, targetExp, threshold);

        if (threshold >= 1)
        {
            EventDelegate.Remove(addExp.UpdateCallBack, UpgradeExp);
        }

        // The level is found again from the running total, so the label and bar roll over each
        // level crossed. With level 6 starting at 500 and needing 120, a total of 520 shows
        // 20/120.
        var level = RefCardExp.GetLevelByExp((int)currentExp);
        labelLevel.text = "[b]" + level;
        addExp.text = "[b]" + GameMessage.GetLang("En_Exp") + " +" + totalAddExp;

        var getTotalExpOld = RefCardExp.GetTotalExp(level);
        var getUpgradeExp = RefCardExp.GetUpgradeExp(level);

        expProgress.value = (currentExp - getTotalExpOld) / getUpgradeExp;
        expValue.text = string.Format("{0:F0}/{1}", currentExp - getTotalExpOld, getUpgradeExp);
    }
}
