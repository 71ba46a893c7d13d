using System;

/// <summary>
/// The start: builds the scene and reads one command a line until the input ends.
/// Arguments: [seed] [width height].
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int seed = args.Length > 0 ? int.Parse(args[0]) : 1;
        var scene = args.Length > 2 ? new GameScene(seed, int.Parse(args[1]), int.Parse(args[2])) : new GameScene(seed);
        Console.WriteLine(scene.Run("help"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                string output = scene.Run(line);
                if (output != "") Console.WriteLine(output);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }
}
