/*
 * Runs the match-3 board: it resets and loads grid and tile state, turns matches into special
 * gems, fires tile effects and special-gem combos, and drives drops, spawns and cascades through
 * the tile spawner and tile manager. A turn runs StartProcessingPhase first, then Execute and
 * Cascade while tiles clear, then FinishProcessingPhase twice: the first call runs turn-end
 * effects on the grids, and the second ends processing and checks whether any move is left.
 * isProcessing, canRunFinishTurn and emptyGrids are shared by these phases. It also plays the hint
 * animation, the grid selector and the flight of collected objects to objective slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour {
	/// <summary>
	/// Indexed column by column; GetGridAtXY reads it as x * MAP_HEIGHT + y, and LoadMapState
	/// matches it index for index with the map data.
	/// </summary>
	public List<Grid> GridList;
	public tk2dSpriteCollectionData gridBaseRenderCollection;
	public string[] gridBaseRenderNames;
	public ITileSpawner tileSpawner;
	public IMapConditionChecker mapConditionChecker;
	public TileManagerMatch3 tileManager;
	public IGameInputProcessor gameInputProcessor;
	public IGameInputControl gameInputControl;
	public bool isSwapping;
	public bool isProcessing;
	/// <summary>
	/// Set by StartProcessingPhase for a new turn and used up by the first FinishProcessingPhase
	/// call, so turn-end effects run once per turn.
	/// </summary>
	public bool canRunFinishTurn;
	public bool isObjectiveFinished;
	public List<Grid> processingGrids;
	/// <summary>
	/// Grids that ExecuteTile has cleared, kept without duplicates; a reset refills it with every
	/// grid.
	/// </summary>
	public List<Grid> emptyGrids;
	public Grid helpGrid1;
	public Grid helpGrid2;
	public LTDescr helpAction1;
	public LTDescr helpAction2;
	/// <summary>
	/// Passed to the spawner on every drop and spawn.
	/// </summary>
	public Grid.Direction gravity = Grid.Direction.BOTTOM;
	public Transform gridSelector;
	public MapBorder mapBorder;
	/// <summary>
	/// One target per objective slot; a slot index past the end means the object is destroyed
	/// without animating.
	/// </summary>
	public List<Transform> collectionPositions;
	public IObjectiveHUD objectiveHUDControl;
	public bool showGrid=true;

	public void ResetMapState(bool resetGrid = true, bool resetTile = true)
	{
		// Tweens are cancelled before grids are changed or tiles are pooled, so no running tween
		// moves an object after it is reused.
		for (int i=0; i<GridList.Count; i++)
		{
			Grid grid = GridList[i];
			if (resetGrid)
			{
				LeanTween.cancel(grid.gameObject);
				grid.SetGridType(GridData.GridType.NORMAL_GRID);
				grid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
				grid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
			}
			if (resetTile)
			{
				Tile tile = grid.GetTile();
				if (tile != null)
				{
					LeanTween.cancel(tile.gameObject);
					ObjectManager.Instance.ReturnTileToPool(tile);
				}
				grid.SetTile(null);
			}
		}
		processingGrids.Clear();
		emptyGrids.Clear();
		// Once the tiles are gone every grid counts as empty, including when resetTile is false.
		emptyGrids.AddRange(GridList);
		tileManager.cascadingTiles.Clear();
		isSwapping = false;
		isProcessing = false;
		canRunFinishTurn = false;
		isObjectiveFinished = false;
	}
	
	public void LoadMap()
	{
		ResetMapState();
		LoadMapState(GameManager.Instance.loadedMapData);
	}
	
	void LoadMapState(MapData data)
	{
		for (int i=0; i<GridList.Count; i++)
		{
			// GridTypeMap needs at least as many entries as GridList, in the same column-major
			// order.
			GridData gridData = data.GridTypeMap[i];
			GridList[i].SetGridType(gridData.gridType);
			GridList[i].SetGridMod(gridData.gridModType, gridData.gridModData);
			GridList[i].SetGridPassiveMod(gridData.gridPassiveModType, gridData.gridPassiveModData);
		}
		
		tileManager.SetMaxGemColor(data.GetMaxGemType());
		tileManager.randomTileType.Clear();
		// Only time-limited levels can randomly spawn time gems, the only ones where they add time.
		if (data.GetLimitType() == MapData.LimitMode.Time)
			tileManager.AddRandomTileType(new TileData(TileData.TileType.TIME_GEM, TileData.TileColor.RANDOM, 1, 0), 1);

		if (mapBorder!=null)
			mapBorder.CreateAll();
	}
	
	public void OnObjectiveFinish()
	{
		isObjectiveFinished = true;
		MyDebug.Log("finished");
	}
	
	public void MoveObjectToCollectPosition(GameObject obj, int slot, float time=0.5f, bool updateStep = true)
	{
		// Out-of-range slots skip the animation and the objective step; the object is destroyed at
		// once.
		if (collectionPositions.Count > slot)
		{
			// The spin repeats forever and ends only when the object is destroyed at the end of
			// the path.
			LeanTween.rotateAround(obj, Vector3.back,360,1f).setRepeat(-1);
			LeanTween.scale(obj, Vector3.one*0.9f, time/3).setOnComplete(()=>{
				LeanTween.scale(obj, collectionPositions[slot].lossyScale, time*2/3);
			});
			// The object is moved to the slot's depth first, so the whole path is at one z.
			obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, collectionPositions[slot].position.z);
			// The bend point is halfway across in x and one unit below the start: from (0, 2) to a
			// slot at x 4 it is (2, 1).
			Vector3 tempVector = new Vector3((obj.transform.position.x+collectionPositions[slot].position.x)/2,obj.transform.position.y-1f,obj.transform.position.z);
	        // The end points are doubled because LeanTween splines treat the first and last points
	        // as control points, so the path still starts and ends on them.
	        Vector3[] pointPath = new Vector3[]{obj.transform.position, obj.transform.position,tempVector,
				collectionPositions[slot].position,collectionPositions[slot].position};
	        int direction = Random.Range(0, 8);
	        // Flight takes time plus up to 0.3 s at random, so objects sent together land at
	        // different moments.
	        LeanTween.moveSpline(obj, pointPath, time+Random.Range(0f,0.3f)).setOnComplete(()=>{
				Destroy(obj);
				if (updateStep)
					UpdateObjectiveStep(slot);
			});
		}
		else
		{
			Destroy(obj);
		}
	}
	
	public void UpdateObjectiveStep(int arg = 0)
	{
		// Only the treasure and rush HUDs use arg; an unlisted HUD type gets no update.
		if (objectiveHUDControl is ObjectiveHUDArcade)
			((ObjectiveHUDArcade)objectiveHUDControl).UpdateStep();
		else if (objectiveHUDControl is ObjectiveHUDBackplane)
			((ObjectiveHUDBackplane)objectiveHUDControl).UpdateStep();
		else if (objectiveHUDControl is ObjectiveHUDTreasure)
			((ObjectiveHUDTreasure)objectiveHUDControl).UpdateStep(arg);
		else if (objectiveHUDControl is ObjectiveHUDGemFormation)
			((ObjectiveHUDGemFormation)objectiveHUDControl).UpdateStep();
		else if (objectiveHUDControl is ObjectiveHUDRush)
			((ObjectiveHUDRush)objectiveHUDControl).UpdateStep(arg);
	}
	
	public void StartProcessingPhase(bool newTurn=true)
	{
		// MoveRemain drops only on the first call of a new turn; later calls while already
		// processing, or with newTurn false, just keep isProcessing set.
		if (isProcessing==false && newTurn == true)
		{
			//Only when start new turn, don't execute twice
			canRunFinishTurn = true;
			GameManager.Instance.MoveRemain--;
		}
		
		isProcessing = true;
	}
	
	public void FinishProcessingPhase()
	{
		// First call after a turn: each grid's turn-end hook can add to delay through ref, and
		// isProcessing stays true so the cascade runs again for what those hooks changed.
		if (canRunFinishTurn)
		{
			canRunFinishTurn = false;
			bool isExecute = false;
			float delay = 0;
			for (int i=0;i<GridList.Count;i++)
			{
				isExecute |= GridList[i].OnTurnEnded(ref delay);
			}
			
			if (isExecute)
			{
				GameplayController.instance.SetExecutionDelay(delay);
			}
			
			GameplayController.instance.cascadeFlag = true;
		}
		else
		{
			// Second call: the turn is over, unless no move is left; then isProcessing stays true
			// while the no-more-move event is handled.
			isProcessing = false;
			if (!mapConditionChecker.CheckAvailableMove()) //No more move
			{
				GameplayController.instance.mapEventController.NoMoreMove(this);
				isProcessing = true;
			}
			processingGrids.Clear();
			Mud.ConvertedThisTurn=false;
		}
	}
	
	public bool UpgradeTile(Tile tile, int lengthCount, int dirCount, Grid.Direction swapDirection= Grid.Direction.UNKNOWN, Grid.Direction matchDirection = Grid.Direction.UNKNOWN)
	{
		bool isPointTile = false;
		// A special moved into the match fires before it turns; in a plain match it is executed
		// as it is, which fires it once.
		if (lengthCount >= 3 || dirCount >= 2)
		{
			tile.OnUpgrade();
		}
		// Checked in order: length 4 or more makes a magic gem, otherwise two directions make a
		// bomb, otherwise a length of exactly 3 makes a lightning gem. Length 3 with two
		// directions gives a bomb.
		if (lengthCount >= 4)
		{
			tile.TransformInto(new TileData(TileData.TileType.MAGIC_GEM, tile.tileData.tileColor));
			tile.SetValue(4);
			isPointTile = true;
		}
		else if (dirCount >= 2)
		{
			tile.TransformInto(new TileData(TileData.TileType.BOMB_GEM, tile.tileData.tileColor));
			tile.SetValue(2);
			isPointTile = true;
		}
		else if (lengthCount == 3)
		{
			// A swap direction gives a lightning gem on the same axis; a match direction gives the
			// crossing axis, so a left/right match makes a vertical one. With neither known the
			// type stays as it was, but it still scores as a point tile.
			if (swapDirection == Grid.Direction.LEFT || swapDirection == Grid.Direction.RIGHT)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, tile.tileData.tileColor));
			}
			else if (swapDirection == Grid.Direction.TOP || swapDirection == Grid.Direction.BOTTOM)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_VERTICAL, tile.tileData.tileColor));
			}
			else if (swapDirection == Grid.Direction.TOP_LEFT || swapDirection == Grid.Direction.BOTTOM_RIGHT)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT, tile.tileData.tileColor));
			}
			else if (swapDirection == Grid.Direction.TOP_RIGHT || swapDirection == Grid.Direction.BOTTOM_LEFT)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT, tile.tileData.tileColor));
			}
			else if (matchDirection == Grid.Direction.LEFT || matchDirection == Grid.Direction.RIGHT)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_VERTICAL, tile.tileData.tileColor));
			}
			else if (matchDirection == Grid.Direction.TOP || matchDirection == Grid.Direction.BOTTOM)
			{
				tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, tile.tileData.tileColor));
			}
			tile.SetValue(3);
			isPointTile = true;
		} else
		{
			tile.SetValue(1);
		}
		
		if (isPointTile)
		{
			GameplayController.instance.IncreasePoint(10, tile.transform.position, true);
			GameplayController.instance.gameModeController.OnTileCreated(tile);
		}
		return isPointTile;
	}

	public int GetPointSeed(int lengthCount, int dirCount)
	{
		// Length 3 is checked before directions here, so length 3 with two directions returns 3,
		// while UpgradeTile makes a bomb with value 2.
		if (lengthCount >= 4)
		{
			return 4;
		}
		else if (lengthCount == 3)
		{
			return 3;
		}
		else if (dirCount >= 2)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

	public void ExecuteTile(Tile tile, Grid effectGrid, bool ignoreEffect = false, bool affectNearby = true)
	{
		// Something else already cleared this tile.
		if (tile == null)  //Already cleared
		{
			return;
		}
		Grid grid = tile.grid;
		if (!ignoreEffect)
		{
			// Lightning and bomb gems damage their own grid first and then fire at effectGrid; a
			// null effectGrid means only their own grid is damaged.
			if (tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_HORIZONTAL
				|| tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_VERTICAL
				|| tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT
				|| tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT)
			{
				tile.SetValue(5);
				//Damage this first, then damage extra grid left/right/top/bottom
				if (grid != null)
					grid.Damage(affectNearby);
				if (effectGrid != null)
				{
					LightningGem.Activate(effectGrid, LightningGem.GetStrikeDirection(tile));
				}
			}
			else if (tile.tileData.tileType == TileData.TileType.BOMB_GEM)
			{
				tile.SetValue(5);
				//Damage this first, then damage extra grid left/right/top/bottom
				if (grid != null)
					grid.Damage(affectNearby);
				if (effectGrid != null)
				{
					BombGem.Activate(effectGrid, 1, true);
				}
			}
			else if (tile.tileData.tileType == TileData.TileType.MAGIC_GEM)
			{
				// A magic gem does not damage its own grid here; the effect is left entirely to
				// the magic handler.
				ActiveMagicEffect(tile, tile.tileData.tileColor);
			}
			else
			{
				if (grid != null)
					grid.Damage(affectNearby);
			}
		}
		else
		{
			if (grid != null)
				grid.Damage(affectNearby);
		}
		
		// Every executed tile's grid is queued for refill, including when ignoreEffect skipped the
		// effect.
		if (grid != null && !emptyGrids.Contains(grid))
			emptyGrids.Add(grid);
	}
	
	public void ActiveSpecialCombineEffect(Tile tile1, Tile tile2)
	{
		// Each type maps to a two-character code, so bomb with lightning is "05" + "03" = "0503".
		// Any pair with a code "00" matches nothing and does nothing.
		string tileTypeStr = TileTypeToString(tile1.tileData.tileType) + TileTypeToString(tile2.tileData.tileType);
		if (tileTypeStr.Equals("0707"))
		{
			CombineMagicXMagic.Active(this, tile1, tile2);
		}
		else if (tileTypeStr.Equals("0703"))
		{
			CombineMagicXLightning.Active(this, tile1, tile2);
		}
		else if (tileTypeStr.Equals("0307"))
		{
			// Mirrored codes swap the arguments so magic is always passed first.
			CombineMagicXLightning.Active(this, tile2, tile1);
		}
		else if (tileTypeStr.Equals("0503"))
		{
			CombineBombXLightning.Active(this, tile1, tile2, tile2);
		}
		else if (tileTypeStr.Equals("0305"))
		{
			// Bomb is passed first here as well; the third argument is tile2 in both
			// bomb-and-lightning cases.
			CombineBombXLightning.Active(this, tile2, tile1, tile2);
		}
		else if (tileTypeStr.Equals("0705"))
		{
			CombineMagicXBomb.Active(this, tile1, tile2);
		}
		else if (tileTypeStr.Equals("0507"))
		{
			CombineMagicXBomb.Active(this, tile2, tile1);
		}
		else if (tileTypeStr.Equals("0505"))
		{
			CombineBombXBomb.Active(this, tile1, tile2);
		}
		else if (tileTypeStr.Equals("0303"))
		{
			CombineLightningXLightning.Active(this, tile1, tile2);
		}
	}
	
	string TileTypeToString(TileData.TileType type)
	{
		switch(type)
		{
		case TileData.TileType.BOMB_GEM: return "05";
		case TileData.TileType.MAGIC_GEM: return "07";
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
		case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
		case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
			return "03";
		default: return "00";
		}
	}
	
	public void ActiveMagicEffect(Tile magicTile, TileData.TileColor color)
	{
		if(magicTile.grid!=null)
			CombineMagicXNormal.Active(this, magicTile.grid, color);
	}

	public float InitiateLevel()
	{
		return tileSpawner.SpawnInitialTiles();
	}
	
	public float Drop()
	{
		float shrinkDuration = tileSpawner.ShrinkTiles(gravity, false);
		float spawnDuration = tileSpawner.SpawnTiles(gravity);
		// The caller waits for whichever of shrink and spawn takes longer.
		shrinkDuration = shrinkDuration>spawnDuration?shrinkDuration:spawnDuration;
		return shrinkDuration;
	}
	
	public float Spawn()
	{
		float spawnDuration = tileSpawner.SpawnTiles(gravity);
		return spawnDuration;
	}
	
	public float DropDiagonal()
	{
		float shrinkDuration = tileSpawner.ShrinkTiles(gravity, true);
		float spawnDuration = 0;
		// The spawn duration is not used; only the shrink time is returned.
		spawnDuration = tileSpawner.SpawnTiles(gravity);
		return shrinkDuration;
	}
	
	public bool Cascade()
	{
		bool isExecute = false;
		// Input is processed once first; the loop below then keeps going until every queued
		// cascading tile has been executed or dropped, or only moving ones are left.
		isExecute |= gameInputProcessor.ProcessInput(GridList, GameEnum.ProcessType.CASCADE);
		//Execute cascading gem
		while (tileManager.cascadingTiles.Count>0)
		{
			Tile tile = null;
			for (int i = 0; i < tileManager.cascadingTiles.Count; i++)
			{
				// Tiles still moving are skipped but stay queued; only frames end a move, so they
				// are polled again in the next cascade pass.
				if (tileManager.cascadingTiles[i].isMoving)
				{
					continue;
				}
				else if (tileManager.cascadingTiles[i].isOnClearingProcess)
				{
					// Tiles already being cleared are dropped from the queue and not executed
					// again.
					tileManager.cascadingTiles.RemoveAt(i);
					i--;
					continue;
				}
				else
				{
					tile = tileManager.cascadingTiles[i];
					break;
				}
			}
			
			if (tile!=null)
			{
				// The tile is removed before it is executed, so it cannot be picked again if
				// executing it re-queues other tiles.
				tileManager.cascadingTiles.Remove(tile);
				ExecuteTile(tile, tile.grid);
				isExecute = true;
			}
			else
			{
				// Only moving or no tiles are left, so the pass stops and reports work so another
				// pass happens.
				isExecute = true;
				break;
			}
		}
		return isExecute;
	}
	
	public bool Execute()
	{
		bool isExecute = false;
		if (tileManager.waitingForProcessGems.Count > 0)
		{
			// Count is read on each step, so gems added while executing are run too before the
			// Clear below.
			for (int i = 0; i < tileManager.waitingForProcessGems.Count; i++)
			{
				ExecuteTile(tileManager.waitingForProcessGems[i], tileManager.waitingForProcessGems[i].grid);
			}
			isExecute = true;
		}
		tileManager.waitingForProcessGems.Clear();
		return isExecute;
	}
	
	public static List<Tile> GetElegibleBonusTile(MapController mapController, int limit)
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			
			//Can't spawn on [Gem Protect] grid
			if (grid.isGemProtect)
				continue;
			
			Tile tile = grid.GetTile();
			// Only colored plain gems qualify, so special gems are never picked.
			if (tile!=null && tile.isColored && tile.tileData.tileType == TileData.TileType.NORMAL_GEM)
			{
				list.Add(tile);
			}
		}

		// Random grids are removed until no more than limit are left; a limit of 0 or less returns
		// an empty list.
		while(list.Count>limit)
		{
			list.RemoveAt(Random.Range(0,list.Count));
		}
		
		return list;
	}
	
	public void ShowHelp()
	{
		Tile tile1 = helpGrid1.GetTile();
		Tile tile2 = helpGrid2.GetTile();
		if (tile1!=null)
		{
			// The hint nudges each tile a fifth of the way toward the other grid and back: grids 1
			// unit apart give a 0.2 swing.
			float distanceX = (helpGrid2.transform.position.x - tile1.transform.position.x)/5f;
			float distanceY = (helpGrid2.transform.position.y - tile1.transform.position.y)/5f;
			helpAction1 = LeanTween.move(tile1.gameObject, new Vector3(tile1.transform.position.x + distanceX,tile1.transform.position.y + distanceY,tile1.transform.position.z), 0.40f).setLoopPingPong().setRepeat(-1);;
		}
		if (tile2!=null)
		{
			float distanceX = (helpGrid1.transform.position.x - tile2.transform.position.x)/5f;
			float distanceY = (helpGrid1.transform.position.y - tile2.transform.position.y)/5f;
			helpAction2 = LeanTween.move(tile2.gameObject, new Vector3(tile2.transform.position.x + distanceX,tile2.transform.position.y + distanceY,tile2.transform.position.z), 0.40f).setLoopPingPong().setRepeat(-1);
		}
	}
	
	public void HideHelp()
	{
		if (helpAction1!=null)
		{
			helpAction1.cancel();
			helpAction1 = null;
			// The tween is cancelled mid-swing, so the tile is eased back to its grid centre; SWAP
			// starts no turn when it gets there.
			helpGrid1.MoveTileToCenter(0.1f, Tile.MoveFinishType.SWAP);
		}
		if (helpAction2!=null)
		{
			helpAction2.cancel();
			helpAction2 = null;
			helpGrid2.MoveTileToCenter(0.1f, Tile.MoveFinishType.SWAP);
		}
	}
	
	public void SetHelpGrid(Grid g1, Grid g2)
	{
		helpGrid1 = g1;
		helpGrid2 = g2;
	}
	
	public void ShowGridSelector(Grid g)
	{
		// The selector sits 5 units lower on z than the grid so it is not hidden at the grid's own
		// depth.
		gridSelector.position = new Vector3(g.transform.position.x,g.transform.position.y,g.transform.position.z - 5f);
		gridSelector.gameObject.SetActive(true);
	}
	
	public void HideGridSelector()
	{
		gridSelector.gameObject.SetActive(false);
	}

	public Grid GetGridAtXY(int x, int y)
	{
		// Column-major: with MAP_HEIGHT 9, (2, 3) is index 21. Anything off the board returns
		// null.
		if (x >= 0 && x < GameConsts.MAP_WIDTH && y >= 0 && y < GameConsts.MAP_HEIGHT)
			return GridList[x * GameConsts.MAP_HEIGHT + y];
		
		return null;
	}
}
