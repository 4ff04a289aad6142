// Stand-in for the game's server: `dotnet run --project stubs/GameServer` serves the API and DLC ports until Enter or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // the arguments, if any, are the content files listed on the DLC port, as "version/name.unity3d" (e.g. 1/SkillPrefabs.unity3d)
            if (args.Length > 0) Server.DlcFiles = args;
            Server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + Server.API_PORT + " (API) and 127.0.0.1:" + Server.DLC_PORT + " (DLC)");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            if (Console.IsInputRedirected) done.Wait();
            else {
                var t = new Thread(() => { Console.ReadLine(); done.Set(); }) { IsBackground = true };
                t.Start();
                done.Wait();
            }
            Server.Stop();
        }
    }
}
