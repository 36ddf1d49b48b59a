/*
 * Defines the shared touch, selection and activation flow for items that spend a counter and may
 * need a refilled filler between uses. OnTouch is the entry point: it ignores input until the
 * gameplay controller reports a stable board, sends unusable items to OnFailedToUse, toggles a
 * selected item off, and otherwise either activates at once or hands the item to the booster
 * controller, depending on the trigger. OnRelease completes a targeted use by activating on
 * selectedGrid. Subclasses fill in the virtual hooks for display, selection visuals and the actual
 * effect.
 */
using UnityEngine;



using TMPro;

public class UsableItem : MonoBehaviour
{
    public enum ItemTrigger
    {
        AUTO,
        TARGETED,
        RANDOM_TARGETED,
        AOE,        
    }

    public enum ItemFillerType
    {
        INSTANT,
        COOLDOWN,
        KILL,        
    }

    public ItemTrigger trigger;

    public ItemFillerType fillerType;

    public LayerMask touchInputMask;

    public RaycastHit2D hit;

    public Transform itemSprite;

    public bool isSelected;

    public Grid selectedGrid;

    public Vector3 lastPosition;

    public int counter;

    public float fillerRate = 1f;

    public float filler = 1f;

    /// <summary>
    /// Use needs a nonzero counter and a full filler, so a filler of 0.5 blocks use even with
    /// charges left.
    /// </summary>
    public virtual bool IsUsable()
    {
        if(this.counter == 0)
            return false;

        if(this.filler < 1f)
            return false;

        return true;
    }

    public virtual void UpdateDisplay()
    {

    }

    public virtual void Reset()
    {
        
    }

    public virtual void OnFailedToUse()
    {

    }

    public virtual void Select()
    {
        
    }

    public virtual void OnSelect()
    {
        
    }

    public virtual void OnDeselect()
    {
        
    }

    /// <summary>
    /// Callers reach this through the virtual slot, so a subclass override decides the actual
    /// effect.
    /// </summary>
    public virtual bool Activate(Grid g = null)
    {
        bool result = false;
        
        if (result)
        {
            if (this.counter > 0)
                this.counter--;

            if (this.fillerType != ItemFillerType.INSTANT)
                this.filler = 0f;

            this.UpdateDisplay();

            GameplayController.instance.mapController.HideHelp();
            GameplayController.instance.helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;
        }

        return result;
    }

    public void OnTouch()
    {
        if (!GameplayController.instance.IsStablized())
            return;

        if (!this.IsUsable())
        {
            this.OnFailedToUse();
            return;
        }

        if (this.isSelected)
        {
            this.Deselect();
        }
        // Item is not selected before
        else
        {            
            // AUTO and RANDOM_TARGETED need no target from the player, so they fire at once with a
            // null grid and end unselected.
            if (this.trigger == ItemTrigger.AUTO || this.trigger == ItemTrigger.RANDOM_TARGETED)
            {
                this.Activate();
                this.isSelected = false;
            }
            else if (this.trigger == ItemTrigger.TARGETED || this.trigger == ItemTrigger.AOE)
            {
                // TARGETED and AOE items wait for a target, and the booster controller takes over
                // their selection.
                GameplayController.instance.boosterController.SelectItem(this);
            }
        }
    }

    public void OnRelease()
    {
        if (!this.isSelected)
            return;

        this.isSelected = false;
              
        // Only TARGETED items activate on release, and only over a grid; an AOE item or a release
        // off the board just clears the selection flag.
        if (this.trigger == ItemTrigger.TARGETED && selectedGrid != null)
        {
            if (this.Activate(this.selectedGrid))
            {
            }
            this.Deselect();
        }
    }

    public virtual void MoveSpriteBackToRoot()
    {
        LeanTween.cancel(this.itemSprite.gameObject);
        LeanTween.moveLocal(this.itemSprite.gameObject, Vector3.zero, 0.2f);
    }

    /// <summary>
    /// Clears selection both on the item and in the booster controller; only TARGETED and AOE items
    /// have their sprite moved back before the OnDeselect hook runs.
    /// </summary>
    public void Deselect()
    {
        this.isSelected = false;
        GameplayController.instance.boosterController.DeSelectItem();
        if (this.trigger == ItemTrigger.TARGETED || this.trigger == ItemTrigger.AOE)
            MoveSpriteBackToRoot();
        this.OnDeselect();
    }
}
