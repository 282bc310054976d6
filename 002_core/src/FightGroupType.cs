/// <summary>
/// Side of a fight object in combat messages.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum FightGroupType
{
    Attack,
    Defend,
    A,
    ATTACK,
    ATTACKER,
    ATTACK_FIGHTER,
    Attacker,
    B,
    DEFEND,
    DEFENDER,
    DEFENDER_FIGHTER,
    Defenser,
    Deffender,
    FELLOW,
    FGROUP_ATTACK,
    FGROUP_DEFEND,
    FightGroupType_Attacker,
    FightGroupType_Defender,
    FightGroup_Attack,
    FightGroup_Defense,
    HERO,
    LEFT,
    MONSTER,
    Player,
    RIGHT,
    TEAM,
}
