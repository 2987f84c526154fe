/*
 * Keeps one icon per player name, split between an X container and an O container, and changes how
 * the icons look as game events fire. Start creates the name-to-icon dictionary and subscribes the
 * handlers to GameManager and PlayerManager events. addPlayer builds an icon with a moves-left
 * child and a remove button, picks a free slot for the player's team and places the icon with
 * getPosition. The other handlers walk the dictionary to highlight, reset, clear move counts or
 * destroy icons. Both containers always switch their animated state together.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerStatusUI : MonoBehaviour
{
    //Make variables for the UI
    public GameObject XPrefab;
    public GameObject OPrefab;
    public GameObject memePrefab;

    public GameObject movesLeftPrefab;
    public GameObject removeButtonPrefab;

    public AnimatedObject XContainer;
    public AnimatedObject OContainer;

    public Vector2 containerSize;

    public GameObject playerPlaceholder;
    public List<GameObject> playerPositions;

    /// <summary>
    /// Keyed by player name, so a name has at most one icon; each entry keeps the slot index that
    /// addPlayer checks when it picks free slots.
    /// </summary>
    public Dictionary<string, IconMeta> idToUIElement;
    /// <summary>
    /// One placed icon: its team slot, its team and its object.
    /// </summary>
    public class IconMeta
    {
        public int index;
        public PlayerType playerType;
        public GameObject gameObject;
        public GameObject movesLeft;

        public IconMeta(int index, PlayerType playerType, GameObject gameObject)
        {
            this.index = index;
            this.playerType = playerType;
            this.gameObject = gameObject;
        }
    }
    /// <summary>
    /// Slots are numbered from 0 to this value minus one, separately for each team.
    /// </summary>
    static int MAX_SLOTS_PER_TEAM = GameManager.MAX_PLAYERS - 1;

    /// <summary>
    /// Relies on the remove button sitting at child index 3, which depends on how many children the
    /// prefab has before addPlayer appends the moves-left and remove objects.
    /// </summary>
    void setRemoveVisibility(bool visible)
    {
        foreach (var element in idToUIElement)
        {
            element.Value.gameObject.transform.GetChild(3).gameObject.SetActive(visible);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        idToUIElement = new Dictionary<string, IconMeta>();
        // When the lobby is ready, the containers return to their initial state, move counts are
        // cleared and remove buttons are shown.
        GameManager.instance.lobbyReadyEvent += slideOnScreen;
        GameManager.instance.lobbyReadyEvent += HidePlayerMovesLeft;
        GameManager.instance.lobbyReadyEvent += () => { setRemoveVisibility(true); };

        // The event argument is ignored; waiting for moves only brings the containers back.
        GameManager.instance.waitingForMovesEvent += (x) =>
        {
            slideOnScreen();
        };
        // Once waiting ends, every icon is raised to the 0.8 highlight and its move count is
        // cleared.
        GameManager.instance.doneWaitingEvent += (x) =>
        {
            slideOffScreen();
            playerWaitingUI();
            HidePlayerMovesLeft();
        };
        // Remove buttons stay hidden for the rest of a started game.
        GameManager.instance.newGameStartedEvent += (x, y) =>
        {
            setRemoveVisibility(false);
        };
        // A restart also unhighlights every icon back to the scale its last Pop recorded.
        GameManager.instance.restartGameEvent += slideOnScreen;
        GameManager.instance.restartGameEvent += HidePlayerMovesLeft;
        GameManager.instance.restartGameEvent += resetPlayersUI;
        GameManager.instance.displayPlayersEvent += playerWaitingUI;
        GameManager.instance.moveSubmittedEvent += updatePlayersReadyUI;
        // These PlayerManager events are static, so they are reached through the type rather than
        // through an instance.
        PlayerManager.updatePlayersEvent += addPlayer;
        PlayerManager.clearPlayersEvent += clearPlayers;
        PlayerManager.updatePlayerMovesLeftEvent += UpdatePlayerMovesLeft;
    }

    void addPlayer(Player p)
    {
        // Re-adding a name destroys the old icon and drops its entry first, so its slot counts as
        // free in the search below.
        if (idToUIElement.ContainsKey(p.name))
        {
            Destroy(idToUIElement[p.name].gameObject);
            idToUIElement.Remove(p.name);
        }

        bool isX = p.playerType == PlayerType.X;
        GameObject UIElement = Instantiate(isX ? XPrefab : OPrefab);


        // Parented to the icon, so HidePlayerMovesLeft and UpdatePlayerMovesLeft can find it with
        // GetComponentInChildren.
        var movesLeft = Instantiate(movesLeftPrefab, UIElement.transform);

        //Add remove button.
        var removeButton = Instantiate(removeButtonPrefab, UIElement.transform);
        // While hovered, the icon turns sad, its eyes are held to the center and it shrinks to
        // scale 28; on exit it goes back to the rest scale of 35 set below.
        removeButton.GetComponent<OnHoverCallback>().OnEnter += () =>
        {
            UIElement.GetComponent<PlayerUIElement>().SadEmote();
            var eyes = UIElement.GetComponent<PlayerUIElement>().GetEyes();
            var list = new List<Vector2>();
            list.Add(Eyes.CENTER);
            eyes.SetValidLookDir(list);
            UIElement.transform.DOScale(28, 0.1f);
        };
        removeButton.GetComponent<OnHoverCallback>().OnExit += () =>
        {
            UIElement.GetComponent<PlayerUIElement>().NeutralEmote();
            UIElement.transform.DOScale(35, 0.25f);
            UIElement.GetComponent<PlayerUIElement>().GetEyes().SetValidLookDirAll();
        };
        // The dictionary entry is removed at once, not when the 0.5 second shrink-and-spin ends,
        // so the slot is free right away. Removing the last icon fires clearPlayersEvent, which
        // also runs clearPlayers here.
        removeButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            GameManager.instance.RemovePlayer(p.name);

            DOTween.Sequence().Append(UIElement.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo))
            .Join(UIElement.transform.DORotate(new Vector3(0, 0, 180), 0.5f, RotateMode.FastBeyond360))
            .AppendCallback(() =>
            {
                Destroy(UIElement);
            });
            idToUIElement.Remove(p.name);
            if(idToUIElement.Count == 0)
            {
                PlayerManager.clearPlayersEvent.Invoke();
            }
            // The button goes away at once, so it cannot be clicked again while the icon animates
            // out.
            Destroy(removeButton);
        });

        // Two candidate lists: indices holds every free slot of this team, and
        // map2IndicesAvailable holds free slots that are also not two away from a taken one. With
        // six slots and slot 1 taken, indices is {0,2,3,4,5} and map2IndicesAvailable is
        // {0,2,4,5}.
        var vals = idToUIElement.Values.Where((item) => item.playerType == p.playerType);
        var indices = new List<int>();
        var map2IndicesAvailable = new List<int>();
        for(int i = 0; i < MAX_SLOTS_PER_TEAM; i++)
        {
            indices.Add(i);
            map2IndicesAvailable.Add(i);
        }
        foreach(var val in vals)
        {
            indices.Remove(val.index);
            map2IndicesAvailable.Remove(val.index);

            map2IndicesAvailable.Remove(val.index + 2);
            map2IndicesAvailable.Remove(val.index - 2);

        }
        // Spread-out slots are preferred; when none is left, any free slot is used.
        var indicesToChoose = map2IndicesAvailable.Count == 0 ? indices : map2IndicesAvailable;
        // Each candidate is equally likely; with one candidate, index 0 is always used.
        var index = indicesToChoose[UnityEngine.Random.Range(0, indicesToChoose.Count)];
        // Setting the parent keeps the world position, so the local position is zeroed before the
        // slot offset is added in world space. The z value of -111 is then set in local space.
        UIElement.transform.parent = (isX ? XContainer : OContainer).transform;
        UIElement.transform.localPosition = Vector2.zero;
        UIElement.transform.position += getPosition(index, isX);
        UIElement.transform.localPosition += Vector3.forward * -111;

        // Fixed local spot for the moves-left badge inside the icon.
        movesLeft.gameObject.transform.localPosition = new Vector3(0.28f, 0.25f, -5);

        UIElement.GetComponent<TileUIElement>().setName(p.name);
        // 35 is the rest scale that the hover-exit tween returns to.
        UIElement.transform.localScale = Vector3.one * 35;
        // Pop records the inner element's scale as originalScale, which resetPlayersUI later
        // returns to.
        UIElement.GetComponent<TileUIElement>().Pop(1);

        idToUIElement[p.name] = new IconMeta(index, p.playerType, UIElement);
    }
    /// <summary>
    /// The player must already have an icon, because the dictionary indexer throws for an unknown
    /// name. A one-move turn shows no count; otherwise the completed moves are shown against the
    /// total.
    /// </summary>
    void UpdatePlayerMovesLeft(Player player, int movesCompleted, int totalMoves)
    {
        var movesLeftObj = idToUIElement[player.name].gameObject.GetComponentInChildren<MovesLeftScript>();
        if(totalMoves == 1)
        {
            movesLeftObj.ClearText();
        }
        else
        {
            movesLeftObj.SetText(movesCompleted, totalMoves);
        }
    }
    public void HidePlayerMovesLeft()
    {
        foreach(var element in idToUIElement.Keys)
        {
            idToUIElement[element].gameObject.GetComponentInChildren<MovesLeftScript>().ClearText();
        }
    }

    /// <summary>
    /// Each index moves down half a row step, odd indices shift one container width sideways, and
    /// (index+3)%5 adds a small stagger; X mirrors O on x. The row step divides by
    /// MAX_SLOTS_PER_TEAM/2 in integer math. With height 10, width 4, six slots and index 3 on O: y
    /// = 5.25 - 3.5*1.5 = 0, and x = -1.8 + 4*(1+0.05) = 2.4. For X, x = -2.4.
    /// </summary>
    Vector3 getPosition(int index, bool isX)
    {
        return new Vector3(0, 0, 0) + Vector3.up * containerSize.y * 0.525f + Vector3.down * ((containerSize.y * 1.05f / (MAX_SLOTS_PER_TEAM / 2)) * (index * 0.5f)) + Vector3.left * containerSize.x * 0.45f * (isX ? -1 : 1) + Vector3.right * containerSize.x * (index % 2 + 0.05f*((index + 3) % 5)) * (isX ? -1 : 1);
    }

    /// <summary>
    /// Destroys every icon and every object in playerPositions, then empties both lists, so the
    /// next addPlayer sees every slot free.
    /// </summary>
    void clearPlayers()
    {
        foreach(var key in idToUIElement.Keys)
        {
            Destroy(idToUIElement[key].gameObject);
        }
        foreach(var player in playerPositions)
        {
            Destroy(player);
        }
        playerPositions.Clear();
        idToUIElement.Clear();
    }

    /// <summary>
    /// Names without an icon are ignored.
    /// </summary>
    void updatePlayersReadyUI(string playerName)
    {
        if (idToUIElement.ContainsKey(playerName))
        {
            // 1.4 is larger than the 0.8 used by playerWaitingUI, so players who have submitted
            // show bigger.
            idToUIElement[playerName]?.gameObject.GetComponent<TileUIElement>().highlightTile(1.4f);
        }
    }

    void resetPlayersUI()
    {
        foreach (var key in idToUIElement.Keys)
        {
            idToUIElement[key].gameObject.GetComponent<TileUIElement>().unhighlightTile();
        }
    }
    void playerWaitingUI()
    {
        foreach (var key in idToUIElement.Keys)
        {
            idToUIElement[key].gameObject.GetComponent<TileUIElement>().highlightTile(0.8f);
        }
    }

    /// <summary>
    /// Puts both containers in their initial animated state; slideOffScreen switches both to their
    /// final state.
    /// </summary>
    void slideOnScreen()
    {
        XContainer.SwitchToIntialState();
        OContainer.SwitchToIntialState();
    }

    void slideOffScreen()
    {
        XContainer.SwitchToFinalState();
        OContainer.SwitchToFinalState();
    }

    /// <summary>
    /// In the editor, outlines the containerSize box around each container, which is the area
    /// getPosition spreads slots over.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(XContainer.transform.position, containerSize);
        Gizmos.DrawWireCube(OContainer.transform.position, containerSize);
    }
}
