using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// A board whose only tile was just played: the camera closes in on that tile for its reveal, then
/// zooms back out to the board.
/// </summary>
public class OneTileExecution : BoardExecutionImpl {
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        int tile = boardMetrics.movesToTiles.Keys.First();
        BoardUIElement boardTile = (BoardUIElement)BoardUIAnimation.UIElements[boardMetrics.boardId];
        yield return boardTile.cameraFocusOnTile(0.5f, BoardUtilities.getLocalCoord(tile)).WaitForCompletion();
        yield return new WaitForSeconds(0.25f);
        yield return executeTile(tile, boardMetrics, 0f, true);
        yield return new WaitForSeconds(0.5f);
        yield return boardTile.cameraZoom(0.5f, DG.Tweening.Ease.Linear).WaitForCompletion();
    }
}
