/*
 * Enumerates what a search condition targets: record contents, programs or reservations,
 * defaulting to Unknown.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum SearchConditionType
    {
        Unknown,
        RecordContent,
        Program,
        Reservation,
    }
}
