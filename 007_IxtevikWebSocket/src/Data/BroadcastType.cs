/*
 * Enumerates broadcast kinds that select programs and services; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum BroadcastType
    {
        Unknown,
        TR,
        BS,
        CS,
        ADBS,
        ADCS,
        OneSegment,
    }
}
