/*
 * Spawns and moves the player and marks the tiles it can reach. SpawnPlayer places it in the
 * bottom two rows and continues the state chain to enemy spawning. On each player turn GameManager
 * calls SetMovableTiles and SetAttackableTiles, and MovePlayer relocates the player and passes the
 * turn to the enemies.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    [SerializeField] private Player player;
    private int gridWidth;
    private int gridHeight;

    private void Awake()
    {
        Instance = this;
    }

    public void SpawnPlayer()
    {
        // From here the field holds the scene instance, which PassPlayer returns and DestroyPlayer
        // destroys.
        player = Instantiate(player);
        var spawnedTile = GridManager.Instance.GetPlayerSpawn();
        player.transform.position = spawnedTile.transform.position;
        player.transform.position += new Vector3(0,0,-0.01f);
        player.name = "Player";
        player.tag = "Playar";
        spawnedTile.playerOnIt = true;
        // The position comes from the flagged tile, so the flag must already be set.
        player.PlayerGetPos();
        GameManager.Instance.UpdateGameState(GameState.SpawnEnemies);
    }

    public void SetMovableTiles()
    {
        var PlayerPosX = player.GetPlayerPosX();
        var PlayerPosY = player.GetPlayerPosY();

        // Marks the 3x3 block around the player, minus its own tile; MarkMovable drops off-grid
        // squares.
        for (var i = PlayerPosY - 1; i <= PlayerPosY + 1; i++)
        {
            for (var j = PlayerPosX - 1; j <= PlayerPosX + 1; j++)
            {
                var tmp = new Vector2(j,i);
                if (j != PlayerPosX || i != PlayerPosY)
                {
                    GridManager.Instance.MarkMovable(tmp);
                }
                
            }
        }

        
    }

    public void SetAttackableTiles()
    {
        var PlayerPosX = player.GetPlayerPosX();
        var PlayerPosY = player.GetPlayerPosY();
        var ATKRANGE = player.GetAttackRange();
        
        // Covers a square of side 2×range+1: range 2 marks up to 24 tiles, and range 0 marks none
        // since only the player's own square is visited.
        for (var i = PlayerPosY - ATKRANGE; i <= PlayerPosY + ATKRANGE; i++)
        {
            for (var j = PlayerPosX - ATKRANGE; j <= PlayerPosX + ATKRANGE; j++)
            {
                var tmp = new Vector2(j,i);
                if (j != PlayerPosX || i != PlayerPosY)
                {
                    GridManager.Instance.MarkRange(tmp);
                }
            }
        }
        
        
    }
    
    public void MovePlayer(Tile targetTile)
    {
        Tile lastTile = GridManager.Instance.FindPlayer();
        // Clears the old flag before the new one is set so FindPlayer finds a single flagged tile.
        lastTile.playerOnIt = false;
        GridManager.Instance.ClearPlayerHighlights();
        player.transform.position = targetTile.transform.position;
        player.transform.position += new Vector3(0,0,-0.01f);
        targetTile.playerOnIt = true;
        player.PlayerGetPos();
        GameManager.Instance.UpdateGameState(GameState.EnemyTurn);
    }

    public Player PassPlayer()
    {
        return player;
    }

    public void DestroyPlayer()
    {
        Destroy(player.gameObject);
    }
}
