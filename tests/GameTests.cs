/*
 * Loads scenes through Session, runs the text commands click, hover, wait, press, key and type in
 * order, then checks the one shared engine world through named objects, GameManager.mInstance and
 * Host. The static helpers are shared with RuleTests. Play and Level build a session. Find, Cell,
 * Spawned and Popups read what the session left behind. Each test starts its own session; the
 * tests run one at a time because they share that world.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each driven through the scenes and commands of example/.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The session is built before any command, so the scene exists first. Commands run in the
    /// order given, so each one sees what the earlier ones did. The session is returned so that a
    /// test can run more commands later.
    /// </summary>
    internal static Session Play(string scene, params string[] commands)
    {
        var session = new Session(scene);
        foreach (string command in commands) session.Run(command);
        return session;
    }

    internal static Session Level(params string[] commands) => Play("Level", commands);

    /// <summary>
    /// GameObject.Find returns null when no object has that exact name, and calling GetComponent on
    /// null then throws a NullReferenceException. Tests that rename the enemy therefore keep a
    /// reference to it before renaming.
    /// </summary>
    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    internal static Player ThePlayer => Find<Player>("Player");
    internal static Enemy TheEnemy => Find<Enemy>("Enemy");
    internal static Vector2Int PlayerAt => GameManager.mInstance.GetPlayerLocation();
    /// <summary>
    /// The grid is indexed directly, so a coordinate outside the 16 × 10 board of Level throws
    /// IndexOutOfRangeException.
    /// </summary>
    internal static GridCell Cell(int x, int y) => Find<GridMaker>("GridManager").grid[x, y];
    /// <summary>
    /// Instantiate appends "(Clone)" to the source name, so only copies made during play are
    /// counted, not the source object.
    /// </summary>
    internal static GameObject[] Spawned(string name) => Host.sceneObjects.Where(o => o.name == name + "(Clone)").ToArray();
    internal static TextMeshPro[] Popups => Spawned("DamagePopup").Select(o => o.GetComponent<TextMeshPro>()).ToArray();

    /// <summary>
    /// Assert.Equal with precision 3 rounds each component to three decimal places. Small float
    /// error from adding parent offsets still passes.
    /// </summary>
    internal static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    /// <summary>
    /// Each cell's world position equals its grid location, so one cell is one world unit and cell
    /// (0, 0) sits at the origin.
    /// </summary>
    [Fact]
    public void BoardHasACellAtEachLocation()
    {
        Level();
        GridCell[,] grid = Find<GridMaker>("GridManager").grid;
        Assert.Equal(16, grid.GetLength(0));
        Assert.Equal(10, grid.GetLength(1));
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                Assert.Equal(new Vector2Int(x, y), grid[x, y].mLocation);
                AssertNear(new Vector3(x, y), grid[x, y].transform.position);
            }
        }
    }

    /// <summary>
    /// The player starts at (1, 4), so the first step has already happened when the click returns.
    /// Each later wait moves one cell. The whole three-cell walk costs one action, which takes the
    /// count from 4 to 3.
    /// </summary>
    [Fact]
    public void MoveWalksOneCellPerStepForOneAction()
    {
        Session session = Level("click 4 4");
        Assert.Equal(new Vector2Int(2, 4), PlayerAt);
        session.Run("wait 0.1");
        Assert.Equal(new Vector2Int(3, 4), PlayerAt);
        session.Run("wait 1");
        Assert.Equal(new Vector2Int(4, 4), PlayerAt);
        Assert.Equal(3, ThePlayer.GetRemainingActions());
    }

    /// <summary>
    /// After regenerating at 5 × 5, the walls at (3, 4) and (4, 3) seal off the corner (4, 4). A
    /// search from a cell to itself also returns an empty path.
    /// </summary>
    [Fact]
    public async Task PathFindingFindsTheShortestPathAfterAFailedSearch()
    {
        Level();
        GridMaker maker = Find<GridMaker>("GridManager");
        maker.gridSize = new Vector2Int(5, 5);
        maker.GenerateGrid();
        GridCell[,] grid = maker.grid;
        grid[3, 4].SetCell(TileType.WALL, new Vector2Int(3, 4));
        grid[4, 3].SetCell(TileType.WALL, new Vector2Int(4, 3));
        var finder = new PathFinding();
        Assert.Empty(finder.FindPath(grid, grid[0, 0], grid[4, 4]));
        Assert.Empty(finder.FindPath(grid, grid[2, 2], grid[2, 2]));

        // The third search reuses the finder that just failed. It runs on a task raced against a
        // 5-second delay, so a search that never ends fails the test instead of hanging it.
        Task<GridCell[]> search = Task.Run(() => finder.FindPath(grid, grid[2, 2], grid[0, 4]));
        Assert.Same(search, await Task.WhenAny(search, Task.Delay(5000)));
        GridCell[] path = await search;
        // From (2, 2) to (0, 4) the distance is 2 + 2 = 4, so the path holds four cells: the start
        // is excluded and the target comes last. The loop checks that each cell is one orthogonal
        // step from the one before it.
        Assert.Equal(4, path.Length);
        Assert.Same(grid[0, 4], path[3]);
        Vector2Int from = grid[2, 2].mLocation;
        foreach (GridCell step in path)
        {
            Assert.Equal(1, Math.Abs(step.mLocation.x - from.x) + Math.Abs(step.mLocation.y - from.y));
            from = step.mLocation;
        }
    }

    /// <summary>
    /// Turn number 1 is the enemy's. The click made during it leaves the player at (3, 4). Once the
    /// turn comes back to 0, the player's actions are refilled to 4.
    /// </summary>
    [Fact]
    public void EndTurnHandsTheTurnToTheEnemyAndBack()
    {
        Session session = Level("click 3 4", "wait 1", "press TurnManager EndTurn");
        Assert.Equal(1, GameManager.mInstance.mTurnManager.GetTurnNumber());
        session.Run("click 2 4");
        session.Run("wait 1");
        Assert.Equal(new Vector2Int(3, 4), PlayerAt);
        Assert.Equal(0, GameManager.mInstance.mTurnManager.GetTurnNumber());
        Assert.True(GameManager.mInstance.mPlayerTurn);
        Assert.Equal(4, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void EnemyPatrolsBetweenItsPointsAndMovesItsBlock()
    {
        Session session = Level("press TurnManager EndTurn", "wait 1");
        Enemy enemy = TheEnemy;
        Assert.Equal(new Vector2Int(12, 4), enemy.GetComponent<EnemyMovement>().mLocation);
        Assert.True(Cell(7, 3).mWalkable);
        Assert.True(Cell(9, 5).mEnemy == null);
        Assert.Same(enemy, Cell(13, 5).mEnemy);
        Assert.False(Cell(11, 3).mWalkable);
        Assert.Equal(0, GameManager.mInstance.mTurnManager.GetTurnNumber());

        session.Run("press TurnManager EndTurn");
        session.Run("wait 1");
        Assert.Equal(new Vector2Int(8, 4), enemy.GetComponent<EnemyMovement>().mLocation);
        Assert.True(Cell(13, 5).mWalkable);
    }

    /// <summary>
    /// With the player at (6, 4), the enemy at (8, 4) strikes instead of patrolling. Health goes
    /// from 10 to 7, and the popup shows the 3 at the player's cell. The turn is already back to 0
    /// when EndTurn returns.
    /// </summary>
    [Fact]
    public void EnemyStrikesAPlayerWithinReach()
    {
        Level("click 6 4", "wait 1", "press TurnManager EndTurn");
        Assert.Equal(7, ThePlayer.mHealth);
        TextMeshPro popup = Assert.Single(Popups);
        Assert.Equal("3", popup.text);
        AssertNear(new Vector3(6, 4), popup.transform.position);
        Assert.Equal(new Vector2Int(8, 4), TheEnemy.GetComponent<EnemyMovement>().mLocation);
        Assert.Equal(0, GameManager.mInstance.mTurnManager.GetTurnNumber());
    }

    /// <summary>
    /// Each press leaves exactly one of the three mode flags set. ToggleAttackMove flips between
    /// attacking and moving. For attack kinds, 0 gives ranged, 1 elemental and 2 melee, and 7 also
    /// leaves melee.
    /// </summary>
    [Fact]
    public void EachPressLeavesOneModeAndOneAttackKind()
    {
        Session session = Level();
        GameManager game = GameManager.mInstance;
        Player player = ThePlayer;
        (string press, bool move, bool attack, bool light)[] modes =
        {
            ("SetAttacking", false, true, false), ("SetPlacingLight", false, false, true), ("SetMoving", true, false, false),
            ("ToggleAttackMove", false, true, false), ("ToggleAttackMove", true, false, false),
        };
        foreach (var mode in modes)
        {
            session.Run("press GameManager " + mode.press);
            Assert.Equal((mode.move, mode.attack, mode.light), (game.mPlayerMoving, game.mPlayerAttacking, game.mPlayerPlacingLight));
        }
        (int attack, bool ranged, bool elemental, bool melee)[] kinds = { (1, false, true, false), (0, true, false, false), (2, false, false, true), (1, false, true, false), (7, false, false, true) };
        foreach (var kind in kinds)
        {
            session.Run("press Player SetAttack " + kind.attack);
            Assert.Equal((kind.ranged, kind.elemental, kind.melee), (player.mRangedAttack, player.mElementalAttack, player.mMeleeAttack));
        }
    }

    /// <summary>
    /// In move mode an in-range hovered cell shows "three" in green and an out-of-range one shows
    /// it in red. A cell that is no longer hovered goes back to "one" in white. Entering attack
    /// mode changes the hovered cell to "two".
    /// </summary>
    [Fact]
    public void HoverShowsWhetherTheCellIsInRange()
    {
        Session session = Level("hover 3 4");
        SpriteRenderer near = Cell(3, 4).GetComponent<SpriteRenderer>();
        Assert.Equal(("three", Color.green), (near.sprite.name, near.color));
        session.Run("hover 10 4");
        SpriteRenderer far = Cell(10, 4).GetComponent<SpriteRenderer>();
        Assert.Equal(("three", Color.red), (far.sprite.name, far.color));
        Assert.Equal(("one", Color.white), (near.sprite.name, near.color));
        session.Run("press GameManager SetAttacking");
        Assert.Equal(("two", Color.red), (far.sprite.name, far.color));
    }

    [Fact]
    public void RangedShotFliesHitsTheEnemyOrExpires()
    {
        // The renamed enemy is still struck, so hits do not depend on the name "Enemy".
        Session session = Level("press GameManager SetAttacking");
        Enemy enemy = TheEnemy;
        enemy.name = "Enemy (1)";
        session.Run("click 7 4");
        Assert.Single(Spawned("Bullet"));
        Assert.Equal(3, ThePlayer.GetRemainingActions());
        Assert.Equal(new[] { "ranged" }, Host.clipsPlayed);
        // The popup with the 2 damage appears at the target cell on the click itself. The enemy's
        // health drops from 10 to 8 only after the bullet has flown.
        TextMeshPro popup = Assert.Single(Popups);
        Assert.Equal("2", popup.text);
        AssertNear(new Vector3(7, 4), popup.transform.position);
        session.Run("wait 1");
        Assert.Equal(8, enemy.mHealth);
        Assert.Empty(Spawned("Bullet"));

        // The shot at (1, 9) hits nothing. Its bullet travels past y = 9 and is gone a second
        // later, and the enemy's health stays at 8.
        session.Run("click 1 9");
        session.Run("wait 1");
        Assert.True(Assert.Single(Spawned("Bullet")).transform.position.y > 9);
        session.Run("wait 1");
        Assert.Empty(Spawned("Bullet"));
        Assert.Equal(8, enemy.mHealth);
    }

    [Fact]
    public void MeleeStrikeHurtsTheEnemyOnTheCell()
    {
        Session session = Level("click 5 4", "wait 1", "press GameManager SetAttacking", "press Player SetAttack 2");
        Enemy enemy = TheEnemy;
        // A copied enemy is named "Enemy (1)": the popup still shows at the enemy struck.
        enemy.name = "Enemy (1)";
        // From (5, 4), the strike at (7, 4) falls on the enemy's block. Health goes from 10 to 7
        // and actions from 3 to 2. The popup appears at the enemy's own position, not at the
        // clicked cell.
        session.Run("click 7 4");
        Assert.Equal(7, enemy.mHealth);
        AssertNear(new Vector3(7, 4), Assert.Single(Spawned("MeleeEffect")).transform.position);
        Assert.Equal(2, ThePlayer.GetRemainingActions());
        Assert.Equal(new[] { "melee" }, Host.clipsPlayed);
        TextMeshPro popup = Assert.Single(Popups);
        Assert.Equal("3", popup.text);
        AssertNear(enemy.transform.position, popup.transform.position);
        session.Run("wait 1");
        Assert.Empty(Spawned("MeleeEffect"));
    }

    [Fact]
    public void ElementalAttackOnlyLogs()
    {
        // Console.Error is restored in finally, so output from later tests is not captured even if
        // Level throws.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            Level("press GameManager SetAttacking", "press Player SetAttack 1", "click 3 4");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Contains("Elemental Attack", log.ToString());
        // The elemental attack writes its log line but spends no action.
        Assert.Equal(4, ThePlayer.GetRemainingActions());
    }

    [Fact]
    public void LightsCostAnActionAndEnrageTheEnemyThatEntersThem()
    {
        // The light lands on the clicked cell with tag "Light", costs one action and plays
        // "flashlight".
        Session session = Level("press GameManager SetPlacingLight", "click 3 4");
        AssertNear(new Vector3(3, 4), Assert.Single(GameObject.FindGameObjectsWithTag("Light")).transform.position);
        Assert.Equal(3, ThePlayer.GetRemainingActions());
        Assert.Equal(new[] { "flashlight" }, Host.clipsPlayed);
        Assert.Equal(3, TheEnemy.mEnemyMeleeDamage);
        // A light at (9, 4), inside the enemy's block at (8, 4), raises its melee damage from 3 to
        // 5 only after a frame passes. A light at (11, 4), covered once the enemy patrols to (12,
        // 4), raises it to 7.
        session.Run("click 9 4");
        Assert.Equal(3, TheEnemy.mEnemyMeleeDamage);
        session.Run("wait 0.02");
        Assert.Equal(5, TheEnemy.mEnemyMeleeDamage);
        session.Run("click 11 4");
        session.Run("press TurnManager EndTurn");
        session.Run("wait 1");
        Assert.Equal(7, TheEnemy.mEnemyMeleeDamage);
    }

    [Fact]
    public void LethalDamageEndsTheLevel()
    {
        // A move costs one action and three melee strikes take the other three, bringing health
        // from 10 to 7, 4 and then 1. After the enemy patrols to (12, 4), a ranged shot for 2
        // brings health below zero.
        Level("click 5 4", "wait 1", "press GameManager SetAttacking", "press Player SetAttack 2", "click 7 4", "click 7 4", "click 7 4",
            "press TurnManager EndTurn", "wait 1", "press Player SetAttack 0", "click 12 4", "wait 1");
        Assert.Equal("WinScene", Host.sceneName);
        Assert.Equal(new[] { "death" }, Host.clipsPlayed);

        // Standing at (6, 4), the player takes 3 from each EndTurn: 10, 7, 4, 1, and below zero on
        // the fourth.
        Level("click 6 4", "wait 1", "press TurnManager EndTurn", "press TurnManager EndTurn", "press TurnManager EndTurn", "press TurnManager EndTurn");
        Assert.Equal("LossScene", Host.sceneName);
    }

    [Fact]
    public void MenuLoadsTheLevelAgainAndQuits()
    {
        Level();
        // Loading Level from the menu replaces GameManager.mInstance with the new scene's manager.
        // Moving still works in the reloaded level.
        Play("WinScene", "press Menu changeMenuScene Level", "click 4 4", "wait 1");
        Assert.Same(Find<GameManager>("GameManager"), GameManager.mInstance);
        Assert.Equal(new Vector2Int(4, 4), PlayerAt);
        Assert.True(Play("LossScene", "press Menu Exit").Quit);
        Assert.True(Level("key escape").Quit);
    }

    /// <summary>
    /// Times add up to 0.1, 0.2, 0.5, 0.9, 1.1 and 1.4 seconds. The popup drifts right and up, with
    /// a shrinking horizontal step. Its scale is near 1.5 at 0.5 s and near 1.1 at 0.9 s. It is
    /// still fully opaque at 0.9 s, partly faded at 1.1 s and gone by 1.4 s.
    /// </summary>
    [Fact]
    public void DamagePopupDriftsGrowsShrinksAndFades()
    {
        Session session = Level("press GameManager SetAttacking", "click 7 4");
        TextMeshPro popup = Assert.Single(Popups);
        Vector3 start = popup.transform.position;
        session.Run("wait 0.1");
        Vector3 first = popup.transform.position - start;
        session.Run("wait 0.1");
        Vector3 second = popup.transform.position - start - first;
        Assert.True(first.x > 0 && first.y > 0 && second.x > 0 && second.x < first.x);
        session.Run("wait 0.3");
        Assert.InRange(popup.transform.localScale.x, 1.45f, 1.55f);
        session.Run("wait 0.4");
        Assert.InRange(popup.transform.localScale.x, 1.05f, 1.15f);
        Assert.Equal(1f, popup.color.a);
        session.Run("wait 0.2");
        Assert.InRange(popup.color.a, 0.1f, 0.9f);
        session.Run("wait 0.3");
        Assert.Empty(Popups);
    }

    [Fact]
    public void BarsScaleWithHealthAndActions()
    {
        Session session = Level("click 6 4", "wait 1");
        // The action bar's x scale equals the actions left, here 3 after one move.
        Assert.Equal(3f, GameObject.Find("ActionBar").transform.localScale.x, 3);
        session.Run("press TurnManager EndTurn");
        // After a strike of 3, health is 7. A scale of 2.8 gives 0.4 per health point (7 × 0.4 =
        // 2.8), and the actions are back at 4.
        Assert.Equal(2.8f, GameObject.Find("HealthBar").transform.localScale.x, 3);
        Assert.Equal(4f, GameObject.Find("ActionBar").transform.localScale.x, 3);
    }

    [Fact]
    public void CameraClosesAQuarterOfTheGapEachFrame()
    {
        Session session = Level();
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;
        // After one 0.02-second frame, the camera covers a quarter of the gap to the player in x
        // and y, while z stays at -10.
        session.Run("wait 0.02");
        Vector3 player = ThePlayer.transform.position;
        AssertNear(new Vector3(before.x - (before.x - player.x) / 4, before.y - (before.y - player.y) / 4, -10), camera.position);
    }

    [Fact]
    public void CursorSitsAtTheMousePoint()
    {
        Level("click 3 2");
        AssertNear(new Vector3(3, 2), GameObject.Find("Cursor").transform.position);
    }

    [Fact]
    public void PopupTesterShowsThreeHundredOnStartAndOnClick()
    {
        // The Testing scene shows a "300" popup at the origin on start. A click at (2, 2) adds a
        // second one, also at the origin and not at the click.
        Session session = Play("Testing");
        TextMeshPro first = Assert.Single(Popups);
        Assert.Equal("300", first.text);
        AssertNear(Vector3.zero, first.transform.position);
        session.Run("click 2 2");
        Assert.Equal(new[] { "300", "300" }, Popups.Select(p => p.text));
        AssertNear(Vector3.zero, Popups[1].transform.position);
    }

    [Fact]
    public void HealStopsAtMaxHealth()
    {
        // The strike leaves health at 7. Healing 2 gives 9, and healing 5 stops at 10 instead of
        // 14.
        Session session = Level("click 6 4", "wait 1", "press TurnManager EndTurn", "press Player Heal 2");
        Assert.Equal(9, ThePlayer.mHealth);
        session.Run("press Player Heal 5");
        Assert.Equal(10, ThePlayer.mHealth);
    }

    [Fact]
    public void DigitFieldKeepsTypedDigits()
    {
        // The letter is refused, so "4a2" leaves "42" with the caret after both digits.
        Session.InputField field = Level("type digit 4a2").mFields["digit"];
        Assert.Equal(("42", 2), (field.mText, field.mCaret));
    }

    [Fact]
    public void PhoneFieldShapesTheNumber()
    {
        // The letter is dropped and the ten digits are grouped as 3, 3 and 4.
        Session.InputField field = Level("type phone 123a4567890").mFields["phone"];
        Assert.Equal("(123) 456-7890", field.mText);
    }

    [Fact]
    public void ClickOnUserInterfaceDoesNotReachTheBoard()
    {
        // The click flagged "ui" neither moves the player from its start at (1, 4) nor spends an
        // action.
        Level("click 4 4 ui", "wait 1");
        Assert.Equal(new Vector2Int(1, 4), PlayerAt);
        Assert.Equal(4, ThePlayer.GetRemainingActions());
    }
}
