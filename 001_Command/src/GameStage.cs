/// <summary>
/// The stages StageMgr loads. The name of a value is also the default scene name of its stage
/// (StageMgr.LoadStage falls back to ToString()).
/// </summary>
public enum GameStage
{
    Invalid = -1,
    Launch = 0,
    Login,
    ServerSel,
    Create,
    MainCity,
    Dungeon,
    Combat,
    BattleLoading,
    Bush,
    GameStage_Role,
    Guild,
    KingArenaRecord,
    LobbyMap,
    NightmareSelectTeam,
    Play,
    Ready,
    StageLobby,
}
