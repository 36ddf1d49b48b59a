/*
 * Answers questions about the match-three board held by a MapController: whether any move can
 * still make a match, whether a grid starts a three-tile line of one colour, whether two
 * neighbouring grids may swap, and whether a swap would pay off. CheckAvailableMove walks every
 * grid and, on the first move found, hands that pair of grids to MapController.SetHelpGrid before
 * returning true. CheckSwappable judges only position and tile state, while CheckSwapExecutable
 * judges the outcome, handing colour lines to TestColorMatch and its normal and wildcard variants.
 * The checkingGroup list is shared scratch state, cleared and refilled for each direction tried.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 
 *  Condition Checker : Checks Condition of map operations and returns it.
 * 
 */

public class MapConditionCheckerMatch3 : IMapConditionChecker
{
	/// <summary>
	/// Source of GridList, grid tiles and the SetHelpGrid hint; set once in the constructor.
	/// </summary>
	MapController mapController;

	// ---- Check List ---- //
	List<Grid> checkingGroup;

	// ---- Check List End ---- //
	public MapConditionCheckerMatch3 (MapController mc)
	{
		mapController = mc;

		// Scratch list for CheckNormalGemMoveInGrid, holding up to three grids of the line being
		// tested so their own cells are not offered as swap partners; it is created once and
		// reused, and cleared at each direction.
		checkingGroup = new List<Grid> (128);
	}

