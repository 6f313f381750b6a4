// Starts the game as the example does, with the quiz server stand-in on loopback as the proxy, and
// keeps what the game prints. The tests share the engine's state, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "kidsquiz-tests-playerprefs.json");
    public static readonly StringWriter Output = new StringWriter();

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        HttpClient.DefaultProxy = new WebProxy(QuizServer.Start("http://127.0.0.1:0").Urls.First());
        Console.SetOut(Output);
    }

    /// <summary>A launch of the game; the saved preferences are wiped unless kept.</summary>
    public static void Launch(bool keepPrefs = false)
    {
        if (!keepPrefs) File.Delete(prefs);
        Output.GetStringBuilder().Clear();
        Scenes.Start();
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    public static string Scene => Application.scenes[Application.loadedLevel];

    public static GameObject Find(string name) => Commands.Named(name);

    /// <summary>Runs frames until the condition holds, for up to ten seconds.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++) Do("wait 0.02");
        Assert.True(condition());
    }
}
