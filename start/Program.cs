// The console start: plays the game from the Loading scene, a command a line (see README.md). After
// each command it prints what the game logged, each on-screen text that changed and a new scene's name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string scene;

    public static void Main()
    {
        // The more-games server's port is a setting: MOREGAMES_PORT, 8765 where it is not set.
        using var server = new MoreGamesServer(int.Parse(Environment.GetEnvironmentVariable("MOREGAMES_PORT") ?? "8765"));
        Game.moreGamesUrl = server.url;
        Game.Setup();
        Host.Start("Loading");
        Report();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Do(words);
            Report();
        }
    }

    static void Do(string[] words)
    {
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "look":
                foreach (var o in Host.Objects.Where(o => o.activeSelf))
                    Console.WriteLine($"  {o.name} [{o.tag}] {o.transform.position}");
                return;
            case "drag" when words.Length == 3:
                Joystick()?.SendMessage("Move", new PointerEventData(EventSystem.current)
                    { position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)) });
                break;
            case "release":
                Joystick()?.SendMessage("Stop");
                break;
            default:
                if (!Click(words)) Console.WriteLine("  no such object and method");
                break;
        }
        Host.Frame();
    }

    static GameObject Joystick() => Host.Objects.FirstOrDefault(o => o.activeSelf && o.GetComponent<JoystickController>() != null);

    // OBJECT METHOD [ARG], as a button's On Click: the object's name may have spaces, the argument is
    // read as the method's parameter type.
    static bool Click(string[] words)
    {
        for (int k = words.Length - 1; k >= 1; k--)
        {
            var target = GameObject.Find(string.Join(" ", words.Take(k)));
            var method = target?.GetComponents<MonoBehaviour>()
                .SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.Name == words[k] && m.GetParameters().Length == (words.Length > k + 1 ? 1 : 0));
            if (method == null) continue;
            string arg = string.Join(" ", words.Skip(k + 1));
            var type = method.GetParameters().FirstOrDefault()?.ParameterType;
            target.SendMessage(words[k], type == null ? null : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture));
            return true;
        }
        return false;
    }

    static void Report()
    {
        string now = SceneManager.GetActiveScene().name;
        if (now != scene) Console.WriteLine("Scene: " + (scene = now));
        foreach (var text in Host.Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Text>()).Where(t => t != null))
        {
            if (shown.TryGetValue(text, out string old) && old == text.text) continue;
            shown[text] = text.text;
            Console.WriteLine($"  {text.name}: \"{text.text}\"");
        }
    }
}
