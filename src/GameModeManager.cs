/// <summary>
/// The match mode chosen on the mode select scene. It is static, so it carries into the gameplay
/// scene.
/// </summary>
public enum GameMode
{
    PlayerVsPlayer,
    PlayerVsComputer
}

public static class GameModeManager
{
    public static GameMode gameMode = GameMode.PlayerVsPlayer;
}
