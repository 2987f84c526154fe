using TMPro;
using UnityEngine;

/// <summary>
/// Shows how many of a player's moves are done this round, as done/total.
/// </summary>
public class MovesLeftScript : MonoBehaviour
{
    public TMP_Text text;

    public void SetText(int movesCompleted, int totalMoves)
    {
        text.text = movesCompleted + "/" + totalMoves;
    }

    public void ClearText()
    {
        text.text = "";
    }
}
