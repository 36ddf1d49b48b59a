/*
 * Turns pointer input on a match-3 board into tile swaps, by tap-to-select or by drag. A press
 * that ends on a grid either selects it or, if a grid is already selected and the pair is
 * swappable, swaps the two. A drag starts from the grid touched at press start and swaps as soon
 * as the pointer enters another grid. Swaps that pass CheckSwapExecutable go through SwapTiles,
 * which hands both grids to the input processor. Other swaps go through FakeSwapTiles, which lets
 * objectives decide whether the move stays or is reverted.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputControlMatch3 : IGameInputControl {
	private MapController mapController;
	private IGameInputProcessor inputProcessor;
	
	/// <summary>
	/// Grid chosen by a tap. It persists across presses until a swap fires or DisposeInput clears
	/// it.
	/// </summary>
	private Grid selectedGrid;
	/// <summary>
	/// Grid under the pointer when the press started, kept only if it was selectable. While it is
	/// null, MOVE events do nothing.
	/// </summary>
	private Grid touchedGrid;
	/// <summary>
	/// Set when a swap fires and cleared on the next START. It stops the END of the same press from
	/// selecting the grid where the drag was released.
	/// </summary>
	private bool activatedThisTurn;

	public InputControlMatch3(MapController mapControl) {
		mapController = mapControl;
		inputProcessor = mapControl.gameInputProcessor;
		selectedGrid = null;
		touchedGrid = null;
		activatedThisTurn = false;

	}
	
	/// <summary>
	/// Clears only the tap selection and its marker; touchedGrid and activatedThisTurn keep their
	/// values.
	/// </summary>
	public void DisposeInput() {
		selectedGrid = null;
		mapController.HideGridSelector();
	}

	public void UpdateInput(Vector2 pos, GameObject obj, GameEnum.InputState inState) {
		if(inState == GameEnum.InputState.END) {
			Grid grid = obj.GetComponent<Grid>();
			if(grid == null) {
				return;
			}
			
			if(selectedGrid != null) {
				// isSwapping is held true for 0.25s after a swap starts, so taps during that
				// window are ignored while the selection is kept.
				if(mapController.isSwapping) {
					return;
				}
				
				if(mapController.mapConditionChecker.CheckSwappable(selectedGrid, grid)) {
					if(mapController.mapConditionChecker.CheckSwapExecutable(selectedGrid, grid)) {
						SwapTiles(selectedGrid, grid);
					} else {
						FakeSwapTiles(selectedGrid, grid);
					}
					
					selectedGrid = null;
					mapController.HideHelp();
					mapController.HideGridSelector();
					activatedThisTurn = true;
				} else {
					if(CanSelectGrid(grid) && !activatedThisTurn) {
						selectedGrid = grid;
						mapController.ShowGridSelector(grid);
					}
				}
			} else {
				if(CanSelectGrid(grid) && !activatedThisTurn) {
					selectedGrid = grid;
					mapController.ShowGridSelector(grid);
				}
			}
			
		} else if(inState == GameEnum.InputState.START) {
			Grid grid = obj.GetComponent<Grid>();
			if(grid != null && CanSelectGrid(grid)) {
				touchedGrid = grid;
			} else {
				touchedGrid = null;
			}
			activatedThisTurn = false;
		} else if(inState == GameEnum.InputState.MOVE) {
			Grid grid = obj.GetComponent<Grid>();
			// touchedGrid is nulled once a swap fires, so one drag triggers at most one swap.
			if(grid != null && touchedGrid != grid && touchedGrid != null) {
				if(mapController.isSwapping) {
					return;
				}
				
				if(mapController.mapConditionChecker.CheckSwappable(touchedGrid, grid)) {
					if(mapController.mapConditionChecker.CheckSwapExecutable(touchedGrid, grid)) {
						SwapTiles(touchedGrid, grid);
					} else {
						FakeSwapTiles(touchedGrid, grid);
					}
					
					selectedGrid = null;
					touchedGrid = null;
					mapController.HideHelp();
					mapController.HideGridSelector();
					activatedThisTurn = true;
				}
			}
		}
	}
	
	/// <summary>
	/// A grid can be picked only if it allows swapping and holds a swappable tile that is neither
	/// moving nor being cleared.
	/// </summary>
	bool CanSelectGrid(Grid g) {
		if(g.isInsideGemSwappable && g.GetTile() != null && g.GetTile().isSwappable && !g.GetTile().isMoving && !g.GetTile().isOnClearingProcess) {
			return true;
		} else {
			return false;
		}
	}
	
	void SwapTiles(Grid grid1, Grid grid2) {
		// With the board still processing, the swap is dropped, but the caller still clears the
		// selection and sets activatedThisTurn.
		if(!GameConsts.ENABLE_SWAP_WHILE_PROCESS && mapController.isProcessing) {
			return;
		}
		
		Tile tile1 = grid1.GetTile();
		Tile tile2 = grid2.GetTile();
		
		
		grid1.SetTile(null);
		grid2.SetTile(null);
		
		if(tile1 != null) grid2.SetTile(tile1);
		if(tile2 != null) grid1.SetTile(tile2);
		
		// Both tiles slide for 0.15s. The processor is called after the same delay, so matching
		// sees the tiles in their new grids.
		grid1.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
		grid2.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
		
		
		// Order matters: the SWAP process type reads grids[0] and grids[1].
		List<Grid> swappedGrids = new List<Grid>();
		swappedGrids.Add(grid1);
		swappedGrids.Add(grid2);
		LeanTween.delayedCall(0.15f, () => {
			bool result = inputProcessor.ProcessInput(swappedGrids, GameEnum.ProcessType.SWAP);
		});
		
	}
	
	void FakeSwapTiles(Grid grid1, Grid grid2) {
		if(!GameConsts.ENABLE_SWAP_WHILE_PROCESS && mapController.isProcessing) {
			return;
		}
		
		mapController.isSwapping = true;
		LeanTween.delayedCall(0.25f, () => {
			mapController.isSwapping = false;
		});
		
		Vector3 grid1position = new Vector3(grid1.transform.position.x, grid1.transform.position.y, grid1.transform.position.z - 2);
		Vector3 grid2position = new Vector3(grid2.transform.position.x, grid2.transform.position.y, grid2.transform.position.z - 2);
		
		Tile tile1 = grid1.GetTile();
		Tile tile2 = grid2.GetTile();
		
		// Both grids are emptied first, as in SwapTiles, so that a tile moved into an empty grid
		// is not also left in the grid it came from.
		grid1.SetTile(null);
		grid2.SetTile(null);
		
		if(tile1 != null) {
			grid2.SetTile(tile1);
			grid2.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
		}
		
		if(tile2 != null) {
			grid1.SetTile(tile2);
			grid1.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
		}
		
		
		
		
		// After the 0.15s slide, UpdateObjectives(true) decides. If it returns true, the move
		// stands and dropping is flagged. Otherwise the unswap sound plays and each tile slides
		// back.
		LeanTween.delayedCall(0.15f, () => {
			bool isTrueMatch = GameplayController.instance.UpdateObjectives(true);
			if(isTrueMatch) {
				GameplayController.instance.dropFlag = true;
				GameplayController.instance.SetExecutionDelay(0.15f);
			} else {
				
				AudioController.PlaySFX("sfx_unswap", 1f);
				
				// Each grid gets back its original tile, or is left empty if it started empty.
				if (tile1 != null){
					grid1.SetTile(tile1);
					grid1.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
				} else {
					grid1.SetTile(null);
				}
				
				if(tile2 != null) {
					grid2.SetTile(tile2);
					grid2.MoveTileToCenter(0.15f, Tile.MoveFinishType.SWAP);
				} else {
					grid2.SetTile(null);
				}
			}
		});
		
	}
	
}
