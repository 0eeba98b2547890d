/*
 * Builds and owns the room's tile grid, a dictionary from integer (x, y) to Tile, and answers
 * position queries from the other managers. GenerateGrid sizes the grid from the level, centres
 * the camera and starts player spawning. The mark and clear methods change tile highlights, and
 * ClearGrid removes the tiles before the next room is built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public static GridManager Instance;

    [HideInInspector] public int gridWidth;
    [HideInInspector] public int gridHeight;
    [SerializeField] private Tile tile;
    [SerializeField] private Transform gameCamera;

    private Dictionary<Vector2, Tile> tileList;

    private void Awake()
    {
        Instance = this;
    }

    public void GenerateGrid()
    {
        tileList = new Dictionary<Vector2, Tile>();
        // Integer Random.Range excludes the max, so each side is 6 to 9 plus the level.
        gridWidth = Random.Range(6, 10) + LevelManager.Instance.GetLevel();
        gridHeight = Random.Range(6, 10) + LevelManager.Instance.GetLevel();
        
        for (var x = 0; x < gridWidth; x++)
        {
            for (var y = 0; y < gridHeight; y++)
            {
                var spawnedTile = Instantiate(tile, new Vector3(x, y), Quaternion.identity);
                spawnedTile.name = $"Tile {x + 1} {y + 1}";
                spawnedTile.tag = "Tile";
                
                // Alternating parity gives a checkerboard colouring.
                var isOffset = (x + y) % 2 != 0;
                spawnedTile.SetColor(isOffset);

                tileList[new Vector2(x, y)] = spawnedTile;
            }
        }
        
        // Width 8 gives x 3.5, midway between tiles 0 and 7; z moves back 3 units per row so
        // taller grids fit in view.
        gameCamera.transform.position = new Vector3((float) gridWidth / 2 - 0.5f, (float) gridHeight / 2 - 0.5f, 0 - gridHeight * 3);
        GameManager.Instance.UpdateGameState(GameState.SpawnPlayer);
    }

    public void ClearGrid()
    {
        tileList.Clear();
        // Finds tiles by the "Tile" tag set in GenerateGrid.
        var allTiles = GameObject.FindGameObjectsWithTag("Tile");
        for (var i = 0; i < allTiles.Length; i++)
        {
            Destroy(allTiles[i]);
        }
    }

    public Tile GetPlayerSpawn()
    {
        // Picks a random tile in the bottom two rows; ordering by Random.value shuffles the
        // candidates.
        return tileList.Where(t => t.Key.y < 2).OrderBy(t => Random.value).First().Value;
    }
    
    public Tile GetEnemySpawn()
    {
        // Picks a random enemy-free tile in the top two rows; First throws if none is left.
        return tileList.Where(t => t.Key.y >= gridHeight - 2 && !t.Value.enemyOnIt).OrderBy(t => Random.value).First().Value;
    }

    public Tile GetTileAt(Vector2 position)
    {
        // Returns null off the grid, which the enemy movement code uses as its edge test.
        if (tileList.TryGetValue(position, out var tile))
        {
            return tile;
        }

        return null;
    }

    public Vector2 GetPositionFrom(Tile tile)
    {
        return tileList.Where(t => t.Value == tile).First().Key;
    }

    public Tile FindPlayer()
    {
        // Needs a tile flagged playerOnIt; First throws otherwise.
        return tileList.Where(t => t.Value.playerOnIt).First().Value;
    }

    public void MarkMovable(Vector2 position)
    {
        var tile = GetTileAt(position);
        if (tile != null)
        {
            tile.MovableTile();
        }
    }
    
    public void MarkEnemy(Vector2 position)
    {
        var tile = GetTileAt(position);
        if (tile != null)
        {
            tile.EnemyTile();
        }
    }

    public void MarkRange(Vector2 position)
    {
        var tile = GetTileAt(position);
        if (tile != null)
        {
            tile.AttackableTile();
        }
    }
    
    public void MarkIncoming(Vector2 position)
    {
        var tile = GetTileAt(position);
        if (tile != null)
        {
            tile.MarkedTile();
        }
    }
    
    public void ClearPlayerHighlights()
    {
        foreach (KeyValuePair<Vector2,Tile> tile in tileList)
        {
            tile.Value.UnmovableTile();
            tile.Value.UnattackableTile();
            tile.Value.NonenemyTile();
        }
    }
}
