// Stand-in for the game's server: the console program that runs GameServer until it is stopped (Ctrl+C).
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8686/";
        GameServer server = new GameServer();
        server.Start(prefix);
        Console.WriteLine("Game server stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }
}
