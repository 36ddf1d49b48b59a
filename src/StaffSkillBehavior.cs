/*
 * Drives a two-tier charge bar from an Ability's filler and, when enabled, fires an automatic
 * earthquake once the bar is full. Update copies filler into lastFiller while the game runs, eases
 * displayFiller toward it and clips the tier sprites. A full bar sets waitForAutoTrigger, and the
 * first Update with a stabilized board zeroes filler and runs the earthquake. The earthquake
 * highlights up to ten random normal gems and the staff over a black screen, clears the gems after
 * a screen effect, then restores the layers.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaffSkillBehavior : MonoBehaviour {
	public Ability abilityControl;
	public bool isAutoTriggerIfFull = false;
	public GameObject display;
	public GameObject highlightEffect;
	public tk2dClippedSprite firstTierColor;
	public tk2dClippedSprite secondTierColor;
	public float lastFiller;
	public float displayFiller;
	public tk2dSpriteAnimator increaseEffect;
    public Camera effectCamera;
    public bool waitForAutoTrigger = false;
    // Use this for initialization
    void Start () {
		this.OnReset();
	}
	
	void OnReset()
	{
		// Zeroes both values, so the bar empties at once instead of easing down.
		this.lastFiller = 0f; 
		this.displayFiller = 0f;
		this.UpdateDisplay();
        waitForAutoTrigger = false;
	}
	// Update is called once per frame
	void Update () {
		if (this.lastFiller != this.abilityControl.filler && GameplayController.instance.isGameStarted)
		{
			this.lastFiller = this.abilityControl.filler;
		}
		this.UpdateDisplay();

        if(waitForAutoTrigger && GameplayController.instance.IsStablized())
        {
            // Zeroing filler first lets the bar drain once Update copies it into lastFiller, so
            // the full-bar branch stops requesting another trigger.
            this.abilityControl.filler = 0;
            SelfActiveSkill();
            waitForAutoTrigger = false;
        }
	}
	
	private void UpdateDisplay()
	{
		//cung cap display
		this.displayFiller += (this.lastFiller - this.displayFiller) * 0.05f;
		// The line above moves displayFiller 5% of the gap each frame (lastFiller 1 from 0 gives
		// 0.05, then 0.0975). Once the gap is under 0.05 it snaps to lastFiller, so the easing
		// ends.
		if (Mathf.Abs(this.lastFiller - this.displayFiller) < 0.05f)
		{
			this.displayFiller = this.lastFiller;
		}

		//hien thi mau trang thai day hay chua
		if (this.lastFiller >= 1f && isAutoTriggerIfFull)
		{
			// Set on every frame while full; Update consumes it only after the board stabilizes.
			// The highlight effect keeps whatever state it had.
			this.waitForAutoTrigger = true;
            this.firstTierColor.clipTopRight = new Vector2(1f, 1f);
            this.secondTierColor.clipTopRight = new Vector2(1f, 1f);
        }
		else if (this.displayFiller > this.abilityControl.activeCost)
		{
			this.firstTierColor.clipTopRight = new Vector2(1f, 1f);
			// The second tier shows the part above activeCost scaled to the rest of the bar; cost
			// 0.5 with display 0.75 gives 0.25/0.5 = 0.5.
			this.secondTierColor.clipTopRight = new Vector2(1f, (this.displayFiller - this.abilityControl.activeCost)/(1f-this.abilityControl.activeCost));
			this.highlightEffect.SetActive(true);
		}
		else
		{
			// The first tier spans 0 to activeCost; cost 0.5 with display 0.25 gives 0.5, and
			// display equal to the cost fills it fully.
			this.firstTierColor.clipTopRight = new Vector2(1f, (this.displayFiller)/this.abilityControl.activeCost);
			this.secondTierColor.clipTopRight = new Vector2(1f, 0);
			this.highlightEffect.SetActive(false);
		}
	}

    private void SelfActiveSkill()
    {
        EarthQuake(10);
    }

	private void EarthQuake(int count)
	{
		GameplayController.instance.mapController.HideGridSelector();
        GameplayController.instance.mapController.HideHelp();
		List<Tile> selectedTile = new List<Tile>();
		MapController mapController = GameplayController.instance.mapController;
		for (int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid g1 = mapController.GridList[i];
			Tile t1 = g1.GetTile();
            if (t1 != null && t1.tileData.tileType == TileData.TileType.NORMAL_GEM)
            {
                selectedTile.Add(t1);
            }
		}

		// Drops random entries until at most count remain; with fewer candidates all of them are
		// kept.
		while (selectedTile.Count > count)
		{
			int index = Random.Range(0,selectedTile.Count);
			selectedTile.RemoveAt(index);
		}

        // Each HighlightObject call overwrites this value, so the layer returned for the last tile
        // is the one later restored on every tile.
        int oldTileLayer = 0;
        for (int i = 0; i < selectedTile.Count; i++)
        {
			Tile t1 = selectedTile[i];
            oldTileLayer = GameplayController.instance.gameScreenController.HighlightObject(t1.gameObject);
        }
        int oldStaffLayer = GameplayController.instance.gameScreenController.HighlightObject(this.gameObject);
		GameplayController.instance.gameScreenController.SetBlackScreenVisible(true, true);
		// Holds the interceptor count for the whole effect; the matching decrement runs in the
		// final delayed call. The board is processing before the tiles go, without a new turn, so
		// the earthquake costs no move.
		GameplayController.instance.gameInterceptorCount++;
		mapController.StartProcessingPhase(false);
		// With delayBetween at 0, all tiles clear together 0.5 s after the screen effect starts,
		// 0.8 s after this call.
		float delayBetween = 0.0f;
        float delayTime = 0.3f;
		float delayAfterEffect = 0.5f;
		LeanTween.delayedCall(delayTime, () =>
		{
			//show effect
            GameObject eff = ObjectManager.Instance.GetBundleEffect("explosion_screen", true);
            eff.transform.position = new Vector3(0f, 0f, -10f);
            eff.SetActive(true);
            LeanTween.delayedCall(2.0f, () => { ObjectManager.Instance.ReturnBundleEffect(eff); });
			//remove tiles by random
			for (int i = 0; i < selectedTile.Count; i++)
			{
                Tile t1 = selectedTile[i];
				LeanTween.delayedCall(i * delayBetween + delayAfterEffect, () =>
				{
					GameplayController.instance.mapController.ExecuteTile(t1, t1.grid, true, true);
				});
			}
		});

		// Runs at 0.3 + count × 0 + 1.4 = 1.7 s, after the clears at 0.8 s and before the screen
		// effect is returned at 2.3 s.
		LeanTween.delayedCall(delayTime + selectedTile.Count * delayBetween + 1.4f, () =>
		{
			GameplayController.instance.gameInterceptorCount--;
            for (int i = 0; i < selectedTile.Count; i++)
            {
				Tile t1 = selectedTile[i];
                GameplayController.instance.gameScreenController.DeHighlightObject(t1.gameObject, oldTileLayer);
            }
			GameplayController.instance.gameScreenController.SetBlackScreenVisible(false, true);
            GameplayController.instance.gameScreenController.DeHighlightObject(this.gameObject, oldStaffLayer);
		});
	}
}
