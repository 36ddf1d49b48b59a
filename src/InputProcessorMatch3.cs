/*
 * Resolves what a swap or a cascade does to the board. ProcessInput dispatches on the process
 * type. ProcessSwap starts a processing phase and picks one outcome: a combine effect for two
 * special tiles, a magic effect when a magic gem is involved, or a match check at both grids.
 * ActiveMatchProcessAt uses FindMatchInfoAt to gather same-colored runs, may upgrade one matched
 * tile, and executes the rest. The four lists are fields that are cleared and reused on each call,
 * so their contents last only until the next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputProcessorMatch3 : IGameInputProcessor {
	
	private MapController mapController;
	
	/// <summary>
	/// Grids of the current match, origin included.
	/// </summary>
	private List<Grid> matchedList;
	private List<Grid> additionalList;
	/// <summary>
	/// Scratch list for rescanning runs from each matched grid.
	/// </summary>
	private List<Grid> boundCheckTempList;
	/// <summary>
	/// Per-line scratch list inside FindMatchInfoAt, copied into the caller's list only when the
	/// line qualifies.
	/// </summary>
	private List<Grid> findMatchTempList;
	
	public InputProcessorMatch3(MapController mapControl) {
		mapController = mapControl;
		
		matchedList = new List<Grid>(32);
		additionalList = new List<Grid>(32);
		boundCheckTempList = new List<Grid>(32);
		findMatchTempList = new List<Grid>(32);
		
	}
	
	public bool ProcessInput(List<Grid> grids, GameEnum.ProcessType processType = GameEnum.ProcessType.NONE) {
		switch(processType) {
		case GameEnum.ProcessType.SWAP:
			// A SWAP call must pass at least two grids. Any process type other than SWAP or
			// CASCADE returns false.
			return ProcessSwap(grids[0], grids[1]);
			
		case GameEnum.ProcessType.CASCADE:
			return ProcessCascade(grids);
			
		}
		
		return false;
	}
	
	bool ProcessSwap(Grid grid1, Grid grid2) {
		// send message
		GamePopupManager.Instance.SendMessageToPopup("swap", grid1.PositionX+"\t"+grid1.PositionY+"\t"+grid2.PositionX+"\t"+grid2.PositionY);
		
		// 처리 시작에 앞서 초기화들..
		mapController.StartProcessingPhase(true);
		
		GameplayController.instance.executeFlag = true;

		
		
		mapController.isSwapping = true;
		LeanTween.delayedCall(0.25f, () => {
			mapController.isSwapping = false;
		});
		
		Tile tile1 = grid1.GetTile();
		Tile tile2 = grid2.GetTile();
		
		bool removedTiles = false;
		
		// If one grid is empty, only the occupied one is match-checked; if both are empty, the
		// result is false.
		if(tile1 == null || tile2 == null) {
			if(tile1 != null) {
				removedTiles |= ActiveMatchProcessAt(grid1, true, grid1.GetDirOfGrid(grid2));
			}
			if(tile2 != null) {
				removedTiles |= ActiveMatchProcessAt(grid2, true, grid2.GetDirOfGrid(grid1));
			}
			return removedTiles;
		}
		
		// Checks are tried in priority order: two special tiles combine, else a magic gem fires,
		// else a plain match check. The first two report true without checking for removal.
		if(tile1.isSpecialActivable && tile2.isSpecialActivable) {
			ActiveSpecialSwap(grid1, grid2);
			return true;
		} else if(tile1.tileData.tileType == TileData.TileType.MAGIC_GEM || tile2.tileData.tileType == TileData.TileType.MAGIC_GEM) {
			if(tile1.tileData.tileType == TileData.TileType.MAGIC_GEM) {
				ActiveMagicSwap(grid1, grid2);
			} else {
				ActiveMagicSwap(grid2, grid1);
			}
			return true;
		} else {
			// Using |= rather than || means the second grid is checked even when the first
			// matched.
			removedTiles |= ActiveMatchProcessAt(grid1, true, grid1.GetDirOfGrid(grid2));
			removedTiles |= ActiveMatchProcessAt(grid2, true, grid2.GetDirOfGrid(grid1));
			return removedTiles;
		}
	}
	
	bool ProcessCascade(List<Grid> needCheckGrids) {
		bool removedTiles = false;
		for(int i=0; i<needCheckGrids.Count; i++) {
			// Only grids with matching enabled are checked; the result is true if any of them
			// matched.
			if(needCheckGrids[i].isGemMatchEnabled) {
				removedTiles |= ActiveMatchProcessAt(needCheckGrids[i]);
			}
		}
		return removedTiles;
	}
	
	bool ActiveMatchProcessAt(Grid grid, bool swapGem = false, Grid.Direction swapDirection = Grid.Direction.UNKNOWN) {
		Tile fromTile = grid.GetTile();
		
		// During a swap, a moving tile is still checked because the swapped tiles may still be
		// settling.
		if(fromTile == null || ((fromTile.isMoving && !swapGem) || fromTile.isOnClearingProcess || fromTile.isTransforming)) { 
			return false;
		}

		matchedList.Clear();
		int dirCount = 0;
		int lengthCount = 0;
		Grid.Direction matchDirection;
		// lengthCount excludes the origin. For example, an origin with two same-colored neighbors
		// to its right gives lengthCount 2, which is reported as OnMatch(3).
		FindMatchInfoAt(grid, matchedList, out lengthCount, out dirCount, out matchDirection);
		matchedList.Add(grid);
		
		// match success..
		if(lengthCount >= 2) { // triple match 이상인 경우
			
			GameplayController.instance.gameModeController.OnMatch (lengthCount+1, fromTile.tileData.tileColor);
			
			// Grid whose tile may be upgraded; it starts as the origin.
			Grid tempMatchGrid = grid;
			additionalList.Clear();
			if(!swapGem) { // 스왑에서 발생한 매치인 경우 카운트에 관계없이 매치된 타일을 유지합니다.
				for(int i=0; i<matchedList.Count; i++) {
					if(matchedList[i] == grid) {
						continue;
					}
					
					int dirCount2 = 0;
					int lengthCount2 = 0;
					Grid.Direction matchDirection2;
					boundCheckTempList.Clear();
					// Rescanning each matched grid finds crossing runs. For example, if a vertical
					// 3-run has a member inside a horizontal 5-run, that member's lengthCount2 is
					// 4 and it becomes the upgrade target.
					FindMatchInfoAt(matchedList[i], boundCheckTempList, out lengthCount2, out dirCount2, out matchDirection2);
					
					// for special tile
					if(lengthCount2 > lengthCount) {
						lengthCount = lengthCount2;
						matchDirection = matchDirection2;
						// 뒤섞이는 타일만 제외시킨다.
						if(!matchedList[i].GetTile().isSpecialActivable) {
							tempMatchGrid = matchedList[i];
							additionalList.Clear();
							additionalList.AddRange(boundCheckTempList);
						}
					}
					
					// for count gem
					if(dirCount2 > dirCount && lengthCount < 4) {
						dirCount = dirCount2;
						matchDirection = matchDirection2;
						// 뒤섞이는 타일만 제외시킨다.
						if(!matchedList[i].GetTile().isSpecialActivable) {
							tempMatchGrid = matchedList[i];
							additionalList.Clear();
							additionalList.AddRange(boundCheckTempList);
						}
					}
				}
			}
			
			
			// The rescan finds the origin and its run again as neighbours: only the grids not yet
			// in matchedList are added, so none is executed twice.
			matchedList.AddRange(additionalList.FindAll(g => !matchedList.Contains(g)));
			
			if(tempMatchGrid != null) {
				Tile specifiedTile = tempMatchGrid.GetTile();
				// If the upgrade succeeds, the target keeps its tile and only runs the grid's
				// clear callbacks. If it fails, the target is executed like the others.
				bool upgradeSuccess = mapController.UpgradeTile(specifiedTile, lengthCount, dirCount, swapDirection, matchDirection);
				
				for(int i=0; i<matchedList.Count; i++) {
					if(matchedList[i] == tempMatchGrid) {
						if(!upgradeSuccess) {
							mapController.ExecuteTile(matchedList[i].GetTile(), matchedList[i], false, true);
						} else {
							matchedList[i].OnSelfTileCleared();
							matchedList[i].AffectNearbyGrid();
						}
					} else {
						// Every other matched tile first takes the target tile's value, then is
						// executed.
						matchedList[i].GetTile().SetValue(specifiedTile.GetValue());
						mapController.ExecuteTile(matchedList[i].GetTile(), matchedList[i], false, true);
					}
				}
				
			} else {
				for(int i=0; i<matchedList.Count; i++) {
					mapController.ExecuteTile(matchedList[i].GetTile(), matchedList[i], false, true);
				}
			}
			return true;
		} 
		return false;
	}
	
	void ActiveSpecialSwap(Grid grid1, Grid grid2) {
		Tile tile1 = grid1.GetTile();
		Tile tile2 = grid2.GetTile();
		
		mapController.ActiveSpecialCombineEffect(tile1, tile2);
	}
	
	void ActiveMagicSwap(Grid magicGrid, Grid normalGrid) {
		Tile tile1 = magicGrid.GetTile();
		Tile tile2 = normalGrid.GetTile();
		
		// The magic tile acts using the color of the tile it was swapped with.
		mapController.ActiveMagicEffect(tile1, tile2.tileData.tileColor);
		
	}
	
	/// <summary>
	/// For each matchable direction, walks outward both along it and its opposite, counting
	/// consecutive same-colored tiles. A line qualifies when the two sides together reach 2 tiles,
	/// so 3 with the origin. The method returns the longest qualifying line, the number of
	/// qualifying lines, and the last qualifying direction.
	/// </summary>
	void FindMatchInfoAt(Grid grid, List<Grid> matchedList, out int lengthCount, out int dirCount, out Grid.Direction matchDirection) {
		Tile tile = grid.GetTile();
		
		int dirCounter = 0;
		int matchCounter = 0;
		
		Grid.Direction dir = Grid.Direction.UNKNOWN;
		for(int k=0; k<GameConsts.DIRECTIONS_MATCHABLE.Count; k++) {
			Grid.Direction dir1 = GameConsts.DIRECTIONS_MATCHABLE[k];
			Grid.Direction dir2 = Grid.GetOpposedDir(dir1);
			
			findMatchTempList.Clear();
			
			int matchCount = 0;
			Grid tempGrid = grid.GetGridInDir(dir1);
			
			while(tempGrid != null) {
				// A walk stops at a grid that cannot hold or match gems, is empty, holds a moving
				// or clearing tile, or has a different color.
				if(!tempGrid.isGemContainer || !tempGrid.isGemMatchEnabled) break;
				
				Tile tempTile = tempGrid.GetTile();
				if(tempTile == null) break;
				if(tempTile.isMoving || tempTile.isOnClearingProcess) break;
				
				if(Tile.checkSameColor(tile, tempTile)) {
					findMatchTempList.Add(tempGrid);
					matchCount++;
				} else {
					break;
				}
				
				tempGrid = tempGrid.GetGridInDir(dir1);
			}
			
			tempGrid = grid.GetGridInDir(dir2);
			
			while(tempGrid != null) {
				if(!tempGrid.isGemContainer || !tempGrid.isGemMatchEnabled) break;
				
				Tile tempTile = tempGrid.GetTile();
				if(tempTile == null) break;
				if(tempTile.isMoving || tempTile.isOnClearingProcess) break;
				
				if(Tile.checkSameColor(tile, tempTile)) {
					findMatchTempList.Add(tempGrid);
					matchCount++;
				} else {
					break;
				}
				
				tempGrid = tempGrid.GetGridInDir(dir2);
			}
			
			// For example, two same-colored tiles on one side and one on the other give matchCount
			// 3, which counts as one qualifying line.
			if(matchCount >= 2) {
				dirCounter++;
				if(matchCount > matchCounter) matchCounter = matchCount;
				// Callers may pass null to get only the counts.
				if(matchedList != null) matchedList.AddRange(findMatchTempList);
				dir = dir1;
			}
		}
		
		lengthCount = matchCounter;
		dirCount = dirCounter;
		matchDirection = dir;
	}
	
}
