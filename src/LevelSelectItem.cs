/*
 * Fills one level button in a recycled list. From a zero-based id it looks up the level in the
 * current pack, reads its save data, and sets the sprite, labels, stars and touch collider.
 */
using UnityEngine;
using TMPro;

public class LevelSelectItem : MonoBehaviour, DynamicListListenerInterface
{
    public tk2dSprite buttonSprite;
    public tk2dSprite[] starSprites;
    public TextMeshPro textLevel;
    public TextMeshPro textHiscore;
    public BoxCollider2D touchCollider;

    public int ID = -1;

    public SavedData data;

    public void OnReloadContent(int id)
    {
        ID = id;
        // Ids are zero-based, so id 0 is shown as level 1.
        textLevel.SetText("{0}", id + 1);

        LevelData levelData = Game.levelManager.GetLevelData(Game.levelManager.currentPack, id);
        data = Game.savingManager.GetSavedData(levelData.levelName);
        if(data.completed)
        {
            buttonSprite.SetSprite("level-on");
            SetButtonInteractable(true);

            textLevel.gameObject.SetActive(true);
            textHiscore.gameObject.SetActive(true);
        }
        else if(data.unlocked || id == 0)
        {
            // The first level is always playable, even without save data marking it unlocked.
            buttonSprite.SetSprite("level-on");
            SetButtonInteractable(true);

            textLevel.gameObject.SetActive(true);
            textHiscore.gameObject.SetActive(true);
        }
        else
        {
            buttonSprite.SetSprite("Level-off");
            SetButtonInteractable(false);

            textLevel.gameObject.SetActive(false);
            textHiscore.gameObject.SetActive(false);
        }

        textHiscore.SetText("{0}", data.highscore);
        int star = data.star;
        for(int i = 0; i < 3; i++)
        {
            // Shows the first sprites up to the saved star count. For example, star 2 shows
            // sprites 0 and 1 and hides sprite 2.
            if(i < star)
                starSprites[i].gameObject.SetActive(true);
            else
                starSprites[i].gameObject.SetActive(false);
        }
    }

    private void SetButtonInteractable(bool interactable)
    {
        // In debug mode, locked levels stay tappable.
        touchCollider.enabled = interactable || GameConsts.DEBUG_MODE;
    }
}
