/*
 * Holds one player's grid position and combat stats. PlayerInit copies stats and money from
 * DungeonTraderGlobalVar. Damage and cash changes made here stay local until EnemyManager writes
 * them back to the shared values.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    private int posX;
    private int posY;
    private int atkPower;
    private int atkRange;
    private int playerhealth;
    private int playermaxhealth;
    private int money;

    public void PlayerInit()
    {
        atkPower = (int)DungeonTraderGlobalVar.Damage;
        atkRange = (int)DungeonTraderGlobalVar.Range;
        
        playermaxhealth = (int) DungeonTraderGlobalVar.MaxHealth;
        playerhealth = (int) DungeonTraderGlobalVar.Health;
        
        money = (int) DungeonTraderGlobalVar.MoneyBalance;
    }
    
    /// <summary>
    /// Reads the position from the tile flagged playerOnIt, so call it only after that flag is set;
    /// the casts keep the tile's whole-number x and y.
    /// </summary>
    public void PlayerGetPos()
    {
        Tile tile = GridManager.Instance.FindPlayer();
        posX = (int) tile.transform.position.x;
        posY = (int) tile.transform.position.y;
    }

    public int GetPlayerPosX()
    {
        return posX;
    }
    
    public int GetPlayerPosY()
    {
        return posY;
    }

    public int GetAttackRange()
    {
        return atkRange;
    }

    public int GetPlayerHealth()
    {
        return playerhealth;
    }

    public int GetPlayerAttack()
    {
        return atkPower;
    }

    public int GetPlayerMax()
    {
        return playermaxhealth;
    }

    /// <summary>
    /// Changes only this copy; the caller must mirror it into DungeonTraderGlobalVar.Health.
    /// </summary>
    public void SubstractHP(int v)
    {
        playerhealth -= v;
    }

    public int GetPlayerCash()
    {
        return money;
    }

    public void AddPlayerCash(int v)
    {
        money += v;
    }
}
