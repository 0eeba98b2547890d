/*
 * Holds one enemy's level-scaled combat stats, its grid position and a type string that sets the
 * coin reward for beating it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private int posX;
    private int posY;
    private int atkPower;
    private int enemyhealth;
    private int enemymaxhealth;
    private string type;


    /// <summary>
    /// Call before use: at level 2, attack and max health both become 3 and health starts full.
    /// </summary>
    public void EnemyInit()
    {
        atkPower = 1+LevelManager.Instance.GetLevel();
        enemymaxhealth = 1 + LevelManager.Instance.GetLevel();
        enemyhealth = enemymaxhealth;
    }

    /// <summary>
    /// Looks up the tile at the given position and stores that tile's world coordinates, truncated
    /// to whole numbers.
    /// </summary>
    public void EnemyGetPos(Vector2 position)
    {
        Tile tilePos = GridManager.Instance.GetTileAt(position);
        posX = (int) tilePos.transform.position.x;
        posY = (int) tilePos.transform.position.y;
    }

    public int GetEnemyPosX()
    {
        return posX;
    }
    public int GetEnemyPosY()
    {
        return posY;
    }

    public int GetEnemyHealth()
    {
        return enemyhealth;
    }

    public int GetEnemyAttack()
    {
        return atkPower;
    }

    public int GetEnemyMax()
    {
        return enemymaxhealth;
    }

    /// <summary>
    /// Subtracts without clamping, so health can fall below zero.
    /// </summary>
    public void SubstractHP(int v)
    {
        enemyhealth -= v;
    }

    public void SetType(string v)
    {
        type = v;
    }

    public string GetEnemyType()
    {
        return type;
    }
    /// <summary>
    /// The reward depends on the exact type string set by SetType; an unknown or null type gives 0.
    /// </summary>
    public int GetReward()
    {
        switch (type)
        {
            case "Rush Enemy":
                return 4;
            case "Charge Enemy":
                return 6;
            case "L Enemy":
                return 10;
            case "Mortar Enemy":
                return 14;
            case "Goblin Enemy":
                return 5;
                default:
                    return 0;
        }
    }
    
}
