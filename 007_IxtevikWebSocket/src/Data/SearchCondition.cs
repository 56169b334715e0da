/*
 * Describes a program search by key, keywords, broadcast wave, channel, free or pay CA, genre,
 * time zone and day of week. Each nested enum starts with Unknown and then All, so the default
 * value 0 means Unknown and 1 means All. ContentSearchCondition derives from this class and copies
 * most of these fields.
 */
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class SearchCondition
    {
        /// <summary>
        /// Allocates keywords and genre so a new condition starts with an empty keyword list rather
        /// than null; key stays null and the enums stay Unknown.
        /// </summary>
        public SearchCondition()
        {
            this.keywords = new List<string>();
            this.genre = new Genre();
        }

        public string key { get; set; }
        public uint autoRecordConditionId { get; set; }
        public List<string> keywords { get; set; }
        public BroadcastWaveType broadcastType { get; set; }
        public uint channelServiceId { get; set; }
        public FreeCaMode freeCa { get; set; }
        public Genre genre { get; set; }
        /// <summary>
        /// Inside this class, TimeZone resolves to the nested enum, which hides System.TimeZone
        /// even though System is imported.
        /// </summary>
        public TimeZone timeZone { get; set; }
        public DayOfTheWeek dayOfWeek { get; set; }

        public enum BroadcastWaveType
        {
            Unknown,
            All,
            TR,
            BS,
            CS
        }

        public enum DayOfTheWeek
        {
            Unknown,
            All,
            Sunday,
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday
        }

        public enum FreeCaMode
        {
            Unknown,
            All,
            Pay,
            Free,
            NotSelect
        }

        public enum TimeZone
        {
            Unknown,
            All,
            Earlymorning,
            Morning,
            Noon,
            Evening,
            Night,
            Midnight
        }
    }
}
