using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the stand-in Player in a fresh data folder, after clearing the static
/// singletons and caches a previous test left, and runs typed commands, returning what they print.
/// </summary>
public static class Game
{
    public static string DataFolder { get; private set; }

    public static string Start(bool android = false, string dataFolder = null)
    {
        ClearStatics();
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("game").FullName;
        return Capture(() => Player.Start(DataFolder, android));
    }

    /// <summary>Clears the statics without starting the Player, for tests that need no scene.</summary>
    public static void ClearStatics()
    {
        foreach (var type in new[] { typeof(Singleton<EventManager>), typeof(Singleton<timeInEachLevel>), typeof(Singleton<ObjectsPoolManager>) })
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        foreach (var field in typeof(ResourcesManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (field.GetValue(null) is Dictionary<string, UnityEngine.Object> cache) cache.Clear();
        Engine.Reset();
        Engine.Load();
    }

    public static string Run(params string[] commands) => Capture(() =>
    {
        foreach (var command in commands) Player.Execute(command);
    });

    static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string path) => Player.Find(path.TrimEnd('/'));
    public static T Get<T>(string path) => Find(path).GetComponent<T>();
}
