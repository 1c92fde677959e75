// The start: loads the login scene, then plays the commands read from stdin, one a line
// (see README.md).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Start resets the engine and then runs one frame, so the login scene is built and awake
        // before the first command is read.
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces split into no extra words, so "wait   1" reads as "wait 1". A blank
            // line gives no words and is skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + string.Join(" ", words));
            try
            {
                // InvariantCulture makes the seconds always parse with a dot, whatever the
                // machine's locale. For example, "wait 0.5" plays 25 frames.
                if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    Scenes.Wait(seconds);
                else if (words[0] == "touch" && words.Length == 1)
                    Scenes.Touch();
                else if (words[0] == "click" && words.Length == 2)
                    Scenes.Click(words[1]);
                else if (words[0] == "pref" && words.Length == 3 && int.TryParse(words[2], out int value))
                    PlayerPrefs.SetInt(words[1], value);
                else if (words[0] == "show" && words.Length == 1)
                    Console.Write(Scenes.Show());
                else
                    Console.WriteLine("Unknown command: " + line.Trim() + " (wait SECONDS, touch, click NAME, pref KEY VALUE, show)");
            }
            catch (Exception e)
            {
                // An exception thrown by game code while a command plays is printed, and the loop
                // goes on with the next line.
                Console.WriteLine("Exception: " + e);
            }
        }
    }
}
