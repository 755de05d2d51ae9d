using System;
using System.Text;

/// <summary>
/// The start: builds the game as its first scene would, loads the scene named by the first
/// argument (default "Town"), then plays the commands read from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Boot(args.Length > 0 ? args[0] : "Town");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
        return 0;
    }
}
