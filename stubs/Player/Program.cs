// Stand-in for the Unity player: the console start. Reads one command a line on stdin and answers each on stdout.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "playerdata";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                // the phone's screen in pixels, WIDTHxHEIGHT (640x1136 unless given), e.g. 1080x1920, wide enough for HD
                else if (args[i] == "--screen" && i + 1 < args.Length)
                {
                    string[] wh = args[++i].Split('x');
                    if (wh.Length != 2 || !int.TryParse(wh[0], out int w) || !int.TryParse(wh[1], out int h) || w <= 0 || h <= 0)
                    {
                        Console.Error.WriteLine("--screen needs WIDTHxHEIGHT, e.g. 1080x1920");
                        return 2;
                    }
                    UnityEngine.Screen.width = w;
                    UnityEngine.Screen.height = h;
                }
            }
            var game = new Game(data);
            Console.WriteLine("ready: scene " + game.Run("scene"));
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine(game.Run(line));
                Console.Out.Flush();
            }
            if (!game.Quit) game.Run("quit");
            return 0;
        }
    }
}
