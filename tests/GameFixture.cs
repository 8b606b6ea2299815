using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state (singletons, GameData), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, a fresh persistentDataPath and simulated time 0.
/// </summary>
public abstract class GameFixture : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameFixture()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_URL", null);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
