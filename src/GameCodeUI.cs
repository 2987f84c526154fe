/*
 * Shows the game code under a "code:" heading once the lobby is ready, and on each streamer-mode
 * change. In streamer mode it shows XXXX and turns on the crossout.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class GameCodeUI : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject crossout;
    private void Start()
    {
        GameManager.instance.lobbyReadyEvent += showGameCode;
        GameManager.instance.setStreamerModeEvent += showGameCode;
    }

    void showGameCode() {
        bool streamerMode = GameManager.instance.streamerMode;
        crossout.SetActive(streamerMode);
        text.SetText("code:\n" + (streamerMode ? "XXXX" : "" + GameManager.instance.getGameId()), true);
        
    }
}
