/*
 * Level select screen for a level pack. RefreshSelector resizes the scrolling list to the pack's
 * level count, totals completed levels and stars from saved data, and scrolls to a level.
 * SelectLevel hides all popups, then loads the chosen level and builds the game scene. The static
 * LastSelectedLevel outlives each instance and decides where the next refresh scrolls.
 */
using UnityEngine;

public class PopupControllerLevelSelect : MonoBehaviour, IPopupController
{

    public PopupControllerLevelSelectConfirm confirmWindow;
    public QuickDynamicList levelList;

    public TMPro.TextMeshPro levelCompletedText;
    public TMPro.TextMeshPro starCollectedText;

    /// <summary>
    /// A stored 0 counts as no pick, so picking level 0 also falls back to the highest unlocked
    /// level.
    /// </summary>
    public static int LastSelectedLevel = 0;

    public bool NeedBlackScreen()
    {
        return false;
    }

    public void RefreshSelector(LevelPackData packData)
    {
        if (!levelList.isInited)
        {
            levelList.Initialize();
        }

        levelList.SetItemCount(0);
        levelList.SetItemCount(packData.levelLimit);

        // Reads Game.levelManager.currentPack rather than packData, so both must be the same pack
        // for the totals to match the list.
        RefreshLevelsStatusAndStar();
    }

    private void RefreshLevelsStatusAndStar()
    {
        // Stays 0 when no level is unlocked.
        int maxUnlockedLevel = 0;
        int levelCompleted = 0;
        int starCollected = 0;

        LevelPackData currentLevelPack = Game.levelManager.currentPack;
        for (int i = 0; i < currentLevelPack.levelLimit; ++i)
        {
            LevelData levelData = Game.levelManager.GetLevelData(currentLevelPack, i);
            SavedData data = Game.savingManager.GetSavedData(levelData.levelName);

            if (data.completed)
            {
                ++levelCompleted;
            }
            starCollected += data.star;
            // The loop runs upward, so the last unlocked index wins; unlocked levels 0, 1 and 4
            // give 4.
            if (data.unlocked)
            {
                maxUnlockedLevel = i;
            }
        }

        levelCompletedText.SetText("{0}/{1}", levelCompleted, currentLevelPack.levelLimit);
        // Three stars per level form the maximum, so a 20-level pack shows out of 60.
        starCollectedText.SetText("{0}/{1}", starCollected, currentLevelPack.levelLimit * 3);

        if (LastSelectedLevel > 0)
        {
            this.MoveToLevel(currentLevelPack, LastSelectedLevel);
        }
        else
        {
            this.MoveToLevel(currentLevelPack, maxUnlockedLevel);
        }
    }

    public void MoveToLevel(LevelPackData pack, int levelID)
    {
        // The scroll value is the level's fraction of the pack; level 10 of 40 gives 0.25, and the
        // last level stays just below 1.
        float moveToPosition = (float)levelID / pack.levelLimit;

        levelList.scrollableArea.Value = moveToPosition;
        levelList.UpdateListGraphics();
    }

    public void SelectLevel(tk2dUIItem button)
    {
        LevelSelectItem item = button.GetComponent<LevelSelectItem>();

        if (item != null)
        {
            int lvID = item.ID;
            // Stored before loading so that the next RefreshSelector scrolls back to this level.
            LastSelectedLevel = lvID;

            float preHideTime = GamePopupManager.Instance.HideAllPopup();

            // The ID is captured in the lambda, and loading waits until the hide time reported by
            // the popup manager has passed.
            LeanTween.delayedCall(preHideTime, () =>
            {
                Game.levelManager.LoadLevel(lvID);
                GameManager.Instance.InitializeGameScene();
            });
        }
    }

    public float OnShow()
    {
        // The banner is hidden and the menu music is started each time the screen opens.
        AdsManager.HideBanner();
        AudioController.PlayBGM("bgm_menu", false);

        gameObject.SetActive(true);
        return 0.1f;
    }

    public float OnHide()
    {
        gameObject.SetActive(false);
        return 0.1f;
    }

    public bool OnBack()
    {
        Back();
        return false;
    }

    public void OnMessage(string message, string data)
    {

    }

    public void Back()
    {
        // Mode select opens only after the top popup's hide time has passed.
        float preHideTime = GamePopupManager.Instance.HideTopPopup();

        LeanTween.delayedCall(preHideTime, () =>
        {
            GameManager.Instance.ShowModeSelect();
        });
    }
}
