/*
 * Builds a small scene by hand, then drives the engine's frame loop from Main, with console lines
 * as the only input. A background thread reads lines into a concurrent queue. The main loop
 * empties that queue before each frame step, so every line reaches Perform on the main thread.
 * Perform turns a line into a key press, a Trigger button or a reflective GameManager call. It
 * reads the buttons array that BuildScene fills, so BuildScene has to run before the first line is
 * performed.
 */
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

    /// <summary>
    /// Filled by BuildScene, one entry for each TriggerNames entry and in the same order; it is
    /// null before that, so Perform would fail on it.
    /// </summary>
    private static Trigger[] buttons;

    /// <summary>
    /// The board's animation, the GameManager object (GameManager, its GameModeManager and a
    /// GameRecorder) with its trigger names set, and a button carrying a Trigger for each name.
    /// </summary>
    public static GameManager BuildScene()
    {
        BuildBoardAnimation();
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
        // Button and name are paired by index, so the object named creditsButton gets the
        // triggerName credits.
        for (int i = 0; i < buttons.Length; i++) buttons[i].triggerName = TriggerNames[i];
        return manager;
    }

    /// <summary>
    /// The board's BoardUIAnimation, a Camera for Camera.main, and blank placeholder prefabs (the art
    /// is missing) kept under an inactive holder so that they never run: one piece for every side,
    /// a board, a particle and a sound.
    /// </summary>
    public static BoardUIAnimation BuildBoardAnimation()
    {
        // In the stub, Camera.main gives the first enabled Camera on an active object, so this one
        // serves as the main camera.
        new GameObject("Camera").AddComponent<Camera>().orthographicSize = 5;
        GameObject holder = new GameObject("Prefabs");
        // Made inactive before anything is added, so AddComponent under it sees an inactive
        // hierarchy and wakes no behaviour.
        holder.SetActive(false);
        Func<string, GameObject, GameObject> child = (name, parent) =>
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent.transform);
            return g;
        };
        SoundEffectProfile sound = ScriptableObject.CreateInstance<SoundEffectProfile>();
        EyeEmotion emotion = ScriptableObject.CreateInstance<EyeEmotion>();
        EyeEmotionList emotions = ScriptableObject.CreateInstance<EyeEmotionList>();
        emotions.Neutral = emotions.Angry = emotions.Happy = emotions.Sad = emotion;

        GameObject piece = child("Piece", holder);
        piece.AddComponent<AudioSource>();
        piece.AddComponent<TrailRenderer>();
        PlayerUIElement player = piece.AddComponent<PlayerUIElement>();
        player.innerElement = child("Glyph", piece);
        player.innerElement.AddComponent<TMPro.TextMeshPro>();
        player.text = child("Name", piece).AddComponent<TMPro.TextMeshPro>();
        player.tilePlaceSFX = sound;
        player.eyeEmotionList = emotions;
        player.eyes = child("Eyes", piece).AddComponent<Eyes>();
        player.eyes.defaultEyeProfile = emotion;
        player.eyes.eyeWhites = new SpriteRenderer[0];
        player.eyes.eyeMasks = new SpriteMask[0];
        player.eyes.leftPupil = child("LeftPupil", player.eyes.gameObject);
        player.eyes.rightPupil = child("RightPupil", player.eyes.gameObject);

        GameObject boardObject = child("Board", holder);
        BoardUIElement board = boardObject.AddComponent<BoardUIElement>();
        board.text = child("Name", boardObject).AddComponent<TMPro.TextMeshPro>();
        board.innerElement = child("Lines", boardObject);
        BoardVisual visual = board.innerElement.AddComponent<BoardVisual>();
        visual.colors = new[] { Color.black };
        visual.lineChoices = new Sprite[1];
        // Each call builds two new Line children, so the horizontal and vertical sets are four
        // separate objects.
        Func<GameObject[]> lines = () => Enumerable.Range(0, 2).Select(i => child("Line", board.innerElement)).ToArray();
        visual.horizLines = lines();
        visual.vertLines = lines();
        foreach (GameObject line in visual.horizLines.Concat(visual.vertLines)) line.AddComponent<SpriteRenderer>();

        BoardUIAnimation animation = new GameObject("BoardAnimation").AddComponent<BoardUIAnimation>();
        animation.X = animation.O = animation.star = animation.LargeX = animation.LargeO = piece;
        animation.board = boardObject;
        animation.victoryScreen = animation.gameObject.AddComponent<SpriteRenderer>();
        animation.collisionSmokeLight = animation.collsionSmokeDarkMode = animation.unwinnableParticle = animation.knockoffParticle = child("Particle", holder);
        animation.boardWinSFX = animation.boardFightSFX = animation.boardFalloffSFX = animation.tileKnockoffSFX = animation.fartSFX = animation.deepPop = sound;
        return animation;
    }

    /// <summary>
    /// A key press, a trigger button, or a public GameManager method with at most one argument.
    /// </summary>
    public static void Perform(GameManager manager, string line)
    {
        // Splits into at most two parts: the first word names the action and the rest, spaces
        // included, is the single argument, so "SetName Big Board" gives SetName and "Big Board".
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "Return" || words[0] == "P")
        {
            EngineLoop.Press(words[0] == "P" ? KeyCode.P : KeyCode.Return);
            return;
        }
        // Buttons are checked before methods, so a trigger name hides any GameManager method of
        // the same name.
        Trigger button = buttons.FirstOrDefault(t => t.triggerName == words[0]);
        if (button != null)
        {
            button.AddTrigger();
            return;
        }
        // Matches by name and parameter count only: one word picks a parameterless method and two
        // words a one-argument method. Inherited public methods count too, and the first match
        // wins.
        var method = typeof(GameManager).GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
        if (method == null)
        {
            Console.WriteLine("unknown: " + line);
            return;
        }
        // Converts the text to the parameter's type, e.g. "3" to int 3. With no parameters the
        // lambda never runs, so words[1] is not read. A value that cannot be converted throws, and
        // Main prints the message.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray();
        // Errors thrown inside the invoked method arrive wrapped, which is why Main prints the
        // inner exception's message.
        method.Invoke(manager, args);
    }

    public static void Main()
    {
        // Set before BuildScene, so behaviours woken while the scene is built already see it.
        Application.isEditor = true;
        GameManager manager = BuildScene();
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            // End of input becomes a Quit line, which Perform handles like any typed line.
            lines.Enqueue("Quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        float last = 0;
        while (!EngineLoop.QuitRequested)
        {
            while (lines.TryDequeue(out string line))
            {
                // A failing line is reported and skipped, and the loop and the remaining lines go
                // on.
                try { Perform(manager, line); }
                catch (Exception e) { Console.WriteLine(e.InnerException?.Message ?? e.Message); }
            }
            // The step is real elapsed time with the frame's work included, e.g. about 0.034 s
            // when the work takes 1 ms beside the 33 ms sleep.
            float now = (float)clock.Elapsed.TotalSeconds;
            EngineLoop.Step(now - last);
            last = now;
            // Integer division gives 33 ms, which holds the loop to about 30 frames a second at
            // most.
            Thread.Sleep(1000 / 30);
        }
    }
}
