/// <summary>
/// Kind of attack an actor casts, carried by combat messages.
/// Member order sets the values (0, 1, 2 ...); the names at the end are the views' names of the
/// same kinds (one value each).
/// </summary>
public enum AttackType
{
    NormalAttack,
    ActiveSkill,
    PassiveSkill,
    AttackType_Attack_Three,
    AttackType_Cri,
    AttackType_Talent,
    CastPassive,
    ExtraActiveSkill,
    ExtraSkillOne,
    ExtraSkillTwo,
    SingularPreAttack,
    SpecAttack,
    AttackType_Normal = NormalAttack,
    Normal = NormalAttack,
    AttackType_Spec = SpecAttack,
    SpecialAttack = SpecAttack,
    SpecSkill = SpecAttack,
    AttackType_Skill = ActiveSkill,
    AttackType_Skill_Two = ExtraActiveSkill,
    AttackType_Skill_Three = ExtraSkillOne,
    AttackType_Skill_Four = ExtraSkillTwo,
}
