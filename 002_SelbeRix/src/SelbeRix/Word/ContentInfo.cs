/*
 * Serializable tile record holding a grid position, a type id and a unit id. Clone returns a new
 * object with all five values copied.
 */
using System;

namespace SelbeRix.Word
{
    /// <summary>
    /// 内容信息
    /// </summary>
    [Serializable]
    public class ContentInfo : ICloneable
    {
        public int id;

        public int X { get; set; }
        public int Y { get; set; }
        public int TypeId { get; set; }
        public int UnitId { get; set; }

        public object Clone()
        {
            ContentInfo temp = new ContentInfo();
            temp.id = this.id;
            temp.UnitId = this.UnitId;
            temp.TypeId = this.TypeId;
            temp.X = this.X;
            temp.Y = this.Y;
            return temp;
        }

        /// <summary>
        /// Only id is compared, so tiles at different positions still count as equal; a null
        /// argument throws.
        /// </summary>
        public bool EqualsValue(ContentInfo another)
        {
            return id == another.id;
        }
    }
}
