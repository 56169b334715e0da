/*
 * Picks off, first or second language; Off is zero, so it is the default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum LanguageTag
    {
        Off,
        First,
        Second,
    }
}
