/*
 * Marks whether a popup opens or closes; Unknown is the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum PopupAction
    {
        Unknown,
        Open,
        Close,
    }
}
