using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Tile Spawner gives gravity to the tiles
/// First Version used Replace Spawn logic. Changed to Insert Spawn logic
/// Now you can add new direction with Inserting new ID list
/// </summary>

public class TileSpawnerGravity : ITileSpawner
{
	MapController mapController;
	TileManagerMatch3 tileManager;

	List<Grid> predefinedGrids;
	List<Grid> ignoredGrids; //Constantly holds ignored grids like blocks and ice blocks

	List<List<int>> groupStartIDListList; //Holds 4 different start group Lists
	List<List<int>> idListList; //Holds 4 different List.

	List<Grid> processingGroup;

	public TileSpawnerGravity (MapController mc) 
	{
		mapController = mc;
		tileManager = mapController.tileManager;

		predefinedGrids = new List<Grid>();
		ignoredGrids = new List<Grid>();

		processingGroup = new List<Grid>();

		ConfigureIDLists();
	}

	void ConfigureIDLists()
	{
		groupStartIDListList = new List<List<int>>();
		idListList = new List<List<int>>();
		for (int i=0; i<Grid.DIR_NUM; i++) {
			groupStartIDListList.Add(MapUtilities.GetGroupStartIDList((Grid.Direction)i));
			idListList.Add(MapUtilities.GetIDList((Grid.Direction)i));
		}
	}

	//Group Calculation
	//This must be startID. Don't change
	//The calculation is based on this.
	public float SpawnTiles(Grid.Direction direction)
	{
		float totalDropTime = 0;

		List<int> groupStartIDList = groupStartIDListList[(int)direction];
		
		for (int i=0; i<groupStartIDList.Count; i++)
		{
			Grid rootGrid = mapController.GridList[groupStartIDList[i]];

			if (rootGrid == null)
				continue;

			//ignored grid 이면 넘어감.
			if (ignoredGrids.Contains(rootGrid))
				continue;
			
			float spawnDropTime = SpawnTileAtGridPatch(rootGrid, direction);
			totalDropTime = (totalDropTime > spawnDropTime) ? totalDropTime : spawnDropTime;
		}

		return totalDropTime;
	}

	public float SpawnTilesNormal(Grid.Direction direction)
	{
		float totalDropTime = 0;

		List<int> groupStartIDList = groupStartIDListList[(int)direction];
		
		for (int i=0; i<groupStartIDList.Count; i++)
		{
			Grid rootGrid = mapController.GridList[groupStartIDList[i]];

			if (rootGrid == null)
				continue;

			//ignored grid 이면 넘어감.
			if (ignoredGrids.Contains(rootGrid))
				continue;
			
			float spawnDropTime = SpawnTileAtGridPatch(rootGrid, direction, true);
			totalDropTime = (totalDropTime > spawnDropTime) ? totalDropTime : spawnDropTime;
		}

		return totalDropTime;
	}

