// The host's part (Unity's job): starts the game server stand-in, makes the first scene's objects,
// runs frames, prints the log and turns typed lines into the player's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;

public static class Program
{
    // Each scene's objects, as the scene file would hold them.
    static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
    };

    // One line a command: the key or tap the player gives, or the one public method a game button calls.
    static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>
    {
        { "key", a => Host.PressKey(a.Skip(1).SelectMany(k => k.Split('+')).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray()) },
        { "tap", a => Tap(a[1]) },
    };

    public static void Main(string[] args)
    {
        var server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Console.WriteLine("Game server stand-in on " + server.Url);
        Host.SceneLoading += MakeScene;
        MakeScene(args.Length > 0 ? args[0] : SceneRegistry.Intro);

        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) { lines.Add(l); } lines.Add("quit"); }) { IsBackground = true }.Start();
        while (true)
        {
            Host.RunFrame();
            string line;
            if (!lines.TryTake(out line, 16))
            {
                continue;
            }
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            Action<string[]> command;
            if (Commands.TryGetValue(words[0], out command) || Commands.TryGetValue(string.Join(" ", words.Take(2)), out command))
            {
                try { command(words); } catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            else
            {
                Console.WriteLine("? commands: " + string.Join(", ", Commands.Keys));
            }
        }
        server.Stop();
    }

    static void MakeScene(string name)
    {
        Action make;
        Console.WriteLine("Scene " + name);
        if (Scenes.TryGetValue(name, out make))
        {
            make();
        }
    }

    // Taps the UIButton on the active GameObject of that name, as NGUI does on a click.
    static void Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null || target.GetComponent<UIButton>() == null)
        {
            Console.WriteLine("! no button " + name);
            return;
        }
        EventDelegate.Execute(target.GetComponent<UIButton>().onClick);
    }
}
