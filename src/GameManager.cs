using System;
using UnityEngine;
using WebSocketSharp;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections;
using System.Linq;
using Json.Net;
using StateMachineSystem;

/*
GameManager.cs - The main singleton class for the game. This handles the logic of the game, such as win-determination, player movement tracking,
as well as managing the states that the game can be in.

The class is built around a state machine. The game roughly has the following states:
    idleGame - This state lets you look at the menu and whatnot 
    waitingForMoves - the state that occurs when players just send commands to the board
    executeRound - this state executes the commands that the players sent (this also takes care of the animations)
    gameOver - A state that occurs when the game is over
*/

[RequireComponent(typeof(GameModeManager))]
public class GameManager : MonoBehaviour
{

    public static GameManager instance = null;

    public string currentGameMode = "Classic_Mode";

    [Header("game settings")]

    public float turnWaitTime = 30;
    public float timeBeforeAnimation = 2f;
    public int gamesBestOf = 1;
    public bool setBoardAtCenter = false;
    public bool setBoardsAtDiagonals = false;
    public int numOfRandomBoards = 0;
    public bool streamerMode = false;
    public bool darkMode = false;
    public bool canSeeTeammateMoves = true;
    public bool canSwapTeams = true;
    public int baseMovesPerPlayer = 1;

    public int roomID;

    protected int currentGameNum;

    private GameModeManager gmm;

    protected BoardManager currentBoard;

    private PlayerManager players;

    protected Dictionary<string, Queue<PlayerMove>> queuedMoves;

    private Dictionary<string, int> movesPerPlayer;

    // ---------------------------------------- win condition tracking ---------------------------------

    protected int xWins;
    protected int oWins;

    // ---------------------------------------------event declaration -------------------------------------------------------

    public Action<float> waitingForMovesEvent;
    public Action<float> doneWaitingEvent;
    public Action<Player[]> winGameEvent;

    public Action creditsScreenEvent;
    public Action titleScreenEvent;
    public Action toLobbyEvent;
    public Action lobbyReadyEvent;
    public Action<bool> lobbyStatusEvent;
    public Action displayPlayersEvent;


    public Action<float, string> newGameStartedEvent;
    public Action<float, string> nextGameStartedEvent;
    public Action gameFinishedEvent;

    // xwins, owins, transition time
    public Action<int, int, float> updateScoreEvent;

    public Action restartGameEvent;
    public Action setStreamerModeEvent;
    public Action setDarkModeEvent;

    public Action<string> moveSubmittedEvent;


    public Action turnStartedEvent;

    public Action UnplannedDisconnectEvent;
    // -----------------------------------------------state machine declaration ---------------------------------------------
    private StateMachine sm;

    // the current room that this gamemanager is working with
    private XOServRoom room;


    // an action queue to ensure we are always running the functions in the update thread
    ConcurrentQueue<NetworkedAction> actionQueue;

    private string UnplannedDisconnectTrigger = "UNPLANNED_DISCONNECT_TRIGGER";

    private Action<string> newPlayerJoined;

    protected Action<string> playerSentMove;

    public static TriggerManager triggerSystem;


    [Space] // state transition triggers
    public string toCreditsScreenTrigger;
    public string toTitleScreenTrigger;
    public string gameStartTrigger;
    public string toLobbyTrigger;
    public string restartGameTrigger;
    public string endGameEarlyTrigger;

    // ---------------------------------------------state machine declaration end -------------------------------------------------------

    private float t;

