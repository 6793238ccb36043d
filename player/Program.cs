// The start: dotnet run --project player -- [--data DIR] [--web DIR] [--offline] [--scene N]
// Runs frames in real time and reads the player's commands, one a line, from standard input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Reads the options, sets the game up and loads the chosen scene, then keeps frames running while
/// it takes commands. A background thread copies standard input into a BlockingCollection and marks
/// it complete at end of input. The main loop waits at most one frame interval for a line: a line
/// is run through Commands.Execute and its reply printed, and a timeout runs one frame instead. The
/// loop ends when a quit command sets Engine.QuitRequested or when input is closed.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FarmGame");
        string web = null;
        bool offline = false;
        int scene = 0;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": data = args[++i]; break;
                case "--web": web = args[++i]; break;
                case "--offline": offline = true; break;
                case "--scene": scene = int.Parse(args[++i]); break;
                // Any unknown option prints the usage and exits with code 2 before any setup runs.
                default: Console.Error.WriteLine("usage: player [--data DIR] [--web DIR] [--offline] [--scene N]"); return 2;
            }
        }
        Game.Setup(data, web, offline);
        Engine.LoadScene(scene);
        // One frame runs before the first prompt, so the scene's scripts have started when the
        // first command arrives.
        Engine.Frame();
        Console.WriteLine("scene " + scene + " loaded; type help for the commands");

        var lines = new BlockingCollection<string>();
        // The reader thread is a background thread, so a read still waiting on input does not keep
        // the process alive after Main returns.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Engine.QuitRequested && !lines.IsCompleted)
        {
            // Waiting FrameMilliseconds on an empty queue paces frames close to real time while
            // the player types; while a command runs, frames come only from the command itself.
            if (lines.TryTake(out string line, Engine.FrameMilliseconds))
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(Commands.Execute(line));
            }
            else Engine.Frame();
        }
        return 0;
    }
}
