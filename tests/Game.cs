// Test helper: starts the game as the player does (same host, scene and commands), with the stub
// server running in this process as the game's proxy, and keeps the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
    public static readonly string stubData = Path.Combine(Path.GetDirectoryName(Host.gameData), "stubs", "server", "data");
    private static StubServer.StubServer server;

    public readonly List<string> log = new List<string>();
    public readonly Settings settings;
    public readonly Commands commands;

    // A game on a fresh device (a new data folder) unless settings are given; settingsFile is the
    // file the settings stub serves.
    public Game(Settings settings = null, string settingsFile = null, bool scene = true)
    {
        if (server == null)
        {
            server = new StubServer.StubServer(Host.gameData, null, Path.Combine(stubData, "rates.json"));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.start());
        }
        server.settingsFile = settingsFile ?? Path.Combine(stubData, "opener.json");
        this.settings = settings ?? new Settings { dataFolder = Path.Combine(Path.GetTempPath(), "caseopener-tests", Guid.NewGuid().ToString("N")) };
        if (scene)
            Host.start(this.settings, log.Add);
        else
            Host.prepare(this.settings, log.Add);
        commands = new Commands(log.Add);
    }

    // The same device started again, as after a restart of the player.
    public Game restart()
    {
        PlayerPrefs.Save();
        return new Game(settings, server.settingsFile);
    }

    public Game run(params string[] lines)
    {
        foreach (string line in lines)
            commands.execute(line);
        return this;
    }

    // What `show` prints.
    public List<string> show(string name = null)
    {
        int from = log.Count;
        commands.show(name);
        return log.Skip(from).ToList();
    }

    public bool saw(string text)
    {
        return log.Any(l => l.Contains(text));
    }

    public int count(string text)
    {
        return log.Count(l => l.Contains(text));
    }

    public static T find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // A settings file for the settings stub, written for one test.
    public static string settingsFile(string json)
    {
        string file = Path.Combine(Path.GetTempPath(), "caseopener-tests", Guid.NewGuid().ToString("N") + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, json);
        return file;
    }
}
