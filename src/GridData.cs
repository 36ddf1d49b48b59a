/*
 * A serializable per-grid record of a base type plus an active and a passive modifier, each
 * modifier paired with an int. New instances start as a normal grid with no modifiers and zeroed
 * data.
 */
using UnityEngine;

/// <summary>
/// Lets Unity serialize instances inside assets and show them in the Inspector.
/// </summary>
[System.Serializable]
public class GridData
{
    public enum GridType
    {
        NORMAL_GRID,
        NULL_GRID
    }
    public enum GridModType
    {
        NO_GRIDMOD,
        FROSTED_GRID,
        LOCKED_GRID
    }
    public enum GridPassiveModType
    {
        NO_PASSIVE_GRIDMOD,
        BACKPLANE_GRID,
        PORTAL_GRID
    }

	// Original grid type of current grid.
    public GridType gridType;
	
	// Dynamic obstacle status of current grid.
	public GridModType gridModType;
	public int gridModData;

	// Static obstacle status of current grid.
	public GridPassiveModType gridPassiveModType;
	public int gridPassiveModData;
	
	public GridData()
	{
        gridType = GridType.NORMAL_GRID;
        gridModType = GridModType.NO_GRIDMOD;
        gridModData = 0;
        gridPassiveModType = GridPassiveModType.NO_PASSIVE_GRIDMOD;
        gridPassiveModData = 0;
	}

    /// <summary>
    /// The parameters after gtype default to no modifier and 0, so SetGridData(type) alone also
    /// clears both modifiers.
    /// </summary>
    public void SetGridData(GridType gtype, GridModType gmodtype = GridModType.NO_GRIDMOD, int gmoddata = 0, GridPassiveModType gimod = GridPassiveModType.NO_PASSIVE_GRIDMOD, int gimoddata = 0)
    {
        gridType = gtype;
        gridModType = gmodtype;
        gridModData = gmoddata;
        gridPassiveModType = gimod;
        gridPassiveModData = gimoddata;
    }
}
