/*
 * Runs the timed rush mode, where coin gems added to the random tile pool pay coins and advance
 * the objective. InitProcessingComponents wires the same match-3 components as the challenge mode,
 * always allows swapping during processing and resets coinCollected. PreEndingPhase offers one
 * free continue whatever the outcome. Accepting adds time and, through IsUsedContinue, doubles
 * coinCollected in FinishGame. FinishGame saves the best score, credits the coins and shows the
 * rush result popup. Meanwhile OnPostTileClear and OnTileCreated feed coins and achievement
 * counters during play.
 */
using UnityEngine;

public class GameModeRush : IGameMode {
    
    /// <summary>
    /// Time added to TimeRemain when the free continue is accepted.
    /// </summary>
    public const int CONTINUE_ADD_TIME = 30;
    
    public bool IsContinued;
    public bool IsUsedContinue;
    /// <summary>
    /// Coins earned this run: 1 for each red coin gem cleared and 3 for each green one. The total
    /// is doubled in FinishGame after a continue, then credited by Award.
    /// </summary>
    public int coinCollected;
    
	public void InitProcessingComponents() {
        GameplayController gCtrl = GameplayController.instance;
        
        gCtrl.mapController.tileManager = new TileManagerMatch3();
        gCtrl.mapController.tileSpawner = new TileSpawnerGravity(gCtrl.mapController);
        gCtrl.mapController.mapConditionChecker = new MapConditionCheckerMatch3(gCtrl.mapController);
        gCtrl.mapController.gameInputProcessor = new InputProcessorMatch3(gCtrl.mapController);
        gCtrl.mapController.gameInputControl = new InputControlMatch3(gCtrl.mapController);

        gCtrl.touchInputHandler.SetInputReceiver(gCtrl.mapController.gameInputControl);

        GameConsts.ENABLE_SWAP_WHILE_PROCESS = true;

        gCtrl.mapController.LoadMap();
        // Red and green coin gems join the random tile pool after LoadMap, with 5 and 1 passed as
        // the second argument of AddRandomTileType.
        gCtrl.mapController.tileManager.AddRandomTileType(new TileData(TileData.TileType.COIN_GEM, TileData.TileColor.RED, 1, 0), 5);
        gCtrl.mapController.tileManager.AddRandomTileType(new TileData(TileData.TileType.COIN_GEM, TileData.TileColor.GREEN, 1, 0), 1);
        gCtrl.InitObjectives();

        gCtrl.hudController.InitHUD();

        gCtrl.boosterController.ResetBoosters();
        gCtrl.mapEventController.ResetInstance();

        coinCollected = 0;
        IsUsedContinue = false;

        AnalyticsManager.SendLogScreen("Rush");
        AdsManager.ShowBanner();
        AudioController.PlayBGM("bgm_game_rush");
    }

    /// <summary>
    /// Starts the game at once instead of showing a goals popup, and returns 0.
    /// </summary>
    public float ShowPrepareMessage() {
        GameplayController.instance.StartGame();
        
        return 0.0f;
    }

    public bool IsCompleted() {
        return GameplayController.instance.mapController.isObjectiveFinished;
    }

    /// <summary>
    /// Only TimeRemain is checked; MoveRemain plays no part in this mode.
    /// </summary>
    public bool IsRanOutOfResource() {
        return GameManager.Instance.TimeRemain <= 0.0f;
    }

	public void OnAcceptContinue(bool accept) {
        // Once the popups hide, accepting adds 30 time and restores input. Declining sweeps
        // special gems, then starts the final processing phase.
        LeanTween.delayedCall(GamePopupManager.Instance.HideAllPopup(), () => {
            if (accept) {
                GameManager.Instance.TimeRemain += CONTINUE_ADD_TIME;
                GameplayController.instance.isReceivingInput = true;
                IsUsedContinue = true;
            } else {
                GameplayController.instance.mapEventController.SweepSpecialGem(GameplayController.instance.mapController);
                GameplayController.instance.mapController.StartProcessingPhase();
                
                GameplayController.instance.executeFlag = true;
                GameplayController.instance.cascadeFlag = true;
            }
        });
	}

