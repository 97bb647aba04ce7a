// The program's start: builds the first scene, then runs the typed commands of standard input.
using System;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            string prefs = "playerprefs.txt";
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--prefs") prefs = args[i + 1];
            var host = new GameHost(prefs, Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!host.Execute(line)) break;
            host.Stop();
            return 0;
        }
    }
}
