// The stand-in phone's start: the backend stand-in, the backend setting, the app's start as Android does it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.StandIn;
using Web.Service.Mobile.WebSync;

namespace Device
{
    public static class Session
    {
        public static HipServer.Server Server { get; private set; }

        // Starts the backend stand-in in process unless serverUrl is given, points the app at it and boots the phone.
        public static void Start(string serverUrl = null, string dataDir = null, string serverData = null)
        {
            if (serverUrl == null)
            {
                Server = new HipServer.Server(serverData ?? Path.Combine(AppContext.BaseDirectory, "data.json"), 0);
                Server.Start();
                serverUrl = Server.BaseUrl;
            }
            UseBackend(serverUrl);
            dataDir ??= Path.Combine(Path.GetTempPath(), "belvotec-phone-" + Guid.NewGuid().ToString("N"));
            Phone.Boot(typeof(BelvoTec.HipApplication), dataDir);
        }

        // The backend setting: the app's QA environment pointed at the stand-in.
        public static void UseBackend(string baseUrl)
        {
            WebProperties.Environment = "QA";
            WebProperties.QAHostName = baseUrl;
            WebProperties.DocDowloadURL_QA = baseUrl + "/hip/securedocumentview?t=";
        }

        // Runs one device command; returns false on quit.
        public static bool Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            string rest(int i) => string.Join(" ", w.Skip(i));
            switch (w[0])
            {
                case "quit": return false;
                case "screen": break;
                case "wait": Phone.WaitIdle(); break;
                case "type": Phone.Type(w[1], rest(2)); break;
                case "tap": Phone.Tap(rest(1)); break;
                case "item": Phone.Item(w[1], int.Parse(w[2])); break;
                case "scroll": Phone.Scroll(w[1], int.Parse(w[2])); break;
                case "pull": Phone.Pull(w[1]); break;
                case "child": Phone.Child(w[1], int.Parse(w[2]), int.Parse(w[3])); break;
                case "longitem": Phone.LongItem(w[1], int.Parse(w[2])); break;
                case "fling": Phone.Fling(w[1]); break;
                case "dialog": Phone.Dialog(rest(1)); break;
                case "back": Phone.Back(); break;
                case "menu": Phone.Menu(w[1]); break;
                case "pick": Phone.Pick(rest(1)); break;
                case "location": Phone.Location(double.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "push": Phone.Push(Pairs(w.Skip(1))); break;
                case "notification": Phone.TapNotification(int.Parse(w[1])); break;
                case "start": Phone.Start(w[1], Pairs(w.Skip(2))); break;
                default: Console.WriteLine("? commands: screen, type ID TEXT, tap ID|TEXT, item ID N, scroll ID N, pull ID, child ID G C, longitem ID N, fling ID, dialog WORD|N, back, menu ID, pick FILE, location LAT LON, push KEY=VALUE..., notification N, start CLASS [KEY=VALUE...], wait, quit"); return true;
            }
            // The splash screen loads the member on a thread of its own, which the phone cannot see: wait it out.
            for (int i = 0; i < 300 && Phone.Current is BelvoTec.SplashScreenActivity; i++)
            {
                System.Threading.Thread.Sleep(100);
                Phone.WaitIdle();
            }
            return true;
        }

        static Dictionary<string, string> Pairs(IEnumerable<string> words) =>
            words.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
    }
}
