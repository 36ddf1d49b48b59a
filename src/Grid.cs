/*
 * Represents one cell of the match board: it keeps the cell's GridData, derives the gem-rule flags
 * and sprite visibility from it, and owns at most one Tile. Changing the grid type, passive mod or
 * mod always re-runs ResetGridProps, which rebuilds every flag from scratch in a fixed order.
 * Damage and the tile-cleared callbacks wear down mod and passive-mod layers and report each
 * change to the game mode controller. MoveTileToCenter tweens the owned tile into place and keeps
 * the MapController's processingGrids and emptyGrids lists in step until FinishMoving runs. The
 * static helpers map Direction values to neighbour directions, map steps and drop-time factors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Values follow a numeric keypad layout (1 bottom-left through 9 top-right, 5 centre), so a
    /// direction and its opposite always add up to 10, which GetOpposedDir relies on.
    /// </summary>
    public enum Direction
    {
        UNKNOWN = 0,
        BOTTOM_LEFT = 1,
        BOTTOM = 2,
        BOTTOM_RIGHT = 3, 
        LEFT = 4,
        CENTER = 5,
        RIGHT = 6,
        TOP_LEFT = 7, 
        TOP = 8,
        TOP_RIGHT = 9
    }

    /// <summary>
    /// Equals the number of Direction values including UNKNOWN, so ConnectedList needs this many
    /// slots for every enum value to be a valid index.
    /// </summary>
    public static int DIR_NUM = 10;

    /// <summary>
    /// Board size in MapUtilities' ID terms: GridList index = PositionX * NumColumns + PositionY
    /// (GridSpawner's order, MapController.GetGridAtXY), so its "rows" are the 8 x values and its
    /// "columns" the 10 y values.
    /// </summary>
    public const int NumColumns = 10;
    public const int NumRows = 8;
    
    //References
    public MapController mapController;
    public tk2dSprite mainRender;
    public tk2dSprite modRender;
    public tk2dSprite passiveModRender;
    public MeshRenderer mainMeshRenderer;
    public MeshRenderer modMeshRenderer;
    public MeshRenderer passiveModMeshRenderer;

    //Position Property
    public int PositionX;
    public int PositionY;

    /// <summary>
    /// Gem-rule flags rebuilt by ResetGridProps: cleared first, then set by grid type, then
    /// overridden by the mod, so a mod always wins over the base type.
    /// </summary>
    public int miscData;
    public GridData gridData;

    //Savings
    public bool isGemContainer;			//Can place gem here
    public bool isBlockGemMove;			//Block gem from moving
    public bool isGemProtect;			//Block destroying gem
    public bool isHoldGemInside;		//Hold gem inside without fall down
    public bool isGemMatchEnabled;		//Check and destroy gem matched
    public bool isInsideGemSwappable;   //Allows player to swap the gem inside
    
    /// <summary>
    /// Set true when this grid's own tile is cleared; within this class only Awake sets it back to
    /// false.
    /// </summary>
    public bool isChangedLastTurn;

    // references
    [SerializeField]
    private Tile tile;
    /// <summary>
    /// Neighbour table indexed by (int)Direction; a null slot means no neighbour. GetDirOfGrid
    /// reads up to index 9, so it needs DIR_NUM entries.
    /// </summary>
    public List<Grid> ConnectedList;

    // Use this for initialization
    void Awake ()
    {
        // Caches each sprite's MeshRenderer so SetRendererActive can toggle visibility without
        // looking components up again.
        mainMeshRenderer = mainRender.GetComponent<MeshRenderer>();
        mainRender.gameObject.SetActive(true);
        modMeshRenderer = modRender.GetComponent<MeshRenderer>();
        modRender.gameObject.SetActive(true);
        passiveModMeshRenderer = passiveModRender.GetComponent<MeshRenderer>();
        passiveModRender.gameObject.SetActive(true);
        isChangedLastTurn = false;
        // Any GridData set on the field before Awake is replaced here, so type and mods have to be
        // applied through the setters afterwards.
        gridData = new GridData();
        // Pushes the cell back in z by 0.01 per PositionY (PositionY 4 adds 0.04), using whatever
        // PositionY holds when Awake runs.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 
                                              transform.localPosition.z + PositionY * 0.01f);

        // Pins the mod overlay to a fixed local z of -2.005, independent of the cell's own z
        // offset.
        modMeshRenderer.transform.localPosition = new Vector3(modMeshRenderer.transform.localPosition.x, modMeshRenderer.transform.localPosition.y,
                                                              -2.005f);
    }
    
    void Start () {
        // Properties are first built in Start rather than Awake, so mapController and gridData
        // need to be in place by then.
        ResetGridProps();
	}

    public void ResetGridProps()
    {
        isGemContainer = false;
        isBlockGemMove = false;
        isGemProtect = false;
        isHoldGemInside = false;
        isGemMatchEnabled = false;
        isInsideGemSwappable = false;

        // Order matters: the mod step runs last so its flag overrides (frosted, locked) replace
        // what the base type set.
        SetGridTypeProperties();
        SetGridPassiveModProperties();
        SetGridModProperties();
    }

    /// <summary>
    /// Each setter stores the value, rebuilds all properties and returns this so calls can be
    /// chained.
    /// </summary>
    public Grid SetGridType(GridData.GridType gtype)
    {
        gridData.gridType = gtype;
        ResetGridProps();
        return this;
    }

    public Grid SetGridPassiveMod(GridData.GridPassiveModType gimod, int gimoddata)
    {
        gridData.gridPassiveModType = gimod;
        gridData.gridPassiveModData = gimoddata;
        ResetGridProps();
        return this;
    }

    public Grid SetGridMod(GridData.GridModType gmod, int gmoddata)
    {
        gridData.gridModType = gmod;
        gridData.gridModData = gmoddata;
        ResetGridProps();
        return this;
    }

    private void SetGridTypeProperties()
    {
        switch(gridData.gridType)
        {
            case GridData.GridType.NORMAL_GRID:
            {
                isGemContainer = true;
                isBlockGemMove = false;
                isGemProtect = false;
                isHoldGemInside = false;
                isGemMatchEnabled = true;
                isInsideGemSwappable = true;
                SetRendererActive(mainRender, true);

                // Adds the coordinates so neighbouring cells alternate base sprites; with two
                // names, X=2,Y=3 gives 5%2=1 and X=2,Y=4 gives 0, a checkerboard.
                int rendID = PositionX + PositionY;

                if (mapController.gridBaseRenderCollection != null)
                {
                    int gridMode = mapController.gridBaseRenderNames.GetLength(0);

                    // With an empty name list the sprite is left unchanged.
                    if (gridMode > 0)
                    {
                        mainRender.SetSprite(mapController.gridBaseRenderCollection,
                                            mapController.gridBaseRenderNames[rendID%gridMode]);
                    }
                }

                SetTileActive(true);
            } break;

            // A null grid hides all three layers and its tile; the passive-mod and mod steps then
            // return early, so nothing re-enables them.
            case GridData.GridType.NULL_GRID:
            {
                isGemContainer = false;
                isBlockGemMove = false;
                isGemProtect = false;
                isHoldGemInside = false;
                isGemMatchEnabled = false;
                isInsideGemSwappable = false;
                SetRendererActive(mainRender, false);
                SetRendererActive(modRender, false);
                SetRendererActive(passiveModRender, false);
                SetTileActive(false);
            } break;
        }
    }

    private void SetGridPassiveModProperties()
    {
        if (gridData.gridType == GridData.GridType.NULL_GRID)
            return;

        switch (gridData.gridPassiveModType)
        {
            case GridData.GridPassiveModType.BACKPLANE_GRID:
                {
                    // Sprite name carries the remaining layer count, e.g. data 3 shows
                    // "Backplane3".
                    SetPassiveModGraphics("Backplane" + gridData.gridPassiveModData);
                    SetRendererActive(passiveModRender, true);

                } break;
                
            case GridData.GridPassiveModType.PORTAL_GRID:
                {
                    SetPassiveModGraphics("Delete");
                    SetRendererActive(passiveModRender, true);
                } break;

            default:
                {
                    SetRendererActive(passiveModRender, false);
                } break;
        }
    }

    private void SetGridModProperties()
    {
        if (gridData.gridType == GridData.GridType.NULL_GRID)
            return;

        switch (gridData.gridModType)
        {
            case GridData.GridModType.FROSTED_GRID:
            {
                // Frost shields the gem: it cannot be matched or swapped, and Damage hits the ice
                // instead of the tile.
                isGemProtect = true;
                isGemMatchEnabled = false;
                isInsideGemSwappable = false;
                SetModGraphics("Frosted" + gridData.gridModData);
                SetRendererActive(modRender, true);
            } break;

            case GridData.GridModType.LOCKED_GRID:
            {
                isGemProtect = false;
                // A lock keeps the gem in place and unswappable but still lets it be matched.
                isHoldGemInside = true;
                isGemMatchEnabled = true;
                isInsideGemSwappable = false;
                SetModGraphics("Lock" + gridData.gridModData);
                SetRendererActive(modRender, true);
            } break;

            default:
                {
                    SetRendererActive(modRender, false);
                } break;
        }
    }

    private void SetRendererActive(tk2dSprite render, bool isActive)
    {
        // Maps the given sprite to its cached MeshRenderer; a sprite that is none of the three
        // leaves meshRender null.
        MeshRenderer meshRender = null;
        if (render == mainRender)
            meshRender = mainMeshRenderer;
        else if (render == modRender)
            meshRender = modMeshRenderer;
        else if (render == passiveModRender)
            meshRender = passiveModMeshRenderer;

        // When the map's showGrid is off, the base sprite stays hidden whatever isActive says; the
        // overlays still follow isActive.
        if (mapController != null && mapController.showGrid == false && render == mainRender)
            meshRender.enabled = false;
        else
            meshRender.enabled = isActive;

    }

    private void SetTileActive(bool active)
    {
        if(tile!=null)
            tile.gameObject.SetActive(active);
    }

    private void SetModGraphics(string name)
    {
        modRender.SetSprite(name);
    }

    private void SetPassiveModGraphics(string name)
    {
        passiveModRender.SetSprite(name);
    }

    public Tile GetTile()
    {
        return tile;
    }

    /// <summary>
    /// Attaching makes the tile a child and sets its back-reference but leaves its local position;
    /// MoveTileToCenter places it.
    /// </summary>
    public void SetTile(Tile t)
    {
        tile = t;
        if (t != null)
        {
            t.transform.SetParent(this.transform);
            t.grid = this;
        }
        else
        {
            // Clearing the tile drops this grid from both controller lists so it is no longer
            // treated as moving or empty.
            if (mapController.processingGrids.Contains(this))
                mapController.processingGrids.Remove(this);

            if (mapController.emptyGrids.Contains(this))
                mapController.emptyGrids.Remove(this);
        }
    }

    /// <summary>
    /// Returns the raw neighbour, including null-type grids; use HasGridInDir to skip those.
    /// </summary>
    public Grid GetGridInDir(Direction dir)
    {
        Grid result = null;
        result = ConnectedList[(int)dir];
        return result;
    }

    public bool HasGridInDir(Direction dir)
    {
        if (ConnectedList[(int)dir] == null)
            return false;

        if (ConnectedList[(int)dir].gridData.gridType == GridData.GridType.NULL_GRID)
            return false;

        return true;
    }

    /// <summary>
    /// Scans slots 1 to 9 without stopping at a match, so if the grid sits in several slots the
    /// highest index wins; a grid found only in slot 0 gives UNKNOWN.
    /// </summary>
    public Direction GetDirOfGrid(Grid grid)
    {
        Direction result = Direction.UNKNOWN;

        if (ConnectedList.Contains(grid))
        {
            for (int i = (int)Direction.BOTTOM_LEFT; i <= DIR_NUM - 1; i++)
            {
                if (ConnectedList[i] == grid)
                {
                    result = (Direction) i;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true only when the cell is protected, meaning the hit was absorbed and the tile was
    /// untouched; every other path returns false, even when the tile is destroyed.
    /// </summary>
    public bool Damage(bool isAffectNearby = true)
    {
        if (isGemProtect)
        {
            if (gridData.gridModType == GridData.GridModType.FROSTED_GRID)
            {
                {
                    // Copies the current overlay onto a pooled dummy sprite that fades out and
                    // goes back to the pool, so the old layer visibly fades while DamageMod swaps
                    // in the next one.
                    tk2dBaseSprite dummy = ObjectManager.Instance.GetSpriteDummy();
                    modRender.CopySprite(dummy);
                    dummy.FadeoutSprite(() =>
                        {
                            ObjectManager.Instance.ReturnSpriteDummyToPool(dummy);
                        });
                }

                DamageMod();

                AudioController.PlaySFX("sfx_ice");
            }


            return true;
        }

        if (tile != null)
        {
            bool tileDestroyed = tile.Damage();

            if (tileDestroyed)
            {
                // Stone tiles clear without triggering this cell's lock or backplane reaction;
                // neighbours are still affected.
                if (tile.tileData.tileType != TileData.TileType.STONE)
                    OnSelfTileCleared();

                if (isAffectNearby)
                    AffectNearbyGrid();
            }
            else
            { 
                // A tile that survives the hit still breaks one lock layer, so a locked cell loses
                // a layer on every unabsorbed hit.
                if (gridData.gridModType == GridData.GridModType.LOCKED_GRID)
                {
                    {
                        tk2dBaseSprite dummy = ObjectManager.Instance.GetSpriteDummy();
                        modRender.CopySprite(dummy);
                        dummy.FadeoutSprite(() => {
                            ObjectManager.Instance.ReturnSpriteDummyToPool(dummy);
                        });
                    }

                    DamageMod();
                    AudioController.PlaySFX("sfx_lock");
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Notifies only the neighbours in GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING; null slots are
    /// skipped, but null-type grids are still notified.
    /// </summary>
    public void AffectNearbyGrid()
    {
        for (int i = 0; i < GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING.Count; i++)
        {
            Direction dir = GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING[i];
            Grid adjGrid = GetGridInDir(dir);
            if (adjGrid != null)
                adjGrid.OnNearByTileCleared();
        }
    }

    public void OnSelfTileCleared()
    {
        isChangedLastTurn = true;

        // A lock takes precedence: a cell with both a lock and a backplane only damages the lock
        // on this clear.
        if (gridData.gridModType == GridData.GridModType.LOCKED_GRID)
        {
            //Tile cleared on this grid
            {
                tk2dBaseSprite dummy = ObjectManager.Instance.GetSpriteDummy();
                modRender.CopySprite(dummy);
                dummy.FadeoutSprite(() => {
                    ObjectManager.Instance.ReturnSpriteDummyToPool(dummy);
                });
            }

            DamageMod();
            
            AudioController.PlaySFX("sfx_lock");
        }
        else if (gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID)
        {
            //Tile cleared on this grid
            if (gridData.gridPassiveModData == 1)
            {
                //Last Backplane crush

                {
                    tk2dBaseSprite dummy = ObjectManager.Instance.GetSpriteDummy();
                    passiveModRender.CopySprite(dummy);
                    dummy.FadeoutSprite(() => {
                        ObjectManager.Instance.ReturnSpriteDummyToPool(dummy);
                    });
                }

                mapController.UpdateObjectiveStep(0);
            }
            DamagePassiveMod();

            AudioController.PlaySFX("sfx_backplane");
        }
    }

    /// <summary>
    /// Frost takes precedence here too; only an unfrosted cell forwards the neighbour clear to its
    /// tile.
    /// </summary>
    public void OnNearByTileCleared()
    {
        //Tile cleared on another grid
        if (gridData.gridModType == GridData.GridModType.FROSTED_GRID)
        {
            {
                tk2dBaseSprite dummy = ObjectManager.Instance.GetSpriteDummy();
                modRender.CopySprite(dummy);
                dummy.FadeoutSprite(() => {
                    ObjectManager.Instance.ReturnSpriteDummyToPool(dummy);
                });
            }

            DamageMod();

            AudioController.PlaySFX("sfx_ice");
        }
        else if(tile!=null)
        {
            tile.OnNearbyTileCleared();
        }
    }

    private void DamageMod()
    {
        // The game mode controller receives the type and count from before the decrement.
        GameplayController.instance.gameModeController.OnGridModChanged(this, gridData.gridModType, gridData.gridModData);
        gridData.gridModData--;
        // Running out removes the mod; otherwise rebuilding properties swaps the sprite to the
        // lower count, e.g. Frosted3 becomes Frosted2.
        if (gridData.gridModData <= 0)
        {
            SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
        }
        else
        {
            ResetGridProps();
        }
    }

    private void DamagePassiveMod()
    {
        GameplayController.instance.gameModeController.OnGridPassiveModChanged(this, gridData.gridPassiveModType, gridData.gridPassiveModData);
        gridData.gridPassiveModData--;
        // Same pattern as DamageMod: report the old values, decrement, then remove or redraw.
        if (gridData.gridPassiveModData <= 0)
        {
            SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
        }
        else
        {
            ResetGridProps();
        }
    }

    //Check whether tile should fall, and return reference timeDelay
    public bool OnTurnEnded(ref float timeRef)
    {
        bool result = false;
        float max = 0;

        if (tile != null)
        {
            float temp = 0;
            // The result is true only when the tile reports true; a missing tile gives false and
            // leaves timeRef unchanged.
            if (tile.OnTurnEnded(ref temp))
            {
                if (temp > max) max = temp;
                result = true;
            }
        }

        if (max > timeRef)
            timeRef = max;

        return result;
    }

    //return Finish Time
    public float MoveTileToCenter(float time = 0.15f, Tile.MoveFinishType finishType = 0)
    {
        Tile tile = GetTile();
        if (tile == null)
            return 0;

        // A zero time snaps the tile into place and finishes with swapping set, so
        // GameplayController is not notified.
        if (time == 0)
        {
            tile.transform.localPosition = new Vector3(0, 0, GameConsts.TILE_LOCAL_Z);
            FinishMoving(true);
            return 0;
        }

        tile.isMoving = true;
        // Cancels any running move first, so a new move always replaces the previous one.
        if (tile.moveAction != null)
            LeanTween.cancel(tile.gameObject, tile.moveAction.id);

        // While the tween runs this grid is listed as processing; FinishMoving removes it on
        // completion.
        if (!mapController.processingGrids.Contains(this))
            mapController.processingGrids.Add(this);

        float finishTime = 0;
        if (finishType == Tile.MoveFinishType.BOUNCE)
        {
            // Bounce offset is 0.1 long and follows the tile's start offset with y flipped; a tile
            // starting at (0,1) gets (0,-0.1), which it ping-pongs toward after landing.
            Vector3 moveback = Vector3.Normalize(new Vector3(tile.transform.localPosition.x, -tile.transform.localPosition.y, 0)) / 10;
            moveback += new Vector3(0, 0, GameConsts.TILE_LOCAL_Z);

            finishTime = 0;
            tile.moveAction = LeanTween.moveLocal(tile.gameObject, new Vector3(0, 0, GameConsts.TILE_LOCAL_Z), time).setOnComplete(() =>
            {
                tile.moveAction = null;
                AudioController.PlaySFX("sfx_fall");
                tile.moveAction = LeanTween.moveLocal(tile.gameObject, moveback, 0.1f).setLoopPingPong().setRepeat(2);
                LeanTween.scale(tile.mainRender.gameObject, new Vector3(1.1f, 0.9f, 1), 0.1f).setLoopPingPong().setRepeat(2);
                // Completion is reported when the tile lands, while the bounce and squash tweens
                // are still running.
                FinishMoving();
            });

            // Only moves longer than 0.3 get the ease-in, so short hops run linearly.
            if (time > 0.3f)
                tile.moveAction.setEase(LeanTweenType.easeInSine);
        }
        else if (finishType == Tile.MoveFinishType.GROW)
        {
            finishTime = 0.3f;
            tile.moveAction = LeanTween.moveLocal(tile.gameObject, new Vector3(0, 0, GameConsts.TILE_LOCAL_Z), time).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                tile.moveAction = null;
                // The tile lands at zero scale, then grows back over finishTime, and FinishMoving
                // runs at landing rather than after the growth.
                tile.transform.localScale = new Vector3(0, 0, 1);
                LeanTween.scale(tile.gameObject, Vector3.one, finishTime);
                FinishMoving();
            });
        }
        else if (finishType == Tile.MoveFinishType.NO_ACTION_DIAGONAL)
        {
            tile.moveAction = LeanTween.moveLocal(tile.gameObject, new Vector3(0, 0, GameConsts.TILE_LOCAL_Z), time).setOnComplete(() =>
            {
                tile.moveAction = null;
                // The comparison is always false in this branch, so GameplayController is always
                // notified.
                FinishMoving(finishType == Tile.MoveFinishType.SWAP);
            });
        }
        else
        {
            tile.moveAction = LeanTween.moveLocal(tile.gameObject, new Vector3(0, 0, GameConsts.TILE_LOCAL_Z), time).setOnComplete(() =>
            {
                tile.moveAction = null;
                // Only a SWAP finish skips the GameplayController notification; every other type
                // reports the tile as settled.
                FinishMoving(finishType == Tile.MoveFinishType.SWAP);
            });
        }

        LeanTween.delayedCall(tile.gameObject, time + finishTime, () =>
        {
        });
        return finishTime;
    }

    void FinishMoving(bool swapping = false)
    {
        // Uses the tile field, so the grid needs to still own a tile when a move completes.
        tile.isMoving = false;

        if (mapController.processingGrids.Contains(this))
            mapController.processingGrids.Remove(this);

        if (mapController.emptyGrids.Contains(this))
            mapController.emptyGrids.Remove(this);

        if (!swapping)
            GameplayController.instance.OnTileFinishedMoving();
    }

    /// <summary>
    /// Pauses or resumes every tween on the tile's GameObject, which includes move, bounce and
    /// delayed calls.
    /// </summary>
    public void FreezeTileMove(bool freezing)
    {
        if (freezing)
            LeanTween.pause(tile.gameObject);
        else
            LeanTween.resume(tile.gameObject);
    }

    public static Direction GetOpposedDir(Direction dir)
    {
        // With keypad numbering, 10 minus a direction gives its opposite: TOP 8 gives BOTTOM 2,
        // TOP_LEFT 7 gives BOTTOM_RIGHT 3, CENTER 5 gives itself.
        return (Direction)(DIR_NUM - (int)dir);
    }

    /// <summary>
    /// Returns the two directions 45 degrees on either side of dir, e.g. TOP gives TOP_LEFT and
    /// TOP_RIGHT; CENTER and UNKNOWN give an empty list.
    /// </summary>
    public static List<Direction> GetDroppableDiagonalDirections(Direction dir)
    {
        List<Direction> result = new List<Direction>();

        switch (dir)
        {
            case Direction.TOP:
                {
                    result.Add(Direction.TOP_LEFT);
                    result.Add(Direction.TOP_RIGHT);
                } break;

            case Direction.BOTTOM_RIGHT:
                {
                    result.Add(Direction.RIGHT);
                    result.Add(Direction.BOTTOM);
                } break;

            case Direction.BOTTOM_LEFT:
                {
                    result.Add(Direction.LEFT);
                    result.Add(Direction.BOTTOM);
                } break;

            case Direction.BOTTOM:
                {
                    result.Add(Direction.BOTTOM_LEFT);
                    result.Add(Direction.BOTTOM_RIGHT);
                } break;

            case Direction.TOP_RIGHT:
                {
                    result.Add(Direction.RIGHT);
                    result.Add(Direction.TOP);
                } break;

            case Direction.TOP_LEFT:
                {
                    result.Add(Direction.LEFT);
                    result.Add(Direction.TOP);
                } break;

            case Direction.LEFT:
                {
                    result.Add(Direction.TOP_LEFT);
                    result.Add(Direction.BOTTOM_LEFT);
                } break;

            case Direction.RIGHT:
                {
                    result.Add(Direction.TOP_RIGHT);
                    result.Add(Direction.BOTTOM_RIGHT);
                } break;
        }

        return result;
    }

    /// <summary>
    /// Returns the two directions at 90 degrees to dir, e.g. TOP gives LEFT and RIGHT, TOP_LEFT
    /// gives BOTTOM_LEFT and TOP_RIGHT; CENTER and UNKNOWN give an empty list.
    /// </summary>
    public static List<Direction> GetAdjacentDirections(Direction dir)
    {
        List<Direction> result = new List<Direction>();

        switch (dir)
        {
            case Direction.TOP:
                {
                    result.Add(Direction.LEFT);
                    result.Add(Direction.RIGHT);
                } break;

            case Direction.TOP_LEFT:
                {
                    result.Add(Direction.BOTTOM_LEFT);
                    result.Add(Direction.TOP_RIGHT);
                } break;

            case Direction.TOP_RIGHT:
                {
                    result.Add(Direction.TOP_LEFT);
                    result.Add(Direction.BOTTOM_RIGHT);
                } break;

            case Direction.BOTTOM:
                {
                    result.Add(Direction.LEFT);
                    result.Add(Direction.RIGHT);
                } break;

            case Direction.BOTTOM_LEFT:
                {
                    result.Add(Direction.TOP_LEFT);
                    result.Add(Direction.BOTTOM_RIGHT);
                } break;

            case Direction.BOTTOM_RIGHT:
                {
                    result.Add(Direction.BOTTOM_LEFT);
                    result.Add(Direction.TOP_RIGHT);
                } break;

            case Direction.LEFT:
                {
                    result.Add(Direction.TOP);
                    result.Add(Direction.BOTTOM);
                } break;

            case Direction.RIGHT:
                {
                    result.Add(Direction.TOP);
                    result.Add(Direction.BOTTOM);
                } break;
        }
        return result;
    }

    /// <summary>
    /// Returns the unit step for dir with x growing to the right and y growing upward; CENTER and
    /// UNKNOWN give (0,0).
    /// </summary>
    public static Vector2 GetMapStepWithDirection(Direction dir)
    {
        switch (dir)
        {
            case Direction.TOP:
                {
                    return new Vector2(0,1);
                }

            case Direction.TOP_LEFT:
                {
                    return new Vector2(-1, 1);
                }

            case Direction.TOP_RIGHT:
                {
                    return new Vector2(1, 1);
                }

            case Direction.BOTTOM:
                {
                    return new Vector2(0, -1);
                }

            case Direction.BOTTOM_LEFT:
                {
                    return new Vector2(-1, -1);
                }

            case Direction.BOTTOM_RIGHT:
                {
                    return new Vector2(1, -1);
                }

            case Direction.LEFT:
                {
                    return new Vector2(-1, 0);
                }

            case Direction.RIGHT:
                {
                    return new Vector2(1, 0);
                }

            default:
                {
                    return new Vector2(0, 0);
                }
        }
    }

    /// <summary>
    /// Scales drop time by step length: straight steps like (0,1) have length 1, diagonal steps
    /// like (1,1) have length √2, so diagonals return GameConsts.SQRT2; CENTER and UNKNOWN return
    /// 0.
    /// </summary>
    public static float GetDropTimeModifierWithDirection(Direction dir)
    {
        switch (dir)
        {
            case Direction.TOP:
            case Direction.LEFT:
            case Direction.RIGHT:
            case Direction.BOTTOM:
                {
                    return 1;
                }

            case Direction.TOP_LEFT:
            case Direction.TOP_RIGHT:
            case Direction.BOTTOM_LEFT:
            case Direction.BOTTOM_RIGHT:
                {
                    return GameConsts.SQRT2;
                }

            default:
                {
                    return 0;
                }
        }
    }
}
