/*
 * Holds a receiver time as Unix time, which starts at the local clock's current time converted by
 * PixUtility, with systemDifference at zero.
 */
using System;
using Ixtevik.Common;

namespace Ixtevik.WebSocket.Data
{
    public class ReceiverTime
    {
        public ReceiverTime()
        {
            this.receiverTime = PixUtility.ToUnixTime(DateTime.Now).Value;
            this.systemDifference = 0;
        }

        public Int64 receiverTime { get; set; }
        public Int64 systemDifference { get; set; }
    }
}
