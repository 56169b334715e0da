/*
 * Enumerates windows passed to show, close and toggle calls; Reserved1 holds value 7, so Setting
 * stays at 8.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum WindowType
    {
        Unknown,
        Home,
        Preview,
        DataOperationPanel,
        RecordContentList,
        ReservationList,
        ElectricProgramGuid,
        Reserved1,
        Setting,
        SearchResultList,
    }
}
