/*
 * Shows an integer score on this GameObject's TextMeshProUGUI, which Start fetches.
 */
using TMPro;
using UnityEngine;

public class BoardScoreCountUI : MonoBehaviour
{
    TextMeshProUGUI score;

    void Start()
    {
        score = GetComponent<TextMeshProUGUI>();
    }

    public void UpdateScore(int score)
    {
        this.score.text = "" + score;
    }
}
