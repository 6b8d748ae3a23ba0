namespace SelbeRix.Word
{
    /// <summary>
    /// A board cell position: X is the column, Y the row.
    /// </summary>
    public class TileInfo
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
