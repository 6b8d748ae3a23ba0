/*
 * Holds one board template: its X and Y size, a grade, the ordered tiles that keys are laid onto,
 * and map and path ids.
 */
namespace SelbeRix.Word.DB
{
    public class WordMJTemplateData
    {
        public int MapX { get; set; }

        public int MapY { get; set; }

        public int Grade { get; set; }

        public TileInfo[] Map { get; set; }

        public int MapId { get; set; }

        public int MapPahtId { get; set; }
    }
}
