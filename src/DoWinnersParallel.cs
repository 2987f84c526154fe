/*
 * Animates one board's tiles as a coroutine. Tiles outside every winning group run first, in
 * random order with short gaps between them. Winning tiles then run in rounds that alternate
 * between an X list and an O list. Each tile is handed to the executeTile delegate and awaited
 * before the next one starts. There is no camera move and no player lean here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DoWinnersParallel : WinDoneLastExecution {  
    public override IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile) {
        yield return new WaitForSeconds(0.25f);
        // Shuffles the keys by sorting them on a fresh random value per key.
        List<int> regularTiles = boardMetrics.movesToTiles.Keys.OrderBy(x => UnityEngine.Random.value).ToList();
        regularTiles.RemoveAll(tile => {
            return tileIsInGroup(tile, boardMetrics.winningGroups);
        });
        for (int i = 0; i < regularTiles.Count; i++) {
            yield return executeTile(regularTiles[i], boardMetrics, 0f, false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.05f));
        }
        yield return new WaitForSeconds(0.5f);
        List<int> winningXTiles = boardMetrics.movesToTiles.Keys.ToList();
        winningXTiles.RemoveAll(tile => {
            return !tileIsInGroup(tile, boardMetrics.winningGroups);
        });
        // The cast requires each winning tile to hold a PlayerTile. Only O tiles are removed, so a
        // STAR tile stays in this list and also in the O list, and it would run in both.
        winningXTiles.RemoveAll(tile => {
            return ((PlayerTile)boardMetrics.board.getTileAtCoordinate(tile)).playerType == PlayerType.O;
        });
        List<int> winningOTiles = boardMetrics.movesToTiles.Keys.ToList();
        winningOTiles.RemoveAll(tile => {
            return !tileIsInGroup(tile, boardMetrics.winningGroups);
        });
        winningOTiles.RemoveAll(tile => {
            return ((PlayerTile)boardMetrics.board.getTileAtCoordinate(tile)).playerType == PlayerType.X;
        });
        // Pairs the i-th X tile with the i-th O tile. When the lists differ in length, for example
        // 3 X and 1 O, rounds 2 and 3 play only X tiles, with 0.25 s after each round.
        for (int i = 0; i < Mathf.Max(winningXTiles.Count, winningOTiles.Count); i++) {
            if (winningXTiles.Count > i) {
                yield return executeTile(winningXTiles[i], boardMetrics, 0f, false);
            }
            if (winningOTiles.Count > i) {
                yield return executeTile(winningOTiles[i], boardMetrics, 0f, false);
            }
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(1f);
    }
}
