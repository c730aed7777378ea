// The host: what the Unity player and the scene files do for the game here. It registers a
// builder per scene, loads the first scene and runs frames, reading commands one a line.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
        Host.Start(scene);
        Commands.Run(Console.In, Console.Out);
        return 0;
    }
}
