/*
 * A mutable integer grid coordinate with value-style helpers. Equality goes by fields through
 * Vec2Equal, and the text form "x*y" from ToString is what Parse reads back.
 */
using System;


[Serializable]
public class Vec2
{
	public int x;
	public int y;

	public Vec2()
	{
	}

	public Vec2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public Vec2(Vec2 prototype)
	{
		this.x = prototype.x;
		this.y = prototype.y;
	}

	public override string ToString()
	{
		return x + "*" + y;
	}

	public static bool Vec2Equal(Vec2 a, Vec2 b)
	{
		return (a.x == b.x) && (a.y == b.y);
	}

	public static void Set(Vec2 aVec2, int x, int y)
	{
		aVec2.x = x;
		aVec2.y = y;
	}
	
	public static void Copy(Vec2 original, Vec2 copy)
	{
		copy.x = original.x;
		copy.y = original.y;
	}

	/// <summary>
	/// Both operators return a new instance and leave their operands unchanged.
	/// </summary>
	public static Vec2 operator +(Vec2 lhs, Vec2 rhs)
	{
		return new Vec2(lhs.x + rhs.x, lhs.y + rhs.y);
	}

	public static Vec2 operator -(Vec2 lhs, Vec2 rhs)
	{
		return new Vec2(lhs.x - rhs.x, lhs.y - rhs.y);
	}

	/// <summary>
	/// Returns null unless the text splits into exactly two integer parts: "3*4" gives (3,4), while
	/// "3*4*5" or "3*a" give null.
	/// </summary>
	public static Vec2 Parse(string text , char split = '*')
	{
		string[] parts = text.Split(split);
		Vec2 result = new Vec2();
		if (parts.Length != 2)
		{
			return null;
		}
		if (!int.TryParse(parts[0], out result.x))
		{
			return null;
		}
		if (!int.TryParse(parts[1], out result.y))
		{
			return null;
		}
		return result;
	}
}
