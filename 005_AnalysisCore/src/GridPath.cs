/*
 * Holds an ordered list of grid cells forming a path, with bounds-checked access by index and
 * element-wise comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GridPath
{
	public List<Vec2> gridList = new List<Vec2>();

	public GridPath() { }

	/// <summary>
	/// Keeps the caller's list itself, so later changes through either reference show in both.
	/// </summary>
	public GridPath(List<Vec2> newGridPath)
	{
		this.gridList = newGridPath;
	}

	public void addGridPos(Vec2 pos)
	{
		this.gridList.Add(pos);
	}

	public bool IsNull()
	{
		if (gridList == null || gridList.Count <= 0)
		{
			return true;
		} 
		return false;
	}
	
	/// <summary>
	/// Counts steps, not cells: a four-cell path gives 3, an empty list gives -1.
	/// </summary>
	public int Distance()
	{
		return gridList.Count - 1;
	}
	
	public Vec2 GetMidVecByIndex(int index)
	{
		if (index < 0 || index > Distance())
		{
			return null;
		}

		return gridList[index];
	}

	public bool PathEquals(GridPath newGridPath)
	{
		if (this.gridList.Count == newGridPath.gridList.Count)
		{
			for (int i = 0; i <this.gridList.Count; i++)
			{
				if (!Vec2.Vec2Equal(gridList[i], newGridPath.gridList[i]))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}
}
