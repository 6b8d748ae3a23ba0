using System;
using System.IO;
using UnityEngine;

// Test helper: a new start of the game, as scene "MainNew" brings it up (GameApp's Awake starts the services,
// GameApp.InitData loads the dictionaries and every manager's saved data), over a save folder of its own.
public static class GameWorld
{
    public static string Start(string saveDir = null)
    {
        EngineHost.Reset();
        saveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveDir);
        GameApp.Mode = GameMode.Normal;
        new GameObject("GameApp").AddComponent<GameApp>();
        GameApp.Instance.InitData();
        return saveDir;
    }

    // Runs the body with Console.Out (where the engine writes its log) captured; returns what was written.
    public static string Capture(Action body)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { body(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // Steps the player loop for the given span of game time, a frame at a time.
    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            EngineHost.Step();
        }
    }
}
