// Test helper: starts the example host's scene as a fresh program run would (empty PlayerPrefs,
// the game's plain managers not yet made), runs frames and commands, and reads the output.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using ExampleHost;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>A fresh start with no saved data: the host builds its scene and runs the given frames
    /// (Launch's loading takes about twenty).</summary>
    public static void Start(int frames = 30, string prefs = null)
    {
        PlayerPrefs.FilePath = prefs ?? Path.GetTempFileName();
        foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
                else if (f.GetValue(null) is IList list && f.FieldType.IsGenericType) list.Clear();
        Host.Build();
        Host.Frames(frames);
    }

    /// <summary>A prefs file holding the given saved values, as an earlier run would have left it.</summary>
    public static string Saved(params (string key, object value)[] values)
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        foreach (var (key, value) in values)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        return PlayerPrefs.FilePath;
    }

    /// <summary>A start from saved data whose highest (and so current) level is the given one.</summary>
    public static void StartAt(int level) => Start(prefs: Saved(("Key_RunAndShooting_HeightestLevel", level)));

    /// <summary>Runs command lines through the host and returns what they print.</summary>
    public static string Run(params string[] lines) => string.Join("\n", lines.Select(Host.Run).Where(s => s.Length > 0));

    public static string Show() => Host.Show();

    public static void Frames(int n) => Host.Frames(n);

    /// <summary>Runs frames until the given real-time seconds have passed.</summary>
    public static void Seconds(float s) => Host.Frames((int)Math.Ceiling(s / Host.FrameTime));

    /// <summary>Runs the test body with the console's output captured; returns it.</summary>
    public static string Output(Action body)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { body(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
}