	// ----  public Checkers ---- //
	public bool CheckAvailableMove ()
	{
		// Plain colour moves are searched over the whole board before any special or magic move,
		// so a hint prefers an ordinary match; the first hit ends the search and leaves its pair
		// as the help grids.
		for (int i = 0; i < mapController.GridList.Count; i++) {
			Grid grid = mapController.GridList [i];
			if (CheckNormalGemMoveInGrid (grid)) {
				return true;
			}
		}
		for (int i = 0; i < mapController.GridList.Count; i++) {
			Grid grid = mapController.GridList [i];
			if (CheckMagicGemMoveInGrid (grid)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds a swap of grid's tile with a neighbour that fires specials: both tiles
	/// special-activable, or grid holding a MAGIC_GEM next to any coloured tile. Tiles being
	/// cleared are ignored on both sides; the neighbour must also be swappable and inside a
	/// gem-swappable grid.
	/// </summary>
	bool CheckMagicGemMoveInGrid (Grid grid)
	{
		Tile gridTile = grid.GetTile ();
		if (gridTile == null || gridTile.isOnClearingProcess)
			return false;
		if (grid.isInsideGemSwappable) {
			for (int i = 0; i < GameConsts.DIRECTIONS_SWAPPABLE.Count; i++) {
				Grid.Direction direction = GameConsts.DIRECTIONS_SWAPPABLE [i];
				Grid target = grid.GetGridInDir (direction);
				if (target == null)
					continue;

				Tile targetTile = target.GetTile ();
				if (targetTile == null || targetTile.isOnClearingProcess)
					continue;
				if (target.isInsideGemSwappable && targetTile.isSwappable) {
					// Only grid's own tile is tested for MAGIC_GEM; the reverse case is found when
					// the outer loop reaches the neighbour as grid.
					if ((gridTile.isSpecialActivable && targetTile.isSpecialActivable) || (gridTile.tileData.tileType == TileData.TileType.MAGIC_GEM && targetTile.isColored)) {
						mapController.SetHelpGrid (grid, target);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks, in each matchable direction, for a line of three grids starting at grid in which two
	/// tiles already share a colour; the odd one out must then have a swappable neighbour outside
	/// the line holding that colour or a wildcard. Empty grids may sit in the line, but any tile
	/// present must be swappable.
	/// </summary>
	bool CheckNormalGemMoveInGrid (Grid grid)
	{
		if (!grid.isGemMatchEnabled || !grid.isGemContainer) {
			return false;
		}
		Tile gridTile = grid.GetTile ();
		if (gridTile != null && !gridTile.isSwappable) { 
			return false;
		}

		for (int i = 0; i < GameConsts.DIRECTIONS_MATCHABLE.Count; i++) {
			Grid.Direction direction = GameConsts.DIRECTIONS_MATCHABLE [i];

			// grid is added before the direction can be abandoned below; the list only matters
			// once all three grids are in.
			checkingGroup.Clear ();
			checkingGroup.Add (grid);

			Grid targetGrid = grid.GetGridInDir (direction);
			if (targetGrid == null)
				continue;
			if (!targetGrid.isGemMatchEnabled || !targetGrid.isGemContainer) {
				continue;
			}

			Tile targetTile = targetGrid.GetTile ();
			if (targetTile != null && !targetTile.isSwappable) { 
				continue;
			}
			checkingGroup.Add (targetGrid);

			Grid comparingTarget = targetGrid.GetGridInDir (direction);
			if (comparingTarget == null)
				continue;
			if (!comparingTarget.isGemMatchEnabled || !comparingTarget.isGemContainer) {
				continue;
			}

			Tile comparingTile = comparingTarget.GetTile ();
			if (comparingTile != null && !comparingTile.isSwappable) { 
				continue;
			}
			checkingGroup.Add (comparingTarget);

			// Color Check
			Grid swappableGrid = null;
			TileData.TileColor matchingColor = TileData.TileColor.NONE;
			// Each pairing names the third grid as the one to replace. Example: the line red, red,
			// blue makes comparingTarget the swappable grid with matching colour red; red, blue,
			// red picks targetGrid instead.
			if (gridTile != null && targetTile != null && Tile.checkSameColor (gridTile, targetTile)) {
				swappableGrid = comparingTarget;
				// If the first tile of the pair is a wildcard the colour comes from the second, so
				// the search looks for a real colour when one exists.
				matchingColor = (gridTile.tileData.tileColor == TileData.TileColor.WILDCARD) ? targetTile.tileData.tileColor : gridTile.tileData.tileColor;
			} else if (targetTile != null && comparingTile != null && Tile.checkSameColor (targetTile, comparingTile)) {
				swappableGrid = grid;
				matchingColor = (targetTile.tileData.tileColor == TileData.TileColor.WILDCARD) ? comparingTile.tileData.tileColor : targetTile.tileData.tileColor;
			} else if (gridTile != null && comparingTile != null && Tile.checkSameColor (gridTile, comparingTile)) {
				swappableGrid = targetGrid;
				matchingColor = (gridTile.tileData.tileColor == TileData.TileColor.WILDCARD) ? comparingTile.tileData.tileColor : gridTile.tileData.tileColor;
			}

			// Abale To Swap Check
			if (swappableGrid != null && matchingColor != TileData.TileColor.NONE) {
				// The odd grid itself must let gems leave it, otherwise no swap can complete the
				// line.
				if (!swappableGrid.isInsideGemSwappable) {
					continue;
				}
				for (int j = 0; j < GameConsts.DIRECTIONS_SWAPPABLE.Count; j++) {
					Grid.Direction swapDirection = GameConsts.DIRECTIONS_SWAPPABLE [j];
					Grid testGrid = swappableGrid.GetGridInDir (swapDirection);
					if (testGrid == null)
						continue;
					// Skips the grids of the line, so the hint never swaps the odd tile with one
					// of the two matching ones.
					if (checkingGroup.Contains (testGrid))
						continue;
					if (!testGrid.isGemMatchEnabled || !testGrid.isInsideGemSwappable) {
						continue;
					}
					Tile testTile = testGrid.GetTile ();
					if (testTile == null)
						continue;
					if (testTile.isColored && testTile.isSwappable) {
						// A wildcard neighbour counts as the needed colour.
						if (testTile.tileData.tileColor == matchingColor || testTile.tileData.tileColor == TileData.TileColor.WILDCARD) {
							mapController.SetHelpGrid (swappableGrid, testGrid);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when grid's tile and the next two tiles in some matchable direction share one colour,
	/// judged by the three-argument Tile.checkSameColor. A line is seen only from an end cell,
	/// since each direction walks just two grids forward. An empty neighbour ends that direction,
	/// while grid's own tile is passed even when null.
	/// </summary>
	public bool CheckHitInGrid (Grid grid)
	{
		if (!grid.isGemMatchEnabled || !grid.isGemContainer) {
			return false;
		}
		Tile gridTile = grid.GetTile ();
		for (int i = 0; i < GameConsts.DIRECTIONS_MATCHABLE.Count; i++) {
			Grid.Direction direction = GameConsts.DIRECTIONS_MATCHABLE [i];

			Grid target = grid.GetGridInDir (direction);
			if (target == null)
				continue;

			if (!target.isGemMatchEnabled || !target.isGemContainer) {
				continue;
			}
			Tile targetTile = target.GetTile ();
			if (targetTile == null)
				continue;

			Grid comparingTarget = target.GetGridInDir (direction);
			if (comparingTarget == null)
				continue;
			if (!comparingTarget.isGemMatchEnabled || !comparingTarget.isGemContainer) {
				continue;
			}
			Tile comparingTile = comparingTarget.GetTile ();
			if (comparingTile == null)
				continue;

			// Color Check
			if (Tile.checkSameColor (gridTile, targetTile, comparingTile)) {
				return true;
			}
		}
		return false;
	}

	// Return true if two grid can swap each other
	public bool CheckSwappable (Grid grid1, Grid grid2)
	{
		// A pair whose relative direction is not in DIRECTIONS_SWAPPABLE is rejected before any
		// tile is looked at.
		Grid.Direction checkDirection = grid1.GetDirOfGrid (grid2);
		if (!GameConsts.DIRECTIONS_SWAPPABLE.Contains (checkDirection)) {
			return false;
		}

		Tile tileGrid1 = grid1.GetTile ();
		Tile tileGrid2 = grid2.GetTile ();
		// Three cases: both empty never swap, one empty lets the tile slide into the empty grid,
		// and both full need both tiles free.
		if (tileGrid1 == null && tileGrid2 == null) {
			return false;
		} else if ((tileGrid1 == null) != (tileGrid2 == null)) {
			Grid g1, g2;
			// Orders the pair so g1 holds the tile and g2 is the empty grid; the empty side must
			// also be a gem container to receive it.
			if (tileGrid1 == null) {
				g1 = grid2;
				g2 = grid1;
			} else {
				g1 = grid1;
				g2 = grid2;
			}
			if (g1.isInsideGemSwappable && g2.isInsideGemSwappable && g2.isGemContainer) {
				if (g1.GetTile ().isSwappable && !g1.GetTile ().isMoving && !g1.GetTile ().isOnClearingProcess)
					return true;
			}
			return false;
		} else if (tileGrid1 != null && tileGrid2 != null) {
			// Both tiles must be swappable and idle: a tile still moving or being cleared blocks
			// the swap.
			if (!tileGrid1.isSwappable || !tileGrid2.isSwappable)
				return false;
			if (tileGrid1.isMoving || tileGrid2.isMoving || tileGrid1.isOnClearingProcess || tileGrid2.isOnClearingProcess) {
				return false;
			}
			if (grid1.isInsideGemSwappable && grid2.isInsideGemSwappable) {
				return true;
			}
		}
		return false;
	}

	// Returns true if two grid's tile are able to swap
	public bool CheckSwapExecutable (Grid grid1, Grid grid2)
	{
		// Asks whether the swap is worth making; direction and tile state are not checked here as
		// they are in CheckSwappable.
		Tile tileGrid1 = grid1.GetTile ();
		Tile tileGrid2 = grid2.GetTile ();
		if (tileGrid1 == null && tileGrid2 == null) {
			return false;
		} else if ((tileGrid1 == null) != (tileGrid2 == null)) {
			Grid g1, g2;
			if (tileGrid1 == null) {
				g1 = grid2;
				g2 = grid1;
			} else {
				g1 = grid1;
				g2 = grid2;
			}
			// With one empty grid only the moving tile can form a match; comeDir is the direction
			// from the empty grid to the tile's grid, which the scan leaves out.
			if (TestColorMatch (g1.GetTile (), g2, g2.GetDirOfGrid (g1))) {
				return true;
			}
			return false;
		}

		// Color Matching Test
		if (TestColorMatch (grid1.GetTile (), grid2, grid2.GetDirOfGrid (grid1)) || TestColorMatch (grid2.GetTile (), grid1, grid1.GetDirOfGrid (grid2))) {
			// Each tile is tested at the other's position; a match on either side is enough.
			return true;
		}

		// Special Activation Test
		if (tileGrid1.isSpecialActivable && tileGrid2.isSpecialActivable) {
			return true;
		}

		// Magic Tile Checker
		if (tileGrid1.tileData.tileType == TileData.TileType.MAGIC_GEM || tileGrid2.tileData.tileType == TileData.TileType.MAGIC_GEM) {
			Tile magicT, secondT;
			// Any coloured partner lets a magic gem fire, whichever side the magic gem is on.
			if (tileGrid1.tileData.tileType == TileData.TileType.MAGIC_GEM) {
				magicT = tileGrid1;
				secondT = tileGrid2;
			} else {
				magicT = tileGrid2;
				secondT = tileGrid1;
			}
			if (secondT.isColored) {
				return true;
			}
		}

		return false;
	}

	// Test if a tile in the grid would make color matching
	public bool TestColorMatch (Tile testTile, Grid targetGrid, Grid.Direction comeDir)
	{
		// A missing or uncoloured tile can never start a colour match.
		if (testTile == null)
			return false;
		if (!testTile.isColored)
			return false;

		if (testTile.tileData.tileColor != TileData.TileColor.WILDCARD) {
			return TestColorMatchNormalTile (testTile, targetGrid, comeDir);
		} else {
			return TestColorMatchWildCard (testTile, targetGrid, comeDir);
		}
	}

	/// <summary>
	/// For each matchable axis, counts the unbroken run of tiles sharing testTile's colour leading
	/// away from targetGrid on both sides, skipping the comeDir side. A run stops at a grid with
	/// gem matching disabled, an empty grid, an uncoloured tile or another colour.
	/// </summary>
	bool TestColorMatchNormalTile (Tile testTile, Grid targetGrid, Grid.Direction comeDir)
	{
		bool prepareFlag = false;

		int longestChain = 0;
		int longChainCount = 0;

		for (int i = 0; i < GameConsts.DIRECTIONS_MATCHABLE.Count; i++) {
			int matchCount = 0;
			Grid.Direction testDir = GameConsts.DIRECTIONS_MATCHABLE [i];
			if (testDir != comeDir) {
				Grid testTarget = targetGrid.GetGridInDir (testDir);

				while (testTarget != null) {
					if (!testTarget.isGemMatchEnabled) {
						break;
					}
					Tile targetTile = testTarget.GetTile ();
					if (targetTile == null) {
						break;
					}
					if (!targetTile.isColored) {
						break;
					}

					if (Tile.checkSameColor (testTile, targetTile)) {
						matchCount++;
					} else {
						break;
					}
					testTarget = testTarget.GetGridInDir (testDir);
				} 
			} 

			// The second half of the axis is the direction DIR_NUM minus testDir; its count adds
			// to the same matchCount, so runs on both sides of targetGrid combine.
			testDir = (Grid.Direction)(Grid.DIR_NUM - (int)testDir);
			if (testDir != comeDir) {
				Grid testTarget = targetGrid.GetGridInDir (testDir);
				while (testTarget != null) {
					if (!testTarget.isGemMatchEnabled) {
						break;
					}
					Tile targetTile = testTarget.GetTile ();
					if (targetTile == null) {
						break;
					}
					if (!targetTile.isColored) {
						break;
					}

					if (Tile.checkSameColor (testTile, targetTile)) {
						matchCount++;
					} else {
						break;
					}

					testTarget = testTarget.GetGridInDir (testDir);
				} 
			} 
			if (matchCount > longestChain) {
				longestChain = matchCount;
			}
			if (matchCount > 2) {
				longChainCount++;
			}
		} 

		// Two matching neighbours plus the moved tile make three in a line. Example: red on the
		// left and red on the right of targetGrid give matchCount 2 on that axis, so the result is
		// true.
		if (longestChain >= 2) {
			prepareFlag = true;
		}

		return prepareFlag;
	}

	/// <summary>
	/// A wildcard at targetGrid matches if, on some axis, the two grids past it on one side share a
	/// colour or the two immediate neighbours on opposite sides do, never using the comeDir side.
	/// </summary>
	bool TestColorMatchWildCard (Tile testTile, Grid targetGrid, Grid.Direction comeDir)
	{
		int longestChain = 0;
		int longChainCount = 0;

		for (int i = 0; i < GameConsts.DIRECTIONS_MATCHABLE.Count; i++) {
			int matchCount = 0;
			Grid.Direction testDir = GameConsts.DIRECTIONS_MATCHABLE [i];
			if (testDir != comeDir) {
				// A wildcard takes whatever colour is on either side, so it only needs two equal
				// tiles in a row from targetGrid, or one on each side of it; the scan never walks
				// beyond the second cell.
				Grid firstTestTarget = targetGrid.GetGridInDir (testDir);
				Grid secondTestTarget = (firstTestTarget != null) ? firstTestTarget.GetGridInDir (testDir) : null;

				if (firstTestTarget != null && secondTestTarget != null) {
					Tile t1 = firstTestTarget.GetTile ();
					Tile t2 = secondTestTarget.GetTile ();
					if (t1 != null && t2 != null && Tile.checkSameColor (t1, t2)) {
						// MatchFound!!
						return true;
					}
				}
			} 
			testDir = (Grid.Direction)(Grid.DIR_NUM - (int)testDir);
			if (testDir != comeDir) {
				Grid firstTestTarget = targetGrid.GetGridInDir (testDir);
				Grid secondTestTarget = (firstTestTarget != null) ? firstTestTarget.GetGridInDir (testDir) : null;

				if (firstTestTarget != null && secondTestTarget != null) {
					Tile t1 = firstTestTarget.GetTile ();
					Tile t2 = secondTestTarget.GetTile ();
					if (t1 != null && t2 != null && Tile.checkSameColor (t1, t2)) {
						// MatchFound!!
						return true;
					}
				}
			}
			// Middle case: the wildcard would sit between oneSide and otherSide, and neither may
			// be the comeDir side. Example: blue on both sides of targetGrid along one axis, with
			// the tile coming from the other axis, makes a line of three.
			Grid oneSide = targetGrid.GetGridInDir (GameConsts.DIRECTIONS_MATCHABLE [i]);
			Grid otherSide = targetGrid.GetGridInDir (testDir);
			if (GameConsts.DIRECTIONS_MATCHABLE [i] != comeDir && testDir != comeDir && oneSide != null && otherSide != null
				&& Tile.checkSameColor (oneSide.GetTile (), otherSide.GetTile ())) {
				return true;
			}
			if (matchCount > longestChain) {
				longestChain = matchCount;
			}
			if (matchCount > 2) {
				longChainCount++;
			}
		} 

		return false;
	}
}
