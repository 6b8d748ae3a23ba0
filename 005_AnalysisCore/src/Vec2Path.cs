/*
 * Describes a straight move from one grid cell to another and gives its direction, step count and
 * the cells along it, treating a path with a missing end as null.
 */
using System;

public class Vec2Path
{
	public int moveCellID;
		
	public Vec2 from;
	public Vec2 to;
	public Vec2Path() { }
	public Vec2Path(Vec2 from, Vec2 to)
	{
		this.from = from;
		this.to = to;
	}

	public bool IsNull()
	{
		if (from == null || to == null)
		{
			return true;
		} 
		return false;
	}

	public Vec2 OffsetVec()
	{
		return to - from;
	}

	/// <summary>
	/// The horizontal offset decides first, so a rightward move reads as FromLeft; then the
	/// vertical offset; no offset gives FromSelf.
	/// </summary>
	public Direction PathDirection
	{
		get
		{
			if (IsNull()) return Direction.FromUnknow;
			Vec2 offset = OffsetVec();
			if (offset.x > 0)
			{
				return Direction.FromLeft;
			}
			else if (offset.x < 0)
			{
				return Direction.FromRight;
			}
			else if (offset.y > 0)
			{
				return Direction.FromBelow;
			}
			else if (offset.y < 0)
			{
				return Direction.FromUp;
			}
			return Direction.FromSelf;
		}
	}

	/// <summary>
	/// The larger of the two axis offsets: (0,0) to (3,1) gives 3.
	/// </summary>
	public int Distance()
	{
		return Math.Max(Math.Abs(OffsetVec().x), Math.Abs(OffsetVec().y));
	}
	
	public Vec2 GetMidVecByIndex(int i)
	{
		if (i < 0 || i > Distance())
		{
			return null;
		}
		if (Distance() == 0)
		{
			return new Vec2(from);
		}
		// Each axis steps by its offset divided by the distance: for (0,0) to (2,2), index 1 gives
		// (1,1).
		return from + new Vec2((OffsetVec().x / Distance()) * i, (OffsetVec().y / Distance()) * i);
	}

	/// <summary>
	/// Any path with a missing end never compares equal, not even to itself.
	/// </summary>
	public bool PathEquals(Vec2Path a)
	{
		if (IsNull() || a.IsNull())
		{
			return false;
		}
		return (Vec2.Vec2Equal(from, a.from)) && (Vec2.Vec2Equal(to, a.to));
	}

	public override String ToString()
	{
		return "start:" + from.ToString()
		       + " end:" + to.ToString();
	}
}
