/*
 * Static hooks for line-clearing lightning gems. The tile type picks an axis, given as a pair of
 * opposite directions, which sets both the rotation of the line effect and the directions struck
 * on upgrade. Upgrading calls the list overload of Activate, which starts one smooth lightning
 * effect per direction and plays one sound. The single-direction overload does the same for one
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using TMPro;

public class LightningGem {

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
        // Strikes both directions of the tile's axis, e.g. a horizontal gem strikes LEFT then
        // RIGHT.
        Activate(tile.grid, GetStrikeDirection(tile));
    }
    
    public static void OnTurnEnded(Tile tile)
    {
        
    }

    public static float OnClear(Tile tile)
    {
        float dur = 0.3f;
        dur = NormalGem.OnClear(tile);
        return dur;
    }

    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        tile.SetTileSprite("Orb" + (int)tile.tileData.tileColor);
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect("enchanted-line");
        

        // The rotation matches the axis: vertical 0, horizontal 90, top-left diagonal 45 and
        // top-right diagonal 135 degrees about Z. Other types leave the rotation unset here.
        if(tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_VERTICAL)
        {
            tile.tileEffect.transform.localEulerAngles = Vector3.zero;
            
        }
        else if(tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_HORIZONTAL)
        {
            tile.tileEffect.transform.localEulerAngles = new Vector3(0,0,90);
            
        }
        else if(tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT)
        {
            tile.tileEffect.transform.localEulerAngles = new Vector3(0,0,45);
            
        }
        else if(tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT)
        {
            tile.tileEffect.transform.localEulerAngles = new Vector3(0,0,135);
            
        }
    }
    
    public static void Activate(Grid grid, List<Grid.Direction> strikeDirs)
    {
        
        // With no map controller, no effect runs but the sound still plays.
        MapController map = grid.mapController;
        if(map != null)
        {
            for(int i = 0; i < strikeDirs.Count; i++)
            {
                CommonEffects.ActiveLightningEffectSmooth(map, grid, strikeDirs[i]);
            }
        }

        AudioController.PlaySFX("sfx_elec");
    }
    
    public static void Activate(Grid grid, Grid.Direction strikeDir)
    {
        
        MapController map = grid.mapController;
        if(map != null)
        {
            CommonEffects.ActiveLightningEffectSmooth(map, grid, strikeDir);
        }

        AudioController.PlaySFX("sfx_elec");
    }

    /// <summary>
    /// Any type other than the four lightning types yields an empty list, so Activate then only
    /// plays the sound.
    /// </summary>
    public static List<Grid.Direction> GetStrikeDirection(Tile tile)
    {
        List<Grid.Direction> dirList = new List<Grid.Direction>();
        switch(tile.tileData.tileType)
        {
        case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
            dirList.Add(Grid.Direction.LEFT);
            dirList.Add(Grid.Direction.RIGHT);
            break;
        case TileData.TileType.LIGHTNING_GEM_VERTICAL:
            dirList.Add(Grid.Direction.TOP);
            dirList.Add(Grid.Direction.BOTTOM);
            break;
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
            dirList.Add(Grid.Direction.TOP_LEFT);
            dirList.Add(Grid.Direction.BOTTOM_RIGHT);
            break;
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
            dirList.Add(Grid.Direction.TOP_RIGHT);
            dirList.Add(Grid.Direction.BOTTOM_LEFT);
            break;
        }

        return dirList;
    }
}
