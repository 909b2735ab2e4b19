using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does: the scenes of Game.Setup, frames of Host, the more-games server on loopback.
public static class Play
{
    public static readonly MoreGamesServer server = new MoreGamesServer(0);
    public static readonly List<string> log = new List<string>();
    static readonly List<string> faults = new List<string>();

    static Play()
    {
        Game.moreGamesUrl = server.url;
        Game.Setup();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("safari").FullName;
        Application.logMessageReceived += (text, stack, type) => (type == LogType.Exception ? faults : log).Add(text);
    }

    public static void Start(string scene = "Loading")
    {
        log.Clear();
        faults.Clear();
        Host.Start(scene);
    }

    public static void ToMain()
    {
        Start();
        Host.Run(3.1f);
    }

    // In the safari with its first frame run, as a player gets there from the menu.
    public static AnimalController ToSafari()
    {
        ToMain();
        Send("Main", "btnPlay");
        Host.Run(0.04f);
        return Get<AnimalController>("Animal Controller");
    }

    public static void Send(string name, string method, object arg = null) => GameObject.Find(name).SendMessage(method, arg);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static GameObject Player => GameObject.FindGameObjectWithTag("player");

    public static GameObject Wild(string kind, Vector3 position)
    {
        var animal = GameObject.FindGameObjectWithTag(kind);
        animal.transform.position = position;
        return animal;
    }

    public static void NoFaults() => Assert.Empty(faults);
}
