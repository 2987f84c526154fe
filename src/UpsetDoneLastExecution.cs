/*
 * Coroutine that animates an upset board in three stages. Tiles outside every upset group run
 * first, in random order. Next come upset-group tiles holding a single move, with players leaning
 * and looking toward each one. Last come tiles holding several moves, after which players on the
 * single-move tiles turn sad and the camera zooms back. Each tile goes through the executeTile
 * delegate and is awaited. Upset groups are recomputed by board.findUpsetGroups in every filter
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpsetDoneLastExecution : WinDoneLastExecution {
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        yield return new WaitForSeconds(0.25f);
        List<int> regularTiles = boardMetrics.movesToTiles.Keys.OrderBy(x => UnityEngine.Random.value).ToList();
        regularTiles.RemoveAll(tile => {
            // Keys are converted with getLocalCoord before they are matched against the group
            // tiles.
            return tileIsInGroup(BoardUtilities.getLocalCoord(tile), boardMetrics.board.findUpsetGroups());
        });
        for (int i = 0; i < regularTiles.Count; i++) {
            yield return executeTile(regularTiles[i], boardMetrics, 0f, false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.05f));
        }
        List<int> almostTiles = boardMetrics.movesToTiles.Keys.ToList();
        almostTiles.RemoveAll(tile => {
            return !tileIsInGroup(BoardUtilities.getLocalCoord(tile), boardMetrics.board.findUpsetGroups());
        });
        // Keeps the upset tiles with at most one move. collisionTiles below keeps those with more,
        // so the two lists split the upset tiles between them.
        almostTiles.RemoveAll(tile => {
            return boardMetrics.movesToTiles[tile].Count > 1;
        });

        List<int> collisionTiles = boardMetrics.movesToTiles.Keys.ToList();
        collisionTiles.RemoveAll(tile => {
            return !tileIsInGroup(BoardUtilities.getLocalCoord(tile), boardMetrics.board.findUpsetGroups());
        });
        collisionTiles.RemoveAll(tile => {
            return boardMetrics.movesToTiles[tile].Count <= 1;
        });
        BoardUIElement boardTile = (BoardUIElement)BoardUIAnimation.UIElements[boardMetrics.boardId];
        // The camera focuses here only when both lists are non-empty and the teams are not both
        // upset. When both teams are upset, the focus happens instead at the last collision tile
        // below.
        if (almostTiles.Count > 0 && collisionTiles.Count > 0 && !boardMetrics.board.getBothTeamsUpset()) {
            yield return boardTile.cameraFocusOnTile(0.5f, getTargetTile(almostTiles)).WaitForCompletion();
        }
        List<PlayerUIElement> currentPlayerTiles = boardTile.GetAllPlayers();
        for (int i = 0; i < almostTiles.Count; i++) {
            int localTile = BoardUtilities.getLocalCoord(almostTiles[i]);
            currentPlayerTiles.ForEach(p => p.LeanTowardsTarget(boardTile.getTileOffset(localTile)));
            currentPlayerTiles.ForEach(p => p.GetEyes().SetLookTarget(boardTile.getLocalTileOffset(localTile) - (Vector2)p.transform.localPosition));
            yield return new WaitForSeconds(0.35f);
            yield return executeTile(almostTiles[i], boardMetrics, 0f, true);
        }
        // With no collisions the coroutine ends here, skipping the sad eyes, the lean reset and
        // the camera zoom.
        if (collisionTiles.Count == 0) yield break;

        for (int i = 0; i < collisionTiles.Count; i++) {
            int localTile = BoardUtilities.getLocalCoord(collisionTiles[i]);
            // On a board where both teams are upset, the last collision gets a camera focus and
            // makes every player look and lean, using a freshly fetched player list. Other
            // collisions use the list taken earlier.
            if (i == collisionTiles.Count - 1 && boardMetrics.board.getBothTeamsUpset()) {
                yield return boardTile.cameraFocusOnTile(0.5f, localTile).WaitForCompletion();
                yield return new WaitForSeconds(0.15f);
                boardTile.GetAllPlayers().ForEach(p => p.GetEyes().SetLookTarget(boardTile.getLocalTileOffset(localTile)));
                boardTile.GetAllPlayers().ForEach(p => p.LeanTowardsTarget(boardTile.getTileOffset(localTile)));
            }
            else {
                Vector2 localTilePosition = boardTile.getLocalTileOffset(localTile);
                currentPlayerTiles.ForEach(p => p.GetEyes().SetLookTarget(localTilePosition));
                currentPlayerTiles.ForEach(p => p.LeanTowardsTarget(boardTile.getTileOffset(localTile)));
            }
            yield return new WaitForSeconds(0.5f);
            yield return executeTile(collisionTiles[i], boardMetrics, 0f, true);
        }
        // Each player standing on a single-move upset tile switches to sad eyes.
        for (int j = 0; j < almostTiles.Count; j++) {
            int localTile = BoardUtilities.getLocalCoord(almostTiles[j]);
            PlayerUIElement playerAtTile = boardTile.GetPlayerTile(localTile);
            playerAtTile.GetEyes().SwitchEyeType(playerAtTile.eyeEmotionList.Sad);
        }
        yield return new WaitForSeconds(0.5f);
        // Clears the look targets and leans of every current player before zooming back.
        boardTile.GetAllPlayers().ForEach(p => p.GetEyes().CancelLookTarget());
        boardTile.GetAllPlayers().ForEach(p => p.ResetLean());
        yield return boardTile.cameraZoom(0.5f, DG.Tweening.Ease.Linear).WaitForCompletion();
        yield return new WaitForSeconds(0.25f);
    }
}
