/*
 * Behaviour hooks for a monster tile that starts with value 50 and shows a health bar. At the end
 * of a turn, if it sits on a grid, it teleports by swapping places with a random coloured tile on
 * an unmodified normal grid, with teleport effects at both spots. Afterwards the tile it displaced
 * becomes mud, an ice bomb or stone, or its former grid gets frosted. OnTurnEnded reports 0.7 s as
 * the duration of this.
 */
using UnityEngine;

public class Monster
{
    public Monster()
    {
    }

    public static void OnCreated(Tile tile)
    {
        tile.SetValue(50);
    }

    public static float TransformProcess(Tile tile)
    {
        return 0;
    }

    public static void OnUpgrade(Tile tile){}

    public static float OnTurnEnded(Tile tile)
    {
        const float DELAY = 0.7f;
        if (tile.grid != null)
        {
            LeanTween.delayedCall(0.1f, delegate() {
                Activate(tile.grid);
            });
            return DELAY;
        }
        else
        {
            return 0;
        }
    }

    public static float OnClear(Tile tile)
    {
        float duration = 0.3f;
        LeanTween.scale(tile.gameObject, new Vector3(0, 0, 1), duration);
        // The 1 s spin outlasts the 0.3 s shrink, and only the 0.3 s shrink is returned.
        LeanTween.rotateAround(tile.gameObject, Vector3.back, 360, 1);
        return duration;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Monster");
        tile.SetTileActive(true);
        tile.SetTileEnhancerSprite("MonsterHealthBar");
        tile.SetTileEnhanceActive(true);
        // The bar width is health divided by 3, so health 2 shows two thirds of the bar.
        tile.enhancementRender.clipTopRight = new Vector2(tile.tileData.tileHealth/3f, 1);
        tile.SetTileBundleEffect(string.Empty);
        // setRepeat(-1) spins the body with no end, one full turn every 6 s.
        LeanTween.rotateAround(tile.mainRender.gameObject, Vector3.back, 360, 6).setRepeat(-1);
    }

    public static void Activate(Grid grid)
    {
        if (grid == null) return;
        Tile monsterTile = grid.GetTile();
        Grid targetGrid = null;
        int timeOut = 0;
        // Tries at most 50 random grids, and picks may repeat. If none qualifies, the monster
        // stays where it is.
        while (targetGrid == null && timeOut < 50)
        {
            Grid candidateGrid = grid.mapController.GridList[Random.Range(0, grid.mapController.GridList.Count)];
            if (candidateGrid.gridData.gridType == GridData.GridType.NORMAL_GRID && candidateGrid.gridData.gridModType == GridData.GridModType.NO_GRIDMOD && candidateGrid.GetTile() != null && candidateGrid.GetTile().isColored)
            {
                targetGrid = candidateGrid;
                break;
            }
            timeOut++;
        }
        if (targetGrid == null) return;

        Tile tileReplacedMonster = targetGrid.GetTile();
        // The tiles swap grids at once, but their transforms are reset to the grid centre only at
        // 0.4 s, after the teleport effects start at 0.2 s.
        targetGrid.SetTile(monsterTile);
        grid.SetTile(tileReplacedMonster);
        LeanTween.delayedCall(0.2f, () => {
            GameObject effectOutTele = ObjectManager.Instance.GetBundleEffect("antimage_tele", false);
            effectOutTele.transform.position = monsterTile.transform.position;
            GameObject effectInTele = ObjectManager.Instance.GetBundleEffect("antimage_tele", false);
            effectInTele.transform.position = tileReplacedMonster.transform.position;
            effectOutTele.SetActive(true);
            effectInTele.SetActive(true);

            LeanTween.delayedCall(1, () => {
                ObjectManager.Instance.ReturnBundleEffect(effectOutTele);
                ObjectManager.Instance.ReturnBundleEffect(effectInTele);
            });
        });
        LeanTween.delayedCall(0.4f, () => {
            monsterTile.transform.localPosition = new Vector3(0, 0, GameConsts.TILE_LOCAL_Z);
            tileReplacedMonster.transform.localPosition = new Vector3(0, 0, GameConsts.TILE_LOCAL_Z);
            monsterTile.gameObject.SetActive(true);
        });
        LeanTween.delayedCall(0.5f, () => {
            AudioController.PlaySFX("sfx_monster_move");
            tileReplacedMonster.gameObject.SetActive(true);
            // Each outcome has a 1/4 chance. Case 3 frosts grid, the monster's former grid, which
            // now holds the displaced tile, instead of retyping the tile.
            int effect = Random.Range(0, 4);
            switch(effect)
            {
            case 0:
                tileReplacedMonster.SetTileProperties(TileData.TileType.MUD, TileData.TileColor.RED, 0);
                break;
            case 1:
                tileReplacedMonster.SetTileProperties(TileData.TileType.ICE_BOMB_GEM, tileReplacedMonster.tileData.tileColor, 3);
                break;
            case 2:
                tileReplacedMonster.SetTileProperties(TileData.TileType.STONE, TileData.TileColor.NONE, 1);
                break;
            case 3:
                grid.SetGridMod(GridData.GridModType.FROSTED_GRID, 1);
                break;
            }
        });
    }
}
