using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The default reveal: every tile plays in random order with only a short pause between them.
/// </summary>
public class QuickExecution : BoardExecutionImpl {
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        yield return new WaitForSeconds(0.25f);
        List<int> tiles = boardMetrics.movesToTiles.Keys.OrderBy(x => UnityEngine.Random.value).ToList();
        for (int i = 0; i < tiles.Count; i++) {
            yield return executeTile(tiles[i], boardMetrics, 0f, false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.1f));
        }
        yield return new WaitForSeconds(0.5f);
    }
}
