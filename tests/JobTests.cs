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
}
