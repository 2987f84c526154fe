using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings panel plays the scene's part: each control's change event calls the SettingsUI
/// method the scene wires to it; PlayerPrefs lives in a temp file shared by the runs of a test.
/// The start's GameManager opens its room on the test relay.
/// </summary>
public class SettingsTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own prefs file name, so tests do not see each other's settings.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    readonly List<string> log = new List<string>();
    readonly Sprite[] sprites = Enumerable.Range(0, 6).Select(i => new Sprite()).ToArray();

    public SettingsTests()
    {
        // This must be set before anything reads or writes PlayerPrefs.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        // Only the side effect of creating the relay is wanted. The value is discarded.
        _ = TestRelay.Instance;
        EngineLoop.Reset();
        Application.isEditor = true;
        EngineLoop.Logged += Record;
    }

    // the relay's callbacks log from its thread while a test reads the log
    void Record(string line)
    {
        lock (log) log.Add(line);
    }

    public void Dispose()
    {
        EngineLoop.Logged -= Record;
        EngineLoop.Reset();
        // The reset comes before the delete, so nothing writes the file again after it is removed.
        File.Delete(prefs);
    }

    static FancySlider Fancy(float min, float max, int multiplier, int offset, Action changed)
    {
        var go = new GameObject("slider");
        go.AddComponent<RectTransform>();
        var slider = go.AddComponent<Slider>();
        slider.minValue = min; slider.maxValue = max;
        // The slider's value is ignored. The SettingsUI method reads the control itself, as the
        // scene wiring does.
        slider.onValueChanged.AddListener(v => changed());
        var fancy = go.AddComponent<FancySlider>();
        fancy.multiplier = multiplier; fancy.offset = offset;
        fancy.text = new GameObject("value"); fancy.text.AddComponent<TextMeshProUGUI>();
        fancy.busStopPrefab = new GameObject("dot"); fancy.busStopPrefab.AddComponent<RectTransform>();
        return fancy;
    }

    static Toggle Tick(Action changed)
    {
        var toggle = new GameObject("toggle").AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(v => changed());
        return toggle;
    }

    /// <summary>A new scene: the start's GameManager and the panel, its managers and controls.</summary>
    SettingsUI Scene(Action<GameManager> before = null)
    {
        var gm = Program.BuildScene();
        before?.Invoke(gm);
        var ui = new GameObject("settings").AddComponent<SettingsUI>();
        ui.gameManager = gm;
        ui.audioManager = new GameObject("audio").AddComponent<AudioManager>();
        var video = new GameObject("video");
        // The video object stays inactive until its resolution list exists, so its scripts wake
        // with the list in place.
        video.SetActive(false);
        ui.videoManager = video.AddComponent<VideoManager>();
        ui.videoManager.resolutions = new List<Vector2Int>();
        video.SetActive(true);
        ui.boardDepthInput = Fancy(1, 4, 1, 0, ui.modifyBoardDepth);
        ui.turnCountInput = Fancy(1, 12, 5, 0, ui.modifyTurnLength);
        ui.numOfInitialBoardsInput = Fancy(0, 9, 1, 0, ui.modifyNumOfInitialBoardsInput);
        ui.bestOfInput = Fancy(1, 4, 2, -1, ui.modifyBestofInput);
        ui.masterVolumeInput = Fancy(0, 10, 10, 0, ui.modifyMasterVolume);
        ui.sfxVolumeInput = Fancy(0, 10, 10, 0, ui.modifySFXVolume);
        ui.musicVolumeInput = Fancy(0, 10, 10, 0, ui.modifyMusicVolume);
        ui.baseMovesPerPlayer = Fancy(1, 5, 1, 0, ui.modifyBaseMovesPerPlayer);
        ui.startWithCenterBoardInput = Tick(ui.modifyStartWithCenterBoard);
        ui.diagonalBoardInput = Tick(ui.modifyStartWithDiagonalBoard);
        ui.canSwapTeams = Tick(ui.modifyCanSwapTeams);
        ui.canSeeTeammateMoves = Tick(ui.modifyCanSeeTeammateMoves);
        ui.streamerMode = Tick(ui.modifyStreamerMode);
        ui.fullscreen = Tick(ui.modifyFullScreen);
        ui.darkMode = Tick(ui.modifyDarkMode);
        ui.resolutionSettings = new GameObject("resolution").AddComponent<TMP_Dropdown>();
        ui.resolutionSettings.onValueChanged.AddListener(v => ui.modifyResolution());
        ui.clipboardRenderer = new GameObject("clipboard").AddComponent<Image>();
        ui.clipboardSprites = sprites;
        ui.pageParents = Enumerable.Range(0, 3).Select(i => new GameObject("page").AddComponent<RectTransform>()).ToArray();
        ui.popSfx = ScriptableObject.CreateInstance<SoundEffectProfile>();
        ui.clipboardTransition = new GameObject("transition").AddComponent<AnimatedObject>();
        // One frame at 30 fps runs Start, which loads the controls from the saved prefs.
        EngineLoop.Step(1 / 30f);
        return ui;
    }

    static float Shown(FancySlider s) => float.Parse(s.text.GetComponent<TextMeshProUGUI>().text);

    [Fact]
    public void PanelPushesSettingsAndKeepsThem()
    {
        // These run before the panel is built, so they are what the panel reads.
        var ui = Scene(gm => { gm.gamesBestOf = 3; gm.turnWaitTime = 45; gm.canSwapTeams = false; });
        var gm = ui.gameManager;
        Assert.Equal(3, Shown(ui.bestOfInput));
        Assert.Equal(45, Shown(ui.turnCountInput));
        Assert.False(ui.canSwapTeams.isOn);
        Assert.True(ui.canSeeTeammateMoves.isOn);
        Assert.Equal(gm.getGameDepth(), ui.boardDepthInput.GetFancyValue());
        Assert.True(ui.fullscreen.isOn);

        ui.bestOfInput.GetComponent<Slider>().value = 3;
        // The shown value is slider times multiplier plus offset: 3 × 2 - 1 = 5.
        Assert.Equal(5, gm.getBestOf());
        Assert.Equal(5, Shown(ui.bestOfInput));

        // the depth goes with the game to the mode switched to
        ui.boardDepthInput.GetComponent<Slider>().value = 2;
        gm.setGameMode("Tile_Control_Mode");
        // The depth set on the panel carries into the mode switched to.
        Assert.Equal(2, gm.GetComponentInChildren<TileControlManager>().maxRecursionLevel);

        ui.diagonalBoardInput.isOn = true;
        // Turning on the diagonal turns the center board on with it.
        Assert.True(ui.startWithCenterBoardInput.isOn);
        Assert.True(gm.getCenterBoardAtStart() && gm.getDiagonalBoardAtStart());
        Assert.Equal(3, gm.getNumOfInitialBoards());
        // In the last recorded move, each entry's board id comes before the ':'. A diagonal start
        // uses one of the two diagonals.
        var boards = GameRecorder.moveRecord.Last().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(m => m.Split(':')[0]).Distinct().ToList();
        Assert.Contains(string.Join(" ", boards.OrderBy(b => b)), new[] { "1 5 9", "3 5 7" });

        ui.masterVolumeInput.GetComponent<Slider>().value = 4;
        Assert.Equal(0.4f, ui.audioManager.getMasterVolume(), 3);
        ui.sfxVolumeInput.GetComponent<Slider>().value = 5;
        // The effects level is the SFX setting times the master: 0.5 × 0.4 = 0.2.
        Assert.Equal(0.2f, AudioManager.getEffectsLevel(), 3);
        ui.fullscreen.isOn = false;
        ui.darkMode.isOn = true;

        // The new scene gets all of its values from the prefs file written above.
        EngineLoop.Reset();
        ui = Scene();
        Assert.Equal(40, Shown(ui.masterVolumeInput));
        Assert.False(ui.fullscreen.isOn);
        Assert.True(ui.darkMode.isOn);
        Assert.True(ui.gameManager.darkMode);
        lock (log) Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void DarkPagesResolutionFallbackAndSliderBounds()
    {
        // Index 99 is out of range, so the saved index falls back to the entry matching the
        // current screen.
        PlayerPrefs.SetInt("resolutionIndex", 99);
        PlayerPrefs.SetFloat("darkMode", 1);
        Screen.SetResolution(1600, 900, true);
        var ui = Scene();
        var video = ui.videoManager;
        Assert.Equal(new Vector2Int(1600, 900), video.GetResolutions()[video.resolutionIndex]);
        Assert.Equal(video.resolutionIndex, ui.resolutionSettings.value);
        Assert.Equal(video.resolutionIndex, PlayerPrefs.GetInt("resolutionIndex"));

        ui.TransitionIn();
        // Dark mode uses the clipboard sprites at 3 and 4. Light mode uses 2 for the advanced
        // page.
        Assert.Same(sprites[3], ui.clipboardRenderer.sprite);
        ui.GoToAdvancedPage();
        Assert.Same(sprites[4], ui.clipboardRenderer.sprite);
        // Only the shown page sits at x 0. The others wait at 1000.
        Assert.Equal(new[] { 1000f, 0, 1000 }, ui.pageParents.Select(p => p.anchoredPosition.x));
        ui.darkMode.isOn = false;
        Assert.Same(sprites[2], ui.clipboardRenderer.sprite);

        var fancy = ui.bestOfInput;
        // With multiplier 5 and offset 10, 27 rounds to slider 3, giving 25. 100 clamps to 6,
        // giving 40. 0 clamps to 1, giving 15.
        fancy.SetBounds(1, 6, 5, 10);
        fancy.SetFancyValue(27);
        Assert.Equal(3, fancy.GetComponent<Slider>().value);
        Assert.Equal(25, Shown(fancy));
        fancy.SetFancyValue(100);
        Assert.Equal(40, Shown(fancy));
        fancy.SetFancyValue(0);
        Assert.Equal(15, Shown(fancy));

        // nothing saved, and a screen size the list does not hold: the first entry
        EngineLoop.Reset();
        // -1 stands for nothing saved. 1366×768 is not in the list, so the first entry is used and
        // the screen is set to it.
        PlayerPrefs.SetInt("resolutionIndex", -1);
        Screen.SetResolution(1366, 768, true);
        Assert.Equal(0, Scene().videoManager.resolutionIndex);
        Assert.Equal(1280, Screen.currentResolution.width);
        lock (log) Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }
}
