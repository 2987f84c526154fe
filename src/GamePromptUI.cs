/*
 * When a new or next game starts, slides a status panel in with the message, plays a sound, holds
 * it for the given seconds, then slides it out and snaps it back.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
public class GamePromptUI : MonoBehaviour
{



    public CanvasGroup gameStartUI;
    public TextMeshProUGUI statusMessage;
    public SoundEffectProfile transitionSFX;

    private void Start()
    {
        // Both events show the same message, with time as the number of seconds it stays on screen.
        GameManager.instance.newGameStartedEvent += (float time, string message) => { popUpMessage(time, message); };
        GameManager.instance.nextGameStartedEvent += (float time, string message) => { popUpMessage(time, message); };
    

        // Parks the panel 10 units left. popUpMessage takes its targets from this parked x: it
        // slides to +10 (the original spot), leaves to +20, then jumps back to the parked x.
        gameStartUI.transform.DOLocalMoveX(gameStartUI.transform.localPosition.x - 10, 0);
    }

    private void popUpMessage(float time, string message) {
        statusMessage.text = message;

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            transitionSFX.Play();
        }).Append(gameStartUI.transform.DOLocalMoveX(gameStartUI.transform.localPosition.x + 10, 0.4f).SetEase(Ease.InOutSine)).AppendInterval(time).AppendCallback(()=> {
            transitionSFX.Play();
        }).Append(gameStartUI.transform.DOLocalMoveX(gameStartUI.transform.localPosition.x + 20, 0.4f).SetEase(Ease.InOutSine)).Append(gameStartUI.transform.DOLocalMoveX(gameStartUI.transform.localPosition.x, 0));
    }

}
