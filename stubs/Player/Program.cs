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
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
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
