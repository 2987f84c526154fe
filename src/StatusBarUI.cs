/*
 * Shows or hides the game-code panel held in an AnimatedObject as game events fire. A true lobby
 * status shows it; a new game, clearing players, the title screen and displaying players hide it.
 * showGameCode and hideCodeCompletely are virtual, and the base hideCodeCompletely does nothing.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
public class StatusBarUI : MonoBehaviour
{
    public AnimatedObject ao;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        GameManager.instance.newGameStartedEvent += (s, i)=> {
            hideGameCode();
        };

        GameManager.instance.lobbyStatusEvent += (x) => {
            // A false status leaves the panel as it is.
            if(x)
            {
                showGameCode();
            } 
        };
        PlayerManager.clearPlayersEvent += hideGameCode;
        GameManager.instance.titleScreenEvent += hideGameCode;
        GameManager.instance.displayPlayersEvent += hideGameCode;

        GameManager.instance.waitingForMovesEvent += (x) =>
        {
            hideCodeCompletely();
        };
    }

    protected virtual void showGameCode()
    {
        // The object is activated before the state switch; hideGameCode only switches state and
        // never deactivates it.
        ao.gameObject.SetActive(true);
        ao.SwitchToIntialState();

    }

    protected void hideGameCode()
    {
        ao.SwitchToFinalState();

    }

    protected virtual void hideCodeCompletely()
    {
    }
}
