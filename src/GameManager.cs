/*
 * Runs the game as a state machine: UpdateGameState stores the state, does that state's work, then
 * raises OnStateChange. Setup, NewGrid, SpawnPlayer, SpawnEnemies and PlayerTurn chain through
 * nested calls from the managers, so a single Setup builds a whole room and hands it to the
 * player. After that, PlayerManager.MovePlayer or EnemyManager.GetEnemyOnTile request EnemyTurn,
 * and EnemyManager requests PlayerTurn back. A room with no enemies left goes through Load to a
 * new grid.
 */
using System;
using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameState state;
    private int roomsPassed;
    /// <summary>
    /// Counts player turns within a room; ChargeTurn moves only when it is even.
    /// </summary>
    private int turnCounter;
    public TMP_Text texthp;
    [SerializeField] private GraveyardShow blood;
    private bool playerEndedTurn;
    public static event Action<GameState> OnStateChange;
    
    

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        UpdateGameState(GameState.Menu);
    }

    public void UpdateGameState(GameState newState)
    {
        state = newState;

        switch (newState)
        {
            //Inicializalás
            case GameState.Setup:
                roomsPassed = 0;
                LevelManager.Instance.SetLevel(0);
                UpdateGameState(GameState.NewGrid);
                break;
            //Rács generálása
            case GameState.NewGrid:
                GridManager.Instance.GenerateGrid();
                break;
            //Player Spawn Random helyre
            case GameState.SpawnPlayer:
                PlayerManager.Instance.SpawnPlayer();
                break;
            //Enemy Spawn Random helyre
            case GameState.SpawnEnemies:
                EnemyManager.Instance.SpawnEnemies();
                // This runs after SpawnEnemies returns, which is after the nested first PlayerTurn
                // has already incremented the counter, so the room's first enemy turn sees 1.
                turnCounter = 1;
                break;
            //Player köre
            case GameState.PlayerTurn:
                DoPlayerTurn();
                break;
            //Enemy köre
            case GameState.EnemyTurn:
                DoEnemyTurn();
                break;
            case GameState.Lose:
                Instantiate(blood, new Vector3(0,0,-5),Quaternion.identity);
                break;
            //Round Reset
            case GameState.Load:
                DoLoad();
                break;
            case GameState.Menu:
                break;
            default:
                // Any enum value without a case throws here.
                throw new ArgumentOutOfRangeException(nameof(newState), newState, null);

        }
        
        // Because states nest, listeners hear the innermost state first: a Setup call raises
        // PlayerTurn, SpawnEnemies, SpawnPlayer, NewGrid and then Setup.
        OnStateChange?.Invoke(newState);
    }

    public int GetTurnAmount()
    {
        return turnCounter;
    }

    public bool GetTurnInfo()
    {
        return playerEndedTurn;
    }

    private void DoPlayerTurn()
    {
        Debug.Log("!HP: " + DungeonTraderGlobalVar.Health);
        Debug.Log("!MAX HP: " + DungeonTraderGlobalVar.MaxHealth);
        Debug.Log("!DMG: " + DungeonTraderGlobalVar.Damage);
        Debug.Log("!Range: " + DungeonTraderGlobalVar.Range);
        Debug.Log("!Luck: " + DungeonTraderGlobalVar.Luck);
        Debug.Log("!Money: " + DungeonTraderGlobalVar.MoneyBalance);
        Debug.Log("-----------------------------");

        playerEndedTurn = true;
        turnCounter++;
        Player nextPlayer = PlayerManager.Instance.PassPlayer();
        
        Debug.Log("mini_hp: " + nextPlayer.GetPlayerHealth());
        Debug.Log("mini_maxhp: "+ nextPlayer.GetPlayerMax());
        Debug.Log("mini_dmg: " + nextPlayer.GetPlayerAttack());
        Debug.Log("mini_range: " + nextPlayer.GetAttackRange());
        
        // Reloads the Player's stats from DungeonTraderGlobalVar, so damage written there during
        // the enemy turn counts in the health check below.
        nextPlayer.PlayerInit();
        texthp.text = DungeonTraderGlobalVar.Health + "";
        if (nextPlayer.GetPlayerHealth() <= 0)
        {
            Destroy(nextPlayer.gameObject);
            UpdateGameState(GameState.Lose);
        }
        else
        {
            // Marks this turn's movable and attackable squares, then refreshes and marks enemy
            // positions.
            PlayerManager.Instance.SetMovableTiles();
            PlayerManager.Instance.SetAttackableTiles();
            EnemyManager.Instance.GetEnemyTiles();
            EnemyManager.Instance.SetEnemyTiles();
        }
    }

    private void DoEnemyTurn()
    {
        // The check comes at the start of the enemy turn, so killing the last enemy leads straight
        // to the next room.
        if (EnemyManager.Instance.AreThereEnemies())
        {
            GridManager.Instance.ClearPlayerHighlights();
            playerEndedTurn = true;
            Player nextPlayer = PlayerManager.Instance.PassPlayer();
            EnemyManager.Instance.DecideNextMove(nextPlayer);
        }
        else
        {
            UpdateGameState(GameState.Load);
        }
    }

    public void SetTurnInfo()
    {
        playerEndedTurn = false;
    }

    private void DoLoad()
    {
        PlayerManager.Instance.DestroyPlayer();
        GridManager.Instance.ClearGrid();
        roomsPassed++;
        // Integer division raises the level every 5 rooms: rooms 1–4 give 0, rooms 5–9 give 1.
        LevelManager.Instance.SetLevel(roomsPassed / 5);
        UpdateGameState(GameState.NewGrid);
    }
}
