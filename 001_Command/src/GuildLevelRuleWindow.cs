/*
 * Window for the guild dungeon rules, opened from GuildLevelWindow's rule button.
 */
using UnityEngine;

public class GuildLevelRuleWindow : BaseWindowWrapper<GuildLevelRuleWindow>
{
}