	/// <summary>
	/// isWinning is only passed on to the recursive call. The first call always offers the
	/// continue, and any later call ends the run.
	/// </summary>
	public void PreEndingPhase(bool isWinning) {
        Debug.Log("PreEndingPhase");
        
        if (!IsContinued) {
            IsContinued = true;
            
            int limitMode = (int)MapData.LimitMode.Time;
            int quantum = CONTINUE_ADD_TIME;
            // Price 0 and false as the fourth argument, unlike the paid challenge offer. If
            // SetContinueInfo still returns false, the recursive call ends the run because
            // IsContinued is already set.
            bool hasEnoughMoney = GamePopupManager.Instance.popupControllerContinue.SetContinueInfo(0, 
                limitMode, 
                quantum, 
                false, 
                "Want to continue and <#FF7163>DOUBLE</color> the rewards?");
            
            if (hasEnoughMoney) {
                GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupControllerContinue, true);
            } else {
                PreEndingPhase(isWinning);
            }
            
            GameplayController.instance.isReceivingInput = false;
            GameplayController.instance.mapController.HideGridSelector();
            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.boosterController.DisposeAbility();
        } else {
            // Ending: input and helpers are turned off, special gems are swept, then a processing
            // phase starts with executeFlag and cascadeFlag set.
            GameplayController.instance.preEndingFlag = true;
            GameplayController.instance.isReceivingInput = false;
            GameplayController.instance.mapController.HideGridSelector();
            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.boosterController.DisposeAbility();
            
            GameplayController.instance.mapEventController.SweepSpecialGem(GameplayController.instance.mapController);
            GameplayController.instance.mapController.StartProcessingPhase();
            GameplayController.instance.executeFlag = true;
            GameplayController.instance.cascadeFlag = true;
        }
	}

	public bool EndingPhase() {
        Debug.Log("EndingPhase");
		return GameplayController.instance.mapEventController.SweepSpecialGem(GameplayController.instance.mapController);
	}

	public bool PostEndingPhase() {
        Debug.Log("PostEndingPhase");
		// No bonus points are added after the ending phase.
		return false;
	}

	/// <summary>
	/// Keeps the higher of the stored score and the current Point. Nothing is unlocked and no stars
	/// are stored.
	/// </summary>
	public void SaveResult() {
		string lvlName = Game.levelManager.currentLevelData.levelName;
		if (Game.savingManager.GetLevelScore(lvlName) < GameManager.Instance.Point) {
			Game.savingManager.SaveLevelScore(lvlName, GameManager.Instance.Point);
		}
	}

	public void Award() {
		Game.currencyManager.Credit(CurrencyManager.Currency.COIN, coinCollected);
	}

	/// <summary>
	/// A win and a loss follow the same path: the result is saved, coins are credited and the rush
	/// popup is shown.
	/// </summary>
	public void FinishGame(bool isWinning) {
        if (!IsUsedContinue) {
            AdsManager.ShowInterstitial();
        } else {
            // A used continue doubles the coins, so 12 becomes 24, before Award credits them
            // inside the delayed call.
            coinCollected += coinCollected;
        }
        
        LeanTween.delayedCall(0.2f, () => {
            AdsManager.HideBanner();
            SaveResult();
            Award();
            
            AudioController.PlaySFX("sfx_pass");
            
            LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.5f), () => {
                GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupFinishRush, true);
                GamePopupManager.Instance.popupFinishRush.RefreshInfo(coinCollected);	
            });
        });

		// The achievement check, the rush_one_level reset and the high-score submission all run at
		// once. They come before the 0.2 second delayed block that saves the score and credits
		// coins.
		Game.achievementManager.checkAchievements(null);

		Game.achievementManager.resetProperties(new System.Collections.Generic.List<string>() {"rush_one_level"});
        Game.gameServicesManager.SubmitHighScore("rush_high_score", GameManager.Instance.Point);
	}

	public float OnPreTileClear(Tile tile) {
		return -1.0f;
	}

	public void OnPostTileClear(Tile tile) {
		// A coin gem of any color other than red or green gives 0 but still calls
		// UpdateObjectiveStep. Tiles that are not coin gems go to CollectTile, as in the challenge
		// mode.
		if (tile.tileData.tileType == TileData.TileType.COIN_GEM) {
			int coinReward = 0;
			if (tile.tileData.tileColor == TileData.TileColor.RED) {
				coinReward = 1;
			} else if (tile.tileData.tileColor == TileData.TileColor.GREEN) {
				coinReward = 3;
			}
			
			coinCollected += coinReward;

			GameplayController.instance.mapController.UpdateObjectiveStep(coinReward);
		} else {
			GameplayController.instance.mapEventController.CollectTile(tile);
		}
	}

	/// <summary>
	/// Adds 1 to an achievement counter for each bomb gem, any of the four lightning gem types, or
	/// a magic gem created.
	/// </summary>
	public void OnTileCreated(Tile tile) {
		if (tile.tileData.tileType == TileData.TileType.BOMB_GEM) {
			Game.achievementManager.addValue("property_match_10_bomb", 1);
		}

		if (tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT
		    || tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT
		    || tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_HORIZONTAL
		    || tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_VERTICAL) {
			Game.achievementManager.addValue("property_match_10_lightning", 1);
		}

		if (tile.tileData.tileType == TileData.TileType.MAGIC_GEM) {
			Game.achievementManager.addValue("property_match_5_magic", 1);
		}
	}

	public void OnGridModChanged(Grid grid, GridData.GridModType modType, int oldModData){}
	public void OnGridPassiveModChanged(Grid grid, GridData.GridPassiveModType modType, int oldModData) {}

	public void OnMatch(int length, TileData.TileColor color = TileData.TileColor.NONE){}
}
