using System;
using System.Globalization;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".brasanix");
            int seed = Environment.TickCount;
            bool tuning = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--tuning")
                    tuning = true;
                else if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else if (!(args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[++i], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed)))
                {
                    Console.Error.WriteLine("usage: Host [--data DIR] [--seed N] [--tuning]");
                    return 2;
                }
            }

            Game.Start(data, seed, tuning);
            string line;
            while ((line = Console.ReadLine()) != null && Game.Execute(line))
            {
            }
            return 0;
        }
    }
}
