/*
 * Implements a countable booster that, while selected, tracks which grid cell lies under the
 * pointer and, when activated, runs one of four ability routines chosen by its type. Update
 * refreshes selectedGrid only while isSelected is set, so the base class OnRelease can activate on
 * the cell last hovered. A successful Activate spends one charge, resets the filler for
 * non-instant fillers, deselects, refreshes the counter label and removes one item from the
 * inventory manager. Whatever the outcome, Activate schedules a callback that slides the sprite
 * home and restarts the board's processing phase.
 */
using UnityEngine;
using TMPro;

public class Booster : UsableItem
{
    public enum BoosterType
    {
        HAMMER,DYNAMITE,ROCKET,SPIRAL
    }

    public BoosterType type;

    public TextMeshPro counterDisplay;

    private void Awake()
    {
        // Shows the serialized counter as soon as the object wakes, before any use changes it.
        this.UpdateDisplay();
    }

    private void Update()
    {
        if (this.isSelected)
        {
            Vector3 nextPosition = new Vector3(TouchInputHandler.GetLatestTouchPosition().x, TouchInputHandler.GetLatestTouchPosition().y, this.transform.position.z);
            // The raycast runs again only when the touch position changes, but getCurrentGrid
            // reads Input.mousePosition, so the touch value only detects movement.
            if (nextPosition != this.lastPosition)
            {
                this.lastPosition = nextPosition;
                this.selectedGrid = this.getCurrentGrid();
            }
        }
    }

    public override void Reset()
    {

    }

    public override bool IsUsable()
    {
        // Only the counter matters here, unlike the base check, which also needs a full filler; a
        // negative counter therefore counts as usable.
        if (this.counter == 0)
            return false;
        else
            return true;
    }

    public override void UpdateDisplay()
    {
        if (this.counterDisplay != null)
        {
            // The "00" format pads to two digits, so 5 shows as 05 while 123 still shows as 123.
            this.counterDisplay.SetText(this.counter.ToString("00"));
        }
    }

    public override void OnFailedToUse()
    {
        this.Deselect();
        // The shop popup is refreshed before it is shown, so tapping a booster with no charges
        // opens the shop.
        GamePopupManager.Instance.popupShop.Refresh(true);
        GamePopupManager.Instance.ShowPopup(GamePopupManager.Instance.popupShop);
    }

    public override void Select()
    {
        this.isSelected = true;
        this.OnSelect();
    }

    public override void OnSelect()
    {
        this.itemSprite.localScale = new Vector3(1.2f, 1.2f, 1f);
        GameObjectUtilities.SetSortingLayer(this.itemSprite.gameObject, GameConsts.LAYER_HIGHLIGHTED);
    }

    public override void OnDeselect()
    {
        this.itemSprite.localScale = Vector3.one;
        GameObjectUtilities.SetSortingLayer(this.itemSprite.gameObject, GameConsts.LAYER_NORMAL);
    }

    /// <summary>
    /// Hammer and rocket take delay by ref to report an animation length; for now every type
    /// leaves it at zero.
    /// </summary>
    public override bool Activate(Grid g = null)
    {
        bool result = false;

        float delay = 0f;

        switch (this.type)
        {
            case BoosterType.DYNAMITE:
                result = AbilityDynamite.Activate(g);
                break;

            case BoosterType.HAMMER:
                result = AbilityHammer.Activate(g, this.itemSprite.gameObject, ref delay);
                break;

            case BoosterType.ROCKET:
                    result = AbilityRocket.Activate(g, this.itemSprite.gameObject,ref delay);
                break;

            case BoosterType.SPIRAL:
                result = AbilitySpiral.Activate(g);
                break;
        }

        if (result)
        {
            // The guard keeps a zero counter from going negative; a negative counter is left
            // unchanged.
            if (this.counter > 0)
                this.counter--;

            if (this.fillerType != ItemFillerType.INSTANT)
                this.filler = 0f;

            this.Deselect();
            this.UpdateDisplay();
            Game.inventoryManager.SubItem(this.type, 1);

            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;
        }

        // Runs on success and failure alike, so even a rejected use moves the sprite back,
        // restarts the processing phase and sets dropFlag.
        LeanTween.delayedCall(delay, () => {
            this.MoveSpriteBackToRoot();
            GameplayController.instance.mapController.StartProcessingPhase(false);
            GameplayController.instance.dropFlag = true;
        });

        return result;
    }

    Grid getCurrentGrid()
    {
        // Converts the pointer to world space; the zero-direction ray then only hits colliders at
        // that point that pass touchInputMask.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        this.hit = Physics2D.Raycast(mousePosition, Vector2.zero, Mathf.Infinity, this.touchInputMask);

        if (this.hit.collider != null)
        {
            GameObject g = this.hit.transform.gameObject;

            // Yields null both when nothing is hit and when the hit object has no Grid component.
            Grid grid = g.GetComponent<Grid>();

            return grid;
        }

        return null;
    }

    public void MoveSpriteBackToRoot()
    {
        // Cancelling pending tweens first stops an earlier move from fighting this 0.2 second
        // slide back to the local origin.
        LeanTween.cancel(this.itemSprite.gameObject);
        LeanTween.moveLocal(this.itemSprite.gameObject, Vector3.zero, 0.2f);
    }
}
