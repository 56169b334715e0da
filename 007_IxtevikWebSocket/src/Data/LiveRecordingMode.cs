/*
 * Enumerates live recording modes; UnLimited is zero and therefore the default value.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum LiveRecordingMode
    {
        UnLimited,
        EndOfEvent,
        EndOfNextEvent,
    }
}
