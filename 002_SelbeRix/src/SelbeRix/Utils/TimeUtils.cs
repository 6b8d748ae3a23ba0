/*
 * Gives the current UTC time as whole Unix seconds, narrowed from long to int.
 */
using System;

namespace SelbeRix.Utils
{
    public static class TimeUtils
    {
        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static int GetUtcDtSec()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
