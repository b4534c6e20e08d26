// Stand-in of the medical aid's backend: command line start (--port N, default 5080; --data FILE, default data.json beside the binary).
using System;
using System.IO;
using System.Threading;

namespace HipServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            bool verbose = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[++i]);
                        break;
                    case "--data":
                        data = args[++i];
                        break;
                    case "--verbose":
                    case "-v":
                        verbose = true;
                        break;
                    default:
                        Console.Error.WriteLine("usage: HipServer [--port N] [--data FILE] [--verbose]");
                        return 2;
                }
            }
            using (var server = new Server(data, port) { Verbose = verbose })
            {
                server.Start();
                Console.WriteLine("HipServer listening at " + server.BaseUrl + " (data " + Path.GetFullPath(data) + "); Ctrl+C to stop.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
