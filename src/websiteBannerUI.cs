/*
 * Shows or hides a banner built on StatusBarUI in response to GameManager events. It appears on
 * lobby ready, on a true lobby status and on restart. It hides on a new game, on returning to the
 * lobby and while waiting for moves. Visibility combines the inherited ao state with the optional
 * group's alpha.
 */
using UnityEngine;

public class websiteBannerUI : StatusBarUI
{
    public CanvasGroup group;

    bool firstGame = true;

    protected override void Start() {
        GameManager.instance.toLobbyEvent += hideCodeCompletely;

        // Only the first lobbyReady waits one second through Invoke before showing; later ones
        // show at once.
        GameManager.instance.lobbyReadyEvent += ()=>{ if(firstGame) Invoke(nameof(showGameCode), 1f); else showGameCode(); firstGame = false;};

        GameManager.instance.lobbyStatusEvent += (x) => { if(x) showGameCode();};

        GameManager.instance.restartGameEvent += showGameCode;
        // A new game uses the inherited hideGameCode, unlike the other hide paths, which call
        // hideCodeCompletely.
        GameManager.instance.newGameStartedEvent += (s, i) => hideGameCode();
        GameManager.instance.waitingForMovesEvent += x => hideCodeCompletely();

        hideCodeCompletely();
    }

    protected override void showGameCode() {
        // The null check lets the banner work with no CanvasGroup assigned.
        if(group != null) group.alpha = 1;
        ao.SwitchToIntialState();
    }

    protected override void hideCodeCompletely() {
        ao.SwitchToFinalState();
        if(group != null) group.alpha = 0;
    }
}
