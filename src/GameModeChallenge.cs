/*
 * Runs the level-based match-3 mode, where levels end on a move or time limit, and supplies the
 * IGameMode hooks. InitProcessingComponents installs the match-3 tile, spawn, condition and input
 * objects on the map controller, then loads the map and objectives. On a loss, PreEndingPhase
 * offers one paid continue through a popup. OnAcceptContinue then either adds moves or time and
 * gives input back, or lets the board run to its end. FinishGame calls SaveResult on a win and
 * shows the result popup. IsContinued, IsUsedContinue and the static ChallengePassed counter carry
 * state between these calls.
 */
using UnityEngine;

public class GameModeChallenge : IGameMode {

    /// <summary>
    /// Coin price passed to the continue popup. An accepted continue adds CONTINUE_ADD_MOVE to
    /// MoveRemain in Move mode, or CONTINUE_ADD_TIME to TimeRemain in Time mode.
    /// </summary>
    public const int CONTINUE_PRICE = 200;

    public const int CONTINUE_ADD_MOVE = 5;
    public const int CONTINUE_ADD_TIME = 20; 

    /// <summary>
    /// Set on the first losing PreEndingPhase, so the continue is offered once; later losses go
    /// straight to the losing end branch.
    /// </summary>
    public bool IsContinued;
    /// <summary>
    /// True once a continue has been accepted, and then FinishGame skips the interstitial ad.
    /// InitProcessingComponents clears it.
    /// </summary>
    public bool IsUsedContinue;

    /// <summary>
    /// Static, so wins add up across every instance of this mode. FinishGame asks for a rating once
    /// the count reaches 3 on a level whose ID is above 20.
    /// </summary>
    public static int ChallengePassed = 0;

    public void InitProcessingComponents() {
        GameplayController gCtrl = GameplayController.instance;

        gCtrl.mapController.tileManager = new TileManagerMatch3();
        gCtrl.mapController.tileSpawner = new TileSpawnerGravity(gCtrl.mapController);
        gCtrl.mapController.mapConditionChecker = new MapConditionCheckerMatch3(gCtrl.mapController);
        gCtrl.mapController.gameInputProcessor = new InputProcessorMatch3(gCtrl.mapController);
        gCtrl.mapController.gameInputControl = new InputControlMatch3(gCtrl.mapController);

        // Touch input goes to the match-3 input control made just above, so this call must come
        // after that assignment.
        gCtrl.touchInputHandler.SetInputReceiver(gCtrl.mapController.gameInputControl);

        // Sets the shared ENABLE_SWAP_WHILE_PROCESS flag to true for Time-limited levels and false
        // for any other limit. The rush mode sets the same flag in its own init.
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time) {
            GameConsts.ENABLE_SWAP_WHILE_PROCESS = true;
        } else {
            GameConsts.ENABLE_SWAP_WHILE_PROCESS = false;
        }

        // The map loads only after every processing component is in place. Objectives, the HUD,
        // boosters and map events are set up after it.
        gCtrl.mapController.LoadMap();
        gCtrl.InitObjectives();

        gCtrl.hudController.InitHUD();

        gCtrl.boosterController.ResetBoosters();
        gCtrl.mapEventController.ResetInstance();

        IsUsedContinue = false;

