/*
 * Pins the edge values of the game's rules through the shared GameTests helpers: travel and attack
 * distances, clicks that spend nothing, the detour round the enemy and the turn cycle. Each test
 * plays Level from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The rules that the game rests on: the range edges of clicks and hover, clicks that spend nothing,
/// the path round the enemy, and the turn cycle.
/// </summary>
public class RuleTests
{
    static (string, Color) Look(int x, int y)
    {
        SpriteRenderer renderer = Cell(x, y).GetComponent<SpriteRenderer>();
        return (renderer.sprite.name, renderer.color);
    }

    [Fact]
    public void MoveNeedsACellUnderTravelDistanceAndAnAction()
    {
        // From (1, 3), the cell (1, 9) at distance 6 is refused and stays red, while (1, 8) at
        // distance 5 hovers green.
        Session session = Level("click 1 3", "wait 1", "click 1 9", "wait 1");
        Assert.Equal(new Vector2Int(1, 3), PlayerAt);
        Assert.Equal(3, ThePlayer.GetRemainingActions());
        Assert.Equal(("three", Color.red), Look(1, 9));
        session.Run("hover 1 8");
        Assert.Equal(("three", Color.green), Look(1, 8));

        // Three lights spend the three remaining actions, so the move that follows leaves the
        // player where it was.
        foreach (string command in new[] { "press GameManager SetPlacingLight", "click 5 5", "click 5 6", "click 5 7", "press GameManager SetMoving", "click 2 3", "wait 1" })
        {
            session.Run(command);
        }
        Assert.Equal(new Vector2Int(1, 3), PlayerAt);
        Assert.Equal(0, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void MoveGoesRoundTheEnemyBlockByTheShortestWay()
    {
        // The enemy's block covers x 7 to 9 and y 3 to 5. The shortest way from (5, 4) to (10, 4)
        // goes 2 cells aside, 5 across and 2 back, 9 steps, so 10 positions counting the start.
        // Sampling 60 frames records each new cell.
        Session session = Level("click 5 4", "wait 1", "click 10 4");
        var steps = new List<Vector2Int> { new Vector2Int(5, 4), PlayerAt };
        for (int frame = 0; frame < 60; frame++)
        {
            session.Run("wait 0.02");
            if (!PlayerAt.Equals(steps.Last())) steps.Add(PlayerAt);
        }
        Assert.Equal(10, steps.Count);
        Assert.Equal(new Vector2Int(10, 4), steps.Last());
        for (int i = 1; i < steps.Count; i++)
        {
            Assert.Equal(1, Math.Abs(steps[i].x - steps[i - 1].x) + Math.Abs(steps[i].y - steps[i - 1].y));
            Assert.True(Cell(steps[i].x, steps[i].y).mEnemy == null);
        }
        Assert.Equal(2, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void RangedReachesPastElementalDistanceUpToRangedDistance()
    {
        // From (1, 4), the cell (5, 4) at distance 4 and the cell (10, 4) at distance 9 spend
        // nothing. The cell (9, 4) at distance 8 fires.
        Session session = Level("press GameManager SetAttacking", "click 5 4", "click 10 4");
        Assert.Empty(Spawned("Bullet"));
        Assert.Equal(4, ThePlayer.GetRemainingActions());
        Assert.Equal(("two", Color.red), Look(10, 4));
        session.Run("hover 5 4");
        Assert.Equal(("two", Color.red), Look(5, 4));
        session.Run("click 9 4");
        Assert.Equal(("two", Color.green), Look(9, 4));
        Assert.Single(Spawned("Bullet"));
        Assert.Equal(3, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void MeleeNeedsAnEnemyWithinReach()
    {
        // From (5, 4), an empty cell and the enemy's own location (8, 4), at distance 3, both
        // spend nothing and play no clip.
        Level("click 5 4", "wait 1", "press GameManager SetAttacking", "press Player SetAttack 2", "click 5 5", "click 8 4");
        Assert.Equal(10, TheEnemy.mHealth);
        Assert.Empty(Spawned("MeleeEffect"));
        Assert.Empty(Host.clipsPlayed);
        Assert.Equal(3, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void TurnsCycleOverTheNumberOfPlayers()
    {
        Session session = Level();
        TurnManager turns = GameManager.mInstance.mTurnManager;
        // With three players, the turn number has reached 2 after half a second and comes back to
        // 0 after another half second. The enemy is then reported at (8, 4).
        turns.numberOfPlayers = 3;
        session.Run("press TurnManager EndTurn");
        session.Run("wait 0.5");
        Assert.Equal(2, turns.GetTurnNumber());
        Assert.False(GameManager.mInstance.mPlayerTurn);
        session.Run("wait 0.5");
        Assert.Equal(0, turns.GetTurnNumber());
        Assert.True(GameManager.mInstance.mPlayerTurn);
        Assert.Equal(new Vector2Int(8, 4), TheEnemy.GetComponent<EnemyMovement>().mLocation);
    }
}
