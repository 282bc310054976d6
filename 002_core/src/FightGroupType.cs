/// <summary>
/// Side of a fight object in combat messages.
/// Two sides: every other name is one of them (the attacker's or the defender's).
/// </summary>
public enum FightGroupType
{
    Attack,
    Defend,
    A = Attack,
    ATTACK = Attack,
    ATTACKER = Attack,
    ATTACK_FIGHTER = Attack,
    Attacker = Attack,
    B = Defend,
    DEFEND = Defend,
    DEFENDER = Defend,
    DEFENDER_FIGHTER = Defend,
    Defenser = Defend,
    Deffender = Defend,
    FELLOW = Attack,
    FGROUP_ATTACK = Attack,
    FGROUP_DEFEND = Defend,
    FightGroupType_Attacker = Attack,
    FightGroupType_Defender = Defend,
    FightGroup_Attack = Attack,
    FightGroup_Defense = Defend,
    HERO = Attack,
    LEFT = Attack,
    MONSTER = Defend,
    Player = Attack,
    RIGHT = Defend,
    TEAM = Attack,
}