	//범위 계산
	float SpawnTileAtGridPatch (Grid rootGrid, Grid.Direction direction, bool skipQueued = false)
	{
		float totalDropTime = 0;

		processingGroup.Clear();
		
		processingGroup.Add(rootGrid);
		
		Grid.Direction opDir = Grid.GetOpposedDir(direction);
		
		Grid currentGrid = rootGrid.GetGridInDir(opDir);
		// The rootGrid check stops the walk if neighbours loop back around to the start.
		while (currentGrid != null && currentGrid != rootGrid)
		{
			processingGroup.Add(currentGrid);
			currentGrid = currentGrid.GetGridInDir(opDir);
		}


		bool foundGrid = false;
		int foundLocalIndex = 0;

		for (int i=0; i<processingGroup.Count; i++)
		{
			Grid grid = processingGroup[i];

			if (grid.GetTile() != null)
				continue;

			if (!grid.isGemContainer)
				continue;

			//g 부터 +1 진행. 왼쪽에서 오른쪽이든 위에서 아래든. blockGem이나 holdGemInside는 팔 수 없다.
			bool segmentGrid = true;
			
			for (int ii=i+1; ii<processingGroup.Count; ii++)
			{
				Grid otherGrid = processingGroup[ii];

				if (otherGrid.GetTile() == null) {
					if (otherGrid.isBlockGemMove || otherGrid.isHoldGemInside) {
						segmentGrid = false;
						break;
					}
				}
				else
				{
					segmentGrid = false;
					break;
				}
			}
			
			if (segmentGrid)
			{
				foundGrid = true;
				foundLocalIndex = i;
				break;
			}
		}


		if (foundGrid) //gem holder를 찾으면
		{
			// Counts spawned tiles so that skipped non-container cells do not shorten the offset
			// of later tiles.
			int iCounter = 0;

			//localIndex는 lisk에서 어느 부분에서 떨어지냐를 설정
			for (int i=foundLocalIndex; i<processingGroup.Count; i++)
			{
				Grid grid = processingGroup[i];

				if (!grid.isGemContainer)
					continue;
					
				//Tile이 마침 null이라서.
				Tile tile = ObjectManager.Instance.GetTile();
				
				tile.transform.SetParent(grid.transform, false);
				
				tileManager.TileSpawn(tile, null, skipQueued);
				
				//Position (Z = -2f)
				//auto calculate transform position
				int stepsOut = (processingGroup.Count - i + iCounter);
				// stepsOut grows by one per spawned tile, so tiles start stacked beyond the edge in
				// spawn order; with 5 cells, i=2 and iCounter=0 gives stepsOut=3, i=3 gives 3 again, and
				// each cell is 1.28 units.
				Vector2 dis = Grid.GetMapStepWithDirection(opDir) * stepsOut * GameConsts.GRID_SIZE;
				
				tile.transform.localPosition = new Vector3(dis.x, dis.y, GameConsts.TILE_LOCAL_Z);
				
				grid.SetTile(tile);

				float dropTime = 0;
				
				//Add Movement
				if (direction == Grid.Direction.CENTER)
				{
					dropTime = 0.3f;
					dropTime += grid.MoveTileToCenter(dropTime, Tile.MoveFinishType.GROW);
				}
				else
				{
					// Delay scales with the starting distance, so farther tiles land later; stepsOut=3
					// gives 0.3 times the direction modifier before the move time is added.
					dropTime = stepsOut * GameConsts.SPEED_DROP_TILE_EACH_STEP * Grid.GetDropTimeModifierWithDirection(direction);
					dropTime += grid.MoveTileToCenter(dropTime, Tile.MoveFinishType.BOUNCE);
				}
				
				totalDropTime = (totalDropTime > dropTime) ? totalDropTime : dropTime;

				iCounter++;
			}
		}

		return totalDropTime;
	}

	//범위 계산
	bool SpawnTileAtGrid (Grid rootGrid, Grid.Direction direction)
	{
		bool foundGrid = false;

		processingGroup.Clear();
		
		processingGroup.Add(rootGrid);
		
		Grid.Direction opDir = Grid.GetOpposedDir(direction);
					
		//WHILE START		
		Grid currentGrid = rootGrid.GetGridInDir(opDir);
		while (currentGrid != null)
		{
			processingGroup.Add(currentGrid);
			currentGrid = currentGrid.GetGridInDir(opDir);
		}

		bool foundGroupIndex = false;
		int groupIndex = 0;
		
		// Searches from the far end of the line for the last gem container.
		for (int i = processingGroup.Count-1;i>=0;i--)
		{
			Grid grid = processingGroup[i];
			
			if (!grid.isGemContainer)
				continue;

			foundGroupIndex = true;
			groupIndex = i;
			break;
		}

		//--

		if (foundGroupIndex || direction == Grid.Direction.CENTER)
		{
			int iCount = 0;
			
			Grid grid = processingGroup[groupIndex];

			
			//If GridTile is Null, then we add new tile!
			if (grid.isGemContainer && grid.GetTile() == null) //isGem
			{
				//Tile is null
				Tile tile = ObjectManager.Instance.GetTile ();

				tile.transform.SetParent(grid.transform, false);

				tileManager.TileSpawn (tile, null, false);

				//Position (Z = -2f)
				//auto calculate transform position
				//opDir 조심해!!!!
				Vector2 dis = Grid.GetMapStepWithDirection(opDir) * (processingGroup.Count - groupIndex + iCount) * GameConsts.GRID_SIZE;

				tile.transform.localPosition = new Vector3(dis.x, dis.y, GameConsts.TILE_LOCAL_Z);
				
				grid.SetTile(tile);
				
				//Add Movement
				grid.MoveTileToCenter(0.15f, Tile.MoveFinishType.NO_ACTION);

				foundGrid = true;
			}
		}
		
		return foundGrid;

	}
		
