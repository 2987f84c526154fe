/*
 * Replays a recorded game file on the BoardManager of the same GameObject. Each line becomes one
 * round of "cell:side" tokens, each with a random name from xNames or oNames. The round is run
 * through startRound, followed by a half-second pause, and the winner is printed at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoardManager))]
public class HistoryPlayer : MonoBehaviour
{
    private BoardManager boardManager;

    public TextAsset gameRecord;

    public List<string> xNames, oNames;

    // Start is called before the first frame update
    private void Start()
    {
        boardManager = GetComponent<BoardManager>();
    }

    [ContextMenu("playHistory")]
    public void playHistory()
    {
        if (gameRecord != null)
            StartCoroutine(runGame(gameRecord));
    }

    private IEnumerator runGame(TextAsset record)
    {
        string[] text = record.text.Split('\n');

        boardManager.resetGame();

        foreach (string move_round in text)
        {
            List<PlayerMove> round = new List<PlayerMove>();

            //parses the round
            foreach (string move_player in move_round.Split(' '))
            {
                // Skips the empty token left by each trailing space and any token without a colon;
                // a non-numeric cell still makes int.Parse throw.
                if (move_player.Equals("") || !move_player.Contains(":")) continue;

                string[] playerCell = move_player.Split(':');

                PlayerType type;
                // Any side text other than exactly X is read as O.
                if (playerCell[1].Equals("X"))
                    type = PlayerType.X;
                else
                    type = PlayerType.O;

                int cell = int.Parse(playerCell[0]);

                round.Add(new PlayerMove(
                    type,
                    playerCell[1].Equals("X") ? xNames[UnityEngine.Random.Range(0,xNames.Count)] : oNames[UnityEngine.Random.RandomRange(0, oNames.Count)],
                    cell));
            }

            //start round
            yield return boardManager.startRound(round);
            yield return new WaitForSeconds(.5f);
        }
        //final game result
        print(boardManager.getWinner());
    }
}
