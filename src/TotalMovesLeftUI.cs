using UnityEngine;
using TMPro;

public class TotalMovesLeftUI : MonoBehaviour
{
    public TextMeshProUGUI movesText;

    public bool isX;

    void Start()
    {
        // The event carries both teams' counts, and isX picks which one this label shows.
        PlayerManager.updateTotalMovesLeftEvent += (x, o, total) => UpdateSubmittedMoves(isX ? x : o, total);
    }

    public void UpdateSubmittedMoves(int movesSubmitted, int totalMoves){
        // A total of zero blanks the label instead of showing "0/0".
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
