using System;
using System.Collections.Generic;
using GameEnum;
using UnityEngine;

public class MapEditorInputControl : IGameInputControl
{
	private MapEditorController mapEditorController;

	/// <summary>
	/// Grids already selected during the current touch gesture; emptied when the gesture ends.
	/// </summary>
	private List<Grid> LastTouchedGrids;

	public MapEditorInputControl(MapEditorController mEC)
	{
		this.mapEditorController = mEC;
		this.LastTouchedGrids = new List<Grid>();
	}

	public void DisposeInput()
	{
	}

	public void UpdateInput(Vector2 pos, GameObject obj, InputState inState)
	{
		if (inState == InputState.END)
		{
			// Clearing here lets the next gesture select the same grids again.
			this.LastTouchedGrids.Clear();
		}
		else if (inState == InputState.START)
		{
			Grid grid = obj.GetComponent<Grid>();
			if (grid != null)
			{
				this.mapEditorController.SelectGrid(grid);
				this.LastTouchedGrids.Add(grid);
			}
		}
		else if (inState == InputState.MOVE)
		{
			Grid grid = obj.GetComponent<Grid>();
			// Dragging across a grid selects it only once per gesture, even if the pointer passes
			// over it repeatedly.
			if (grid != null && !this.LastTouchedGrids.Contains(grid))
			{
				this.mapEditorController.SelectGrid(grid);
				this.LastTouchedGrids.Add(grid);
			}
		}
	}

	public void ProcessInput()
	{
	}
}
