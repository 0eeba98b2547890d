/// <summary>
/// The states that GameManager switches on.
/// </summary>
public enum GameState
{
    Menu,
    Setup,
    NewGrid,
    SpawnPlayer,
    SpawnEnemies,
    PlayerTurn,
    EnemyTurn,
    Lose,
    Load
}
