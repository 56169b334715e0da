/*
 * Records playback of one object: system time, current position, duration, play state and rate.
 */
using System;

namespace Ixtevik.WebSocket.Data
{
    public class FilePlayInfo
    {
        public uint objectId { get; set; }
        public Int64 systemTime { get; set; }
        public uint currentPos { get; set; }
        public uint duration { get; set; }
        public PlayState state { get; set; }
        public PlayRate rate { get; set; }
    }
}
