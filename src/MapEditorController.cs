/*
 * Runs a tile-map level editor. Touch input reaches SelectGrid through an input receiver, and
 * SelectGrid edits the main board, the collectable grid or the gem-formation grid, depending on
 * which list holds the touched cell. Edits to the main board depend on the UI's current layer and
 * on the ID held by the selected-item preview. SaveMapData rebuilds currentMapData from the board
 * and the UI fields, then serializes it under a path built from the map name; LoadMapData resets
 * the editor, deserializes from the same path and writes the data back into the board and the UI.
 * Awake gives each board cell a tile before the first reset, and every later reset or load calls
 * GetTile on each cell.
 */
using UnityEngine;

public class MapEditorController : MonoBehaviour {

    /// <summary>
    /// Cells in GridList are matched to GridTypeMap and PredefinedGems by index, both on save and
    /// on load.
    /// </summary>
    public MapController mapController;

    /// <summary>
    /// SelectGrid routes touches by this field and collectableColMap, while the reset and load code
    /// reach the panel grids through mapEditorUI's own references.
    /// </summary>
    public MapController gemFormationMap;
    public MapController collectableColMap;
	public TouchInputHandler touchInputHandler;
	public MapEditorUI mapEditorUI;

    /// <summary>
    /// The same object is reset and refilled on every save and is replaced by the deserialized
    /// object on load.
    /// </summary>
    public MapData currentMapData;
	// Use this for initialization
	void Awake () {
		// The receiver is built around this controller, so touches it decodes are passed back
		// here, for example to SelectGrid.
		touchInputHandler.SetInputReceiver(new MapEditorInputControl(this));
		// Each board cell gets a pooled tile, centred on it, for the reset and the gem layer to set.
		foreach (Grid grid in mapController.GridList) {
			grid.SetTile(ObjectManager.Instance.GetTile());
			grid.MoveTileToCenter(0);
		}
        // Runs after the loop above, because resetting sets properties on each cell's tile.
        ResetMapEditor();
	}
	
	// Update is called once per frame
	void Update () {
		// Polls touch input every frame, so any callback into this controller happens during
		// Update.
		touchInputHandler.UpdateUserInput();
	}

    /// <summary>
    /// Clears the data object, then stores the seven settings in the order mode, limit type, limit
    /// count, max gem type and the three star scores. It copies grid and tile data cell by cell and
    /// appends one objective built from the UI. GridTypeMap and PredefinedGems must accept an index
    /// for every board cell.
    /// </summary>
    public void GenerateMapData()
    {
        currentMapData.ResetMapData();
        currentMapData.GameSetting = mapEditorUI.GetMapSettingArray();
        for(int i = 0; i < mapController.GridList.Count; i++)
        {
            currentMapData.GridTypeMap[i] = mapController.GridList[i].gridData;
            currentMapData.PredefinedGems[i] = mapController.GridList[i].GetTile().tileData;
        }
        currentMapData.ObjectiveList.Add(mapEditorUI.GetSubObjective());
    }

    public void SaveMapData()
    {
        try{
            // Any exception from building or writing the data ends the save here and is logged.
            GenerateMapData();
            // The file path is derived from the map-name field, so saving under one name and
            // loading under the same name reach the same file.
            MapSerializer.SerializeMapData(MapSerializer.GetMapDir(mapEditorUI.GetMapName().ToString()), currentMapData);
        }catch(System.Exception e){
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Resetting first matters because LoadEditorFromMapData restores the treasure or formation
    /// panel only for the loaded objective type, so the other panels are left at their defaults
    /// instead of keeping values from the previous map. No exception is caught here, unlike in
    /// SaveMapData.
    /// </summary>
    public void LoadMapData()
    {
        ResetMapEditor();
        currentMapData = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir(mapEditorUI.GetMapName().ToString()));
        LoadEditorFromMapData(currentMapData);
    }

    void ResetMapEditor()
    {
        ResetMapController();
        ResetOtherDataFields();
    }

    /// <summary>
    /// Default-constructed GridData and TileData supply the reset values, so every cell gets the
    /// same type, mods and tile properties as a fresh data object.
    /// </summary>
    void ResetMapController()
    {
        //reset the map
        GridData defaultGridData = new GridData();
        TileData defaultTileData = new TileData();
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            mapController.GridList[i].SetGridType(defaultGridData.gridType);
            mapController.GridList[i].SetGridMod(defaultGridData.gridModType, defaultGridData.gridModData);
            mapController.GridList[i].SetGridPassiveMod(defaultGridData.gridPassiveModType, defaultGridData.gridPassiveModData);

            mapController.GridList[i].GetTile().SetTileProperties(defaultTileData.tileType, defaultTileData.tileColor, defaultTileData.tileHealth);
        }
    }

