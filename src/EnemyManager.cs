/*
 * Spawns the enemies of a room, keeps them in a dictionary keyed by grid position, resolves player
 * attacks on them and runs their turns. SpawnEnemies spends a point budget that grows with the
 * level, then hands the game to PlayerTurn. On each player turn GameManager calls GetEnemyTiles
 * and then SetEnemyTiles to sync and mark enemy positions. DecideNextMove drives each enemy
 * through RushTurn or ChargeTurn, which attack or move; a move re-keys the dictionary and keeps
 * the tiles' enemyOnIt flags in step. Damage to the player is copied into
 * DungeonTraderGlobalVar.Health, which PlayerInit reads back on the next player turn.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;
    [SerializeField] private Enemy RushEnemy;
    [SerializeField] private Enemy ChargeEnemy;
    [SerializeField] private Enemy LEnemy;
    [SerializeField] private Enemy MortarEnemy;
    [SerializeField] private Enemy GoblinEnemy;
    /// <summary>
    /// Point cost per spawn type, indexed by the switch value in SpawnEnemies: 0 Rush, 1 Charge, 2
    /// L.
    /// </summary>
    private int[] enemyPts = {2, 3, 5, 7};
    /// <summary>
    /// Per-type counters used only to number spawned object names; reset to 1 on each SpawnEnemies.
    /// </summary>
    private int[] enemyCount = new int[4];
    private int gridWidth;
    private int gridHeight;
    /// <summary>
    /// Maps each live enemy's grid position (tile x, y) to the enemy; a move removes the old key
    /// and adds the new one.
    /// </summary>
    private Dictionary<Vector2, Enemy> enemies;
    private int maxpoints;
    
    private void Awake()
    {
        Instance = this;
    }

    public void SpawnEnemies()
    {
        enemies = new Dictionary<Vector2, Enemy>();
        enemyCount = new[] {1,1,1,1};

        var size = LevelManager.Instance.GetLevel();
        // The budget grows by 5 per level: level 0 gives 5, level 2 gives 15.
        maxpoints = 5 + size * 5;
        
        // Spawning stops once the budget drops below the cheapest cost, 2. Trace with a budget of
        // 5: a roll of Charge (3) leaves 2, later Charge rolls fail the check below, and a Rush
        // roll (2) leaves 0.
        while (maxpoints >= 2 && GridManager.Instance.GetEnemySpawn() != null)
        {
            // Integer Random.Range excludes the upper bound, so type is 0, 1 or 2.
            var type = UnityEngine.Random.Range(0,3);
            // A roll that doesn't fit spends nothing, and the loop rolls again.
            if (maxpoints - enemyPts[type] >= 0)
            {
                Enemy newEnemy;
                switch (type)
                {
                    //Rush
                    case 0:
                        newEnemy = Instantiate(RushEnemy);
                        newEnemy.name = "RushEnemy" + enemyCount[0];
                        // DecideNextMove switches on this string, so it must match those case
                        // labels exactly.
                        newEnemy.SetType("Rush Enemy");
                        enemyCount[0]++;
                        break;
                    //Charge
                    case 1:
                        newEnemy = Instantiate(ChargeEnemy);
                        newEnemy.name = "ChargeEnemy" + enemyCount[1];
                        newEnemy.SetType("Charge Enemy");
                        enemyCount[1]++;
                        break;
                    //L-Move
                    case 2:
                        newEnemy = Instantiate(LEnemy);
                        newEnemy.name = "LEnemy" + enemyCount[2];
                        newEnemy.SetType("L Enemy");
                        enemyCount[2]++;
                        break;
                    default:
                        newEnemy = null;
                        break;
                }

                // Picks a random free tile in the top two rows; setting enemyOnIt below keeps the
                // next call from picking it again.
                var spawnedTile = GridManager.Instance.GetEnemySpawn();
                newEnemy.transform.position = spawnedTile.transform.position;
                newEnemy.transform.position += new Vector3(0,0,-0.01f);
                spawnedTile.enemyOnIt = true;
                // The key is the tile's x, y, which equal grid coordinates because GridManager
                // places tiles at (x, y).
                enemies[new Vector2(newEnemy.transform.position.x, newEnemy.transform.position.y)] = newEnemy;
                newEnemy.EnemyInit();
                maxpoints -= enemyPts[type];
            }
        }
        
        // This call runs nested inside GameManager's SpawnEnemies state.
        GameManager.Instance.UpdateGameState(GameState.PlayerTurn);
    }

    /// <summary>
    /// Passes each enemy the position it is stored under, so its GetEnemyPosX/Y match the key when
    /// SetEnemyTiles and the turn methods read them.
    /// </summary>
    public void GetEnemyTiles()
    {
        foreach (KeyValuePair<Vector2, Enemy> tile in enemies)
        {
            tile.Value.EnemyGetPos(tile.Key);
        }
    }

    /// <summary>
    /// Call after GetEnemyTiles so the positions read here are current.
    /// </summary>
    public void SetEnemyTiles()
    {
        foreach (KeyValuePair<Vector2, Enemy> tile in enemies)
        {
            var PosX = tile.Value.GetEnemyPosX();
            var PosY = tile.Value.GetEnemyPosY();
            
            var tmpXY = new Vector2(PosX, PosY);
            GridManager.Instance.MarkEnemy(tmpXY);
        }
    }
    
    /// <summary>
    /// Resolves a player attack on the given tile: an enemy stored at that tile's position loses HP
    /// equal to the player's attack and dies at 0 or less.
    /// </summary>
    public void GetEnemyOnTile(Tile tile, Player player)
    {
        var key = GridManager.Instance.GetPositionFrom(tile);
        // With no match, FirstOrDefault yields a default pair whose Value is null, so an empty
        // tile does nothing and the turn does not pass.
        var value = enemies.Where(t => t.Key == key).FirstOrDefault().Value;
        if (value != null)
        {
            value.SubstractHP(player.GetPlayerAttack());
            if (value.GetEnemyHealth() <= 0)
            {
                player.AddPlayerCash(value.GetReward());
                // Mirrors the new cash into the shared balance, since PlayerInit reloads money
                // from it.
                DungeonTraderGlobalVar.MoneyBalance = (uint) player.GetPlayerCash();
                
                Destroy(value.gameObject);
                // Removing the key and clearing the tile flag keeps the dictionary and the grid in
                // step; an empty dictionary sends the next EnemyTurn to Load.
                enemies.Remove(key);
                tile.enemyOnIt = false;
            }
            GridManager.Instance.ClearPlayerHighlights();
            GameManager.Instance.UpdateGameState(GameState.EnemyTurn);
        }
    }

    public void DecideNextMove(Player player)
    {
        var x = enemies.Count;
        
        // Keys are copied first because RushTurn and ChargeTurn remove and re-add entries, and
        // changing a Dictionary while enumerating it throws.
        var enemyArr = new UnityEngine.Vector2[x];
        var nitem = 0;
        foreach (KeyValuePair<UnityEngine.Vector2, Enemy> p in enemies)
        {
            enemyArr[nitem] = p.Key;
            nitem++;
        }
        
        for (var i = 0; i < x; i++)
        {
            // Lookups by the copied keys stay valid because an enemy only moves onto a tile whose
            // enemyOnIt is false, so it never takes another enemy's key.
            switch (enemies[enemyArr[i]].GetEnemyType())
            {
                case "Rush Enemy":
                    RushTurn(enemyArr[i], enemies[enemyArr[i]], player);
                    break;
                case "Charge Enemy":
                    ChargeTurn(enemyArr[i], enemies[enemyArr[i]], player);
                    break;
                case "L Enemy":
                    // An L enemy uses Rush or Charge behaviour with equal odds each turn.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        RushTurn(enemyArr[i], enemies[enemyArr[i]], player);
                    }
                    else
                    {
                        ChargeTurn(enemyArr[i], enemies[enemyArr[i]], player);
                    }
                    break;
                default:
                    break;
            }
            
        }
        
        GameManager.Instance.UpdateGameState(GameState.PlayerTurn);
    }

    /// <summary>
    /// Attacks if the player is on any of the eight neighbouring tiles, otherwise steps to the free
    /// neighbour closest to the player.
    /// </summary>
    public void RushTurn(UnityEngine.Vector2 currentPos, Enemy nextEnemy, Player player)
    {
        var dist = new int[8];
        var enemyX = nextEnemy.GetEnemyPosX();
        var enemyY = nextEnemy.GetEnemyPosY();
        var playerX = player.GetPlayerPosX();
        var playerY = player.GetPlayerPosY();
        
        //0 1 2
        //3 X 4
        //5 6 7
        
        int[] szeleX = new int[]{ enemyX - 1, enemyX, enemyX + 1, 
            enemyX - 1, enemyX + 1, 
            enemyX - 1, enemyX, enemyX + 1};
        
        // Paired with szeleX, index i gives one neighbour in the layout above, with +y as the top
        // row.
        int[] szeleY = new int[]{ enemyY + 1, enemyY + 1, enemyY + 1, 
            enemyY, enemyY, 
            enemyY - 1, enemyY - 1, enemyY - 1};

        for (int i = 0; i <= 7; i++)
        {
            // Manhattan distance from each neighbour to the player; off-grid neighbours are scored
            // too but skipped by the next loop.
            dist[i] = Mathf.Abs(playerX - szeleX[i]) + Mathf.Abs(playerY - szeleY[i]);
        }

        int minDist = 999;
        bool valid = false;
        bool immediateAttack = false;
        int targetIndex = 0;

        // Strict < keeps the lowest index on ties. Trace with the enemy at (4,6) and the player at
        // (4,2): index 6 at (4,5) scores 3, indices 5 and 7 score 4, so it steps straight down.
        for (int i = 0; i <= 7; i++)
        {
            var tmp = new Vector2(szeleX[i], szeleY[i]);
            Tile tile = GridManager.Instance.GetTileAt(tmp);
            if (tile != null)
            { 
                if (tile.playerOnIt)
                {
                    immediateAttack = true;
                    break;
                } 
                else if (!tile.enemyOnIt)
                {
                    if(dist[i] < minDist)
                    {
                        minDist = dist[i];
                        targetIndex = i;
                        valid = true;

                    }
                }
            }
        }

        // With no adjacent player and no free neighbour, valid stays false and the enemy neither
        // attacks nor moves.
        if (immediateAttack)
        {
            player.SubstractHP(nextEnemy.GetEnemyAttack());
            Debug.Log("Ouch! I took " + nextEnemy.GetEnemyAttack() + " damage and now have only " + player.GetPlayerHealth() + " HP left!");
            // Player.SubstractHP changes only the Player's copy; writing it here is what makes the
            // damage survive PlayerInit on the next turn.
            DungeonTraderGlobalVar.Health = (uint) player.GetPlayerHealth();
        }
        else if (valid)
        {
            var tmp = new Vector2(szeleX[targetIndex], szeleY[targetIndex]);
            Tile target = GridManager.Instance.GetTileAt(tmp);
            Tile current = GridManager.Instance.GetTileAt(currentPos);
            // Clears the old tile, flags the new one, then updates the enemy's own position and
            // its dictionary key so all three agree.
            current.enemyOnIt = false;
            nextEnemy.transform.position = target.transform.position;
            nextEnemy.transform.position += new Vector3(0,0,-0.01f);
            target.enemyOnIt = true;
            nextEnemy.EnemyGetPos(tmp);
            enemies.Remove(currentPos);
            enemies.Add(tmp, nextEnemy);
        }
    }

    /// <summary>
    /// Slides the enemy in a straight line toward the player along its row or its column.
    /// </summary>
    public void ChargeTurn(UnityEngine.Vector2 currentPos, Enemy nextEnemy, Player player)
    {
        // The room's first enemy turn sees a count of 1, so Charge behaviour acts on every second
        // enemy turn, starting with the second.
        if (GameManager.Instance.GetTurnAmount()%2 == 0)
        {
            // dist[0] counts free steps along the row and dist[1] along the column.
            var dist = new int[2];
            var enemyX = nextEnemy.GetEnemyPosX();
            var enemyY = nextEnemy.GetEnemyPosY();
            var playerX = player.GetPlayerPosX();
            var playerY = player.GetPlayerPosY();

            // vX is 1 when the player has a smaller x, and vY is true when it has a smaller y;
            // equal coordinates scan right or up.
            var vX = enemyX - playerX > 0 ? 1 : 0;
            bool vY = enemyY - playerY > 0 ? true : false;
            bool immediateAttack = false;

            int X, Y;
            Tile tile;
            if (vX == 1)
            {
                X = enemyX - 1;
                tile = GridManager.Instance.GetTileAt(new Vector2(X, enemyY));
                if (tile != null)
                {
                    // The bound is checked on the current X, so the scan steps one tile past the
                    // player's column and X++ below brings it back.
                    while (!tile.enemyOnIt && !tile.playerOnIt && X >= playerX)
                    {
                        X--;
                        dist[0]++;
                        tile = GridManager.Instance.GetTileAt(new Vector2(X, enemyY));
                        if (tile == null)
                        {
                            break;
                        }

                        if (tile.playerOnIt)
                        {
                            // A player in the enemy's row sets the attack flag, and the loop then
                            // stops on that tile.
                            immediateAttack = true;
                        }
                    }
                }
                // Steps back to the last free tile. Trace with the enemy at x 7, the player at x 4
                // and an empty row: X runs 6, 5, 4, 3, dist[0] reaches 3, and X ends at 4.
                X++;
            }
            else
            {
                X = enemyX + 1;
                tile = GridManager.Instance.GetTileAt(new Vector2(X, enemyY));
                if (tile != null)
                {
                    while (!tile.enemyOnIt && !tile.playerOnIt && X <= playerX)
                    {
                        X++;
                        dist[0]++;
                        tile = GridManager.Instance.GetTileAt(new Vector2(X, enemyY));
                        if (tile == null)
                        {
                            break;
                        }

                        if (tile.playerOnIt)
                        {
                            immediateAttack = true;
                        }
                    }
                }
                X--;
            }

            // The vertical scan mirrors the horizontal one on the enemy's column.
            if (vY )
            {
                Y = enemyY - 1;
                tile = GridManager.Instance.GetTileAt(new Vector2(enemyX, Y));
                if (tile != null)
                {
                    while (!tile.enemyOnIt && !tile.playerOnIt && Y >= playerY)
                    {
                        Y--;
                        dist[1]++;
                        tile = GridManager.Instance.GetTileAt(new Vector2(enemyX, Y));
                        if (tile == null)
                        {
                            break;
                        }

                        if (tile.playerOnIt)
                        {
                            immediateAttack = true;
                        }
                    }
                }
                Y++;
            }
            else
            {
                Y = enemyY + 1;
                tile = GridManager.Instance.GetTileAt(new Vector2(enemyX, Y));
                if (tile != null)
                {
                    while (!tile.enemyOnIt && !tile.playerOnIt && Y <= playerY)
                    {
                        Y++;
                        dist[1]++;
                        tile = GridManager.Instance.GetTileAt(new Vector2(enemyX, Y));
                        if (tile == null)
                        {
                            break;
                        }

                        if (tile.playerOnIt)
                        {
                            immediateAttack = true;
                        }
                    }
                }
                Y--;
            }

            // Attack and movement are independent. Trace with the enemy at y 5 and the player at
            // (enemyX, 3): the scan sees 4 free and then the player, so damage is dealt, dist[1]
            // is 1 and Y ends at 4.
            if (immediateAttack)
            {
                player.SubstractHP(nextEnemy.GetEnemyAttack());
                Debug.Log("Ouch! I took " + nextEnemy.GetEnemyAttack() + " damage and now have only " + player.GetPlayerHealth() + " HP left!");
                DungeonTraderGlobalVar.Health = (uint) player.GetPlayerHealth(); 
            }

            // The longer run wins and the other axis is reset to the enemy's own; ties keep the
            // column.
            if (dist[0] > dist[1])
            {
                Y = enemyY;
            }
            else
            {
                X = enemyX;
            }

            // Both runs at zero mean no free tile in either direction, so the enemy stays.
            if (dist[0] != 0 || dist[1] != 0)
            {
                var tmp = new Vector2(X, Y);
                Tile target = GridManager.Instance.GetTileAt(tmp);
                Tile current = GridManager.Instance.GetTileAt(currentPos);
                current.enemyOnIt = false;
                nextEnemy.transform.position = target.transform.position;
                nextEnemy.transform.position += new Vector3(0,0,-0.01f);
                target.enemyOnIt = true;
                nextEnemy.EnemyGetPos(tmp);
                enemies.Remove(currentPos);
                enemies.Add(tmp, nextEnemy);
            }
        }
    }

    public bool AreThereEnemies()
    {
        // An empty dictionary means the room is cleared, and DoEnemyTurn then loads the next room.
        return enemies.Count > 0;
    }

    public void DestroyAllEnemies()
    {
        foreach (KeyValuePair<Vector2, Enemy> enemy in enemies)
        {
            Destroy(enemy.Value.gameObject);
        }
        enemies.Clear();
    }
}
