// The player program: starts the game with the settings of the environment (see README) and runs
// the commands read from standard input until `quit`, the end of the input, or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.start(Settings.fromEnvironment(), Console.WriteLine);
        Commands commands = new Commands(Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null && commands.execute(line))
        {
        }
        PlayerPrefs.Save();
        return 0;
    }
}
