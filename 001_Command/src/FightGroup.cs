/*
 * Declares a class built from a fight-group type and a dungeon; its constructor body is empty, so
 * neither argument is kept.
 */
using UnityEngine;

public class FightGroup 
{
    public FightGroup(FightGroupType type, BaseDungeon dungeon)
    {

    }
}
