/*
 * Drives one 3x3 board. It frames the shared main camera on the whole board or on one of its nine
 * tiles, maps tile numbers 1 to 9 to grid offsets, records which PlayerUIElement sits on each
 * tile, and plays a fall-and-destroy animation. Camera sizes come from a ratio fixed by the first
 * board to wake, so every board is framed in proportion to its world scale.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class BoardUIElement : TileUIElement {

    private static Camera mainCam;

    /// <summary>
    /// Tile numbers run left to right, bottom row first: 1 is (-1,-1), 5 is the centre and 9 is
    /// (1,1). Any other key makes the lookups below throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<int, Vector2> winsToCamPositions;
    public static Dictionary<int, Vector2> camPosMap {
        get {
            if (winsToCamPositions == null) {
                winsToCamPositions = new Dictionary<int, Vector2> ();
                winsToCamPositions.Add (1, new Vector2 (-1, -1));
                winsToCamPositions.Add (2, new Vector2 (0, -1));
                winsToCamPositions.Add (3, new Vector2 (1, -1));

                winsToCamPositions.Add (4, new Vector2 (-1, 0));
                winsToCamPositions.Add (5, new Vector2 (0, 0));
                winsToCamPositions.Add (6, new Vector2 (1, 0));

                winsToCamPositions.Add (7, new Vector2 (-1, 1));
                winsToCamPositions.Add (8, new Vector2 (0, 1));
                winsToCamPositions.Add (9, new Vector2 (1, 1));
            }
            return winsToCamPositions;
        }
    }


    /// <summary>
    /// Static, and set only by the first board whose Awake finds mainCam null. For example, a
    /// camera size of 5 over a board scale of 5 gives 1, so a board of scale 0.5 is later framed at
    /// size 0.5.
    /// </summary>
    private static float camToSizeRatio = 1;
    private void Awake () {
        if (mainCam == null) {
            mainCam = Camera.main;
            camToSizeRatio = mainCam.orthographicSize / transform.lossyScale.x;
        }
    }

    private void Start () {
        playerElements = new PlayerUIElement [9];
    }

    public Sequence cameraZoom (float time, Ease ease = Ease.Linear) {
        Sequence zoomSeq = DOTween.Sequence ();
        zoomSeq.Join ( mainCam.DOOrthoSize (camToSizeRatio * transform.lossyScale.x, time).SetEase (ease) );
        zoomSeq.Join (mainCam.transform.DOMoveX (transform.position.x, time).SetEase (ease) );
        zoomSeq.Join (mainCam.transform.DOMoveY (transform.position.y, time).SetEase (ease));
        return zoomSeq;
    }

    public void cameraShake () {
        mainCam.DOShakePosition (0.25f, 3, 100);
    }

    public Sequence cameraFocusOnTile (float time, int index) {
        Vector2 pos = getLocalTileOffset (index);

        Sequence zoomSeq = DOTween.Sequence ();
        // Moves to the tile's world position while shrinking to 80% of the size cameraZoom would
        // use, so a size of 1 becomes 0.8.
        zoomSeq.Append (mainCam.transform.DOMoveX (pos.x, time)).Join ( mainCam.transform.DOMoveY (pos.y, time)).Join( mainCam.DOOrthoSize (camToSizeRatio * transform.lossyScale.x - (camToSizeRatio * transform.lossyScale.x) * 0.2f, time) );
        return zoomSeq;
    }

    public Vector2 getLocalTileOffset (int index) {

        if (index > 9) {
            print (index);
        }

        // Adds the board's world position to the grid offset scaled by board size. A board at
        // (2,3) with scale 0.5 gives (2.5,2.5) for tile 3.
        return (Vector2) transform.position + camPosMap [index] * transform.lossyScale.x;
    }

    public Vector2 getTileOffset (int index) {
        return camPosMap [index];
    }

    /// <summary>
    /// Indexed by tile number minus one. The array is only created in Start, so the tile methods
    /// need Start to have run.
    /// </summary>
    PlayerUIElement [] playerElements;
    public void AddPlayerTile (PlayerUIElement player, int tilePos) {
        playerElements [tilePos - 1] = player;
    }
    public void RemovePlayerTile (int tilePos) {
        AddPlayerTile (null, tilePos);

    }
    public PlayerUIElement GetPlayerTile (int tilePos) {
        return playerElements [tilePos - 1];
    }
    public List<PlayerUIElement> GetAllPlayers () {
        List<PlayerUIElement> players = playerElements.Where(x => x != null).ToList();
        return players;

    }

    public override Sequence fallOffBoard()
    {
        Sequence fallOffSeq = DOTween.Sequence();
        // The callback sits at time 0, so the joined 0.1s hop starts with it. The drop target is
        // read when the sequence is built, so the board ends 10 below where it began and is
        // destroyed after about 0.6s.
        fallOffSeq.AppendCallback(() => {         
            // Int Random.Range excludes its max, so the drift is 5 or 6 units and the tilt is -45
            // to 44 degrees. These two tweens run on their own, outside the sequence.
            transform.DOLocalMoveX(transform.localPosition.x + Random.Range(5, 7), 0.6f).SetEase(Ease.Linear);
            transform.DORotate(new Vector3(0,0,Random.Range(-45, 45)), 0.6f).SetEase(Ease.Linear);
        }).Join(transform.DOLocalMoveY(transform.localPosition.y + 1, 0.1f).SetEase(Ease.OutQuad)).Append(transform.DOLocalMoveY(transform.localPosition.y - 10, 0.5f).SetEase(Ease.InQuad)).AppendCallback(() =>
        {
            Destroy(this.gameObject);
        });

        return fallOffSeq;
    }
}