        AnalyticsManager.SendLogScreen("Level - " + Game.levelManager.currentLevelData.levelName);
        AudioController.PlayBGM("bgm_game");
    }

    /// <summary>
    /// Shows the goals popup instead of starting the game directly, and returns 0.
    /// </summary>
    public float ShowPrepareMessage() {
        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupGoals, true);
        GamePopupManager.Instance.popupGoals.RefreshInfo();

        return 0.0f;
    }

    public bool IsCompleted() {
        return GameplayController.instance.mapController.isObjectiveFinished;
    }

    /// <summary>
    /// Any limit type other than Time counts moves. For example, MoveRemain 0 or TimeRemain -0.1
    /// both report the resource as spent.
    /// </summary>
    public bool IsRanOutOfResource() {
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time) {
            return GameManager.Instance.TimeRemain <= 0.0f;
        } 
        
        return GameManager.Instance.MoveRemain <= 0;
    }

    public void OnAcceptContinue(bool accept) {
        // The branch runs only after the delay that HideAllPopup returns, so the popups are gone
        // before play resumes or the board settles.
        LeanTween.delayedCall(GamePopupManager.Instance.HideAllPopup(), () => {
            // Accepting adds the time or moves and gives input back. Declining starts a processing
            // phase with executeFlag and cascadeFlag set, but it leaves preEndingFlag untouched.
            if (accept) {
                if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time) {
                    GameManager.Instance.TimeRemain += CONTINUE_ADD_TIME;
                } else {
                    GameManager.Instance.MoveRemain += CONTINUE_ADD_MOVE;    
                }
                
                GameplayController.instance.isReceivingInput = true;
                IsUsedContinue = true;
            } else {
                GameplayController.instance.mapController.StartProcessingPhase();
                GameplayController.instance.executeFlag = true;
                GameplayController.instance.cascadeFlag = true;
            }
        });
    }

	/// <summary>
	/// Takes one of three branches. A first loss offers the continue; a later loss ends without
	/// sweeping special gems; a win sweeps them before the final processing phase.
	/// </summary>
	public void PreEndingPhase(bool isWinning) {
        Debug.Log("PreEndingPhase");

        if (!isWinning && !IsContinued) {
            IsContinued = true;

            MapData.LimitMode limitMode = GameManager.Instance.GetLimitType();
            // Move mode offers 5 extra moves and any other limit offers 20 extra time. The limit
            // mode is passed as its int value (Time 0, Move 1).
            int quantum = limitMode == MapData.LimitMode.Move ? CONTINUE_ADD_MOVE : CONTINUE_ADD_TIME;
            bool hasEnoughMoney = GamePopupManager.Instance.popupControllerContinue.SetContinueInfo(CONTINUE_PRICE, 
                (int)limitMode, 
                quantum, 
                true, 
                "Do you want to continue?");

            // When SetContinueInfo returns false, the popup is skipped and the method calls
            // itself. IsContinued is already true, so that call takes the losing end branch, and
            // the lines after this if then run as well.
            if (hasEnoughMoney) {
                GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupControllerContinue, true);
            } else {
                PreEndingPhase(isWinning);
            }

            // Input, the grid selector, hints and any active booster ability are switched off
            // while the continue popup is up.
            GameplayController.instance.isReceivingInput = false;

            GameplayController.instance.mapController.HideGridSelector();
            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.boosterController.DisposeAbility();
        } else if (!isWinning) {
            // Both end branches set preEndingFlag, raise the gem color limit to 6 and disable
            // input and helpers before the final processing phase.
            GameplayController.instance.preEndingFlag = true;
            
            GameplayController.instance.mapController.tileManager.SetMaxGemColor(6);
            GameplayController.instance.isReceivingInput = false;

            GameplayController.instance.mapController.HideGridSelector();
            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.boosterController.DisposeAbility();

            // Passes false to StartProcessingPhase, while the win branch and a declined continue
            // use the default argument.
            GameplayController.instance.mapController.StartProcessingPhase(false);
            GameplayController.instance.executeFlag = true;
            GameplayController.instance.cascadeFlag = true;
        } else {
            GameplayController.instance.preEndingFlag = true;
            
            GameplayController.instance.mapController.tileManager.SetMaxGemColor(6);
            GameplayController.instance.isReceivingInput = false;

            GameplayController.instance.mapController.HideGridSelector();
            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.boosterController.DisposeAbility();

            // On a win, special gems still on the board are swept before processing starts.
            GameplayController.instance.mapEventController.SweepSpecialGem(GameplayController.instance.mapController);

            GameplayController.instance.mapController.StartProcessingPhase();
            GameplayController.instance.executeFlag = true;
            GameplayController.instance.cascadeFlag = true;
        }
	}

	/// <summary>
	/// Sweeps special gems again and passes the bool from SweepSpecialGem straight back to the
	/// caller.
	/// </summary>
	public bool EndingPhase() {
        Debug.Log("EndingPhase");
		return GameplayController.instance.mapEventController.SweepSpecialGem(GameplayController.instance.mapController);
	}

	/// <summary>
	/// Returns whatever BonusPoint reports; the rush mode returns false here instead.
	/// </summary>
	public bool PostEndingPhase() {
        Debug.Log("PostEndingPhase");
		return GameplayController.instance.mapEventController.BonusPoint(GameplayController.instance.mapController);
	}

	/// <summary>
	/// Called only on a win, from FinishGame. The stored score is replaced only when Point is
	/// strictly higher. The level is marked completed, and the next level is unlocked if
	/// GetNextLevelData finds one.
	/// </summary>
	public void SaveResult() {
		string lvlName = Game.levelManager.currentLevelData.levelName;
		if (Game.savingManager.GetLevelScore(lvlName) < GameManager.Instance.Point) {
			Game.savingManager.SaveLevelScore(lvlName, GameManager.Instance.Point);
		}

		Game.savingManager.SetLevelCompleted(lvlName, true);
		
		LevelData nextLevelData = Game.levelManager.GetNextLevelData();
		if (nextLevelData != null) {
			Game.savingManager.SetLevelUnlocked(nextLevelData.levelName, true);
		}

        // Coins by star count: 0 stars gives 10, 1 gives 20, and any other count gives 30.
        int starCount = GameManager.Instance.GetCurrentStar();
		if (starCount == 0) {
            Game.currencyManager.Credit(CurrencyManager.Currency.COIN, 10);
        } else if (starCount == 1) {
            Game.currencyManager.Credit(CurrencyManager.Currency.COIN, 20);    
        } else {
            Game.currencyManager.Credit(CurrencyManager.Currency.COIN, 30);
        }
		

		// Stores starCount + 1 whenever starCount is at least the stored value. For example,
		// starCount 2 with 2 stored saves 3.
		if (starCount >= Game.savingManager.GetLevelStar(lvlName)) {
			Game.savingManager.SaveLevelStar(lvlName, starCount + 1);
		}

		// The achievement properties get the level number currentLevelID + 1, so ID 49 sends 50.
		// The same number is submitted as the challenge_level high score.
		Game.achievementManager.setValue(new System.Collections.Generic.List<string>()
		                                 {"property_challenge_level_20", 
			"property_challenge_level_50", 
			"property_challenge_level_100", 
			"property_challenge_level_150", 
			"property_challenge_level_190"}, 
		                                 Game.levelManager.currentLevelID + 1, false);	
        
        Game.gameServicesManager.SubmitHighScore("challenge_level", Game.levelManager.currentLevelID + 1);
        Game.achievementManager.checkAchievements(null);
	}

	public void Award() {
		// RESERVED
	}

	public void FinishGame(bool isWinning) {
        // The interstitial shows at once unless a continue was used; everything else waits in a
        // 0.2 second delayed call.
        if (!IsUsedContinue) {
            AdsManager.ShowInterstitial();
        }
        
		LeanTween.delayedCall(0.2f, () => {
            AdsManager.HideBanner();

            if (isWinning) {
                ChallengePassed++;

                SaveResult();
                Award();

                AudioController.PlaySFX("sfx_pass");
                
                // The complete popup waits for the delay that MoveToMenuArea returns.
                LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.5f), () => {
                    GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupComplete, true);
                    GamePopupManager.Instance.popupComplete.RefreshInfo();
                    
                    if (ChallengePassed >= 3 && Game.levelManager.currentLevelID > 20) {
                        PromotionManager.Instance.ShowAskForRate();
                    }
                });
            } else {
                AudioController.PlaySFX("sfx_fail");

                // After a loss, the failed popup appears only if the loaded map's mode is
                // Challenge; otherwise only the fail sound plays.
                if (GameManager.Instance.loadedMapData.GetGameMode() == MapData.GameMode.Challenge) {
                    LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.5f), () => {
                        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupFailedChallenge, true);
                        GamePopupManager.Instance.popupFailedChallenge.RefreshInfo();	
                    });  
                }
            }
        });
	}

	/// <summary>
	/// Returns -1 for every tile. After clearing, every tile is handed to CollectTile.
	/// </summary>
	public float OnPreTileClear(Tile tile) {
		return -1.0f;
	}
	
	public void OnPostTileClear(Tile tile) {
		GameplayController.instance.mapEventController.CollectTile(tile); 
	}

	/// <summary>
	/// This mode does nothing on tile creation, grid mod changes or matches.
	/// </summary>
	public void OnTileCreated(Tile tile) {
		
	}
	
	public void OnGridModChanged(Grid grid, GridData.GridModType modType, int oldModData) {}
	public void OnGridPassiveModChanged(Grid grid, GridData.GridPassiveModType modType, int oldModData) {}

	public void OnMatch(int length, TileData.TileColor color = TileData.TileColor.NONE) {}
}
