using System;
using System.IO;
using System.Reflection;
using RENNOTIA;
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

    /// <summary>
    /// The SDK and game state as a new process has it, with the given SDK platform layer (a test's
    /// own back-end; null: the build's own).
    /// </summary>
    protected static void NewProcess(SOLMEVIOInterface layer)
    {
        const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(SOLMEVIO).GetField("mInterface", Static).SetValue(null, layer);
        typeof(SOLMEVIO).GetField("mCallbackEntity", Static).SetValue(null, null);
        typeof(SOLMEVIO).GetProperty("initialized").SetValue(null, false);
        SGData.IsInit = SGData.IsLogin = GameData.IsBindPhone = LobbyStart.IsSDK = false;
        SGData.KidFace = SGData.OpenID = GameData.OpenID = string.Empty;
        GameData.Setting = new TClientSetting();
        GameData.GameRecord = new TGameRecord();
        GameData.DParameters.Clear();
        TransactionMgr.DestroyInst();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_URL", null);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
