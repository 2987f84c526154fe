/*
 * Shows the end-of-game button when players are displayed, and hides it on restart, at each turn
 * start and at startup. While hidden, the group takes no clicks or raycasts and the AnimatedObject
 * is back in its initial state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class EndGameUIElement : MonoBehaviour
{
    public CanvasGroup group;
    public AnimatedObject animatedButton;
    private void Start()
    {
        GameManager.instance.restartGameEvent += HideButton;
        GameManager.instance.displayPlayersEvent += ShowButton;
        GameManager.instance.turnStartedEvent += HideButton;
        HideButton();
    }

    void ShowButton() {
        
        group.interactable = true;
        group.blocksRaycasts = true;
        animatedButton.SwitchToFinalState();
    }

    void HideButton() {
        group.interactable = false;
        group.blocksRaycasts = false;
        animatedButton.SwitchToIntialState();
    }
}
