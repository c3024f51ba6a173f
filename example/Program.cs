/*
 * Registers Level.Build as the scene Level, loads it and steps one frame. It then reads commands
 * from the console until quit or end of input. Each click, key or wait command sets input through
 * Host and steps frames, then prints the player's position, health and state. Any line it cannot
 * parse reprints the usage.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays Unity's player: loads the level, then runs frames on typed input, a line each.
public static class Program
{
    private const string Usage = "usage: click X Y | key space|equals|minus|f | wait SECONDS | quit";

    public static int Main()
    {
        Host.scenes["Level"] = Level.Build;
        SceneManager.LoadScene("Level");
        Host.Step();
        Console.WriteLine(Usage);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0;
            KeyCode key;
            if (words.Length == 1 && words[0] == "quit")
            {
                return 0;
            }
            if (words.Length == 3 && words[0] == "click" && Number(words[1], out x) && Number(words[2], out y))
            {
                Host.SetInput(new Vector3(x, y, 0), true);
                Host.Step();
            }
            else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], true, out key))
            {
                Host.SetInput(Input.mousePosition, false, key);
                Host.Step();
            }
            else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out x))
            {
                // Converts seconds to whole frames, rounding up: wait 1 with a deltaTime of 0.02
                // steps 50 frames.
                Host.Step((int)Math.Ceiling(x / Time.deltaTime));
            }
            else
            {
                Console.WriteLine(Usage);
                continue;
            }

            Player player = Player.instance;
            Console.WriteLine(player ? "player at " + player.transform.position + ", health " + player.health + (player.isDead ? ", dead" : ", alive") : "no player");
        }
        return 0;
    }

    private static bool Number(string word, out float value)
    {
        // Uses the invariant culture, so 1.5 parses the same on any system locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
