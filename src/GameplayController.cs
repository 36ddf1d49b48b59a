/*
 * Drives one play session. It resets state and picks a game-mode controller, runs the intro
 * sequence, and then on each FixedUpdate steps a flag-driven state machine: player move, vertical
 * and diagonal drops, cascade and objective checks, then win/lose and the ending phases. Tile
 * callbacks and other components feed it by setting dropFlag, dropDiagonalFlag or cascadeFlag.
 * They hold it back through executionDelay, which is counted down before anything else runs, or
 * through gameInterceptorCount, which stops both the flow and touch input while it is above zero.
 */
using UnityEngine;

public class GameplayController : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the latest instance; other classes reach the running controller through it.
    /// </summary>
    public static GameplayController instance = null;  

    public MapController mapController;
    public TouchInputHandler touchInputHandler;
    public ObjectiveManager objectiveManager;
    public HUDController hudController;
    public BoosterController boosterController;
    public MapEventController mapEventController;
    public GameMessageManager gameMessageManager;
    public GameScreenController gameScreenController;
    public IGameMode gameModeController;

    public bool isGameStarted;
    public bool isGamePaused;
    public bool isGameFreezed;
    public bool isGameEnded;
    public bool isReceivingInput;

    public bool dropFlag;
    public bool dropDiagonalFlag;
    public bool cascadeFlag;
    public bool executeFlag;
    public bool preEndingFlag;
    public bool postEndingFlag;

    /// <summary>
    /// Raised by sequences that must finish before the board moves again, such as the bonus effects
    /// in MapEventController, and lowered when they end. The flow and input run only while it is
    /// zero.
    /// </summary>
    public int gameInterceptorCount;
    /// <summary>
    /// Seconds left before UpdateGameFlow may get past its delay check; a negative value means no
    /// wait. It is raised only through SetExecutionDelay.
    /// </summary>
    public float executionDelay;
    public float helpDelay;

    public int turnComboCount;
    public int turnTileCount;

    void Awake()
    {
        instance = this;
    }

    public void InitGame()
    {
        isGameStarted = false;
        isGamePaused = false;
        isGameFreezed = false;
        isGameEnded = false;
        isReceivingInput = true;

        dropFlag = false;
        dropDiagonalFlag = false;
        cascadeFlag = false;
        executeFlag = false;
        preEndingFlag = false;
        postEndingFlag = false;
        
        gameInterceptorCount = 0;
        executionDelay = -1f;
        turnTileCount = 0;
        helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;

        InitGameMode();
        gameModeController.ShowPrepareMessage();
    }

    void InitGameMode()
    {
        // Only Challenge and Rush create a controller; any other mode leaves gameModeController as
        // it was.
        switch (GameManager.Instance.loadedMapData.GetGameMode())
        {
            case MapData.GameMode.Challenge:
                gameModeController = new GameModeChallenge();
                gameModeController.InitProcessingComponents();
                break;
            case MapData.GameMode.Rush:
                gameModeController = new GameModeRush();
                gameModeController.InitProcessingComponents();
                break;

        }
    }

    public void StartGame()
    {
        // Chains the intro. It waits for the top popup to close, then for the move to the play
        // area, then for the duration that InitiateLevel returns, and only then shows the
        // tutorial.
        LeanTween.delayedCall(
            GamePopupManager.Instance.HideTopPopup(),
            () =>
            {
                float time = GameManager.Instance.MoveToPlayArea();
                LeanTween.delayedCall(time,
                    () =>
                    {
                        LeanTween.delayedCall(mapController.InitiateLevel(), () =>
                        {
                            ShowTutorial();
                        });
                    });

            }); 
    }

    public void ShowTutorial()
    {
        TutorialData data = GamePopupManager.Instance.popupTutorial.tutorialDatabase.GetTutorialData(Game.levelManager.currentLevelData.tutorialID);
        // Without an enabled tutorial the game starts at once; with one, isGameStarted is left
        // false here.
        if (data != null && data.enabled)
        {
            GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupTutorial, true);
            GamePopupManager.Instance.popupTutorial.ShowTutorial(data);
        }
        else
        {
            isGameStarted = true;
        }
    }

    public void InitObjectives()
    {
        objectiveManager.Reset();
        MapData mapData = GameManager.Instance.loadedMapData;
        for (int i = 0; i < mapData.ObjectiveList.Count; i++)
        {
            objectiveManager.AddObjective(mapData.ObjectiveList[i], mapController);
        }
    }

    int fixedUpdateCount;
    void FixedUpdate()
    {
        if (isGameStarted)
        {
            if (!isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0)
            {
                UpdateGameFlow();
            }
            fixedUpdateCount += 1;
            // The HUD refreshes on every third fixed step, and the counter advances only while the
            // game is started.
            if (fixedUpdateCount % 3 == 0)
            {
                hudController.UpdateHUD();
            }
        }
    }

    void Update()
    {
        if (!isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0 && isReceivingInput)
        {
            touchInputHandler.UpdateUserInput();
        }
    }

    public bool UpdateObjectives(bool fakeSwap = false)
    {
        bool processed = false;
        
        processed = objectiveManager.UpdateObjectives(fakeSwap);

        if (objectiveManager.IsFinishedAllObjective())
        {
            mapController.OnObjectiveFinish();
        }

        return processed;
    }

    public void OnATileCleared(Vector3 position = default(Vector3), Tile tile = null)
    {
        // Clearing a tile starts processing if the map is idle and queues a vertical drop unless a
        // drop is already queued. Each tile also counts toward the end-of-turn taunt.
        if (!mapController.isProcessing)
        {
            mapController.StartProcessingPhase();
        }

        if (!dropFlag && !dropDiagonalFlag)
        {
            dropFlag = true;
        }
        if (tile != null && !isGameEnded && tile.isColored)
        {
            boosterController.UpdateKill(position, tile);
        }
        turnTileCount += 1;
    }

    public void OnTileFinishedMoving()
    {
        if (!mapController.isProcessing && isGameStarted)
        {
            mapController.StartProcessingPhase();
        }
        // Only queues a diagonal drop, and only when no drop of either kind is already queued.
        if (isGameStarted && !dropFlag && !dropDiagonalFlag)
        {
            dropDiagonalFlag = true;
        }
    }

    void UpdateWinLose()
    {
        if (preEndingFlag || postEndingFlag)
        {
            return;
        }

        // Running out of resources enters the ending with the current completion state. Otherwise
        // the ending starts only on completion, and once an ending flag is set later calls do
        // nothing.
        if (gameModeController.IsRanOutOfResource())
        {
            gameModeController.PreEndingPhase(gameModeController.IsCompleted());
        }
        else if (gameModeController.IsCompleted())
        {
            gameModeController.PreEndingPhase(true);
        }
    }

    void FinalizeGameResult()
    {
        StopGameplayFlow();
        if (gameModeController.IsCompleted())
        {
            gameModeController.FinishGame(true);
        }
        else
        {
            gameModeController.FinishGame(false);
        }
    }

    public void StopGameplayFlow()
    {
        // Clearing isGameStarted stops the flow and HUD updates in FixedUpdate, and isGameEnded
        // blocks input in Update.
        isGameStarted = false;
        isGameEnded = true;
        mapController.HideGridSelector();
        mapController.HideHelp();
    }

    public bool IsStablized()
    {
        // True only when the game runs idle and accepts input: started, not paused, frozen or
        // ended, with no interceptors and no map processing.
        if (isGameStarted && !isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0
            && !mapController.isProcessing && isReceivingInput)
        {
            return true;
        }
        return false;
    }

    void UpdateGameFlow()
    {
        boosterController.UpdateTime();

        // Time drains only while no ending phase has begun. Once TimeRemain reaches zero, the
        // win/lose check runs on every step until an ending flag is set.
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time)
        {
            if (!preEndingFlag && !postEndingFlag)
            {
                if (GameManager.Instance.TimeRemain > 0f)
                {
                    GameManager.Instance.TimeRemain -= Time.deltaTime;
                }
                else
                {
                    UpdateWinLose();
                }
            }
        }
        // With the board idle only the help timer runs, and the hint appears once the timer
        // crosses zero.
        if (!mapController.isProcessing)
        {
            if (helpDelay > 0f)
            {
                helpDelay -= Time.deltaTime;
                if (helpDelay <= 0f)
                {
                    mapController.ShowHelp();
                }
            }
            return;
        }
        // A player move hides help, restarts the help timer, holds the flow for at least 0.35 s
        // and queues a drop, and then objectives are re-checked.
        if (executeFlag)
        {
            mapController.HideHelp();
            helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;
            executeFlag = false;
            SetExecutionDelay(0.3f);
            dropFlag = true;
            UpdateObjectives();
        }
        // While a delay is pending nothing else in the flow runs; the value counts down until it
        // goes negative.
        if (executionDelay >= 0f)
        {
            executionDelay -= Time.deltaTime;
            return;
        }

        if (UpdateDrop())
        {
            return;
        }

        if (mapController.processingGrids.Count > 0)
        {
            return;
        }
                
        UpdateCascade();
    }

    /// <summary>
    /// Alternates the two drop kinds. A vertical drop always queues a diagonal one, and a diagonal
    /// drop that moved tiles queues another vertical one, so settling repeats until both report
    /// zero time, which leaves cascadeFlag set. Returns true while it is waiting on a drop
    /// animation.
    /// </summary>
    bool UpdateDrop()
    {
        if (dropFlag)
        {
            dropFlag = false;
            dropDiagonalFlag = true;

            float time = mapController.Drop();

            if (time > 0f)
            {
                SetExecutionDelay(time);
                return true;
            }
            else
            {
                cascadeFlag = true;
            }
        }

        if (dropDiagonalFlag)
        {
            dropDiagonalFlag = false;
            float time = mapController.DropDiagonal();
            if (time > 0f)
            {
                SetExecutionDelay(time);
                dropFlag = true;
                return true;
            }
            else
            {
                cascadeFlag = true;
                dropDiagonalFlag = false;
            }
        }

        return false;
    }

    void UpdateCascade()
    {
        if (cascadeFlag)
        {
            cascadeFlag = false;

            // The || short-circuits, so when objectives report work, Cascade is not called on that
            // pass.
            bool processed = UpdateObjectives() || mapController.Cascade();

            if (processed)
            {
                dropFlag = true;
                SetExecutionDelay(GameConsts.TIME_BREAK_ANIMATION);
            }
            else
            {
                // The board has settled during an ending. EndingPhase repeats while it reports
                // work, then PostEndingPhase repeats while it returns true, and the first pass
                // after it returns false finalizes the result.
                if (preEndingFlag || postEndingFlag)
                {
                    //Ending Phase
                    if (gameModeController.EndingPhase())
                    {
                        cascadeFlag = true;
                    }
                    else
                    {
                        if (!postEndingFlag)
                        {
                            if(gameModeController.PostEndingPhase())
                            {
                                postEndingFlag = false;
                            }
                            else
                            {
                                postEndingFlag = true;
                            }
                            cascadeFlag = true;
                        }
                        else
                        {
                            FinalizeGameResult();
                        }
                    }
                }
                else
                {
                    // A normal turn ends here: processing closes, win/lose is checked, and a taunt
                    // shows if the game has not ended.
                    mapController.FinishProcessingPhase();
                    UpdateWinLose();
                    if (!isGameEnded)
                    {
                        ShowTaunt();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only lengthens a pending delay and adds a 0.05 s margin. From -1, SetExecutionDelay(0.3)
    /// gives 0.35; with 0.5 pending, 0.3 changes nothing.
    /// </summary>
    public void SetExecutionDelay(float time)
    {
        if (executionDelay < time)
        {
            executionDelay = time + 0.05f;
        }
    }

    /// <summary>
    /// Adds pointSeed × MULTIPLIER_POINT, so a seed of 60 gives 600 points.
    /// </summary>
    public void IncreasePoint(int pointSeed, Vector3 position, bool showPointBubble = true)
    {
        GameManager.Instance.Point += pointSeed * GameConsts.MULTIPLIER_POINT;
    }

    public void ShowTaunt()
    {
        // Thresholds on tiles cleared this turn: 21 or more gives PERFECT, 13 to 20 EXCELLENT, 7
        // to 12 GREAT, and fewer gives nothing. The count resets either way.
        if (turnTileCount > 20)
        {
            gameMessageManager.ShowTaunt(TauntMessage.Taunt.PERFECT);
        }
        else if (turnTileCount > 12)
        {
            gameMessageManager.ShowTaunt(TauntMessage.Taunt.EXCELLENT);
        }
        else if (turnTileCount > 6)
        {
            gameMessageManager.ShowTaunt(TauntMessage.Taunt.GREAT);
        }
        turnTileCount = 0;
    }

    public void Freeze(bool freezing)
    {
        isGameFreezed = freezing;
    }

    public void Pause(bool pausing)
    {
        mapController.HideGridSelector();
        isGamePaused = pausing;
    }
}
