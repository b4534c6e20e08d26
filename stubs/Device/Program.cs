// The stand-in phone: `dotnet run --project stubs/Device [-- --server URL] [--data DIR]`, then one command a line.
using System;
using Android.StandIn;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = null, data = null;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--server") server = args[i + 1];
                if (args[i] == "--data") data = args[i + 1];
            }
            Session.Start(server, data);
            if (Session.Server != null) Console.WriteLine("backend stand-in at " + Session.Server.BaseUrl);
            Phone.StartMainLauncher();
            Phone.WaitIdle();
            Console.WriteLine(Phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Session.Run(line)) break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Console.WriteLine(Phone.Screen());
            }
            Session.Server?.Dispose();
            return 0;
        }
    }
}