    private void Awake()
    {
        instance = this;
        triggerSystem = new TriggerManager();
        players = new PlayerManager();
        gmm = GetComponent<GameModeManager>();


        // Done in Awake so currentBoard exists before Start runs.
        setGameMode(currentGameMode);
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        actionQueue = new ConcurrentQueue<NetworkedAction>();

        //establish the state machine
        sm = gameObject.AddComponent<StateMachine>();


        var creditsScreenState = new State(creditScreen);
        var titleScreenState = new BranchingState(() => { return startMenu(); });

        var intializingGame = new BranchingState(() => { return initGame();});
        var lobbyState = new BranchingState(() => { return enterLobby();});

        // takes care of any delay between transition from lobby to actually starting creating a game (usually slide up animation)
        var preGameState = new PassthroughState(() => { return clearLobbyUI(); });

        //Update state corresponds to reading any user input and relaying the info to the multiplayer. It also replays the board state to the users.
        var waitingForMoves = new BranchingState(() => { return promptRound(); });
        // Here is where we actually execute the moves from the user. If it's a multiplayer match we receive a JSON wherein we execute 
        // certain moves based on position in the JSON.
        var executeGameRoundState = new PassthroughState(() => { return executeRound(); });

        // a branching state just to determine if the game needs to actually play another game
        var executeGameRoundBranchState = new BranchingState(() => { return StateMachine.EMPTY_STATE(); });

        // Takes care of any cleanup between game logic and current state (review ui, animations to switch to game over state). It also steps in sometimes when 
        // being a game over state is debatable.
        var gameOverState = new State(() => { return gameOver(); });

        var nextRoundState = new PassthroughState(() => { return startNextRound(); });

        var restartState = new PassthroughState(() => { return restartGame(); });

        var errorConnectState = new PassthroughState(() => { return disconnectError(); });
        // ---------------------------===================---------- define all the edges of the system ------------========================------------------------

        // Idle
        creditsScreenState.SetNextState(()=> { return triggerSystem.GetTriggerOn(toTitleScreenTrigger); }, titleScreenState);
        titleScreenState.AddBranch(() => { return triggerSystem.GetTriggerOn(toLobbyTrigger); }, intializingGame);
        titleScreenState.AddBranch(() => { return triggerSystem.GetTriggerOn(toCreditsScreenTrigger); }, creditsScreenState);
        // Lobby
        intializingGame.AddBranch(()=> { return triggerSystem.GetTriggerOn(toTitleScreenTrigger); }, titleScreenState);
        intializingGame.AddBranch(() => { return isGameReady(); }, lobbyState);

        // if the game is going to start, play a transition and then prompt people for moves
        lobbyState.AddBranch(() => { return arePlayersReady(); }, preGameState);
        lobbyState.AddBranch(() => { return triggerSystem.GetTriggerOn(toTitleScreenTrigger); }, titleScreenState);
        preGameState.SetNextState(waitingForMoves);

        // waiting for move edges
        waitingForMoves.AddBranch(() => { return PromptIsFinished(); }, executeGameRoundState);
        // Ending early while waiting skips scoring and goes straight to restartState, then back to
        // the lobby.
        waitingForMoves.AddBranch(() => { return triggerSystem.GetTriggerOn(endGameEarlyTrigger); }, restartState);

        // execute round edges
        executeGameRoundState.SetNextState(executeGameRoundBranchState);

        // game over branch edges
        executeGameRoundBranchState.AddBranch(() => { return isCurrentGameOver() && isTotalWinner(); }, gameOverState);
        executeGameRoundBranchState.AddBranch(() => { return isCurrentGameOver() && !isTotalWinner(); }, nextRoundState);
        executeGameRoundBranchState.AddBranch(() => { return !isCurrentGameOver(); }, waitingForMoves);

        // cheer screen edges
        nextRoundState.SetNextState(waitingForMoves);

        // total match over edges
        gameOverState.SetNextState(
            ()=> { return Input.GetKey(KeyCode.Return) || triggerSystem.GetTriggerOn(restartGameTrigger); },
            restartState
        );

        // restart round edges
        restartState.SetNextState(lobbyState);

        // disconnect edges
        errorConnectState.SetNextState(titleScreenState);
        // Checked from every state, so a disconnect interrupts any screen and returns to the title
        // through errorConnectState.
        sm.AddOverrideState(() =>
        {
            return triggerSystem.GetTriggerOn(UnplannedDisconnectTrigger);
        }, errorConnectState);

        sm.StartStateMachine(titleScreenState);

        InitXO();
    }

    /// <summary>
    /// Drops all subscribers so nothing is called or kept alive through these events after
    /// disabling.
    /// </summary>
    private void OnDisable()
    {
        waitingForMovesEvent = null;
        doneWaitingEvent = null;
        winGameEvent = null;
        creditsScreenEvent = null;
        titleScreenEvent = null;
        toLobbyEvent = null;
        lobbyReadyEvent = null;
        lobbyStatusEvent = null;
        displayPlayersEvent = null;

        newGameStartedEvent = null;
        nextGameStartedEvent = null;
        gameFinishedEvent = null;
        updateScoreEvent = null;
        restartGameEvent = null;
        moveSubmittedEvent = null;
        turnStartedEvent = null;
        UnplannedDisconnectEvent = null;
    }

    void Update() {

        // Drains everything queued since the last frame, so network callbacks run on the main
        // thread in arrival order.
        while(actionQueue.TryDequeue(out NetworkedAction networked)) {
            networked.performAction();
        }
    }

    private void OnApplicationQuit()
    {
        Quit();
    }

    public void Quit()
    {
        
        // check if the game had already been closed/never been opened, then the server disconnect action will not be invoked
        if(room != null) {
            // Clearing roomID makes isGameReady false again.
            SendGameEndedMessageToRoom(true);
            room.Destroy();

            room = null;
            roomID = 0;
        }

        Application.Quit();
    }

