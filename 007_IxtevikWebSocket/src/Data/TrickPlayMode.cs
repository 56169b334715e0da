/*
 * Enumerates playback control commands from Pause to Stop, numbered consecutively after Unknown at
 * zero.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum TrickPlayMode
    {
        Unknown,
        Pause,
        Play,
        ForwardSkip,
        BackwardSkip,
        Seek,
        NextChapter,
        PrevChapter,
        FastForward,
        FastReverse,
        Stop,
    }
}