    /// <summary>
    /// Restores the UI fields to their starting values. The max gem type text is set to "6", the
    /// same value GetMaxGemType falls back to. Only the first 8 collectable cells and 3 treasure
    /// fields are touched, so those lists must hold at least that many entries.
    /// </summary>
    void ResetOtherDataFields()
    {
        //star
        for (int i = 0; i < 3; i++)
        {
            mapEditorUI.StarConfigure[i].Text = "0";
        }
        //limit
        mapEditorUI.limitSelector.SelectedIndex = 0;
        mapEditorUI.textLimitCount.Text = "0";
        //max gem type
        mapEditorUI.textMaxGemType.Text = "6";

        //reset panels
        mapEditorUI.objectiveTypeSelector.SelectedIndex = 0;

        //reset collectables panel
        for (int i = 0; i < 8; i++)
        {
            // A miscData of 0 means unmarked, shown with the BaseGrid sprite, and 1 means marked,
            // shown with BackplaneLight; the same flag values are saved as objective arguments.
            Grid grid = mapEditorUI.collectableColMap.GridList[i];
            grid.miscData = 0;
            if (grid.miscData == 0)
            {
                grid.mainRender.SetSprite("BaseGrid");
                grid.mainMeshRenderer.enabled = true;
            }
            else
            {
                grid.mainRender.SetSprite("BackplaneLight");
                grid.mainMeshRenderer.enabled = true;
            }
        }
        for (int i = 0; i < 3; i++)
        {
			mapEditorUI.textTreasures [i].Text = "0";
        }

        //reset the formation panel
        mapEditorUI.textFormationCount.Text = "0";
        for (int i = 0; i < mapEditorUI.gemFormationMap.GridList.Count; i++)
        {
            Grid grid = mapEditorUI.gemFormationMap.GridList[i];
            grid.miscData = 0;
            if (grid.miscData == 0)
            {
                grid.mainRender.SetSprite("BaseGrid");
                grid.mainMeshRenderer.enabled = true;
            }
            else
            {
                grid.mainRender.SetSprite("BackplaneLight");
                grid.mainMeshRenderer.enabled = true;
            }
        }
    }

    /// <summary>
    /// The first list that contains the cell decides the handler, in the order main board,
    /// collectables, formation; a cell in none of the three lists is ignored.
    /// </summary>
    public void SelectGrid(Grid grid)
    {
        if (mapController.GridList.Contains(grid)) SelectMapGrid(grid);
        else if (collectableColMap.GridList.Contains(grid)) SelectCollectorGrid(grid);
        else if (gemFormationMap.GridList.Contains(grid)) SelectGemFormationGrid(grid);        
    }

    /// <summary>
    /// Layers 0, 1 and 2 apply form, obstacle and gem edits; any other layer index changes nothing.
    /// The ID comes from the preview item that MapEditorUI updates whenever a palette entry is
    /// chosen.
    /// </summary>
    private void SelectMapGrid(Grid grid)
    {
        if (mapEditorUI.GetEdittingLayer() == 0)
        {
            SetMapFormItem(grid, mapEditorUI.selectedItemImage.ID);
        }
        else if (mapEditorUI.GetEdittingLayer() == 1)
        {
            SetObstacleItem(grid, mapEditorUI.selectedItemImage.ID);
        }
        else if (mapEditorUI.GetEdittingLayer() == 2)
        {
            SetGemItem(grid, mapEditorUI.selectedItemImage.ID);
        }
    }

