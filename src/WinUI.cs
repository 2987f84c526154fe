/*
 * Builds a victory panel and slides it in when GameManager raises winGameEvent, then clears it and
 * slides it out on restart. showWinner labels the result as a draw, one team's win, or both teams
 * winning. It then spawns an X or O tile for each player under spawnCenter, names it, raises its
 * sorting order and places it in an alternating pattern around the centre. show and hide only
 * tween this object's local Y between 0 and -500.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Linq;

public class WinUI : MonoBehaviour
{
    public TextMeshProUGUI text;

    public GameObject X;
    public GameObject O;

    public GameObject spawnCenter;
    public Vector2 spawnSize;

    public CanvasGroup VictoryScreen;

    void Start()
    {
        GameManager.instance.winGameEvent += showWinner;
        GameManager.instance.restartGameEvent += hide;

        hide();
    }

    public void showWinner(Player[] players){

        // Clears tiles left from an earlier call before spawning new ones.
        foreach(Transform child in spawnCenter.transform){
            Destroy(child.gameObject);
        }
        

        if(players.Length == 0){
            text.SetText("Draw Game");
            show();
            return;
        }

        // Starts from the first player's team and becomes NULL as soon as any player differs, so
        // mixed winners read as "Both Win".
        var team = players[0].playerType;

        foreach(var p in players){
            if(!team.Equals(p.playerType)){
                team = PlayerType.NULL;

                break;
            } 
        }
        bool winnerX = team == PlayerType.X;
    
        if(team == PlayerType.NULL){
            text.SetText("Both Win");
        }else{
            text.SetText((winnerX ? "X " : "O " ) + "Team Wins");
        }

        int count = players.Length;

        // Horizontal step per player, so more players pack closer within spawnSize.x.
        float xSpacing = spawnSize.x / count;

        float posXOrigin = spawnCenter.transform.position.x;

        for(int i = 0; i < count; i++){
            var p = players[i];

            var tile = Instantiate((p.playerType == PlayerType.X ? X : O), transform.position, transform.rotation);

            var tileUIElement = tile.GetComponent<TileUIElement>();

            tileUIElement.setName(players[i].name);   

            // Dark-mode swapping is turned off on these tiles so the colours set below stay.
            tile.GetComponentInChildren<DarkModeMaterialSwap>().enabled = false;
            tile.GetComponentInChildren<DarkModeTextSwap>().enabled = false;

            var text = tile.GetComponentsInChildren<TextMeshPro>().ToList();

            text.ForEach(s => s.sortingOrder += 1);

            // The second TextMeshPro under the tile is turned white and moved to local Y -0.5 at
            // once.
            tile.GetComponentsInChildren<TextMeshPro>()[1].color = Color.white;
            tile.GetComponentsInChildren<TextMeshPro>()[1].transform.DOLocalMoveY(-.5f, 0f);

            var sprites = tile.GetComponentsInChildren<SpriteRenderer>().ToList();

            sprites.ForEach(s => s.sortingOrder += 1);

            // X offset is xSpacing*(i+1) divided by 2 when there are more than 3 players and by 4
            // otherwise, with the sign alternating by i's parity; with 2 players and spawnSize.x
            // 400, tile 0 sits at +50 and tile 1 at -100.
            tile.transform.DOMoveX(posXOrigin + xSpacing * (1 + i) / (count > 3 ? 2 : 4) * (i % 2 == 0 ? 1 : -1), 0);
            // Y offset is a random value from 50 to spawnSize.y, halved; the sign follows
            // ((i+1)/2)%2 in integer division, so i = 0, 1, 2, 3 get +, -, -, +.
            tile.transform.DOMoveY(spawnCenter.transform.position.y + Random.Range(50, spawnSize.y) / 2 * (((1 + i) / 2) % 2 == 0 ? 1 : -1), 0);
            
            // Bigger groups get smaller tiles: 90 above 8 players, 100 above 5, otherwise 130.
            if(count > 8){
                tile.transform.DOScale(90, 0);
            }else if(count > 5){
                tile.transform.DOScale(100, 0);
            }else{
                tile.transform.DOScale(130, 0);
            }

            // Parenting under spawnCenter lets the next showWinner or hide find and destroy the
            // tile.
            tile.transform.parent = spawnCenter.transform;
        }
        


        

        show();
        
    }

    void show(){
        transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutQuad);
    }

    void hide(){
        foreach(Transform child in spawnCenter.transform){
            Destroy(child.gameObject);
        }
        text.SetText("");

        transform.DOLocalMoveY(-500, .25f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Draws the spawn area in the editor as a red box.
    /// </summary>
    void OnDrawGizmosSelected(){
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(spawnCenter.transform.position, spawnSize);
    }
}
