/*
 * Moves the main camera over one second between the credits, title and game anchor positions in
 * response to GameManager events, with a page-turn sound. On an unplanned disconnect it returns to
 * the title and fades in a connection-error panel.
 */
using UnityEngine;
using DG.Tweening;
public class GameSetupUI : MonoBehaviour {

    Camera cam;
    public Transform creditsScreenPos;
    public Transform titleScreenPos;
    public Transform gameScreenPos;
    public CanvasGroup ConnectionErrorGroup;
    bool firstTimeInTitle = true;

    [Space]
    public SoundEffectProfile pageTurnSFX;
    void Start () {
        cam = Camera.main;
        GameManager.instance.creditsScreenEvent += goToCredits;
        GameManager.instance.titleScreenEvent += goToTitle;
        GameManager.instance.toLobbyEvent += goToGame;
        GameManager.instance.UnplannedDisconnectEvent += goToConnectionError;

        // The error panel starts hidden and takes no input until goToConnectionError fades it in.
        ConnectionErrorGroup.alpha = 0;
        ConnectionErrorGroup.interactable = false;
        ConnectionErrorGroup.blocksRaycasts = false;
    }

    void goToCredits () {
        cam.transform.DOMoveX (creditsScreenPos.position.x, 1);
        cam.transform.DOMoveY (creditsScreenPos.position.y, 1);

        pageTurnSFX.Play ();
    }
    void goToTitle () {
        cam.transform.DOMoveX (titleScreenPos.position.x, 1);
        cam.transform.DOMoveY (titleScreenPos.position.y, 1);

        // The first arrival at the title is silent; every later one plays the sound.
        if(!firstTimeInTitle) {
            pageTurnSFX.Play ();
        }
        firstTimeInTitle = false;
    }

    void goToGame () {
        cam.transform.DOMoveX (gameScreenPos.position.x, 1);
        cam.transform.DOMoveY (gameScreenPos.position.y, 1);

        pageTurnSFX.Play ();
    }

    void goToConnectionError () {
        goToTitle();
        ConnectionErrorGroup.DOFade (1, 0.25f);
        ConnectionErrorGroup.interactable = true;
        ConnectionErrorGroup.blocksRaycasts = true;
    }
}