    /// <summary>
    /// ID 0 turns the cell into a null grid; ID 1 makes it a normal grid and resets its tile to
    /// NOT_REAL, red, health 0. Any other ID leaves the cell as it is.
    /// </summary>
    private void SetMapFormItem(Grid grid, int id)
    {
        switch(id)
        {
            case 0:
                grid.SetGridType(GridData.GridType.NULL_GRID);
                break;
            case 1:
                grid.SetGridType(GridData.GridType.NORMAL_GRID);
                grid.GetTile().SetTileProperties(TileData.TileType.NOT_REAL, TileData.TileColor.RED, 0);
                break;
        }
    }

    /// <summary>
    /// Active and passive mods are set separately, so adding frost keeps an existing backplane.
    /// Worked examples: ID 2 gives BACKPLANE_GRID with data 2, ID 5 gives FROSTED_GRID with data 5
    /// − 3 = 2, and ID 8 gives LOCKED_GRID with data 8 − 6 = 2. ID 0 and any unknown ID clear both
    /// mods.
    /// </summary>
    private void SetObstacleItem(Grid grid, int id)
    {
        switch(id)
        {
            case 0:
                grid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
                grid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
                break;
            case 1:
            case 2:
            case 3:
                grid.SetGridPassiveMod(GridData.GridPassiveModType.BACKPLANE_GRID, id);
                break;
            case 4:
            case 5:
            case 6:
                grid.SetGridMod(GridData.GridModType.FROSTED_GRID, id - 3);
                break;
            case 7:
            case 8:
                grid.SetGridMod(GridData.GridModType.LOCKED_GRID, id - 6);
                break;
            default:
                grid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
                grid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
                break;
        }
    }

