/*
 * Enumerates recording kinds Live, Program and Timer; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum RecordType
    {
        Unknown,
        Live,
        Program,
        Timer,
    }
}
