/*
 * Enumerates recording quality levels ending in DR_Fallback; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum RecordQuality
    {
        Unknown,
        DR,
        HX,
        HS,
        HL,
        HE,
        DR_Fallback,
    }
}
