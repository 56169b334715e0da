/*
 * Enumerates process boot states; Unknown is zero and the default value.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum ProcessState
    {
        Unknown,
        NotBootProcess,
        BootProcess,
    }
}
