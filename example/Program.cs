// The program's start: starts the ad server stand-in, builds the first scene, then runs the
// typed commands of standard input.
using System;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            string prefs = "playerprefs.txt";
            using var ads = new AdServer();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                if (args[i] == "--ads-number") ads.Number = int.Parse(args[i + 1]);
                if (args[i] == "--ads-link") ads.Link = args[i + 1];
            }
            var host = new GameHost(prefs, Console.Out, ads.Start().Address);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!host.Execute(line)) break;
            host.Stop();
            return 0;
        }
    }
}
