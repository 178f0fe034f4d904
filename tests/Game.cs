using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example host in this process on a new data folder, as a new program would, and
/// plays typed commands through it.
/// </summary>
public static class Game
{
    public static string folder;

    public static string Start(string prefs_text = null, string cloud_text = null)
    {
        Array.Clear(SingletonScript.variable_bouquet);
        Array.Clear(SingletonScript.variable_wardrobe);
        Array.Fill(SingletonScript.guide_value, 1);
        typeof(SingletonScript).GetField("CashChange", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        folder = Path.Combine(Path.GetTempPath(), "truck-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "SavedGames"));
        if (prefs_text != null) File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), prefs_text);
        if (cloud_text != null) File.WriteAllText(Path.Combine(folder, "SavedGames", "WARDROBECLOUD"), cloud_text);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        AudioListener.volume = 1;
        return Capture(Host.Start);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Play(params string[] commands) => Capture(() => { foreach (var command in commands) Host.Command(command); });

    static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>The line of `show` for the object of that name (the first after the line of `after`), or null when it is not shown.</summary>
    public static string Shown(string name, string after = "scene") =>
        Play("show").Split('\n').Select(line => line.Trim()).SkipWhile(line => !line.StartsWith(after))
            .FirstOrDefault(line => line == name || line.StartsWith(name + " "));

    public static GameObject Find(string name) => PlayerLoop.all_objects.First(go => go.name == name);

    /// <summary>Picks the vehicle and trailer in view and waits for the vehicle's scene, then, on_road, drives to the road.</summary>
    public static string Depart(bool on_road = true) => Play("press garage.NextSwitch", "press garage.NextSwitch", "frames 2")
        + (on_road ? Play("press underlying.Sceneload SceneRoad", "frames 2") : "");

    public static int Cash
    {
        get => SingletonScript.variable_wardrobe[151] / SingletonScript.variable_wardrobe[156];
        set => SingletonScript.variable_wardrobe[151] = value * SingletonScript.variable_wardrobe[156];
    }

    public static string Prefs => File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));

    /// <summary>A save in the form UnitScript writes: hex of the "|"-joined values.</summary>
    public static string Hex(int[] values) => Convert.ToHexString(System.Text.Encoding.UTF8.GetBytes(string.Join("|", values)));
}
