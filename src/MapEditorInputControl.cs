using System;
using System.Collections.Generic;
using GameEnum;
using UnityEngine;

public class MapEditorInputControl : IGameInputControl
{
	private MapEditorController mapEditorController;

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
			// Lifting the finger empties the list, so the next stroke can select the same tiles
			// again.
			this.LastTouchedGrids.Clear();
		}
		else if (inState == InputState.START)
		{
			Grid component = obj.GetComponent<Grid>();
			if (component != null)
			{
				this.mapEditorController.SelectGrid(component);
				this.LastTouchedGrids.Add(component);
			}
		}
		else if (inState == InputState.MOVE)
		{
			Grid component2 = obj.GetComponent<Grid>();
			// Skipping tiles already in the list means each tile is selected at most once per
			// stroke, even when the drag passes back over it.
			if (component2 != null && !this.LastTouchedGrids.Contains(component2))
			{
				this.mapEditorController.SelectGrid(component2);
				this.LastTouchedGrids.Add(component2);
			}
		}
	}

	public void ProcessInput()
	{
	}
}
