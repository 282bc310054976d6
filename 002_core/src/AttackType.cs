/// <summary>
/// Kind of attack an actor casts, carried by combat messages.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum AttackType
{
    NormalAttack,
    ActiveSkill,
    PassiveSkill,
    AttackType_Attack_Three,
    AttackType_Cri,
    AttackType_Normal,
    AttackType_Skill,
    AttackType_Skill_Four,
    AttackType_Skill_Three,
    AttackType_Skill_Two,
    AttackType_Spec,
    AttackType_Talent,
    CastPassive,
    ExtraActiveSkill,
    ExtraSkillOne,
    ExtraSkillTwo,
    Normal,
    SingularPreAttack,
    SpecAttack,
    SpecSkill,
    SpecialAttack,
}
