using System.Runtime.CompilerServices;

namespace SelbeRix.Word
{
	/// <summary>
	/// Tile durumları
	/// </summary>
	/// <remarks>
	/// Tile durumları
	/// </remarks>
	public enum KeyState
	{
		/// <summary>
		/// This is zero, so an unassigned KeyState field reads as Unused.
		/// </summary>
		Unused = 0,
		Used = 1,
		Hidden = 2
	}
}
