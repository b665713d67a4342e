using System;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of shared/JOBS.md, each driven through the scenes and commands of example/.
/// </summary>
public class JobTests
{
    internal static Session Play(string scene, params string[] commands)
    {
        var session = new Session(scene);
        foreach (string command in commands) session.Run(command);
        return session;
    }

    internal static Session Level(params string[] commands) => Play("Level", commands);

    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    internal static Player ThePlayer => Find<Player>("Player");
    internal static Vector2Int PlayerAt => GameManager.mInstance.GetPlayerLocation();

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

        Task<GridCell[]> search = Task.Run(() => finder.FindPath(grid, grid[2, 2], grid[0, 4]));
        Assert.Same(search, await Task.WhenAny(search, Task.Delay(5000)));
        GridCell[] path = await search;
        Assert.Equal(4, path.Length);
        Assert.Same(grid[0, 4], path[3]);
        Vector2Int from = grid[2, 2].mLocation;
        foreach (GridCell step in path)
        {
            Assert.Equal(1, Math.Abs(step.mLocation.x - from.x) + Math.Abs(step.mLocation.y - from.y));
            from = step.mLocation;
        }
    }

    [Fact]
    public void DigitFieldKeepsTypedDigits()
    {
        Session.InputField field = Level("type digit 4a2").mFields["digit"];
        Assert.Equal(("42", 2), (field.mText, field.mCaret));
    }
}
