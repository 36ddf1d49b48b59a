/*
 * Builds ordered lists of cell ids for a grid whose ids are row-major, id = row * Grid.NumColumns
 * + column, and maps a direction to the directions perpendicular to it. GetIDList gives every cell
 * in a sweep order chosen by the direction. GetGroupStartIDList gives the cells where each line
 * along that direction begins. GetPossibleMoveDirections gives the sideways options. Each method
 * reads Grid.NumRows and Grid.NumColumns on every call and returns a new list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MapUtilities
{
    /// <summary>
    /// Orders all NumRows * NumColumns ids by direction; with 3 columns and 2 rows, BOTTOM yields
    /// 0,3,1,4,2,5, BOTTOM_RIGHT 3,0,4,1,5,2, TOP 2,5,1,4,0,3, TOP_RIGHT 5,2,4,1,3,0, LEFT
    /// 0,1,2,3,4,5 and RIGHT 3,4,5,0,1,2.
    /// </summary>
    public static List<int> GetIDList(Grid.Direction direction)
    {
        List<int> retList = new List<int>();
        switch (direction)
        {
			// The outer loop walks columns and the inner loop rows, so ids come column by column
			// instead of in plain row-major order.
			case Grid.Direction.BOTTOM_LEFT:
            case Grid.Direction.BOTTOM:
				for (int i = 0; i < Grid.NumColumns; ++i)
				{
					for (int j = 0; j < Grid.NumRows; ++j)
					{
						retList.Add(j*Grid.NumColumns + i);
					}
				}
				break;

			case Grid.Direction.BOTTOM_RIGHT:
				for (int i = 0; i < Grid.NumColumns; ++i)
				{
					for (int j = Grid.NumRows-1; j >= 0; --j)
					{
						retList.Add(j*Grid.NumColumns + i);
					}
				}
				break;


			case Grid.Direction.TOP_LEFT:
            case Grid.Direction.TOP:
				for (int i = Grid.NumColumns-1; i >= 0; --i)
				{
					for (int j = 0; j < Grid.NumRows; ++j)
					{
						retList.Add(j*Grid.NumColumns + i);
					}
				}
				break;

			case Grid.Direction.TOP_RIGHT:
				for (int i = Grid.NumColumns-1; i >= 0; --i)
				{
					for (int j = Grid.NumRows-1; j >= 0; --j)
					{
						retList.Add(j*Grid.NumColumns + i);
					}
				}
				break;

            case Grid.Direction.LEFT:
                for (int i = 0; i < Grid.NumRows; ++i)
                {
                    for (int j = 0; j < Grid.NumColumns; ++j)
                    {
                        retList.Add(i*Grid.NumColumns + j);
                    }
                }
                break;
            case Grid.Direction.RIGHT:
                for (int i = Grid.NumRows - 1; i >= 0; --i)
                {
                    for (int j = 0; j < Grid.NumColumns; ++j)
                    {
                        retList.Add(i*Grid.NumColumns + j);
                    }
                }
                break;
            // CENTER returns an empty list, unlike every other direction here.
            case Grid.Direction.CENTER:
                break;
            // Any other value falls back to plain row-major order, the same as LEFT.
            default:
                for (int i = 0; i < Grid.NumRows; ++i)
                {
                    for (int j = 0; j < Grid.NumColumns; ++j)
                    {
                        retList.Add(i*Grid.NumColumns + j);
                    }
                }
                break;
        }
        return retList;
    }

    /// <summary>
    /// Returns the id where each line along the direction starts; with 3 columns and 2 rows, BOTTOM
    /// gives 0,3 (column 0 of each row), TOP gives 2,5 (last column), LEFT gives 0,1,2 (row 0) and
    /// RIGHT gives 3,4,5 (last row).
    /// </summary>
    public static List<int> GetGroupStartIDList(Grid.Direction direction)
    {
        List<int> retList = new List<int>();
        switch (direction)
        {
			case Grid.Direction.BOTTOM:
                {
                    for ( int i = 0; i < Grid.NumRows; ++i )
                    {
                        retList.Add(i*Grid.NumColumns);
                    }
                    break;
                }
			case Grid.Direction.TOP:
                {
                    for ( int i = 0; i < Grid.NumRows; ++i )
                    {
                        retList.Add(i*Grid.NumColumns + Grid.NumColumns - 1);
                    }
                    break;
                }
			case Grid.Direction.LEFT:
                {
                    for ( int i = 0; i < Grid.NumColumns; ++i )
                    {
                        retList.Add(0 + i);
                    }
                    break;
                }
            case Grid.Direction.RIGHT:
                {
                    for ( int i = 0; i < Grid.NumColumns; ++i )
                    {
                        retList.Add((Grid.NumRows - 1)*Grid.NumColumns + i);
                    }
                    break;
                }
            // CENTER treats every cell as its own start, so all ids are returned in ascending
            // order.
            case Grid.Direction.CENTER:
                {
                    for (int i = 0; i < Grid.NumRows * Grid.NumColumns; ++i)
                    {
                        retList.Add(i);
                    }
                    break;
                }
			// Diagonals concatenate a row-based edge and a column-based edge, so the shared corner
			// id appears twice; with 3 columns and 2 rows, BOTTOM_LEFT gives 0,3,0,1,2.
			case Grid.Direction.BOTTOM_LEFT:
				for ( int i = 0; i < Grid.NumRows; ++i )
				{
					retList.Add(i*Grid.NumColumns);
				}
				for ( int i = 0; i < Grid.NumColumns; ++i )
				{
					retList.Add(0 + i);
				}
				break;
			case Grid.Direction.BOTTOM_RIGHT:
				for ( int i = 0; i < Grid.NumRows; ++i )
				{
					retList.Add(i*Grid.NumColumns);
				}
				for ( int i = 0; i < Grid.NumColumns; ++i )
				{
					retList.Add((Grid.NumRows - 1)*Grid.NumColumns + i);
				}
				break;
			case Grid.Direction.TOP_LEFT:
				for ( int i = 0; i < Grid.NumRows; ++i )
				{
					retList.Add(i*Grid.NumColumns + Grid.NumColumns - 1);
				}
				for ( int i = 0; i < Grid.NumColumns; ++i )
				{
					retList.Add(0 + i);
				}
				break;
			case Grid.Direction.TOP_RIGHT:
				for ( int i = 0; i < Grid.NumRows; ++i )
				{
					retList.Add(i*Grid.NumColumns + Grid.NumColumns - 1);
				}
				for ( int i = 0; i < Grid.NumColumns; ++i )
				{
					retList.Add((Grid.NumRows - 1)*Grid.NumColumns + i);
				}
				break;

            // Unlisted directions get the same starts as BOTTOM.
            default:
                {
                    for (int i = 0; i < Grid.NumRows; ++i)
                    {
                        retList.Add(i*Grid.NumColumns);
                    }
                    break;
                }
        }
        return retList;
    }

    /// <summary>
    /// Returns the two directions perpendicular to a straight direction; diagonals, CENTER and any
    /// other value get an empty list.
    /// </summary>
    public static List<Grid.Direction> GetPossibleMoveDirections(Grid.Direction dir)
    {
        List<Grid.Direction> list = new List<Grid.Direction>();

        switch (dir)
        {
            case Grid.Direction.TOP:
                {
                    list.Add(Grid.Direction.LEFT);
                    list.Add(Grid.Direction.RIGHT);
                    break;
                }
            case Grid.Direction.BOTTOM:
                {
                    list.Add(Grid.Direction.LEFT);
                    list.Add(Grid.Direction.RIGHT);
                    break;
                }
            case Grid.Direction.LEFT:
                {
                    list.Add(Grid.Direction.TOP);
                    list.Add(Grid.Direction.BOTTOM);
                    break;
                }
            case Grid.Direction.RIGHT:
                {
                    list.Add(Grid.Direction.TOP);
                    list.Add(Grid.Direction.BOTTOM);
                    break;
                }
        }
        return list;
    }
}
