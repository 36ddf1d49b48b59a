/*
 * Builds a grid map's outline from pooled tk2d sprites. CreateAll walks every grid in the map
 * controller's list twice: first for straight edges and fillers, then for corners. Every piece is
 * added to borderList, which ClearList empties back into the object pool. Each piece sits 0.64
 * local units from its grid toward the side or diagonal it marks, at a Z taken from GameConsts.
 * Building never removes earlier pieces, so ClearList must run before a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBorder : MonoBehaviour {
	public MapController mapController;
	/// <summary>
	/// Every border, filler and corner sprite taken from the pool, kept so ClearList can return
	/// each one.
	/// </summary>
	public List<tk2dSprite> borderList;

	/// <summary>
	/// Returns each listed sprite to the pool and then empties the list, so the next build starts
	/// fresh; an empty list only logs and clears.
	/// </summary>
	public void ClearList()
	{
		Debug.LogError ("ClearList" + borderList.Count);
		for(int i = 0; i < borderList.Count; i++)
		{
			ObjectManager.Instance.ReturnMapBorderToPool(borderList[i]);
		}

		borderList.Clear ();
	}
	
	/// <summary>
	/// Borders come before corners; both append to borderList and neither checks what is already
	/// there.
	/// </summary>
	public void CreateAll () {
		CreateBorders ();
		CreateCorners ();
	}

	/// <summary>
	/// Grids of type NULL_GRID get no straight edges; every other type is checked on all four
	/// sides.
	/// </summary>
	public void CreateBorders()
	{
		for(int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid gridTmp = mapController.GridList[i];
			if(gridTmp.gridData.gridType != GridData.GridType.NULL_GRID)
			{
				MakeBorderAtGrid(gridTmp);
			}
		}
	}

	/// <summary>
	/// Unlike CreateBorders, this visits NULL_GRID grids too, and MakeCornerAtGrid sends every
	/// non-normal type to its reversed-corner branch.
	/// </summary>
	public void CreateCorners()
	{
		for(int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid gridTmp = mapController.GridList[i];
			MakeCornerAtGrid(gridTmp);
		}
	}

	/// <summary>
	/// Each side with no neighbour gets a straight piece one step out on that side. Each end of
	/// that piece gets a filler where the side runs on into a neighbour but the diagonal beside it
	/// is empty. For example, a grid at (1.28, 0) with no TOP or TOP_LEFT neighbour but a LEFT one
	/// gets border_top at (1.28, 0.64) and filler_top_left at (0.64, 0.64).
	/// </summary>
	private void MakeBorderAtGrid(Grid g)
	{
		if(!g.HasGridInDir(Grid.Direction.TOP))
		{
			tk2dSprite tmpBorder = ObjectManager.Instance.GetMapBorder();
			tmpBorder.transform.localPosition = new Vector3 (g.transform.localPosition.x, g.transform.localPosition.y+0.64f, GameConsts.BORDER_LOCAL_Z);
			// SetParent with worldPositionStays false keeps the localPosition set above, now
			// measured from this object.
			tmpBorder.transform.SetParent(this.transform, false);
			
			tmpBorder.SetSprite("border_top");
			borderList.Add(tmpBorder);

			// The top edge runs on into the left neighbour while the cell above that neighbour is
			// empty, so the shared diagonal gets a filler.
			if(g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y+0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_top_left");
				borderList.Add(tmpFiller);
			}

			if(g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y+0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_top_right");
				borderList.Add(tmpFiller);
			}
		}

		// The bottom side mirrors the top one, moving the pieces down by 0.64 and checking the
		// bottom diagonals.
		if(!g.HasGridInDir(Grid.Direction.BOTTOM))
		{
			tk2dSprite tmpBorder = ObjectManager.Instance.GetMapBorder();
			tmpBorder.transform.localPosition = new Vector3 (g.transform.localPosition.x, g.transform.localPosition.y-0.64f, GameConsts.BORDER_LOCAL_Z);
			tmpBorder.transform.SetParent(this.transform, false);
			
			tmpBorder.SetSprite("border_bottom");
			borderList.Add(tmpBorder);

			if(g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y-0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_bottom_left");
				borderList.Add(tmpFiller);
			}

			if(g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y-0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_bottom_right");
				borderList.Add(tmpFiller);
			}
		}
		
		// The left side follows the same pattern turned on its side; its fillers sit at the ends
		// of the vertical edge and use the filler_left_ names.
		if(!g.HasGridInDir(Grid.Direction.LEFT))
		{
			tk2dSprite tmpBorder = ObjectManager.Instance.GetMapBorder();
			tmpBorder.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y, GameConsts.BORDER_LOCAL_Z);
			tmpBorder.transform.SetParent(this.transform, false);
			
			tmpBorder.SetSprite("border_left");
			borderList.Add(tmpBorder);

			if(g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y+0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);	
				tmpFiller.SetSprite("filler_left_top");
				borderList.Add(tmpFiller);
			}

			if(g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y-0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_left_bottom");
				borderList.Add(tmpFiller);
			}
		}
		
		// The right side mirrors the left one, moving the pieces right by 0.64 and using the
		// filler_right_ names.
		if(!g.HasGridInDir(Grid.Direction.RIGHT))
		{
			tk2dSprite tmpBorder = ObjectManager.Instance.GetMapBorder();
			tmpBorder.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y, GameConsts.BORDER_LOCAL_Z);
			tmpBorder.transform.SetParent(this.transform, false);
			
			tmpBorder.SetSprite("border_right");
			borderList.Add(tmpBorder);

			if(g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y+0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);				
				tmpFiller.SetSprite("filler_right_top");
				borderList.Add(tmpFiller);
			}

			if(g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite tmpFiller = ObjectManager.Instance.GetMapBorder();
				tmpFiller.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y-0.64f, GameConsts.BORDER_LOCAL_Z);
				tmpFiller.transform.SetParent(this.transform, false);
				
				tmpFiller.SetSprite("filler_right_bottom");
				borderList.Add(tmpFiller);
			}
		}
	}

	/// <summary>
	/// A NORMAL_GRID gets an outer corner at each diagonal where both adjoining sides and the
	/// diagonal itself are open. Any other type gets a reversed corner at each diagonal whose two
	/// adjoining sides both have neighbours, whatever the diagonal holds. For example, a normal
	/// grid with no TOP, LEFT or TOP_LEFT neighbour gets corner_top_left at (x-0.64, y+0.64).
	/// </summary>
	private void MakeCornerAtGrid(Grid g)
	{
		if(g.gridData.gridType == GridData.GridType.NORMAL_GRID)
		{
			if(!g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				// Corners take their depth from CORNER_LOCAL_Z rather than BORDER_LOCAL_Z.
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y+0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_top_left");
				borderList.Add(tmpCorner);
			}

			if(!g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y+0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				tmpCorner.SetSprite("corner_top_right");
				borderList.Add(tmpCorner);
			}

			if(!g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y-0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_bottom_left");
				borderList.Add(tmpCorner);
			}

			if(!g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y-0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_bottom_right");
				borderList.Add(tmpCorner);
			}
		}
		else
		{
			// corner_top_left_rev
			if(g.HasGridInDir(Grid.Direction.TOP) && g.HasGridInDir(Grid.Direction.LEFT))
			{
				// Only the two orthogonal neighbours are tested here; the diagonal cell's state
				// does not matter for a reversed corner.
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y+0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_top_left_rev");
				borderList.Add(tmpCorner);
			}
			
			if(g.HasGridInDir(Grid.Direction.TOP) && g.HasGridInDir(Grid.Direction.RIGHT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y+0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_top_right_rev");
				borderList.Add(tmpCorner);
			}
			
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && g.HasGridInDir(Grid.Direction.LEFT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x-0.64f, g.transform.localPosition.y-0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_bottom_left_rev");
				borderList.Add(tmpCorner);
			}
			
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && g.HasGridInDir(Grid.Direction.RIGHT))
			{
				tk2dSprite tmpCorner = ObjectManager.Instance.GetMapBorder();
				tmpCorner.transform.localPosition = new Vector3 (g.transform.localPosition.x+0.64f, g.transform.localPosition.y-0.64f, GameConsts.CORNER_LOCAL_Z);
				tmpCorner.transform.SetParent(this.transform, false);
				
				tmpCorner.SetSprite("corner_bottom_right_rev");
				borderList.Add(tmpCorner);
			}
		}
	}
}
