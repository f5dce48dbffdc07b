using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh install would: an empty prefs file of its own, no objects,
/// the game's statics as a new process has them, the example's scenes registered and scene 0 loaded.
/// </summary>
public abstract class GameTest
{
    protected static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "archery-tests-" + Environment.ProcessId, "prefs.json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsPath);
        Host.Reset(); // drops the last test's objects and unsaved prefs
        if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
        UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
        Restart();
    }

    /// <summary>Quits and starts the game again on the same prefs file, as a second run of the start.</summary>
    protected static void Restart()
    {
        PlayerPrefs.Save(); // Unity writes the prefs to disk when the application quits
        Host.Reset();
        typeof(GooglePlayGames.PlayGamesPlatform).GetField("sInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (var (type, field) in new[] { (typeof(MainUIManager), "isFirst"), (typeof(SocialPlatformManager), "created"), (typeof(CrossMarketingManager), "checkLogin") })
            type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, false);
        Scenes.Register();
        Host.LoadFirstScene();
        Host.Step();
    }

    /// <summary>The example's typed commands, one a line.</summary>
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    protected static GameObject Obj(string name) { return Host.Find(name); }

    protected static bool Printed(string text) { return Host.Output.Any(l => l.Contains(text)); }
}
