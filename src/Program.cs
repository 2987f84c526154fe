using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds what the game's scene would hold, marks the run as the editor's play mode, then
/// steps the frame loop in real time and reads the streamer's typed lines.
/// </summary>
public static class Program
{
    public static readonly string[] TriggerNames = { "credits", "title", "start", "lobby", "restart", "end" };

    private static Trigger[] buttons;

    /// <summary>
    /// The GameManager object (GameManager, its GameModeManager and a GameRecorder) with its trigger
    /// names set, and a button carrying a Trigger for each name.
    /// </summary>
    public static GameManager BuildScene()
    {
        GameObject managerObject = new GameObject("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<GameRecorder>();
        manager.toCreditsScreenTrigger = "credits";
        manager.toTitleScreenTrigger = "title";
        manager.gameStartTrigger = "start";
        manager.toLobbyTrigger = "lobby";
        manager.restartGameTrigger = "restart";
        manager.endGameEarlyTrigger = "end";
        buttons = TriggerNames.Select(name => new GameObject(name + "Button").AddComponent<Trigger>()).ToArray();
        for (int i = 0; i < buttons.Length; i++) buttons[i].triggerName = TriggerNames[i];
        return manager;
    }

    /// <summary>
    /// A key press, a trigger button, or a public GameManager method with at most one argument.
    /// </summary>
    public static void Perform(GameManager manager, string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "Return" || words[0] == "P")
        {
            EngineLoop.Press(words[0] == "P" ? KeyCode.P : KeyCode.Return);
            return;
        }
        Trigger button = buttons.FirstOrDefault(t => t.triggerName == words[0]);
        if (button != null)
        {
            button.AddTrigger();
            return;
        }
        var method = typeof(GameManager).GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
        if (method == null)
        {
            Console.WriteLine("unknown: " + line);
            return;
        }
        object[] args = method.GetParameters().Select(p => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[1])
            : Convert.ChangeType(words[1], p.ParameterType)).ToArray();
        method.Invoke(manager, args);
    }

    public static void Main()
    {
        Application.isEditor = true;
        GameManager manager = BuildScene();
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            lines.Enqueue("Quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        float last = 0;
        while (!EngineLoop.QuitRequested)
        {
            while (lines.TryDequeue(out string line))
            {
                try { Perform(manager, line); }
                catch (Exception e) { Console.WriteLine(e.InnerException?.Message ?? e.Message); }
            }
            float now = (float)clock.Elapsed.TotalSeconds;
            EngineLoop.Step(now - last);
            last = now;
            Thread.Sleep(1000 / 30);
        }
    }
}
