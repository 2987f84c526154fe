/*
 * Animates a nested tic-tac-toe board with DOTween sequences and coroutines, keeping every board
 * and piece in the static UIElements map keyed by integer id, with 0 as the root board.
 * executeBoardAnimation is the entry point for one board: it picks an IBoardExecution strategy and
 * zooms the camera there. The strategy drives executeTile for each tile, which either stacks one
 * side's moves or stages a fight between both sides. Afterwards the board either falls apart as
 * unwinnable or plays its victory and is replaced by the winner's piece on its parent. The code
 * treats board b's children as b*10+1..9 and its parent as b/10, and zoomCamera tracks the last
 * focused board in lastBoard.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class BoardUIAnimation : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and replaced wholesale by setInitialBoard. Key 0 is the root board;
    /// other keys come from BoardUtilities.getID. Most lookups use the indexer, so a missing id
    /// throws KeyNotFoundException, and setMoveUI uses Add, so an id that is still present throws.
    /// </summary>
    public static Dictionary<int, TileUIElement> UIElements = new Dictionary<int, TileUIElement>();

    /// <summary>
    /// X, O and star are the normal piece prefabs used by setMoveUI. LargeX and LargeO replace a
    /// stack once it reaches three moves. board is used for the root and for every inner board.
    /// </summary>
    public GameObject X, O, star, board, LargeX, LargeO;
    /// <summary>
    /// Pieces sit at local (x - 1, y - 1) * tileOffset on their parent board, so with 1.5 a cell at
    /// x=2, y=0 lands at (1.5, -1.5). boardSize is the local scale given to inner boards.
    /// </summary>
    public float tileOffset = 1.5f, boardSize = 0.26f;

    /// <summary>
    /// Passed to BoardUIElement.cameraZoom for every zoom step.
    /// </summary>
    public float camZoomSpeed = 0.25f;

    /// <summary>
    /// Faded to alpha 0.25 while winning tiles are highlighted, then back to 0; resetBoard also
    /// fades it out.
    /// </summary>
    public SpriteRenderer victoryScreen;

    [Space]
    [FormerlySerializedAs("collsionSmoke")]
    public GameObject collisionSmokeLight;
    /// <summary>
    /// Chosen over collisionSmokeLight when a GameManager instance exists and has darkMode on.
    /// </summary>
    public GameObject collsionSmokeDarkMode;

    public GameObject unwinnableParticle;
    public GameObject knockoffParticle;

    [Space]
    public SoundEffectProfile boardWinSFX;
    public SoundEffectProfile boardFightSFX;
    public SoundEffectProfile boardFalloffSFX;
    public SoundEffectProfile tileKnockoffSFX;
    public SoundEffectProfile fartSFX;
    public SoundEffectProfile deepPop;

    /// <summary>
    /// Id of the board the camera was last sent to, starting at 0. It is updated when a zoom
    /// sequence is built, not when it finishes playing.
    /// </summary>
    private int lastBoard;

    /// <summary>
    /// Must run before any other method, since nearly all of them index UIElements[0] or a parent
    /// board. Old entries are dropped without their objects being destroyed.
    /// </summary>
    public void setInitialBoard()
    {
        UIElements = new Dictionary<int, TileUIElement>();
        GameObject newBoard = Instantiate(board, transform.position, Quaternion.identity);
        UIElements.Add(0, newBoard.GetComponent<TileUIElement>());
    }

    /// <summary>
    /// Only the root is destroyed explicitly; inner boards and pieces are parented beneath it, so
    /// Unity destroys them with it. The dictionary and lastBoard are left as they are until
    /// setInitialBoard runs again.
    /// </summary>
    public void resetBoard()
    {
        if (UIElements.ContainsKey(0))
            Destroy(UIElements[0].gameObject);
        victoryScreen.DOFade(0f, 0.25f);
    }

    public IEnumerator goToTopBoard()
    {
        yield return zoomCamera(0).WaitForCompletion();
    }

    /// <summary>
    /// The checks run in order and the first match wins. Several winners use the parallel strategy,
    /// exactly one winning group uses WinDoneLast, and no winners with one upset group or both
    /// teams upset uses UpsetDoneLast. Exactly one X move and one O move gives Rivalry, and a
    /// single move on a one-tile board gives OneTile. Anything else falls through to Quick, for
    /// example two winning groups with multipleWinners false and several moves.
    /// </summary>
    public IBoardExecution getBoardAnimation(boardUIMetrics boardMetrics)
    {
        if (boardMetrics.multipleWinners) {
            return new DoWinnersParallel();
        }
        if (boardMetrics.winningGroups.Count == 1 && !boardMetrics.multipleWinners)
        {
            return new WinDoneLastExecution();
        }
        
        if (boardMetrics.winningGroups.Count == 0 && boardMetrics.board.findUpsetGroups().Count == 1) {
            return new UpsetDoneLastExecution();
        }

        if (boardMetrics.winningGroups.Count == 0 && boardMetrics.board.getBothTeamsUpset())
        {
            return new UpsetDoneLastExecution();
        }

        if (boardMetrics.xMoves().Count == 1 && boardMetrics.oMoves().Count == 1)
        {
            return new RivalryExecution();
        }

        if (boardMetrics.movesToTiles.Count == 1 && boardMetrics.board.getTileCount() == 1)
        {
            return new OneTileExecution();
        }

        return new QuickExecution();
    }

    /// <summary>
    /// If movesToTiles is null, the zoom and the per-tile animation are skipped and only the board
    /// outcome is played. Unwinnable takes precedence over a win.
    /// </summary>
    public IEnumerator executeBoardAnimation(boardUIMetrics boardMetrics)
    {
        //handles the tile execution order system
        IBoardExecution boardExecution = getBoardAnimation(boardMetrics);

        if (boardMetrics.movesToTiles != null)
        {
            yield return zoomCamera(boardMetrics.boardId).WaitForCompletion();
            // The strategy receives executeTile as a callback and decides the order and timing of
            // the tiles.
            yield return boardExecution.executeBoard(boardMetrics, executeTile);
        }

        if (boardMetrics.isBoardUnwinnable) {
            //Board is unwinnable
            yield return unwinnableBoardAnimation(boardMetrics.boardId).WaitForCompletion();
        }
        else if (boardMetrics.winningGroups.Count > 0)
        {
            yield return boardWinAnimation(boardMetrics).WaitForCompletion();

            // winBoard returns null for the root, and the root has no parent cell to receive a
            // winner piece, so the coroutine ends after the victory animation.
            if (boardMetrics.boardId == 0)
            {
                yield break;
            }

            if (boardMetrics.multipleWinners)
            {
                // With several winners the piece placed on the parent comes from overallWinner;
                // otherwise it is the type of the single winning group.
                yield return winBoard(boardMetrics.boardId, boardMetrics.overallWinner()).WaitForCompletion();
            }
            else
            {
                PlayerType winner = boardMetrics.winningGroups[0].groupType;

                yield return winBoard(boardMetrics.boardId, winner).WaitForCompletion();
            }


        }
    }

    /// <summary>
    /// Plays one tile's moves. Depending on whether one side or both sides moved there, the tile is
    /// either stacked or contested, and the coroutine returns once its resolve sequence has
    /// finished.
    /// </summary>
    protected IEnumerator executeTile(int tile, boardUIMetrics boardMetric, float delay, bool specialTile)
    {
        List<PlayerMove> xMoves = boardMetric.getMovesOnTile(tile).Where(move => move.playerType == PlayerType.X).ToList();
        List<PlayerMove> OMoves = boardMetric.getMovesOnTile(tile).Where(move => move.playerType == PlayerType.O).ToList();

        // Random.Range with int bounds returns 0..99, so 49 of the 100 values swap the lists. From
        // here on xMoves is whichever side is placed first and OMoves the side that arrives
        // second, not necessarily X and O.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            List<PlayerMove> temp = xMoves;
            xMoves = OMoves;
            OMoves = temp;
        }

        // True when both lists are non-empty or both are empty; the contested path below then
        // indexes element 0 of both.
        if (xMoves.Count > 0 == OMoves.Count > 0)
        {
            //either zero on this tile or its a tie
            executeMove(xMoves[0]);

            // executeMove only builds a sequence whose callback creates the piece; this wait lets
            // it play so the piece is registered before it is looked up below.
            yield return new WaitForSeconds(0.5f);

            Sequence tieSequence = DOTween.Sequence();

            tieSequence.AppendInterval(0.5f);

            
            //adding pieces
            PlayerMove newMove = OMoves[0];
            PlayerUIElement oldTile = (PlayerUIElement) UIElements[BoardUtilities.getID(newMove.parentBoard, newMove.coord.x, newMove.coord.y)];
            Vector3 originalPos = oldTile.transform.position;
            // The first piece's id is removed so setMoveUI can Add the newcomer under the same id
            // without a duplicate-key exception. oldTile stays alive and is tracked only through
            // the local variable.
            UIElements.Remove(BoardUtilities.getID(newMove.parentBoard, newMove.coord.x, newMove.coord.y));
            PlayerUIElement newTile = (PlayerUIElement) setMoveUI(newMove);
            // Hidden until the slide-in callback, so it appears only after the first piece has
            // moved aside.
            newTile.gameObject.SetActive(false);

            // Both pieces slide a quarter of tileOffset in opposite directions chosen by the
            // newcomer's player type. The new piece then spawns, and both turn their eyes toward
            // each other and emote.
            tieSequence.Append(newTile.makeRoomForEnemy(tileOffset / 4, newMove.playerType == PlayerType.X))
                .AppendCallback(() => {
                    newTile.gameObject.SetActive(true);
                    newTile.spawnIn();
                })
                .Join(oldTile.makeRoomForEnemy(tileOffset / 4, newMove.playerType != PlayerType.X, false, 0.1f))
                .AppendCallback(() => {
                    oldTile.GetEyes().SetLookTarget(newTile.transform.position);
                    oldTile.AngryEmote();
                    newTile.GetEyes().SetLookTarget(oldTile.transform.position);
                    newTile.AngryEmote();
                });

            // A fixed one-second wait instead of waiting for tieSequence, so the contest can begin
            // while the last callback is still pending.
            yield return new WaitForSeconds(1f);

            //contesting

            yield return StartCoroutine(contestTile(oldTile, newTile, xMoves, OMoves));

            //Resolving it
            Sequence resolveSequence = DOTween.Sequence();

            resolveSequence.AppendInterval(0.75f);
      
            // Equal counts: both pieces pull back 0.3 units, slam into the original cell position,
            // spawn smoke and a sound, and are both destroyed. The cell then becomes either a new
            // inner board or a STAR piece.
            if (xMoves.Count == OMoves.Count)
            {
                //tie
                resolveSequence.Append(oldTile.transform.DOLocalMoveX(oldTile.transform.localPosition.x + 0.3f * (newMove.playerType != PlayerType.X ? -1 : 1), 0.4f).SetEase(Ease.OutCubic))
                    .Join(newTile.transform.DOLocalMoveX(newTile.transform.localPosition.x + 0.3f * (newMove.playerType != PlayerType.X ? 1 : -1), 0.4f).SetEase(Ease.OutCubic))
                    .Join(newTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? -45 : 45), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic))
                    .Join(oldTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? 45 : -45), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic))
                    .AppendCallback(() => {
                        GameObject smoke = Instantiate((GameManager.instance != null && GameManager.instance.darkMode) ? collsionSmokeDarkMode : collisionSmokeLight, originalPos, Quaternion.identity);
                        boardFightSFX.Play();
                        smoke.transform.SetParent(oldTile.transform.parent);
                        smoke.transform.localScale = Vector3.one * 0.013f;
                    })
                    //collided!
                    .Append(newTile.transform.DOMove(originalPos, 0.09f).SetEase(Ease.InCubic))
                    .Join(oldTile.transform.DOMove(originalPos, 0.09f).SetEase(Ease.InCubic))
                    .Join(newTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? 45 : -45), 0.1f).SetEase(Ease.OutCubic))
                    .Join(oldTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? -45 : 45), 0.1f).SetEase(Ease.OutCubic))
                    .AppendInterval(0.05f)
                    .AppendCallback(() => {
                        Destroy(oldTile.gameObject);
                        Destroy(newTile.gameObject);
                    })
                    .AppendInterval(0.25f);

                if (boardMetric.canCreateMoreBoards)
                {
                    // setInnerBoard runs now, while the sequence is being built, so the inactive
                    // board is instantiated and already registered under the cell id. It only
                    // shows when the sequence reaches it.
                    resolveSequence.Append(setInnerBoard(newMove.parentBoard, newMove.coord.x, newMove.coord.y));
                }
                else
                {
                    resolveSequence.AppendCallback(() => {
                        // Clears the id still held by newTile, which was destroyed earlier in this
                        // sequence, so setMoveUI can Add the STAR piece there.
                        UIElements.Remove(BoardUtilities.getID(newMove.parentBoard, newMove.coord.x, newMove.coord.y));
                        setMoveUI(new PlayerMove(PlayerType.STAR, "DRAW", OMoves[0].coord, OMoves[0].parentBoard)).spawnIn();
                    });
                }

                yield return resolveSequence.WaitForCompletion();
            }
            else if (xMoves.Count > OMoves.Count)
            {
                //x wins, y moves back
                resolveSequence.Append(oldTile.transform.DOLocalMoveX(oldTile.transform.localPosition.x + 0.4f * (newMove.playerType != PlayerType.X ? -1 : 1), 0.35f).SetEase(Ease.OutCubic))
                    .Join(oldTile.transform.DORotate(oldTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? 45 : -45), 0.35f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic))
                    .Append(oldTile.transform.DOMove(originalPos, 0.08f).SetEase(Ease.InCubic))
                    .Join(oldTile.transform.DORotate(oldTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? -45 : 45), 0.05f).SetEase(Ease.OutCubic))
                    .Append(resolveTie(oldTile, newTile, xMoves));

                yield return resolveSequence.WaitForCompletion();
            }
            else
            {
                //y wins, x moves back
                resolveSequence.Append(newTile.transform.DOLocalMoveX(newTile.transform.localPosition.x + 0.4f * (newMove.playerType != PlayerType.X ? 1 : -1), 0.35f).SetEase(Ease.OutCubic))
                    .Join(newTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? -45 : 45), 0.35f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic))
                    .Append(newTile.transform.DOMove(originalPos, 0.09f).SetEase(Ease.InCubic))
                    .Join(newTile.transform.DORotate(newTile.transform.eulerAngles + Vector3.forward * 0.3f * (newMove.playerType != PlayerType.X ? 45 : -45), 0.05f).SetEase(Ease.OutCubic))
                    .Append(resolveTie(newTile, oldTile, OMoves));

                yield return resolveSequence.WaitForCompletion();
            }
        }
        else
        {

            // Uncontested tile: the first move is placed and any further moves raise its counter.
            if (xMoves.Count > 0)
            {
                //one or more X moves and no O moves
                executeMove(xMoves[0]);
                yield return StartCoroutine(stackMovesOnTile(xMoves));

            }
            else if (OMoves.Count > 0)
            {
                //one or more O moves and no x moves
                executeMove(OMoves[0]);
                yield return StartCoroutine(stackMovesOnTile(OMoves));
            }
        }
    }

    /// <summary>
    /// Counts up from the second move, one round per step. While a side still has moves, its label
    /// rises and it pops, larger (1.2) once it is ahead of the other side and for up to six steps
    /// past that, with deepPop once it leads by three or more. At the exact step a side runs out,
    /// it shrinks and drifts toward its rival. For 7 against 2 moves, the second side gives up at
    /// i=2, deepPop starts at i=5 and the camera shakes at i=6.
    /// </summary>
    private IEnumerator contestTile(PlayerUIElement oldTile, PlayerUIElement newTile, List<PlayerMove> xMoves, List<PlayerMove> oMoves)
    {
        int i = 1;
        while (i < xMoves.Count || i < oMoves.Count)
        {
            if (i < xMoves.Count)
            {
                oldTile.setName("x" + (i + 1));
                oldTile.Pop(i >= oMoves.Count && i < 6 + oMoves.Count ? 1.2f : 1f, i >= oMoves.Count + 3 ? deepPop : null, 0.2f);
                yield return new WaitForSeconds(0.25f);
            }
            else if (i == xMoves.Count)
            {
                oldTile.transform.DOScale(oldTile.transform.localScale * 0.8f, 0.75f);
                // Positioned relative to the rival's current x: 0.9 to its left for an X piece and
                // 0.9 to its right otherwise.
                oldTile.transform.DOLocalMoveX(newTile.transform.localPosition.x + (oldTile.GetPlayerType() == PlayerType.X ? -0.9f : 0.9f), 1.25f).SetEase(Ease.InOutSine);
                //sad pieces
                oldTile.SadEmote();
            }

            if (i < oMoves.Count)
            {
                newTile.setName("x" + (i + 1));
                newTile.Pop(i >= xMoves.Count && i < 6 + xMoves.Count ? 1.2f : 1f, i >= xMoves.Count + 3 ? deepPop : null, 0.2f);
                yield return new WaitForSeconds(0.25f);
            }
            else if (i == oMoves.Count)
            {
                newTile.transform.DOScale(newTile.transform.localScale * 0.8f, 0.75f);
                newTile.transform.DOLocalMoveX(oldTile.transform.localPosition.x + (newTile.GetPlayerType() == PlayerType.X ? -0.9f : 0.9f), 0.75f).SetEase(Ease.InOutSine);
                //sad pieces
                newTile.SadEmote();
            }

            if (i > Mathf.Min(oMoves.Count, xMoves.Count) + 3)
            {
                //super erie
                ((BoardUIElement)UIElements[0]).cameraShake();
            }
            i++;
        }
    }

    /// <summary>
    /// Waits one frame first so the callback from executeMove has created and registered the piece.
    /// After that, one more move is added every 0.35 s.
    /// </summary>
    private IEnumerator stackMovesOnTile(List<PlayerMove> moves)
    {
        PlayerMove move = moves[0];
        yield return null;
        TileUIElement xTile = UIElements[BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y)];
        int i = 1;
        while (i < moves.Count)
        {
            yield return new WaitForSeconds(0.35f);
            // At the third move the piece is destroyed and replaced with the large prefab.
            // setLargeMoveUI already re-registers the id, so the assignment below stores the same
            // element again.
            if (i == 2) //this turns it into a big board
            {
                Destroy(xTile.gameObject);
                xTile = setLargeMoveUI(moves[i]);
                UIElements[BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y)] = xTile;
                xTile.spawnIn(i > 2 ? deepPop : null);
            }
            else
            {
                // For four moves: i=1 pops the label "x2", i=2 swaps to the large piece labelled
                // "x3", and i=3 pops with deepPop and shows "x4".
                xTile.Pop(1f, i > 2 ? deepPop : null, 0.25f);
            }
            xTile.setName("x" + (i + 1));
            i++;
        }
    }

    

    /// <summary>
    /// Finishes a contest whose winner and loser are already known. The loser is knocked off, and
    /// the winner is re-registered in the cell under the label it reached, then scaled back to full
    /// size. Seven or more extra moves (moves.Count &gt; 7) add a camera shake, a one-second pause,
    /// a fart sound and a slow 1.5 s shaking grow.
    /// </summary>
    private Sequence resolveTie(TileUIElement winner, TileUIElement loser, List<PlayerMove> moves)
    {
        PlayerMove winningMove = moves[0];
        // The winning move takes the counter text the winner ended on, so the re-registered piece
        // keeps it.
        winningMove.name = winner.text.text;
        Sequence resolve = DOTween.Sequence().AppendCallback(() => {
            // fallOffBoard's sequence is created inside a callback and plays on its own, not as
            // part of this sequence. The loser flies 6 units right if X won and left otherwise.
            fallOffBoard(loser, (winningMove.playerType == PlayerType.X) ? 6 : -6);
        })
        .Append(removeTile(winningMove))
        .AppendCallback(() => {
            setMoveUI(winner, winningMove);
            winner.originalPos = winner.transform.localPosition;
            // The indexer is used instead of Add because removeTile has just cleared the id, and
            // the indexer also tolerates a leftover entry.
            UIElements[BoardUtilities.getID(winningMove.parentBoard, winningMove.coord.x, winningMove.coord.y)] = winner;

            GameObject fartCloud = Instantiate(knockoffParticle, winner.originalPos, Quaternion.identity);
            fartCloud.transform.SetParent(loser.transform);
            fartCloud.transform.localPosition = Vector3.zero;
            // Mirrored horizontally for O so the cloud faces away from the winner; the cloud is
            // parented to the loser, so it follows the falling piece.
            fartCloud.transform.localScale = new Vector3(winningMove.playerType == PlayerType.X ? 1 : -1, 1f, 1f) * 0.013f;

            if (moves.Count > 7)
            {
                ((BoardUIElement)UIElements[0]).cameraShake();
            }
        })
        .Append(winner.transform.DORotate(winner.transform.eulerAngles, 0.15f));
        if (moves.Count > 7)
        {
            resolve.AppendInterval(1f); //he sat there
            resolve.AppendCallback(() =>
            {
                fartSFX?.Play();
            })
            .Append(winner.innerElement.transform.DOScale(Vector3.one, 1.5f))
            .Join(winner.transform.DOScale(Vector3.one, 1.5f))
            .Join(winner.transform.DOShakePosition(1.5f, 0.25f, 90, 90, false));
        }
        else
        {
            resolve.Join(winner.innerElement.transform.DOScale(Vector3.one, 0.15f))
            .Join(winner.transform.DOScale(Vector3.one, 0.15f));
        }

        resolve.AppendCallback(() => {
            // Recorded after the scale tween so later pops and highlights treat full size as the
            // resting scale.
            winner.originalScale = Vector3.one;
        });

        return resolve;
    }

    /// <summary>
    /// Starts an untracked 0.9 s sideways drift and a random rotation of -90..89 degrees, then a
    /// hop of 1 unit up and a fall that ends 6 below the starting y. Both y targets are computed
    /// when the sequence is built. The tile must carry a TrailRenderer.
    /// </summary>
    private Sequence fallOffBoard(TileUIElement fallenTile, float velocity)
    {
        return DOTween.Sequence().AppendCallback(() => {
            fallenTile.transform.DOLocalMoveX(fallenTile.transform.localPosition.x + velocity, 0.9f);
            fallenTile.transform.DORotate(new Vector3(0f, 0f, Random.Range(-90, 90)), 0.9f, RotateMode.Fast);

            fallenTile.GetComponent<TrailRenderer>().enabled = true;
            tileKnockoffSFX.Play();
        })
        .Join(fallenTile.transform.DOLocalMoveY(fallenTile.transform.localPosition.y + 1f, 0.20f).SetEase(Ease.OutQuad))
        .Append(fallenTile.transform.DOLocalMoveY(fallenTile.transform.localPosition.y - 6f, 0.5f).SetEase(Ease.InQuad))
        .AppendCallback(() => {
            Destroy(fallenTile.gameObject);
        });

    }

    /// <summary>
    /// Zooms to the parent board (boardId / 10), destroys this board's element, and spawns the
    /// winner's piece in its place with deepPop. Null for the root.
    /// </summary>
    private Sequence winBoard(int boardId, PlayerType type)
    {
        if (boardId != 0)
            return DOTween.Sequence().Append(zoomCamera(boardId / 10)).AppendInterval(0.25f)
                .Append(clearUIElement(boardId)).Append(executeMove(new PlayerMove(type, "", boardId), true)).AppendInterval(0.1f);
        return null;
    }

    /// <summary>
    /// The root gets an empty sequence. Otherwise the children shake together with a sound, then
    /// the camera moves to the parent while the board shakes and shrinks to 0.8. Smoke follows,
    /// then every piece and the board fall off as the board swells to three times its original
    /// scale.
    /// </summary>
    private Sequence unwinnableBoardAnimation(int boardId)
    {
        Sequence unwinnableSequence = DOTween.Sequence();

        if (boardId == 0)
            return unwinnableSequence;

        unwinnableSequence.AppendCallback(() => {
            boardFalloffSFX.Play();
        });

        for (int i = 1; i <= 9; i++)
        {
            if (UIElements.ContainsKey((boardId * 10) + i))
                unwinnableSequence.Join(UIElements[(boardId * 10) + i].transform.DOShakePosition(0.5f, 0.25f, 90, 90, false));
        }

        unwinnableSequence.Append(zoomCamera(boardId / 10));

        // Scale targets here and below use the scale at build time, so the later 3x is relative to
        // the unshrunk size.
        unwinnableSequence.Join(UIElements[(boardId)].transform.DOShakePosition(1.25f, 0.1f, 90, 90, false));
        unwinnableSequence.Join(UIElements[(boardId)].transform.DOScale(UIElements[(boardId)].transform.localScale * 0.8f, 1.25f));
        unwinnableSequence.AppendCallback(() => {
            GameObject outerUnfortunateSmoke = Instantiate(unwinnableParticle, UIElements[(boardId)].transform.position, Quaternion.identity);
                outerUnfortunateSmoke.transform.SetParent(UIElements[(boardId)].transform.parent);
                outerUnfortunateSmoke.transform.localScale = Vector3.one * 0.013f;
        });

        for (int i = 1; i <= 9; i++)
        {
            if (UIElements.ContainsKey((boardId * 10) + i))
                unwinnableSequence.Join(UIElements[(boardId * 10) + i].fallOffBoard());
        }

        unwinnableSequence.Join(UIElements[(boardId)].fallOffBoard());
        unwinnableSequence.Join(UIElements[(boardId)].transform.DOScale(UIElements[(boardId)].transform.localScale * 3f, 0.35f).SetEase(Ease.OutQuad));

        unwinnableSequence.AppendCallback(() => {
            // The board's own id is removed in a callback because the smoke callback above still
            // looks it up while playing.
            UIElements.Remove(boardId);
        });

        unwinnableSequence.AppendInterval(2f);

        // Child ids are removed immediately while building. The tweens above already hold their
        // transforms, so the animation still plays.
        for (int i = 1; i <= 9; i++)
        {
            if (UIElements.ContainsKey((boardId * 10) + i))
                UIElements.Remove((boardId * 10) + i);
        }

        return unwinnableSequence;
    }

    //this removes a board
    private Sequence clearUIElement(int boardId)
    {
        Sequence clearUISequence = DOTween.Sequence();
        clearUISequence.AppendCallback(() => {
            Destroy(UIElements[boardId].gameObject);
            UIElements.Remove(boardId);
        });

        return clearUISequence;
    }

    /// <summary>
    /// The new board is parented to the current board and replaces the cell's id in the map right
    /// away. It stays inactive until the returned sequence starts. The depth colour is computed
    /// from an id one level deeper; the root is special-cased because 0 * 10 is still 0.
    /// </summary>
    public Sequence setInnerBoard(int currentBoardId, int x, int y)
    {

        GameObject newBoardGameObject = Instantiate(board, transform.position, transform.rotation);
        TileUIElement newBoard = newBoardGameObject.GetComponent<TileUIElement>();
        newBoard.gameObject.SetActive(false);
        TileUIElement parentBoard = UIElements[currentBoardId];
        newBoard.transform.parent = parentBoard.transform;
        newBoard.setColor(BoardUtilities.getBoardDepth(currentBoardId == 0 ? 1 : currentBoardId*10) + 1);
        UIElements.Remove(BoardUtilities.getID(currentBoardId, x, y));
        UIElements.Add(BoardUtilities.getID(currentBoardId, x, y), newBoard);

        return DOTween.Sequence()
        .AppendCallback(() =>
        {
            newBoard.gameObject.SetActive(true);
        })
        .Join(newBoard.transform.DOLocalMove(new Vector2(x - 1, y - 1) * tileOffset, 0f))
        .Join(newBoard.transform.DOScale(Vector3.one * boardSize, 0f))
        .Join(newBoard.transform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(-5, 5)), 0f, RotateMode.Fast))
        .Append(newBoard.spawnIn());
    }

    /// <summary>
    /// The piece is created only when the sequence plays, not when it is built.
    /// </summary>
    private Sequence executeMove(PlayerMove move, bool specialTile = false)
    {
        return DOTween.Sequence().AppendCallback(() =>
        {
            setMoveUI(move).spawnIn((specialTile) ? deepPop : null);
        });
    }

    /// <summary>
    /// Hands the piece currently under the move's id to its board through AddPlayerTile, then drops
    /// the id so the caller can register another element there.
    /// </summary>
    private Sequence removeTile(PlayerMove move)
    {
        return DOTween.Sequence().AppendCallback(() =>
        {
            BoardUIElement curBoard = (BoardUIElement) UIElements[move.parentBoard];
            PlayerUIElement pieceToRemove = (PlayerUIElement) UIElements[BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y)];
            curBoard.AddPlayerTile(pieceToRemove, BoardUtilities.getLocalCoord(move.coord.x, move.coord.y));
            UIElements.Remove(BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y));
        });
    }

    //Victory Animations
    public Sequence boardWinAnimation(boardUIMetrics boardMetrics)
    {
        // Depth plus one, except that the root keeps its raw depth. The pitch is 0.9 + 0.075 *
        // max(0, 3 - depth), so depth 1 plays at 1.05 and depth 3 or deeper plays at 0.9. The
        // sound plays while the sequence is being built.
        int boardDepth = BoardUtilities.getBoardDepth(boardMetrics.boardId) + 1;

        if (boardMetrics.boardId == 0) boardDepth--;

        boardWinSFX.Play(0.9f + (0.075f * Mathf.Max(0, 3 - boardDepth)));


        BoardUIElement board = (BoardUIElement)UIElements[boardMetrics.boardId];

        PlayerType toWin = boardMetrics.overallWinner();

        List<PlayerUIElement> winningTiles = new List<PlayerUIElement>();

        foreach (tileGroup group in boardMetrics.winningGroups)
        {
            // With a STAR overall winner, tiles from every winning group are highlighted.
            if (group.groupType == toWin || toWin == PlayerType.STAR)
            {
                foreach (int tile in group.tiles)
                {
                    winningTiles.Add(board.GetPlayerTile(tile));
                }
            }
        }

        //Emote Animations
        for (int i = 1; i <= 9; i++)
        {
            PlayerUIElement tileOnBoard = board.GetPlayerTile(i);

            if (tileOnBoard == null) 
            {
                continue;
            }

            Eyes tileEyes = tileOnBoard.GetEyes();
            tileEyes.SetValidLookDir(new List<Vector2>() { Eyes.CENTER });

            if (winningTiles.Contains(tileOnBoard))
            {
                tileOnBoard.VictoryEmote();
            }
            else
            {
                // Non-winning tiles on the winner's side, or any tile when STAR wins, look happy.
                // The rest pick angry when Random.Range(0, 101) is below 50, which is 50 of 101
                // values, and sad otherwise.
                PlayerTile tile = (PlayerTile) boardMetrics.board.getTileAtCoordinate(i);

                if (toWin == PlayerType.STAR || toWin == tile.playerType)
                {
                    tileOnBoard.HappyEmote();
                }
                else if (Random.Range(0, 101) < 50)
                {
                    tileOnBoard.AngryEmote();
                }
                else
                {
                    tileOnBoard.SadEmote();
                }
            }
        }

        // Fades the overlay in while all winners highlight at once, holds for one second, then
        // fades out while they unhighlight.
        Sequence victory = DOTween.Sequence()
            .Append(victoryScreen.DOFade(0.25f, 0.25f));
        foreach (PlayerUIElement winningTile in winningTiles)
        {
            if (winningTiles.Contains(winningTile))
            {
                victory.Join(winningTile.highlightTile(1.4f));
            }
        }
        victory.AppendInterval(1f)
            .Append(victoryScreen.DOFade(0f, 0.25f));
        foreach (TileUIElement winningTile in winningTiles)
        {
            victory.Join(winningTile.unhighlightTile());
        }
        return victory;
    }

    /// <summary>
    /// When the target is not inside lastBoard's subtree, the camera first zooms out to the deepest
    /// shared ancestor, then into the target. From 23 to 31 it goes out to 0 and then into 31; from
    /// 2 to 23 it goes straight in.
    /// </summary>
    public Sequence zoomCamera(int boardId)
    {
        Sequence sequence = DOTween.Sequence();

        float speed = camZoomSpeed;

        int commonBoardId = findCommonParentBoard(lastBoard, boardId);

        if(commonBoardId != lastBoard)
        {
            sequence.Join(((BoardUIElement)UIElements[commonBoardId]).cameraZoom(speed, Ease.InOutCirc)).AppendInterval(0.05f);
        }

        sequence.Append(((BoardUIElement)UIElements[boardId]).cameraZoom(speed, Ease.InOutCirc));

        lastBoard = boardId;

        return sequence;
    }

    /// <summary>
    /// First lifts the deeper id by dividing by 10 until both depths match, then lifts both
    /// together until they agree. For 23 and 31 at equal depth: 2 against 3, then 0 against 0, so 0
    /// is returned.
    /// </summary>
    private int findCommonParentBoard(int from, int to)
    {
        while (BoardUtilities.getBoardDepth(from) > BoardUtilities.getBoardDepth(to))
            from = from / 10;

        while (BoardUtilities.getBoardDepth(from) < BoardUtilities.getBoardDepth(to))
            to = to / 10;

        while (from != to)
        {
            from = from / 10;
            to = to / 10;
        }

        return from;
    }


    /// <summary>
    /// Any type other than O, X or STAR leaves the prefab null. Add throws if the id is already
    /// registered, which is why callers remove it first. The element is registered in both the map
    /// and its parent board, then placed in its cell at unit scale.
    /// </summary>
    public TileUIElement setMoveUI(PlayerMove move) {
        GameObject playerElement = null;
        switch (move.playerType)
        {
            case PlayerType.O:
                playerElement = O;
                break;
            case PlayerType.X:
                playerElement = X;
                break;
            case PlayerType.STAR:
                playerElement = star;
                break;
        }

        PlayerUIElement newElement = Instantiate(playerElement, transform.position, Quaternion.identity).GetComponent<PlayerUIElement>();
        newElement.setName(move.name);
        newElement.SetPlayerType(move);
        int id = BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y);
        UIElements.Add(id, newElement);

        //adds into the parent board
        BoardUIElement parentBoard = (BoardUIElement)UIElements[move.parentBoard];
        parentBoard.AddPlayerTile(newElement, BoardUtilities.getLocalCoord(move.coord.x, move.coord.y));

        newElement.transform.parent = parentBoard.transform;
        newElement.transform.localPosition = new Vector2(move.coord.x - 1, move.coord.y - 1) * tileOffset;
        newElement.transform.localScale = Vector3.one;
        return newElement;
    }

    /// <summary>
    /// Reuses an existing piece. It reparents the piece and registers it with the board, but does
    /// not touch the map or the piece's position, so the caller does that.
    /// </summary>
    public TileUIElement setMoveUI(TileUIElement tile, PlayerMove move) {
        BoardUIElement parentBoard = (BoardUIElement)UIElements[move.parentBoard];
        tile.transform.parent = parentBoard.transform;
        parentBoard.AddPlayerTile((PlayerUIElement)tile, BoardUtilities.getLocalCoord(move.coord.x, move.coord.y));
        return tile;
    }

    /// <summary>
    /// The large variant of setMoveUI; STAR keeps the normal star prefab. The id is replaced
    /// instead of added, so the caller must destroy the old piece itself.
    /// </summary>
    public TileUIElement setLargeMoveUI(PlayerMove move) {
        GameObject playerElement = null;
        switch (move.playerType)
        {
            case PlayerType.O:
                playerElement = LargeO;
                break;
            case PlayerType.X:
                playerElement = LargeX;
                break;
            case PlayerType.STAR:
                playerElement = star;
                break;
        }

        PlayerUIElement newElement = Instantiate(playerElement, transform.position, Quaternion.identity).GetComponent<PlayerUIElement>();
        newElement.setName(move.name);
        newElement.SetPlayerType(move);
        int id = BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y);
        UIElements.Remove(id); //doesnt delete the tile
        UIElements.Add(id, newElement);

        //adds into the parent board
        BoardUIElement parentBoard = (BoardUIElement)UIElements[move.parentBoard];
        parentBoard.AddPlayerTile(newElement, BoardUtilities.getLocalCoord(move.coord.x, move.coord.y));
        newElement.transform.parent = parentBoard.transform;

        newElement.transform.localPosition = new Vector2(move.coord.x - 1, move.coord.y - 1) * tileOffset;
        newElement.transform.localScale = Vector3.one;
        return newElement;
    }
}
