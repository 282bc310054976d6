/// <summary>
/// Empty window type that relies on its base, opened by the mercenary window's rule button.
/// </summary>
public class GuildMercenaryRuleWindow : BaseWindowWrapper<GuildMercenaryRuleWindow>
{

}