	//SHRINK Logic
	public float ShrinkTiles (Grid.Direction direction, bool diagonalDrop = false)
	{

		float totalDropTime = 0;

		List<int> idList = idListList[(int)direction];

		// Diagonal mode moves settled tiles sideways; straight mode fills each empty container
		// from behind.
		if (diagonalDrop) {
			for (int i = 0; i < idList.Count; i++) {
				Grid grid = mapController.GridList[idList[i]];
				
				if (grid == null)
					continue;

				if (!grid.isGemContainer)
					continue;

				if (grid.isHoldGemInside)
					continue;
			
				//---- 한번에 처리
				if (grid.GetTile() == null ||
					!grid.GetTile().isDroppable ||
				     grid.GetTile().isMoving ||
				     grid.GetTile().isOnClearingProcess)
					continue;
				
				
				float dropTime = ShrinkTileAtGridDiagonal(grid, direction);
				totalDropTime = (totalDropTime > dropTime) ? totalDropTime : dropTime;
				//----

			}
		} else {
			for (int i = 0; i < idList.Count; i++) {
				Grid grid = mapController.GridList[idList[i]];
				
				if (grid == null)
					continue;
				
				if (grid.GetTile() != null)
					continue;
				
				if (!grid.isGemContainer)
					continue;
				
				//------
				float dropTime = ShrinkTileAtGrid(grid, direction);
				totalDropTime = (totalDropTime > dropTime) ? totalDropTime : dropTime;
				//-------
			}
		}
		
		return totalDropTime;
	}
	
	float ShrinkTileAtGrid (Grid rootGrid, Grid.Direction direction)
	{
		//normal check
		if (direction == Grid.Direction.CENTER || direction == Grid.Direction.UNKNOWN)
			return 0;
			
		Grid.Direction opDir = Grid.GetOpposedDir(direction);
		
		//Find HitGrid In Line
		Grid currentGrid = rootGrid.GetGridInDir(opDir);
		
		Grid findGrid = null;
		
		// Starts at 1 for the first neighbour and rises per empty cell passed, so fallSteps is the number
		// of cells the tile falls.
		int fallSteps = 1;
		
		while (currentGrid != null) //find lowest gem
		{
			if (currentGrid == rootGrid) //reach end
				break;
			
			
			if (currentGrid.GetTile() == null) //no gem
			{
				if (currentGrid.isBlockGemMove || 
					currentGrid.isHoldGemInside) {
	
					break;
				}
	
				currentGrid = currentGrid.GetGridInDir(opDir);
				fallSteps++;
			} else { //Has Gem
				// A held or undroppable tile blocks everything behind it in the line.
				if (currentGrid.isHoldGemInside || !currentGrid.GetTile().isDroppable)
					break;
				
				//Droppable은 한 칸
				if (currentGrid.GetTile().isDroppable)
				{
					findGrid = currentGrid;
					break;
				}
				
				currentGrid = currentGrid.GetGridInDir(opDir);
				fallSteps++;
			}
		}
			
		// findGrid is only set on the break that leaves currentGrid on it, so currentGrid here is
		// findGrid and its tile is not null.
		if (findGrid != null && !currentGrid.GetTile().isMoving && !currentGrid.GetTile().isOnClearingProcess)
		{
			rootGrid.SetTile( findGrid.GetTile() );

			findGrid.SetTile( null );

			//Add Movement
			//Direction.UP or Direction.RIGHT : below
			//Direction.DOWN or Direction.LEFT : above
			int movedDistance = fallSteps; //if 0, then Same Dist.

			float dropTime = movedDistance * GameConsts.SPEED_DROP_TILE_EACH_STEP * Grid.GetDropTimeModifierWithDirection(direction);
			
			//In Here initial position is set
			dropTime += rootGrid.MoveTileToCenter(dropTime, Tile.MoveFinishType.BOUNCE);
			
			return dropTime;
		}
		
		return 0;
	}

