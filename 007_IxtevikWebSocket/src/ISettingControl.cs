/*
 * Declares setting access: read and write of the EPG magnification ratio, read-only EPG popup and
 * thumbnail flags, a reset, and a change event.
 */
using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    public interface ISettingControl
    {
        event DtvEventHandler AppSettingChanged;

        bool GetEpgMagnificationRatio(out byte ratio, out string errorInfo);
        bool SetEpgMagnificationRatio(byte ratio, out string errorInfo);
        bool GetEpgPopupSetting(out bool popup, out string errorInfo);
        bool GetProgramThumbnailEnable(out bool enable, out string errorInfo);

        bool ClearSettings(out string errorInfo);
    }
}
