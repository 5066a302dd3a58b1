// The host's part: loads the main scene (level 1, after the intro) and hands standard input to the
// text-mode player. PlayerPrefs are kept in a file beside the build output.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(Path.Combine(AppContext.BaseDirectory, "game.playerprefs"));
        Engine.LoadScene(Path.Combine(AppContext.BaseDirectory, "Main.scene"), 1);
        TextPlayer.Run(Console.In, Console.Out);
    }
}
