// The start program: `dotnet run --project start -- [SCENE] [--data FOLDER]` builds the scene (chopper,
// cards or space), then reads one command a line from standard input and prints what changed on the
// screen after each. The save folder is --data, else the environment variable GAME_DATA_PATH, else a
// folder in the system's temporary folder.
using System;
using System.IO;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "chopper";
            string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataPath = args[++i];
                }
                else
                {
                    scene = args[i];
                }
            }
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(Path.GetTempPath(), "game-data");
            }

            Host host;
            try
            {
                host = new Host(scene, dataPath);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() != "")
                {
                    Console.WriteLine("> " + line.Trim());
                    host.Run(line);
                }
            }
            return 0;
        }
    }
}
