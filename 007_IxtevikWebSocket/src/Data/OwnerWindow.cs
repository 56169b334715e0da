/*
 * Names the window that owns a popup, passed to ShowPopupWindow and ClosePopupWindow; Unknown is
 * the default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum OwnerWindow
    {
        Unknown,
        None,
        Management,
        ElectricProgramGuid,
    }
}
