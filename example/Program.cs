// The start: builds the scene, then reads commands from stdin and plays the host's part.
//   wait S     run S seconds of frames
//   away S     the clock moves on S seconds without frames (the player is away)
//   tap NAME   tap the active object NAME
//   screen     print the active objects with their text and sprite
//   pause / resume   leave the app and come back
// Started with --autorun, the debug tools are on: the auto-run plays the levels without taps.
using System;
using System.Globalization;
using UnityEngine;

namespace QuariRen.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scene.Build(Array.IndexOf(args, "--autorun") >= 0);
            Host.Run(Host.FrameTime);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                string arg = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "wait":
                        Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "away":
                        Host.Skip(double.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "tap":
                        if (!Host.Tap(arg)) Console.WriteLine($"nothing to tap named '{arg}'");
                        Host.Run(Host.FrameTime);
                        break;
                    case "screen":
                        Console.Write(Host.Screen());
                        break;
                    case "pause":
                    case "resume":
                        Host.ApplicationPause(words[0] == "pause");
                        break;
                    default:
                        Console.WriteLine("commands: wait S | away S | tap NAME | screen | pause | resume");
                        break;
                }
            }
            Host.Quit();
        }
    }
}
