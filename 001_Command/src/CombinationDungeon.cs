/// <summary>
/// 组队兽神岛
/// </summary>
public class CombinationDungeon : EndlessDungeon {
    public CombinationDungeon() : base() {
        // This runs after the base constructor, so this battle type replaces any set there.
        battleType = BattleType.BeastGodIslandTeam;
	}
}
