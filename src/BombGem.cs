/*
 * Static hooks for a bomb gem: upgrading it detonates a square around its grid, clearing reuses
 * the normal gem's clear, and redrawing picks a colour sprite with a spread effect. Activate can
 * show a pooled explosion, then after a delay collects every grid within range and executes each
 * idle tile on them. A gameplay counter is raised for the whole sequence and lowered when it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class BombGem {

    public static void OnCreated(Tile tile)
    {
        
    }

    public static float TransformProcess(Tile tile)
    {
        EffectManager.Instance.PlayOneShotEffect("monster_transform", tile.transform.position, 1.0f);
        return 0.1f;
    }

    public static void OnUpgrade(Tile tile)
    {
        Activate(tile.grid);
    }
    
    public static void OnTurnEnded(Tile tile)
    {
        
    }

    public static float OnClear(Tile tile)
    {
        float dur = 0.3f;
        // The 0.3 default is overwritten, so the duration comes from NormalGem.OnClear.
        dur = NormalGem.OnClear(tile);
        return dur;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        // The sprite name is "Orb" plus the colour's enum number, e.g. a colour with value 3 gives
        // "Orb3".
        tile.SetTileSprite("Orb" + (int)tile.tileData.tileColor);
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect("enchanted-spread");
    }

    /// <summary>
    /// range is the half-width of the square: range 1 visits offsets -1 to 1 on both axes, a 3x3
    /// block of nine positions including the centre. Positions off the map are skipped.
    /// </summary>
    public static void Activate(Grid grid, int range = 1, bool defaultEffect = true)
    {
        
        if(grid == null)
            return;

        float wait = 0;
        if(defaultEffect)
        {
            GameObject eff = ObjectManager.Instance.GetBundleEffect("explosion");
            eff.transform.position = new Vector3(grid.transform.position.x, grid.transform.position.y, -10.0f);
            eff.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);	
            eff.SetActive(true);

            // With the explosion shown, the clearing waits 0.4 s, and the pooled effect itself is
            // returned after 1.45 s.
            wait = 0.4f;
            LeanTween.delayedCall(1.45f, ()=>
            {
                ObjectManager.Instance.ReturnBundleEffect(eff);
            });
        }

        LeanTween.delayedCall(wait, ()=>{

            List<Grid> gridList = new List<Grid>();

            MapController map = grid.mapController;
            int xPos = grid.PositionX;
            int yPos = grid.PositionY;

            for(int i = -range; i <= range; i++)
            {
                for(int j = -range; j <= range; j++)
                {
                    Grid tGrid = map.GetGridAtXY(xPos + i, yPos + j);
                    if(tGrid != null)
                    {
						// The same grid is only added once, so no tile is executed twice by one
						// blast.
						if(!gridList.Contains(tGrid))
							gridList.Add(tGrid);
                    }
                }
            }

            for(int i = 0; i < gridList.Count; i++)
            {
                Grid affectedGrid = gridList[i];
                if(affectedGrid != null)
                {
                    Tile tile = affectedGrid.GetTile();
                    // Tiles already moving or being cleared are left alone; the rest get value 5
                    // before being executed.
                    if(tile != null && !tile.isMoving && !tile.isOnClearingProcess)
                    {
                        tile.SetValue(5);
                        grid.mapController.ExecuteTile(tile, affectedGrid, false, false);
                    }
                }
            }
        });

        // The counter stays raised until 0.4 s after the clearing starts: 0.8 s in all with the
        // effect, 0.4 s without.
        wait += 0.4f;

        GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(wait, ()=>{
            GameplayController.instance.gameInterceptorCount--;
        });

        AudioController.PlaySFX("sfx_bomb");
    }
}
