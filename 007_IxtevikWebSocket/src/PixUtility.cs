/*
 * Converts a DateTime to whole seconds since the Unix epoch through a DateTimeOffset.
 */
using System;

namespace Ixtevik.Common
{
    static class PixUtility
    {
        /// <summary>
        /// UNIX 時刻 (秒)
        /// </summary>
        public static Nullable<Int64> ToUnixTime(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }
    }
}
