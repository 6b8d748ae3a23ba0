using System.Linq;

namespace SelbeRix.Word
{
    /// <summary>
    /// Unit id and letter table: A..Z are 1..26, 0 is an empty cell.
    /// </summary>
    public static class WordHelper
    {
        /// <summary>
        /// One unit id per letter, case ignored; a non-letter gives 0.
        /// </summary>
        public static int[] GetUnitIdArray(string word)
        {
            return word.ToUpperInvariant().Select(c => c >= 'A' && c <= 'Z' ? c - 'A' + 1 : 0).ToArray();
        }

        /// <summary>
        /// Upper-case letter of the unit id, or '-' for an id with no letter.
        /// </summary>
        public static char GetCharByUnitId(int unitId)
        {
            return unitId >= 1 && unitId <= 26 ? (char)('A' + unitId - 1) : '-';
        }
    }
}