    /// <summary>
    /// Only IDs 1–6 and 30 switch the tile on; IDs 7–29 change its properties without changing
    /// whether it is active. ID 0 switches it off and resets it, while unknown IDs only switch it
    /// off and keep its properties.
    /// </summary>
    private void SetGemItem(Grid grid, int id)
    {
        Tile tile = grid.GetTile();
        switch(id)
        {
            case 0:
                tile.SetTileActive(false);
                tile.SetTileEnhanceActive(false);
                tile.SetTileProperties(TileData.TileType.NOT_REAL, TileData.TileColor.RED, 0);    
                tile.SetTileBundleEffect(string.Empty);
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                tile.SetTileActive(true);
                // A tile that already has a colour keeps its type and health and is only
                // recoloured; a colourless tile becomes a normal gem. The ID is cast straight to
                // TileColor, so ID 3 selects the colour whose enum value is 3.
                if(tile.tileData.tileColor != TileData.TileColor.NONE)
                {
                    tile.SetTileProperties(tile.tileData.tileType, (TileData.TileColor)id, tile.tileData.tileHealth);
                }
                else
                {
                    tile.SetTileProperties(TileData.TileType.NORMAL_GEM, (TileData.TileColor)id, 0);
                }
                break;
            case 7:
                tile.SetTileProperties(TileData.TileType.MAGIC_GEM, TileData.TileColor.NONE, 0);
                break;
            case 8:
            case 9:
            case 10:
                // Stone health runs from 1 to 3, so ID 9 gives 9 − 7 = 2.
                tile.SetTileProperties(TileData.TileType.STONE, TileData.TileColor.NONE, id - 7);
                break;
            case 11:
                tile.SetTileProperties(TileData.TileType.MUD, TileData.TileColor.NONE, 0);
                break;
            case 12:
                tile.SetTileProperties(TileData.TileType.MONSTER, TileData.TileColor.NONE, GameConsts.MAX_MONSTER_HEALTH);
                break;
            case 13:
            case 14:
            case 15:
                // ID 14 gives the colour whose enum value is 14 − 12 = 2.
                tile.SetTileProperties(TileData.TileType.TREASURE, (TileData.TileColor)(id - 12), 0);
                break;
            case 16:
            // Special types 16–19 toggle: picking the same special again turns the tile back into
            // a normal gem of the same colour.
            if(tile.tileData.tileType != TileData.TileType.TIME_GEM)
            {
                tile.SetTileProperties(TileData.TileType.TIME_GEM, tile.tileData.tileColor, 0);
            }
            else
            {
                tile.SetTileProperties(TileData.TileType.NORMAL_GEM, tile.tileData.tileColor, 0);
            }
                break;
            case 17:
            if(tile.tileData.tileType != TileData.TileType.BOMB_GEM)
            {
                tile.SetTileProperties(TileData.TileType.BOMB_GEM, tile.tileData.tileColor, 0);
            }
            else{
                tile.SetTileProperties(TileData.TileType.NORMAL_GEM, tile.tileData.tileColor, 0);
            }
                break;
            case 18:
            if(tile.tileData.tileType != TileData.TileType.LIGHTNING_GEM_VERTICAL)
            {
                tile.SetTileProperties(TileData.TileType.LIGHTNING_GEM_VERTICAL, tile.tileData.tileColor, 0);
            }
            else
            {
                tile.SetTileProperties(TileData.TileType.NORMAL_GEM, tile.tileData.tileColor, 0);
            }
                break;
            case 19:
            if(tile.tileData.tileType != TileData.TileType.LIGHTNING_GEM_HORIZONTAL)
            {
                tile.SetTileProperties(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, tile.tileData.tileColor, 0);
            }
            else
            {
                tile.SetTileProperties(TileData.TileType.NORMAL_GEM, tile.tileData.tileColor, 0);
            }
                break;
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            // Countdown is ID − 19, so ID 23 gives 4. Any ice-bomb tile is reverted, whatever its
            // countdown, so picking 23 on a tile with countdown 2 gives a normal gem, not
            // countdown 4.
            if(tile.tileData.tileType != TileData.TileType.ICE_BOMB_GEM)
            {
                tile.SetTileProperties(TileData.TileType.ICE_BOMB_GEM, tile.tileData.tileColor, id - 19);
            }
            else
            {
                tile.SetTileProperties(TileData.TileType.NORMAL_GEM, tile.tileData.tileColor, 0);
            }
                break;

            case 29:
                tile.SetTileProperties(TileData.TileType.NO_INIT_GEM_SLOT, TileData.TileColor.RED, 0);
                break;

            case 30:
                tile.SetTileActive(true);
                // Works like IDs 1–6, but sets the colour to RANDOM instead of a colour taken from
                // the ID.
                if(tile.tileData.tileColor != TileData.TileColor.NONE)
                {
                    tile.SetTileProperties(tile.tileData.tileType, TileData.TileColor.RANDOM, tile.tileData.tileHealth);
                }
                else
                {
                    tile.SetTileProperties(TileData.TileType.NORMAL_GEM, TileData.TileColor.RANDOM, 0);
                }
                break;
            default:
                tile.SetTileActive(false);
                tile.SetTileEnhanceActive(false);
                break;

        }
    }


    private void SelectCollectorGrid(Grid grid)
    {
        // Flips the flag between 0 and 1 and redraws the cell; GetTreasureDataArray saves the
        // flags as they are.
        grid.miscData = (grid.miscData == 0) ? 1 : 0;
        if(grid.miscData == 0)
        {
            grid.mainRender.SetSprite("BaseGrid");
            grid.mainMeshRenderer.enabled = true;
        }
        else
        {
            grid.mainRender.SetSprite("BackplaneLight");
            grid.mainMeshRenderer.enabled = true;
        }        
    }

    private void SelectGemFormationGrid(Grid grid)
    {
        // Marked cells are saved by GetGemFormationArray as position pairs.
        grid.miscData = (grid.miscData == 0) ? 1 : 0;
        if (grid.miscData == 0)
        {
            grid.mainRender.SetSprite("BaseGrid");
            grid.mainMeshRenderer.enabled = true;
        }
        else
        {
            grid.mainRender.SetSprite("BackplaneLight");
            grid.mainMeshRenderer.enabled = true;
        }        
    }

