/*
 * Declares window control: showing, closing and toggling main windows by WindowType, popups tied
 * to an OwnerWindow, standby and preview window state. Operations return bool with an errorInfo
 * out string; ShowWindow's optional startPreview defaults to true.
 */
using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    public interface IWindowControl
    {
        event DtvEventHandler PreviewWindowSizeChanging;
        event DtvEventHandler IsVisibleChanged;

        bool HaveOpenWindow { get; }

        bool ShowWindow(WindowType type, out string errorInfo, bool startPreview = true);
        bool CloseWindow(WindowType type, out string errorInfo);
        bool CloseAllWindow(out string errorInfo);
        bool ToggleWindow(WindowType type, out string errorInfo);

        bool ShowPopupWindow(PopupType type, OwnerWindow owner, string argument, uint width, uint height, out string errorInfo);
        bool ClosePopupWindow(OwnerWindow owner, out string errorInfo);

        bool TransitionStandbyMode(out string errorInfo);
        bool TogglePreviewWindowState(out string errorInfo);
        bool TogglePreviewWindowTopMost(out string errorInfo);

        void OnStartWindowSizeChanging();
    }
}
