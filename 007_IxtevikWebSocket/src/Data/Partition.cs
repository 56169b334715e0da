/*
 * Describes one storage partition by id, full path and recordable time; the constructor sets all
 * three, and the properties remain writable.
 */
using System;

namespace Ixtevik.WebSocket.Data
{
    public class Partition
    {
        public uint partitionId { get; set; }
        public string path { get; set; }
        public Int64 recordableTime { get; set; }

        public Partition(uint id, string fullPath, Int64 time)
        {
            this.partitionId = id;
            this.path = fullPath;
            this.recordableTime = time;
        }
    }
}
