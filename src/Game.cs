/*
 * Persistent bootstrap object. The first instance survives scene loads, publishes its
 * inspector-assigned managers as static fields, prepares LeanTween and restores saved audio mute
 * flags, while any later copy destroys itself. Start then runs the mobile referrer setup and
 * starts game services. Player prefs are flushed on quit and on each scene load.
 */
using UnityEngine;

public class Game : MonoBehaviour {
    public static Game Instance;

    #region Manager
    public static CurrencyManager currencyManager;
    public static InventoryManager inventoryManager;
    public static SavingManager savingManager;
    public static LevelManager levelManager;
    public static AchievementManager achievementManager;
    public static GameServicesManager gameServicesManager;

    public CurrencyManager currencyManagerInstance;
    public InventoryManager inventoryManagerInstance;
    public SavingManager savingManagerInstance;
    public LevelManager levelManagerInstance;
    public AchievementManager achievementManagerInstance;
    public GameServicesManager gameServicesManagerInstance;
    #endregion

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // Sets LeanTween's tween capacity to 512 before any tween is created.
            LeanTween.init(512);

            currencyManager = currencyManagerInstance;
            inventoryManager = inventoryManagerInstance;
            savingManager = savingManagerInstance;
            levelManager = levelManagerInstance;
            achievementManager = achievementManagerInstance;
            gameServicesManager = gameServicesManagerInstance;

            // Runs in Awake so the saved mute state applies before other objects start music. The
            // toggles also write the flags back and flush.
            LoadAudioConfig();

            Application.targetFrameRate = 60;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
      InitSoomlaGROW();
      gameServicesManager.StartServices();
    }

    private void InitSoomlaGROW()
    {
      // Only mobile builds store the referrer value in Soomla's key-value storage.
      if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
      {
        Soomla.KeyValueStorage.SetValue("soomla.referrer", "JalbetixStudio");
      }
    }

    private void LoadAudioConfig()
    {
      AudioController.ToggleSFXMute(Utilities.PlayerPrefs.GetBool("sfx_mute", false));
      AudioController.ToggleBGMMute(Utilities.PlayerPrefs.GetBool("bgm_mute", false));
    }

    void OnApplicationQuit()
    {
       Utilities.PlayerPrefs.Flush();
    }

    void OnLevelWasLoaded(int level)
    {
       Utilities.PlayerPrefs.Flush();
    }
}
