using System;
using System.IO;
using StandIn;

/// <summary>
/// The start: does what the engine does when the game is launched (Game.Launch), then plays the
/// host's part from standard input, one command a line (see Commands).
/// Arguments: --data DIR (the persistent data folder, default ./data), --seed N.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        Console.WriteLine("Data folder: " + data);
        Host.Echo = Console.Out;
        Game.Launch(data, seed);
        Commands.Run(Console.In, Console.Out);
        return Host.Exceptions.Count == 0 ? 0 : 1;
    }
}