	float ShrinkTileAtGridDiagonal (Grid rootGrid, Grid.Direction direction)
	{
		float totalDropTime = 0;
		
		//normal check
		Grid.Direction opDir = Grid.GetOpposedDir(direction);
		
		List<Grid.Direction> diagonalDirection = Grid.GetDroppableDiagonalDirections(direction);
		
		for (int i=0; i<diagonalDirection.Count; i++) {
			Grid.Direction diaOpDir = diagonalDirection[i];
			
			Grid diaGrid = rootGrid.GetGridInDir(diaOpDir);
			
			if (diaGrid == null)
				continue;
			
			Grid opCheckGrid = diaGrid.GetGridInDir(opDir);
			
			if (opCheckGrid != null) {
				if (opCheckGrid.isGemContainer &&
					!opCheckGrid.isHoldGemInside &&
				    opCheckGrid.GetTile() != null &&
				    opCheckGrid.GetTile().isDroppable) {
					continue;
				}
			}
			
			Grid checkGrid = diaGrid.GetGridInDir(direction);
			
			//Trans 이면 continue하지 마.
			if (checkGrid != null && checkGrid.isGemContainer) {
				if (checkGrid.GetTile() != null && checkGrid.GetTile().isMoving)
					continue;
				else {
					Grid checkGrid2 = checkGrid.GetGridInDir(direction);
					
					//if all moving, then continue diagonal
					bool isAllMoving = true;
					while (checkGrid2 != null) {
						
						if (checkGrid2.GetTile() != null && checkGrid2.GetTile().isMoving) {
							isAllMoving = false;
							break;
						}
						
						checkGrid2 = checkGrid2.GetGridInDir(direction);
					}
					
					if (!isAllMoving)
						continue;
				}
			}
			
			//move top - dir : back
			if (diaGrid.GetTile() != null)
				continue;
			
			//GridCount Checking
			if (diaGrid.isBlockGemMove || !diaGrid.isGemContainer)
				continue;
			
			diaGrid.SetTile( rootGrid.GetTile() );
			
			rootGrid.SetTile( null );
			
			//Add Movement
			//Direction.UP or Direction.RIGHT : below
			//Direction.DOWN or Direction.LEFT : above
			int movedDistance = 1; //if 0, then Same Dist.
			
			float dropTime = movedDistance * GameConsts.SPEED_DROP_TILE_EACH_STEP * Grid.GetDropTimeModifierWithDirection(diaOpDir);
			
			//In Here initial position is set
			dropTime += diaGrid.MoveTileToCenter(dropTime, Tile.MoveFinishType.NO_ACTION_DIAGONAL);
			
			// Only the first allowed diagonal direction is used, and the returned wait is half the
			// move time.
			totalDropTime = dropTime / 2;

			break;
		}
		
		return totalDropTime;
	}

