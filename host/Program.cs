// Console start of the game: reads one command a line from standard input (see README.md).
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Data");
        string persistent = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Persistent");
        Game.Start(data, persistent);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Game.Execute(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        return 0;
    }
}
