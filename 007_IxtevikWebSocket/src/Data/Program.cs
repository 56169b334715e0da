/*
 * Describes one broadcast program: its service, name, start and end, description, extended items,
 * genres, and flags for recording, previewing and free CA. Start, end, register time and parental
 * rate are nullable, so absence is null rather than zero.
 */
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class Program
    {
        public uint objectId { get; set; }
        public Service serviceInfo { get; set; }
        public string eventName { get; set; }
        public Nullable<Int64> startDate { get; set; }
        public Nullable<Int64> endDate { get; set; }
        public string eventDescription { get; set; }
        public List<ExtendedItem> extendedItemInfo { get; set; }
        public List<Genre> genre { get; set; }
        public bool recording { get; set; }
        public bool previewing { get; set; }
        public bool freeCA { get; set; }
        public Nullable<Int64> registerTime { get; set; }
        public Nullable<byte> parentalRate { get; set; }
    }
}
