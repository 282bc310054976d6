/*
 * Fills a popup with the details of one skill and then calls DoOpen. Callers pick one of three
 * entry methods, and each one returns without opening when the skill is null. The controls are
 * looked up once in OnInitUIControlLogic, and every Open method writes all seven of them, so no
 * text from an earlier skill survives. Break stages are found by probing RefBreakSkill with level
 * 1, 2, 3… until a lookup returns null. The last level found becomes the shown maximum, and each
 * stage that has an extra skill adds one colored line.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡牌技能详细
/// </summary>
public class CardSkillWindow : BaseWindowWrapper<CardSkillWindow>
{
    UILabelEx skillName;
    UILabelEx skillLevel;
    UISprite skillIcon;
    UILabelEx skillIntro;
    UILabelEx skillDesc;
    UILabelEx skillEffect;
    UILabelEx skillIdx;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        skillName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        skillLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_Lv");
        skillIcon = uiPrefab.GetChildControl<UISprite>("Grid/Spt_Icon");
        skillIntro = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");
        skillDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Value");
        skillEffect = uiPrefab.GetChildControl<UILabelEx>("Lbl_Effect");
        skillIdx = uiPrefab.GetChildControl<UILabelEx>("Lbl_1");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    /// <summary>
    /// Used for an active skill with breakthrough stages. For example, if stages 1 to 3 exist and
    /// _skillLevel is 2, the label reads "2/3". Stages 1 and 2 get the first color and stage 3 gets
    /// the second. If no stage 1 exists, the maximum stays 1 and the effect text is empty.
    /// </summary>
    public void OpenBreakSkillDetail(RefSkillInfo _skill, int _skillLevel)
    {
        if (_skill == null)
        {
            return;
        }
        skillName.text = _skill.GetSkillName();
        int maxSkillLv = 1;
        List<string> breakSkillDesc = new List<string>();
        for (int breakLv = 1; true; breakLv++)
        {
            RefBreakSkill breakSkill = RefBreakSkill.GetBreakSkill(_skill.SkillId, breakLv);
            if (breakSkill == null)
            {
                break;
            }
            else
            {
                maxSkillLv = breakLv;
                // A stage with no extra skill still counts toward the maximum level but adds no
                // line. The extra skill's description is always taken at level 1.
                if (breakSkill.ExtraSkill != 0)
                {
                    RefSkillInfo extraSkill = RefSkillInfo.GetRefSkillInfo(breakSkill.ExtraSkill);
                    string color = _skillLevel >= breakLv ? "[FF4800]" : "[888888]";
                    breakSkillDesc.Add((GameMessage.GetLang("$Win_ActiveSkill_StageEffect", breakLv) + extraSkill.GetSkillDesc(1)).FormatColorString(color));
                }
            }
        }
        skillLevel.text = string.Format("{0}/{1}", _skillLevel, maxSkillLv);
        RefIcon.SetSprite(skillIcon, _skill.IconId);
        skillIntro.text = _skill.GetSkillIntroduce(_skillLevel);
        skillDesc.text = _skill.GetSkillDesc(_skillLevel);
        skillEffect.text = string.Join("\n", breakSkillDesc.ToArray());
        skillIdx.text = GameMessage.GetLang("RageCost");

        DoOpen();
    }

    /// <summary>
    /// The stage table is read from _actSkill, not from _skill, and only when _major is true.
    /// Otherwise the effect text is cleared and the maximum is fixed at 10. _extraIntro is appended
    /// after the skill's own introduction.
    /// </summary>
    public void OpenConvergenceSkillDetail(RefSkillInfo _skill, int _skillLevel, string _extraIntro, RefSkillInfo _actSkill, bool _major)
    {
        if (_skill == null)
        {
            return;
        }

        skillName.text = _skill.GetSkillName();

        int maxSkillLv = 1;
        if(_major)
        {
            List<string> breakSkillDesc = new List<string>();
            for (int breakLv = 1; true; breakLv++)
            {
                RefBreakSkill breakSkill = RefBreakSkill.GetBreakSkill(_actSkill.SkillId, breakLv);
                if (breakSkill == null)
                {
                    break;
                }
                else
                {
                    maxSkillLv = breakLv;
                    if (breakSkill.ExtraSkill != 0)
                    {
                        RefSkillInfo extraSkill = RefSkillInfo.GetRefSkillInfo(breakSkill.ExtraSkill);
                        string color = _skillLevel >= breakLv ? "[FF4800]" : "[888888]";
                        breakSkillDesc.Add((GameMessage.GetLang("$Win_ActiveSkill_StageEffect", breakLv) + extraSkill.GetSkillDesc(1)).FormatColorString(color));
                    }
                }
            }
            skillEffect.text = string.Join("\n", breakSkillDesc.ToArray());
        }
        else
        {
            skillEffect.text = string.Empty;
            maxSkillLv = 10;
        }

        skillLevel.text = string.Format("{0}/{1}", _skillLevel, maxSkillLv);
        RefIcon.SetSprite(skillIcon, _skill.IconId);
        skillIntro.text = _skill.GetSkillIntroduce(_skillLevel) +_extraIntro;
        skillDesc.text = _skill.GetSkillDesc(_skillLevel);
        skillIdx.text = GameMessage.GetLang("RageCost");



        DoOpen();
    }

    /// <summary>
    /// _passiveSkillIdx is zero-based, so index 0 is shown as 1 in the passiveSkillIdx text.
    /// Passive skills have no stage list, so the effect label is cleared.
    /// </summary>
    public void OpenNormalSkillDetail(RefSkillInfo _skill, int _skillLevel, int _passiveSkillIdx)
    {
        if(_skill == null)
        {
            return;
        }

        skillName.text = _skill.GetSkillName();
        skillLevel.text = GameMessage.GetLang("skillLevel", _skillLevel);
        RefIcon.SetSprite(skillIcon, _skill.IconId);
        skillIntro.text = _skill.GetSkillIntroduce(_skillLevel);
        skillDesc.text = _skill.GetSkillDesc(_skillLevel);

        skillEffect.text = string.Empty;
        skillIdx.text = GameMessage.GetLang("passiveSkillIdx", _passiveSkillIdx + 1);

        DoOpen();

    }
}
