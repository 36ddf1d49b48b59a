/*
 * Runs the in-game booster bar: a list of usable items whose filler grows either with time or with
 * kills, plus the one item the player has picked. Selecting an item sends gameplay touch input to
 * this controller, whose UpdateInput fires the item on the grid cell where a touch ends.
 * Deselecting hands touch input back to the map. Booster counts come from the inventory manager
 * when the bar is reset or reloaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterController : MonoBehaviour, IGameInputControl
{
    public List<UsableItem> itemList;

    public UsableItem selectedItem;

    public GameObject highlightObject;
    public tk2dSprite highlightBG;

    /// <summary>
    /// Full reset at level start. It refreshes stock counts for Booster items, then empties every
    /// item's filler before resetting and redrawing it.
    /// </summary>
    public void ResetBoosters()
    {
        for (int i = 0; i < itemList.Count; i++) {
            UsableItem item = itemList[i];
            if(item is Booster)
            {
                Booster booster = item as Booster;
                booster.counter = Game.inventoryManager.GetItemCount(booster.type);
            }

            item.filler = 0.0f;
            item.Reset();
            item.UpdateDisplay();
        }
    }

    /// <summary>
    /// A lighter refresh than ResetBoosters: only Booster stock counts and displays change, and
    /// fillers keep their values.
    /// </summary>
    public void LoadItemCounter()
    {
        for (int i = 0; i < itemList.Count; i++) {
            UsableItem item = itemList[i];
            if(item is Booster)
            {
                Booster booster = item as Booster;
                booster.counter = Game.inventoryManager.GetItemCount(booster.type);
                booster.UpdateDisplay();
            }
        }
    }

    public void UpdateTime()
    {
        for (int i = 0; i < itemList.Count; i++) {
            UsableItem item = itemList[i];
            if(item.fillerType == UsableItem.ItemFillerType.COOLDOWN)
            {
                // Called per frame. At a fillerRate of 0.1, a cooldown item gains 0.1 of filler
                // per second.
                item.filler += Time.deltaTime * item.fillerRate;
                item.UpdateDisplay();
            }
        }
    }

    public void UpdateKill(Vector3 position = new Vector3(), Tile tile = null)
    {
        for (int i = 0; i < itemList.Count; i++) {
            UsableItem item = itemList[i];
            if(item.fillerType == UsableItem.ItemFillerType.KILL)
            {
                // Only the first kill-filled item that is not yet full receives a star, because of
                // the break below. Full items are skipped.
                if(item.filler < 1.0f)
                {
                    LeanTween.delayedCall(Random.Range(0.0f, 0.1f), ()=> {
                        // Flight time is 0.15 s per unit of distance. A kill 10 units away flies
                        // for 1.5 s, scales up over 1.4 s and starts fading at 1.2 s.
                        float flightTime = Vector2.Distance(new Vector2(position.x, position.y), new Vector2(item.transform.position.x, item.transform.position.y)) * 0.15f;

                        GameObject starObject = ObjectManager.Instance.GetBundleEffect("kill_star", true);
                        starObject.transform.position = position;
                        tk2dSprite star = starObject.GetComponent<tk2dSprite>();
                        star.color = new Color(star.color.r, star.color.g, star.color.b, 1.0f);
                        Vector3 targetPosition = item.transform.position;
                        Vector3 zOffset = new Vector3(0.0f, 0.0f, -2f);
                        Vector3 curvePoint = new Vector3(item.transform.position.x + 1.5f, item.transform.position.y, item.transform.position.z);
                        // The start and end points are repeated because LeanTween's spline treats
                        // the first and last points as control points. The point 1.5 units right
                        // of the item bends the path.
                        Vector3[] path = new Vector3[] { starObject.transform.position + zOffset, starObject.transform.position + zOffset, curvePoint + zOffset, targetPosition + zOffset, targetPosition + zOffset };
                        LeanTween.scale(starObject, Vector3.one * 20f, flightTime - 0.1f);
                        // Filler is credited when the star arrives, not at the kill, and clamped
                        // to 1.0 so several stars in flight cannot overfill it.
                        LeanTween.moveSpline(starObject, path, flightTime).setEase(LeanTweenType.easeOutSine).setOnComplete(()=> {
                            item.filler += item.fillerRate;
                            if(item.filler > 1.0f)
                            {
                                item.filler = 1.0f;
                            }
                            item.UpdateDisplay();
                        });
                        LeanTween.delayedCall(flightTime - 0.3f, ()=> {
                            LeanTweenExtension.setSprite(LeanTween.alpha(starObject, 0.0f, 0.4f)).setEase(LeanTweenType.easeOutBounce).setOnComplete(()=> {
                                ObjectManager.Instance.ReturnBundleEffect(starObject);
                            });
                        });
                    });
                    break;
                }
            }
        }
    }

    public void DisposeAbility()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UsableItem item = itemList[i];
            if (item.isSelected)
            {
                item.Deselect();
            }
        }

        selectedItem = null;
    }

    public void SelectItem(UsableItem item)
    {
        if(selectedItem != null)
        {
            selectedItem.Deselect();
        }

        // Touch input now goes here, so the next released touch on a grid targets the item instead
        // of making a move.
        GameplayController.instance.touchInputHandler.SetInputReceiver(GameplayController.instance.boosterController);

        selectedItem = item;
        selectedItem.Select();

        SetHighLightVisible(true);
    }

    public void DeSelectItem()
    {
        GameplayController.instance.touchInputHandler.SetInputReceiver(GameplayController.instance.mapController.gameInputControl);

        selectedItem = null;

        // Hiding waits 0.1 s and is skipped if another item was selected in the meantime, so
        // switching items does not blink the highlight.
        LeanTween.delayedCall(0.1f, () =>
        {
            if (selectedItem == null)
            {
                SetHighLightVisible(false);
            }
        });
    }

    private void SetHighLightVisible(bool visible)
    {
        highlightObject.SetActive (visible);
    }

    #region IGameInputControl implementation

    public void UpdateInput (Vector2 pos, GameObject obj, GameEnum.InputState inState)
    {
        if (inState == GameEnum.InputState.END)
        {
            // Releases on objects without a Grid component, or with no item selected, are ignored.
            Grid grid = obj.GetComponent<Grid>();
            if (grid != null && selectedItem != null)
            {
                selectedItem.Activate(grid);
            }
        }
    }

    public void DisposeInput ()
    {
    }

    #endregion
}
