/*
 * Describes how a reservation repeats: its type, optional start and duration, days of the week,
 * search key, and the maximum and current repeat counts.
 */
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class RepeatParameter
    {
        public uint objectId { get; set; }
        public RepeatType type { get; set; }
        public Nullable<Int64> startDate { get; set; }
        public Nullable<Int64> duration { get; set; }
        public List<DayOfWeek> reserveDayOfWeek { get; set; }
        public string searchKey { get; set; }
        public uint repeatMaxCount { get; set; }
        public uint repeatCount { get; set; }
    }
}