    public void RemovePlayer(string name)
    {
        if (room != null)
        {
            room.RemovePlayer(name);
            players.removePlayer(name);
            PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);
        }
    }

    public void setGameMode(string modeName)
    {
        // The previous board is reset before the new mode's board replaces it.
        if (currentBoard != null)
        {
            currentBoard.resetGame();
        }
        currentGameMode = modeName;
        currentBoard = gmm.setGameType(modeName);
    }

    public void setCanSeeTeammateMoves(bool value)
    {
        canSeeTeammateMoves = value;
        SendSettings();

    }

    public void setCanSwapTeams(bool value)
    {
        canSwapTeams = value;
        SendSettings();

    }

    public void setStreamerMode(bool value)
    {
        streamerMode = value;

        if(setStreamerModeEvent != null)  setStreamerModeEvent();
    }

    public void setDarkMode(bool value)
    {
        darkMode = value;

        if (setDarkModeEvent != null) setDarkModeEvent();
    }

    private void SendSettings()
    {
        // with no room there is nobody to send to: the settings reach each player in NEW_PLAYER
        if (room != null) room.SendMessage(
            "{" +
                "\"type\":\"SET_SETTINGS\", " + 
                GetGameSettingsJsonString() +
            "}"
            );
    }



    public string getGameMode()
    {
        return currentGameMode;
    }

    public List<string> getGameModes()
    {
        return gmm.getGameTypes();
    }

    public int getGameDepth()
    {
        return currentBoard.maxRecursionLevel;
    }

    public void setGameDepth(int i)
    {
        currentBoard.maxRecursionLevel = i;
    }

    public float getBestOf()
    {
        return gamesBestOf;
    }

    public void setBestOf(int i)
    {
        gamesBestOf = i;
    }

    public float getTurnTime()
    {
        return turnWaitTime;
    }

    public void setTurnCount(int i)
    {
        turnWaitTime = i;
    }

    public void setBaseMovesPerPlayer(int i)
    {
        baseMovesPerPlayer = i;
        PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);
    }

    public static int MAX_PLAYERS = 12;

    public float getMaxPlayers()
    {
        return MAX_PLAYERS;
    }

    public void setMaxPlayers(int i)
    {
        throw new Exception("Yeah, we need to remove this");
    }


    public int getNumOfInitialBoards()
    {
        return numOfRandomBoards;
    }

    public void setNumOfInitialBoards(int i)
    {
        numOfRandomBoards = i;
    }

    public bool getCenterBoardAtStart()
    {
        return setBoardAtCenter;
    }

    public void setCenterBoardAtStart(bool on)
    {
        setBoardAtCenter = on;
    }

    public bool getDiagonalBoardAtStart()
    {
        return setBoardsAtDiagonals;
    }

    public void setDiagonalBoardAtStart(bool on)
    {
        setBoardsAtDiagonals = on;
    }

    public void setExtraBoards()
    {   
        currentBoard.resetGame();  
        List<int> extraBoardIds = new List<int>();

        int numberOfExtraBoards = numOfRandomBoards;
        // Board 5 is placed whenever either option is on, and each fixed board uses up one of
        // numOfRandomBoards. Example: 4 with diagonals gives 5, then 1 and 9 or 3 and 7, then one
        // random board. If the fixed boards exceed the count, no random boards are added.
        if (setBoardAtCenter || setBoardsAtDiagonals)
        {
            extraBoardIds.Add(5);
            numberOfExtraBoards--;
        }

        if(setBoardsAtDiagonals)
        {
            // Range(0, 101) yields 0 to 100, so the 1 and 9 pair is chosen for 50 of the 101
            // values.
            if(UnityEngine.Random.Range(0, 101) > 50)
            {
                extraBoardIds.Add(1);
                extraBoardIds.Add(9);
            }
            else
            {
                extraBoardIds.Add(3);
                extraBoardIds.Add(7);
            }
            numberOfExtraBoards -= 2;
        }

        // only pick random boards when there are any left to place
        if(numberOfExtraBoards > 0)
        {
            // Boards already chosen are excluded, so ids stay unique within 1 to 9.
            extraBoardIds.AddRange(Enumerable.Range(1, 9)
            .Where(x => !extraBoardIds.Contains(x))
            .OrderBy(x => UnityEngine.Random.value).Take(numberOfExtraBoards).ToList());
        }

        currentBoard.setExtraBoards(extraBoardIds);

        // the board was reset, so its record begins anew
        GameRecorder.ClearRecorder();

        // add our initial boards
        List<PlayerMove> firstTurn = new List<PlayerMove>();
        // Each initial board is recorded as one O and one X move with an empty player name.
        foreach (int x in extraBoardIds)
        {
            firstTurn.Add(new PlayerMove(PlayerType.O, "", x));
            firstTurn.Add(new PlayerMove(PlayerType.X, "", x));
        }

        GameRecorder.addTurn(firstTurn);
    }

    public int getCurrentGame()
    {
        // Reported 1-based: with no games finished this reads 1.
        return currentGameNum + 1;
    }

    // ------------------------------------------- state machine systems stuff ---------------------------------------------


    //============================== THIS IS STATE 1 ===========================
    private IEnumerator creditScreen()
    {
        if (creditsScreenEvent != null) creditsScreenEvent();
        // all we're doing is displaying stuff on the screen
        yield return null;
    }

    //=============================== THIS IS STATE 2 ================================
    private IEnumerator startMenu()
    {
        newPlayerJoined = null;

        if (titleScreenEvent != null) titleScreenEvent();

        players.clearPlayers();

        GameRecorder.ClearRecorder();

        // Leaving to the title tears down the room, so a new one with a new roomID is made when
        // the lobby is entered again.
        if (room != null)
        {
            SendGameEndedMessageToRoom(true);
            room.Destroy();

            room = null;
            roomID = 0;
        }

        yield return null;
    }


    //===============================================================  STATE 3 =================================================

    private IEnumerator initGame()
    {

        if (toLobbyEvent != null) toLobbyEvent();

        setExtraBoards();

        InitXO();      

        yield return null;
    }

    /// <summary>
    /// A room is created only when none exists, so calls from Start and initGame never open a
    /// second one.
    /// </summary>
    private void InitXO()
    {
        if (room == null)
        {
            room = new XOServRoom(
                "tictactoe",
                2,
                MAX_PLAYERS + 1, // plus one because we want to have one more persons who can watch
                SetRoomID,
                OnNewMessage,
                OnNewJoinRelay,
                OnUnplannedDisconnect
            );
        }
    }


    // ==================================================== this is also state 3 (essentially it's for when we have an error connecting)

    IEnumerator disconnectError()
    {
        if(UnplannedDisconnectEvent != null) UnplannedDisconnectEvent();
        yield return null;
    }

    // ==================================================================== STATE 4 ==============================================
    private IEnumerator enterLobby()
    {
        print("enter lobby event started");
        // invoke an event telling subscribers that we're doing the waiting for players now.

        if (lobbyReadyEvent != null) lobbyReadyEvent();

        room.SendMessage(
            "{\"type\":\"ENTER_LOBBY\"}"
            );

        PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);


        newPlayerJoined = (name) =>
        {
            // A repeated name is not added twice but still receives its NEW_PLAYER message.
            if (!players.containsPlayer(name))
            {
                players.addPlayer(name);

                if (lobbyStatusEvent != null) lobbyStatusEvent(players.numberOfPlayers() >= 1);
            }
            // Send out the roomID & other initial board states if the game is in progress or restarting.
            SendNewPlayerToRoom(players.getPlayer(name), false);

            PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);
        };

        playerSentMove = (string name) =>
        {
            Player sentPlayer;
            PlayerMessage msg;
            if (!TryReadPlayerMessage(name, out sentPlayer, out msg))
            {
                return;
            }
            if (msg.type == "SWAP_TEAM")
            {
                PlayerType desiredType = (sentPlayer.playerType == PlayerType.X) ? PlayerType.O : PlayerType.X;
                // check that swapping is allowed and there is room on the team
                bool canSwap = canSwapTeams && players.getPlayers().Where(_p => _p.playerType == desiredType).Count() < MAX_PLAYERS - 1;
                if (canSwap)
                {
                    players.swapPlayerTeam(sentPlayer.name, desiredType);
                }
                // The acknowledgement goes out whether or not the swap happened; the name is
                // serialized so quotes in it stay valid JSON.
                room.SendMessage("{" +
                    "\"type\":\"SWAP_TEAM_ACK\", " +
                    $"\"name\":{JsonNet.Serialize(sentPlayer.name)}, " +
                    "\"success\": " + (canSwap ? "true" : "false") +
                    "}"
                );
            }

            PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);
        };

        yield return new WaitForSeconds(1);

        if (lobbyStatusEvent != null) lobbyStatusEvent(players.numberOfPlayers() >= 1);

        yield return null;
    }

    // the state we go into to clear the UI and close the room before we actually start the game
    private IEnumerator clearLobbyUI()
    {
        playerSentMove = (name) =>
        {
                // no-op (start)
        };

        // send a game start message if this is someone later and we're already in the roundPrompt
        newPlayerJoined = (name) =>
        {
            // After the game starts only known names get the state; unknown names are ignored, so
            // nobody joins mid-match.
            if (players.containsPlayer(name))
            {
                SendNewPlayerToRoom(players.getPlayer(name), true);
            }
        };

        room.CloseRoom();

        // Series tallies and the game count reset here, once per match, not per game.
        xWins = 0;
        oWins = 0;

        currentGameNum = 0;

        // With a series longer than one game the banner reads "Round 1".
        if (newGameStartedEvent != null) newGameStartedEvent(2, gamesBestOf > 1 ? "Round " + getCurrentGame() : "Game Start");

        yield return new WaitForSeconds(3.5f);

    }

    private IEnumerator promptRound()
    {
        t = turnWaitTime;

        // Quotas are rebuilt every round from the current roster and teams.
        movesPerPlayer = new Dictionary<string, int>();
        foreach (Player player in players.getPlayers())
        {
            movesPerPlayer.Add(player.name, baseMovesPerPlayer);
        }

        // returns the number of X and O players
        int xPlayers = players.getPlayers().Where(player => player.playerType == PlayerType.X).Count();
        int oPlayers = players.getPlayers().Where(player => player.playerType == PlayerType.O).Count();

        // update player move count based on the number of imbalanced teams (operates on the smaller team)
        if(xPlayers != oPlayers && xPlayers > 0 && oPlayers > 0)
        {
            int unbalancedPlayers = Mathf.Abs(xPlayers - oPlayers);
            PlayerType smallerTeam = xPlayers < oPlayers ? PlayerType.X : PlayerType.O;

            List<Player> playersOnSmallTeam = players.getPlayers().Where(player=>player.playerType == smallerTeam).ToList();
            Shuffle(playersOnSmallTeam);

            // Extra moves go round-robin over the shuffled smaller team. Example: 5 X players, 2 O
            // players, one base move gives 3 extra moves, so one O player gets 3 moves and the
            // other 2.
            for (int i = 0; i < unbalancedPlayers * baseMovesPerPlayer; i++)
            {
                movesPerPlayer[playersOnSmallTeam[i % playersOnSmallTeam.Count].name] += 1;
            }
        }

        // Reset after the quotas so UpdatePlayerMovesLeftUI reads empty queues against the new
        // quotas.
        queuedMoves = new Dictionary<string, Queue<PlayerMove>>();
        foreach(Player player in players.getPlayers())
        {
            UpdatePlayerMovesLeftUI(player);
        }

        SendBoardToRoom(BoardUtilities.serializeGame(currentBoard));
        print("waiting for moves");
        // update the UI to display the players
        displayPlayersEvent?.Invoke();

        if (waitingForMovesEvent != null) waitingForMovesEvent(turnWaitTime - 2);

        // += keeps what is already installed: after clearLobbyUI that is the no-op, after
        // executeRound it is null, so one SUBMIT_MOVE handler is active per round.
        playerSentMove += (name) =>
        {
            Player sentPlayer;
            PlayerMessage msg;
            if (!TryReadPlayerMessage(name, out sentPlayer, out msg))
            {
                return;
            }
            if (msg.type == "SUBMIT_MOVE")
            {
                int move;
                // Players who joined after this round's quotas were set have no entry in
                // movesPerPlayer and cannot submit until the next round. This also guarantees
                // every key in queuedMoves has a quota.
                if (!int.TryParse(msg.move, out move) || !movesPerPlayer.ContainsKey(sentPlayer.name))
                {
                    return;
                }
                if (!queuedMoves.ContainsKey(sentPlayer.name))
                {
                    queuedMoves.Add(sentPlayer.name, new Queue<PlayerMove>());
                }

                queuedMoves[sentPlayer.name].Enqueue(new PlayerMove(sentPlayer.playerType, sentPlayer.name, move));

                // A queue never holds more than the player's quota; a surplus move pushes out the
                // oldest. With a quota of 2, submitting 4, 7 and 1 keeps 7 and 1.
                if(movesPerPlayer[sentPlayer.name] < queuedMoves[sentPlayer.name].Count)
                {
                    queuedMoves[sentPlayer.name].Dequeue();
                }

                if(movesPerPlayer[sentPlayer.name] == queuedMoves[sentPlayer.name].Count)
                {
                    if (moveSubmittedEvent != null) moveSubmittedEvent(sentPlayer.name);
                }

                // update the player's moves left
                UpdatePlayerMovesLeftUI(sentPlayer);
            }
        };

        yield return null;
    }

    private bool PromptIsFinished()
    {
        // Each check subtracts the frame's deltaTime from the timer promptRound set to
        // turnWaitTime.
        t -= Time.deltaTime;

        return t <= 0 || allMovesSubmitted();
    }

    private void UpdatePlayerMovesLeftUI(Player player)
    {
        int movesIn = 0;
        if (queuedMoves.ContainsKey(player.name))
        {
            movesIn = queuedMoves[player.name].Count;
        }
        PlayerManager.updatePlayerMovesLeftEvent(player, movesIn, movesPerPlayer[player.name]);

        // calculate the total amount of moves left per team
        int xTotal = 0;
        int oTotal = 0;
        foreach(string name in queuedMoves.Keys)
        {
            List<PlayerMove> moves = queuedMoves[name].ToList();
            if(moves == null || moves.Count == 0)
            {
                continue;
            }

            // Every move in one queue carries the sender's team, so the first move classifies the
            // whole queue.
            if(moves[0].playerType == PlayerType.X)
            {
                xTotal += moves.Count;
            }
            else
            {
                oTotal += moves.Count;
            }
        }

        // The third value is the larger team's size times baseMovesPerPlayer: 3 X and 2 O players
        // with 2 base moves gives 6.
        PlayerManager.updateTotalMovesLeftEvent(xTotal, oTotal, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);
    }

    protected virtual IEnumerator executeRound()
    {
        SendRoundEndedMessageToRoom();

        // invoke a callback telling people that we're ready to execute the round (e.g. turn off timer display)
        if(turnStartedEvent != null)
        {
            turnStartedEvent();
        }


        // Waits 2 seconds when every quota was filled, 1 second when the timer ran out.
        yield return new WaitForSeconds(allMovesSubmitted() ? 2 : 1);

        // Moves that arrive before this line still reach the queue. Messages queued after it carry
        // a null handler and are dropped, so the move list below is fixed. Nulling here also means
        // the next promptRound's += starts from nothing instead of stacking another SUBMIT_MOVE
        // handler.
        playerSentMove = null;

        yield return new WaitForSeconds(timeBeforeAnimation);

        print("startRound");

        // invoke a callback telling our UI that we're waiting before we start the round
        if(doneWaitingEvent != null) {
            doneWaitingEvent(turnWaitTime);
        }

        List<PlayerMove> moveList = queuedMoves.Values.ToList().SelectMany(x => x).ToList();

        yield return new WaitForSeconds(timeBeforeAnimation);

        // The turn is recorded before the board plays it.
        GameRecorder.addTurn(moveList);
        yield return currentBoard.startRound(moveList);

        if(currentBoard != null && currentBoard.isGameOver())
        {
            PlayerType winner = currentBoard.getWinner();
            currentGameNum++;
            // check to see if both O and X won, this is essentially a tie
            if (winner == PlayerType.STAR)
            {
                xWins++;
                oWins++;
            } else if (winner != PlayerType.NULL)
            {
                xWins += winner == PlayerType.X ? 1 : 0;
                oWins += winner == PlayerType.O ? 1 : 0;
            }
        }
    }

 

    private IEnumerator gameOver()
    {
        // wait before we turn everything off
        if (gamesBestOf > 1) {
            if (currentBoard is BoardControlManager)
            {
                ((BoardControlManager)currentBoard).updateScore(2);
             }
            else
            {
                if (updateScoreEvent != null) updateScoreEvent(xWins, oWins, 2f);
            }

            yield return new WaitForSeconds(3);
        }
        

        GameRecorder.RecordGame();
        if (gameFinishedEvent != null) gameFinishedEvent();
        // Single-game matches on these two board types announce the board's own winner; longer
        // series announce the team with more wins. Otherwise the winners come from the board, and
        // an empty list gets a short pause first.
        if ((currentBoard is BoardControlManager || currentBoard is TileControlManager) && gamesBestOf == 1)
        {
            winGameEvent?.Invoke(players.getPlayers(currentBoard.getWinner()));
        }
        else if(gamesBestOf > 1 && xWins != oWins)
        {
            // display the winning score
            winGameEvent?.Invoke(players.getPlayers(xWins > oWins ? PlayerType.X : PlayerType.O));
        }
        else
        {
            // check to see if the game ended in a tie, that way we can show the losers on screen.
            // Additionally, we don't use the isTie() function of the board because this allows us to handle some edge case
            // displays when we're a  series of games for conductor mode.
            var winners = players.getPlayers(currentBoard.getWinner());
            if(winners.Length == 0)
            {
                yield return new WaitForSeconds(1.25f);
            }
            winGameEvent?.Invoke(winners);
        }

        SendGameEndedMessageToRoom(false);

        yield return null;

    }

    private IEnumerator startNextRound()
    {
        if (currentBoard is BoardControlManager)
        {
            ((BoardControlManager)currentBoard).updateScore(2);
        }
        else
        {
            if (updateScoreEvent != null) updateScoreEvent(xWins, oWins, 2);
        }

        yield return new WaitForSeconds(4);

        if (nextGameStartedEvent != null) nextGameStartedEvent(2, "Round " + getCurrentGame());

        yield return new WaitForSeconds(3.5f);

        // Must come before setExtraBoards, which clears the recorder and would lose the finished
        // game.
        GameRecorder.RecordGame();

        setExtraBoards();

        yield return null;
    }

    private IEnumerator restartGame()
    {

        // invoke the restart event
        if (restartGameEvent != null) restartGameEvent();

        room.OpenRoom();

        currentBoard.resetGame();

        GameRecorder.ClearRecorder();

        setExtraBoards();

        PlayerManager.updateTotalMovesLeftEvent(0, 0, Mathf.Max(players.getPlayers(PlayerType.X).Length, players.getPlayers(PlayerType.O).Length) * baseMovesPerPlayer);



        yield return null;
    }



    // ------------------------------------- state machine branching checks

    // we want to wait until the user is in a lobby
    bool isGameReady()
    {
        // roomID stays 0 until SetRoomID reports one, and goes back to 0 when the room is torn
        // down.
        return roomID != 0;
    }

    // new, we want to move out of lobby here.
    private bool arePlayersReady()
    {
        // Needs at least one player, so Return in an empty lobby does nothing.
        return (Input.GetKeyDown(KeyCode.Return) || triggerSystem.GetTriggerOn(gameStartTrigger)) && players.getPlayers().Length > 0;
    }

    private bool isCurrentGameOver()
    {
        // we check that the game is over, but since our win system is a queue, we want to make sure the player actually finishes his move
        // first before we exit the game
        return currentBoard.isGameOver();
    }

    private bool isTotalWinner()
    {
      
        // Once as many games as the series length have been played, the match ends whatever the
        // score.
        if (currentGameNum >= gamesBestOf)
        {
            return true;
        }
        else
        {
            // Integer division: with gamesBestOf 3 the bar is 1, so a team needs 2 wins. A tie
            // game adds a point to both teams, so 2 to 2 keeps the series going until
            // currentGameNum reaches gamesBestOf.
            return Mathf.Abs(xWins - oWins) > 0 && (xWins > gamesBestOf / 2 || oWins > gamesBestOf / 2);
        }
    }

    public int getGameId()
    {
        return roomID;
    }


    public bool allMovesSubmitted()
    {
        // True only when every player has a queue and each queue is full. A player who sent
        // nothing has no entry, so the counts differ. With no players both counts are zero and All
        // on an empty dictionary is true, so it returns true.
        return players.numberOfPlayers() == queuedMoves.Count() &&
            queuedMoves.All(pair => movesPerPlayer[pair.Key] == pair.Value.Count);
    }

    // ---------------------------------------- callback functions for server updates --------------------------------------

    private void SetRoomID(int roomID)
    {
        Debug.Log(roomID);
        this.roomID = roomID;
    }

    // when the server sends a message to the room, we want to execute that function on the next loop iteration
    // this callback won't be called until the next update
    private void OnNewMessage(string name, string message)
    {
        Debug.Log(name + " says: " + message);
        // the sender name is separated from the message by '$', so a name containing it cannot be told apart
        if (name == null || message == null || name.Contains("$"))
        {
            return;
        }
        // Handling is deferred to Update on the main thread, packed as "name$message". The handler
        // is read now, so a message is handled by whatever was installed when it arrived, and a
        // null handler drops it.
        actionQueue.Enqueue(new NetworkedAction(playerSentMove, $"{name}${message}"));
    }

    private bool TryReadPlayerMessage(string relayed, out Player sender, out PlayerMessage msg)
    {
        sender = null;
        msg = null;
        // Splits at the first '$'. OnNewMessage rejects names containing it, so everything after
        // is the JSON body even if the body contains '$'. Fails on no separator, an unknown sender
        // or JSON that does not parse.
        int split = relayed == null ? -1 : relayed.IndexOf('$');
        if (split < 0 || !players.containsPlayer(relayed.Substring(0, split)))
        {
            return false;
        }
        sender = players.getPlayer(relayed.Substring(0, split));
        try
        {
            msg = JsonNet.Deserialize<PlayerMessage>(relayed.Substring(split + 1));
        }
        catch (Exception)
        {
            return false;
        }
        return sender != null && msg != null;
    }

    private void OnNewJoinRelay(string name)
    {

        Debug.Log(name + " joins!");
        actionQueue.Enqueue(new NetworkedAction(newPlayerJoined, name));
    }

    // this is because the OnUnplannedDisconnect is executed on a non main thread, and therefore we want it to be 
    // executed on the next loop iteration on the main thread
    private void OnUnplannedDisconnect()
    {
        // we need to round trip this so we can un-pause the game (unpausing has to occur on the main thread)
        triggerSystem.AddTrigger(UnplannedDisconnectTrigger);
        Debug.Log("Unplanned Disconnect");

    }

    // ---- functions to interface with the server (send messages back to players)

    private void SendGameEndedMessageToRoom(bool forcePremature)
    {
        // GAME_ENDED with the board and winner is sent only on a normal finish that has a winner;
        // forced endings and games without one send GAME_ENDED_PREMATURE.
        if(!forcePremature && currentBoard != null && currentBoard.getWinner() != PlayerType.NULL)
        {
            room.SendMessage($"{{\"type\":\"GAME_ENDED\", " +
                $"{BoardUtilities.serializeGame(currentBoard)}, " +
                $"\"winner\": \"{currentBoard.getWinner()}\"}}");
        } else
        {
            room.SendMessage($"{{\"type\":\"GAME_ENDED_PREMATURE\"}}");
        }
 
    }


    public static void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // Fisher–Yates: each step swaps slot n with a random slot in 0..n, so every ordering
            // is equally likely given the shared rng.
            int k = GameManager.rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }


    protected void SendRoundEndedMessageToRoom()
    {
        room.SendMessage($"{{\"type\":\"ROUND_ENDED\"}}");
    }

    public void SendBoardToRoom(string board)
    {
        print(board);
        // movesLeft here carries each player's full quota, not what remains.
        room.SendMessage(
            "{\"type\": \"NEXT_TURN\", " +
            "\"movesLeft\": " + JsonNet.Serialize(movesPerPlayer) + "," +
            board +
            "}"
            );
    }

    // function to handle when a player is entering the room
    private void SendNewPlayerToRoom(Player player, bool gameInProgress)
    {
        string gameState = "";
        // we want to send the full board state if the player is joining a game
        if (currentBoard != null && gameInProgress)
        {
            if (currentBoard.getWinner() != PlayerType.NULL)
            {
                gameState += $", \"winner\": \"{currentBoard.getWinner().ToString()}\"";
            }

            // queuedMoves is null until the first round has been prompted, so a player arriving
            // earlier gets only the winner field, if any.
            if(queuedMoves != null)
            {

                // calculate the number of moves left per player
                Dictionary<string, int> movesLeft = new Dictionary<string, int>();
                // Moves left is quota minus queued: a quota of 3 with 1 queued gives 2.
                foreach (var player2 in movesPerPlayer)
                {
                    int moves = queuedMoves.ContainsKey(player2.Key) ? queuedMoves[player2.Key].Count : 0;
                    movesLeft.Add(player2.Key, player2.Value - moves);
                }

                // When the player has no queue, the quota lookup is skipped by short-circuit; when
                // there is one, the SUBMIT_MOVE check ensured a quota exists.
                gameState += $", \"awaitingMove\": " +
                    $"{(!queuedMoves.ContainsKey(player.name) || queuedMoves[player.name].Count < movesPerPlayer[player.name]).ToString().ToLower()}";

                gameState += $", \"movesLeft\": " + JsonNet.Serialize(movesLeft);

                gameState += $", \"movesPerPlayer\": " + JsonNet.Serialize(movesPerPlayer);

                gameState += $", {BoardUtilities.serializeGame(currentBoard)}";
            }

        } 

        room.SendMessage($"{{\"type\": \"NEW_PLAYER\", \"player\": {JsonNet.Serialize(player.name)}, \"team\": \"{player.playerType}\"" + gameState + $", {GetGameSettingsJsonString()}}}");
    }

    /// <summary>
    /// Returns a bare "gameSettings" member without enclosing braces; callers put it inside their
    /// own object. canSeeTeammateMoves is sent under the key canSeeOtherMoves.
    /// </summary>
    private string GetGameSettingsJsonString()
    {
        return "\"gameSettings\": { \"canSwapTeams\":" + (canSwapTeams ? "true" : "false") +
            ", \"canSeeOtherMoves\": " + (canSeeTeammateMoves ? "true" : "false") + "}";
    }


    void OnDestroy()
    {
        // Players are told the game ended early before the room goes away.
        if(room != null)
        {
            SendGameEndedMessageToRoom(true);
        }

        // Wait blocks until the room's teardown completes.
        room?.Destroy().Wait();


    }

    private static System.Random rng = new System.Random();

    // A simple message class stores the 'type' field. the 'type' field will always give us an idea of what's in the rest of the JSON
    class PlayerMessage
    {
        /// <summary>
        /// move arrives as a string; a value int.TryParse rejects is ignored.
        /// </summary>
        public string type;
        public string move;
    }
}
