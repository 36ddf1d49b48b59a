/*
 * Builds a centred colNum by rowNum layout of Grid objects from GridPrefab under root, registering
 * each with targetMapController and recording its column and row. SpawnGrids also links
 * neighbours: ConnectGrid asks GetDirectionInDir for each direction's cell, GetGridInArray
 * bounds-checks it, and the link is written on both grids. SpawnMapEditorGrids places the same
 * layout without links.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridSpawner : MonoBehaviour
{
	public GameObject GridPrefab;
	public Transform root;
	public MapController targetMapController;
	
	public int colNum;
	public int rowNum;

	const float GRID_GAP = 0.64f;
	const float GRID_SIZE = GRID_GAP * 2;
	const float GRID_HEIGHT = -0.1f;

	public void SpawnGrids() {
		Grid[,] gridRefs = new Grid[colNum, rowNum];
		float width = colNum * GRID_SIZE;
		float height = rowNum * GRID_SIZE;

		for (int x=0; x < colNum; x++)
		{
			for (int y=0; y < rowNum; y++) {
				GameObject g = Object.Instantiate (GridPrefab) as GameObject;
				g.name = GridPrefab.name;
				g.transform.SetParent (root);
				// Centres the layout on root: with colNum 2, width is 2.56, so column 0 sits at x
				// -0.64 and column 1 at 0.64.
				g.transform.localPosition = new Vector3 (x*GRID_SIZE - width/2 + GRID_GAP, y*GRID_SIZE - height/2 + GRID_GAP, GRID_HEIGHT);
				Grid grid = g.GetComponent<Grid> ();
				gridRefs [x, y] = grid;
				targetMapController.GridList.Add (grid);
				grid.mapController = targetMapController;
				grid.PositionX = x;
				grid.PositionY = y;
				
				// Filled with DIR_NUM nulls first so links can be assigned by direction index.
				grid.ConnectedList = new List<Grid>();
				for (int dir=0; dir < Grid.DIR_NUM; dir++)
					grid.ConnectedList.Add(null);

				// Later cells are still null in gridRefs here, so each neighbouring pair is linked
				// when its second member spawns.
				ConnectGrid(grid, gridRefs, x, y);
			}
		}
	}

	/// <summary>
	/// ConnectedList is left untouched here and no neighbour links are made.
	/// </summary>
	public void SpawnMapEditorGrids()
	{
		float width = colNum * GRID_SIZE;
		float height = rowNum * GRID_SIZE;
		
		for (int x=0; x < colNum; x++)
		{
			for (int y=0; y < rowNum; y++) {
				GameObject g = Object.Instantiate (GridPrefab) as GameObject;
				g.name = GridPrefab.name;
				g.transform.SetParent (root);
				g.transform.localPosition = new Vector3 (x*GRID_SIZE - width/2 + GRID_GAP, y*GRID_SIZE - height/2 + GRID_GAP, GRID_HEIGHT);
				Grid grid = g.GetComponent<Grid> ();
				grid.mapController = targetMapController;
				grid.PositionX = x;
				grid.PositionY = y;
				targetMapController.GridList.Add (grid);

			}
		}
	}

	void ConnectGrid(Grid grid, Grid[,] gridArray, int px, int py)
	{
		for (int dir=0; dir < Grid.DIR_NUM; dir++)
		{
			int x = -1;
			int y = -1;
			GetDirectionInDir(px, py, dir, out x, out y);

			Grid otherGrid = GetGridInArray(gridArray, x, y);
			// Direction 0 is skipped; the neighbour gets the reverse link in slot DIR_NUM - dir.
			if (otherGrid != null && dir != 0) {
				grid.ConnectedList[dir] = otherGrid;
				otherGrid.ConnectedList[Grid.DIR_NUM - dir] = grid;
			}
		}
	}

	Grid GetGridInArray(Grid[,] gridArray, int px, int py)
	{
		// Out-of-range cells give null, so grids on the edge keep null slots.
		if ( px >= 0 && px < colNum && py >= 0 && py < rowNum) {
			Grid result = gridArray[px, py];
			return result;
		}
		else
			return null;
	}
	
	/// <summary>
	/// A direction not listed leaves that axis unchanged.
	/// </summary>
	void GetDirectionInDir(int x, int y, int dir, out int outx, out int outy)
	{
		// left column
		if (dir == 1 || dir == 4 || dir == 7)
			outx = x - 1;
		// right column
		else if (dir == 3 || dir == 6 || dir == 9)
			outx = x + 1;
		else
			outx = x;

		// upper row
		if (dir == 7 || dir == 8 || dir == 9)
			outy = y + 1;
		// lower row
		else if (dir == 1 || dir == 2 || dir == 3)
			outy = y - 1;
		else
			outy = y;
	}
}
