/*
 * A selectable usable item whose only type, STAFF_SKILL, hands activation to AbilityBombBird on a
 * chosen grid. While selected, Update re-raycasts whenever the touch point moves and stores the
 * hit Grid in selectedGrid. IsUsable requires filler to reach activeCost. A successful Activate
 * decrements counter, spends charge for kill-filled items, deselects and resets the help delay.
 * Either way, a delayed call returns the sprite and starts a processing phase with dropFlag set.
 */
using UnityEngine;

public class Ability : UsableItem
{
	public enum AbilityType
	{
		STAFF_SKILL,
	}

	public AbilityType type;
	public float activeCost;

	public Ability()
	{
		this.type = AbilityType.STAFF_SKILL;
		this.activeCost = 0f;
	}

	void Awake()
	{
		this.UpdateDisplay();
	}

	void Update()
	{
		if (this.isSelected)
		{
			// Keeps the item's own z, so the comparison below reacts only to a change in the
			// touch's x or y.
			Vector3 cpos = new Vector3(TouchInputHandler.GetLatestTouchPosition().x, TouchInputHandler.GetLatestTouchPosition().y, this.transform.position.z);
			if (cpos != this.lastPosition)
			{
				this.lastPosition = cpos;
				// The grid comes from Input.mousePosition, not from cpos; cpos only decides when
				// to query again.
				this.selectedGrid = this.getCurrentGrid();
			}
		}
	}

	public override void Reset()
	{
		base.SendMessage("OnReset");
	}

	public override bool IsUsable()
	{
		// A cost of zero or less is always usable; activeCost 0.5 with filler 0.3 returns false.
		if (this.activeCost > 0 && this.filler < this.activeCost)
		{
			return false;
		}
		return true;
	}

	public override void UpdateDisplay()
	{
	}

	public override void OnFailedToUse()
	{
	}

	public override void Select()
	{
		this.isSelected = true;
		this.OnSelect();
	}

	public override void OnSelect()
	{
		this.itemSprite.localScale = new Vector3(1.2f, 1.2f, 1f);
		GameObjectUtilities.SetSortingLayer(this.itemSprite.gameObject, GameConsts.LAYER_HIGHLIGHTED, true);
	}

	public override void OnDeselect()
	{
		this.itemSprite.localScale = Vector3.one;
		GameObjectUtilities.SetSortingLayer(this.itemSprite.gameObject, GameConsts.LAYER_NORMAL, true);
	}

	public override bool Activate(Grid g = null)
	{
		bool res = false;
		float time = 0f;
		switch (this.type)
		{
			case AbilityType.STAFF_SKILL:
				res = AbilityBombBird.Activate(g);
				break;
			default:
				break;
		}

		if (res)
		{
			if (this.counter > 0) this.counter--;
			
			if (this.fillerType == ItemFillerType.KILL)
			{
				// Charge is spent only for kill-filled items; other filler types keep their
				// value.
				this.filler -= this.activeCost;
			}
	
			this.Deselect();
			this.UpdateDisplay();
			GameplayController.instance.mapController.HideHelp();
			GameplayController.instance.helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;
		}
		// time stays 0, and this call is scheduled even when res is false, so the selection
		// interaction ends either way.
		LeanTween.delayedCall(time, delegate ()
		{
			this.MoveSpriteBackToRoot();
			GameplayController.instance.mapController.StartProcessingPhase(false);
			GameplayController.instance.dropFlag = true;
		});
		return res;
	}

	private Grid getCurrentGrid()
	{
		Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// A zero direction makes the raycast report only a collider under the point, filtered by
		// touchInputMask.
		this.hit = Physics2D.Raycast(touchPos, Vector2.zero, Mathf.Infinity, (int)this.touchInputMask);
		if (this.hit.collider != null)
		{
			GameObject selectedObject = this.hit.transform.gameObject;
			return selectedObject.GetComponent<Grid>();
		}
		return null;
	}

	public void MoveSpriteBackToRoot()
	{
		LeanTween.cancel(this.itemSprite.gameObject);
		LeanTween.moveLocal(this.itemSprite.gameObject, Vector3.zero, 0.2f);
	}
}
