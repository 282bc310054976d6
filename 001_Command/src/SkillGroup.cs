/*
 * Shows a skill icon that displays a tooltip while pressed. The constructor binds the icon and a
 * press/release trigger, then clears the icon. SetGroupValue stores the skill and level that
 * PressSkill uses, and release hides the tooltip.
 */
using UnityEngine;

public class SkillGroup
{
    private UISprite skillSprite;
    private UIEventTrigger skillTrigger;

	private RefSkillInfo skillInfo;
    private int skillLv;

    public SkillGroup(GameObject _parent)
    {
        skillSprite = _parent.GetChildControl<UISprite>("Spt_Icon");
        // Adds the trigger only if the object lacks one.
        skillTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        EventDelegate.Set(skillTrigger.onPress, PressSkill);
        EventDelegate.Set(skillTrigger.onRelease, ItemToolTips.Instance.HideToolTips);
        RefIcon.SetSprite(skillSprite, string.Empty);
    }

    /// <summary>
    /// Presss the skill.
    /// </summary>
    public void PressSkill()
    {
        // Pressing before a skill is set, or after a null skill, shows nothing.
        if (skillInfo != null)
        {
            ItemToolTips.Instance.ShowItemTips(skillTrigger.gameObject, UIWidget.Pivot.Left, skillInfo.IconId, skillInfo.GetSkillName(), GameMessage.GetLang("RageCost") + ":" + skillInfo.RageCost.ToString(), skillInfo.GetSkillIntroduce(skillLv));
        }
    }

    /// <summary>
    /// 设置技能数据
    /// </summary>
    /// <param name="_skill"></param>
    /// <param name="_skillLv"></param>
    public void SetGroupValue(RefSkillInfo _skill, int _skillLv)
    {
        skillInfo = _skill;
        skillLv = _skillLv;
        // A null skill clears the icon.
        RefIcon.SetSprite(skillSprite, skillInfo != null ? skillInfo.IconId : string.Empty);
    } 
}
