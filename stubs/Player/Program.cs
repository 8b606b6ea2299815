// Plays the Unity player from a console: typed lines press buttons, go back or let time pass; the visible screens are printed after each.
using System;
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
            Console.WriteLine("Type a button's name (or Screen/Name) to press it, 'back', 'wait N' (seconds of play) or 'quit'."
                + (puzzle ? " 'gameover' ends the board." : ""));
            if (puzzle)
            {
                PuzzleScene.Start();
                press = PuzzleScene.Press;
                screen = PuzzleScene.Screen;
            }
            else
                Host.Start(Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABLE") != "0");
            Console.Write(screen());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                float seconds;
                if (line == "back")
                    Host.Back();
                else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    Host.Wait(seconds);
                else if (puzzle && line == "gameover")
                {
                    if (!PuzzleScene.GameOver()) Console.WriteLine("(no board is open)");
                }
                else if (!press(line))
                    Console.WriteLine("(nothing named " + line + ")");
                Console.Write(screen());
            }
            PuzzleScene.Stop();
            Host.Stop();
            return 0;
        }
    }
}
