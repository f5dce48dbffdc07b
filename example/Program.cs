using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part (scenes, frames, input) and hands typed commands to the game.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Host.Step();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Execute(line)) break;
        }
        // Unity writes the prefs to disk when the application quits.
        PlayerPrefs.Save();
    }
}
