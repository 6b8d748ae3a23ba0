/*
 * A two-valued outcome where SUCCESS is zero and FAIL is one, by default numbering.
 */
using System.Runtime.CompilerServices;

namespace SelbeRix.Word
{
	public enum ResultType
	{
		SUCCESS,
		FAIL
	}
}
