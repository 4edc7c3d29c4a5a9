using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and an empty save, with the time server running.</summary>
public static class TestGame
{
    private static HttpListener timeServer;

    static TestGame()
    {
        string save = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save);
        Engine.RealTime = false;
        try
        {
            timeServer = TimeServer.Start(TimeServer.DefaultPrefix);
        }
        catch (HttpListenerException)
        {
            // One is running already (the README's command).
        }
    }

    /// <summary>What the start program printed since the last Open.</summary>
    public static StringWriter Output;

    /// <summary>The start program's host on a fresh game, opened on that scene after setup (e.g. saved data) ran.</summary>
    public static Start.Host Open(string scene, Action setup = null)
    {
        Fresh();
        setup?.Invoke();
        Output = new StringWriter();
        Start.Host host = new Start.Host(Output);
        host.Open(scene);
        return host;
    }

    /// <summary>Runs the start program's commands, one a line, and returns what they printed.</summary>
    public static string Run(this Start.Host host, string commands)
    {
        int from = Output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n'))
        {
            host.Execute(line);
        }
        return Output.ToString().Substring(from);
    }

    /// <summary>What the engine's Debug log printed while action ran.</summary>
    public static string Logged(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    /// <summary>What LoadingScene does before the game: the server's time arrives and MyGameInfo.Init runs.</summary>
    public static void InitToday()
    {
        Tool.Utils.Time.GameClock2.GameClock.ServerDateTime.Value = DateTime.Now;
        MyGameInfo.instance.Init();
    }

    /// <summary>The first live component of that type.</summary>
    public static T Find<T>() where T : Component
    {
        return Engine.AllObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>A new engine with no saved data, and the game's singletons made anew.</summary>
    public static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        foreach (Type type in new[] { typeof(MyGameInfo), typeof(DalnoRa.Game.Common.PuzzleMatchManager), typeof(PigMoneyData) })
        {
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
