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
            if (args.Length > 0)
            {
                // A scene argument will start the picture-puzzle windows.
                Console.Error.WriteLine("Scene '" + args[0] + "' is not built yet.");
                return 2;
            }
            Console.WriteLine("Type a button's name (or Screen/Name) to press it, 'back', 'wait N' (seconds of play) or 'quit'.");
            Host.Start(Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABLE") != "0");
            Console.Write(Host.Screen());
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
                else if (!Host.Press(line))
                    Console.WriteLine("(nothing named " + line + ")");
                Console.Write(Host.Screen());
            }
            Host.Stop();
            return 0;
        }
    }
}
