/*
 * Internal two-state outcome; success is zero, so a default Result reads as success.
 */
namespace Ixtevik.WebSocket.Data
{
    internal enum Result
    {
        success,
        failure,
    }
}
