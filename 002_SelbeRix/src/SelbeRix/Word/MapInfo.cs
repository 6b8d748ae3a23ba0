using System;
using System.Collections.Generic;
using System.Linq;

namespace SelbeRix.Word
{
    /// <summary>
    /// One board: its size and template id, the level keys, the content on the board and the
    /// words used since the last shuffle. At most one content sits on each (X,Y).
    /// </summary>
    public class MapInfo : ICloneable
    {
        public int MapX { get; private set; }
        public int MapY { get; private set; }
        public int MapId { get; private set; }
        public List<KeyInfo> Keys { get; private set; }
        public List<ContentInfo> CurrentMapContentList { get; set; }
        public List<int[]> StepUsedKeyList { get; private set; }

        /// <summary>
        /// Hex boards link six ways, so this stays false; the hint search does not read it.
        /// </summary>
        public bool UseKeyByWay8 { get; private set; }

        public MapInfo(int mapX, int mapY, int mapId, List<KeyInfo> keys, List<ContentInfo> maps)
        {
            MapX = mapX;
            MapY = mapY;
            MapId = mapId;
            Keys = keys;
            // A saved board with no content parses to null; readers expect a list.
            CurrentMapContentList = maps ?? new List<ContentInfo>();
            StepUsedKeyList = new List<int[]>();
        }

        /// <summary>
        /// Deep copy: keys and content are cloned, so using keys or removing tiles on the copy
        /// leaves this map unchanged.
        /// </summary>
        public object Clone()
        {
            var clone = new MapInfo(MapX, MapY, MapId, Keys.Select(k => (KeyInfo)k.Clone()).ToList(),
                CurrentMapContentList?.Select(c => (ContentInfo)c.Clone()).ToList());
            clone.StepUsedKeyList = StepUsedKeyList.ToList();
            clone.UseKeyByWay8 = UseKeyByWay8;
            return clone;
        }

        /// <summary>
        /// True when a content sits on the tile; false for a board with no content list yet.
        /// </summary>
        public bool CheckTileHasContent(TileInfo tile)
        {
            return CurrentMapContentList != null && CurrentMapContentList.Exists(c => c.X == tile.X && c.Y == tile.Y);
        }

        /// <summary>
        /// Moves the content distance cells in direction. Y grows upward; Up/Down keep the column,
        /// and the diagonals follow the row offset (odd rows sit half a cell right).
        /// </summary>
        public void MoveContentInfo(ContentInfo content, Direction direction, int distance)
        {
            for (int i = 0; i < distance; i++)
            {
                bool odd = content.Y % 2 != 0;
                switch (direction)
                {
                    case Direction.Up: content.Y++; break;
                    case Direction.Down: content.Y--; break;
                    case Direction.Left: content.X--; break;
                    case Direction.Right: content.X++; break;
                    case Direction.LeftUp: content.X -= odd ? 0 : 1; content.Y++; break;
                    case Direction.LeftDown: content.X -= odd ? 0 : 1; content.Y--; break;
                    case Direction.RightUp: content.X += odd ? 1 : 0; content.Y++; break;
                    case Direction.RightDown: content.X += odd ? 1 : 0; content.Y--; break;
                }
            }
        }
    }
}
