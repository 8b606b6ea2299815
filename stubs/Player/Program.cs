// Plays the Unity player from a console: typed lines press buttons, drag, slide, go back or let time pass; the visible screens and the sounds heard are printed after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The scene argument "puzzle" starts the picture-puzzle windows instead (see PuzzleScene).
            bool puzzle = args.Length > 0 && args[0] == "puzzle";
            if (args.Length > 0 && !puzzle)
            {
                Console.Error.WriteLine("No scene '" + args[0] + "' (the only scene argument is 'puzzle').");
                return 2;
            }
            Func<string, bool> press = Host.Press;
            Func<string> screen = Host.Screen;
            Console.WriteLine("Type a button's name (or Screen/Name) to press it, " + (puzzle ? "" : "'drag NAME onto NAME', 'slide NAME to V' (0 to 1), ")
                + "'back', 'wait N' (seconds of play) or 'quit'." + (puzzle ? " 'gameover' ends the board." : ""));
            if (puzzle)
            {
                PuzzleScene.Start();
                press = PuzzleScene.Press;
                screen = PuzzleScene.Screen;
            }
            else
                Host.Start(Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABLE") != "0");
            Show(screen());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                float seconds, value;
                int onto = line.IndexOf(" onto "), to = line.LastIndexOf(" to ");
                if (line == "back")
                    Host.Back();
                else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    Host.Wait(seconds);
                else if (!puzzle && line.StartsWith("drag ") && onto > 5)
                {
                    string item = line.Substring(5, onto - 5).Trim(), target = line.Substring(onto + 6).Trim();
                    if (!Host.Drag(item, target)) Console.WriteLine("(no " + item + " to drag or no " + target + " to drop on)");
                }
                else if (!puzzle && line.StartsWith("slide ") && to > 6
                    && float.TryParse(line.Substring(to + 4), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    string slider = line.Substring(6, to - 6).Trim();
                    if (!Host.Slide(slider, value)) Console.WriteLine("(no slider named " + slider + ")");
                }
                else if (puzzle && line == "gameover")
                {
                    if (!PuzzleScene.GameOver()) Console.WriteLine("(no board is open)");
                }
                else if (!press(line))
                    Console.WriteLine("(nothing named " + line + ")");
                Show(screen());
            }
            PuzzleScene.Stop();
            Host.Stop();
            return 0;
        }

        // The screens, then the clips whose sound started since the last line.
        static void Show(string screen)
        {
            Console.Write(screen);
            List<string> sounds = Host.Sounds();
            if (sounds.Count > 0) Console.WriteLine("sounds: " + string.Join(" ", sounds));
        }
    }
}
