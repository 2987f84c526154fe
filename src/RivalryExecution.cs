using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One X against one O: the tiles play one at a time, then the two pieces glare at each other
/// before calming down.
/// </summary>
public class RivalryExecution : BoardExecutionImpl {
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        yield return new WaitForSeconds(0.25f);
        List<int> tiles = boardMetrics.movesToTiles.Keys.OrderBy(x => UnityEngine.Random.value).ToList();
        for (int i = 0; i < tiles.Count; i++) {
            yield return executeTile(tiles[i], boardMetrics, 0f, false);
            yield return new WaitForSeconds(0.35f);
        }
        // xMoves and oMoves give the local tiles the board holds, one of each here.
        BoardUIElement boardTile = (BoardUIElement)BoardUIAnimation.UIElements[boardMetrics.boardId];
        PlayerUIElement xTile = boardTile.GetPlayerTile(boardMetrics.xMoves()[0]);
        PlayerUIElement oTile = boardTile.GetPlayerTile(boardMetrics.oMoves()[0]);
        xTile.GetEyes().SetLookTarget(oTile.transform.position);
        oTile.GetEyes().SetLookTarget(xTile.transform.position);
        xTile.AngryEmote();
        oTile.AngryEmote();
        yield return new WaitForSeconds(1f);
        xTile.GetEyes().CancelLookTarget();
        oTile.GetEyes().CancelLookTarget();
        xTile.NeutralEmote();
        oTile.NeutralEmote();
        yield return new WaitForSeconds(0.25f);
    }
}
