/*
 * Groups audio volume, mute, topmost, fullscreen and offline flags with a receiver time, which
 * stays null until assigned.
 */
namespace Ixtevik.WebSocket.Data
{
    public class CurrentState
    {
        public double audioVolume { get; set; }
        public bool mute { get; set; }
        public bool topmost { get; set; }
        public bool fullscreen { get; set; }
        public ReceiverTime receiverTime { get; set; }
        public bool offline { get; set; }
    }
}
