/*
 * Holds the current level's limits and star thresholds as a singleton, and slides
 * gameMasterTransform between the menu, title and gameplay positions. A level starts through
 * InitializeGameScene, which clears the status, reads the map named by the level manager's current
 * level, and only then asks GameplayController to build the game, so the controller sees the new
 * limits. GameplayController and GamePopupManager are reached through their static instances. The
 * interceptor count that GameScreenController raises during fades blocks the Escape handling here.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    [HideInInspector]
    public MapData loadedMapData;
    public int Point;
    public MapData.LimitMode LimitType;
    public int LimitCount;
    public float TimeRemain;
    public int MoveRemain;
    public int[] StarRequire;
    public static GameManager Instance;

    /// <summary>
    /// Tracks which of the three positions gameMasterTransform was last sent to; only GAME_AREA
    /// lets Escape open the pause popup.
    /// </summary>
    private GameSceneArea currentArea;
    public Transform gameMasterTransform;
    public Vector2 GameplaySceneCoor;
    public Vector2 MenuSceneCoor;
    public Vector2 TitleSceneCoor;

    private enum GameSceneArea{
        MENU_AREA,
        TITLE_AREA,
        GAME_AREA
    }

    #region Monobehavior

    void Awake() {
        // Instance is set here, so other scripts must not read GameManager.Instance before this
        // Awake runs. StarRequire is allocated before ResetStatus because ResetStatus writes its
        // three slots.
        Instance = this;
        StarRequire = new int[3];
        ResetStatus();
        RefreshGlobalItem();
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape is ignored while any interceptor is active, such as during a black-screen
            // fade, and also when an open popup consumes the back key; only after both checks does
            // gameplay pause.
            if (GameplayController.instance.gameInterceptorCount == 0) {
                if (!GamePopupManager.Instance.BackKeyHandler()) {
                    if(currentArea == GameSceneArea.GAME_AREA) {
                        GameplayController.instance.Pause(true);
                        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupPause, false);
                    }
                }
            }
        }
	}

	#endregion

    #region setter & getter

	/// <summary>
	/// LimitCount is left alone, so it keeps the last level's value until LoadLevelInfomation
	/// overwrites it.
	/// </summary>
	public void ResetStatus() {
		Point = 0;
		LimitType = MapData.LimitMode.Time;
		TimeRemain = 0;
		MoveRemain = 0;
        for (int i = 0; i < 3; i++) {
			StarRequire[i] = 0;
		}
	}

	/// <summary>
	/// The map's single limit count fills LimitCount and either TimeRemain or MoveRemain, depending
	/// on the mode. The other remaining field keeps whatever ResetStatus left, so ResetStatus
	/// should run first.
	/// </summary>
	public void LoadLevelInfomation(string mapName) {
		loadedMapData = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir(mapName));
		Instance.LimitType = loadedMapData.GetLimitType();
		Instance.LimitCount = loadedMapData.GetLimitCount();
		if(Instance.LimitType == MapData.LimitMode.Time) {
			Instance.TimeRemain = loadedMapData.GetLimitCount();
		} else {
			Instance.MoveRemain = loadedMapData.GetLimitCount();
		}
		for(int i = 0 ; i < 3 ; i++) {
			StarRequire[i] = loadedMapData.GetStarRequire(i);
		}
	}

	/// <summary>
	/// Both counters drop by one whatever the mode; GetCurrentStar reads only the one matching
	/// LimitType.
	/// </summary>
	public void ReduceLimit(){
		TimeRemain -= 1;
		MoveRemain -= 1;
	}

	public MapData.LimitMode GetLimitType(){
		return LimitType;
	}
	public int GetLimitCount(){
		return LimitCount;
	}
	public int GetStarRequire(int level){
		return StarRequire[level];
	}
    /// <summary>
    /// The remaining fraction is tested against thresholds from highest to lowest, and the first
    /// one met gives the star count. If the rate were 0.25, 30 moves left of 100 gives 0.3, which
    /// misses 0.5 for two stars but meets 0.25, so it returns 1. The i = 0 threshold is zero, so
    /// any non-negative fraction returns at least 0 inside the loop.
    /// </summary>
    public int GetCurrentStar() {
        float limitCur = (Instance.GetLimitType() == MapData.LimitMode.Time) ? Instance.TimeRemain : (float)Instance.MoveRemain;
        float remainFraction = limitCur / Instance.GetLimitCount();

        for (int i = 2; i >= 0; i--) {
            float threshold = GameConsts.RATE_STAR_REQUIRE * i;
            if (remainFraction >= threshold) {
                return i;
            }
        }
        return 0;
    }

    #endregion

    #region Global Items

    public void RefreshGlobalItem() {
    }

    #endregion

    #region Utility

    /// <summary>
    /// The order matters: status is cleared, then limits are loaded, then the controller is
    /// initialised with those values.
    /// </summary>
    public void InitializeGameScene() {
        Instance.ResetStatus();
        Instance.LoadLevelInfomation(Game.levelManager.currentLevelData.customData);
        GameplayController.instance.InitGame();
    }

    public void ReplayLevel() {
        InitializeGameScene();
    }

    /// <summary>
    /// When the pack has no next level, this falls back to the level or mode selector instead of
    /// starting a scene.
    /// </summary>
    public void NextLevel() {
        if (Game.levelManager.LoadNextLevel()) {
            InitializeGameScene();
        } else {
            ShowLevelSelect();
        }
    }

    public void ShowHome() {
        Debug.Log("Show Home");
        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupControllerMainMenu, true);
    }

    public void ShowModeSelect() {
        Debug.Log("Show Mode Select");
        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupControllerModeSelect, true);
    }

    public void ShowLevelSelect()
    {
        Debug.Log("Show Level Select");
        // Packs flagged backToLevelSelect refresh and show their level selector; other packs go to
        // mode selection.
        if (Game.levelManager.currentPack.backToLevelSelect) {
            GamePopupManager.Instance.popupControllerLevelSelect.RefreshSelector(Game.levelManager.currentPack);
            GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupControllerLevelSelect, true);
        }else{
            ShowModeSelect();
        }
    }

    /// <summary>
    /// Returns a fixed 0.75-second wait that callers use to schedule their next step; ShowGameScene
    /// returns the same wait and does nothing else.
    /// </summary>
    public float HideGameScene() {
        float timeRequire = 0;
        GameplayController.instance.mapController.HideGridSelector();
        GameplayController.instance.mapController.HideHelp();
        timeRequire += 0.75f;
        return timeRequire;
    }
    public float ShowGameScene() {
        float timeRequire = 0;
        timeRequire += 0.75f;
        return timeRequire;
    }

    /// <summary>
    /// Returns the tween time plus 0.2 seconds as the delay callers should wait. The menu and title
    /// moves also stop the gameplay flow before tweening.
    /// </summary>
    public float MoveToPlayArea(float moveTime = 0.5f) {
        currentArea = GameSceneArea.GAME_AREA;
		LeanTween.move(gameMasterTransform.gameObject, new Vector2(GameplaySceneCoor.x, GameplaySceneCoor.y), moveTime);
		return moveTime + 0.2f;
    }
    public float MoveToMenuArea(float moveTime = 0.5f) {
        currentArea = GameSceneArea.MENU_AREA;
        GameplayController.instance.StopGameplayFlow();
        LeanTween.move(gameMasterTransform.gameObject, new Vector2(MenuSceneCoor.x, MenuSceneCoor.y), moveTime);
        return moveTime + 0.2f;
    }
	public float MoveToTitleArea(float moveTime = 0.5f) {
		currentArea = GameSceneArea.TITLE_AREA;
		GameplayController.instance.StopGameplayFlow();
		LeanTween.move(gameMasterTransform.gameObject, new Vector2(TitleSceneCoor.x, TitleSceneCoor.y), moveTime);
		return moveTime + 0.2f;
	}
    #endregion
    
}
