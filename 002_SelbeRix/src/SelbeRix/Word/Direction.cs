/*
 * Lists eight directions: Up and Down, then three leftward and three rightward, numbered from
 * zero.
 */
using System.Runtime.CompilerServices;

namespace SelbeRix.Word
{
	public enum Direction
	{
		Up = 0,
		Down,
		Left,
		LeftDown,
		LeftUp,
		Right,
		RightUp,
		RightDown
	}
}