	//Initial Tiles
	public float SpawnInitialTiles ()
	{
		SpawnPreDefinedTile();
		
		// CENTER spawns fill every remaining empty container, growing tiles in place with a 0.3
		// second delay.
		SpawnTilesNormal(Grid.Direction.CENTER);
		
		//=========
		//Need to random spawn initial tiles.
		List<Grid> swappableGrids = new List<Grid>();
		
		for (int i=0; i<mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			
			if (predefinedGrids.Contains(grid)) //check predefined gem
				continue;
			
			Tile tile = grid.GetTile();
			
			if (tile == null)
				continue;

			if (tile.isSwappable && tile.isDroppable) {
				// Scale 0 hides tiles while they are reshuffled; the GROW move below brings them
				// back.
				tile.transform.localScale = new Vector3 (0, 0, 1);
				
				swappableGrids.Add(grid);
			}
		}
		
		int changeCount = 0;
		while (CheckInitialMatch())
		{
			RandomSwapTiles(swappableGrids);

			changeCount++;
			
			// After more than 10 shuffles the map is reset and spawning starts over by recursion,
			// which repeats until a layout passes.
			if (changeCount > 10) //Reset Fail Safe
			{
				mapController.ResetMapState(false, true);
				
				return SpawnInitialTiles();
			}
		}
		
		//Stop Random change
		//Ensure Scaling becomes right.
		for (int i=0; i<swappableGrids.Count; i++)
		{
			Grid grid = swappableGrids[i];
			
			if (predefinedGrids.Contains(grid)) //check predefined gem
				continue;
			
			Tile tile = grid.GetTile();
			
			if (tile == null)
				continue;

			grid.MoveTileToCenter(0.3f, Tile.MoveFinishType.GROW);
		}
		
		// Slots marked NO_INIT_GEM_SLOT are kept out of spawning only during the initial fill.
		ignoredGrids.Clear (); //Clear!

		return 0.3f;
	}

	void SpawnPreDefinedTile ()
	{
		predefinedGrids.Clear ();

		for (int i=0; i<GameManager.Instance.loadedMapData.PredefinedGems.Count; i++)
		{
			// PredefinedGems is indexed in the same order as GridList, so entry i belongs to grid
			// i.
			Grid grid = mapController.GridList[i];

			TileData tileData = GameManager.Instance.loadedMapData.PredefinedGems[i];
			
			if (grid.isGemContainer)
			{
				if (tileData.tileType != TileData.TileType.NOT_REAL)
				{
					if (tileData.tileType != TileData.TileType.NO_INIT_GEM_SLOT)
					{
						//Tile is null
						Tile tile = ObjectManager.Instance.GetTile ();
						
						tile.transform.SetParent(grid.transform, false);

						tile.transform.localPosition = new Vector3(0, 0, GameConsts.TILE_LOCAL_Z);
						
						tile.transform.localScale = new Vector3 (0, 0, 1); //FOR GROWING
						
						tileManager.TileSpawn (tile, tileData, false);
						
						grid.SetTile(tile);
						
						//FOR INITIAL.
						grid.MoveTileToCenter(0.3f, Tile.MoveFinishType.GROW);

						predefinedGrids.Add(grid);

						if (tile.tileData.tileType == TileData.TileType.ICE_BOMB_GEM) {
							// A predefined ice bomb also adds that type to the random spawn pool
							// at weight 0.5.
							tileManager.AddRandomTileType(new TileData(TileData.TileType.ICE_BOMB_GEM, TileData.TileColor.RANDOM, 1, 0f), 0.5f);
						}
						
						//random color!!
						if (tile.tileData.tileColor == TileData.TileColor.RANDOM) {
							tile.tileData.tileColor = tileManager.GetRandomTileColor();
							tile.UpdateTileDisplay();
						}
					}
					else
					{
						ignoredGrids.Add (grid);
					}
				}
			}
		}
	}

	bool CheckInitialMatch ()
	{
		for (int i=0; i<mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			if (mapController.mapConditionChecker.CheckHitInGrid(grid))
				return true;
		}
		
		// The layout is rejected if any grid already forms a match or if no move is available.
		return !mapController.mapConditionChecker.CheckAvailableMove();
	}

	public void RandomSwapTiles (List<Grid> swappableGrids)
	{
		for (int i=0;i<swappableGrids.Count;i++)
		{
			// Picks may repeat or be the same grid, which is a harmless swap; only tiles move, so
			// predefined grids outside the list stay fixed.
			Grid grid1 = swappableGrids[UnityEngine.Random.Range(0, swappableGrids.Count)];
			Grid grid2 = swappableGrids[UnityEngine.Random.Range(0, swappableGrids.Count)];
			
			Tile tile1 = grid1.GetTile();
			Tile tile2 = grid2.GetTile();
			
			grid1.SetTile( tile2 );
			grid2.SetTile( tile1 );
		}
	}
}
