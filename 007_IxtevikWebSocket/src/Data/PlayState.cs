/*
 * Enumerates playback states from Idle through FastReverse; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum PlayState
    {
        Unknown,
        Idle,
        Playing,
        Pause,
        SlowPlay,
        QuickPlay,
        FastForward,
        FastReverse,
    }
}
