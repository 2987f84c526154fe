/*
 * Shows the score container on the way to the lobby and hides it on the title screen. It also
 * hides it 0.01s after each enable.
 */
using UnityEngine;

public class GameScoreBoard : MonoBehaviour
{
    public GameObject ScoreContainer;
    private void Start()
    {
        GameManager.instance.toLobbyEvent += () => { ScoreContainer.SetActive(true); };
        GameManager.instance.titleScreenEvent += () => { ScoreContainer.SetActive(false); };
    }

    void OnEnable()
    {
        Invoke("HideScore", 0.01f);
    }

    void HideScore() {
        ScoreContainer.SetActive(false);
    }

}
