/// <summary>
/// Game-flow state of the level being played (GameManager.stateGame).
/// </summary>
public enum StateGame
{
    None,
    Start,
    StartGame,
    Chose,
    Pause,
    Win,
    GameOver
}
