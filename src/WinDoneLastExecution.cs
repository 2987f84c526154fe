/*
 * Base board animation, run as a coroutine by executeBoard. It plays the tiles outside the winning
 * groups in random order, then focuses the camera on a winning tile. Each winning tile then plays
 * while players look and lean toward it, and finally the camera zooms out and leans reset.
 * Subclasses override executeBoard and reuse getTargetTile and tileIsInGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class WinDoneLastExecution : BoardExecutionImpl {
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        yield return new WaitForSeconds(0.25f);
        List<int> regularTiles = boardMetrics.movesToTiles.Keys.OrderBy(x => UnityEngine.Random.value).ToList();
        regularTiles.RemoveAll(tile => {
            return tileIsInGroup(BoardUtilities.getLocalCoord(tile), boardMetrics.winningGroups);
        });
        for (int i = 0; i < regularTiles.Count; i++) {
            yield return executeTile(regularTiles[i], boardMetrics, 0f, false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.05f));
        }
        yield return new WaitForSeconds(0.5f);
        List<int> winningTiles = boardMetrics.movesToTiles.Keys.ToList();
        winningTiles.RemoveAll(tile => {
            return !tileIsInGroup(BoardUtilities.getLocalCoord(tile), boardMetrics.winningGroups);
        });

        // A board with no winning tiles stops here, skipping the camera focus, the zoom and the
        // lean reset.
        if (winningTiles.Count == 0) yield break;

        BoardUIElement boardTile = (BoardUIElement)BoardUIAnimation.UIElements[boardMetrics.boardId];
        yield return boardTile.cameraFocusOnTile(0.5f, getTargetTile(winningTiles)).WaitForCompletion();
        List<PlayerUIElement> currentPlayerTiles = boardTile.GetAllPlayers();
        for (int i = 0; i < winningTiles.Count; i++) {
            int localTile = BoardUtilities.getLocalCoord(winningTiles[i]);
            // Range(0, 100) on ints returns 0 to 99, so in 74 of 100 cases the last winning tile
            // takes the longer 1.25 s path with a freshly fetched player list. Otherwise it uses
            // the earlier list and the 0.25 s wait.
            if (i == winningTiles.Count - 1 && UnityEngine.Random.Range(0, 100) > 25) {
                boardTile.GetAllPlayers().ForEach(p => p.GetEyes().SetLookTarget(boardTile.getLocalTileOffset(localTile)));
                boardTile.GetAllPlayers().ForEach(p => p.LeanTowardsTarget(boardTile.getTileOffset(localTile)));
                yield return new WaitForSeconds(1.25f);
            }
            else {
                currentPlayerTiles.ForEach(p => p.GetEyes().SetLookTarget(boardTile.getLocalTileOffset(localTile)));
                currentPlayerTiles.ForEach(p => p.LeanTowardsTarget(boardTile.getTileOffset(localTile)));
                yield return new WaitForSeconds(0.25f);
            }
            yield return executeTile(winningTiles[i], boardMetrics, 0f, true);
            yield return new WaitForSeconds(0.35f);
        }
        yield return boardTile.cameraZoom(0.5f, Ease.Linear).WaitForCompletion();
        boardTile.GetAllPlayers().ForEach(p => p.ResetLean());
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Picks the camera target: local coordinate 5 if any winning tile has it, else the first even
    /// local coordinate in list order, else 5. For example, local 1, 4, 7 gives 4, and local 1, 3,
    /// 9 gives 5.
    /// </summary>
    protected int getTargetTile(List<int> winningTiles) {
        int finalTarget = 5;
        for (int j = 0; j < winningTiles.Count; j++) {
            if (BoardUtilities.getLocalCoord(winningTiles[j]) == 5) {
                return finalTarget;
            }
        }
        for (int j = 0; j < winningTiles.Count; j++) {
            if (BoardUtilities.getLocalCoord(winningTiles[j]) % 2 == 0) {
                finalTarget = BoardUtilities.getLocalCoord(winningTiles[j]);
                break;
            }
        }
        return finalTarget;
    }

    /// <summary>
    /// Returns true if any group's tiles contain i; an empty group list gives false. Callers decide
    /// whether i is a local coordinate or a raw key.
    /// </summary>
    protected bool tileIsInGroup(int i, List<tileGroup> winningGroups) {
        foreach (tileGroup group in winningGroups) {
            if (group.tiles.Contains(i)) {
                return true;
            }
        }
        return false;
    }
}
