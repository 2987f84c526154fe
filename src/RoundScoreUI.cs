/*
 * Shows the X and O round scores on a panel that is visible only while an update plays. A new game
 * resets both scores to zero. updateScore fades the panel in, waits half a second, writes only the
 * scores that changed, holds for the given time and fades out.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;

public class RoundScoreUI : MonoBehaviour
{
    public TextMeshProUGUI xUI;
    public TextMeshProUGUI oUI;

    int lastXScore = 0;
    int lastOScore = 0;

    public CanvasGroup group;

    void Start()
    {
        GameManager.instance.newGameStartedEvent += (i, s)=> {
            lastXScore = 0;
            lastOScore = 0;
            xUI.text = lastXScore + "";
            oUI.text = lastOScore + "";
        };
        GameManager.instance.updateScoreEvent += updateScore;
        // The panel starts hidden.
        group.alpha = 0;
    }

    public void updateScore(int xScore, int oScore, float time)
    {
        // A zero time skips everything, so neither the text nor the stored last scores change.
        if(time == 0)
        {
            return;
        }
        DOTween.Sequence().Append(group.DOFade(1, 0.1f)).AppendInterval(.5f).AppendCallback(() =>
        {
            if (xScore != lastXScore)
            {
                xUI.text = xScore + "";
                lastXScore = xScore;
            }
            if (oScore != lastOScore)
            {
                oUI.text = oScore + "";
                lastOScore = oScore;
            }
        }).AppendInterval(time).Append(group.DOFade(0, 0.1f));
    }
}
