/*
 * Fills and shows a before/after comparison panel once a card has gained a star.
 * OnInitUIControlLogic binds two card groups and nine labels from the prefab. CardStarUpSuccess
 * then computes per-level growth at the previous and the current star level, writes percentage and
 * total-gain text, resets the tween and opens the window. OnOpen plays that tween, while OnPreOpen
 * and OnPreClose add and remove DoClose on Launch.OnClickReturn as a pair, so the return action
 * closes this window only while it is open.
 */
using UnityEngine;
using c2g;

/// <summary>
/// 星级升级成功窗口
/// </summary>
public class StarUpSuccessWindow: BaseWindowWrapper<StarUpSuccessWindow>
{
    /// <summary>
    /// 升星成功前生命提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx preGrowthHp;

    /// <summary>
    /// 升星成功前物理攻击力提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx preGrowthAtk;

    /// <summary>
    /// 升星成功前防御力提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx preGrowthDef;

    /// <summary>
    /// 升星成功后生命提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx curGrowthHp;

    /// <summary>
    /// 升星成功后物理攻击力提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx curGrowthAtk;

    /// <summary>
    /// 升星成功后防御力提升百分比 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx curGrowthDef;

    /// <summary>
    /// 提升生命值 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx additionHp;

    /// <summary>
    /// 提升物理攻击力 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx additionAtk;

    /// <summary>
    /// 提升防御值 文本前缀为"Lbl_"
    /// </summary>
    private UILabelEx additionDef;

    /// <summary>
    /// 升星成功的前卡牌属性
    /// </summary>
    private UIBaseCardGroup preCard = new UIBaseCardGroup();

    /// <summary>
    /// 升星成功的后卡牌属性
    /// </summary>
    private UIBaseCardGroup curCard = new UIBaseCardGroup();

    /// <summary>
    /// 初始化UI控件事件
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // 升星成功卡牌属性
        preCard.InitGroup(uiPrefab.GetChildControl<Transform>("Before").gameObject);
        preGrowthHp = uiPrefab.GetChildControl<UILabelEx>("Lbl_LiveUpdateBefore");
        preGrowthAtk = uiPrefab.GetChildControl<UILabelEx>("Lbl_ATKUpdateBefore");
        preGrowthDef = uiPrefab.GetChildControl<UILabelEx>("Lbl_DefUpdateBefore");

        // 升星后的卡
        curCard.InitGroup(uiPrefab.GetChildControl<Transform>("After").gameObject);
        curGrowthHp = uiPrefab.GetChildControl<UILabelEx>("Lbl_LiveUpdateAfter");
        curGrowthAtk = uiPrefab.GetChildControl<UILabelEx>("Lbl_ATKUpdateAfter");
        curGrowthDef = uiPrefab.GetChildControl<UILabelEx>("Lbl_DefUpdateAfter");
        additionHp = uiPrefab.GetChildControl<UILabelEx>("Lbl_LiveAfter");
        additionAtk = uiPrefab.GetChildControl<UILabelEx>("Lbl_ATKAfter");
        additionDef = uiPrefab.GetChildControl<UILabelEx>("Lbl_DefAfter");
    }

    /// <summary>
    /// 打开之前处理事件
    /// </summary>
    protected override void OnPreOpen()
    {
        // Paired with the removal in OnPreClose; without that removal DoClose would stay attached
        // to the return action after the window has closed.
        base.OnPreOpen();

        // 注册事件
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    /// <summary>
    /// 打开后处理事件
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        uiPrefab.BeginTween(true, false);
    }

    /// <summary>
    /// 关闭之前处理事件
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();

        // 取消注册事件
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    /// <summary>
    /// 关闭后处理事件
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 显示卡牌升星成功后起到属性面板
    /// </summary>
    /// <param name="_card"></param>
    public void CardStarUpSuccess(CardInfo _card)
    {
        // The card already holds its new star level, so the previous level is one lower; e.g.
        // starLevel 4 gives beforeStar 3 and afterStar 4.
        int beforeStar = _card.starLevel-1;
        int afterStar = _card.starLevel;
        RefCard refCard = _card.cardData;

        // 星级前属性
        float afterHp = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], beforeStar) * refCard.GrowMaxHp;
        // afterHp, afterAtk and afterDef, the line above included, hold growth at beforeStar: the
        // star addition for the card's first StarLevel entry at that level, times the card's base
        // growth for the stat.
        float afterAtk = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], beforeStar) * refCard.GrowAttack;
        float afterDef = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], beforeStar) * refCard.GrowDefense;

        // 升星前属性
        preCard.SetCardGroupValue(_card);
        // The pre-star group reuses the same card data, then overrides its star display with
        // beforeStar, so the two groups show one card at two levels.
        preCard.SetStar(beforeStar);
        preCard.SetStarNormal(beforeStar);//预览成功窗口中假的卡

        // Growth is shown as a percentage of the base stat by dividing by Base/100; e.g. growth 25
        // with CardHpBase 1000 gives 25 / 10, shown as "2.50" (F2, two decimals).
        preGrowthHp.text = string.Format("{0:F2}", (afterHp / (PluginSingleton<GeneralDefine>.Instance.CardHpBase / 100f)));
        preGrowthAtk.text = string.Format("{0:F2}", (afterAtk / (PluginSingleton<GeneralDefine>.Instance.CardAtkBase / 100f)));
        preGrowthDef.text = string.Format("{0:F2}", (afterDef / (PluginSingleton<GeneralDefine>.Instance.CardDefBase / 100f)));

        // 星级后属性
        float preHp = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], afterStar) * refCard.GrowMaxHp;
        // preHp, preAtk and preDef hold growth at afterStar, the card's current star level,
        // computed the same way as the values above.
        float preAtk = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], afterStar) * refCard.GrowAttack;
        float preDef = PluginSingleton<GeneralDefine>.Instance.GetStarAddition(refCard.StarLevel[0], afterStar) * refCard.GrowDefense;

        // 升星后属性
        curCard.SetCardGroupValue(_card);
        // curCard keeps the star level set by SetCardGroupValue(_card), the new one, and its
        // percentages use the same base-stat division as the pre-star labels.
        curGrowthHp.text = string.Format("{0:F2}", (preHp / (PluginSingleton<GeneralDefine>.Instance.CardHpBase / 100f)));
        curGrowthAtk.text = string.Format("{0:F2}", (preAtk / (PluginSingleton<GeneralDefine>.Instance.CardAtkBase / 100f)));
        curGrowthDef.text = string.Format("{0:F2}", (preDef / (PluginSingleton<GeneralDefine>.Instance.CardDefBase / 100f)));

        // The total gain is the per-level growth difference times the card level, rounded to a
        // whole number with a leading plus; e.g. a difference of 1.5 at level 40 shows "+60".
        additionHp.text = string.Format("+{0:F0}", ((preHp - afterHp) * _card.level));
        additionAtk.text = string.Format("+{0:F0}", ((preAtk - afterAtk) * _card.level));
        additionDef.text = string.Format("+{0:F0}", ((preDef - afterDef) * _card.level));

        // Reset here, before DoOpen, so that BeginTween in OnOpen starts the entrance tween again
        // on every call.
        uiPrefab.ResetTween(false);

        DoOpen();
    }
}
