/*
 * Tests the game's screen scripts without running the game's own flow. Each test wires components
 * onto fresh objects by hand, then raises GameManager's and PlayerManager's delegates itself. It
 * advances simulated time with EngineLoop.Step or Run before checking text, alpha, scale and
 * position. Templates are parked under the inactive prefabs holder, and Make fills each
 * component's fields while its object is inactive. Each test ends by asserting that the collected
 * log holds no line starting with "Exception".
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>
/// Each screen script is put on a GameObject the way the scene holds it (fields filled before it is
/// enabled, prefabs kept under an inactive holder) and driven by the events GameManager and
/// PlayerManager raise.
/// </summary>
public class ScreenTests : IDisposable
{
    /// <summary>
    /// The scene's GameManager, disabled in the constructor; tests call its event fields directly
    /// or set fields such as roomID and gamesBestOf themselves.
    /// </summary>
    GameManager gm;
    GameObject prefabs;
    /// <summary>
    /// Filled only by Roster; Icon reads it, so an icon can only be built after Roster has assigned
    /// it, which Roster does before its own calls to Icon.
    /// </summary>
    EyeEmotionList emotions;
    /// <summary>
    /// Every line EngineLoop logs during the test, gathered through the Logged subscription so the
    /// final assertions can look for exception lines.
    /// </summary>
    List<string> log = new List<string>();

    public ScreenTests()
    {
        EngineLoop.Reset();
        // Paired with the removal in Dispose; without it, this instance's list would keep
        // receiving lines from later tests.
        EngineLoop.Logged += log.Add;
        // Plain assignment replaces any handlers that components from an earlier test subscribed.
        // The empty delegate keeps the direct invocations in the tests from hitting a null event
        // when no screen listens.
        PlayerManager.updatePlayersEvent = delegate { };
        PlayerManager.clearPlayersEvent = delegate { };
        PlayerManager.updatePlayerMovesLeftEvent = delegate { };
        PlayerManager.updateTotalMovesLeftEvent = delegate { };
        // The start's scene, with the game's own flow (and its relay room) kept from starting: the
        // tests raise the game's events themselves.
        gm = Program.BuildScene();
        gm.enabled = false;
        prefabs = new GameObject("prefabs");
        // Objects parented under an inactive holder are inactive in the hierarchy, so the
        // templates never run their own lifecycle; only what the screens clone from them goes
        // live.
        prefabs.SetActive(false);
    }

    /// <summary>
    /// Unsubscribes so the engine loop no longer holds this test's list after the test ends.
    /// </summary>
    public void Dispose() => EngineLoop.Logged -= log.Add;

    // ----- helpers that play the scene's part

    /// <summary>Adds T to an inactive object, lets init fill its fields, then enables it.</summary>
    static T Make<T>(Action<T> init = null, GameObject go = null) where T : Component
    {
        // With a given object the component lands on it and the object keeps its name; otherwise a
        // new object is named after the type.
        go = go ?? new GameObject(typeof(T).Name);
        // The object is switched off while the component is added and filled, so enabling code
        // sees the fields init set. Restoring activeSelf afterwards lets that code run with them
        // in place.
        bool active = go.activeSelf;
        go.SetActive(false);
        // An existing T is reused and configured instead of a second one being added.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        init?.Invoke(c);
        go.SetActive(active);
        return c;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        // worldPositionStays false keeps the child's local values as they are. A null parent
        // leaves the object at the root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Unlike Make, the component is added to an active object, so this suits parts whose fields
    /// the test fills afterwards or not at all.
    /// </summary>
    static T Part<T>(string name, Transform parent = null) where T : Component => Child(name, parent).AddComponent<T>();

    /// <summary>
    /// Writes a field by name through reflection, public or not; a name that matches no field
    /// leaves GetField returning null, so SetValue throws here.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    /// <summary>
    /// An empty profile, enough for screens that expect a sound asset in their fields.
    /// </summary>
    static SoundEffectProfile Sound() => ScriptableObject.CreateInstance<SoundEffectProfile>();

    /// <summary>Slides between y 0 (shown) and y 5 (put away).</summary>
    static AnimatedObject Animated(string name) => Make<AnimatedObject>(a => a.finalPosition = Vector3.up * 5, new GameObject(name));

    static EyeEmotion Emotion() {
        var e = ScriptableObject.CreateInstance<EyeEmotion>();
        // One new sprite per emotion, so Assert.Same can tell which emotion an eye renderer shows
        // by reference.
        e.eyeShape = new[] { new Sprite() };
        return e;
    }

    /// <summary>A player icon: inner glyph and name as its first two children, eyes on the glyph.</summary>
    GameObject Icon(string name)
    {
        // The template sits under the inactive holder, so its eyes and text never run until the
        // roster clones it.
        var icon = Part<PlayerUIElement>(name, prefabs.transform);
        icon.gameObject.AddComponent<TrailRenderer>();
        icon.innerElement = Part<TextMeshPro>("inner", icon.transform).gameObject;
        // Child order matters: inner is index 0 and name index 1, and the lobby test reaches the
        // remove button by GetChild(3) on a live icon.
        icon.text = Part<TextMeshPro>("name", icon.transform);
        // Needs Roster to have filled emotions already.
        icon.eyeEmotionList = emotions;
        icon.eyes = Make<Eyes>(e => {
            e.defaultEyeProfile = emotions.Neutral;
            // This renderer is the first SpriteRenderer under the icon, which the lobby test reads
            // to see which emotion's sprite is shown.
            e.eyeWhites = new[] { e.gameObject.AddComponent<SpriteRenderer>() };
            // An empty array rather than null, so code that loops over the masks finds nothing to
            // do.
            e.eyeMasks = new SpriteMask[0];
            e.leftPupil = Child("l", e.transform); e.rightPupil = Child("r", e.transform);
        }, icon.innerElement);
        return icon.gameObject;
    }

    /// <summary>
    /// Sums the x and y gaps and ignores z, so a camera at its own depth still matches. Example:
    /// (-20.004, 0.003, -10) against (-20, 0, 0) gives 0.004 + 0.003 = 0.007, under 0.01, so true.
    /// </summary>
    bool Moved(Transform t, Vector3 to) => Mathf.Abs(t.position.x - to.x) + Mathf.Abs(t.position.y - to.y) < 0.01f;

    /// <summary>The roster with its icon, moves-left and remove button prefabs.</summary>
    PlayerStatusUI Roster()
    {
        // Emotions come first because both Icon calls below read the field.
        emotions = ScriptableObject.CreateInstance<EyeEmotionList>();
        emotions.Neutral = Emotion(); emotions.Sad = Emotion();
        emotions.Happy = Emotion(); emotions.Angry = Emotion();
        // The moves-left and remove button templates also stay under the inactive holder.
        var moves = Part<MovesLeftScript>("moves", prefabs.transform);
        moves.text = moves.gameObject.AddComponent<TextMeshPro>();
        var remove = Part<Button>("remove", prefabs.transform);
        remove.gameObject.AddComponent<OnHoverCallback>();
        return Make<PlayerStatusUI>(p => {
            p.XPrefab = Icon("X"); p.OPrefab = Icon("O");
            p.movesLeftPrefab = moves.gameObject; p.removeButtonPrefab = remove.gameObject;
            p.XContainer = Animated("X team"); p.OContainer = Animated("O team");
            p.containerSize = new Vector2(4, 8);
            p.playerPositions = new List<GameObject>();
        });
    }

    // ----- the lobby

    [Fact]
    public void LobbyShowsCodeBannerAndRosterWithRemoveButton()
    {
        // Set by hand because the disabled GameManager does not open a room; the code banner
        // prints this value.
        gm.roomID = 4821;
        var code = Make<GameCodeUI>(c => { c.text = Part<TextMeshProUGUI>("code"); c.crossout = new GameObject("crossout"); });
        var bar = Make<StatusBarUI>(s => s.ao = Animated("bar"));
        var banner = Make<websiteBannerUI>(s => { s.ao = Animated("banner"); s.group = Part<CanvasGroup>("bannerGroup"); });
        var roster = Roster();
        EngineLoop.Step(0.02f);
        Assert.Equal(0, banner.group.alpha);

        gm.lobbyReadyEvent();
        // Streamer mode replaces the digits with XXXX and shows the crossout, as the lines below
        // check.
        Assert.Equal("code:\n4821", code.text.text);
        Assert.False(code.crossout.activeSelf);
        EngineLoop.Run(1.1f);
        Assert.Equal(1, banner.group.alpha);
        gm.setStreamerMode(true);
        Assert.Equal("code:\nXXXX", code.text.text);
        Assert.True(code.crossout.activeSelf);

        // Switched off first so the next assertion proves lobbyStatusEvent(true) turns the bar
        // back on.
        bar.ao.gameObject.SetActive(false);
        gm.lobbyStatusEvent(true);
        Assert.True(bar.ao.gameObject.activeSelf);

        // ann joins X, bob joins O, then ann swaps: her icon moves to the O team, still one icon.
        PlayerManager.updatePlayersEvent(new Player("ann", PlayerType.X));
        PlayerManager.updatePlayersEvent(new Player("bob", PlayerType.O));
        PlayerManager.updatePlayersEvent(new Player("ann", PlayerType.O));
        EngineLoop.Run(0.5f);
        // Keyed by player name, so ann's second update reuses her entry instead of adding one.
        var icons = roster.idToUIElement;
        Assert.Equal(new[] { "ann", "bob" }, icons.Keys.OrderBy(k => k));
        Assert.Equal(0, roster.XContainer.transform.childCount);
        Assert.Equal(2, roster.OContainer.transform.childCount);
        Assert.Equal("bob", icons["bob"].gameObject.GetComponent<TileUIElement>().text.text);

        // Hovering bob's remove button makes him sad and small; clicking it spins him away.
        var bobIcon = icons["bob"].gameObject;
        var button = bobIcon.transform.GetChild(3);
        Assert.True(button.gameObject.activeSelf);
        button.GetComponent<OnHoverCallback>().OnPointerEnter(null);
        EngineLoop.Run(0.2f);
        // Hovering shrinks bob to 28, which is 0.8 of the 35 he returns to after the pointer
        // leaves.
        Assert.Equal(28, bobIcon.transform.localScale.x, 2);
        Assert.Same(emotions.Sad.eyeShape[0], bobIcon.GetComponentInChildren<SpriteRenderer>().sprite);
        button.GetComponent<OnHoverCallback>().OnPointerExit(null);
        EngineLoop.Run(0.3f);
        Assert.Equal(35, bobIcon.transform.localScale.x, 2);
        // Hovered again before the click, as a real pointer would be when it clicks.
        button.GetComponent<OnHoverCallback>().OnPointerEnter(null);
        button.GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(0.6f);
        // After the spin, bob's icon has left both the O container and the name map.
        Assert.Equal(1, roster.OContainer.transform.childCount);
        Assert.Equal(new[] { "ann" }, icons.Keys);

        // Starting the game hides the code and the remove buttons.
        gm.newGameStartedEvent(2, "Game Start");
        Assert.False(icons["ann"].gameObject.transform.GetChild(3).gameObject.activeSelf);
        EngineLoop.Run(0.6f);
        // The bar at y 5 is the put-away end of its slide.
        Assert.Equal(5, bar.ao.transform.localPosition.y, 2);
        // The 28 is only a wait length; what matters is that waiting for moves takes the banner
        // away.
        gm.waitingForMovesEvent(28);
        EngineLoop.Run(0.6f);
        Assert.Equal(0, banner.group.alpha);
        Assert.Equal(5, banner.ao.transform.localPosition.y, 2);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // ----- a turn

    [Fact]
    public void TurnRunsTimerAndMovesLeft()
    {
        var source = Part<AudioSource>("source");
        var watch = Part<Image>("stopwatch");
        var timer = Make<TimerUI>(t => {
            // The slider gets its own animated object, since the timer shows and hides it.
            t.timer = Part<Slider>("timer"); t.timer.gameObject.AddComponent<AnimatedObject>();
            t.source = source; t.stopwatchGraphic = watch;
            t.tickerTickingSFX = Sound(); t.timerFinishedSFX = Sound();
        });
        var xMoves = Make<TotalMovesLeftUI>(t => { t.movesText = Part<TextMeshProUGUI>("x"); t.isX = true; });
        var oMoves = Make<TotalMovesLeftUI>(t => t.movesText = Part<TextMeshProUGUI>("o"));
        var roster = Roster();
        EngineLoop.Step(0.02f);
        var ann = new Player("ann", PlayerType.X);
        PlayerManager.updatePlayersEvent(ann);

        // An 8 s turn: the slider starts full, drains quietly until 4 s are left, then the
        // stopwatch pops up and ticks until the slider is empty.
        gm.waitingForMovesEvent(8);
        EngineLoop.Step(0.02f);
        Assert.True(timer.timer.gameObject.activeSelf);
        Assert.Equal(1, timer.timer.value);
        EngineLoop.Run(3f);
        Assert.InRange(timer.timer.value, 0.7f, 0.8f);
        // Scale 1 means the stopwatch has not popped up yet; 4 s are still left on the turn.
        Assert.Equal(1, watch.transform.localScale.x);
        EngineLoop.Run(2.5f);
        Assert.InRange(timer.timer.value, 0.3f, 0.5f);
        // Past the 4-s-left mark, so the stopwatch has grown above 1.2.
        Assert.True(watch.transform.localScale.x > 1.2f);
        EngineLoop.Run(3.8f);
        Assert.InRange(timer.timer.value, 0f, 0.01f);
        // Once the slider is empty the stopwatch is back at scale 1.
        Assert.Equal(1, watch.transform.localScale.x, 2);

        // Arguments read as X's moves, O's moves, then the total: (1, 0, 2) gives "moves: 1/2" for
        // X and "moves: 0/2" for O.
        PlayerManager.updateTotalMovesLeftEvent(1, 0, 2);
        Assert.Equal("moves: 1/2", xMoves.movesText.text);
        Assert.Equal("moves: 0/2", oMoves.movesText.text);
        // A total of zero clears the text instead of printing "moves: 0/0".
        PlayerManager.updateTotalMovesLeftEvent(0, 0, 0);
        Assert.Equal("", xMoves.movesText.text);
        // ann has two moves this turn (the smaller team), one of them in.
        var annMoves = roster.idToUIElement["ann"].gameObject.GetComponentInChildren<MovesLeftScript>();
        // Moves in and moves this turn: (1, 2) prints "1/2" on ann's icon.
        PlayerManager.updatePlayerMovesLeftEvent(ann, 1, 2);
        Assert.Equal("1/2", annMoves.text.text);
        // With all her moves in, her icon stands out.
        gm.moveSubmittedEvent("ann");
        EngineLoop.Run(0.3f);
        // Her inner glyph grows to 1.4 once she has submitted.
        Assert.Equal(1.4f, roster.idToUIElement["ann"].gameObject.GetComponent<TileUIElement>().innerElement.transform.localScale.x, 2);
        // The end of waiting clears her moves counter.
        gm.doneWaitingEvent(28);
        Assert.Equal("", annMoves.text.text);

        // The next turn stops early when the round starts, and the lobby hides the timer.
        gm.waitingForMovesEvent(8);
        EngineLoop.Run(2f);
        gm.turnStartedEvent();
        // The slider value is read right after the round starts; a further second must not change
        // it.
        var stopped = timer.timer.value;
        EngineLoop.Run(1f);
        Assert.Equal(stopped, timer.timer.value);
        gm.toLobbyEvent();
        Assert.False(timer.timer.gameObject.activeSelf);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // ----- a game's end

    GameObject WinTile(string name)
    {
        // A win tile: glyph with a sprite renderer, and a name carrying both text dark-mode swaps.
        var tile = Part<TileUIElement>(name, prefabs.transform);
        tile.innerElement = Part<TextMeshPro>("inner", tile.transform).gameObject;
        tile.text = Part<TextMeshPro>("name", tile.transform);
        tile.innerElement.AddComponent<SpriteRenderer>();
        // The text field is set by name through reflection, and Make fills it before the swap is
        // enabled.
        Make<DarkModeMaterialSwap>(s => Set(s, "text", tile.text), tile.text.gameObject);
        Make<DarkModeTextSwap>(s => Set(s, "text", tile.text), tile.text.gameObject);
        return tile.gameObject;
    }

    [Fact]
    public void GameEndShowsWinnerAndScores()
    {
        var win = Make<WinUI>(w => {
            w.text = Part<TextMeshProUGUI>("win"); w.X = WinTile("X"); w.O = WinTile("O");
            w.spawnCenter = new GameObject("spawn"); w.spawnSize = new Vector2(400, 200);
        });
        var bestOf = Make<BestOfUI>(b => { b.xUI = Part<TextMeshProUGUI>("bx"); b.oUI = Part<TextMeshProUGUI>("bo"); b.group = Part<CanvasGroup>("bg"); });
        var round = Make<RoundScoreUI>(b => { b.xUI = Part<TextMeshProUGUI>("rx"); b.oUI = Part<TextMeshProUGUI>("ro"); b.group = Part<CanvasGroup>("rg"); });
        EngineLoop.Step(0.02f);
        EngineLoop.Run(0.3f);
        // -500 is the win panel's hidden position before any game ends.
        Assert.Equal(-500, win.transform.localPosition.y, 2);

        var ann = new Player("ann", PlayerType.X);
        var bob = new Player("bob", PlayerType.O);
        // One X winner: "X Team Wins" and one tile named after the winner under spawnCenter.
        gm.winGameEvent(new[] { ann });
        EngineLoop.Run(0.6f);
        Assert.Equal("X Team Wins", win.text.text);
        Assert.Equal(0, win.transform.localPosition.y, 2);
        Assert.Equal("ann", win.spawnCenter.GetComponentInChildren<TileUIElement>().text.text);
        // Winners from both teams give "Both Win" and one tile each.
        gm.winGameEvent(new[] { ann, bob });
        EngineLoop.Step(0.02f);
        Assert.Equal("Both Win", win.text.text);
        Assert.Equal(2, win.spawnCenter.transform.childCount);
        // No winners gives "Draw Game" and clears the earlier tiles.
        gm.winGameEvent(new Player[0]);
        EngineLoop.Run(0.6f);
        Assert.Equal("Draw Game", win.text.text);
        Assert.Equal(0, win.spawnCenter.transform.childCount);
        gm.restartGameEvent();
        EngineLoop.Run(0.3f);
        Assert.Equal(-500, win.transform.localPosition.y, 2);

        // A single Classic game shows no series score; a series or another mode does.
        gm.newGameStartedEvent(2, "Game Start");
        Assert.Equal(0, bestOf.group.alpha);
        // With a series of three, a new game shows the series score.
        gm.gamesBestOf = 3;
        gm.newGameStartedEvent(2, "Round 1");
        Assert.Equal(1, bestOf.group.alpha);
        // X leads 1 to 0; the series text updates at once, the round panel after a delay.
        gm.updateScoreEvent(1, 0, 2f);
        Assert.Equal("1", bestOf.xUI.text);
        // The round score pops up, shows the new score after half a second, and fades after 2 s.
        EngineLoop.Run(0.3f);
        Assert.Equal(1, round.group.alpha, 2);
        Assert.Equal("0", round.xUI.text);
        EngineLoop.Run(0.5f);
        Assert.Equal("1", round.xUI.text);
        EngineLoop.Run(2.2f);
        Assert.Equal(0, round.group.alpha, 2);
        // Finishing the game hides the series score and resets it to 0.
        gm.gameFinishedEvent();
        Assert.Equal(0, bestOf.group.alpha);
        Assert.Equal("0", bestOf.xUI.text);
        gm.gamesBestOf = 1;
        // A single game still shows the score when the mode is Tile Control.
        gm.setGameMode("Tile_Control_Mode");
        gm.newGameStartedEvent(2, "Game Start");
        Assert.Equal(1, bestOf.group.alpha);
        // Board Control's counters show each side's boards won.
        gm.setGameMode("Board_Control_Mode");
        // The built scene holds the BoardControlManager under the GameManager's object.
        var board = gm.GetComponentInChildren<BoardControlManager>();
        // The counter is put on the text's own object, so its GetComponent finds the text it
        // writes.
        board.xScoreCount = Make<BoardScoreCountUI>(null, Part<TextMeshProUGUI>("xCount").gameObject);
        EngineLoop.Step(0.02f);
        board.xScore = 2;
        board.updateScore(2);
        Assert.Equal("2", board.xScoreCount.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("2", bestOf.xUI.text);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // ----- screen changes

    [Fact]
    public void ScreensMoveTheCamera()
    {
        var cam = Camera.main; // the start's camera, which the board animation zooms too
        // Makes a bare transform at a world position, used as a screen's camera target.
        Transform At(float x, float y) { var t = new GameObject("pos").transform; t.position = new Vector3(x, y, 0); return t; }
        var setup = Make<GameSetupUI>(s => {
            s.creditsScreenPos = At(-20, 0); s.titleScreenPos = At(0, 0); s.gameScreenPos = At(0, -30);
            s.ConnectionErrorGroup = Part<CanvasGroup>("error"); s.pageTurnSFX = Sound();
        });
        var scores = Make<GameScoreBoard>(s => s.ScoreContainer = new GameObject("scores"));
        var end = Make<EndGameUIElement>(e => { e.group = Part<CanvasGroup>("end"); e.animatedButton = Animated("endButton"); });
        var prompt = Make<GamePromptUI>(p => { p.gameStartUI = Part<CanvasGroup>("prompt"); p.statusMessage = Part<TextMeshProUGUI>("msg"); p.transitionSFX = Sound(); });
        var version = Make<versionNumberUI>(null, Part<TextMeshProUGUI>("version").gameObject);
        // Five letters under the title start hidden and all show within 1.5 s.
        var title = Make<TitlePopupSequence>(t => { for (int i = 0; i < 5; i++) Part<TextMeshPro>("letter", t.transform); });
        var popLetter = Part<TextMeshPro>("letter", prefabs.transform);
        // The letter template sits under the inactive holder; the popup spells its word in clones
        // of it.
        var popup = Make<popupText>(p => { p.thing = "join"; p.letter = popLetter; p.speed = 0.1f; });
        EngineLoop.Step(0.02f);
        Assert.Equal("version " + Application.version, version.GetComponent<TextMeshProUGUI>().text);
        Assert.All(title.letters, l => Assert.False(l.gameObject.activeSelf));
        EngineLoop.Run(1.5f);
        Assert.All(title.letters, l => Assert.True(l.gameObject.activeSelf));
        // Letters are sorted by x so their order on screen, not child order, must spell "join".
        Assert.Equal("join", string.Concat(popup.GetComponentsInChildren<TextMeshPro>().OrderBy(l => l.transform.position.x).Select(l => l.text)));
        // On the title screen the score container is hidden; the lobby shows it.
        Assert.False(scores.ScoreContainer.activeSelf);

        gm.creditsScreenEvent();
        EngineLoop.Run(1.1f);
        // Each screen event moves the camera to that screen's position within 1.1 s.
        Assert.True(Moved(cam.transform, new Vector3(-20, 0, 0)));
        gm.titleScreenEvent();
        EngineLoop.Run(1.1f);
        Assert.True(Moved(cam.transform, Vector3.zero));
        gm.toLobbyEvent();
        EngineLoop.Run(1.1f);
        Assert.True(Moved(cam.transform, new Vector3(0, -30, 0)));
        Assert.True(scores.ScoreContainer.activeSelf);

        // The game start prompt slides in with its message and back out after 2 s.
        var x0 = prompt.gameStartUI.transform.localPosition.x;
        gm.newGameStartedEvent(2, "Game Start");
        EngineLoop.Run(0.5f);
        Assert.Equal("Game Start", prompt.statusMessage.text);
        // The prompt slides in 10 units right of where it started, then back after its 2 s.
        Assert.Equal(x0 + 10, prompt.gameStartUI.transform.localPosition.x, 2);
        EngineLoop.Run(3f);
        Assert.Equal(x0, prompt.gameStartUI.transform.localPosition.x, 2);

        gm.displayPlayersEvent();
        // Showing the players makes the end-game group clickable; the round starting makes it
        // unclickable again.
        Assert.True(end.group.interactable);
        gm.turnStartedEvent();
        Assert.False(end.group.interactable);

        Assert.Equal(0, setup.ConnectionErrorGroup.alpha);
        // A disconnect returns the camera to the title and shows the error group, which also
        // blocks raycasts.
        gm.UnplannedDisconnectEvent();
        EngineLoop.Run(1.1f);
        Assert.True(Moved(cam.transform, Vector3.zero));
        Assert.Equal(1, setup.ConnectionErrorGroup.alpha, 2);
        Assert.True(setup.ConnectionErrorGroup.blocksRaycasts);
        gm.titleScreenEvent();
        Assert.False(scores.ScoreContainer.activeSelf);

        // The title's link and quit buttons.
        Make<Redirect>(r => r.url = "http://127.0.0.1/site").RedirectTo();
        Assert.Contains(log, l => l.Contains("http://127.0.0.1/site"));
        // Quitting sets EngineLoop.QuitRequested instead of ending the process.
        Make<QuitButton>().QuitGame();
        Assert.True(EngineLoop.QuitRequested);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // ----- dark mode

    [Fact]
    public void DarkModeSwapsFollowTheSetting()
    {
        var light = new GameObject("light"); var dark = new GameObject("dark");
        // One of each dark-mode swap, wired by field name.
        Make<DarkModeBackgroundSwap>(s => { Set(s, "lightBackground", light); Set(s, "darkBackground", dark); });
        var image = Part<Image>("image");
        Make<DarkModeColorSwap>(s => Set(s, "image", image));
        var lightFont = new TMP_FontAsset(); var darkFont = new TMP_FontAsset();
        var tmp = Part<TextMeshPro>("tmp");
        Make<DarkModeMaterialSwap>(s => { Set(s, "text", tmp); Set(s, "lightFont", lightFont); Set(s, "darkFont", darkFont); });
        var sprite = Part<SpriteRenderer>("sprite");
        Make<DarkModeSpriteColorSwap>(s => Set(s, "renderer", sprite));
        var lightSprite = new Sprite(); var darkSprite = new Sprite();
        var icon = Part<Image>("icon");
        Make<DarkModeSpriteSwap>(s => { Set(s, "text", icon); Set(s, "lightSprite", lightSprite); Set(s, "blackSprite", darkSprite); });
        var label = Part<TextMeshProUGUI>("label");
        Make<DarkModeTextSwap>(s => Set(s, "text", label));
        EngineLoop.Step(0.02f);

        // Each setting is checked in turn, so both directions of every swap are covered.
        foreach (var on in new[] { true, false })
        {
            gm.setDarkMode(on);
            Assert.Equal(on, dark.activeSelf);
            Assert.Equal(!on, light.activeSelf);
            // Dark mode turns images, sprites and labels white; light mode turns them black.
            var color = on ? Color.white : Color.black;
            Assert.Equal(color, image.color);
            Assert.Equal(color, sprite.color);
            Assert.Equal(color, label.color);
            // Fonts and sprites are compared by reference, so the swap must hand over the exact
            // assets set above.
            Assert.Same(on ? darkFont : lightFont, tmp.font);
            Assert.Same(on ? darkSprite : lightSprite, icon.sprite);
        }
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FadedBoardLinesFollowDarkMode()
    {
        var visual = Make<BoardVisual>(v => {
            // The single color and line sprite leave only the opacity random, within 0.5 to 0.8.
            v.minOpacity = 0.5f; v.maxOpacity = 0.8f;
            v.colors = new[] { Color.black };
            v.lineChoices = new[] { new Sprite() };
            v.horizLines = new[] { Part<SpriteRenderer>("horizontal", v.transform).gameObject };
            v.vertLines = new[] { Part<SpriteRenderer>("vertical", v.transform).gameObject };
        });
        var line = visual.horizLines[0].GetComponent<SpriteRenderer>();
        EngineLoop.Run(0.1f);
        // Only RGB is compared because alpha is random within the opacity range.
        Assert.Equal(Color.black, new Color(line.color.r, line.color.g, line.color.b));
        Assert.InRange(line.color.a, 0.5f, 0.8f);

        // the faded lines turn white
        gm.setDarkMode(true);
        EngineLoop.Run(0.1f);
        // In dark mode the faded lines become white, so red goes to 1.
        Assert.Equal(1, line.color.r);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // ----- notecards

    [Fact]
    public void NotecardPagingClampsAtBothEnds()
    {
        var cards = Make<NotecardInstructionsUI>(n => {
            // Three cards, shown as pages "1/3" to "3/3".
            n.notecards = Enumerable.Range(0, 3).Select(i => new GameObject("card" + i).transform).ToArray();
            n.group = Part<CanvasGroup>("cards"); n.pageUI = Part<TextMeshProUGUI>("page");
            n.leftButton = Part<Button>("left"); n.rightButton = Part<Button>("right");
        });
        EngineLoop.Step(0.02f);
        cards.OpenInstructions();
        EngineLoop.Run(0.3f);
        Assert.Equal(1, cards.group.alpha, 2);
        // Going back from the first card stays on "1/3" and hides the left button.
        cards.DecrementNotecards();
        Assert.Equal("1/3", cards.pageUI.text);
        Assert.False(cards.leftButton.gameObject.activeSelf);
        // Three steps from page 1 would reach 4; paging stops at "3/3" and hides the right button.
        for (int i = 0; i < 3; i++) cards.IncrementNotecards();
        Assert.Equal("3/3", cards.pageUI.text);
        Assert.False(cards.rightButton.gameObject.activeSelf);
        Assert.True(cards.notecards[2].gameObject.activeSelf);
        Assert.False(cards.notecards[0].gameObject.activeSelf);
        // The title screen closes the cards: alpha 0 and no raycast blocking.
        gm.titleScreenEvent();
        EngineLoop.Run(0.3f);
        Assert.Equal(0, cards.group.alpha, 2);
        Assert.False(cards.group.blocksRaycasts);
    }
}
