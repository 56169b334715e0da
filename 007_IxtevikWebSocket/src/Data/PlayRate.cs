/*
 * Enumerates playback speeds grouped as normal, comfortable, rapid, rewind and fast-forward
 * variants, numbered consecutively from Unknown at zero.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum PlayRate
    {
        Unknown,
        Normal,
        Comfortable,
        Rapid_12,
        Rapid_15,
        Rapid_20,
        Rewind_2,
        Rewind_10,
        Rewind_60,
        Rewind_120,
        FastForward_2,
        FastForward_10,
        FastForward_60,
        FastForward_120,
    }
}
