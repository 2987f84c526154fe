/*
 * Keeps an X/O score panel in step with GameManager events. Start hooks handlers that zero the
 * texts and show the panel when a qualifying game starts, hide it when a game finishes or
 * restarts, and copy each score update into the texts. GameManager.instance must already exist
 * when Start runs.
 */
using TMPro;
using UnityEngine;

public class BestOfUI : MonoBehaviour
{
    public TextMeshProUGUI xUI, oUI;
    public CanvasGroup group;


    private void Start()
    {
        // The score panel is only shown for series longer than one game or for modes other than
        // "Classic_Mode".
        GameManager.instance.newGameStartedEvent += delegate (float time, string difficulty)
        {
            if(GameManager.instance.gamesBestOf > 1 || GameManager.instance.currentGameMode != "Classic_Mode")
            {
                updateScore(0, 0);
                group.alpha = 1;
            }
        };
        GameManager.instance.gameFinishedEvent += delegate ()
        {
            updateScore(0, 0);
            group.alpha = 0;
        };
        GameManager.instance.restartGameEvent += delegate ()
        {
            updateScore(0, 0);
            group.alpha = 0;
        };
        // The panel stays hidden until a qualifying game starts, but score updates still write
        // text while it is hidden.
        group.alpha = 0;
        GameManager.instance.updateScoreEvent += (int x, int o, float t) => { updateScore(x, o); };
    }

    public void updateScore(int xScore, int oScore)
    {
        xUI.text = "" + xScore;
        oUI.text = "" + oScore;
    }
}
