/*
 * Drives the game only through Program.Step commands and checks either the printed screen or the
 * game's singletons and DungeonTraderGlobalVar statics. Values a test assigns before its own
 * "click Start" are the ones that run plays with. Do keeps the latest output, and Label parses it,
 * so Label always reads the screen after the most recent command. Tests that need a fixed outcome
 * raise Damage and Range, or pin the market's odds limit, instead of relying on random rolls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// SampleScene loaded as the example loads it and played with the example's commands. Each test starts
/// on the menu, the globals that an earlier test left reset by the game's own Menu button.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Output of the latest Do.
    /// </summary>
    private string screen;

    public GameTests()
    {
        Program.Load();
        // Start is clicked first because the Menu button exists only on the Game screen. Menu then
        // rebuilds the scene.
        Do("click Start");
        Do("click Menu");
    }

    private string Do(string command)
    {
        screen = Program.Step(command);
        return screen;
    }

    private string Label(string name)
    {
        // Exactly one line must carry the name. The value is everything after "name: ".
        return screen.Split('\n').Single(line => line.StartsWith(name + ": ")).Substring(name.Length + 2);
    }

    private static Player ThePlayer()
    {
        return PlayerManager.Instance.PassPlayer();
    }

    private static Enemy[] Enemies()
    {
        // Only scene enemies are returned, never prefabs. A destroyed enemy disappears at the end
        // of the frame that destroyed it.
        return UnityEngine.Object.FindObjectsOfType<Enemy>();
    }

    private static Vector2 PositionOf(Enemy enemy)
    {
        return new Vector2(enemy.GetEnemyPosX(), enemy.GetEnemyPosY());
    }

    private void Kill(Enemy enemy)
    {
        // Clicks the enemy's tile, which attacks only if that tile is marked attackable.
        Do("click " + enemy.GetEnemyPosX() + " " + enemy.GetEnemyPosY());
    }

    [Fact]
    public void StartShowsARoomWithThePlayerBelowAndTheEnemiesAbove()
    {
        Assert.StartsWith("== Game", Do("click Start"));
        var grid = GridManager.Instance;
        Assert.InRange(grid.gridWidth, 6, 9);
        Assert.InRange(grid.gridHeight, 6, 9);
        Assert.InRange(ThePlayer().GetPlayerPosY(), 0, 1);
        Assert.NotEmpty(Enemies());
        Assert.All(Enemies(), enemy => Assert.InRange(enemy.GetEnemyPosY(), grid.gridHeight - 2, grid.gridHeight - 1));
        Assert.Equal(GameState.PlayerTurn, GameManager.Instance.state);
        Assert.Equal("3", Label("HP"));
        Assert.Equal("0", Label("Money"));
    }

    [Fact]
    public void AClickOnAFreeNeighbourMovesThePlayerAndOneOutOfReachDoesNothing()
    {
        Do("click Start");
        var player = ThePlayer();
        var x = player.GetPlayerPosX();
        var y = player.GetPlayerPosY();
        // At the default range of 1, neither a click three rows up nor a click on a distant enemy
        // is a legal action. The player stays put and the turn count stays at its starting 1.
        Do("click " + x + " " + (y + 3));
        Kill(Enemies()[0]);
        Assert.Equal((x, y), (player.GetPlayerPosX(), player.GetPlayerPosY()));
        Assert.Equal(1, GameManager.Instance.GetTurnAmount());

        // A legal move passes the turn, so the count reaches 2 and play returns to the player.
        Do("click " + x + " " + (y + 1));
        Assert.Equal((x, y + 1), (player.GetPlayerPosX(), player.GetPlayerPosY()));
        Assert.Equal(2, GameManager.Instance.GetTurnAmount());
        Assert.Equal(GameState.PlayerTurn, GameManager.Instance.state);
    }

    [Fact]
    public void AttackingAnEnemyKillsItAndPaysItsReward()
    {
        // Damage 10 and Range 20 let one click kill any enemy on a grid of at most 9 by 9.
        DungeonTraderGlobalVar.Damage = 10;
        DungeonTraderGlobalVar.Range = 20;
        Do("click Start");
        var enemy = Enemies()[0];
        var reward = enemy.GetReward();
        Kill(enemy);
        Assert.DoesNotContain(enemy, Enemies());
        // Money starts at 0 after the reset, so the label equals the reward.
        Assert.Equal(reward + "", Label("Money"));
    }

    [Fact]
    public void KillingTheLastEnemyLoadsANewRoomAndFiveRoomsRaiseTheLevel()
    {
        DungeonTraderGlobalVar.Damage = 10;
        DungeonTraderGlobalVar.Range = 20;
        DungeonTraderGlobalVar.MaxHealth = 100;
        DungeonTraderGlobalVar.Health = 100;
        Do("click Start");
        for (var room = 0; room < 5; room++)
        {
            var player = ThePlayer();
            Assert.Equal(0, LevelManager.Instance.GetLevel());
            // The player object is replaced when a new room is built, which ends the loop. Twenty
            // kills bound it.
            for (var kill = 0; kill < 20 && ThePlayer() == player; kill++)
            {
                Kill(Enemies()[0]);
            }
            Assert.NotSame(player, ThePlayer());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Player>());
            // Old tiles and the old player must already be gone once the frame ends.
            Assert.Equal(GridManager.Instance.gridWidth * GridManager.Instance.gridHeight, GameObject.FindGameObjectsWithTag("Tile").Length);
            Assert.NotEmpty(Enemies());
        }
        Assert.Equal(1, LevelManager.Instance.GetLevel());
    }

    [Fact]
    public void PassedTurnsLetTheEnemiesCloseInUntilThePlayerLoses()
    {
        Do("click Start");
        for (var turn = 0; turn < 200 && GameManager.Instance.state != GameState.Lose; turn++)
        {
            // Opening and closing the shop passes a turn without moving, so the enemies close in.
            // The loop stops at Lose or after 200 turns.
            Do("click Shop");
            Do("click Close");
        }
        Assert.Equal(GameState.Lose, GameManager.Instance.state);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Player>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GraveyardShow>());
        // The graveyard prints as '+'.
        Assert.Contains('+', screen);
    }

    [Fact]
    public void ShopSellsUpgradesThatItsPricesAllowAndCloses()
    {
        // 36 coins trace through the prices. Health at 10 leaves 26 and raises its cost to 15.
        // Range at 20 leaves 6, with the next cost 40. Luck at 5 leaves 1, with the next cost 7.
        // Damage at 10 is refused, so Damage stays 1.
        DungeonTraderGlobalVar.MoneyBalance = 36;
        Do("click Start");
        Do("click Shop");
        Do("click BuyHealth");
        Assert.Equal(("4", "15", "26"), (Label("Health"), Label("HealthCost"), Label("Money")));
        Assert.Equal(4u, DungeonTraderGlobalVar.Health);
        Do("click BuyRange");
        Assert.Equal(("2", "40", "6"), (Label("Range"), Label("RangeCost"), Label("Money")));
        Do("click BuyLuck");
        Assert.Equal(("1", "7", "1"), (Label("Luck"), Label("LuckCost"), Label("Money")));
        Do("click BuyDamage");
        Assert.Equal(("1", "10", "1"), (Label("Damage"), Label("DamageCost"), Label("Money")));

        DungeonTraderGlobalVar.MoneyBalance = 100;
        Do("click BuyHeal");
        Assert.Equal(("10", 100u), (Label("HealCost"), DungeonTraderGlobalVar.MoneyBalance));
        Assert.StartsWith("== Game", Do("click Close"));
        // Closing the shop passed one turn, taking the count from 1 to 2.
        Assert.Equal(2, GameManager.Instance.GetTurnAmount());
        // The text before the HP line is the heading and the grid, so this checks that no tile
        // shows the enemy mark.
        Assert.DoesNotContain("E", screen.Split("HP:")[0]);
    }

    [Fact]
    public void InvestAndCashOutMoveCoinsWithinTheBalances()
    {
        DungeonTraderGlobalVar.MoneyBalance = 10;
        Do("click Start");
        Do("click Invest");
        Do("type InvestAmount 4");
        Do("click Invest");
        // Investing 4 of 10 leaves 6 in hand, and cashing out 1 then gives 7 and 3.
        Assert.Equal(("6", "4"), (Label("Money"), Label("Invested")));
        Do("type CashoutAmount 1");
        Do("click Cashout");
        Assert.Equal(("7", "3"), (Label("Money"), Label("Invested")));
        Do("type InvestAmount ten");
        Do("click Invest");
        Assert.Equal(("7", "3", "ten"), (Label("Money"), Label("Invested"), Label("InvestAmount")));
        // 8 is more than the 7 in hand, so nothing moves and the field is cleared. Cashing out 5
        // of 3 is refused the same way.
        Do("type InvestAmount 8");
        Do("click Invest");
        Assert.Equal(("7", "3", ""), (Label("Money"), Label("Invested"), Label("InvestAmount")));
        Do("type CashoutAmount 5");
        Do("click Cashout");
        Assert.Equal(("7", "3", ""), (Label("Money"), Label("Invested"), Label("CashoutAmount")));
    }

    [Fact]
    public void EachTurnTheMarketShiftsItsHistoryAndGainsOrLosesByTheOdds()
    {
        DungeonTraderGlobalVar.MoneyBalance = 100;
        Do("click Start");
        var market = UnityEngine.Object.FindObjectsOfType<InvestmentMarketScript>().Single();
        Do("click Invest");
        Do("type InvestAmount 100");
        Do("click Invest");
        // The test expects a gain and a green arrow with the limit at 0, and a loss and a red
        // arrow at 100.
        market.MarketOddsLimit = 0;
        // The labels are read after reopening, following the frame in which Close ran.
        Do("click Close");
        Do("click Invest");
        Assert.Equal("green", Label("Arrow"));
        Assert.True(DungeonTraderGlobalVar.InvestedBalance >= 100);
        Assert.Equal("0", Label("Turn1"));

        var invested = DungeonTraderGlobalVar.InvestedBalance;
        var lastTurn = Label("ThisTurn");
        market.MarketOddsLimit = 100;
        Do("click Close");
        Do("click Invest");
        Assert.Equal("red", Label("Arrow"));
        Assert.True(DungeonTraderGlobalVar.InvestedBalance <= invested);
        // The history shifts by one, so the last ThisTurn becomes Turn1.
        Assert.Equal(lastTurn, Label("Turn1"));
        // Balance is the invested amount minus the 100 put in, so an invested 93 prints -7.
        Assert.Equal((int) DungeonTraderGlobalVar.InvestedBalance - 100 + "", Label("Balance"));
    }

    [Fact]
    public void StatsShowTheGlobalValuesUntilClosed()
    {
        DungeonTraderGlobalVar.MaxHealth = 5;
        DungeonTraderGlobalVar.Damage = 2;
        DungeonTraderGlobalVar.Range = 3;
        DungeonTraderGlobalVar.Luck = 4;
        Do("click Start");
        Do("click Stats");
        Assert.Equal(("5", "2", "3", "4"), (Label("StatHealth"), Label("StatDamage"), Label("StatRange"), Label("StatLuck")));
        // Closing makes the panel stop showing, so its labels leave the output.
        Assert.DoesNotContain("StatHealth", Do("click Close"));
    }

    [Fact]
    public void MenuResetsTheRunAndBuildsTheSceneAnew()
    {
        DungeonTraderGlobalVar.MoneyBalance = 60;
        Do("click Start");
        Do("click Shop");
        // 60 coins buy Health 10, Damage 10, Range 20 and Luck 5, leaving 15.
        foreach (var upgrade in new[] { "BuyHealth", "BuyDamage", "BuyRange", "BuyLuck" })
        {
            Do("click " + upgrade);
        }
        // These are set directly so that the Menu reset has to restore them.
        DungeonTraderGlobalVar.Health = 1;
        DungeonTraderGlobalVar.InvestedBalance = 5;
        Do("click Close");
        var gameManager = GameManager.Instance;

        Assert.StartsWith("== Menu", Do("click Menu"));
        Assert.NotSame(gameManager, GameManager.Instance);
        Assert.Equal((3u, 3u, 1u, 1u, 0u), (DungeonTraderGlobalVar.MaxHealth, DungeonTraderGlobalVar.Health,
            DungeonTraderGlobalVar.Damage, DungeonTraderGlobalVar.Range, DungeonTraderGlobalVar.Luck));
        Assert.Equal((0u, 0u), (DungeonTraderGlobalVar.MoneyBalance, DungeonTraderGlobalVar.InvestedBalance));
        // The shop costs are statics, so the reset must restore them as well.
        Assert.Equal((10u, 10u, 20u, 5u, 10u), (ShopScript.HealthCost, ShopScript.DamageCost, ShopScript.RangeCost,
            ShopScript.LuckCost, ShopScript.HealCost));
        Do("click Start");
        Assert.Equal(("3", "0"), (Label("HP"), Label("Money")));
    }

    [Fact]
    public void ExitQuits()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        Do("click Exit");
        Assert.True(quit);
    }

    [Theory]
    [InlineData("Rush Enemy", 4)]
    [InlineData("Charge Enemy", 6)]
    [InlineData("L Enemy", 10)]
    [InlineData("Mortar Enemy", 14)]
    [InlineData("Goblin Enemy", 5)]
    [InlineData("Enemy", 0)]
    public void EachEnemyTypePaysItsReward(string type, int reward)
    {
        // The enemy is built with no scene, so SetType and GetReward are tested alone.
        var enemy = new Enemy();
        enemy.SetType(type);
        Assert.Equal(reward, enemy.GetReward());
    }

    [Fact]
    public void ARushStepsTowardThePlayerAndHitsWhenAdjacent()
    {
        Do("click Start");
        var player = ThePlayer();
        var enemy = Enemies()[0];
        // Distance is the sum of both gaps. Adjacent uses the larger gap, so diagonal neighbours
        // count as adjacent.
        int Distance() => Math.Abs(enemy.GetEnemyPosX() - player.GetPlayerPosX()) + Math.Abs(enemy.GetEnemyPosY() - player.GetPlayerPosY());
        bool Adjacent() => Math.Max(Math.Abs(enemy.GetEnemyPosX() - player.GetPlayerPosX()), Math.Abs(enemy.GetEnemyPosY() - player.GetPlayerPosY())) == 1;
        for (var step = 0; step < 20 && !Adjacent(); step++)
        {
            var distance = Distance();
            var from = PositionOf(enemy);
            EnemyManager.Instance.RushTurn(from, enemy, player);
            Assert.InRange(Distance(), 0, distance);
            // Each step moves exactly one cell, diagonals included.
            Assert.Equal(1f, Math.Max(Math.Abs(from.x - enemy.GetEnemyPosX()), Math.Abs(from.y - enemy.GetEnemyPosY())));
        }
        Assert.True(Adjacent());
        var at = PositionOf(enemy);
        EnemyManager.Instance.RushTurn(at, enemy, player);
        Assert.Equal(at, PositionOf(enemy));
        // An adjacent rush stays and hits, leaving health at 3 minus its attack, and the global
        // Health mirrors it.
        Assert.Equal(3 - enemy.GetEnemyAttack(), player.GetPlayerHealth());
        Assert.Equal((uint) player.GetPlayerHealth(), DungeonTraderGlobalVar.Health);
    }

    [Fact]
    public void AChargeEnemyActsOnlyOnEvenTurns()
    {
        Do("click Start");
        // Picks an enemy with no enemy on the tile below it.
        Enemy Free() => Enemies().First(e => !GridManager.Instance.GetTileAt(new Vector2(e.GetEnemyPosX(), e.GetEnemyPosY() - 1)).enemyOnIt);
        var enemy = Free();
        var at = PositionOf(enemy);
        // On turn 1 a charge enemy stays put.
        EnemyManager.Instance.ChargeTurn(at, enemy, ThePlayer());
        Assert.Equal(at, PositionOf(enemy));

        Do("click Shop");
        // Shop then Close passes to turn 2, which is even.
        Do("click Close");
        Assert.Equal(2, GameManager.Instance.GetTurnAmount());
        enemy = Free();
        at = PositionOf(enemy);
        EnemyManager.Instance.ChargeTurn(at, enemy, ThePlayer());
        Assert.NotEqual(at, PositionOf(enemy));
    }
}
