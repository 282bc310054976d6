/*
 * Shows a card's stats before and after a wake-up, together with a model preview of the resulting
 * card. OnInitUIControlLogic binds each control pair into arrays indexed by eWakeUpUIItemType.
 * OpenWindow opens the window, fills both columns through RefreshAttrUI and replaces the preview.
 * The UI_awaken effect starts in OnPreOpen and stops in OnPreClose, and OnClose destroys the
 * preview so it does not outlive the window.
 */
using UnityEngine;

/// <summary>
/// 武神成功提示面板
/// </summary>
public class WakeUpSuccessWindow : BaseWindowWrapper<WakeUpSuccessWindow>
{
    /// <summary>
    /// 武神界面类型
    /// </summary>
    private enum eWakeUpUIItemType
    {
        /// <summary>
        /// Values double as array indices: Before is 0 and after is 1.
        /// </summary>
        eWUUIIT_Before = 0,     //突破前
        eWUUIIT_after,          //突破后

        /// <summary>
        /// Count of real entries (2), used as the length of every per-side array; it is not a valid
        /// side itself.
        /// </summary>
        eWUUIIT_Cnt,
    }

    /// <summary>
    /// 头像
    /// </summary>
    private UITexture avater;

    /// <summary>
    /// 头像预览
    /// </summary>
    private ModelPreview avatarPreview;

    /// <summary>
    /// 生命文本框
    /// </summary>
    private UILabel[] hpLabel = new UILabel[(int)eWakeUpUIItemType.eWUUIIT_Cnt];

    /// <summary>
    /// 攻击文本框
    /// </summary>
    private UILabel[] attackLabel = new UILabel[(int)eWakeUpUIItemType.eWUUIIT_Cnt];

    /// <summary>
    /// 防御文本框
    /// </summary>
    private UILabel[] defendLabel = new UILabel[(int)eWakeUpUIItemType.eWUUIIT_Cnt];

    /// <summary>
    /// 主动技能
    /// </summary>
    private UISprite[] skillSprite = new UISprite[(int)eWakeUpUIItemType.eWUUIIT_Cnt];

    /// <summary>
    /// 所属系
    /// </summary>
    private UISprite[] elemSprite = new UISprite[(int)eWakeUpUIItemType.eWUUIIT_Cnt];

    public void OpenWindow(CardInfo _beforeCardInfo, CardInfo _afterCardInfo)
    {
        // Both cards are required; if either is null nothing opens.
        if (_beforeCardInfo == null || _afterCardInfo == null)
        {
            return;
        }

        BaseWindowWrapper<WakeUpSuccessWindow>.Open();

        // 突破前属性
        RefreshAttrUI(eWakeUpUIItemType.eWUUIIT_Before, _beforeCardInfo);

        // 突破后属性
        RefreshAttrUI(eWakeUpUIItemType.eWUUIIT_after, _afterCardInfo);

        // 头像
        ModelPreviewManager.Instance.DestroyModelPreview(avatarPreview, avater.parent.gameObject, avater);
        // The previous preview is destroyed first so repeated calls do not stack previews; the new
        // one is built from the after card's data.
        avatarPreview = ModelPreviewManager.Instance.CreateModelPreview(_afterCardInfo.cardData, avater, null);

        // Drag and click on the texture go to the new preview; plain assignment replaces the
        // handlers from any previous call.
        UIEventListener.Get(avater.gameObject).onDrag = avatarPreview.DragAvatar;
        UIEventListener.Get(avater.gameObject).onClick = avatarPreview.ClickAvatar;
    }

    /// <summary>
    /// 初始化UI控件事件
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Before-side controls; the defence values go to the Lbl_Energy labels.
        hpLabel[(int)eWakeUpUIItemType.eWUUIIT_Before] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_Hp");
        attackLabel[(int)eWakeUpUIItemType.eWUUIIT_Before] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_Atk");
        defendLabel[(int)eWakeUpUIItemType.eWUUIIT_Before] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_Energy");
        skillSprite[(int)eWakeUpUIItemType.eWUUIIT_Before] = uiPrefab.GetChildControl<UISprite>("Effect/Spt_SkillBefore/Spt_Icon");
        elemSprite[(int)eWakeUpUIItemType.eWUUIIT_Before] = uiPrefab.GetChildControl<UISprite>("Effect/Spt_Before");

        // After-side controls use the Next and After variants of the same paths.
        hpLabel[(int)eWakeUpUIItemType.eWUUIIT_after] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_HpNext");
        attackLabel[(int)eWakeUpUIItemType.eWUUIIT_after] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_AtkNext");
        defendLabel[(int)eWakeUpUIItemType.eWUUIIT_after] = uiPrefab.GetChildControl<UILabel>("Container_Num/Lbl_EnergyNext");
        skillSprite[(int)eWakeUpUIItemType.eWUUIIT_after] = uiPrefab.GetChildControl<UISprite>("Effect/Spt_SkillAfter/Spt_Icon");
        elemSprite[(int)eWakeUpUIItemType.eWUUIIT_after] = uiPrefab.GetChildControl<UISprite>("Effect/Spt_After");

        avater = uiPrefab.GetChildControl<UITexture>("Texture_Hero");
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // 升级/突破成功效果
        UIWidgetEffect.BeginEffect(this, "UI_awaken", uiPrefab, false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        UIWidgetEffect.StopEffect(uiPrefab);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Pairs with the creation in OpenWindow; the next OpenWindow also calls this destroy
        // first.
        ModelPreviewManager.Instance.DestroyModelPreview(avatarPreview, avater.parent.gameObject, avater);
    }

    private void RefreshAttrUI(eWakeUpUIItemType _type, CardInfo _cardInfo)
    {
        // Rejects eWUUIIT_Cnt and any other value outside the two array slots, which would index
        // past the arrays.
        if (_type != eWakeUpUIItemType.eWUUIIT_Before && _type != eWakeUpUIItemType.eWUUIIT_after)
        {
            return;
        }

        if (_cardInfo == null)
        {
            return;
        }

        // Basic stats are rounded to whole numbers with F0; e.g. 1234.6 shows as 1235.
        hpLabel[(int)_type].text = _cardInfo.GetBasicHp().ToString("F0");
        attackLabel[(int)_type].text = _cardInfo.GetBasicAtk().ToString("F0");
        defendLabel[(int)_type].text = _cardInfo.GetBasicDef().ToString("F0");

        // The element icon comes from the card's ElementID, and the skill icon from its active
        // skill's info row.
        RefIcon.SetSprite(elemSprite[(int)_type], PluginSingleton<GeneralDefine>.Instance.GetElementIcon(_cardInfo.cardData.ElementID));
        RefIcon.SetSprite(skillSprite[(int)_type], RefSkillInfo.GetRefSkillInfo(_cardInfo.cardData.ActiveSkillID).IconId);
    }
}
