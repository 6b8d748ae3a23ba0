/*
 * Holds one key's index, state, level, unit ids and reverse flag, with a Clone that copies each
 * field and gives the copy its own unit-id array.
 */
using System;
using System.Linq;

namespace SelbeRix.Word
{
    public class KeyInfo : ICloneable
    {
        #region Public 属性
        public int Index { get; set; }
        public KeyState State { get; set; }
        public int Level { get; set; }
        public int[] UnitIds { get; set; }
        public bool IsReverse { get; set; }

        public object Clone()
        {
            var keyClone = new KeyInfo();
            keyClone.Index = Index;
            keyClone.State = State;
            keyClone.Level = Level;
            keyClone.IsReverse = IsReverse;
            // ToArray makes a separate array, so changing the clone's ids leaves the original as
            // it was. UnitIds must not be null here.
            keyClone.UnitIds = UnitIds.ToArray();
            return keyClone;
        }

        #endregion
    }
}
