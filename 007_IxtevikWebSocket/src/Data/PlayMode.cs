/*
 * Enumerates playback modes Normal, Skip and Digest; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum PlayMode
    {
        Unknown,
        Normal,
        Skip,
        Digest,
    }
}
