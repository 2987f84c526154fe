using System;
using System.Collections;

/// <summary>
/// Plays one board's round: the order and staging in which its tiles are revealed through
/// executeTile.
/// </summary>
public interface IBoardExecution {
    IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile);
}
