/*
 * Declares a window wrapper that adds no members, so its behaviour comes from its base.
 */
using UnityEngine;

public class CardTeamRuleWindow : BaseWindowWrapper<CardTeamRuleWindow>
{
}
