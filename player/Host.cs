// The player's device side: its settings (from the environment), the app's private files folder that
// a device gives an installed app, and a fresh start of the game (as the engine reloads its scripts
// and loads the scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Settings
{
    public RuntimePlatform platform = RuntimePlatform.Android;
    public string dataFolder = Path.GetFullPath("savedata");
    public bool offline;
    public bool genuineFails;
    public string version = "1.0";
    public string playerName = "Player One";

    public static Settings fromEnvironment()
    {
        Settings s = new Settings();
        if ((Environment.GetEnvironmentVariable("CO_PLATFORM") ?? string.Empty).ToLower() == "windows")
            s.platform = RuntimePlatform.WSAPlayerX64;
        s.dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("CO_DATA") ?? s.dataFolder);
        s.offline = Environment.GetEnvironmentVariable("CO_OFFLINE") == "1";
        s.genuineFails = Environment.GetEnvironmentVariable("CO_GENUINE_FAIL") == "1";
        s.version = Environment.GetEnvironmentVariable("CO_VERSION") ?? s.version;
        s.playerName = Environment.GetEnvironmentVariable("CO_PLAYER_NAME") ?? s.playerName;
        return s;
    }
}

public static class Host
{
    public const string appFiles = "/data/data/com.obrivio.casesimulator/files";
    private static List<KeyValuePair<FieldInfo, object>> initialStatics;

    // The game's data files (data/ at the top of the project).
    public static string gameData
    {
        get
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "data", "lang", "english.txt")))
                    return Path.Combine(dir.FullName, "data");
            }
            throw new DirectoryNotFoundException("data/ of the game not found above " + AppContext.BaseDirectory);
        }
    }

    // Starts the game afresh with these settings: scripts' static state as at launch, the device,
    // the scene built and loaded. Log lines go to log.
    public static void start(Settings settings, Action<string> log)
    {
        prepare(settings, log);
        Scene.build(gameData);
        Engine.loadScene();
    }

    // The device without a scene: static state as at launch, the engine reset, the settings applied.
    public static void prepare(Settings settings, Action<string> log)
    {
        resetStatics();
        Engine.reset();
        Debug.logHandler = log;
        Application.platform = settings.platform;
        Application.version = settings.version;
        Application.persistentDataPath = settings.dataFolder;
        Application.internetReachability = settings.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.genuineCheckAvailable = settings.genuineFails;
        Application.genuine = !settings.genuineFails;
        GooglePlayGames.PlayGamesLocalUser.signInName = settings.playerName;
        Directory.CreateDirectory(settings.dataFolder);
        provideAppFiles(Path.Combine(settings.dataFolder, "files"));
    }

    // As a device gives an installed app its private files folder, the folder the game writes its
    // inventory to is a link to the data folder of these settings.
    private static void provideAppFiles(string folder)
    {
        try
        {
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.GetDirectoryName(appFiles));
            FileSystemInfo current = new DirectoryInfo(appFiles);
            if (current.LinkTarget != null)
                File.Delete(appFiles);
            else if (current.Exists)
                throw new IOException(appFiles + " is a folder, not the link this player makes");
            Directory.CreateSymbolicLink(appFiles, folder);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("player: cannot provide " + appFiles + ": " + ex.Message);
        }
    }

    // Puts every static field of the game's assembly back to its value at launch, as the engine does
    // by reloading the scripts before a scene is played; emptied collections are made anew.
    private static void resetStatics()
    {
        Assembly game = typeof(AppManager).Assembly;
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in game.GetTypes())
            {
                if (type.ContainsGenericParameters)
                    continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                        initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> entry in initialStatics)
        {
            object value = entry.Value;
            if (value is ICollection collection && collection.Count == 0)
                value = Activator.CreateInstance(value.GetType());
            entry.Key.SetValue(null, value);
        }
    }
}
