using System;
using System.Collections;

/// <summary>
/// Base of the board executions.
/// </summary>
public abstract class BoardExecutionImpl : IBoardExecution {
    public abstract IEnumerator executeBoard(boardUIMetrics boardMetrics, Func<int, boardUIMetrics, float, bool, IEnumerator> executeTile);
}
