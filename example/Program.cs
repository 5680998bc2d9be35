/*
 * Main builds the start objects, runs ten frames for the game to come up, then reads standard
 * input until it ends, turning each line into input or frames. Look prints the scene and the last
 * frame's draws.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: brings the game up through its LevelLoader on the stand-in engine, then plays it
/// from commands read one a line: tap X Y, touch X Y, wait S, look.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameLevel.Start();
        for (int i = 0; i < 10; ++i)
        {
            Engine.Frame();
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] numbers = new float[words.Length];
            // numbers[i] is the i-th argument after the command word; All stops at the first word
            // that fails to parse, and with no arguments read is true.
            bool read = words.Skip(1).Select((word, i) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])).All(ok => ok);
            // The key joins the word and its argument count, so "tap 1 2 3" becomes "tap 3" and is
            // refused.
            string command = words.Length == 0 ? "" : words[0] + " " + (words.Length - 1);
            if (command == "look 0")
            {
                Look();
            }
            else if (read && command == "wait 1" && numbers[0] >= 0)
            {
                // Runs round(S x 60) frames: wait 0.5 gives 30.
                Engine.Run(numbers[0]);
            }
            else if (read && (command == "tap 2" || command == "touch 2"))
            {
                if (words[0] == "tap")
                {
                    Input.Click(numbers[0], numbers[1]);
                }
                else
                {
                    Input.TouchAt(numbers[0], numbers[1]);
                }
                // A click or touch lasts one frame, so this frame is the one that sees it.
                Engine.Frame();
            }
            else if (words.Length > 0)
            {
                Console.WriteLine("Cannot read: " + line);
            }
        }
    }

    /// <summary>
    /// Prints every active object, then what OnGUI drew in the last frame.
    /// </summary>
    static void Look()
    {
        foreach (GameObject go in Engine.Scene.Where(go => go.activeInHierarchy))
        {
            string line = go.path + " " + go.transform.position;
            TextMesh text = go.GetComponent<TextMesh>();
            Renderer renderer = go.GetComponent<Renderer>();
            LookCamera look = go.GetComponent<LookCamera>();
            if (text != null)
            {
                line += " text \"" + text.text + "\"";
            }
            if (renderer != null)
            {
                line += renderer.enabled ? " renderer on" : " renderer off";
            }
            if (look != null && look.Sprite != null)
            {
                line += " sprite " + string.Join(" ", look.Sprite.Corners);
            }
            Console.WriteLine(line);
        }
        // Drawn is cleared at the start of each frame, so it holds only the last frame's OnGUI
        // draws.
        foreach (var draw in Engine.Drawn)
        {
            Console.WriteLine("drawn " + draw.texture.name + " " + draw.rect + " " + draw.color);
        }
    }
}
