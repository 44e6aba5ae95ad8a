// The start: does Unity's part. It builds the scenes the game loads, runs the frame loop and reads
// the user's actions from standard input, one a line (see Shell.Help and the README).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        bool echo = Console.IsInputRedirected;
        if (!echo) Console.WriteLine("Type help for the commands; the menu is loaded");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line);
            Console.Write(Shell.Run(line));
        }
    }
}
