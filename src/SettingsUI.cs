/*
 * Ties the settings clipboard's sliders, toggles and dropdown to GameManager, AudioManager and
 * VideoManager. Start copies the current values into the controls and pushes several of them back
 * through the modify methods. Each modify method writes one setting when its control changes. The
 * center-board and diagonal-board toggles raise the minimum number of initial boards. Pages are
 * switched by sliding page roots sideways and swapping the clipboard sprite, with dark-mode
 * sprites offset by three.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class SettingsUI : MonoBehaviour
{
    //we need a game manager instance, so we can make adjustments into the gameManager.
    public AudioManager audioManager;
    public VideoManager videoManager;
    public GameManager gameManager;

    //depth options
    [Space]
    public FancySlider boardDepthInput;
    public FancySlider turnCountInput;
    public FancySlider numOfInitialBoardsInput;
    public FancySlider bestOfInput;

    //audio options
    public FancySlider masterVolumeInput;
    public FancySlider sfxVolumeInput;
    public FancySlider musicVolumeInput;

    public FancySlider baseMovesPerPlayer;

    public UnityEngine.UI.Toggle startWithCenterBoardInput;
    public UnityEngine.UI.Toggle canSwapTeams;
    public UnityEngine.UI.Toggle canSeeTeammateMoves;
    public UnityEngine.UI.Toggle fullscreen;
    public UnityEngine.UI.Toggle streamerMode;
    public UnityEngine.UI.Toggle darkMode;
    public UnityEngine.UI.Toggle diagonalBoardInput;
    public TMP_Dropdown resolutionSettings;

    [Space]
    public UnityEngine.UI.Image clipboardRenderer;
    public Sprite[] clipboardSprites;
    public RectTransform[] pageParents;
    public SoundEffectProfile popSfx;

    [Space]
    public AnimatedObject clipboardTransition;
    /// <summary>
    /// The first call to modifySFXVolume only sets this flag and plays no pop; every later call
    /// plays popSfx.
    /// </summary>
    bool isInitialCallToModifySFXVolume = false;

    /// <summary>
    /// Static, so listeners can subscribe without a reference to this object; TransitionIn and
    /// TransitionOut raise them.
    /// </summary>
    public static System.Action settingsUpEvent;
    public static System.Action settingsDownEvent;
    void Start()
    {
        startWithCenterBoardInput.isOn = gameManager.getCenterBoardAtStart();
        diagonalBoardInput.isOn = gameManager.getDiagonalBoardAtStart();
        canSwapTeams.isOn = gameManager.canSwapTeams;
        canSeeTeammateMoves.isOn = gameManager.canSeeTeammateMoves;
        streamerMode.isOn = gameManager.streamerMode;
        boardDepthInput.SetFancyValue(gameManager.getGameDepth());
        // Writes the slider's value back to GameManager, so the stored value is whatever the
        // slider holds.
        modifyBoardDepth();

        turnCountInput.SetFancyValue(gameManager.getTurnTime());
        modifyTurnLength();

        // This value is not written back here, so setExtraBoards does not run during Start.
        numOfInitialBoardsInput.SetFancyValue(gameManager.getNumOfInitialBoards());

        bestOfInput.SetFancyValue(gameManager.getBestOf());
        modifyBestofInput();

        baseMovesPerPlayer.SetFancyValue(gameManager.baseMovesPerPlayer);
        modifyBaseMovesPerPlayer();

        //Set inital volumes
        masterVolumeInput.SetFancyValueNormalized(audioManager.getMasterVolume());
        sfxVolumeInput.SetFancyValueNormalized(audioManager.getSFXVolume());
        musicVolumeInput.SetFancyValueNormalized(audioManager.getMusicVolume());

        fullscreen.isOn = videoManager.GetIsFullscreen();
        darkMode.isOn = videoManager.GetIsDarkMode();
        // modifyDarkMode also opens the AV page, so Start leaves that page showing with the
        // matching sprite.
        modifyDarkMode();

        resolutionSettings.ClearOptions();
        // Options are listed in GetResolutions order as "width x height", so a dropdown index
        // matches the index SetResolution takes.
        resolutionSettings.AddOptions(videoManager.GetResolutions().Select(s => new TMP_Dropdown.OptionData { text = $"{s.x} x {s.y}" }).ToList());

        // Sets the value without firing onValueChanged, so modifyResolution does not run here.
        resolutionSettings.SetValueWithoutNotify(videoManager.resolutionIndex);
    }
    public void TransitionIn()
    {
        clipboardTransition.SwitchToFinalState();
        settingsUpEvent?.Invoke();
        // Every opening starts on the general page.
        GoToGeneralPage();
    }

    public void TransitionOut()
    {
        settingsDownEvent?.Invoke();
        clipboardTransition.SwitchToIntialState();
    }

    public void modifyBoardDepth()
    {
        gameManager.setGameDepth((int)boardDepthInput.GetFancyValue());
    }

    public void modifyTurnLength()
    {
        gameManager.setTurnCount((int)turnCountInput.GetFancyValue());
    }
    public void modifyNumOfInitialBoardsInput()
    {
        gameManager.setNumOfInitialBoards((int)numOfInitialBoardsInput.GetFancyValue());
        // setExtraBoards runs after every change to the count.
        gameManager.setExtraBoards();
    }

    public void modifyBestofInput()
    {
        gameManager.setBestOf((int)bestOfInput.GetFancyValue());
    }

    public void modifyStartWithCenterBoard()
    {
        gameManager.setCenterBoardAtStart(startWithCenterBoardInput.isOn);
        var min = startWithCenterBoardInput.isOn ? 1 : 0;
        // The lower bound is 1 with a center board and 0 without; the upper bound is 9. The stored
        // count is then read into the slider and written back, so GameManager gets whatever the
        // slider holds under the new bounds.
        numOfInitialBoardsInput.SetBounds(min, 9, 1, 0);
        numOfInitialBoardsInput.SetFancyValue(gameManager.getNumOfInitialBoards());
        modifyNumOfInitialBoardsInput();
    }

    public void modifyStartWithDiagonalBoard()
    {
        gameManager.setDiagonalBoardAtStart(diagonalBoardInput.isOn);
        // Turning diagonal boards on also forces the center board on and runs its handler. Turning
        // diagonal boards off leaves the center board as it is.
        if (diagonalBoardInput.isOn)
        {
            startWithCenterBoardInput.isOn = true;
            modifyStartWithCenterBoard();
        }
        // The minimum is 3 with diagonal boards, else 1 with a center board, else 0.
        var min = diagonalBoardInput.isOn ? 3 : startWithCenterBoardInput.isOn ? 1 : 0;
        numOfInitialBoardsInput.SetBounds(min, 9, 1, 0);
        numOfInitialBoardsInput.SetFancyValue(gameManager.getNumOfInitialBoards());
        modifyNumOfInitialBoardsInput();
    }

    public void modifyCanSeeTeammateMoves()
    {
        gameManager.setCanSeeTeammateMoves(canSeeTeammateMoves.isOn);
    }

    public void modifyCanSwapTeams()
    {
        gameManager.setCanSwapTeams(canSwapTeams.isOn);
    }

    public void modifyStreamerMode()
    {
        gameManager.setStreamerMode(streamerMode.isOn);
    }

    public void modifyDarkMode()
    {
        videoManager.SetIsDarkmode(darkMode.isOn);
        gameManager.setDarkMode(darkMode.isOn);
        // The clipboard sprite depends on dark mode, so the page is redrawn right away.
        GoToAVPage();
    }

    public void modifyBaseMovesPerPlayer()
    {
        gameManager.setBaseMovesPerPlayer((int) baseMovesPerPlayer.GetFancyValue());
    }
    //modify current audio settings.

    public void modifyMasterVolume()
    {
        audioManager.setMasterVolume(masterVolumeInput.GetFancyValueNormalized());
    }

    public void modifySFXVolume()
    {
        audioManager.setSFXVolume(sfxVolumeInput.GetFancyValueNormalized());
        if (isInitialCallToModifySFXVolume)
        {
            popSfx.Play();
        } else
        {
            isInitialCallToModifySFXVolume = true;
        }
    }

    public void modifyMusicVolume()
    {
        audioManager.setMusicVolume(musicVolumeInput.GetFancyValueNormalized());
    }
    public void modifyFullScreen()
    {
        videoManager.SetIsFullscreen(fullscreen.isOn);
    }
    public void modifyResolution()
    {
        videoManager.SetResolution(resolutionSettings.value);
    }

    public void GoToGeneralPage()
    {
        GoToPage(0);
    }

    public void GoToAdvancedPage()
    {
        GoToPage(1);
    }

    public void GoToAVPage()
    {
        GoToPage(2);
    }

    void GoToPage(int index)
    {
        // Light sprites sit at 0 to 2 and dark ones at 3 to 5, so the AV page in dark mode uses
        // sprite 5.
        var shift = darkMode.isOn ? 3 : 0;
        clipboardRenderer.sprite = clipboardSprites[index + shift];
        for (int i = 0; i < pageParents.Length; i++)
        {
            // The chosen page moves to x 0 and the others to x 1000, each keeping its own y.
            pageParents[i].anchoredPosition = new Vector3(i == index ? 0 : 1000, pageParents[i].anchoredPosition.y, 0);
        }
    }
}
