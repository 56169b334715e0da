/*
 * Enumerates repeat kinds, DateTime or Series, with Unknown as the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum RepeatType
    {
        Unknown,
        DateTime,
        Series,
    }
}
