/*
 * Shows one team's submitted move count on a label. PlayerManager's static
 * updateTotalMovesLeftEvent passes X's count, O's count and a total, and isX picks which of the
 * two counts to show.
 */
using UnityEngine;
using TMPro;

public class TotalMovesLeftUI : MonoBehaviour
{
    public TextMeshProUGUI movesText;

    public bool isX;

    /// <summary>
    /// Kept in a field so OnDestroy can remove the same delegate instance it added.
    /// </summary>
    System.Action<int, int, int> showTeamMoves;

    void Start()
    {
        showTeamMoves = (x, o, total) => UpdateSubmittedMoves(isX ? x : o, total);
        PlayerManager.updateTotalMovesLeftEvent += showTeamMoves;
    }

    // The event is static, so it outlives this label unless the label leaves it.
    void OnDestroy()
    {
        PlayerManager.updateTotalMovesLeftEvent -= showTeamMoves;
    }

    public void UpdateSubmittedMoves(int movesSubmitted, int totalMoves){
        // A zero total blanks the label; for example, (2, 5) shows "moves: 2/5".
        if(totalMoves == 0){
            ClearSubmittedMoves();
            return;
        }
        movesText.text = "moves: " + movesSubmitted + "/" + totalMoves;
    }

    public void ClearSubmittedMoves(){
        movesText.text = "";
    }
}
