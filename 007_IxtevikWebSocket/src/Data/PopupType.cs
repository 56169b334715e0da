/*
 * Enumerates popup kinds accepted by ShowPopupWindow, with Unknown as the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum PopupType
    {
        Unknown,
        ContentSearchCondition,
        ProgramSearchCondition,
        ProgramReservation,
        TimerReservation,
        AutoRecordReservaion,
    }
}