    /// <summary>
    /// Writes each board cell from the data by index, then the stars, limit and max gem type. The
    /// mode text is written first and then read back through GetGameMode, so the objective panels
    /// are restored only when the loaded mode is 0.
    /// </summary>
    public void LoadEditorFromMapData(MapData data)
    {
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            GridData gd = data.GridTypeMap[i];
            mapController.GridList[i].SetGridType(gd.gridType);
            mapController.GridList[i].SetGridMod(gd.gridModType, gd.gridModData);
            mapController.GridList[i].SetGridPassiveMod(gd.gridPassiveModType, gd.gridPassiveModData);

            TileData td = data.PredefinedGems[i];
            mapController.GridList[i].GetTile().SetTileProperties(td.tileType, td.tileColor, td.tileHealth);
        }

        //star requirements
        for (int i = 0; i < 3; i++)
        {
            mapEditorUI.StarConfigure[i].Text = data.GetStarRequire(i).ToString();
        }

        //limit
        mapEditorUI.limitSelector.SelectedIndex = (int) (data.GetLimitType());
        mapEditorUI.textLimitCount.Text = data.GetLimitCount().ToString();

        //how many types of gems are going to be used?
        mapEditorUI.textMaxGemType.Text = data.GetMaxGemType().ToString();

        // The game mode field takes the loaded mode, so objective panels are restored for mode 0.
        mapEditorUI.textMode.Text = ((int)data.GetGameMode()).ToString();
        if(mapEditorUI.GetGameMode() == 0)
        {
            //subobjective
            mapEditorUI.objectiveTypeSelector.SelectedIndex = (int) (data.GetSubObjectiveType());
            switch (data.GetSubObjectiveType())
            {
                case Objective.ObjectiveType.BackplaneDestroy:
                    break;

                case Objective.ObjectiveType.TreasureCollect:
                    for (int i = 0; i < 8; i++)
                    {
                        Grid grid = mapEditorUI.collectableColMap.GridList[i];
                        // Arguments 0–2 hold the treasure targets and 3–10 hold the 8 collector
                        // flags, the same layout GetTreasureDataArray produces.
                        grid.miscData = data.GetSubObjectiveArguments()[i + 3];
                        if (grid.miscData == 0)
                        {
                            grid.mainRender.SetSprite("BaseGrid");
                            grid.mainMeshRenderer.enabled = true;
                        }
                        else
                        {
                            grid.mainRender.SetSprite("BackplaneLight");
                            grid.mainMeshRenderer.enabled = true;
                        }
                    }
                    for (int i = 0; i < 3; i++)
                    {
						mapEditorUI.textTreasures [i].Text = data.GetSubObjectiveArguments ()[i].ToString ();
                    }
                    break;
                case Objective.ObjectiveType.GemOrdering:
                    //reset the formation panel
                    mapEditorUI.textFormationCount.Text = data.GetSubObjectiveArguments()[0].ToString();
                    // Three passes: clear all 25 flags, mark the cell for each stored pair, then
                    // redraw, so each sprite shows the final flag.
                    for (int i = 0; i < 25; i++)
                    {
                        Grid grid = mapEditorUI.gemFormationMap.GridList[i];
                        grid.miscData = 0;
                    }

                    for (int i = 1; i < data.GetSubObjectiveArguments().Count; i += 2)
                    {
                        // Argument 0 is the count, and each pair (a, b) that follows maps to index
                        // a × 5 + b; for example, (2, 3) gives 13.
                        int index = data.GetSubObjectiveArguments()[i] * 5 + data.GetSubObjectiveArguments()[i + 1];
                        Grid grid = mapEditorUI.gemFormationMap.GridList[index];
                        grid.miscData = 1;
                    }
                    for (int i = 0; i < 25; i++)
                    {
                        Grid grid = mapEditorUI.gemFormationMap.GridList[i];
                        if (grid.miscData == 0)
                        {
                            grid.mainRender.SetSprite("BaseGrid");
                            grid.mainMeshRenderer.enabled = true;
                        }
                        else
                        {
                            grid.mainRender.SetSprite("BackplaneLight");
                            grid.mainMeshRenderer.enabled = true;
                        }
                    }
                    break;
            }
        }
    }
}
